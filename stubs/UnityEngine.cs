// Stand-in for the Unity engine, which can't be had here: only what the game's scripts and the example call.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

public class GameObject {
    public string name;
    public bool activeSelf;
    public List<Component> components = new();
    public GameObject (string name, bool active = true) { this.name = name; activeSelf = active; }
    public void SetActive (bool value) { activeSelf = value; }
    public T AddComponent<T> () where T : Component, new() { var c = new T { gameObject = this }; components.Add(c); return c; }
    public T GetComponent<T> () => components.OfType<T>().FirstOrDefault();
}

public class Component {
    public GameObject gameObject;
    public T GetComponent<T> () => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component {
    // Started coroutines, each waiting on its Current; the example resumes them frame by frame.
    public static List<IEnumerator> running = new();
    public void StartCoroutine (IEnumerator routine) { if (routine.MoveNext()) running.Add(routine); }
}

public class AudioSource : Component {
    public bool mute, isPlaying;
    public void Play () { isPlaying = true; }
}

public static class AudioListener { public static float volume = 1; }

public static class Time { public static float deltaTime, timeScale = 1; }

public static class Mathf { public static int CeilToInt (float f) => (int)System.Math.Ceiling(f); }

public class WaitForSeconds {
    public float seconds;
    public WaitForSeconds (float seconds) { this.seconds = seconds; }
}

public class Sprite { public string name; }

// Records what was asked, for the example to open or load.
public static class Application {
    public static string openedURL, levelToLoad;
    public static void OpenURL (string url) { openedURL = url; }
    public static void LoadLevel (string name) { levelToLoad = name; }
}

// Kept as key=value lines in prefs.txt in the current folder, so they outlive the program.
public static class PlayerPrefs {
    const string file = "prefs.txt";
    static Dictionary<string, int> Read () => File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new();
    public static bool HasKey (string key) => Read().ContainsKey(key);
    public static int GetInt (string key) => Read().GetValueOrDefault(key);
    public static void SetInt (string key, int value) {
        var prefs = Read();
        prefs[key] = value;
        File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
    }
}
}

namespace UnityEngine.UI {
public class Text { public string text; }
public class Toggle { public bool isOn; }
public class Image { public Sprite sprite; }
}
