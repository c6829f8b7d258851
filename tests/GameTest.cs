/*
 * Gives every board and menu test the same start and small helpers over the engine host. The
 * constructor resets the host, wipes PlayerPrefs, seeds Random and restores the static tema and
 * premios fields. Tests then load scenes, advance time in 0.05-second frames and press tiles by
 * world position. Parallel runs are turned off because all of this is shared static state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DragonBones;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Scenes;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh engine, no saved data and a seeded Random for each test.</summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Host.Reset();
        PlayerPrefs.DeleteAll();
        // A fixed seed makes every use of UnityEngine.Random give the same values on each run.
        UnityEngine.Random.InitState(7);
        Register();
        tema.T = tema.T2 = Tema.Nicole;
        tema.dificultad = 0;
        premios.gatamostrar = 0;
    }

    protected static void Save(params (string key, int value)[] values)
    {
        foreach (var (key, value) in values) PlayerPrefs.SetInt(key, value);
    }

    protected static int Get(string key) => PlayerPrefs.GetInt(key, 0);
    protected static string Active() => SceneManager.GetActiveScene().name;
    protected static string Playing(Component c) => c.GetComponent<UnityArmatureComponent>().animation.lastAnimationName;
    protected static string State(Component c) => c.GetComponent<Animator>().lastStateName;

    protected static void Load(string scene, float seconds = 0.05f)
    {
        SceneManager.LoadScene(scene);
        Run(seconds);
    }

    protected static void Run(float seconds)
    {
        // Frames are whole steps: seconds / 0.05, rounded, so 1.1 seconds gives 22 frames and 0.02
        // seconds gives none.
        for (int i = 0; i < Math.Round(seconds / 0.05f); i++) Host.Step(0.05f);
    }

    // The board.
    protected static List<Ground> Neighbours(Component c) =>
        Tiles.Values.Where(t => Math.Abs(Vector3.Distance(t.transform.position, c.transform.position) - 1) < 0.01f).ToList();

    /// <summary>
    /// First throws if no tile qualifies, for instance once every free tile is a finish tile.
    /// </summary>
    protected static Ground FarFreeTile() =>
        Tiles.Values.Where(t => !t.blocked && !t.inEntity && t.tag != "Finish Grounds")
            .OrderByDescending(t => Vector3.Distance(t.transform.position, Cat.transform.position)).First();

    protected static void Click(Ground tile)
    {
        // The press goes through the host at the tile's world position, and one frame lets the
        // game handle it.
        Host.Press(tile.transform.position);
        Run(0.05f);
    }

    /// <summary>Runs frames until the cat stands still.</summary>
    protected static void Settle()
    {
        for (int i = 0; i < 100 && Cat.wayAvailablePoint; i++) Run(0.05f);
    }

    /// <summary>Blocks all the cat's neighbours but one, then clicks that one.</summary>
    protected static void Trap()
    {
        var around = Neighbours(Cat);
        foreach (var t in around.Skip(1)) t.blocked = true;
        Click(around[0]);
    }
}
