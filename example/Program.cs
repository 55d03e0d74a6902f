// The host's part: what the Unity player does with the built scenes. It names the root classes
// each scene holds, loads the first scene ("Loading") and runs frames until the main menu has
// been up for a while, then quits. The engine stand-in prints the log to standard output.
using System;
using System.Diagnostics;
using DeadlyRun;
using DeadlyRun.Menu.Controllers;
using DeadlyRun.UI.Game;
using UnityEngine;

EngineHost.RegisterScene("Loading", typeof(AppController), typeof(LoadingSceneController));
EngineHost.RegisterScene("MainMenu", typeof(MenuSceneController), typeof(MenuFlowController));
EngineHost.RegisterScene("LevelScene", typeof(GameSceneController));

EngineHost.LoadScene("Loading");

var clock = Stopwatch.StartNew();
int menuFrames = 0;
while (!EngineHost.QuitRequested && menuFrames < 100 && clock.Elapsed < TimeSpan.FromSeconds(30))
{
    EngineHost.RunFrame();
    if (EngineHost.ActiveScene == "MainMenu")
    {
        menuFrames++;
    }
}

PlayerPrefs.Save();
Console.WriteLine($"Stopped in scene '{EngineHost.ActiveScene}' after {Time.frameCount} frames.");
