using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the game as the start does: a fresh data folder, the scene built by the start's own code,
// and the typed commands; everything printed is kept in Output.
public class Play : IDisposable
{
	static string server;
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;
	public readonly Commands Commands;
	public readonly string DataPath;

	public Play(string scene = "Menu")
	{
		if (server == null)
		{
			server = GameServer.Server.Start();
			Environment.SetEnvironmentVariable("GAME_SERVER", server);
		}
		DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", DataPath);
		Console.SetOut(output);
		Engine.Reset();
		Scenes.Register();
		Engine.LoadScene(scene);
		Engine.Step();
		Commands = new Commands(output);
	}

	public string Output => output.ToString();

	/// <summary>Runs the commands, one a line, and returns what they printed.</summary>
	public string Do(params string[] lines)
	{
		int start = output.GetStringBuilder().Length;
		foreach (string line in lines)
			Commands.Run(line);
		return output.ToString().Substring(start);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Engine.Reset();
		if (Directory.Exists(DataPath))
			Directory.Delete(DataPath, true);
	}
}
