using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as the program does, with nothing saved.
/// </summary>
public abstract class GameTest
{
	[ModuleInitializer]
	internal static void Prefs()
	{
		string path = Path.GetTempPath() + "prefs-" + Environment.ProcessId;
		Environment.SetEnvironmentVariable("PLAYERPREFS", path);
		AppDomain.CurrentDomain.ProcessExit += (sender, e) => File.Delete(path);
	}

	protected GameTest()
	{
		PlayerPrefs.DeleteAll();
		Scenes.Start();
	}

	// Runs typed commands; returns what they printed.
	protected static string Do(params string[] lines)
	{
		StringWriter output = new StringWriter();
		foreach (string line in lines)
		{
			Commands.Execute(line, output);
		}
		return output.ToString();
	}

	// What `show` prints holds each fact.
	protected static void Shows(params string[] facts)
	{
		string shown = Do("show");
		foreach (string fact in facts)
		{
			Assert.Contains(fact, shown);
		}
	}

	// Loads the Game, lets it start, runs the commands.
	protected static void Game(params string[] lines)
	{
		Do("load Game", "wait 0.1");
		Do(lines);
	}

	protected static T My<T>() where T : Ability
	{
		return Player.Instance.GetAbility<T>();
	}

	protected static T Get<T>(string name)
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	// Scene objects of that name, "(Clone)" left out, active or not.
	protected static GameObject[] All(string name)
	{
		return Host.Objects.Where(o => o.name.Replace("(Clone)", "") == name).ToArray();
	}

	// With a female ally saved, the player swims to the Home, then breeds unless told not to.
	protected static void Born(bool breed = true)
	{
		PlayerPrefs.SetInt("alliesCount", 1);
		Game("stick 1 0 0", "wait 0.5", "stick 0 0 1", "wait 1.7", "stick 0 0 0", "wait 0.5");
		if (breed)
		{
			Do("press Breed", "wait 7");
		}
	}
}
