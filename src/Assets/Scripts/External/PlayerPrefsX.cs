/*
 * Stores in PlayerPrefs the values it cannot hold itself: a bool as int 1 or 0, a long split over
 * two int keys, and int and Vector3 arrays as comma-joined invariant-culture strings.
 */
using System;
using System.Globalization;
using UnityEngine;

// PlayerPrefs for the types it lacks: bool, long, int and Vector3 arrays.
public static class PlayerPrefsX
{
	public static void SetBool(string name, bool value)
	{
		PlayerPrefs.SetInt(name, value ? 1 : 0);
	}

	public static bool GetBool(string name)
	{
		// Any stored value other than 1 reads false; a missing key reads as 0, so false.
		return PlayerPrefs.GetInt(name) == 1;
	}

	public static bool GetBool(string name, bool defaultValue)
	{
		return PlayerPrefs.HasKey(name) ? GetBool(name) : defaultValue;
	}

	// kept as two ints, low and high bits
	public static void SetLong(string key, long value)
	{
		// Example: -1 stores low -1 (all bits set) and high -1, and GetLong rebuilds -1 from them.
		PlayerPrefs.SetInt(key + "_lowBits", (int)(value & uint.MaxValue));
		PlayerPrefs.SetInt(key + "_highBits", (int)(value >> 32));
	}

	public static long GetLong(string key, long defaultValue)
	{
		if (!PlayerPrefs.HasKey(key + "_lowBits") || !PlayerPrefs.HasKey(key + "_highBits"))
		{
			return defaultValue;
		}
		// The uint cast keeps the low half from sign-extending over the high bits.
		long low = (uint)PlayerPrefs.GetInt(key + "_lowBits");
		long high = PlayerPrefs.GetInt(key + "_highBits");
		return (high << 32) | low;
	}

	public static void SetIntArray(string key, int[] intArray)
	{
		PlayerPrefs.SetString(key, string.Join(",", Array.ConvertAll(intArray, i => i.ToString(CultureInfo.InvariantCulture))));
	}

	/// <summary>
	/// defaultValue and defaultSize apply only when the key is absent; a stored empty string gives
	/// an empty array.
	/// </summary>
	public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
	{
		if (!PlayerPrefs.HasKey(key))
		{
			int[] array = new int[defaultSize];
			for (int i = 0; i < defaultSize; i++)
			{
				array[i] = defaultValue;
			}
			return array;
		}
		return Array.ConvertAll(Split(PlayerPrefs.GetString(key)), s => int.Parse(s, CultureInfo.InvariantCulture));
	}

	public static void SetVector3Array(string key, Vector3[] vector3Array)
	{
		string[] values = new string[vector3Array.Length * 3];
		for (int i = 0; i < vector3Array.Length; i++)
		{
			// The R format keeps each float round-trippable, so reading back gives the same value.
			values[i * 3] = vector3Array[i].x.ToString("R", CultureInfo.InvariantCulture);
			values[i * 3 + 1] = vector3Array[i].y.ToString("R", CultureInfo.InvariantCulture);
			values[i * 3 + 2] = vector3Array[i].z.ToString("R", CultureInfo.InvariantCulture);
		}
		PlayerPrefs.SetString(key, string.Join(",", values));
	}

	public static Vector3[] GetVector3Array(string key)
	{
		float[] values = Array.ConvertAll(Split(PlayerPrefs.GetString(key)), s => float.Parse(s, CultureInfo.InvariantCulture));
		// Three floats make a vector; one or two left over at the end are dropped, and a missing
		// key reads as empty, giving no vectors.
		Vector3[] array = new Vector3[values.Length / 3];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = new Vector3(values[i * 3], values[i * 3 + 1], values[i * 3 + 2]);
		}
		return array;
	}

	private static string[] Split(string value)
	{
		// Empty entries are skipped, so an empty stored array reads back with length zero.
		return value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
	}
}
