// Base of every test: a fresh stand-in world with its own saved-data folder, started as the example starts.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected GameTest()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", Directory.CreateTempSubdirectory("prefs").FullName);
		Engine.Reset();
		Scenes.Start("StartUp");
	}

	public void Dispose()
	{
		Engine.Reset();
	}

	protected static void Play(params string[] commands)
	{
		foreach (string command in commands)
		{
			Commands.Execute(command);
		}
	}

	protected static bool Printed(string line)
	{
		return Engine.Output.Contains(line);
	}
}
