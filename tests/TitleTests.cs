/*
 * Two end-to-end tests drive the game through Game commands and read back scene names and screen
 * text. One boots to the lobby, checks the save folder, spends coins, quits and relaunches on the
 * same save path; the other boots offline and checks the title screen.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleTests
{
    [Fact]
    public void LaunchFetchesSavesEncryptedAndReadsBackOnTheNextRun()
    {
        string save = Game.ToLobby();
        Assert.Equal("Lobby", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        string[] files = Directory.GetFiles(Path.Combine(save, ".CMReS2019Lannovel"));
        Assert.Equal(6, files.Length);
        // None of the six saved files may contain a "{" character.
        Assert.All(files, f => Assert.DoesNotContain("{", File.ReadAllText(f)));

        PaymentManager.instance.CoinCountSave(-1000);
        Program.Quit();
        // Reusing the first run's path makes this launch read the saved coin count.
        Game.ToLobby(save);
        Assert.Contains("coin 4000", Game.Do("frames 1"));
    }

    [Fact]
    public void FirstRunWithoutTheDataServiceShowsTheNetworkWarning()
    {
        Game.Boot(offline: true);
        string screen = Game.Do("wait 8");
        Assert.Contains("[missURL] Check the network connection and restart.", screen);
        Assert.DoesNotContain("TAP TO START", screen);
        Assert.Contains("nothing to tap at btnTabToStart", Game.Do("tap btnTabToStart")); // hidden until the data loads
        // Without the data the game stays on the title scene.
        Assert.Equal("TitleSkip", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
}
