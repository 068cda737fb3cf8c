// Stand-in for Unity's Resources, WWW and asset types: files from Resources/ beside the program, blank placeholders for art and sound, no sound device.
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text;
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		public byte[] bytes;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, isPlaying;

		public void Play()
		{
			isPlaying = true;
			Debug.Log("Sound: " + clip.name);
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public static class Resources
	{
		// A loaded prefab is an asset: not in the scene, it outlives scene swaps
		public static T Load<T>(string path) where T : Object
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			Object loaded;
			if (typeof(T) == typeof(TextAsset))
			{
				string text = File.Exists(file + ".json") ? file + ".json" : file + ".txt";
				loaded = File.Exists(text) ? new TextAsset { text = File.ReadAllText(text) } : null;
			}
			else if (typeof(T) == typeof(GameObject))
			{
				GameObject prefab = new GameObject(path);
				EngineHost.objects.Remove(prefab);
				prefab.asset = true;
				foreach (string line in File.Exists(file + ".prefab") ? File.ReadAllLines(file + ".prefab") : new string[0])
				{
					prefab.AddComponent(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(line.Trim())).First(t => t != null));
				}
				loaded = prefab;
			}
			else
			{
				loaded = (Object)Activator.CreateInstance(typeof(T));
			}
			if (loaded != null)
			{
				loaded.name = path;
			}
			return (T)loaded;
		}
	}

	public class WWW : IDisposable
	{
		static HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
		public string text, error;
		public Texture2D texture;

		// Fetched at once: a GET over http(s) or a file:// read; any failure sets error
		public WWW(string url)
		{
			try
			{
				byte[] bytes = url.StartsWith("file://") ? File.ReadAllBytes(new Uri(url).LocalPath) : http.GetByteArrayAsync(url).GetAwaiter().GetResult();
				text = Encoding.UTF8.GetString(bytes);
				texture = new Texture2D { name = url, bytes = bytes };
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		public void Dispose()
		{
		}
	}
}
