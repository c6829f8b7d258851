/*
 * Drives the "juego" board scene through the GameTest helpers and checks its rules: how many tiles
 * start blocked at each difficulty, when a click is accepted and blocks a tile, and how the cat
 * picks and faces its next step. It also checks the win and lose endings and the progress they
 * write to PlayerPrefs, the theme switches and theme list, and the GameController difficulty
 * counters. Most tests set tema fields and saved keys before Load, because the scene reads them as
 * it starts. They then click tiles or call scene members directly, and advance frames with Run or
 * Settle before asserting.
 */
using System.Collections.Generic;
using System.Linq;
using DragonBones;
using UnityEngine;
using Xunit;
using static Scenes;

public class BoardTests : GameTest
{
    /// <summary>
    /// Reads the tint a theme gave a tile's sprite, so tests can compare it with entries of
    /// Theme.colores.
    /// </summary>
    static Color Colour(Ground tile) => tile.GetComponent<SpriteRenderer>().color;

    [Fact]
    public void BoardAppliesCharacterThemeAndDifficulty()
    {
        // Both tema fields are set before Load because the board takes its character and theme
        // from them as it starts.
        tema.T = tema.T2 = Tema.Shima;
        tema.dificultad = 1;
        Load("juego");
        Assert.Equal(("Shima", "ShimaIntro", "S1"), (Cat.characterName, Theme.animGameover.OnMouse, Theme.animfin2.OnMouse));
        Assert.Equal(new[] { "background Shima", "back Shima", "again Shima", "list Shima" },
            new[] { Theme.sprBG.sprite, Theme.imgbkmn2.sprite, Theme.imgrst.sprite, Theme.imglisttema.sprite }.Select(s => s.name));
        // The farthest free tile shows the plain look: tint colores[1], the Shima tile sprite,
        // animator state "ficha" and a y scale of 0.9.
        var free = FarFreeTile();
        Assert.Equal((Theme.colores[1], "tile Shima", "ficha", 0.9f),
            (Colour(free), free.GetComponent<SpriteRenderer>().sprite.name, State(free), free.transform.localScale.y));
        Assert.True(Theme.gmnormal.activeSelf);
        Assert.False(Theme.gmbikini.activeSelf);
        var blocked = Tiles.Values.Where(t => t.blocked).ToList();
        // Difficulty 1 allows 7 to 9 blocked tiles, the same range that
        // PreBlockedTilesFollowTheDifficulty checks; lifeDisplay shows Game.number as text.
        Assert.InRange(Game.number, 7, 9);
        Assert.InRange(blocked.Count, 1, Game.number);
        Assert.All(blocked, t => Assert.Equal(("ground", "ficha2"), (t.name, State(t))));
        Assert.Equal(Game.number.ToString(), Game.lifeDisplay.text);
        Assert.NotEmpty(Cat.bestWayList0);
    }

    [Fact]
    public void PreBlockedTilesFollowTheDifficulty()
    {
        // Each tuple is a difficulty and the least and most tiles it may block, so level 2 must
        // give 4 or 5. All eight loads per level follow the single seeding in the constructor, so
        // they can give different layouts. Game.number must match the tiles actually blocked.
        foreach (var (level, least, most) in new[] { (0, 11, 13), (1, 7, 9), (2, 4, 5), (3, 1, 3) })
            for (int i = 0; i < 8; i++)
            {
                tema.dificultad = level;
                Load("juego");
                Assert.InRange(Game.number, least, most);
                Assert.Equal(Game.number, Tiles.Values.Count(t => t.blocked));
            }
    }

    [Fact]
    public void ClickBlocksATileAndTheCatStepsFacingItsWay()
    {
        // 1.1 seconds is 22 frames, past the start-up wait that ClicksAreRefusedUntilAllowed shows
        // must end before clicks are taken.
        Load("juego", 1.1f);
        var start = Cat.transform.position;
        var tile = FarFreeTile();
        Click(tile);
        Assert.Equal((true, "ficha2"), (tile.blocked, State(tile)));
        var next = Cat.wayAvailablePoint;
        // A step covers one unit, the distance to a neighbour. Only three side animations occur
        // because mirrored directions reuse them with a flipped x scale, as
        // CatFacesEachOfTheSixNeighbours shows.
        Assert.Equal(1, Vector3.Distance(next.position, start), 3);
        Assert.Matches("^Nicole(LadoDerecha|AbajoIzquierda|ArribaIzquierda)$", Cat.armature.animation.lastAnimationName);
        // One second of frames finishes the step: the cat stands on the chosen tile, that tile
        // marks it with inEntity, and the idle animation plays.
        Run(1);
        Assert.Equal(0, Vector3.Distance(next.position, Cat.transform.position), 3);
        Assert.True(next.GetComponent<Ground>().inEntity);
        Assert.Equal("NicoleStanding", Cat.armature.animation.lastAnimationName);
    }

    [Fact]
    public void CatWalksOutAndTheLoseObjectsShowTwoSecondsLater()
    {
        Load("juego", 1.1f);
        // Runs at most 40 clicks, each followed by Settle so the cat finishes its step before the
        // next block. The loop stops early once gameOver is set. Blocking the farthest tile each
        // time is expected to leave the cat a way out, ending on a Finish Grounds tile.
        for (int i = 0; i < 40 && !Cat.gameOver; i++)
        {
            Click(FarFreeTile());
            Settle();
        }
        Assert.Equal("Fuera", Cat.armature.animation.lastAnimationName);
        Assert.Contains(Tiles.Values, t => t.tag == "Finish Grounds" && t.inEntity);
        var lose = Cat.activarUno[0];
        // The lose object must still be hidden after 1.9 seconds (38 frames) and shown three
        // frames later at 2.05 seconds, which pins the delay near two seconds; the win window
        // stays hidden.
        Run(1.9f);
        Assert.False(lose.activeSelf);
        Run(0.15f);
        Assert.True(lose.activeSelf);
        Assert.False(Game.ventanita.activeSelf);
    }

    [Fact]
    public void TrappedCatShowsTheWinAndSavesProgress()
    {
        Load("juego", 1.1f);
        // With every neighbour blocked, the click catches the cat at once. From an empty save, the
        // win writes 1 to the Nicole, NicoleNEW, ultimo and Normal keys.
        Trap();
        Assert.True(Game.ventanita.activeSelf);
        Assert.False(Theme.endbikini.activeSelf);
        Assert.Equal((1, 1, 1, 1), (Get("Nicole"), Get("NicoleNEW"), Get("ultimo"), Get("Normal")));
    }

    [Fact]
    public void PoolWinPlaysThePoolEndingAndRaisesProgress()
    {
        // Nicole at 1 and NicoleNEW at 2 make the pool win a repeat clear: Nicole rises to 2,
        // NicoleNEW drops to 1 and NicoleNEW2 is set, as in
        // SaveRulesForFirstRepeatedAndPoolClears.
        Save(("Nicole", 1), ("NicoleNEW", 2));
        tema.T2 = Tema.pool;
        Load("juego", 1.1f);
        Trap();
        // One more frame lets the pool ending replace the normal one before the end objects are
        // read.
        Run(0.05f);
        Assert.Equal((false, true, true), (Theme.endnormal.activeSelf, Theme.endbikini.activeSelf, Theme.objetopiscina.activeSelf));
        Assert.Equal("N1", Playing(Theme.gmbikini.transform));
        Assert.Equal((2, 1, 1), (Get("Nicole"), Get("NicoleNEW"), Get("NicoleNEW2")));
    }

    [Fact]
    public void AgainRaisesDifficultyAndReloadsWhileOtherButtonsLeave()
    {
        // Nicole saved as 1 lets the raise apply;
        // DifficultyStartsByUnlocksRaisesOnlyForUnlockedAndWraps shows the level stays put for a
        // character that has not been cleared.
        Save(("Nicole", 1));
        tema.dificultad = 3;
        Load("juego");
        var old = Cat;
        Cat.ReloadScene();
        // Difficulty 3 wraps to 0 and juego loads again. The old Cat compares false because Unity
        // treats a destroyed component as null, and a new one takes its place.
        Assert.Equal((0, "juego"), (tema.dificultad, Active()));
        Assert.False(old);
        Assert.True(Cat);
        Cat.ChangeScene(2);
        Assert.Equal("Premios", Active());
        Load("juego");
        Back.Activarputa();
        Assert.Equal("MainMenu", Active());
    }

    [Fact]
    public void ThemeChangesRestyleTheBoard()
    {
        Load("juego");
        var blocked = Tiles.Values.First(t => t.blocked);
        var free = FarFreeTile();
        // Index 4 gives the classic tile state with tint colores[6] for blocked and colores[4] for
        // free tiles. Index 5 switches to pool, moves the cat onto the bikini armature and scales
        // tiles to 0.47 in x.
        Theme.Cambiar(4);
        Assert.Equal(("clasico", "clasico", Theme.colores[6], Theme.colores[4]), (State(free), State(blocked), Colour(blocked), Colour(free)));
        Theme.Cambiar(5);
        Assert.Equal(("salvavidas1", "salvavidas2", 0.47f), (State(free), State(blocked), free.transform.localScale.x));
        Assert.True(Theme.gmbikini.activeSelf);
        Assert.Same(Theme.gmbikini.GetComponent<UnityArmatureComponent>(), Cat.armature);
        // A second Cambiar(5) keeps pool and the NicoleBikini character, so repeating the call is
        // harmless.
        Theme.Cambiar(5);
        Assert.Equal((Tema.pool, "NicoleBikini"), (tema.T2, Cat.characterName));
        Theme.Cambiar(1);
        // The background keeps the Shima sprite through Cambiar(1) and Cambiar2(3); only
        // CambiarPool(2) replaces it.
        Assert.Equal(("Nicole", "background Shima", "ficha", "ficha2"), (Cat.characterName, Theme.sprBG.sprite.name, State(free), State(blocked)));
        Theme.Cambiar2(3);
        Assert.Equal((Tema.Momo, "background Shima"), (tema.T2, Theme.sprBG.sprite.name));
        Theme.CambiarPool(2);
        Assert.Equal("background Anka", Theme.sprBG.sprite.name);
    }

    [Fact]
    public void ThemeListEnablesByProgressAndOpensAndCloses()
    {
        Save(("Shima", 1));
        Load("juego");
        // With only Shima saved at 1, buttons 0, 1 and 4 are interactable, button 0 is also
        // hidden, and buttons 1 to 5 sit under List.it.
        Assert.Equal(new[] { true, true, false, false, true, false }, List.bt.Select(b => b.interactable));
        Assert.False(List.bt[0].gameObject.activeSelf);
        Assert.Equal(List.it, List.bt.Skip(1).Select(b => b.transform.parent));
        Assert.Equal("Nicole theme", List.img.sprite.name);
        // Click toggles the list between the menuabierto and menucerrado animator states.
        // Cerrar(3) closes it, records 3 as the selection and shows the Momo image.
        List.Click();
        Assert.Equal("menuabierto", State(List));
        List.Click();
        Assert.Equal("menucerrado", State(List));
        List.Click();
        List.Cerrar(3);
        Assert.Equal((3, false, "Momo theme", "menucerrado"), (List.select, List.abierto, List.img.sprite.name, State(List)));
    }

    [Fact]
    public void BonusThemeNeedsAllFourAndTheCurrentPastOne()
    {
        // Clearing all four characters still leaves button 5 off while Nicole, saved at 1, is
        // current. Making Shima current, saved at 2, turns it on.
        Save(("Nicole", 1), ("Shima", 2), ("Ankha", 1), ("Momo", 1));
        Load("juego");
        Assert.Equal((false, false), (List.bt[5].interactable, List.imgbt[5].enabled));
        tema.T = tema.T2 = Tema.Shima;
        Load("juego");
        Assert.Equal((true, true), (List.bt[5].interactable, List.imgbt[5].enabled));
    }

    [Fact]
    public void PoolChallengeStartsEmptyOnlyBeforeItIsCleared()
    {
        // Nicole at 1 leaves the pool challenge open: the board starts with no blocked tiles,
        // hides the theme list and shows objetoreto. Once Nicole is at 2, RetoPool is false,
        // difficulty 0 gives its normal 11 to 13 blocked tiles, and the list selects 5.
        Save(("Nicole", 1));
        tema.T2 = Tema.pool;
        Load("juego");
        Assert.Equal(0, Game.number);
        Assert.DoesNotContain(Tiles.Values, t => t.blocked);
        Assert.Equal((false, true), (List.gameObject.activeSelf, Game.objetoreto.activeSelf));
        Assert.Equal(("game over pool", "salvavidas1"), (Cat.activarUno[0].name, State(FarFreeTile())));
        Save(("Nicole", 2));
        Load("juego");
        Assert.False(Game.RetoPool());
        Assert.InRange(Game.number, 11, 13);
        Assert.Equal((true, 5), (List.gameObject.activeSelf, List.select));
    }

    [Fact]
    public void DifficultyStartsByUnlocksRaisesOnlyForUnlockedAndWraps()
    {
        // Nicole, Ankha and Momo are cleared but Shima is not. Shima starts at difficulty 2 and a
        // raise leaves it there, while Momo starts at 0.
        Save(("Nicole", 1), ("Ankha", 1), ("Momo", 1));
        tema.T = Tema.Shima;
        GameController.IniciarDificultad();
        Assert.Equal(2, tema.dificultad);
        GameController.AumentarDificultad();
        Assert.Equal(2, tema.dificultad);
        tema.T = Tema.Momo;
        GameController.IniciarDificultad();
        Assert.Equal(0, tema.dificultad);
        // The sequence is lazy and Assert.Equal reads it once, so each raise runs as it is read:
        // 1, 2, 3, then a wrap to 0.
        var levels = Enumerable.Range(0, 4).Select(_ => { GameController.AumentarDificultad(); return tema.dificultad; });
        Assert.Equal(new[] { 1, 2, 3, 0 }, levels);
    }

    [Fact]
    public void DifficultySlotsFillInOrderAndTheHardOneOnlyForMomo()
    {
        // Starting from an empty save, these calls give Normal 2, Mediano 3 and Dificil 0; only
        // the later call with 3 writes Dificil.
        GameController.ActualizarDificultad(1);
        GameController.ActualizarDificultad(2);
        GameController.ActualizarDificultad(2);
        Assert.Equal((2, 3, 0), (Get("Normal"), Get("Mediano"), Get("Dificil")));
        GameController.ActualizarDificultad(3);
        Assert.Equal(4, Get("Dificil"));
    }

    [Fact]
    public void SaveRulesForFirstRepeatedAndPoolClears()
    {
        // A first Momo save sets Momo, MomoNEW and premio4gatas to 1 and ultimo to 4. With MomoNEW
        // at 2, a repeat changes only MomoNEW and leaves ultimo at 0.
        tema.T = tema.T2 = Tema.Momo;
        tema.GuargarProgreso();
        Assert.Equal((1, 1, 1, 4), (Get("Momo"), Get("MomoNEW"), Get("premio4gatas"), Get("ultimo")));
        Save(("MomoNEW", 2), ("ultimo", 0));
        tema.GuargarProgreso();
        Assert.Equal((1, 2, 0), (Get("Momo"), Get("MomoNEW"), Get("ultimo")));
        // A pool save raises Momo to 2, resets MomoNEW to 1 and sets MomoNEW2. A later one with
        // MomoNEW at 2 changes neither key, and Shima gets nothing while T2 is pool.
        tema.T2 = Tema.pool;
        tema.GuargarProgreso();
        Assert.Equal((2, 1, 1), (Get("Momo"), Get("MomoNEW"), Get("MomoNEW2")));
        Save(("MomoNEW", 2));
        tema.GuargarProgreso();
        Assert.Equal((2, 2), (Get("Momo"), Get("MomoNEW")));
        tema.T = Tema.Shima;
        tema.GuargarProgreso();
        Assert.Equal((0, 2), (Get("Shima"), Get("ultimo")));
    }

    [Fact]
    public void NextStepPrefersABorderTileOverTheStoredPath()
    {
        Load("juego", 1.1f);
        var (spot, inner) = (Tiles[(1, 5)], Tiles[(2, 5)]);
        // The cat is moved from (5,5) to (1,5) with (2,5) as the stored next step. The move must
        // still go to a Final Grounds tile, so a reachable border tile wins over selectedBestWay.
        Tiles[(5, 5)].inEntity = spot.blocked = inner.blocked = false;
        spot.inEntity = true;
        Cat.transform.position = spot.transform.position;
        Cat.selectedBestWay = new List<Transform> { inner.transform };
        Cat.numberOfWay = 0;
        Click(FarFreeTile());
        Assert.Equal("Final Grounds", Cat.wayAvailablePoint.tag);
    }

    [Fact]
    public void PathsHeadAwayFromTheCat()
    {
        Load("juego", 1.1f);
        // With every tile free and the cat at (2,5), the click must fill all six stored paths, and
        // in each the second tile lies farther from the cat than the first.
        foreach (var t in Tiles.Values) t.blocked = false;
        Tiles[(5, 5)].inEntity = false;
        var spot = Tiles[(2, 5)];
        spot.inEntity = true;
        Cat.transform.position = spot.transform.position;
        Cat.selectedBestWay.Clear();
        Click(FarFreeTile());
        var paths = new[] { Cat.bestWayList0, Cat.bestWayList1, Cat.bestWayList2, Cat.bestWayList3, Cat.bestWayList4, Cat.bestWayList5 };
        Assert.Equal(6, paths.Count(p => p.Count > 0));
        Assert.All(paths, p =>
            Assert.True(Vector3.Distance(p[1].position, spot.transform.position) > Vector3.Distance(p[0].position, spot.transform.position)));
    }

    [Fact]
    public void ShutInCatWandersToUntouchedThenAnyFreeTileShaking()
    {
        Load("juego", 1.1f);
        var centre = Cat.transform.position;
        foreach (var t in Tiles.Values)
        {
            float d = Vector3.Distance(t.transform.position, centre);
            // On this unit-spaced grid the second ring lies at about 1.73 and 2 units, both inside
            // 1.5 to 2.1, so this blocks exactly that ring.
            t.blocked = d > 1.5f && d < 2.1f;
        }
        var ring = Tiles.Values.First(t => t.blocked);
        // One ring tile is freed so the click on it closes the ring again and leaves the cat
        // confined.
        ring.blocked = false;
        var around = Neighbours(Cat);
        // Every neighbour but the first, and the start tile, is marked touched, so around[0] is
        // the only untouched choice.
        foreach (var t in around.Skip(1)) t.touched = true;
        Tiles[(5, 5)].touched = true;
        Click(ring);
        Assert.True(Cat.confinement);
        Assert.Same(around[0].transform, Cat.wayAvailablePoint);
        // After the step, the confined cat plays the shake animation.
        Settle();
        Assert.Equal("NicoleShake", Cat.armature.animation.lastAnimationName);
        // Once every neighbour is touched, the next step may be any neighbour that is free and
        // unoccupied.
        foreach (var t in Neighbours(Cat)) t.touched = true;
        Click(FarFreeTile());
        Assert.Contains(Cat.wayAvailablePoint, Neighbours(Cat).Where(t => !t.blocked && !t.inEntity).Select(t => t.transform));
    }

    [Fact]
    public void CatFacesEachOfTheSixNeighbours()
    {
        Load("juego");
        // Keys are the six neighbours of (5,5), where the cat starts. Pairs share one animation
        // and differ only by the sign of the armature x scale, ±0.47.
        var facing = new Dictionary<(int, int), (string, float)>
        {
            [(4, 5)] = ("LadoDerecha", -1), [(6, 5)] = ("LadoDerecha", 1),
            [(4, 6)] = ("AbajoIzquierda", 1), [(5, 6)] = ("AbajoIzquierda", -1),
            [(4, 4)] = ("ArribaIzquierda", 1), [(5, 4)] = ("ArribaIzquierda", -1),
        };
        foreach (var (tile, (animation, side)) in facing)
        {
            Cat.wayAvailablePoint = Tiles[tile].transform;
            Cat.DetermineAngle();
            Assert.Equal(("Nicole" + animation, side * 0.47f), (Cat.armature.animation.lastAnimationName, Cat.armature.transform.localScale.x));
        }
    }

    [Fact]
    public void ClicksAreRefusedUntilAllowed()
    {
        Load("juego");
        var tile = FarFreeTile();
        // One frame after Load the click is still refused; the second after that makes clicks
        // count.
        Click(tile);
        Assert.False(tile.blocked);
        Run(1);
        // Clicking the cat's own tile or an already blocked tile blocks nothing and starts no
        // move.
        Click(Tiles[(5, 5)]);
        Click(Tiles.Values.First(t => t.blocked));
        Assert.False(Tiles[(5, 5)].blocked);
        Assert.Null(Cat.wayAvailablePoint);
        Click(tile);
        Assert.True(tile.blocked);
        var other = FarFreeTile();
        // While the cat is moving, a click is refused; so is one while ventanita shows or gameOver
        // is set.
        Click(other);
        Assert.False(other.blocked);
        Settle();
        Game.ventanita.SetActive(true);
        Click(other);
        Assert.False(other.blocked);
        Game.ventanita.SetActive(false);
        Cat.gameOver = true;
        Click(other);
        Assert.False(other.blocked);
        Cat.gameOver = false;
        Click(other);
        Assert.True(other.blocked);
    }
}
