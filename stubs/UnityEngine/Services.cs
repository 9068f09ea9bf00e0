// Stand-in for the Unity engine (UnityEngine): application, saved preferences, log, input, camera,
// scenes and audio. The host program sets the input and registers the scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Application
	{
		public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BlockPuzzle");

		public static void LoadLevel(int index) { SceneManagement.SceneManager.LoadScene(index); }

		/// <summary>No browser or store here: the address is logged.</summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	/// <summary>Kept in a JSON file under persistentDataPath, written on each change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, string> Values()
		{
			if (values == null || loadedFrom != FilePath)
			{
				loadedFrom = FilePath;
				values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
			}
			return values;
		}

		public static int GetInt(string key, int defaultValue = 0) { return HasKey(key) ? int.Parse(Values()[key]) : defaultValue; }
		public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
		public static string GetString(string key, string defaultValue = "") { return HasKey(key) ? Values()[key] : defaultValue; }
		public static bool HasKey(string key) { return Values().ContainsKey(key); }

		public static void SetString(string key, string value)
		{
			Values()[key] = value;
			Save();
		}

		public static void DeleteKey(string key)
		{
			Values().Remove(key);
			Save();
		}

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values()));
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	/// <summary>The mouse or touch, set by the host before a frame; button flags last one frame.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		static bool down, up;

		public static void Press(Vector3 position) { mousePosition = position; down = true; }
		public static void Release(Vector3 position) { mousePosition = position; up = true; }

		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

		internal static void EndFrame() { down = up = false; }
	}

	/// <summary>An orthographic camera: screen pixels (origin bottom left) to world units.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public int pixelWidth = 540;
		public int pixelHeight = 960;

		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		float PixelsPerUnit { get { return pixelHeight / (2 * orthographicSize); } }

		public Vector3 ScreenToWorldPoint(Vector3 screen)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (screen.x - pixelWidth / 2f) / PixelsPerUnit, p.y + (screen.y - pixelHeight / 2f) / PixelsPerUnit, p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 p = transform.position;
			return new Vector3((world.x - p.x) * PixelsPerUnit + pixelWidth / 2f, (world.y - p.y) * PixelsPerUnit + pixelHeight / 2f, 0);
		}

		public Ray ScreenPointToRay(Vector3 screen)
		{
			return new Ray { origin = ScreenToWorldPoint(screen) };
		}
	}

	public class SpriteRenderer : Component
	{
		public Color color = Color.white;
		public Sprite sprite;
	}

	/// <summary>Plays nothing aloud: records the last clip it played.</summary>
	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public float pitch = 1;
		public AudioClip clip;
		public AudioClip lastPlayed;
		public int playCount;

		public void Play() { PlayOneShot(clip); }

		public void PlayOneShot(AudioClip shot)
		{
			lastPlayed = shot;
			playCount++;
		}
	}

	/// <summary>
	/// The sign-in and leaderboard service, not rebuilt: it answers not signed in unless a test's own
	/// call sets the answer, and records the scores reported to it.
	/// </summary>
	public static class Social
	{
		public sealed class LocalUser
		{
			public bool authenticated;

			public void Authenticate(Action<bool> callback)
			{
				authenticated = signInAnswer;
				callback(authenticated);
			}
		}

		static bool signInAnswer;
		public static readonly LocalUser localUser = new LocalUser();
		public static readonly List<(string board, long score)> reported = new List<(string, long)>();

		public static void SetSignInAnswerForTests(bool signedIn) { signInAnswer = signedIn; }

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = localUser.authenticated;
			if (ok) reported.Add((board, score));
			callback(ok);
		}

		public static void ShowLeaderboardUI() { Debug.Log("Leaderboard " + string.Join(", ", reported.Select(r => r.board + " " + r.score))); }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
		public int buildIndex;
	}

	/// <summary>Scenes are built by code that the host registers by build index and name.</summary>
	public static class SceneManager
	{
		static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
		static Scene active;
		static int? pending;

		public static void RegisterScene(int buildIndex, string name, Action build) { scenes[buildIndex] = (name, build); }

		public static Scene GetActiveScene() { return active; }

		public static void LoadScene(int buildIndex) { pending = buildIndex; }

		public static void LoadScene(string name) { pending = scenes.First(s => s.Value.name == name).Key; }

		/// <summary>Destroys the old scene's objects (but those kept on load) and builds the new one.</summary>
		internal static void LoadPending()
		{
			if (pending == null) return;
			int index = pending.Value;
			pending = null;
			Engine.Unload();
			active = new Scene { name = scenes[index].name, buildIndex = index };
			var before = new HashSet<GameObject>(Engine.roots);
			Engine.Build(scenes[index].build, () => Engine.roots.Where(r => !before.Contains(r)));
		}
	}
}

namespace UnityEngine.Advertisements
{
	/// <summary>The ad service is not part of this stand-in; the type lets its using directive compile.</summary>
	public static class Advertisement { }
}
