using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SoundTests
{
    [Fact]
    public void SoundToggleIsSavedAndReadBackFromThePrefsFile()
    {
        string path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", path);
        Engine.Reset();
        var go = new GameObject("Sound_Manager");
        var sound = go.AddComponent<Sound_Manager>();
        sound.ChangeSoundState();
        Assert.Equal(0f, AudioListener.volume);
        Engine.Reset();
        Assert.Equal(0, StaticVariables.iSoundStatus);
    }
}
