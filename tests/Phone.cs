using System;
using System.IO;
using Start;
using UnityEngine;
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

		/// <summary>Starts the program again on the same data folder (as quitting and launching does).</summary>
		public void Boot(SystemLanguage language = SystemLanguage.English) => Device = Program.Boot(DataPath, language, 1080, 1920, Output);

		public void Do(params string[] commands)
		{
			foreach (var c in commands) Assert.True(Device.Run(c), "unknown command " + c);
		}

		public string Screen() => Device.Screen();

		public void Dispose() { try { Directory.Delete(DataPath, true); } catch (IOException) { } }
	}
}
