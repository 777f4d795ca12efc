using System;
using UnityEngine;

// The start: plays Unity's part. It starts the game-server stand-in, builds the "Menu" scene,
// then reads one typed command a line (see README.md) and runs frames on the simulated clock.
public static class Program
{
	public static int Main(string[] args)
	{
		System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
		System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
		string server = GameServer.Server.Start();
		Environment.SetEnvironmentVariable("GAME_SERVER", server);
		Scenes.Register();
		Engine.LoadScene("Menu");
		Engine.Step();
		Commands commands = new Commands(Console.Out);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (Console.IsInputRedirected)
				Console.WriteLine("> " + line);
			if (!commands.Run(line))
				break;
		}
		if (line == null)
			commands.Run("quit");
		GameServer.Server.Stop();
		return 0;
	}
}
