// Start of the example: loads StartUp and turns typed lines into commands until the input ends.
using System;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Engine.Reset();
		Scenes.Start("StartUp");

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (Console.IsInputRedirected && line.Trim().Length > 0)
			{
				Console.WriteLine("> " + line.Trim());
			}
			Commands.Execute(line);
			if (Engine.Output.Contains("Application quit"))
			{
				break;
			}
		}

		PlayerPrefs.Save();
	}
}
