// The start: stands in for the Unity player. Starts at level 0, runs the frame loop at 60 frames a
// second and reads typed commands from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using InControl;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	internal static readonly List<InputDevice> Pads = new List<InputDevice>();

	/// <summary>
	/// An optional argument seeds Random, so that a session can be played again.
	/// </summary>
	public static void Main(string[] args)
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		if (args.Length > 0) UnityEngine.Random.InitState(int.Parse(args[0]));
		Boot();
		string line;
		while ((line = Console.ReadLine()) != null && Run(line))
		{
		}
	}

	/// <summary>
	/// An empty world with no pads, at the main menu.
	/// </summary>
	internal static void Boot()
	{
		Engine.Reset(Levels.Build);
		InputManager.Devices.Clear();
		Pads.Clear();
		Levels.Build("0");
	}

	/// <summary>
	/// Carries out one typed command; false once the program ends.
	/// </summary>
	internal static bool Run(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			switch (w.Length == 0 ? "" : w[0])
			{
				case "":
					break;
				case "frames":
					for (int i = int.Parse(w[1]); i > 0 && !Engine.quitRequested; i--) Frame();
					break;
				case "pad":
					int n = int.Parse(w[1]);
					while (Pads.Count < n)
					{
						Pads.Add(new InputDevice());
						InputManager.AttachDevice(Pads[Pads.Count - 1]);
					}
					Pads[n - 1].Hold(Enum.Parse<InputControlType>(w[2]), float.Parse(w[3], CultureInfo.InvariantCulture));
					break;
				case "key":
					if (w[2] == "1") Input.keys.Add(w[1]);
					else Input.keys.Remove(w[1]);
					break;
				case "send":
					Find(w[1]).SendMessage(w[2], w.Length > 3 ? int.Parse(w[3]) : null);
					break;
				case "set":
					Set(Find(w[1]), w[2], w[3]);
					break;
				case "load":
					if (int.TryParse(w[1], out int index)) Application.LoadLevel(index);
					else Application.LoadLevel(w[1]);
					Frame();
					break;
				case "show":
					Show(w.Length > 1 ? w[1] : "");
					break;
				case "quit":
					return false;
				default:
					Console.WriteLine("Unknown command: " + w[0]);
					break;
			}
		}
		catch (Exception e)
		{
			Console.WriteLine((e.InnerException ?? e).Message);
		}
		return !Engine.quitRequested;
	}

	static void Frame()
	{
		InputManager.Update();
		Engine.Step();
	}

	static GameObject Find(string name)
	{
		return GameObject.Find(name) ?? throw new ArgumentException("No active object " + name);
	}

	/// <summary>
	/// Sets a field on the first component of the object that has it, as the inspector or a slider does.
	/// </summary>
	static void Set(GameObject go, string field, string value)
	{
		foreach (Component c in go.GetComponents<Component>())
		{
			FieldInfo f = c.GetType().GetField(field);
			if (f == null) continue;
			f.SetValue(c, f.FieldType.IsEnum ? Enum.Parse(f.FieldType, value) : Convert.ChangeType(value, f.FieldType, CultureInfo.InvariantCulture));
			return;
		}
		throw new ArgumentException(go.name + " has no field " + field);
	}

	/// <summary>
	/// A line per active object whose name starts with the prefix: where it is and what it shows.
	/// </summary>
	static void Show(string prefix)
	{
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
		{
			if (!go.name.StartsWith(prefix, StringComparison.Ordinal)) continue;
			string line = go.name + " at " + go.transform.position + " turned " + go.transform.eulerAngles;
			foreach (Component c in go.GetComponents<Component>())
			{
				if (c is Text text && Visible(text)) line += " text \"" + text.text.Replace("\n", " / ") + "\"";
				else if (c is Renderer r && r.material != null) line += " colour " + r.material.color;
				else if (c is MeshFilter f && f.mesh != null) line += " mesh " + f.mesh.vertices.Length + " vertices " + f.mesh.triangles.Length / 3 + " triangles";
				else if (c is Animation a && a.playing != null) line += " playing " + a.playing + " at speed " + a[a.playing].speed;
				else if (c is AudioSource s && s.clip != null) line += " audio " + s.clip.name + (s.isPlaying ? " playing" : " stopped") + " at volume " + s.volume.ToString("0.00");
				else if (c is Canvas canvas) line += canvas.enabled ? " canvas on" : " canvas off";
			}
			Console.WriteLine(line);
		}
	}

	/// <summary>
	/// A text shows while it is enabled and no canvas above it is off.
	/// </summary>
	static bool Visible(Text text)
	{
		if (!text.enabled) return false;
		for (Transform t = text.transform; t != null; t = t.parent)
		{
			Canvas canvas = t.gameObject.GetComponent<Canvas>();
			if (canvas != null && !canvas.enabled) return false;
		}
		return true;
	}
}
