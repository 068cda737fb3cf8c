// Stand-in for Unity's time, screen, application, input, log and PlayerPrefs: the device is this machine, prefs are a text file beside the program.
namespace UnityEngine
{
	public static class Time
	{
		public static float time, deltaTime;
	}

	public static class Screen
	{
		public static int width = 720, height = 1280;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class QualitySettings
	{
		public static int vSyncCount;
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaLocalAreaNetwork
	}

	public enum SystemLanguage
	{
		English,
		Korean
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static List<string> openedURLs = new List<string>();

		/// <summary>
		/// Unity opens the URL in the system browser, but this stub only records it in openedURLs
		/// and prints it.
		/// </summary>
		public static void OpenURL(string url)
		{
			openedURLs.Add(url);
			Console.WriteLine("Open URL: " + url);
		}

		public static void Quit()
		{
			Environment.Exit(0);
		}
	}

	public static class Debug
	{
		public static List<string> logs = new List<string>();

		public static void Log(object message)
		{
			logs.Add(message.ToString());
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Log("Error: " + message);
		}
	}

	public enum KeyCode
	{
		Escape = 27
	}

	public static class Input
	{
		public static bool multiTouchEnabled;

		public static bool GetKeyDown(KeyCode key)
		{
			return EngineHost.keys.Contains(key);
		}
	}

	public class SerializeField : Attribute
	{
	}

	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type)
		{
		}
	}

	public static class PlayerPrefs
	{
		public static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		static Dictionary<string, string> prefs;

		static Dictionary<string, string> Prefs
		{
			get { return prefs ??= File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>(); }
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return int.Parse(GetString(key, defaultValue.ToString()));
		}

		public static void SetInt(string key, int value)
		{
			SetString(key, value.ToString());
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Prefs.TryGetValue(key, out string value) ? value : defaultValue;
		}

		/// <summary>
		/// Unity writes prefs to disk on PlayerPrefs.Save or on quit, but this stub rewrites the
		/// whole file on every set and on DeleteAll.
		/// </summary>
		public static void SetString(string key, string value)
		{
			Prefs[key] = value;
			Save();
		}

		public static bool HasKey(string key)
		{
			return Prefs.ContainsKey(key);
		}

		public static void DeleteAll()
		{
			Prefs.Clear();
			Save();
		}

		static void Save()
		{
			File.WriteAllLines(path, Prefs.Select(p => p.Key + "\t" + p.Value));
		}
	}
}
