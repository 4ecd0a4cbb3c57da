/*
 * Drives the game from the console in Unity's place. Main points PlayerPrefs at a file beside the
 * program, and Start turns the options into Scene's static fields, then builds and steps the first
 * frame. Each later line goes to Do until input ends or a line reads quit. Do dispatches by first
 * word: clicks pass the buttons table, waits run whole frames and pushes reach the OneSignal stub.
 * Any exception is logged and the loop goes on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part: builds the scene, runs the frames and passes on typed commands, one a line.
/// </summary>
public static class Program
{
    private static readonly string[] panels = { "Menu", "AskForNewGame", "UI", "CompleteGame", "RateUsPopup" };

    /// <summary>
    /// An entry runs only when its key also names an object that GameObject.Find returns, so a new
    /// button needs both an entry here and a child of the same name built in Scene.
    /// </summary>
    private static readonly Dictionary<string, Action> buttons = new Dictionary<string, Action>
    {
        { "NewGame", () => MenuManager.instance.NewGame() },
        { "Continue", () => MenuManager.instance.Continue() },
        { "StartNewGame", () => MenuManager.instance.StartNewGame() },
        { "BackToMenu", () => MenuManager.instance.BackToMenu() },
        { "Restart", () => MenuManager.instance.Restart() },
        { "RateBtnYes", () => MenuManager.instance.RateBtnYes() },
        { "RateBtnNo", () => MenuManager.instance.RateBtnNo() },
        { "Sound", () => UnityEngine.Object.FindObjectOfType<Menu_UI>().Sound() },
        { "OpenStoreLink", () => UnityEngine.Object.FindObjectOfType<Menu_UI>().OpenStoreLink() },
    };

    public static void Main(string[] args)
    {
        PlayerPrefs.path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        Start(args);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Do(line);
        }
    }

    /// <summary>
    /// Takes the options --test-level N and --clear-data, builds scene 0 and runs its first frame.
    /// </summary>
    public static void Start(params string[] args)
    {
        // "--test-level 3" sets testLevel and number 3; a missing or non-integer value throws
        // here, outside Do's catch.
        int test = Array.IndexOf(args, "--test-level");
        Scene.testLevel = test >= 0;
        Scene.testLevelNumber = test >= 0 ? int.Parse(args[test + 1]) : 0;
        Scene.clearAllData = args.Contains("--clear-data");
        // Begin builds scene 0 at once through Scene.Build, which reads the fields just set.
        Engine.Begin(Scene.Build);
        Engine.Step();
    }

    /// <summary>
    /// Runs one command: click NAME, tap, wait SECONDS, push received|opened BODY [key=value ...]
    /// [action=ID], or look.
    /// </summary>
    public static void Do(string line)
    {
        // An empty line gives no words, so FirstOrDefault is null and the help prints; a missing
        // second word throws, and Do only logs it.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case "click":
                    Click(words[1]);
                    break;
                case "tap":
                    Input.Press();
                    break;
                case "wait":
                    // Each Step adds one fixedDeltaTime to Time.time: with a 0.02 s step, wait 1.5
                    // runs 75 frames, and a wait of half a step or less runs none.
                    for (int i = (int)Math.Round(double.Parse(words[1]) / Time.fixedDeltaTime); i > 0; i--)
                    {
                        Engine.Step();
                    }
                    break;
                case "push":
                    // Any second word but opened, received included, delivers as received.
                    Push(words[1] == "opened", words.Skip(2).ToArray());
                    break;
                case "look":
                    Look();
                    break;
                default:
                    Console.WriteLine("commands: click NAME, tap, wait SECONDS, push received|opened BODY [key=value ...], look, quit");
                    break;
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    private static void Click(string name)
    {
        if (GameObject.Find(name) && buttons.ContainsKey(name))
        {
            buttons[name]();
        }
        else
        {
            Console.WriteLine("no visible button " + name);
        }
    }

    private static void Push(bool opened, string[] words)
    {
        // Words may mix: "hi k=1 there" gives body "hi there" and data {k: "1"}. Pairs split at
        // the first '=', a repeated key throws, and action= words join neither.
        string body = string.Join(" ", words.Where(w => !w.Contains('=')));
        Dictionary<string, object> data = words.Where(w => w.Contains('=') && !w.StartsWith("action=")).Select(w => w.Split('=', 2)).ToDictionary(p => p[0], p => (object)p[1]);
        if (opened)
        {
            string action = words.FirstOrDefault(w => w.StartsWith("action="));
            OneSignal.Open(body, data.Count > 0 ? data : null, action?.Substring(7));
        }
        else
        {
            OneSignal.Receive(body, data.Count > 0 ? data : null);
        }
    }

    /// <summary>
    /// Prints the screen: the visible panels with their texts and buttons, then the game state,
    /// the player, the camera that is on and the background.
    /// </summary>
    private static void Look()
    {
        // Only direct children with activeSelf print: those with Text as name "text", others, such
        // as Scene's bare buttons, as [name].
        foreach (GameObject panel in panels.Select(GameObject.Find).Where(p => p))
        {
            IEnumerable<string> parts = panel.transform.Cast<Transform>().Select(t => t.gameObject).Where(g => g.activeSelf)
                .Select(g => g.GetComponent<Text>() ? g.name + " \"" + g.GetComponent<Text>().text + "\"" : "[" + g.name + "]");
            Console.WriteLine(panel.name + ": " + string.Join("  ", parts));
        }
        CameraManager view = UnityEngine.Object.FindObjectOfType<CameraManager>();
        Camera on = view.FirstCamera.enabled ? view.FirstCamera : view.SecondCamera;
        Quaternion turn = view.transform.rotation;
        // For a turn about Z only, z = sin(θ/2) and w = cos(θ/2), so 90° gives z = w ≈ 0.707,
        // atan2 gives 45°, and doubled that is 90.
        Console.WriteLine("state " + GameManager.CurrentState
            + ", player " + Show(UnityEngine.Object.FindObjectOfType<Player>().transform.position)
            + ", camera " + (on == view.FirstCamera ? "first" : "second") + " at " + Show(view.transform.position)
            + " angle " + (2 * Math.Atan2(turn.z, turn.w) * 180 / Math.PI).ToString("0") + " size " + on.orthographicSize
            + ", background " + Show(UnityEngine.Object.FindObjectOfType<FollowObject>().transform.position));
    }

    private static string Show(Vector3 v)
    {
        return "(" + v.x.ToString("0.00") + ", " + v.y.ToString("0.00") + ")";
    }
}
