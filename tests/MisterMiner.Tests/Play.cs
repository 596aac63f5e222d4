using System;
using System.IO;
using System.Reflection;
using MisterMiner.Host;
using UnityEngine;
using Xunit;

// The game keeps static Instances, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MisterMiner.Tests
{
	// Runs the host's scenes with its input commands, with the log and PlayerPrefs kept apart per test.
	public abstract class Play : IDisposable
	{
		readonly TextWriter console = Console.Out;
		readonly StringWriter log = new StringWriter();
		readonly Commands commands = new Commands();
		protected readonly string prefs = Path.GetTempFileName();

		protected Play()
		{
			Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs);
			Console.SetOut(log);
			Engine.Reset();
			Scenes.Register();
		}

		public void Dispose()
		{
			Console.SetOut(console);
			File.Delete(prefs);
		}

		protected string Log { get { return log.ToString(); } }

		protected void Load(string scene, int seed = 1)
		{
			Engine.LoadScene(scene);
			UnityEngine.Random.seed = seed;
		}

		protected void Run(params string[] lines)
		{
			foreach (string line in lines) commands.Run(line);
		}

		// Loads Min3 and runs until the miner stands on the top layer under the player's control.
		protected MisterMinerPrototype StartGame(int seed = 1)
		{
			Load("Min3", seed);
			Run("frames 130");
			return MisterMinerPrototype.Instance;
		}

		protected static GameObject Miner { get { return Miner_Controller.Instance.gameObject; } }

		// Puts the miner on the top-layer block of that column and row and lets it land.
		protected static void StandOn(int column, int row)
		{
			Miner.transform.position = new Vector3(column + 0.5f, 0.6f, row + 0.5f);
			Commands.Frames(10);
		}

		protected static UIAndScoreManager Ui { get { return UIAndScoreManager.Instance; } }

		protected static int Score { get { return Field<int>(Ui, "Score"); } }

		protected static string Text(string name) { return GameObject.Find(name).GetComponent<UILabel>().text; }

		protected static T Field<T>(object target, string name)
		{
			return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
		}

		protected static int ActiveCount(string name)
		{
			int count = 0;
			foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
				if (o.name == name) count++;
			return count;
		}
	}
}
