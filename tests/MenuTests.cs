/*
 * Checks the MainMenu scene and the scenes reached from it. Saved PlayerPrefs progress sets each
 * character button's estado, visibility, animations and option layout. Other tests cover play and
 * pool choices, unlocking and resetting, intros, the prize popup, navigation, window size and the
 * Progress handle. Each test saves keys before Load because the menu reads them on start, and
 * drives buttons by calling their pointer handlers with null event data.
 */
using System;
using System.IO;
using System.Linq;
using DragonBones;
using UnityEngine;
using Xunit;
using static Scenes;

public class MenuTests : GameTest
{
    static GameObject[] Options(boton b)
    {
        // The options sit under the button's last child, and its first three children are the
        // option objects whose visibility and layout the tests read.
        var options = b.transform.GetChild(b.transform.childCount - 1);
        return new[] { options.GetChild(0).gameObject, options.GetChild(1).gameObject, options.GetChild(2).gameObject };
    }

    [Fact]
    public void MenuShowsSavedProgress()
    {
        Save(("Nicole", 1), ("NicoleNEW", 1), ("Shima", 2), ("Ankha", 1), ("Momo", 1));
        Load("MainMenu");
        // Nicole with NicoleNEW at 1 gives estado 1. Shima at 2 and Ankha and Momo at 1, with no
        // NEW keys, give 2.
        Assert.Equal(new[] { 1, 2, 2, 2 }, Botons.Select(b => b.estado));
        Assert.True(Botons[3].gameObject.activeSelf);
        // With the fourth button shown, the third sits at x −132.
        Assert.Equal(-132, Botons[2].transform.localPosition.x);
        Assert.False(Menu.botongracias.activeSelf);
        Assert.Equal(new[] { "pool", "Shima challenge", "pool", "pool" }, Menu.botsalva.Select(b => b.name));
    }

    [Fact]
    public void FourthButtonWaitsForThreeAndThanksForAllFourAtOne()
    {
        // With two characters cleared the fourth button stays hidden and Ankha is at estado 0;
        // adding Ankha and Momo at 1 shows botongracias.
        Save(("Nicole", 1), ("Shima", 1));
        Load("MainMenu");
        Assert.False(Botons[3].gameObject.activeSelf);
        Assert.Equal(0, Botons[2].estado);
        Assert.Equal("Nicole challenge", Menu.botsalva[0].name);
        Assert.False(Menu.botongracias.activeSelf);
        Save(("Ankha", 1), ("Momo", 1));
        Load("MainMenu");
        Assert.True(Menu.botongracias.activeSelf);
    }

    [Fact]
    public void CharacterButtonAnimatesOpensAndCloses()
    {
        Save(("Nicole", 1));
        Load("MainMenu");
        var nicole = Botons[0];
        // Nicole plays suffix 4 on hover, 3 at rest and 8 on press. Pressing another button closes
        // these options and returns Nicole to 3, and setting cambio closes options on the next
        // frame.
        nicole.OnPointerEnter(null);
        Assert.Equal("Nicole4", Playing(nicole));
        nicole.OnPointerExit(null);
        Assert.Equal("Nicole3", Playing(nicole));
        nicole.OnPointerDown(null);
        Assert.Equal("Nicole8", Playing(nicole));
        Assert.Equal(new[] { true, true, false }, Options(nicole).Select(o => o.activeSelf));
        Botons[1].OnPointerDown(null);
        Assert.False(Options(nicole)[0].activeSelf);
        Assert.Equal("Nicole3", Playing(nicole));
        Assert.True(Options(Botons[1])[0].activeSelf);
        Botons[1].cambio = true;
        Run(0.05f);
        Assert.False(Options(Botons[1])[0].activeSelf);
    }

    [Fact]
    public void ButtonSuffixesAndLayoutsFollowEstado()
    {
        Save(("Nicole", 1), ("NicoleNEW", 1), ("Shima", 2));
        Load("MainMenu");
        var (fresh, locked) = (Botons[0], Botons[2]);
        // Suffixes follow estado. Ankha at 2 plays 2 on hover and 7 on press, and Nicole with
        // NicoleNEW plays 6, 5 and 9.
        locked.OnPointerEnter(null);
        Assert.Equal("Ankha2", Playing(locked));
        locked.OnPointerDown(null);
        Assert.Equal("Ankha7", Playing(locked));
        var one = (RectTransform)Options(locked)[0].transform;
        // One option is centred at 0 with width 200. Two sit at −90 and 90 with width 160, and
        // three at −130, 0 and 130 with width 120.
        Assert.Equal((0f, 200f), (one.anchoredPosition.x, one.sizeDelta.x));
        fresh.OnPointerEnter(null);
        Assert.Equal("Nicole6", Playing(fresh));
        fresh.OnPointerExit(null);
        Assert.Equal("Nicole5", Playing(fresh));
        fresh.OnPointerDown(null);
        Assert.Equal("Nicole9", Playing(fresh));
        var two = Options(fresh).Select(o => (RectTransform)o.transform).ToArray();
        Assert.Equal((-90f, 90f, 160f), (two[0].anchoredPosition.x, two[1].anchoredPosition.x, two[1].sizeDelta.x));

        Save(("Ankha", 1), ("Momo", 1));
        Load("MainMenu");
        Botons[3].OnPointerDown(null);
        var three = Options(Botons[3]).Select(o => (RectTransform)o.transform).ToArray();
        Assert.All(Options(Botons[3]), o => Assert.True(o.activeSelf));
        Assert.Equal((-130f, 0f, 130f, 120f), (three[0].anchoredPosition.x, three[1].anchoredPosition.x, three[2].anchoredPosition.x, three[2].sizeDelta.x));
    }

    [Fact]
    public void PlayAndPoolSetTheChoiceAndLoadTheBoard()
    {
        Save(("Nicole", 1), ("Shima", 1));
        Load("MainMenu");
        // Jugar sets both tema fields to the chosen character; JugarPool keeps the character in T,
        // puts pool in T2 and sets difficulty 0. Each call loads juego at once.
        Menu.Jugar(2);
        Assert.Equal((Tema.Anka, Tema.Anka, 2, "juego"), (tema.T, tema.T2, tema.dificultad, Active()));
        Load("MainMenu");
        Menu.JugarPool(1);
        Assert.Equal((Tema.Shima, Tema.pool, 0, "juego"), (tema.T, tema.T2, tema.dificultad, Active()));
    }

    [Fact]
    public void MomoPrizePopupShowsOnceAndClosesOnTheSecondClick()
    {
        // The first Click plays Transicion and keeps the popup, the second hides it, and the next
        // load does not show it again.
        Save(("premio4gatas", 1));
        Load("MainMenu");
        Assert.True(Popup.gameObject.activeSelf);
        Popup.Click();
        Assert.Equal("Transicion", Playing(Popup));
        Assert.True(Popup.gameObject.activeSelf);
        Popup.Click();
        Assert.False(Popup.gameObject.activeSelf);
        Load("MainMenu");
        Assert.False(Popup.gameObject.activeSelf);
    }

    [Fact]
    public void IntrosAppendProgressAndNeverRepeat()
    {
        Load("MainMenu");
        // An empty save gives three intro entries; saving Shima and Ankha as well gives four.
        Assert.Equal((3, 3), (Intro.cantidad, Intro1.cantidad));
        Save(("Nicole", 2), ("Ankha", 0));
        Load("MainMenu");
        Assert.Equal(new[] { "NicoleIntro2", "ShimaIntro1", "AnkhaIntro0", "MomoIntro0" }, Intro.nombres);
        Assert.Equal("NicoleFondo2", Intro1.nombres[0]);
        // Twenty calls check that Cambiar never picks the same index twice in a row, stays within
        // the three entries, and plays the named intro.
        for (int i = 0; i < 20; i++)
        {
            int last = Intro.gata;
            Intro.Cambiar();
            Assert.NotEqual(last, Intro.gata);
            Assert.InRange(Intro.gata, 0, 2);
            Assert.Equal(Intro.nombres[Intro.gata], Playing(Intro));
        }
        Save(("Shima", 1), ("Ankha", 1));
        Load("MainMenu");
        Assert.Equal((4, 4), (Intro.cantidad, Intro1.cantidad));
    }

    [Fact]
    public void NavigationLoadsEachSceneAndQuits()
    {
        Load("MainMenu");
        var steps = new (Action go, string scene)[]
        {
            (() => Menu.ChangeScene(7), "Creditos"), (() => Navigation.scenacambia(), "MainMenu"),
            (() => Menu.ChangeScene2("Premios"), "Premios"), (() => Navigation.scenacambia1(), "PremiosNicole"),
            (() => Navigation.scenacambia2(), "PremiosShima"), (() => Navigation.scenacambia3(), "PremiosAnkha"),
            (() => Navigation.scenacambia4(), "PremiosMomo"), (() => Navigation.scenacambia5(), "Creditos"),
            (() => Navigation.scenacambia(), "MainMenu"), (() => Menu.EscenaAgradecimientos(), "thanks"),
        };
        // Each call is checked right after it runs, with no frames in between, so the scene change
        // is already active.
        foreach (var (go, scene) in steps)
        {
            go();
            Assert.Equal(scene, Active());
        }
        bool quit = false;
        Action onQuit = () => quit = true;
        // The handler is removed before the assert so the flag does not outlive this test.
        Application.quitting += onQuit;
        Navigation.cerrar();
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void UnlockAndResetChangeTheSave()
    {
        Save(("Nicole", 1));
        Load("MainMenu");
        // Setting posdesblo and running two frames unlocks Ankha: the first time to 1 and 1, with
        // Normal 3 and estado 1; the second time both keys go to 2 and Mediano to 3.
        Menu.posdesblo = 2;
        Run(0.1f);
        Assert.Equal((1, 1, 3, 1), (Get("Ankha"), Get("AnkhaNEW"), Get("Normal"), Botons[2].estado));
        Menu.posdesblo = 2;
        Run(0.1f);
        Assert.Equal((2, 2, 3), (Get("Ankha"), Get("AnkhaNEW"), Get("Mediano")));
        // ReiniciarDatos clears the save at once. Setting reiniciardatos does it over the next
        // frames and also sets the buttons back to estado 0.
        Menu.ReiniciarDatos();
        Assert.Equal(0, Get("Ankha"));
        Save(("Shima", 1));
        Menu.reiniciardatos = true;
        Run(0.1f);
        Assert.Equal((0, 0), (Get("Shima"), Botons[1].estado));
    }

    [Fact]
    public void HoverAndStartAnimationsPlay()
    {
        Load("MainMenu");
        // The play option plays hover on enter and normal on exit, and a press after hover also
        // leaves it at normal.
        var play = Options(Botons[0])[0].GetComponent<ResetAnimation>();
        play.OnPointerEnter(null);
        Assert.Equal("hover", Playing(play));
        play.OnPointerExit(null);
        Assert.Equal("normal", Playing(play));
        play.OnPointerEnter(null);
        play.OnPointerDown(null);
        Assert.Equal("normal", Playing(play));
        Assert.True(UnityFactory.factory.autoSearch);

        Load("juego");
        // Nothing plays on animGameover until maloUno, after which it plays the current
        // character's intro one frame later.
        Assert.Null(Playing(Theme.animGameover));
        Cat.maloUno();
        Run(0.05f);
        Assert.Equal("NicoleIntro", Playing(Theme.animGameover));

        Load("PremiosNicole");
        Assert.Equal(new[] { "ShimaIntro1", "AnkhaIntro1", "NicoleIntro1", "MomoIntro1" }, Reward.anim.Select(Playing));
    }

    [Fact]
    public void WindowSizeIsHalvedOrKept()
    {
        Load("thanks");
        // The thanks scene sets 960×540 fullscreen, and MainMenu sets 1280×720 windowed.
        Assert.Equal((960, 540, true), (Screen.width, Screen.height, Screen.fullScreen));
        Load("MainMenu");
        Assert.Equal((1280, 720, false), (Screen.width, Screen.height, Screen.fullScreen));
    }

    [Fact]
    public void ProgressHandleLogsWithoutTheMenuScript()
    {
        var log = new StringWriter();
        var stdout = Console.Out;
        // Output is restored in finally, so a failed assert cannot leave the console redirected.
        Console.SetOut(log);
        try
        {
            Load("MainMenu");
            // Progress.progress points at the menu's own Progress. In Creditos, a Progress on a
            // new object takes over after one frame, and the missing-menu line must be logged
            // exactly once.
            Assert.Same(Menu.GetComponent<Progress>(), Progress.progress);
            Load("Creditos");
            var handle = new GameObject("handle").AddComponent<Progress>();
            Run(0.05f);
            Assert.Same(handle, Progress.progress);
        }
        finally { Console.SetOut(stdout); }
        Assert.Single(log.ToString().Split('\n'), l => l.Contains("MainMenu Script not founded!"));
    }
}
