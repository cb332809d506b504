// What the player does to the screen: taps, drags, a held finger, set values, waits, and reading what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
	public static class Player
	{
		public const float SettleSeconds = 0.5f;

		// how far from the player `screen` shows the world's objects
		private const float NearMeters = 60f;

		public static string Do(string command, string argument)
		{
			switch (command)
			{
				case "tap":
					var target = Find(argument);
					// the press is a frame before the release that clicks, as a finger's tap is
					Input.SetKey(KeyCode.Mouse0, true);
					EngineLoop.Step();
					EventSystem.Tap(target);
					Input.SetKey(KeyCode.Mouse0, false);
					EngineLoop.Run(SettleSeconds);
					return "tapped " + argument;
				case "drag":
					var names = argument.Split(' ', StringSplitOptions.RemoveEmptyEntries);
					EventSystem.Drag(Find(names[0]), Find(names[1]));
					EngineLoop.Run(SettleSeconds);
					return "dragged " + argument;
				case "hold":
					var hold = argument.Split(' ', StringSplitOptions.RemoveEmptyEntries);
					Input.SetKey(KeyCode.Mouse0, true);
					EventSystem.Hold(Find(hold[0]), new Vector2(Number(hold[1]), Number(hold[2])), Number(hold[3]));
					Input.SetKey(KeyCode.Mouse0, false);
					EngineLoop.Run(SettleSeconds);
					return "held " + argument;
				case "set":
					var set = argument.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
					Set(Find(set[0]), set[1]);
					EngineLoop.Run(SettleSeconds);
					return "set " + argument;
				case "wait":
					EngineLoop.Run(Number(argument));
					return "waited " + argument;
				case "screen":
					return Screen();
				default:
					return "unknown command: " + command + " (tap NAME, drag FROM TO, hold NAME DX DY SECONDS, set NAME VALUE, wait SECONDS, screen)";
			}
		}

		// The end of input closes the app: it pauses and quits, and the game's save threads finish before the process ends.
		public static void Close()
		{
			EngineLoop.Quit();
			WaitForSaves();
		}

		// a save thread writes its temp file, then moves it in place
		public static void WaitForSaves()
		{
			Thread.Sleep(100);
			for (var i = 0; i < 50 && Directory.EnumerateFiles(Application.persistentDataPath, "*emp*", SearchOption.AllDirectories).Any(); i++)
			{
				Thread.Sleep(100);
			}
		}

		private static float Number(string text)
		{
			return float.Parse(text, CultureInfo.InvariantCulture);
		}

		// a slider's value, a list's index or a field's text, as the player's finger or keyboard sets it
		private static void Set(GameObject target, string value)
		{
			var slider = target.GetComponent<Slider>();
			var dropdown = target.GetComponent<Dropdown>();
			var field = target.GetComponent<InputField>();
			if (slider != null)
			{
				slider.value = Number(value);
			}
			else if (dropdown != null)
			{
				dropdown.value = int.Parse(value, CultureInfo.InvariantCulture);
			}
			else if (field != null)
			{
				field.text = value;
			}
			else
			{
				throw new ArgumentException(target.name + " is no slider, list or field");
			}
		}

		public static GameObject Find(string name)
		{
			var found = Roots().SelectMany(Walk).FirstOrDefault(t => t.gameObject.activeInHierarchy && (t.name == name || Path(t).EndsWith("/" + name)));
			if (found == null)
			{
				throw new ArgumentException("nothing active on the screen named " + name);
			}
			return found.gameObject;
		}

		public static string Screen()
		{
			var text = new StringBuilder();
			foreach (var transform in Roots().SelectMany(Walk))
			{
				if (!transform.gameObject.activeInHierarchy || !(transform is RectTransform) && transform.root.GetComponent<Canvas>() == null)
				{
					continue;
				}
				var shown = Describe(transform.gameObject);
				if (shown != null)
				{
					text.AppendLine(Path(transform) + shown);
				}
			}
			World(text);
			if (GooglePlayGames.PlayGamesPlatform.Instance.ShownUI != null)
			{
				text.AppendLine("Play Games opened its " + GooglePlayGames.PlayGamesPlatform.Instance.ShownUI);
			}
			return text.Length == 0 ? "(nothing on the screen)" : text.ToString().TrimEnd();
		}

		// the 3D view: where the player stands and faces, and the world's tagged objects near it, with their distance and their
		// direction from the camera's view
		private static void World(StringBuilder text)
		{
			var player = SceneIsland.instance != null ? SceneIsland.instance.player : null;
			var camera = Camera.main;
			if (player == null || camera == null)
			{
				return;
			}
			var at = player.position;
			text.AppendLine(string.Format(CultureInfo.InvariantCulture, "player at ({0:0.0}, {1:0.0}, {2:0.0}), facing {3:0}°, the camera {4:0}°",
				at.x, at.y, at.z, player.eulerAngles.y, camera.transform.eulerAngles.y));
			var view = camera.transform.forward;
			var near = UnityEngine.Object.FindObjectsOfType<Transform>()
				.Where(t => t.tag != "Untagged" && t.tag != "Player" && t.tag != "MainCamera" && t.tag != "Water" && !(t is RectTransform))
				.Select(t => (t, distance: Vector3.Distance(at, t.position))).Where(o => o.distance < NearMeters).OrderBy(o => o.distance);
			foreach (var (thing, distance) in near)
			{
				var to = thing.position - camera.transform.position;
				var angle = Mathf.Atan2(view.x * to.z - view.z * to.x, view.x * to.x + view.z * to.z) * Mathf.Rad2Deg;
				var side = Mathf.Abs(angle) < 10f ? "ahead" : string.Format(CultureInfo.InvariantCulture, "{0:0}° {1}", Mathf.Abs(angle), angle > 0 ? "left" : "right");
				text.AppendLine(string.Format(CultureInfo.InvariantCulture, "world {0} {1:0.0} m, {2}", thing.name, distance, side));
			}
		}

		private static string Describe(GameObject gameObject)
		{
			var label = gameObject.GetComponent<Text>();
			if (label != null && label.enabled && !string.IsNullOrEmpty(label.text))
			{
				return " \"" + label.text.Replace("\n", " ") + "\"";
			}
			var toggle = gameObject.GetComponent<Toggle>();
			if (toggle != null)
			{
				return " [toggle " + (toggle.isOn ? "on" : "off") + "]";
			}
			var slider = gameObject.GetComponent<Slider>();
			if (slider != null)
			{
				return " [slider " + slider.value.ToString("0.##", CultureInfo.InvariantCulture) + "]";
			}
			var button = gameObject.GetComponent<Button>();
			if (button != null)
			{
				return button.interactable ? " [button]" : " [button, off]";
			}
			// what takes a tap without a Button: an EventTrigger, a click trigger, a virtual button
			if (gameObject.GetComponent<IPointerClickHandler>() != null)
			{
				return " [tap]";
			}
			var image = gameObject.GetComponent<Image>();
			if (image != null && image.type == Image.Type.Filled)
			{
				return " [fill " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) + "]";
			}
			return null;
		}

		private static IEnumerable<Transform> Roots()
		{
			return UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).OrderBy(t => t.GetInstanceID());
		}

		private static IEnumerable<Transform> Walk(Transform transform)
		{
			yield return transform;
			for (var i = 0; i < transform.childCount; i++)
			{
				foreach (var child in Walk(transform.GetChild(i)))
				{
					yield return child;
				}
			}
		}

		private static string Path(Transform transform)
		{
			return transform.parent == null ? transform.name : Path(transform.parent) + "/" + transform.name;
		}
	}
}
