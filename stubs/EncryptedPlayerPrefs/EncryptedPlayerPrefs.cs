// Stand-in for the EncryptedPlayerPrefs plug-in: a small working replacement. Each value goes to PlayerPrefs beside a
// check made from it and one of keys; a value whose check fails, as after an edit by hand, reads as the default.
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class EncryptedPlayerPrefs
{
	public static string[] keys;

	static string Check(string key, string value)
	{
		string secret = keys == null || keys.Length == 0 ? "" : keys[(key.Length + value.Length) % keys.Length];
		return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(key + "\n" + value + "\n" + secret)));
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
		PlayerPrefs.SetString(key + "_check", Check(key, value));
	}

	public static string GetString(string key, string defaultValue = "")
	{
		string value = PlayerPrefs.GetString(key, null);
		return value != null && PlayerPrefs.GetString(key + "_check") == Check(key, value) ? value : defaultValue;
	}

	public static void SetInt(string key, int value) { SetString(key, value.ToString(CultureInfo.InvariantCulture)); }
	public static int GetInt(string key, int defaultValue = 0)
	{
		int value;
		return int.TryParse(GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
	}

	public static void SetFloat(string key, float value) { SetString(key, value.ToString("R", CultureInfo.InvariantCulture)); }
	public static float GetFloat(string key, float defaultValue = 0)
	{
		float value;
		return float.TryParse(GetString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
	}
}
