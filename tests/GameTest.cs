// Base of every test: a fresh stand-in world with its own saved-data folder, started as the example starts;
// a test fails when game code threw during it.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	readonly string _prefsFolder = Directory.CreateTempSubdirectory("prefs").FullName;

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", _prefsFolder);
		Engine.Reset();
		Scenes.Start("StartUp");
	}

	public void Dispose()
	{
		try
		{
			AssertNoException();
		}
		finally
		{
			Engine.Reset();
			Directory.Delete(_prefsFolder, true);
		}
	}

	/// <summary>A run in which game code threw fails its test, though the engine went on.</summary>
	protected static void AssertNoException()
	{
		Assert.Null(Engine.Output.Find(line => line.StartsWith("Exception:")));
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
