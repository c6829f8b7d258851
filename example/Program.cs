// The host's part, as Unity's player would do it: loads the main menu, reads one command a line,
// each standing for a click of the player's, calls what the scene's button would call (only while
// the player could press it), runs frames for three simulated seconds and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using DragonBones;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Scenes;

/// <summary>
/// Main reads one line at a time, looks its first word up in a table that Commands builds afresh
/// for the active scene, and runs the action with the other words as numbers. It then calls
/// RunFrames, which advances three seconds of frames and prints only what changed since its last
/// call. A refused or mistyped command prints a message and runs no frames.
/// </summary>
static class Program
{
    /// <summary>
    /// Point sends this object an exit before entering another. After a scene load it refers to a
    /// destroyed object, which tests false, so no exit goes to it.
    /// </summary>
    static GameObject hovered;
    /// <summary>
    /// Set by Application.quitting and checked by both the input loop and RunFrames, so frames stop
    /// in the middle of a batch once Quit is called.
    /// </summary>
    static bool quit;
    /// <summary>
    /// RunFrames replaces this map whole each time, so objects of an unloaded scene drop out
    /// instead of being compared again.
    /// </summary>
    static Dictionary<GameObject, string[]> shown = new Dictionary<GameObject, string[]>();

    static void Main()
    {
        // Hooked before the first load, so a quit raised in the very first frames is seen too.
        Application.quitting += () => quit = true;
        // Must run before LoadScene: it fills the build list, so that index 0 resolves to
        // "MainMenu", and it hooks the scene builder. Outside a frame the load and the build
        // happen at once.
        Register();
        SceneManager.LoadScene(0);
        // With shown still empty, this first batch prints every visible object of the menu.
        RunFrames();
        Console.WriteLine("Type a command; an unknown one lists the commands of the scene.");
        for (string line; !quit && (line = Console.ReadLine()) != null;)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            // Rebuilt for every line, because the active scene, and with it the objects the
            // actions reach, may have changed since the last command.
            var commands = Commands();
            // Each word after the first becomes an int or null, so "click 3 x" gives [3, null] and
            // is refused below. Surplus numbers are ignored, but a non-number among them still
            // refuses the line.
            var numbers = words.Skip(1).Select(w => int.TryParse(w, out var n) ? n : (int?)null).ToArray();
            if (!commands.TryGetValue(words[0], out var command) || numbers.Length < command.args || numbers.Contains(null))
            {
                // Each command is listed with one " N" per number it needs, e.g. "click N N".
                Console.WriteLine("Commands here: " + string.Join(", ", commands.Select(c => c.Key + string.Concat(Enumerable.Repeat(" N", c.Value.args)))));
                continue;
            }
            // CannotPress comes from Shown and Open. An index or key error comes from a number
            // outside an array or the tile grid, e.g. "show 7" with four characters.
            try { command.run(numbers.Select(n => n.Value).ToArray()); }
            catch (CannotPress) { Console.WriteLine("That button can't be pressed now."); continue; }
            catch (Exception e) when (e is IndexOutOfRangeException || e is KeyNotFoundException || e is ArgumentException) { Console.WriteLine("No such button here."); continue; }
            RunFrames();
        }
    }

    /// <summary>
    /// Actions wrapped in Click, Open or Shown refuse when their object is hidden or not
    /// interactable. Others, such as unlock, reset and pick, run without that check. Reward scenes
    /// are named in no case and fall to default.
    /// </summary>
    static Dictionary<string, (int args, Action<int[]> run)> Commands()
    {
        var c = new Dictionary<string, (int, Action<int[]>)>();
        // Indexed by the same character number as Characters, as the default scene's award command
        // pairs them.
        var awards = new Action[] { Navigation.scenacambia1, Navigation.scenacambia2, Navigation.scenacambia3, Navigation.scenacambia4 };
        switch (SceneManager.GetActiveScene().name)
        {
            case "MainMenu":
                // Moves the pointer onto character button N without pressing it; "open" also
                // presses it.
                c["hover"] = (1, n => Point(Shown(Botons[n[0]].gameObject), false));
                c["open"] = (1, n => Point(Shown(Botons[n[0]].gameObject), true));
                c["play"] = (1, n => Open(n[0], 0, () => Menu.Jugar(n[0])));
                c["prizes"] = (1, n => Open(n[0], 1, () => Menu.ChangePremio(n[0])));
                c["pool"] = (1, n => Open(n[0], 2, () => Menu.JugarPool(n[0])));
                c["gallery"] = (0, n => Menu.ChangeScene(2));
                c["credits"] = (0, n => Menu.ChangeScene2("Creditos"));
                c["thanks"] = (0, n => Click(Menu.botongracias, Menu.EscenaAgradecimientos));
                c["next"] = (0, n => { Intro.Cambiar(); Intro1.Cambiar(); });
                c["popup"] = (0, n => Click(Popup.gameObject, Popup.Click));
                c["unlock"] = (1, n => Menu.posdesblo = n[0]);
                c["reset"] = (0, n => Menu.reiniciardatos = true);
                c["quit"] = (0, n => Navigation.cerrar());
                break;
            case "juego":
                // Host.Press only records the point, and scripts see the press in the first frame
                // of RunFrames. A world position works as the screen point because
                // Camera.ScreenPointToRay here keeps x and y.
                c["click"] = (2, n => Host.Press(Tiles[(n[0], n[1])].transform.position));
                // While the list is closed the button passed is null, and Shown throws
                // CannotPress.
                c["theme"] = (1, n => Click(List.abierto ? List.bt[n[0]].gameObject : null, () => { Theme.Cambiar(n[0]); List.Cerrar(n[0]); }));
                c["list"] = (0, n => List.Click());
                c["again"] = (0, n => Cat.ReloadScene());
                c["prizes"] = (0, n => Cat.ChangeScene(2));
                c["menu"] = (0, n => Back.Activarputa());
                break;
            case "Premios":
                c["show"] = (1, n => Click(Gallery.botonnormal[n[0]], () => Gallery.MostrarPremios(n[0])));
                c["pick"] = (1, n => Gallery.MostrarPremios2(n[0]));
                c["final"] = (0, n => Click(Gallery.botfinal, Gallery.MostrarPremiofinal));
                c["intro"] = (1, n => Click(Gallery.botintro[n[0]], () => Gallery.MostrarIntros(n[0])));
                // Only checks that gallery button N is shown; no pointer event is sent before the
                // award action runs.
                c["award"] = (1, n => { Shown(Gallery.botonnormal[n[0]]); awards[n[0]](); });
                c["menu"] = (0, n => Navigation.scenacambia());
                break;
            case "Creditos":
                c["tap"] = (0, n => Song.OnMouseDown());
                c["menu"] = (0, n => Navigation.scenacambia());
                break;
            case "thanks":
                c["next"] = (0, n => Ending.sumar());
                c["back"] = (0, n => Ending.des());
                c["menu"] = (0, n => Navigation.scenacambia());
                break;
            default:
                c["next"] = (0, n => Reward.NewRandomObject());
                c["reload"] = (0, n => Reward.Recargar = true);
                // GameObject.Find returns only active objects, so a hidden "<character>1" object
                // gives null and the press is refused.
                c["award"] = (1, n => Click(GameObject.Find(Characters[n[0]] + "1"), awards[n[0]]));
                c["credits"] = (0, n => Navigation.scenacambia5());
                c["menu"] = (0, n => Navigation.scenacambia());
                break;
        }
        return c;
    }

    /// <summary>
    /// The options holder is the button's last child, and its children are built as play, prizes,
    /// challenge, so options 0, 1 and 2 pick them in that order.
    /// </summary>
    static GameObject Option(int character, int option) =>
        Botons[character].transform.GetChild(Botons[character].transform.childCount - 1).GetChild(option).gameObject;

    /// <summary>Opens character button N as the player would, then presses its sub-button, refusing
    /// first when boton.Oculto would not show it: the second from estado 1, the third only as "pool".</summary>
    static void Open(int character, int option, Action onClick)
    {
        var sub = Option(character, option);
        // These checks come before any pointer event, so a refused press leaves the hover state as
        // it was. Example: Open(1, 2, …) with estado 1 but the third child still named "Shima
        // challenge" throws.
        if (option > 0 && (Botons[character].estado == 0 || option == 2 && sub.name != "pool")) throw new CannotPress();
        // The character button is pressed first; Click then requires the sub-button to be shown.
        Point(Shown(Botons[character].gameObject), true);
        Click(sub, onClick);
    }

    /// <summary>A click reaches a button only while it is shown and, holding a Button, interactable.</summary>
    static GameObject Shown(GameObject button) =>
        button && button.activeInHierarchy && (button.GetComponent<Button>()?.interactable ?? true) ? button : throw new CannotPress();

    /// <summary>
    /// Main catches this and prints that the button can't be pressed.
    /// </summary>
    class CannotPress : Exception { }

    /// <summary>The pointer moves onto the object (leaving the last one) and presses if asked.</summary>
    static void Point(GameObject target, bool press)
    {
        // Exit and enter go out only when the target changes, so hovering the same object twice
        // sends nothing; a down event is sent on every press.
        if (hovered != target)
        {
            if (hovered) hovered.GetComponent<IPointerExitHandler>()?.OnPointerExit(new PointerEventData());
            hovered = target;
            // GetComponent by interface finds the first component implementing it; if there is
            // none it gives null and nothing is called.
            target.GetComponent<IPointerEnterHandler>()?.OnPointerEnter(new PointerEventData());
        }
        if (press) target.GetComponent<IPointerDownHandler>()?.OnPointerDown(new PointerEventData());
    }

    /// <summary>
    /// The down event reaches the object before the action its button would run.
    /// </summary>
    static void Click(GameObject button, Action onClick)
    {
        Point(Shown(button), true);
        onClick();
    }

    static void RunFrames()
    {
        // 60 steps of 0.05 s make the three seconds; after a quit nothing is printed.
        for (int i = 0; i < 60 && !quit; i++) Host.Step(0.05f);
        if (quit) return;
        var scene = SceneManager.GetActiveScene().name;
        Console.WriteLine($"== {scene}");
        if (scene == "juego") PrintBoard();
        // Scene roots (objects with no parent) and tiles (Ground) are left out; PrintBoard shows
        // the board instead.
        var now = Host.Objects.Where(o => o.transform.parent != null && o.GetComponent<Ground>() == null).ToDictionary(o => o, Describe);
        foreach (var (o, lines) in now)
        {
            bool isNew = !shown.TryGetValue(o, out var before);
            // A new object that is hidden prints nothing. One that becomes hidden later prints
            // "hidden: name", because its first line changed.
            if (isNew && !o.activeInHierarchy) continue;
            for (int i = 0; i < lines.Length; i++)
                if (lines[i] != "" && (isNew || lines[i] != before[i])) Console.WriteLine("  " + lines[i]);
        }
        shown = now;
    }

    /// <summary>
    /// Always ten slots in a fixed order, blank where a fact does not apply, so lines[i] of one run
    /// can be compared with before[i] of the last. The position slot stays blank while the object
    /// is hidden.
    /// </summary>
    static string[] Describe(GameObject o)
    {
        var rect = o.transform as RectTransform;
        var sprite = o.GetComponent<Image>()?.sprite ?? o.GetComponent<SpriteRenderer>()?.sprite;
        return new[]
        {
            (o.activeInHierarchy ? "shown: " : "hidden: ") + o.name,
            o.GetComponent<UnityArmatureComponent>()?.animation.lastAnimationName is string a ? $"{o.name} plays {a}" : "",
            sprite ? $"{o.name} shows {sprite.name}" : "",
            o.GetComponent<Image>() is Image image && !image.enabled ? $"{o.name} image is off" : "",
            o.GetComponent<Text>() is Text text ? $"{o.name} reads '{text.text}'" : "",
            o.GetComponent<Button>() is Button button ? $"{o.name} {(button.interactable ? "can" : "cannot")} be pressed" : "",
            o.GetComponent<Animator>()?.lastStateName is string state ? $"{o.name} animator in {state}" : "",
            o.GetComponent<AudioSource>() is AudioSource audio && audio.timesPlayed > 0 ? $"{o.name} sounded {audio.timesPlayed} times" : "",
            rect && o.activeInHierarchy ? $"{o.name} at {rect.anchoredPosition} size {rect.sizeDelta}" : "",
            o.name == "window" ? $"window {Screen.width}x{Screen.height}{(Screen.fullScreen ? " full screen" : "")}" : "",
        };
    }

    static void PrintBoard()
    {
        // The cat's cell is the tile nearest its position, so during a move the board marks
        // whichever tile is closer.
        var cat = Tiles.OrderBy(t => Vector3.Distance(t.Value.transform.position, Cat.transform.position)).First().Key;
        // Column headers for -1 to 11: the outer columns stay blank and 10 prints as 0.
        Console.WriteLine("     " + string.Concat(Enumerable.Range(-1, 13).Select(c => (c < 0 || c > 10 ? " " : c % 10 + "") + " ")));
        for (int row = -1; row <= 11; row++)
        {
            var marks = Enumerable.Range(-1, 13).Select(col =>
                (col, row) == cat ? 'C' : Tiles[(col, row)].blocked ? 'X' : Tiles[(col, row)].tag == "Finish Grounds" ? ',' : '.');
            // Even rows are indented one space, matching TilePosition's half-unit shift of even
            // rows.
            Console.WriteLine($"{row,3} " + (row % 2 == 0 ? " " : "") + string.Join(" ", marks));
        }
        // One free inner tile and one blocked tile are sampled; with no tile blocked, that part of
        // the line is left out.
        var free = Tiles.Values.FirstOrDefault(t => !t.blocked && t.name == "ground");
        var blocked = Tiles.Values.FirstOrDefault(t => t.blocked);
        Console.WriteLine($"  cat plays {Cat.armature.animation.lastAnimationName}; free tiles look {free?.GetComponent<Animator>().lastStateName}" +
            (blocked ? $", blocked ones {blocked.GetComponent<Animator>().lastStateName}" : "") + "  (C cat, X blocked, , exit)");
    }
}
