// The base of every test: its own data folder, network time from the local server, the host's
// scenes registered, a fresh engine, and the game's statics as a new start of the app finds them.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Survival.Tests
{
	public abstract class GameTest : IDisposable
	{
		/// <summary>
		/// Each type from GetTypes gives only the static fields it declares, so every field is
		/// captured once.
		/// </summary>
		private const BindingFlags Statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// the game's static values (singletons not made yet, no slot chosen, nothing loading) as the app starts
		private static readonly (FieldInfo field, object value)[] launch = typeof(MyPlayer).Assembly.GetTypes()
			.Where(type => !type.IsGenericTypeDefinition && !type.IsDefined(typeof(CompilerGeneratedAttribute)))
			.SelectMany(type => type.GetFields(Statics))
			.Where(field => !field.IsLiteral && !field.IsInitOnly)
			.Select(field => (field, value: field.GetValue(null)))
			.Where(start => start.field.FieldType.IsValueType || start.value == null || start.value is string)
			.ToArray();

		/// <summary>
		/// Every test instance gets a new temporary folder, and Dispose deletes it with all it
		/// holds.
		/// </summary>
		protected readonly string dataFolder = Directory.CreateTempSubdirectory("survival").FullName;

		protected GameTest()
		{
			// Both variables are set before the server starts and the statics are reset.
			Environment.SetEnvironmentVariable("SURVIVAL_DATA", dataFolder);
			Environment.SetEnvironmentVariable("SURVIVAL_NTP", "localhost");
			// Start returns at once when a server already answers, so the tests after the first
			// reuse it.
			LocalNtp.Start();
			Host.Scenes.Register();
			EngineLoop.Reset();
			NewStart();
		}

		// what a new start of the app finds: the game's statics as at launch, no listeners
		protected static void NewStart()
		{
			// Only value types, nulls and strings were captured, so a static that held an object
			// at launch is left as the last test set it.
			foreach (var (field, value) in launch)
			{
				field.SetValue(null, value);
			}
			((IDictionary)typeof(Events).GetField("listeners", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Events.instance)).Clear();
		}

		// what the menu sets before it loads the island (PanelNewGame, PanelMenu.NewGame / Load)
		protected static void StartIsland(int slot, bool newGame, bool tutorial = false, bool pixel = false)
		{
			// Set before the load, because the scene name is built with
			// QualityManager.prefixScene.
			QualityManager.isLow = pixel;
			SaveController.CurrentSlot = slot;
			SceneLoadManager.IsNewGame = newGame;
			SceneLoadManager.IsTutorial = tutorial;
			// Set true here so a test can see that a tutorial start turns it false.
			MyPlayer.instance.tutorial.tutorialQuest = true;
			SceneManager.LoadScene("Island" + QualityManager.prefixScene);
			// One second of engine time lets the island and its UI scenes finish loading.
			EngineLoop.Run(1f);
		}

		protected static int Count(string item)
		{
			return MyPlayer.instance.items.GetItemCountByTemplateId(item);
		}

		protected static string Text(string name)
		{
			return Host.Player.Find(name).GetComponent<UnityEngine.UI.Text>().text;
		}

		protected static void Tap(params string[] names)
		{
			foreach (var name in names)
			{
				Host.Player.Do("tap", name);
			}
		}

		protected static bool Loaded(string scene)
		{
			// Checks every loaded scene, not only the active one, since the island and menu each
			// load several.
			return Enumerable.Range(0, SceneManager.sceneCount).Any(i => SceneManager.GetSceneAt(i).name == scene);
		}

		// the game's save threads finish before the data folder goes
		public void Dispose()
		{
			Host.Player.WaitForSaves();
			EngineLoop.Reset();
			Directory.Delete(dataFolder, true);
		}
	}
}
