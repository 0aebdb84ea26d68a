/*
 * Parses option pairs, sets the save folder, registers the scene builders, loads the chosen scene
 * and runs one frame. It then reads commands from standard input until "quit" or end of input, and
 * saves PlayerPrefs at the end. Command splits each line into words and acts through the engine
 * host: wait advances time, tap and drag queue input and step frames until it is consumed, click
 * invokes a button and steps one frame, and show prints the active hierarchy. Malformed numbers or
 * missing arguments produce a "bad arguments" reply and the loop carries on.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The console host: does what Unity's player does for Eggventure. It loads a scene (its builder makes the objects the
/// scene file would hold), delivers typed input and runs frames.
/// Options: --scene NAME (default 01_MainMenu), --screen WxH (default 1080x1920), --platform android|ios (default android).
/// Save folder: $EGGVENTURE_SAVE, else ~/.eggventure.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // Current and default cultures are made invariant, so the game scripts parse and print
        // numbers and dates the same way on every machine: "0.00" formats t=12.5 as "12.50", never
        // "12,50".
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        string scene = "01_MainMenu";
        Application.platform = RuntimePlatform.Android; // the build has no UNITY_IOS: the Android player
        // Options are read as name/value pairs, and a trailing name with no value is ignored:
        // "--scene 02_Map --screen" applies only the scene.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--scene": scene = args[i + 1]; break;
                case "--screen":
                    // "720x1280" splits into ["720","1280"]. A value without 'x' throws here, and
                    // nothing in Main catches it.
                    var wh = args[i + 1].Split('x');
                    Screen.width = int.Parse(wh[0]); Screen.height = int.Parse(wh[1]);
                    break;
                case "--platform":
                    // Any value other than exactly "ios" selects Android.
                    Application.platform = args[i + 1] == "ios" ? RuntimePlatform.IPhonePlayer : RuntimePlatform.Android;
                    break;
                // An unknown option ends the program before any scene is loaded.
                default: Console.WriteLine("unknown option " + args[i]); return;
            }
        }
        // The environment variable, when set, wins over the home-folder default.
        Application.persistentDataPath = Environment.GetEnvironmentVariable("EGGVENTURE_SAVE")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".eggventure");
        Scenes.Register();
        EngineHost.LoadScene(scene);
        EngineHost.Frame();
        Console.WriteLine("scene " + Application.loadedLevelName + " (commands: wait S, click NAME, tap X Y, drag X1 Y1 X2 Y2, show [NAME], prefs, scene, quit)");
        string line;
        // A null from ReadLine (end of piped input) also ends the loop, so a script needs no
        // "quit".
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit") break;
            Console.WriteLine(Command(line));
        }
        // Reached after "quit" and at end of input, so prefs changed during the session are
        // written either way.
        PlayerPrefs.Save();
    }

    /// <summary>Runs one typed command and returns what it has to say.</summary>
    public static string Command(string line)
    {
        // Empty entries are dropped, so "tap  10   20" still yields ["tap","10","20"].
        var w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return "";
        // A missing word throws IndexOutOfRangeException and a non-number throws FormatException.
        // Both are turned into the reply below.
        float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
        try
        {
            switch (w[0])
            {
                case "wait": EngineHost.Run(F(1)); return "> " + Application.loadedLevelName + " t=" + Time.time.ToString("0.00");
                // Button names may contain spaces. The remaining words are rejoined with single
                // spaces.
                case "click": return Click(string.Join(" ", w.Skip(1)));
                // The tap is only queued. Drain steps frames until the input queue is empty, so
                // the reply comes after the tap has been handled.
                case "tap": Input.QueueTap(new Vector2(F(1), F(2))); Drain(); return "> tapped";
                case "drag": Input.QueueDrag(new Vector2(F(1), F(2)), new Vector2(F(3), F(4))); Drain(); return "> dragged";
                case "show": return Show(w.Length > 1 ? string.Join(" ", w.Skip(1)) : null);
                case "prefs": return string.Join("\n", PlayerPrefs.All().Select(p => p.Key + " = " + p.Value));
                case "scene": return Application.loadedLevelName;
                default: return "unknown command: " + w[0];
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            // Only these two exception types are caught. Any other exception leaves Command and
            // ends the read loop.
            return "bad arguments: " + line;
        }
    }

    static void Drain()
    {
        while (Input.Pending) EngineHost.Frame();
    }

    static string Click(string name)
    {
        // Only active objects that carry a Button can match. With duplicate names, the first one
        // in SceneObjects order is clicked.
        var go = EngineHost.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy && g.GetComponent<Button>() != null);
        if (go == null) return "no button named '" + name + "' on screen";
        var button = go.GetComponent<Button>();
        if (!button.interactable) return "button '" + name + "' is not interactable";
        // Listeners are invoked directly rather than through a queued tap, then one frame runs so
        // their effects show.
        button.onClick.Invoke();
        EngineHost.Frame();
        return "> clicked " + name;
    }

    static string Show(string name)
    {
        var sb = new StringBuilder();
        void Walk(Transform t, int depth)
        {
            // An inactive object is skipped together with its whole subtree.
            if (!t.gameObject.activeSelf) return;
            sb.Append(new string(' ', depth * 2)).Append(t.name);
            // A position is printed only for the roots of a named "show".
            if (depth == 0 && name != null) sb.Append(" at ").Append(((Vector2)t.position).ToString());
            var text = t.GetComponent<Text>();
            if (text != null && text.enabled) sb.Append(" \"").Append(text.text).Append('"');
            var button = t.GetComponent<Button>();
            if (button != null) sb.Append(button.interactable ? " [button]" : " [button, off]");
            var anim = t.GetComponent<Animator>();
            if (anim != null && anim.currentState != null) sb.Append(" <").Append(anim.currentState).Append('>');
            // Scale is printed only when it differs from one by more than about 0.01: (0.5,0.5,1)
            // gives squared distance 0.5 and is shown.
            if ((t.localScale - Vector3.one).sqrMagnitude > 1e-4f) sb.Append(" scale ").Append(t.localScale.ToString());
            foreach (var audio in t.GetComponents<AudioSource>())
                sb.Append(" {").Append(audio.clip?.name).Append(audio.isPlaying ? " playing" : audio.paused ? " paused" : " stopped")
                  .Append(audio.mute ? ", muted" : "").Append("; played ").Append(string.Join(", ", audio.played.TakeLast(5))).Append('}');
            sb.Append('\n');
            foreach (Transform child in t) Walk(child, depth + 1);
        }
        // With no name, the roots are parentless objects (inactive ones print nothing). With a
        // name, every active object of that name is a root.
        var roots = EngineHost.SceneObjects().Where(g => name == null ? g.transform.parent == null : g.name == name && g.activeInHierarchy).ToList();
        if (roots.Count == 0) return "nothing named '" + name + "' on screen";
        foreach (var r in roots) Walk(r.transform, 0);
        // Immediate-mode GUI labels are listed only in the full view.
        if (name == null) foreach (var label in GUI.labels) sb.Append("[gui] ").Append(label).Append('\n');
        return sb.ToString().TrimEnd();
    }
}
