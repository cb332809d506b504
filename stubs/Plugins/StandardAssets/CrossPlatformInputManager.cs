// Replacement for Standard Assets' CrossPlatformInputManager: virtual axes and buttons set by on-screen controls (or the host) and read by the game.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		public class VirtualAxis
		{
			internal readonly string Name;

			public float GetValue { get; private set; }

			public VirtualAxis(string name)
			{
				Name = name;
			}

			public void Update(float value)
			{
				GetValue = value;
			}

			public void Remove()
			{
				UnRegisterVirtualAxis(Name);
			}
		}

		private class VirtualButton
		{
			public bool Pressed;
			public int DownFrame = -1;
		}

		private static readonly Dictionary<string, VirtualAxis> Axes = new Dictionary<string, VirtualAxis>();
		private static readonly Dictionary<string, VirtualButton> Buttons = new Dictionary<string, VirtualButton>();

		static CrossPlatformInputManager()
		{
			EngineLoop.Resetting += () =>
			{
				Axes.Clear();
				Buttons.Clear();
			};
		}

		public static void RegisterVirtualAxis(VirtualAxis axis)
		{
			// This stub silently replaces an axis already registered under that name, whereas
			// Standard Assets logs an error and keeps the first one.
			Axes[axis.Name] = axis;
		}

		public static void UnRegisterVirtualAxis(string name)
		{
			Axes.Remove(name);
		}

		public static float GetAxis(string name)
		{
			return Axes.TryGetValue(name, out VirtualAxis axis) ? axis.GetValue : 0f;
		}

		public static void SetAxis(string name, float value)
		{
			if (!Axes.TryGetValue(name, out VirtualAxis axis))
			{
				axis = new VirtualAxis(name);
				Axes[name] = axis;
			}
			axis.Update(value);
		}

		// A press is seen by the Updates of the frame after the one it happened in, as engine input is.
		public static bool GetButtonDown(string name)
		{
			return Buttons.TryGetValue(name, out VirtualButton button) && button.DownFrame + 1 == Time.frameCount;
		}

		public static void SetButtonDown(string name)
		{
			if (!Buttons.TryGetValue(name, out VirtualButton button))
			{
				button = new VirtualButton();
				Buttons[name] = button;
			}
			if (!button.Pressed)
			{
				button.Pressed = true;
				button.DownFrame = Time.frameCount;
			}
		}

		public static void SetButtonUp(string name)
		{
			if (Buttons.TryGetValue(name, out VirtualButton button))
			{
				button.Pressed = false;
			}
		}
	}
}
