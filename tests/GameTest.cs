using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the game through the host's scenes, with prefs in a file of its own and the
/// engine reset before and after.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string m_Prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", m_Prefs);
        Host.Setup();
        Engine.Reset();
        StaticVariables.mb_ShowLevelsel = false;
        StaticVariables._sSceneToLoad = "0_Menu";
        UnityEngine.Random.InitState(7);
    }

    public void Dispose()
    {
        Engine.Reset();
        File.Delete(m_Prefs);
    }

    /// <summary>Runs the host's typed commands; each must be understood.</summary>
    protected static void Do(params string[] commands)
    {
        foreach (var command in commands)
        {
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try { Host.Execute(command); } finally { Console.SetOut(console); }
            Assert.DoesNotContain("nothing named", output.ToString());
            Assert.DoesNotContain("does not take", output.ToString());
        }
    }

    protected static void Load(string scene, float seconds = 1f)
    {
        SceneManager.LoadScene(scene);
        Engine.Run(seconds);
    }

    /// <summary>Opens a level's scene with its gun type, as the gun shop leaves it, and begins it.</summary>
    protected static void Begin(int level, int gun = 1)
    {
        StaticVariables.mi_CurrentLevel = level;
        StaticVariables.mi_Guntype = Array.IndexOf(StaticVariables._iSniperLevels, level) >= 0 ? 1 : 2;
        if (StaticVariables.mi_Guntype == 1) StaticVariables.mi_Selected_Sniper = gun;
        else StaticVariables.mi_Selected_Assault = gun;
        Load(Array.IndexOf(StaticVariables._iSnowLevels, level) >= 0 ? "Snow_19" : "Forest_19");
        Do("click Btn_Begin");
    }

    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
    protected static bool Shown(string name) => GameObject.Find(name) is GameObject go && go.activeInHierarchy;
    protected static string Scene => SceneManager.GetActiveScene().name;
    protected static string Text(string name) => Find<UnityEngine.UI.Text>(name).text;
    protected static AdManager Ads => AdManager.instance;

    protected static void NoErrors() => Assert.Empty(Engine.errors);
}
