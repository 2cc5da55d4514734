using System;
using System.Collections.Generic;
using System.IO;
using Start;
using UniRx;
using UnityEngine;
using UnityGame.App;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>A phone booted through the start, with a fresh data folder, played by the device's commands.</summary>
	public sealed class Phone : IDisposable
	{
		public readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		public readonly StringWriter Output = new StringWriter();
		public Device Device { get; private set; }

		public Phone(SystemLanguage language = SystemLanguage.English) => Boot(language);

		public readonly List<GameStatus> Statuses = new List<GameStatus>();
		public readonly List<GameEvent> Events = new List<GameEvent>();
		public GameController Game => GameController.Instance;

		/// <summary>
		/// Starts the program again on the same data folder (as quitting and launching does), up to scene 1, with the data
		/// assets as <paramref name="data"/> changed them.
		/// </summary>
		public void Boot(SystemLanguage language = SystemLanguage.English, Action<Data.Assets> data = null)
		{
			Device = Program.Boot(DataPath, language, 1080, 1920, Output);
			data?.Invoke(Program.Data);
			Statuses.Clear(); Events.Clear();
			UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) =>
			{
				if (scene.buildIndex != 1) return;
				Game.StreamStatus.Subscribe(Statuses.Add);
				Game.StreamEvent.Subscribe(Events.Add);
			};
			Do("wait 0.1");
		}

		/// <summary>A phone relaunched on a save past the first-play tutorial, edited as the test needs.</summary>
		public static Phone Played(Action<SaveManager> edit = null, Action<Data.Assets> data = null)
		{
			var phone = new Phone();
			var save = SaveManager.Instance;
			save.IsIgnoreSave = false;
			save.Game.PlayCount = 1;
			edit?.Invoke(save);
			save.Save();
			phone.Boot(data: data);
			return phone;
		}

		/// <summary>Taps through the stage's text and the start prompt until the round plays.</summary>
		public void StartRound()
		{
			for (var i = 0; i < 20 && !Statuses.Contains(GameStatus.Play); i++) Do("wait 0.3", "tap 540 1000");
			Assert.Contains(GameStatus.Play, Statuses);
		}

		public void Do(params string[] commands)
		{
			foreach (var c in commands) Assert.True(Device.Run(c), "unknown command " + c);
		}

		public string Screen() => Device.Screen();

		public void Dispose() { try { Directory.Delete(DataPath, true); } catch (IOException) { } }
	}
}
