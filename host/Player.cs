// What the player does to the screen: taps, drags, waits, and reading what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
	public static class Player
	{
		public const float SettleSeconds = 0.5f;

		public static string Do(string command, string argument)
		{
			switch (command)
			{
				case "tap":
					var target = Find(argument);
					Input.SetKey(KeyCode.Mouse0, true);
					EventSystem.Tap(target);
					Input.SetKey(KeyCode.Mouse0, false);
					EngineLoop.Run(SettleSeconds);
					return "tapped " + argument;
				case "drag":
					var names = argument.Split(' ', StringSplitOptions.RemoveEmptyEntries);
					EventSystem.Drag(Find(names[0]), Find(names[1]));
					EngineLoop.Run(SettleSeconds);
					return "dragged " + argument;
				case "wait":
					EngineLoop.Run(float.Parse(argument, CultureInfo.InvariantCulture));
					return "waited " + argument;
				case "screen":
					return Screen();
				default:
					return "unknown command: " + command + " (tap NAME, drag FROM TO, wait SECONDS, screen)";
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
			return text.Length == 0 ? "(nothing on the screen)" : text.ToString().TrimEnd();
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
