/*
 * Reads commands one per line and turns each into actions on the running game through Host. It can
 * load a scene, run frames of 1/60 s, press or hover buttons found by object name, set text or
 * dropdown values, or feed mouse and touch input through Input.SetFrameInput. Run parses a line
 * and dispatches it, and nearly every action then calls Frames so the game reacts before the next
 * command is read. Log lines arrive through Print and are counted per command, so a line repeated
 * within one command is written once. A line with its total count follows after the command.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Vectrosity;

/// <summary>
/// The host program: registers the scenes and prefabs, runs frames of 1/60 s and turns typed
/// commands into the input of those frames. It holds no game rule.
/// </summary>
public sealed class Player
{
    /// <summary>
    /// Destination for command results and game log lines; the console unless a writer is passed
    /// in, so a caller can capture everything printed.
    /// </summary>
    readonly TextWriter output;
    /// <summary>
    /// Count of each log line seen during the current command; Print fills it and Run empties it
    /// after every command, so repeats are never merged across two commands.
    /// </summary>
    readonly Dictionary<string, int> printed = new Dictionary<string, int>();
    /// <summary>
    /// Screen position of the latest click, hold or touch, computed from the command's world
    /// coordinates before the input is fed.
    /// </summary>
    Vector3 mouse;

    /// <summary>
    /// Host is reset before the platform flags, the log hook and scene registration are applied, so
    /// each Player starts from a reset host carrying its own settings.
    /// </summary>
    public Player(bool mobile, bool editor, TextWriter output = null)
    {
        this.output = output ?? Console.Out;
        Host.Reset();
        Application.isMobilePlatform = mobile;
        Application.isEditor = editor;
        Host.Log = Print;
        Scenes.Register();
    }

    public static void Main(string[] args)
    {
        // Invariant culture on both the current and the default thread culture makes parsing and
        // the F1/F2 output use '.' whatever the machine locale; 'wait 0.5' and the coordinates of
        // click depend on it.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // A non-empty PERSISTENT_DATA_PATH overrides Application.persistentDataPath; when it is
        // unset or empty the default stays.
        string dataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
        if (!string.IsNullOrEmpty(dataPath)) Application.persistentDataPath = dataPath;
        Player player = new Player(args.Contains("--mobile"), args.Contains("--editor"));
        string line;
        // Stops at end of input or as soon as Run returns false, either from quit or because the
        // game requested quitting.
        while ((line = Console.ReadLine()) != null && player.Run(line)) { }
    }

    /// <summary>Runs one command; false once the game should end.</summary>
    public bool Run(string line)
    {
        // Anything after '#' is a comment.
        string[] words = line.Split('#')[0].Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and comment-only lines do nothing and keep the loop going.
        if (words.Length == 0) return true;
        // Every word after the command, rejoined with single spaces, so a name such as 'Burial
        // Chamber' survives; runs of spaces collapse to one.
        string rest = string.Join(" ", words.Skip(1));
        try
        {
            switch (words[0])
            {
                // One frame after the load; Frames adds a second one when the load happens during
                // it.
                case "scene": Host.LoadScene(rest); Frames(1); break;
                case "frames": Frames(int.Parse(words[1])); break;
                // Seconds become frames at 60 per second, rounded: 'wait 0.5' runs 30 frames,
                // 'wait 0.01' gives 0.6, which rounds to 1.
                case "wait": Frames((int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 60)); break;
                case "press": Press(words); break;
                case "hover": Hover(rest); break;
                // Only words[1] is the object name, so the target must have a one-word name; the
                // rest is the text. No frame runs.
                case "type": Find(words[1]).GetComponent<Text>().text = string.Join(" ", words.Skip(2)); break;
                // Every word between the command and the last is the dropdown name, and the last
                // word is the option index: 'pick ResolutionDropdown 2' sets value 2.
                case "pick": Pick(string.Join(" ", words.Skip(1).Take(words.Length - 2)), int.Parse(words.Last())); break;
                case "click": Mouse(words, 1); break;
                // hold X Y N [B]: words[3] is the frame count, which pushes the optional button to
                // words[4].
                case "hold": Mouse(words, int.Parse(words[3])); break;
                case "touch": Touch(words); break;
                case "show": Show(); break;
                case "quit": return false;
                default: output.WriteLine("Unknown command: " + words[0]); break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is NullReferenceException)
        {
            // Bad numbers, missing arguments and missing objects report the line and skip it, so
            // one bad command does not end the run; other exceptions still propagate.
            output.WriteLine($"Cannot do '{line.Trim()}': {e.Message}");
        }
        // Lines that Print held back as repeats are summarised once each, with their total count
        // for this command.
        foreach (KeyValuePair<string, int> p in printed.Where(p => p.Value > 1))
            output.WriteLine($"  (the line above came {p.Value} times in all: {p.Key})");
        printed.Clear();
        // Also ends the loop when game code asked to quit while this command ran.
        return !Host.QuitRequested;
    }

    /// <summary>Repeated identical lines print once with a count.</summary>
    void Print(string line)
    {
        // TryGetValue leaves count at 0 for an unseen line, so only its first occurrence is
        // written and later ones are only counted.
        printed.TryGetValue(line, out int count);
        printed[line] = count + 1;
        if (count == 0) output.WriteLine(line);
    }

    /// <summary>Runs n frames with the current input; a scene loaded by the last one gets one more frame to start.</summary>
    void Frames(int n)
    {
        // Stops early once the game asks to quit, even if frames remain.
        for (int i = 0; i < n && !Host.QuitRequested; i++)
        {
            // SceneLoads is sampled before every frame, but only a change during the final frame
            // earns the extra frame. A load in an earlier frame is already followed by the
            // remaining frames.
            int loads = Host.SceneLoads;
            Host.RunFrame();
            if (i == n - 1 && loads != Host.SceneLoads) Host.RunFrame();
        }
    }

    /// <summary>
    /// The first object that is active in the hierarchy and has exactly this name; none throws
    /// NullReferenceException, which Run reports as a failed command.
    /// </summary>
    static GameObject Find(string name)
        => Host.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name)
           ?? throw new NullReferenceException($"no active object named '{name}'");

    /// <summary>
    /// Walks from the object through every ancestor; a disabled Canvas anywhere on that path makes
    /// the button unclickable even though the object itself is active.
    /// </summary>
    static bool Clickable(GameObject go)
    {
        for (Transform t = go.transform; t != null; t = t.parent)
            if (t.GetComponent<Canvas>() is Canvas c && !c.enabled) return false;
        return true;
    }

    /// <summary>press NAME [N]: the N-th (1-based) active button of that name.</summary>
    void Press(string[] words)
    {
        // A trailing integer counts as the index only when at least two words follow press: 'press
        // PlayButton 3' picks the third PlayButton, while 'press 3' looks for a button named 3.
        int index = 1;
        int nameWords = words.Length - 1;
        if (words.Length > 2 && int.TryParse(words.Last(), out int n)) { index = n; nameWords--; }
        string name = string.Join(" ", words.Skip(1).Take(nameWords));
        GameObject go = ActiveButton(name, index);
        if (go == null) return;
        Button button = go.GetComponent<Button>();
        // A non-interactable button is reported, its listeners are not invoked and no frame runs.
        if (!button.interactable) { output.WriteLine($"'{name}' is not interactable"); return; }
        // Selection is set before onClick runs, so a listener that reads EventSystem.current
        // already sees the pressed button as selected.
        EventSystem.current.SetSelectedGameObject(go);
        button.onClick.Invoke();
        Frames(1);
    }

    /// <summary>The N-th (1-based) active button of that name, or null, said so.</summary>
    GameObject ActiveButton(string name, int index)
    {
        // Matches come in scene-object order; Skip(index - 1) takes the N-th, and an index past
        // the count gives null with a message instead of an exception.
        GameObject go = Host.SceneObjects().Where(g => g.activeInHierarchy && g.name == name && g.GetComponent<Button>() != null && Clickable(g))
            .Skip(index - 1).FirstOrDefault();
        if (go == null) output.WriteLine($"No active button named '{name}'");
        return go;
    }

    /// <summary>hover NAME: the pointer enters the active button NAME, as the scene's event trigger wires it, then a frame.</summary>
    void Hover(string name)
    {
        GameObject go = ActiveButton(name, 1);
        if (go == null) return;
        // A button without an EventTrigger still gets its frame; only pointer-enter listeners run,
        // never the click.
        go.GetComponent<EventTrigger>()?.pointerEnter.Invoke();
        Frames(1);
    }

    void Pick(string name, int index)
    {
        // The index goes straight into Dropdown.value without a range check here; a missing object
        // throws through Find.
        Find(name).GetComponent<Dropdown>().value = index;
        Frames(1);
    }

    Vector3 ToScreen(string x, string y)
    {
        Vector3 world = new Vector3(float.Parse(x, CultureInfo.InvariantCulture), float.Parse(y, CultureInfo.InvariantCulture), 0);
        Camera cam = Camera.main;
        // With a main camera, world points map through it. Without one, world (0, 0) is the screen
        // centre and one unit is 100 pixels, so (1, -2) on an 800x600 screen becomes (500, 100).
        return cam != null ? cam.WorldToScreenPoint(world) : new Vector3(Screen.width / 2f + world.x * 100, Screen.height / 2f + world.y * 100, 0);
    }

    /// <summary>click X Y [B] (one frame down) and hold X Y N [B] (N frames down), then one frame up.</summary>
    void Mouse(string[] words, int frames)
    {
        mouse = ToScreen(words[1], words[2]);
        // click X Y B keeps the button at words[3], hold X Y N B at words[4]; if absent it is 0.
        // Button 0 sets the first pressed flag and 1 the second; any other number presses neither.
        int buttonArg = words[0] == "click" ? 3 : 4;
        int button = words.Length > buttonArg ? int.Parse(words[buttonArg]) : 0;
        Input.SetFrameInput(mouse, button == 0, button == 1);
        Frames(frames);
        // Released for exactly one frame after the press frames, so 'click' is one frame down and
        // one frame up.
        Input.SetFrameInput(mouse, false, false);
        Frames(1);
    }

    /// <summary>touch X Y N: Began, then Stationary, for N frames, then Ended.</summary>
    void Touch(string[] words)
    {
        mouse = ToScreen(words[1], words[2]);
        int frames = int.Parse(words[3]);
        // With N = 3 the phases run Began, Stationary, Stationary, then Ended; with N = 0 the loop
        // is skipped and only Ended is sent.
        for (int i = 0; i < frames; i++)
        {
            Input.SetFrameInput(mouse, false, false, new UnityEngine.Touch { position = mouse, phase = i == 0 ? TouchPhase.Began : TouchPhase.Stationary });
            Frames(1);
        }
        Input.SetFrameInput(mouse, false, false, new UnityEngine.Touch { position = mouse, phase = TouchPhase.Ended });
        Frames(1);
        // Input is cleared without running a frame, so the next command starts with no touch and
        // no button held.
        Input.SetFrameInput(mouse, false, false);
    }

    void Show()
    {
        output.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
        // Only active roots are printed, and ShowTree descends only into children that are
        // activeSelf.
        foreach (GameObject root in Host.SceneObjects().Where(g => g.transform.parent == null && g.activeSelf))
            ShowTree(root, 0);
        GameObject begin = GameObject.FindGameObjectWithTag("Begin");
        MirrorReflectionScript beam = begin == null ? null : begin.GetComponent<MirrorReflectionScript>();
        // Beam details appear only when the object tagged Begin carries an enabled
        // MirrorReflectionScript.
        if (beam != null && beam.enabled)
        {
            VectorLine line = VectorLine.Lines.LastOrDefault(l => l.name == "Line");
            // Uses the last VectorLine named Line and prints each point to two decimals.
            if (line != null) output.WriteLine("Beam: " + string.Join(" ", line.points3.Select(p => $"({p.x:F2}, {p.y:F2})")));
            output.WriteLine($"Reflections: {beam.GetReflectionCount()}  CanFinishLevel: {beam.CanFinishLevel()}");
        }
        output.WriteLine($"Time.timeScale: {Time.timeScale}");
        output.WriteLine("PlayerPrefs: " + string.Join(", ", PlayerPrefs.Entries().Select(p => $"{p.Key}={p.Value}")));
    }

    /// <summary>
    /// One line per object, indented two spaces per depth level. A rotated Mirror statue one level
    /// down could print '  Mirror #Statue layer 12 (1.00, 2.00) 30.0deg sprite=Mirror'. The
    /// rotation is omitted when it is 0.01 or less.
    /// </summary>
    void ShowTree(GameObject go, int depth)
    {
        Vector3 p = go.transform.position;
        string line = $"{new string(' ', depth * 2)}{go.name}";
        if (go.tag != "Untagged") line += " #" + go.tag;
        if (go.layer != 0) line += " layer " + go.layer;
        line += $" ({p.x:F2}, {p.y:F2})";
        float angle = go.transform.eulerAngles.z;
        if (Math.Abs(angle) > 0.01f) line += $" {angle:F1}deg";
        if (go.GetComponent<Text>() is Text text) line += $" text=\"{text.text}\"" + (text.enabled ? string.Empty : " (hidden)");
        if (go.GetComponent<Image>() is Image image) line += $" image={image.sprite?.name}" + (image.enabled ? string.Empty : " (hidden)");
        if (go.GetComponent<SpriteRenderer>() is SpriteRenderer sprite) line += $" sprite={sprite.sprite?.name}";
        if (go.GetComponent<Button>() is Button button && !button.interactable) line += " (not interactable)";
        if (go.GetComponent<Canvas>() is Canvas canvas && !canvas.enabled) line += " (canvas off)";
        output.WriteLine(line);
        foreach (Transform child in go.transform)
            if (child.gameObject.activeSelf) ShowTree(child.gameObject, depth + 1);
    }
}
