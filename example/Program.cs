// Starts the game on the stand-in engine and plays it from typed commands, one a line.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        Host.Setup();
        SceneManager.LoadScene("0_Menu");
        Engine.Run(1f);
        Console.WriteLine("Commands: " + Host.Commands);
        Console.WriteLine(Host.Screen());
        string line;
        while ((line = Console.ReadLine()) != null && Host.Execute(line))
            Console.WriteLine(Host.Screen());
    }
}
