/*
 * Loads one language column of a tab-separated text into a static table, which lookups then read
 * by key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Texts by key from Resources/Data/LocalString.txt: key, English, Korean; a missing key gives the key
public class LocalStringDatabase
{
	static Dictionary<string, string> strings = new Dictionary<string, string>();

	public static void Initialize(SystemLanguage language)
	{
		// Korean reads the third cell; every other language reads the second.
		int column = language == SystemLanguage.Korean ? 2 : 1;
		strings.Clear();
		foreach (string line in Resources.Load<TextAsset>("Data/LocalString").text.Split('\n', StringSplitOptions.RemoveEmptyEntries))
		{
			string[] cells = line.TrimEnd('\r').Split('\t');
			// A repeated key keeps its last line's text, and a line with too few cells throws.
			strings[cells[0]] = cells[column];
		}
	}

	public static string GetString(string key)
	{
		string text;
		return strings.TryGetValue(key, out text) ? text : key;
	}
}
