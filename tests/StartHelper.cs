using System;
using System.IO;
using UnityEngine;
using Xunit;

// The start's world is one static scene, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the start as a user does: typed commands, with what they print.
/// </summary>
static class Start
{
	/// <summary>
	/// A new start at the main menu, seeded so that it plays the same each time, then the commands.
	/// </summary>
	public static string Boot(params string[] commands)
	{
		UnityEngine.Random.InitState(1);
		Program.Boot();
		return Run(commands);
	}

	public static string Run(params string[] commands)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			foreach (string command in commands) Program.Run(command);
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	public static T Get<T>(string name)
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	/// <summary>
	/// Puts the player just in front of the shooter, facing it, with nothing between them.
	/// </summary>
	public static void PlaceInFront(string shooter, string target)
	{
		Transform from = GameObject.Find(shooter).transform, to = GameObject.Find(target).transform;
		to.position = from.position + from.forward * 2.5f;
		to.rotation = from.rotation * Quaternion.Euler(0, 180, 0);
	}
}
