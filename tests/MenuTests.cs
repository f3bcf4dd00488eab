using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void SoundToggleIsSavedAndReadBackAfterRestart()
    {
        Load("0_Menu");
        Do("click Btn_Settings");
        Assert.True(Shown("Text_SoundOn"));
        Do("click Btn_Sound");
        Assert.Equal(0f, AudioListener.volume);
        Assert.True(Shown("Text_SoundOff"));

        Engine.Reset();
        Load("0_Menu");
        Assert.Equal(0, StaticVariables.iSoundStatus);
        Assert.Equal(0f, AudioListener.volume);
        NoErrors();
    }
}
