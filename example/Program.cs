// The host's part: what the Unity player does with the built scenes. It names the root classes
// each scene holds, loads the first scene ("Loading") and runs frames until the main menu has
// been up for a while, then stops. The engine stand-in prints the log to standard output. Unless
// DEADLYRUN_HOST_MAP is set, the game server stand-in is started here and the game pointed at it.
using System;
using System.Diagnostics;
using DeadlyRun;
using DeadlyRun.Menu.Controllers;
using DeadlyRun.UI;
using DeadlyRun.UI.Game;
using GameServer;
using UnityEngine;

using var server = Environment.GetEnvironmentVariable("DEADLYRUN_HOST_MAP") == null ? GameServerStandIn.Start() : null;
if (server != null)
{
    Environment.SetEnvironmentVariable("DEADLYRUN_HOST_MAP", server.HostMapFor("game-server.example:8080"));
}

EngineHost.RegisterScene("Loading", typeof(AppController), typeof(LoadingSceneController));
EngineHost.RegisterScene("MainMenu", typeof(MenuSceneController), typeof(MenuFlowController), typeof(WindowPrefabs));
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
