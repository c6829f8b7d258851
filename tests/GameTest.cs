using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh engine, no saved data and a seeded Random for each test.</summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Host.Reset();
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(7);
        Scenes.Register();
        tema.T = tema.T2 = Tema.Nicole;
        tema.dificultad = 0;
        premios.gatamostrar = 0;
    }

    protected static void Save(params (string key, int value)[] values)
    {
        foreach (var (key, value) in values) PlayerPrefs.SetInt(key, value);
    }

    protected static void Load(string scene, float seconds = 0.05f)
    {
        SceneManager.LoadScene(scene);
        Run(seconds);
    }

    protected static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / 0.05f); i++) Host.Step(0.05f);
    }
}
