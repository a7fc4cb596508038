// The engine's part: loads MainMenu, then runs about two seconds of frames after each typed command
// and prints what the screen would show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    const string Help = "commands: tap X Y, drag X1 Y1 X2 Y2, press NAME, back, wait SECONDS, tilt X Y Z, net none|lan|mobile, distort PNGFILE, quit (cells are 0 to 6)";

    static readonly Dictionary<string, NetworkReachability> networks = new Dictionary<string, NetworkReachability>
    {
        { "none", NetworkReachability.NotReachable },
        { "lan", NetworkReachability.ReachableViaLocalAreaNetwork },
        { "mobile", NetworkReachability.ReachableViaCarrierDataNetwork },
    };

    public static void Main(string[] args)
    {
        string data = Path.Combine(Here(), "data");
        // Options are read in pairs, so a trailing option with no value is ignored; the seed goes
        // through int.Parse, so a seed that is not an integer throws before any scene loads.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--data") data = args[i + 1];
            else if (args[i] == "--seed") UnityEngine.Random.InitState(int.Parse(args[i + 1]));
        }
        Start(data);
        Console.WriteLine(Screen());
        string line;
        // Engine.quit is checked before reading, so when Application.Quit fires during the last
        // command's frames, no further line is read. Otherwise the loop ends at end of input or
        // when Execute returns false, and the screen is printed after every other command.
        while (!Engine.quit && (line = Console.ReadLine()) != null && Execute(line))
        {
            Console.WriteLine(Screen());
        }
    }

    /// <summary>Points the saves at the folder, registers the scenes and loads MainMenu.</summary>
    public static void Start(string data)
    {
        // The folder is made if it is missing, and its full path is fixed now, so the saves and
        // the generated sheets land in one place whatever the current directory later becomes.
        Directory.CreateDirectory(data);
        Application.persistentDataPath = Path.GetFullPath(data);
        // Scenes must be registered before the first load, because loading looks up the scene's
        // builder by name.
        Scenes.Register();
        Engine.LoadFirstScene("MainMenu");
        // These frames let MainMenu run its Start calls, first updates and early coroutines before
        // the first screen is printed.
        Engine.Run(2);
    }

    /// <summary>Runs one command and about two seconds of frames; false on quit.</summary>
    public static bool Execute(string line)
    {
        // The command key is the first word, a slash and the count of the remaining words. For
        // example, "drag 1 2 3 4" gives "drag/4" with n = {1, 2, 3, 4}. A word that is not a
        // number becomes NaN, and NaN fails every comparison in cells.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float[] n = w.Skip(1).Select(s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
        // A cell must be a whole number from 0 to 6, so "tap 1.5 2" leaves cells false and falls
        // to the default case.
        bool cells = n.All(v => v >= 0 && v <= 6 && v == (int)v);
        string command = w.Length == 0 ? "" : w[0] + "/" + n.Length;
        switch (command)
        {
            case "quit/0":
                return false;
            // Tap and drag share one path: a touch begins at the first pair and ends at the last
            // pair, which is the same cell for a tap. Each touch gets its own frame, because Frame
            // clears the touches at its end.
            case "tap/2" when cells:
            case "drag/4" when cells:
                Engine.Touch(TouchPhase.Began, new Vector2(n[0], n[1]));
                Engine.Frame();
                Engine.Touch(TouchPhase.Ended, new Vector2(n[n.Length - 2], n[n.Length - 1]));
                Engine.Frame();
                break;
            case "press/1":
                // The match is by object name among interactable buttons, so when several buttons
                // share a name (NoThanks is in two panels), the first interactable one found is
                // pressed.
                Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == w[1] && b.interactable);
                if (button == null)
                {
                    Console.WriteLine("No button " + w[1] + " to press.");
                    return true;
                }
                button.onClick.Invoke();
                break;
            case "back/0":
                Engine.Key(KeyCode.Escape);
                Engine.Frame();
                break;
            // Wait runs exactly the given time instead of the usual 1.9 seconds, so "wait 0" runs
            // no frame at all; a negative time falls to the default case.
            case "wait/1" when n[0] >= 0:
                Engine.Run(n[0]);
                return true;
            // The tilt takes any numbers, not just cells, and it stays in Input.acceleration after
            // the command, because Frame does not clear it.
            case "tilt/3" when !n.Any(float.IsNaN):
                Engine.Tilt(new Vector3(n[0], n[1], n[2]));
                break;
            // Changing the network runs no frames; it matters the next time an ad loads.
            case "net/1" when networks.ContainsKey(w[1]):
                Application.internetReachability = networks[w[1]];
                return true;
            case "distort/1" when File.Exists(w[1]):
                Distort(Path.GetFullPath(w[1]));
                return true;
            default:
                Console.WriteLine("Unknown command or bad cell: " + line.Trim() + "\n" + Help);
                return true;
        }
        // About two seconds, ending just before a two-second message bar goes.
        Engine.Run(1.9f);
        return true;
    }

    // The editor's part: the file becomes the generator's normal map. The generator writes its
    // sheets into the save folder.
    static void Distort(string file)
    {
        // Common gives each scene one generator, so one is found in either scene. Validate sends
        // OnValidate, which is where the generator reacts to the new map.
        DistortionSheetGenerator generator = UnityEngine.Object.FindObjectOfType<DistortionSheetGenerator>();
        Texture2D map = new Texture2D(2, 2, TextureFormat.RGBA32, false);
        map.LoadImage(File.ReadAllBytes(file));
        generator.normalMap = map;
        Engine.Validate(generator);
        Console.WriteLine("Sheets written to " + Application.persistentDataPath);
    }

    /// <summary>The scene, the board (NewGame), the texts, panels and buttons that show.</summary>
    public static string Screen()
    {
        string scene = SceneManager.GetActiveScene().name;
        StringBuilder screen = new StringBuilder("== " + scene + " ==\n");
        if (scene == "NewGame")
        {
            char[,] board = new char[7, 7];
            // Only gems whose Mesh child is active are drawn, and positions are rounded to cells:
            // a gem at (2.4, 5.6) shows in column 2, row 6. An empty slot stays char 0 and prints
            // as a dot.
            foreach (Gem gem in UnityEngine.Object.FindObjectsOfType<Gem>().Where(g => g.transform.Find("Mesh").gameObject.activeSelf))
            {
                board[(int)Math.Round(gem.transform.position.x), (int)Math.Round(gem.transform.position.y)] = (char)('0' + (int)gem.color);
            }
            // Rows are printed from y = 6 down, so row 0 comes last, at the bottom.
            for (int y = 6; y >= 0; y--)
            {
                screen.Append(y + " |" + string.Concat(Enumerable.Range(0, 7).Select(x => " " + (board[x, y] == 0 ? '.' : board[x, y]))) + "\n");
            }
            screen.Append("     0 1 2 3 4 5 6\n");
        }
        // A text is listed only when it is not empty and no animator on it or on its parents is in
        // the Hide state.
        IEnumerable<Text> texts = UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.text != "" && Shown(t.transform));
        screen.Append("Texts: " + string.Join(" | ", texts.Select(t => t.gameObject.name + ": " + t.text)) + "\n");
        IEnumerable<PanelController> panels = UnityEngine.Object.FindObjectsOfType<PanelController>().Where(p => p.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Show"));
        screen.Append("Panels: " + string.Join(", ", panels.Select(p => p.panelName)) + "\n");
        IEnumerable<Button> buttons = UnityEngine.Object.FindObjectsOfType<Button>().Where(b => b.interactable && Shown(b.transform));
        screen.Append("Buttons: " + string.Join(", ", buttons.Select(b => b.gameObject.name)));
        return screen.ToString();
    }

    // Hidden when it or a parent has an animator in the state "Hide".
    static bool Shown(Transform t)
    {
        // The recursion climbs the parents until a null parent ends it with true. For example, the
        // Message text hides while its MessageBar animator is in Hide.
        return t == null || !(t.GetComponent<Animator>() is Animator a && a.GetCurrentAnimatorStateInfo(0).IsName("Hide")) && Shown(t.parent);
    }

    /// <summary>
    /// CallerFilePath supplies this source file's path when the program is compiled, so by default
    /// the data folder sits beside it.
    /// </summary>
    static string Here([CallerFilePath] string path = "")
    {
        return Path.GetDirectoryName(path);
    }
}
