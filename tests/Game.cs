using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game as the start joins it: the example's scenes and its typed commands.</summary>
static class Game
{
	public static string Play(int scene, params string[] commands)
	{
		Network.Disconnect();
		Time.timeScale = 1;
		Engine.IsEditor = false;
		Garage.SelectedCar = null;
		CarSelection.SelectedCar = null;
		SteeringWheel.Angle = 0;
		Scenes.Register();
		return Run(() => Engine.LoadLevel(scene), commands);
	}

	public static string Run(params string[] commands)
	{
		return Run(null, commands);
	}

	/// <summary>What first and the commands print.</summary>
	public static string Run(Action first, params string[] commands)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			if (first != null)
				first();
			foreach (string command in commands)
				Program.Run(command);
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	public static T Get<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	/// <summary>The start command as its own process in dir, fed the commands; returns what it printed.</summary>
	public static Process Start(string dir, string scene, params string[] commands)
	{
		ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "example.dll") + " " + scene);
		info.WorkingDirectory = dir;
		info.RedirectStandardInput = true;
		info.RedirectStandardOutput = true;
		Process process = Process.Start(info);
		foreach (string command in commands)
			process.StandardInput.WriteLine(command);
		process.StandardInput.Close();
		return process;
	}

	public static string Output(Process process)
	{
		string output = process.StandardOutput.ReadToEnd();
		process.WaitForExit();
		return output;
	}
}
