/*
 * Reads typed values out of LitJson objects by key. Every getter first asks Contains, so a null
 * object, a missing key or a key holding JSON null all yield the caller's default (0 or null in
 * the short overloads); present values are turned to text and parsed. The array helpers convert
 * JSON arrays element by element.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;

public class JsonUtil {
	public JsonUtil () {
	}

	public static int GetInt (JsonData data, string key) {
		return GetInt (data, key, 0);
	}

	public static int GetInt (JsonData data, string key, int defaultValue) {
		if (Contains (data, key)) {
			return int.Parse (data[key].ToString ());
		}
		return defaultValue;
	}

	public static  bool Contains (JsonData data, string key) {
		if (data == null) {
			return false;
		}
		// A key mapped to JSON null is treated the same as an absent key.
		if (((IDictionary) data).Contains (key) && data[key] != null) {
			return true;
		}
		return false;
	}

	public static long GetLong (JsonData data, string key) {
		return GetLong (data, key, 0);
	}

	public static long GetLong (JsonData data, string key, long defaultValue) {
		if (Contains (data, key)) {
			string value = data[key].ToString ();
			// Drops any fractional part as text before parsing, so 12.9 becomes 12 and -3.5
			// becomes -3, truncating toward zero.
			if (value.IndexOf (".") >= 0) {
				value = value.Substring (0, value.IndexOf ("."));
			}
			return long.Parse (value);
		}
		return defaultValue;
	}

	public static string GetString (JsonData data, string key) {
		return GetString (data, key, null);
	}

	public static string GetString (JsonData data, string key, string defaultValue) {
		if (Contains (data, key)) {
			return data[key].ToString ();
		}
		return defaultValue;
	}

	public static float GetFloat (JsonData data, string key) {
		return GetFloat (data, key, 0);
	}

	public static float GetFloat (JsonData data, string key, float defaultValue) {
		if (Contains (data, key)) {
			return float.Parse (data[key].ToString ());
		}
		return defaultValue;
	}

	public static JsonData GetJsonData (JsonData data, string key) {
		if (Contains (data, key)) {
			return data[key];
		}
		return null;
	}

	public static int[] TransformJArrayToIntArray (JsonData array) {
		int[] result = new int[array.Count];
		for (int i = 0; i < array.Count; i++) {
			// Casts each element directly rather than parsing its text as the long version does.
			result[i] = (int) array[i];
		}
		return result;
	}

	public static long[] TransformJArrayToLongArray (JsonData array) {
		long[] result = new long[array.Count];
		for (int i = 0; i < array.Count; i++) {
			result[i] = long.Parse (array[i].ToString ());
		}
		return result;
	}

	/// <summary>
	/// Each element must itself be an array; [[1,2],[3]] gives two int arrays of lengths 2 and 1.
	/// </summary>
	public static List<int[]> To2DArray (JsonData array) {
		List<int[]> result = new List<int[]> ();
		for (int i = 0; i < array.Count; i++) {
			result.Add (TransformJArrayToIntArray (array[i]));
		}
		return result;
	}
}
