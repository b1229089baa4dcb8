/*
 * Drives the game without a real engine loop: the constructor points the save locations at the
 * data directory, builds the Scene, lets setup adjust it and runs one second of frames so the
 * scene's components have run before any command. Run turns a text line into one of the commands.
 * Click and Drag then act through the same routes the game uses: HostButton reflection for
 * buttons, and the static Input state read on each Engine.Frame for blocks. Show walks the active
 * objects into text. Every command except show and quit is followed by another second of frames,
 * so its effects have settled before the next line.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Plays the engine's part: builds the scene, runs frames at a fixed step and feeds it a player's
/// commands (click, drag, wait, show, quit).
/// </summary>
public class Host
{
    /// <summary>
    /// One frame of a 60-per-second clock; Wait converts seconds into frames with it, so a second
    /// is 60 frames.
    /// </summary>
    public const float Step = 1f / 60;
    public readonly Scene scene;

    /// <summary>Saved progress and snapshots go to dataDirectory; setup may change the scene before its first frame.</summary>
    public Host(string dataDirectory, Action<Scene> setup = null)
    {
        // Both paths are set before the Scene is built, so any component that reads them while the
        // scene wakes already sees the data directory.
        Application.persistentDataPath = dataDirectory;
        PlayerPrefs.FilePath = Path.Combine(dataDirectory, "playerprefs.txt");
        scene = new Scene();
        setup?.Invoke(scene);
        Wait(1);
    }

    /// <summary>Runs one command; all but show and quit are followed by a second of frames.</summary>
    public void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Every word after the first is parsed with the invariant culture, and a word that does
        // not parse becomes NaN so the drag and wait guards refuse it. For example, "wait 2x"
        // gives [NaN] and ends at the help text.
        var numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : float.NaN).ToArray();
        switch (words.FirstOrDefault())
        {
            case null:
                return;
            case "show":
                Console.Write(Show());
                return;
            case "quit":
                Application.Quit();
                return;
            // Exactly one name is needed; "click A B" has three words and falls through to the
            // help text.
            case "click" when words.Length == 2:
                Click(words[1]);
                break;
            case "drag" when numbers.Length == 4 && !numbers.Any(float.IsNaN):
                Drag(numbers[0], numbers[1], numbers[2], numbers[3]);
                break;
            case "wait" when numbers.Length == 1 && !float.IsNaN(numbers[0]):
                Wait(numbers[0]);
                break;
            default:
                Console.WriteLine("commands: click NAME | drag X1 Y1 X2 Y2 | wait SECONDS | show | quit");
                return;
        }
        // Only commands that reach this line get the second of settling frames; show, quit, blank
        // lines and the help text return before it.
        Wait(1);
    }

    public void Wait(float seconds)
    {
        // The frame count is seconds / Step, rounded: wait 1 gives 60 frames, wait 0.25 gives 15,
        // and zero or a negative number gives none.
        for (int i = 0; i < Math.Round(seconds / Step); i++) Engine.Frame(Step);
    }

    /// <summary>Presses the active button of that name, unless its collider is off.</summary>
    public bool Click(string name)
    {
        // Level panels repeat the names "1", "2" and so on, so the first match in creation order
        // that is active and has an enabled collider is the one pressed.
        var button = scene.buttons.FirstOrDefault(b => b.name == name && b.gameObject.activeInHierarchy && b.GetComponent<BoxCollider>().enabled);
        if (button == null)
        {
            Console.WriteLine("No button " + name + " can be pressed now");
            return false;
        }
        // The method is looked up by name on the target's runtime type, public or not. When it
        // takes one parameter, the button's transform is passed to it; otherwise it is called with
        // no arguments.
        var method = button.target.GetType().GetMethod(button.method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        Engine.Guard(() => method.Invoke(button.target, method.GetParameters().Length == 1 ? new object[] { button.transform } : null));
        return true;
    }

    /// <summary>Presses the pointer at one point, moves it to the other over ten frames and releases it.</summary>
    public void Drag(float x1, float y1, float x2, float y2)
    {
        // Pressing on its own frame at the start point lets TouchController see the button going
        // down there and raycast to the block under it.
        Input.mousePosition = new Vector3(x1, y1, 0);
        Input.SetMouseButton(true);
        Engine.Frame(Step);
        for (int i = 1; i <= 10; i++)
        {
            // Each of the ten frames moves a tenth of the way. For a drag from 0 0 to 10 20, frame
            // 3 is at (3, 6) and frame 10 ends exactly on the end point.
            Input.mousePosition = new Vector3(x1 + (x2 - x1) * i / 10, y1 + (y2 - y1) * i / 10, 0);
            Engine.Frame(Step);
        }
        Input.SetMouseButton(false);
        Engine.Frame(Step);
    }

    /// <summary>What the screen shows: active screens and their parts, level buttons, boards and music.</summary>
    public string Show()
    {
        var text = new StringBuilder();
        // Only screens that are active themselves are listed, and Describe also skips any child
        // that is not active itself.
        foreach (var screen in scene.screens.Where(s => s.activeSelf))
        {
            text.AppendLine("screen " + screen.name);
            Describe(screen.transform, "  ", text);
        }
        foreach (var level in scene.game.levels.Where(l => l.gameObject.activeSelf))
        {
            // Child 0 of every board is its Hint object, which Scene.Board creates first.
            text.Append(level.name + ": hint " + (level.GetChild(0).gameObject.activeSelf ? "shown" : "hidden"));
            foreach (var block in level.GetComponentsInChildren<DragableObject>()) text.Append("; " + block.name + " " + block.transform.position);
            text.AppendLine();
        }
        var music = scene.game.audioSource;
        text.AppendLine("music: " + music.clip.name + (music.isPlaying ? " (playing" : " (stopped") + (music.mute ? ", muted)" : ")"));
        return text.ToString();
    }

    void Describe(Transform parent, string indent, StringBuilder text)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            var child = parent.GetChild(i);
            if (!child.gameObject.activeSelf) continue;
            if (scene.worldPanels.Contains(child.gameObject))
            {
                // Each world panel becomes one line. childCount - 1 leaves out the last child, the
                // "End" entry, so world 1's 51 children give levels 1 to 50.
                text.AppendLine(indent + child.name + " levels:" + string.Concat(Enumerable.Range(0, child.childCount - 1).Select(n => " " + LevelButton(child.GetChild(n)))));
                continue;
            }
            // Brackets mark objects carrying a HostButton, even when their collider is off and
            // Click would refuse them.
            var line = indent + (child.GetComponent<HostButton>() != null ? "[" + child.name + "]" : child.name);
            var mesh = child.GetComponent<tk2dTextMesh>();
            var sprite = child.GetComponent<tk2dSprite>();
            var particles = child.GetComponent<ParticleSystem>();
            if (mesh != null) line += " \"" + mesh.text + "\"";
            if (sprite != null && sprite.spriteName != null) line += " sprite " + sprite.spriteName;
            // Opaque white is the default and is not printed; the grey (0.5, 0.5, 0.5, 1) tint of
            // worlds 5 to 8 is.
            if (sprite != null && !sprite.color.Equals(new Color(1, 1, 1, 1))) line += " color " + sprite.color;
            if (particles != null) line += particles.enableEmission && particles.isPlaying ? " emitting" : " idle";
            text.AppendLine(line);
            Describe(child, indent + "  ", text);
        }
    }

    /// <summary>"n:open", "n:locked", "*" for the highlighted one, ":k star" for lit stars.</summary>
    static string LevelButton(Transform button)
    {
        // A star counts as lit when its sprite is "stars"; Scene gives every star the unlit
        // "stars_bg" at first.
        int stars = Enumerable.Range(0, 3).Count(s => button.Find("Stars").GetChild(s).GetComponent<tk2dSprite>().spriteName == "stars");
        // Child 0 is the button's "Sprite". A tint with green above zero and no blue, such as (1,
        // 1, 0), marks the highlighted level, so a result can read "7:open*:2star".
        var color = button.GetChild(0).GetComponent<tk2dSprite>().color;
        return button.name + (button.Find("Lock").gameObject.activeSelf ? ":locked" : ":open")
            + (color.g > 0 && color.b == 0 ? "*" : string.Empty) + (stars > 0 ? ":" + stars + "star" : string.Empty);
    }
}
