using System;
using UnityEngine;

/// <summary>
/// The host: registers the two scenes, loads the Menu and runs one frame, then runs the commands
/// read from standard input, one a line, until it ends.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		Application.LoadLevel("Menu");
		Host.Frame();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			try
			{
				Commands.Execute(line, Console.Out);
			}
			catch (Exception e)
			{
				// A script that throws is reported, as the engine's console would, and the run goes on.
				Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
			}
		}
	}
}
