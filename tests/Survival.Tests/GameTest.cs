// The base of every test: its own data folder, network time from the local server, the host's
// scenes registered, and a fresh engine.
using System;
using System.IO;
using UnityEngine;

namespace Survival.Tests
{
	public abstract class GameTest : IDisposable
	{
		protected readonly string dataFolder = Directory.CreateTempSubdirectory("survival").FullName;

		protected GameTest()
		{
			Environment.SetEnvironmentVariable("SURVIVAL_DATA", dataFolder);
			Environment.SetEnvironmentVariable("SURVIVAL_NTP", "localhost");
			LocalNtp.Start();
			Host.Scenes.Register();
			EngineLoop.Reset();
		}

		public void Dispose()
		{
			EngineLoop.Reset();
			Directory.Delete(dataFolder, true);
		}
	}
}
