/*
 * Drives the built scene from typed commands. Load picks the game or tile-editor scene and runs a
 * first frame. Run turns one line into input, a click, a toggle, a drag or a mouse action and then
 * steps frames. Show prints what is on screen as text. The tileEditor flag set by Load is the only
 * shared state, and it decides which view Show prints.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part that Unity plays: it loads a scene and runs its frames, fed by typed commands.
/// </summary>
public static class Host
{
    public const string Help = "Commands: frames N | key NAME | axis X | tap left|right | click NAME | toggle NAME on|off | drag DX | mouse X Y [left|right] | screen | quit";
    static bool tileEditor;

    public static void Load(bool tiles)
    {
        tileEditor = tiles;
        // The cast is needed so the conditional has one delegate type for both builders.
        Engine.LoadScene(tiles ? (Action)TileScene.Build : GameScene.Build);
        Engine.Frame();
    }

    public static void Frames(int count)
    {
        // Stops early once the game has asked to quit.
        for (int i = 0; i < count && !Application.quitRequested; i++)
        {
            Engine.Frame();
        }
    }

    // Runs one command line; false once the program ends.
    public static bool Run(string line)
    {
        // Splits on spaces and tabs, dropping empties, so blank lines give an empty command and
        // fall through to the help text.
        string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        string command = w.Length > 0 ? w[0] : "";
        float x = 0, y = 0;
        KeyCode key;
        // Parses the first argument as an invariant-culture float into x; number records whether
        // that worked.
        bool number = w.Length > 1 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x);
        if (command == "quit")
        {
            return false;
        }
        if (command == "frames" && number && w.Length == 2)
        {
            // Truncates the count, so "frames 2.7" runs 2 frames and a negative count runs none.
            Frames((int)x);
        }
        else if (command == "key" && w.Length == 2 && !number && Enum.TryParse(w[1], out key))
        {
            Input.PressKey(key);
            Frames(1);
        }
        else if (command == "axis" && number && w.Length == 2)
        {
            Input.SetAxis(x);
            Frames(1);
        }
        else if (command == "tap" && w.Length == 2 && (w[1] == "left" || w[1] == "right"))
        {
            // Taps at a quarter or three quarters of the screen width, at mid height, for left or
            // right.
            Input.Tap(new Vector2(Screen.width * (w[1] == "left" ? 0.25f : 0.75f), Screen.height / 2));
            Frames(1);
        }
        else if (command == "click" && w.Length == 2)
        {
            Click(w[1]);
        }
        else if (command == "toggle" && w.Length == 3 && (w[2] == "on" || w[2] == "off"))
        {
            Switch(w[1], w[2] == "on");
        }
        else if (command == "drag" && number && w.Length == 2)
        {
            Drag(x);
        }
        else if (command == "mouse" && number && (w.Length == 3 || w.Length == 4 && (w[3] == "left" || w[3] == "right"))
            && float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
        {
            // Maps left to button 0 and right to button 1; -1 means only move the mouse.
            Mouse(new Vector2(x, y), w.Length == 4 ? (w[3] == "left" ? 0 : 1) : -1);
        }
        else if (command == "screen")
        {
            Console.Write(Show());
        }
        else
        {
            Console.WriteLine(Help);
        }
        // A command that led to a quit request also ends the loop in Main.
        return !Application.quitRequested;
    }

    static T Shown<T>(string name) where T : Behaviour
    {
        // Picks the first component with that object name among those Engine.Active gives; a
        // disabled one is reported and not used.
        T found = Engine.Active<T>().FirstOrDefault(c => c.name == name);
        if (found == null || !found.enabled)
        {
            Console.WriteLine(found == null ? "There is no " + name + " on the screen." : name + " is disabled.");
            return null;
        }
        return found;
    }

    static void Click(string name)
    {
        Button button = Shown<Button>(name);
        if (button != null)
        {
            button.onClick.Invoke();
            Frames(1);
        }
    }

    static void Switch(string name, bool on)
    {
        Toggle toggle = Shown<Toggle>(name);
        if (toggle != null)
        {
            toggle.isOn = on;
            Frames(1);
        }
    }

    // A drag of the skin scroll: its begin and end calls, the content moved by dx in between.
    static void Drag(float dx)
    {
        UICharacterSelectScroll scroll = Engine.Active<UICharacterSelectScroll>().FirstOrDefault();
        if (scroll == null)
        {
            Console.WriteLine("There is nothing to drag on the screen.");
            return;
        }
        // Content is moved between the begin and end calls, with a frame after each so the scroll
        // script sees both states.
        scroll.scrolling(true);
        scroll.scrollContent.anchoredPosition += new Vector2(dx, 0);
        Frames(1);
        scroll.scrolling(false);
        Frames(1);
    }

    // Moves the mouse to a world point; with a button, presses it for a frame and releases it.
    static void Mouse(Vector2 at, int button)
    {
        Input.MoveMouse(at);
        if (button >= 0)
        {
            Input.MouseButton(button, true);
            Frames(1);
            // The button is released before the last frame, so a click spans two frames: pressed,
            // then released.
            Input.MouseButton(button, false);
        }
        Frames(1);
    }

    // What a player would see.
    public static string Show()
    {
        StringBuilder s = new StringBuilder();
        if (tileEditor)
        {
            RTTileManager m = Singleton<RTTileManager>.Instance;
            // Rows print from the top row down: # where a block is placed, + where the tile shows
            // the hover colour, . otherwise.
            for (int y = (int)m.mapSize.y - 1; y >= 0; y--)
            {
                s.AppendLine(string.Concat(m.tiles.Select(column => column[y].spawnable != null ? "#" : column[y].sprite.material.color.Equals(m.tileHoverColor) ? "+" : ".")));
            }
        }
        else
        {
            Print(Singleton<UIManager>.Instance.transform, s);
            Knight k = Singleton<Knight>.Instance;
            s.AppendLine(string.Format(CultureInfo.InvariantCulture, "Knight: x={0:0.00} y={1:0.00} {2}", k.transform.position.x, k.transform.position.y, k.state));
            worldSpawner w = Singleton<SpawnManager>.Instance.selectedWorld;
            // Keeps active pooled objects whose x is within 12 of a point 8 ahead of the knight.
            // With the knight at x 10 that means 6 to 30, sorted left to right.
            var near = new[] { w.enviromentPool, w.towerPool, w.enemyPool, w.secondaryEnemyPool }.SelectMany(p => p.instantiatedGos)
                .Where(g => g.activeSelf && Math.Abs(g.transform.position.x - k.transform.position.x - 8) < 12).OrderBy(g => g.transform.position.x);
            s.AppendLine("Near: " + string.Join(", ", near.Select(g => string.Format(CultureInfo.InvariantCulture, "{0} x={1:0.0} y={2:0.0}", g.name, g.transform.position.x, g.transform.position.y))));
            foreach (AudioSource music in Singleton<MainManager>.Instance.music.Where(a => a.isPlaying))
            {
                s.AppendLine("Music: " + music.name);
            }
        }
        foreach (string label in GUI.labels)
        {
            s.AppendLine("GUI: " + label);
        }
        return s.ToString();
    }

    static void Print(Transform t, StringBuilder s)
    {
        // Skips an inactive object and its whole subtree.
        if (!t.gameObject.activeInHierarchy)
        {
            return;
        }
        foreach (Component c in t.gameObject.components)
        {
            if (c is Text)
            {
                s.AppendLine(t.name + ": " + ((Text)c).text);
            }
            else if (c is Button)
            {
                s.AppendLine("[" + t.name + "]" + (((Button)c).enabled ? "" : " (disabled)"));
            }
            else if (c is Toggle)
            {
                s.AppendLine("<" + t.name + " " + (((Toggle)c).isOn ? "on" : "off") + ">");
            }
            else if (c is Slider)
            {
                s.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0}: {1:0.##} of {2:0.##}", t.name, ((Slider)c).value, ((Slider)c).maxValue));
            }
        }
        // Children are visited in order, so the text follows the hierarchy depth first.
        foreach (Transform child in t)
        {
            Print(child, s);
        }
    }
}
