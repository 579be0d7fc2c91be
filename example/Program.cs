// The start: does the engine's part for the game's scripts. It registers the two levels, loads the
// menu and reads commands from standard input until it ends. --android runs it as on a phone.
using System;
using UnityEngine;

if (Array.IndexOf(args, "--android") >= 0)
{
    Application.platform = RuntimePlatform.Android;
}
Levels.Register();
Engine.LoadLevel(0);
Engine.Frame();
string line;
while ((line = Console.ReadLine()) != null)
{
    Commands.Execute(line);
}
