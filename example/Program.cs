/*
 * Runs the game from text commands read line by line: Start registers the scenes, loads
 * "AngerStick" and runs one frame, and then Main passes each line to Run until the input ends or
 * Host.quit is set. Run checks each command's shape in switch guards and then works through Host
 * state. It sets keys, touches or a click, or calls a ButtonAction method, and then advances
 * frames. Show reads the scene's objects by name and static game counters. It also clears
 * Host.sounds, so each report lists only the sounds recorded since the previous one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The host's part: loads "AngerStick" and plays it from commands on standard input, one a line:
///   press NAME N [NAME2]  holds a screen button (Left Right Punch Kick Jump Power) for N frames, a
///                         second finger touching NAME2 on the last frame, then releases it
///   click METHOD          UI click on ChangeWeapon, Restart, Retart or BuyBullet
///   key K N               holds a key (A D J K L I U F) for N frames
///   gui TEXT              clicks the on-screen button with that text
///   wait N                runs N frames
///   show                  prints the state
/// Application.Quit or the end of input ends the program.
/// </summary>
public static class Program
{
    /// <summary>
    /// Each button name maps to a pair: index 0 is its On (pressed) call and index 1 its Off
    /// (released) call, and Press depends on that order.
    /// </summary>
    static readonly Dictionary<string, Action<ButtonAction>[]> buttons = new Dictionary<string, Action<ButtonAction>[]>
    {
        { "Left", new Action<ButtonAction>[] { b => b.LeftClickOn(), b => b.LeftClickOff() } },
        { "Right", new Action<ButtonAction>[] { b => b.RightClickOn(), b => b.RightClickOff() } },
        { "Punch", new Action<ButtonAction>[] { b => b.PunchOn(), b => b.PunchOff() } },
        { "Kick", new Action<ButtonAction>[] { b => b.KickOn(), b => b.KickOff() } },
        { "Jump", new Action<ButtonAction>[] { b => b.JumbOn(), b => b.JumbOff() } },
        { "Power", new Action<ButtonAction>[] { b => b.PowerOn(), b => b.PowerOff() } },
    };

    /// <summary>
    /// The keys must match the command word exactly, spelled as the ButtonAction methods they call.
    /// </summary>
    static readonly Dictionary<string, Action<ButtonAction>> clicks = new Dictionary<string, Action<ButtonAction>>
    {
        { "ChangeWeapon", b => b.ChangeWeapon() },
        { "Restart", b => b.Restart() },
        { "Retart", b => b.Retart() },
        { "BuyBullet", b => b.BuyBullet() },
    };

    public static void Main()
    {
        Start();
        string line;
        // quit is checked before reading, so once a frame sets it no further line is consumed;
        // successful commands return "" and print nothing.
        while (!Host.quit && (line = Console.ReadLine()) != null)
            Console.Write(Run(line));
    }

    public static void Start()
    {
        Scenes.Register();
        Host.Load("AngerStick");
        Host.Frame();
    }

    public static string Run(string line)
    {
        // RemoveEmptyEntries keeps repeated spaces from producing empty words; a blank line gives
        // no words and reaches the "" case.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // This is looked up on every call rather than cached, so it reflects the scene currently
        // loaded; when it is missing, game is null and press and click fall to the error.
        GameObject buttonObject = GameObject.Find("ButtonAction");
        ButtonAction game = buttonObject == null ? null : buttonObject.GetComponent<ButtonAction>();
        // This is everything after the first four characters of the trimmed line, the argument of
        // "gui": "gui Start Game" gives "Start Game". Lines of four characters or fewer give "".
        string text = line.Trim().Length > 4 ? line.Trim().Substring(4) : "";
        int n = 0;
        KeyCode key;
        switch (words.Length == 0 ? "" : words[0])
        {
            case "":
                return "";
            // A failing guard drops the case to default, so "wait -1" or "wait x" print the error
            // line.
            case "wait" when words.Length == 2 && int.TryParse(words[1], out n) && n >= 0:
                Frames(n);
                return "";
            // && binds tighter than ||, so a four-word press also needs words[3] to be a button:
            // "press Left 5 Jump" runs, "press Left 5 Foo" is an error; n must be at least 1.
            case "press" when (words.Length == 3 || words.Length == 4 && buttons.ContainsKey(words[3])) && buttons.ContainsKey(words[1])
                && int.TryParse(words[2], out n) && n > 0 && game != null:
                Press(game, words[1], n, words.Length == 4 ? words[3] : null);
                return "";
            // One frame runs after the call so its effects show up before the next command.
            case "click" when words.Length == 2 && clicks.ContainsKey(words[1]) && game != null:
                clicks[words[1]](game);
                Frames(1);
                return "";
            // IsDefined rejects numbers that parse but name no key, such as "key 9999 3"; with N =
            // 0 the key is added and removed without any frame seeing it.
            case "key" when words.Length == 3 && Enum.TryParse(words[1], out key) && Enum.IsDefined(key) && int.TryParse(words[2], out n) && n >= 0:
                Host.keys.Add(key);
                Frames(n);
                Host.keys.Remove(key);
                return "";
            // The text must match an entry "button TEXT" in Host.screen exactly, spaces included.
            case "gui" when Host.screen.Contains("button " + text):
                Host.click = text;
                Frames(1);
                return "";
            case "show" when words.Length == 1:
                return Show();
            default:
                return "error: cannot do \"" + line.Trim() + "\" here\n";
        }
    }

    static void Frames(int n)
    {
        // This stops early if a frame sets quit, so a wait can run fewer frames than asked.
        for (int i = 0; i < n && !Host.quit; i++)
            Host.Frame();
    }

    // Finger 0 holds the button, calling its On method as the UI does; finger 1 touches the second
    // button on the last frame; then both touches end and the Off methods are called.
    static void Press(ButtonAction game, string name, int frames, string second)
    {
        // The scene creates objects with the button names, so Find locates the pressed button's
        // object.
        EventSystem.current.currentSelectedGameObject = GameObject.Find(name);
        buttons[name][0](game);
        for (int i = 0; i < frames; i++)
        {
            Host.touches.Clear();
            // The touch list is rebuilt each frame: finger 0 is Began on the first frame and
            // Stationary after.
            Host.touches.Add(new Touch { fingerId = 0, phase = i == 0 ? TouchPhase.Began : TouchPhase.Stationary });
            // For frames = 3 the second finger is added at i = 2, so both fingers are down for
            // only the final frame.
            if (second != null && i == frames - 1)
            {
                EventSystem.current.currentSelectedGameObject = GameObject.Find(second);
                buttons[second][0](game);
                Host.touches.Add(new Touch { fingerId = 1, phase = TouchPhase.Began });
            }
            Frames(1);
        }
        // Each remaining touch, one or two, becomes Ended with fingerId equal to its index, which
        // matches ids 0 and 1 above.
        for (int i = 0; i < Host.touches.Count; i++)
            Host.touches[i] = new Touch { fingerId = i, phase = TouchPhase.Ended };
        buttons[name][1](game);
        if (second != null)
            buttons[second][1](game);
        // One frame sees the ended touches before they are cleared and the selection is dropped.
        Frames(1);
        Host.touches.Clear();
        EventSystem.current.currentSelectedGameObject = null;
    }

    static string Show()
    {
        StringBuilder s = new StringBuilder();
        s.AppendFormat("scene {0}  time {1:0.00}", Host.scene, Time.time);
        s.AppendLine(Camera.main == null ? "" : string.Format("  camera x {0:0.00}", Camera.main.transform.position.x));
        GameObject fade = GameObject.Find("fadeOut");
        if (fade != null)
        {
            Color c = fade.GetComponent<SpriteRenderer>().color;
            s.AppendFormat("fade r {0:0.0} g {1:0.0} b {2:0.0} a {3:0.00}\n", c.r, c.g, c.b, c.a);
        }
        GameObject player = GameObject.Find("Player");
        if (player != null)
        {
            PlayerAction action = player.GetComponent<PlayerAction>();
            s.AppendFormat("player x {0:0.00} y {1:0.00} {2} hp {3} mana {4} facing {5}\n", player.transform.position.x,
                player.transform.position.y, player.GetComponent<Animator>().stateName, action.CurrenBlood, action.CurrenManaPower,
                player.transform.localScale.x < 0 ? "left" : "right");
            s.AppendFormat("texts gold \"{0}\" energy \"{1}\"\n", action.goldCount.text, action.energyPercent.text);
        }
        GameObject buttonObject = GameObject.Find("ButtonAction");
        if (buttonObject != null)
        {
            // weaponIndex selects both the weapon name and its ammo from the parallel lists.
            s.AppendFormat("weapon {0} ammo {1}  gold {2}  kills {3}\n", ButtonAction.listWeapon[ButtonAction.weaponIndex],
                ButtonAction.listWeaponEnergy[ButtonAction.weaponIndex], ButtonAction.goldTotal, ButtonAction.enemyTotal);
            // Each enemy: name, x, state, blood; five a line.
            GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
            for (int i = 0; i < enemies.Length; i++)
                s.AppendFormat("{0} {1:0.0} {2} {3}{4}", enemies[i].name, enemies[i].transform.position.x, enemies[i].GetComponent<Animator>().stateName,
                    enemies[i].GetComponent<EnemyControl>().CurrentEnemyBlood, i % 5 == 4 || i == enemies.Length - 1 ? "\n" : "  |  ");
            AudioSource music = buttonObject.GetComponent<AudioSource>();
            s.AppendFormat("music {0} {1}\n", music.clip.name, music.isPlaying ? "playing" : "paused");
        }
        s.AppendFormat("screen: {0}\n", string.Join(" | ", Host.screen));
        // Clips are grouped by name in order of first play; a clip played three times appears as
        // "name x3".
        s.AppendFormat("sounds: {0}\n", string.Join(" ", Host.sounds.GroupBy(c => c.name).Select(g => g.Key + (g.Count() > 1 ? " x" + g.Count() : ""))));
        s.AppendFormat("url: {0}\n", Host.url);
        Host.sounds.Clear();
        return s.ToString();
    }
}
