using System;
using UnityEngine;

// Starts the game and plays the commands read from standard input, one a line, until quit or the
// end of input. --data DIR keeps the saved progress in DIR instead of the default folder.
string data = args.Length == 2 && args[0] == "--data" ? args[1] : Application.persistentDataPath;
var host = new Host(data);
string line;
while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    host.Run(line);
}
Engine.Shutdown();
