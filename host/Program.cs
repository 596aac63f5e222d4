// The start: stands in for the Unity player. It registers the scenes, loads the one named on the
// command line (MainMenu when none is), then runs the frame loop on the commands read from standard
// input, one a line ('#' starts a comment), and ends when the input ends.
using System;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;

namespace MisterMiner.Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			// The Scoreoid stand-in answers on this machine unless UNITY_WWW_HOST names a server.
			ScoreoidServer scoreoid = null;
			if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_WWW_HOST")))
			{
				scoreoid = new ScoreoidServer();
				Environment.SetEnvironmentVariable("UNITY_WWW_HOST", scoreoid.Address);
			}
			Scenes.Register();
			string scene = args.Length > 0 ? args[0] : "MainMenu";
			if (!Engine.HasScene(scene))
			{
				Console.Error.WriteLine("unknown scene: " + scene);
				return 1;
			}
			Engine.LoadScene(scene);
			Commands commands = new Commands();
			string line;
			while ((line = Console.ReadLine()) != null) commands.Run(line);
			if (scoreoid != null) scoreoid.Stop();
			return 0;
		}
	}

	// The input commands: frames, down, up, axis, type, point, click, show; where, to see objects that
	// show no text; seed, so that a script meets the same random blocks each run; and send, for the
	// Scoreoid score that no control of the game sends.
	public class Commands
	{
		GameObject pointed;

		public void Run(string line)
		{
			int comment = line.IndexOf('#');
			if (comment >= 0) line = line.Substring(0, comment);
			string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return;
			string argument = words.Length > 1 ? words[1] : "";
			switch (words[0])
			{
				case "frames":
					Frames(int.Parse(argument, CultureInfo.InvariantCulture));
					break;
				case "down":
					Engine.PressKey(Key(argument));
					break;
				case "up":
					Engine.ReleaseKey(Key(argument));
					break;
				case "axis":
					string[] axis = argument.Split(' ');
					Engine.SetAxis(axis[0], float.Parse(axis[1], CultureInfo.InvariantCulture));
					break;
				case "type":
					foreach (char c in argument)
					{
						Engine.TypeText(c.ToString());
						Frames(2);
					}
					break;
				case "point":
					Send(pointed, "OnHover", false, "OnMouseExit");
					pointed = GameObject.Find(argument);
					Send(pointed, "OnHover", true, "OnMouseEnter");
					break;
				case "click":
					Engine.ClickMouse();
					Send(pointed, "OnClick", null, "OnMouseDown");
					Frames(1);
					break;
				case "show":
					Show();
					break;
				case "where":
					foreach (Object o in Object.FindObjectsOfType(typeof(Transform)))
						if (o.name == argument) Console.WriteLine(o.name + ": " + ((Transform)o).position + " " + ((Transform)o).eulerAngles);
					break;
				case "seed":
					UnityEngine.Random.seed = int.Parse(argument, CultureInfo.InvariantCulture);
					break;
				case "send":
					string[] score = argument.Split(' ');
					((ScoreoidManager)Object.FindObjectsOfType(typeof(ScoreoidManager))[0]).SendScore(score[0], int.Parse(score[1], CultureInfo.InvariantCulture));
					break;
				default:
					Console.Error.WriteLine("unknown command: " + words[0]);
					break;
			}
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++) Engine.Step();
		}

		static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }

		static void Send(GameObject target, string message, object argument, string mouseMessage)
		{
			if (!target) return;
			target.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
			if (target) target.SendMessage(mouseMessage, null, SendMessageOptions.DontRequireReceiver);
		}

		// Prints "name: value" for every active label (its text and colour), text and slider.
		static void Show()
		{
			foreach (Object o in Object.FindObjectsOfType(typeof(UILabel)))
				if (((UILabel)o).enabled) Console.WriteLine(o.name + ": " + ((UILabel)o).text + " " + ((UILabel)o).color);
			foreach (Object o in Object.FindObjectsOfType(typeof(GUIText))) Console.WriteLine(o.name + ": " + ((GUIText)o).text);
			foreach (Object o in Object.FindObjectsOfType(typeof(TextMesh))) Console.WriteLine(o.name + ": " + ((TextMesh)o).text);
			foreach (Object o in Object.FindObjectsOfType(typeof(UISlider))) Console.WriteLine(o.name + ": " + ((UISlider)o).sliderValue.ToString("0.00", CultureInfo.InvariantCulture));
			Console.WriteLine("Screen.lockCursor: " + Screen.lockCursor);
		}
	}
}
