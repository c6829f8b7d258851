/*
 * Each test seeds saved progress with Save, opens a scene with Load, advances game time with Run,
 * then asserts on object activity, the names of playing animations and the stored values read back
 * with Get. The tests cover the prize gallery, the per-character reward scenes, the ending screen,
 * a delayed click sound and the progress saves.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Scenes;

public class PrizeTests : GameTest
{
    [Fact]
    public void GalleryShowsThePrizeAndRevealsANewPoolPrizeOnce()
    {
        // ShimaNEW starts at 1 and is expected to read 2 once the gallery has shown it, so the new
        // prize is revealed only once.
        Save(("Nicole", 1), ("Shima", 2), ("ShimaNEW", 1));
        Load("MainMenu");
        Menu.ChangePremio(1);
        Run(0.05f);
        Assert.Equal((true, false, "S1"), (Gallery.gambikini.activeSelf, Gallery.lospremios.activeSelf, Playing(Gallery.animbikini)));
        Assert.Equal(2, Get("ShimaNEW"));
        // Only the first two normal buttons are active, matching Nicole and Shima having saved
        // values while the other two characters have none.
        Assert.Equal(new[] { true, true, false, false }, Gallery.botonnormal.Select(b => b.activeSelf));
        Assert.DoesNotContain(Gallery.botintro, b => b.activeSelf);
        Assert.False(Gallery.botfinal.activeSelf);
        Load("Premios");
        Assert.Equal((true, true, false), (Gallery.lospremios.activeSelf, Gallery.gampremios[1].activeSelf, Gallery.gampremios[0].activeSelf));
    }

    [Fact]
    public void GalleryTogglesAlternatesAndFallsBack()
    {
        Save(("Nicole", 2), ("Shima", 2), ("Ankha", 2), ("Momo", 2));
        Load("Premios");
        Assert.All(Gallery.botintro, b => Assert.True(b.activeSelf));
        Assert.True(Gallery.botfinal.activeSelf);
        Assert.Equal("Nicole button chosen", Gallery.imgbot[0].sprite.name);
        // Calling MostrarPremios twice with the same index toggles from the bikini animation to
        // the prize object.
        Gallery.MostrarPremios(0);
        Assert.Equal((true, "N1"), (Gallery.gambikini.activeSelf, Playing(Gallery.animbikini)));
        Gallery.MostrarPremios(0);
        Assert.Equal((true, false), (Gallery.gampremios[0].activeSelf, Gallery.gambikini.activeSelf));
        // Select is lazy, so the three calls run only when Assert.Equal enumerates the sequence,
        // and they run in order.
        var finals = Enumerable.Range(0, 3).Select(_ => { Gallery.MostrarPremiofinal(); return Playing(Gallery.animfinal); });
        Assert.Equal(new[] { "1", "2", "1" }, finals);
        var intros = Enumerable.Range(0, 3).Select(_ => { Gallery.MostrarIntros(2); return Playing(Gallery.animintro); });
        Assert.Equal(new[] { "AnkhaIntro1", "AnkhaIntro2", "AnkhaIntro1" }, intros);
        // With Nicole reset to 0, MostrarPremios2(0) is expected to show the second prize object
        // instead of the first.
        Save(("Nicole", 0));
        Load("Premios");
        Gallery.MostrarPremios2(0);
        Assert.Equal((false, true), (Gallery.gampremios[0].activeSelf, Gallery.gampremios[1].activeSelf));
    }

    [Fact]
    public void RewardSceneMarksSeenAndShowsAwardsPoolObjectIntrosAndTitles()
    {
        Save(("Nicole", 1), ("Shima", 2), ("ShimaNEW", 1), ("ShimaNEW2", 1));
        Load("PremiosShima");
        // Loading the reward scene raises both NEW flags from 1 to 2.
        Assert.Equal((2, 2), (Get("ShimaNEW"), Get("ShimaNEW2")));
        Assert.Equal(new[] { true, false, false, false }, Characters.Select(c => GameObject.Find(c + "1") != null));
        Assert.Single(Reward.objectPool, o => o.activeSelf);
        Assert.Equal(("ShimaIntro2", "AnkhaIntro1"), (Playing(Reward.anim[0]), Playing(Reward.anim[1])));
        Assert.True(Reward.titulos[1].activeSelf);
        Reward.NewRandomObject();
        Assert.Single(Reward.objectPool, o => o.activeSelf);
        // The old component is kept so that after the reload it converts to false, as Unity does
        // for destroyed objects, while the same scene is active again.
        var old = Reward;
        Reward.Recargar = true;
        Run(0.1f);
        Assert.Equal(("PremiosShima", false, false), (Active(), (bool)old, Reward.titulos[1].activeSelf));
    }

    [Fact]
    public void LastPoolObjectNeedsTheFirstThreeMedals()
    {
        Load("PremiosNicole");
        // The pool draw is random, so 40 draws are used: none may show object 4 without medals,
        // and at least one must show it once the first three characters have one.
        Assert.DoesNotContain(Enumerable.Range(0, 40), _ => { Reward.NewRandomObject(); return Reward.objectPool[4].activeSelf; });
        Save(("Nicole", 1), ("Shima", 1), ("Ankha", 1));
        Load("PremiosNicole");
        Assert.Contains(Enumerable.Range(0, 40), _ => { Reward.NewRandomObject(); return Reward.objectPool[4].activeSelf; });
    }

    [Fact]
    public void EndingImageCyclesAndReturnsToThree()
    {
        Load("thanks");
        Assert.Equal("ending 3", Ending.imgfinal.sprite.name);
        // sumar alternates between ending 1 and ending 2, and des then restores ending 3 after a
        // short run.
        var shown = Enumerable.Range(0, 3).Select(_ => { Ending.sumar(); return (Ending.imgfinal.sprite.name, Playing(Ending)); });
        Assert.Equal(new[] { ("ending 1", "final"), ("ending 2", "final alt"), ("ending 1", "final") }, shown);
        Ending.des();
        Run(0.05f);
        Assert.Equal(("ending 3", "final alt"), (Ending.imgfinal.sprite.name, Playing(Ending)));
    }

    [Fact]
    public void ClickSoundPlaysAfterItsDelay()
    {
        Load("Creditos");
        Song.OnMouseDown();
        Song.OnMouseDown();
        // Neither click has played by 0.4 seconds and both have played by 0.55, which places the
        // delay between those two times.
        Run(0.4f);
        Assert.Equal(0, Song.Audio.timesPlayed);
        Run(0.15f);
        Assert.Equal(2, Song.Audio.timesPlayed);
    }

    [Fact]
    public void OtherSavesRecordProgress()
    {
        tema.T2 = Tema.pool;
        // The first save sets Nicole, ultimo and Normal to 1, and a second save raises Nicole to 3
        // and sets Mediano.
        tema.GuargarProgreso3();
        Assert.Equal((1, 1, 1), (Get("Nicole"), Get("ultimo"), Get("Normal")));
        tema.GuargarProgreso3();
        Assert.Equal((3, 1), (Get("Nicole"), Get("Mediano")));
        SceneManager.scenesInBuild.Add("Momo");
        Load("Momo");
        MainMenu.GuargarProgreso();
        Assert.Equal((1, 4), (Get("Momo"), Get("ultimo")));
        var log = new StringWriter();
        var stdout = Console.Out;
        // Console output is redirected only around LogDatos and restored before the assertion.
        Console.SetOut(log);
        GameController.LogDatos();
        Console.SetOut(stdout);
        Assert.Equal("Dificultad ---1 ---1 ---0", log.ToString().Trim());
    }
}
