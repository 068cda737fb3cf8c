/*
 * Runs the game from standard input. After handling the start-up arguments, building the scenes
 * and running the first frame, Main reads one command per line until input ends. Lines other than
 * wait, key and show are taps: Tap invokes a named public method on the first component under an
 * active object that has it, Parse turns the remaining words into arguments, and a frame runs.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

// The start, Unity's part: builds the scenes, loads 0_Intro, runs frames and takes typed input
public static class Program
{
	public static void Main(string[] args)
	{
		int lang = Array.IndexOf(args, "--lang");
		if (lang >= 0)
		{
			// A --lang with no name after it, or an unknown name, throws before any scene loads.
			Application.systemLanguage = Enum.Parse<SystemLanguage>(args[lang + 1]);
		}
		if (args.Contains("--offline"))
		{
			Application.internetReachability = NetworkReachability.NotReachable;
		}
		Scenes.Register();
		SceneManager.LoadScene("0_Intro");
		EngineHost.Frame(Scenes.FrameTime);

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				continue;
			}
			if (words[0] == "wait")
			{
				Scenes.Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
			}
			else if (words[0] == "key")
			{
				EngineHost.PressKey(Enum.Parse<KeyCode>(words[1]));
				EngineHost.Frame(Scenes.FrameTime);
			}
			else if (words[0] == "show")
			{
				Show();
			}
			else
			{
				Tap(words);
			}
		}
	}

	// Every active label's text
	static void Show()
	{
		Console.WriteLine("[" + EngineHost.sceneName + "]");
		foreach (GameObject shown in EngineHost.objects.Where(g => g.activeInHierarchy && g.GetComponent<UILabel>() != null))
		{
			Console.WriteLine(shown.name + ": " + shown.GetComponent<UILabel>().text);
		}
	}

	// OBJECT METHOD [ARG]: calls the method on that active object, then runs a frame
	static void Tap(string[] words)
	{
		try
		{
			GameObject target = GameObject.Find(words[0]);
			// A missing object or method throws here, and the catch reports it as a failed tap.
			MonoBehaviour owner = target.GetComponentsInChildren<MonoBehaviour>().First(mb => mb.GetType().GetMethod(words[1]) != null);
			MethodInfo method = owner.GetType().GetMethod(words[1]);
			// Words after the method name fill its parameters in order; a parameter with no word
			// takes its declared default.
			object[] values = method.GetParameters().Select((p, i) => i + 2 < words.Length ? Parse(p.ParameterType, words[i + 2]) : p.DefaultValue).ToArray();
			if (method.Invoke(owner, values) is IEnumerator routine)
			{
				owner.StartCoroutine(routine);
			}
		}
		catch (Exception e)
		{
			// Invoke wraps the method's own exception, so its inner message is the one shown.
			Console.WriteLine("Cannot tap " + string.Join(" ", words) + ": " + (e.InnerException ?? e).Message);
		}
		EngineHost.Frame(Scenes.FrameTime);
	}

	static object Parse(Type type, string text)
	{
		if (type == typeof(GameObject))
		{
			return GameObject.Find(text);
		}
		if (type == typeof(StageData))
		{
			return GameDataBase.GetInstance().stageDatase[int.Parse(text)];
		}
		if (type == typeof(Vector3))
		{
			// A vector is one word such as 1,0,2.5, since spaces split the command.
			float[] v = text.Split(',').Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray();
			return new Vector3(v[0], v[1], v[2]);
		}
		return type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}
}
