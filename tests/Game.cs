using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the game as a user does, through the start program: a new save folder, Title, then typed lines.
public static class Game
{
    // Starts the game on a new save folder (or the given one, to start it again on the same saves).
    public static string Boot(string save = null, bool offline = false)
    {
        save = save ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Program.Boot(save, offline);
        Host.RunFrames(6);
        return save;
    }

    // Boots and taps through the title to the lobby.
    public static string ToLobby(string save = null)
    {
        save = Boot(save);
        string screen = Do("wait 8");
        for (int i = 0; i < 10 && !screen.Contains("TAP TO START"); i++) screen = Do("wait 1");
        Assert.Contains("TAP TO START", screen);
        Do("tap btnTabToStart");
        return save;
    }

    // One typed line; gives back the screen it leaves.
    public static string Do(string line) => Program.Step(line);
}
