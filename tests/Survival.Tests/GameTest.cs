// The base of every test: its own data folder, network time from the local server, the host's
// scenes registered, a fresh engine, and the game's own singletons as a new start of the app finds them.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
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
			Forget(typeof(ParseObjects));
			Forget(typeof(MyPlayer));
			((IDictionary)typeof(Events).GetField("listeners", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Events.instance)).Clear();
		}

		private static void Forget(Type singleton)
		{
			singleton.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}

		public void Dispose()
		{
			EngineLoop.Reset();
			Directory.Delete(dataFolder, true);
		}
	}
}
