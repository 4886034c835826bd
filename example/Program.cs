// Does the engine's part: builds the loaded scene's objects as the scene wires them, calls Awake,
// Start and Update, resumes coroutines, and passes typed commands on as taps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class Program {

    /// <summary>
    /// The scene's objects in creation order; Call runs scripts in this order and State lists them
    /// in it.
    /// </summary>
    static List<GameObject> objects = new();
    /// <summary>
    /// Receives typed commands: the HomeManager in Home, the UIManager in any other scene.
    /// </summary>
    public static MonoBehaviour manager;

    static void Main () {
        Console.WriteLine(Run("load Home"));
        for (string line; (line = Console.ReadLine()) != null; ) Console.WriteLine(Run(line));
    }

    public static string Run (string line) {
        var word = line.Split(' ');
        // A wait of 1.5 runs Math.Round(15) = 15 frames; wait 0 runs none and only reports the
        // state.
        if (word[0] == "wait") for (int i = (int)Math.Round(float.Parse(word[1]) * 10); i > 0; i--) Frame();
        else if (word[0] == "load") Application.LoadLevel(word[1]);
        else if (word[0] == "toggle" && manager is HomeManager home) {
            // The switch is flipped before its action is called, so the action runs with the new
            // value set.
            home.soundOnOffToggle.isOn = !home.soundOnOffToggle.isOn;
            home.soundOnOffAction();
        } else {
            // Only parameterless public instance methods declared on the manager's own class
            // count, so inherited ones such as StartCoroutine can't be typed.
            var handler = manager.GetType().GetMethod(word[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes);
            if (handler == null) return "no handler " + word[0];
            // A handler that returns an IEnumerator runs up to its first yield here, and Frame
            // resumes the rest.
            if (handler.Invoke(manager, null) is IEnumerator routine) manager.StartCoroutine(routine);
        }
        // A scene that the command asked for is loaded before the state is read, so the reply
        // shows the new scene.
        if (Application.levelToLoad != null) Load();
        return State();
    }

    // One frame of 0.1 s; coroutines wait in scaled time.
    static void Frame () {
        // With timeScale 0, deltaTime is 0 and every WaitForSeconds stops counting down.
        Time.deltaTime = 0.1f * Time.timeScale;
        Call("Update");
        // A WaitForSeconds counts down by deltaTime and holds its routine while above 0; any other
        // yield resumes on the next frame, and a routine that ends is dropped. ToList lets the
        // list change inside the loop.
        foreach (var routine in MonoBehaviour.running.ToList())
            if (!(routine.Current is WaitForSeconds wait && (wait.seconds -= Time.deltaTime) > 0) && !routine.MoveNext()) MonoBehaviour.running.Remove(routine);
        // A load asked for during the frame happens at its end, so later frames of the same wait
        // run in the new scene.
        if (Application.levelToLoad != null) Load();
    }

    static void Load () {
        objects.Clear();
        MonoBehaviour.running.Clear();
        if (Application.levelToLoad == "Home") {
            manager = Wire<HomeManager>();
            manager.gameObject.AddComponent<AudioSource>();
        } else {
            Wire<GameManager>();
            Wire<AudioManager>();
            Wire<LevelManager>();
            var ui = Wire<UIManager>();
            // Wire leaves array and primitive fields unset, so the hearts, star sprites and the
            // timer and coin numbers are set here.
            ui.heart = new[] { Add("heart1"), Add("heart2"), Add("heart3") };
            ui.starSpr = new[] { "1star", "2stars", "3stars" }.Select(name => new Sprite { name = name }).ToArray();
            ui.timeMax = 60;
            ui.coinToRetrieve = 10;
            manager = ui;
        }
        // Cleared before Awake and Start, so a load that they ask for stays set for the next
        // check.
        Application.levelToLoad = null;
        Call("Awake");
        Call("Start");
    }

    static GameObject Add (string name, bool active = true) {
        objects.Add(new GameObject(name, active));
        return objects.Last();
    }

    // A script on its own object, wired with an object for each GameObject field (panels hidden)
    // and a new part for each sound or UI field.
    static T Wire<T> () where T : MonoBehaviour, new() {
        var script = Add(typeof(T).Name).AddComponent<T>();
        // For example, a pausePanel field gets a hidden object of that name, while a Text field
        // gets a new Text that no object holds.
        foreach (var field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            if (field.FieldType == typeof(GameObject)) field.SetValue(script, Add(field.Name, !field.Name.EndsWith("Panel")));
            else if (!field.FieldType.IsArray && !field.FieldType.IsPrimitive) field.SetValue(script, Activator.CreateInstance(field.FieldType));
        return script;
    }

    // Unity calls these private methods on every script of the scene.
    static void Call (string method) {
        foreach (var script in objects.SelectMany(o => o.components))
            script.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)?.Invoke(script, null);
    }

    /// <summary>
    /// Active objects get + and hidden ones -, for example levelPanel- while that panel is hidden.
    /// </summary>
    static string State () =>
        string.Join(" ", objects.Select(o => o.name + (o.activeSelf ? "+" : "-"))) +
        (manager is UIManager ui ? $" timer {ui.timerText.text} coins {ui.coinValueText.text} result {ui.coinResultValue.text} star {ui.starImg.sprite?.name}"
            : $" toggle {((HomeManager)manager).soundOnOffToggle.isOn}") +
        $" volume {AudioListener.volume} timeScale {Time.timeScale}";
}
