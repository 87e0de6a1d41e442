using System;

// The start: does the engine's part for the game's scenes and reads one command a line.
Player.Start();
Player.PrintScreen();
for (string line; (line = Console.ReadLine()) != null; Player.PrintScreen())
    Player.Command(line);
