// Stand-in for Unity's Input: keys, mouse buttons and touches as the host sets them; a press is "down" until the end of the next frame,
// a touch that began or moved is stationary after it, and one that ended is gone.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

		static Input()
		{
			EngineLoop.AfterLateUpdate += () =>
			{
				down.Clear();
				touches = Array.FindAll(touches, t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled);
				for (int i = 0; i < touches.Length; i++)
				{
					touches[i].phase = TouchPhase.Stationary;
				}
			};
			EngineLoop.Resetting += () =>
			{
				held.Clear();
				down.Clear();
				touches = new Touch[0];
			};
		}

		// Settable here: the host puts the fingers on the screen.
		public static Touch[] touches { get; set; } = new Touch[0];

		public static bool GetKey(KeyCode key)
		{
			return held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return down.Contains(key);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return down.Contains(KeyCode.Mouse0 + button);
		}

		// Non-Unity: the host presses (true) or releases (false) a key or a mouse button (KeyCode.Mouse0 + button).
		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed && held.Add(key))
			{
				down.Add(key);
			}
			else if (!pressed)
			{
				held.Remove(key);
			}
		}
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public enum KeyCode
	{
		None = 0,
		Tab = 9,
		LeftShift = 304,
		Mouse0 = 323
	}
}
