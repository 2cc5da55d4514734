using System;
using System.IO;
using StandIn;
using UnityEngine;

namespace Start
{
	/// <summary>
	/// The start: does the host's part and plays the phone.
	/// Options: --data DIR (the app's files folder; default $GAME_DATA or ./data), --lang LANGUAGE (the system language,
	/// default English), --size WxH (the screen, default 1080x1920), --scene sample (run the sample UI scene instead of
	/// the game). Commands come on standard input, one a line.
	/// </summary>
	public static class Program
	{
		/// <summary>The data assets of this run (ScriptableObjects the scenes and prefabs share).</summary>
		public static Data.Assets Data { get; private set; }

		public static int Main(string[] args)
		{
			var data = Environment.GetEnvironmentVariable("GAME_DATA") ?? Path.Combine(Directory.GetCurrentDirectory(), "data");
			var language = SystemLanguage.English;
			int width = 1080, height = 1920;
			string scene = null;
			for (var i = 0; i + 1 < args.Length; i += 2)
				switch (args[i])
				{
					case "--data": data = args[i + 1]; break;
					case "--lang": language = Enum.Parse<SystemLanguage>(args[i + 1], true); break;
					case "--size": var s = args[i + 1].Split('x'); width = int.Parse(s[0]); height = int.Parse(s[1]); break;
					case "--scene" when args[i + 1] == "sample": scene = args[i + 1]; break;
					default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
				}
			var device = Boot(data, language, width, height, Console.Out, scene);
			string line;
			while ((line = Console.ReadLine()) != null)
				if (!device.Run(line)) Console.WriteLine("unknown command: " + line);
			return 0;
		}

		/// <summary>A new run of the phone: the player set up, the scenes registered, scene 0 loaded (the sample scene alone
		/// when scene is "sample").</summary>
		public static Device Boot(string dataPath, SystemLanguage language, int width, int height, TextWriter output, string scene = null)
		{
			Engine.Reset();
			UnityGame.App.Tutorial.TutorialManager.IsTutorial = false;
			Application.PersistentDataPath = dataPath;
			Application.systemLanguage = language;
			UnityEngine.Screen.width = width;
			UnityEngine.Screen.height = height;
			foreach (var o in GameScene.ExecutionOrder) Engine.ExecutionOrder[o.Key] = o.Value;
			Data = Prefabs.Create();
			if (scene == "sample") Engine.RegisterScene("Sample", SampleScene.Build);
			else Scenes.Register();
			var device = new Device(output);
			Engine.Boot();
			return device;
		}
	}
}
