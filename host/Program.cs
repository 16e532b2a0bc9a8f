/*
 * Runs the game headless from a text script. Main sets where player prefs are kept, registers the
 * scenes, loads the title scene and steps one frame. It then reads commands from standard input,
 * or uses FixedWalk when input is already at its end. Run turns each command into Engine input
 * calls, which are held for some number of Engine.Step frames and then released. Status then
 * reports the frame, scene, player, HP, active pause panels and last cues. A malformed command
 * prints its message and Help instead of a status line.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CriWare;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The start: registers the scenes, loads the first one and runs the frame loop, driven by typed
/// commands on standard input, one a line. After each command it prints one status line.
/// </summary>
public static class Program
{
    /// <summary>
    /// Printed after each malformed command; the hold and axis forms rely on Run turning every
    /// underscore into a space.
    /// </summary>
    public const string Help =
        "hold KEY [KEY...] N   hold keys or buttons (W, space, LeftShift, \"joystick button 1\" as joystick_button_1) for N frames;\n" +
        "                      an item NAME=VALUE holds an axis at VALUE meanwhile (Mouse_X=0.5)\n" +
        "axis NAME VALUE N     hold an input axis (Mouse X, RStickLR, ...; spaces as _) at VALUE for N frames\n" +
        "mouse X Y             put the mouse at screen point X Y (the screen is 1920x1080)\n" +
        "joystick [NAME]       list a pad as connected, or none\n" +
        "event OBJECT METHOD   an animation event: call METHOD on the active object OBJECT\n" +
        "wait N                run N frames\n" +
        "click NAME            click the button on the active object NAME\n" +
        "scene NAME            load a scene through SceneManager.LoadScene\n" +
        "set NAME VALUE        move the slider or choose the dropdown entry on the active object NAME\n" +
        "status                print the status line\n" +
        "quit                  leave";

    /// <summary>
    /// Passed to Engine.KeepPlayerPrefs before anything else runs, under the current user's local
    /// application data folder.
    /// </summary>
    static readonly string PrefsFile = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Platformer", "PlayerPrefs.txt");
    /// <summary>
    /// Run in order when standard input gives no first line: press StartButton, hold W for 50
    /// frames, space for 1, wait 60, then hold D for 25.
    /// </summary>
    static readonly string[] FixedWalk = { "click StartButton", "hold W 50", "hold space 1", "wait 60", "hold D 25" };

    public static int Main(string[] args)
    {
        Engine.KeepPlayerPrefs(PrefsFile);
        Scenes.RegisterAll();
        SceneManager.LoadScene(TitleScene.Name);
        // One frame, so the title scene is loaded and active before the first command or status
        // reads it.
        Engine.Step();
        var line = Console.In.ReadLine();
        // A null first line means input ended at once, so the fixed walk replaces it; otherwise
        // the line already read is fed back in through Lines.
        IEnumerable<string> commands = line == null ? FixedWalk : Lines(line);
        foreach (var command in commands)
        {
            // quit is matched on the raw text, so it ends the loop before Run sees it;
            // QuitRequested is checked before each command.
            if (command.Trim() == "quit" || Engine.QuitRequested) break;
            // Parse and argument faults print the help and skip the status line; this includes an
            // index past the words, such as wait with no count. Any other exception goes to
            // standard error, and the status still prints.
            try { Run(command); }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("? " + e.Message + "\n" + Help);
                continue;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            Console.WriteLine(Status());
        }
        return 0;
    }

    /// <summary>
    /// Yields the first line already read, then every further line until end of input, skipping
    /// lines that are blank after trimming. It is lazy, so each line is read only when the loop
    /// asks for the next command.
    /// </summary>
    static IEnumerable<string> Lines(string first)
    {
        for (var line = first; line != null; line = Console.In.ReadLine())
            if (line.Trim().Length > 0) yield return line;
    }

    public static void Run(string command)
    {
        // Splits on single spaces and drops empty entries, so runs of spaces are fine; an empty
        // command has no w[0] and throws IndexOutOfRangeException.
        var w = command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w[0])
        {
            case "hold":
                // Every word between the verb and the last one (the frame count) is an item;
                // underscores become spaces and '=' splits off a value. For hold W Mouse_X=0.5 10
                // this gives keys [W], axes [[Mouse X, 0.5]] and 10 frames. An item with two or
                // more '=' is neither kind and is dropped.
                var items = w.Skip(1).Take(w.Length - 2).Select(k => k.Replace('_', ' ').Split('=')).ToArray();
                var keys = items.Where(i => i.Length == 1).Select(i => i[0]).ToArray();
                var axes = items.Where(i => i.Length == 2).ToArray();
                foreach (var k in keys) Engine.Hold(k);
                foreach (var a in axes) Engine.SetAxis(a[0], float.Parse(a[1], CultureInfo.InvariantCulture));
                // With only the verb, Take(-1) yields nothing and hold itself is parsed as the
                // count, which throws FormatException.
                Engine.Step(int.Parse(w[w.Length - 1]));
                foreach (var k in keys) Engine.Release(k);
                // Axes go back to 0, not to whatever value they held before.
                foreach (var a in axes) Engine.SetAxis(a[0], 0f);
                break;
            case "axis":
                var axis = w[1].Replace('_', ' ');
                Engine.SetAxis(axis, float.Parse(w[2], CultureInfo.InvariantCulture));
                Engine.Step(int.Parse(w[3]));
                Engine.SetAxis(axis, 0f);
                break;
            case "mouse":
                Engine.SetMousePosition(new Vector3(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture), 0));
                Engine.Step();
                break;
            case "joystick":
                Engine.SetJoysticks(w.Skip(1).ToArray());
                Engine.Step();
                break;
            case "event":
                // GameObject.Find sees only active objects, so an inactive receiver is reported as
                // missing.
                var receiver = GameObject.Find(w[1]) ?? throw new ArgumentException("no active object " + w[1]);
                Engine.Command(() => receiver.SendMessage(w[2]));
                Engine.Step();
                break;
            case "wait":
                Engine.Step(int.Parse(w[1]));
                break;
            case "click":
                var target = GameObject.Find(w[1]) ?? throw new ArgumentException("no active object " + w[1]);
                // An object with no Button gives a NullReferenceException here, which is not one
                // of the help exceptions.
                Engine.Command(target.GetComponent<Button>().onClick.Invoke);
                Engine.Step();
                break;
            case "set":
                var control = GameObject.Find(w[1]) ?? throw new ArgumentException("no active object " + w[1]);
                // The slider is looked up now; the dropdown lookups and all value parsing happen
                // inside the command. A Slider is used before a Dropdown, and a Dropdown before a
                // TMP_Dropdown.
                var slider = control.GetComponent<Slider>();
                Engine.Command(() =>
                {
                    if (slider != null) slider.value = float.Parse(w[2], CultureInfo.InvariantCulture);
                    else if (control.GetComponent<Dropdown>() is Dropdown dropdown) dropdown.value = int.Parse(w[2]);
                    else control.GetComponent<TMPro.TMP_Dropdown>().value = int.Parse(w[2]);
                });
                Engine.Step();
                break;
            case "scene":
                SceneManager.LoadScene(w[1]);
                // LoadScene completes on the next frame, so this step lets the status show the new
                // scene.
                Engine.Step();
                break;
            case "status":
                // Nothing to do: the caller prints the status after every command that returns.
                break;
            default:
                throw new ArgumentException("unknown command " + w[0]);
        }
    }

    public static string Status()
    {
        // Fields are name=value pairs joined by single spaces. With no player, HP or pause object
        // the line reads like frame=1 scene=Title cues=.
        var s = new List<string> { "frame=" + Time.frameCount, "scene=" + SceneManager.GetActiveScene().name };
        // Matel is tried before Player; pos, tag and grounded appear only when one of them is
        // found.
        var player = GameObject.Find("Matel") ?? GameObject.Find("Player");
        if (player != null)
        {
            s.Add("pos=" + player.transform.position);
            s.Add("tag=" + player.tag);
            var chara = player.GetComponent<CharaCont_Manager>();
            if (chara != null) s.Add("grounded=" + chara.exGround);
        }
        var hp = Object.FindObjectOfType<PlayerHP_Manager>();
        if (hp != null) s.Add("hp=" + hp.HPCount);
        var pause = Object.FindObjectOfType<PauseUI>();
        if (pause != null)
        {
            // Reads the public GameObject fields of PauseUI whose names end in Panel and lists the
            // names of those that are set and active themselves.
            var panels = typeof(PauseUI).GetFields()
                .Where(f => f.FieldType == typeof(GameObject) && f.Name.EndsWith("Panel"))
                .Select(f => (GameObject)f.GetValue(pause)).Where(p => p != null && p.activeSelf).Select(p => p.name);
            s.Add("panels=" + string.Join(",", panels));
        }
        // Only sources with a LastPlayed value appear, as objectName:cue; the cues= field is
        // printed even when the list is empty.
        var cues = Object.FindObjectsOfType<CriAtomSource>().Where(c => c.LastPlayed != null).Select(c => c.name + ":" + c.LastPlayed);
        s.Add("cues=" + string.Join(",", cues));
        return string.Join(" ", s);
    }
}
