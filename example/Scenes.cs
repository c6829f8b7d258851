// The host's scenes: what each scene file of the game would hold, built when the scene loads.
// Objects are made inactive under a root, their fields set as a scene file would, then the root
// is activated so that Awake runs in the order the components were added. Art is a blank
// placeholder: sprites are named objects and colours plain greys.
using System;
using System.Collections.Generic;
using System.Linq;
using DragonBones;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each Build method, run on sceneLoaded, sets the fields of its own scene. Fields of other scenes
/// are not cleared and keep referring to objects the load destroyed, which test false.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// A name's position here is its build index, so LoadScene(0) loads "MainMenu"; Build
    /// dispatches on these names.
    /// </summary>
    public static readonly string[] BuildOrder = { "MainMenu", "juego", "Premios", "PremiosNicole", "PremiosShima", "PremiosAnkha", "PremiosMomo", "Creditos", "thanks" };
    /// <summary>
    /// This order fixes the character number used by the commands and by every per-character array
    /// built below.
    /// </summary>
    public static readonly string[] Characters = { "Nicole", "Shima", "Ankha", "Momo" };
    /// <summary>
    /// A name's position here is taken as its theme's number, as List.bt[(int)Tema.clasico] relies
    /// on.
    /// </summary>
    static readonly string[] Themes = Enum.GetNames(typeof(Tema));
    /// <summary>
    /// Tiles go on this layer, and the masks 1 &lt;&lt; 8 = 256 set below select only them in
    /// Physics2D.
    /// </summary>
    public const int GroundLayer = 8;

    // What the host and the tests drive in the current scene.
    public static MainMenu Menu;
    public static boton[] Botons;
    public static intro Intro;
    public static intro1 Intro1;
    public static premio4 Popup;
    public static Change Navigation;
    public static Entity Cat;
    public static tema Theme;
    public static GameController Game;
    public static listeme List;
    public static act Back;
    public static Dictionary<(int col, int row), Ground> Tiles;
    public static premios Gallery;
    public static Aleatore Reward;
    public static ActiveTistSong Song;
    public static cambio Ending;

    /// <summary>
    /// Clearing first, and removing before adding, keeps a repeated call from duplicating the build
    /// list or the handler.
    /// </summary>
    public static void Register()
    {
        SceneManager.scenesInBuild.Clear();
        SceneManager.scenesInBuild.AddRange(BuildOrder);
        SceneManager.sceneLoaded -= Build;
        SceneManager.sceneLoaded += Build;
    }

    /// <summary>
    /// "Premios" is matched exactly before the StartsWith test, so the gallery is not built as a
    /// reward scene, while "PremiosNicole" and the like are. "Creditos" and "thanks" go to
    /// BuildEnding.
    /// </summary>
    static void Build(Scene scene)
    {
        var root = new GameObject(scene.name);
        root.SetActive(false);
        if (scene.name == "MainMenu") BuildMenu(root);
        else if (scene.name == "juego") BuildBoard(root);
        else if (scene.name == "Premios") BuildGallery(root);
        else if (scene.name.StartsWith("Premios")) BuildReward(root);
        else BuildEnding(root, scene.name);
        root.SetActive(true);
    }

    static void BuildMenu(GameObject root)
    {
        var script = Make("MainMenu Script", root);
        var navigation = Make("navigation", root);
        Navigation = Add<Change>(navigation);
        Add<Resolution>(Make("window", root));
        var splash = Make("splash", root);
        // The timer sits on the same object as Change and gets the splash object and a tiempo of
        // 1.
        var timer = Add<DesativeandActive>(navigation);
        timer.uno = splash;
        timer.tiempo = 1;
        var salva = new List<GameObject>();
        Botons = Characters.Select(name =>
        {
            // Each button gets a single direct child, the options holder, which is why
            // Program.Option takes the last child.
            var button = Make(name + " button", root);
            Add<UnityArmatureComponent>(button);
            var b = Add<boton>(button);
            b.Nombre = name;
            b.dim1 = new Vector2(200, 80);
            b.dim2 = new Vector2(160, 70);
            b.dim3 = new Vector2(120, 60);
            b.pos2A = new Vector2(-90, 0);
            b.pos2B = new Vector2(90, 0);
            b.pos3A = new Vector2(-130, 0);
            b.pos3B = new Vector2(0, 0);
            b.pos3C = new Vector2(130, 0);
            var options = Make(name + " options", button);
            foreach (var option in new[] { "play", "prizes", "challenge" })
            {
                // Built with new GameObject rather than Make, because the RectTransform must
                // replace the plain Transform before parenting. Added afterwards, the replacement
                // would have no parent and the old transform would stay among the holder's
                // children.
                var sub = new GameObject(name + " " + option);
                sub.AddComponent<RectTransform>();
                sub.transform.parent = options.transform;
                var hover = Add<ResetAnimation>(sub);
                hover.animacionn = Add<UnityArmatureComponent>(sub);
                hover.OnMouse = "hover";
                hover.ExitMouse = "normal";
            }
            // botsalva holds each button's third option, "challenge", in Characters order.
            salva.Add(options.transform.GetChild(2).gameObject);
            return b;
        }).ToArray();
        // Added after the boton components, so on activation its Awake runs after theirs.
        Menu = Add<MainMenu>(script);
        Menu.bot = Botons.ToList();
        Menu.botsalva = salva;
        Menu.botongracias = Make("thanks button", root);
        Add<Progress>(script);
        Intro = Add<intro>(Make("intro", root));
        Intro.anim = Add<UnityArmatureComponent>(Intro.gameObject);
        Intro1 = Add<intro1>(Make("background", root));
        Intro1.anim = Add<UnityArmatureComponent>(Intro1.gameObject);
        var popup = Make("prize popup", root);
        Popup = Add<premio4>(popup);
        Popup.anim = Add<UnityArmatureComponent>(popup);
    }

    /// <summary>The hex board: tiles 1 apart, even rows shifted half a unit, rows sqrt(3)/2 apart.</summary>
    public static Vector3 TilePosition(int col, int row) =>
        new Vector3(col - 5 + (row % 2 == 0 ? 0.5f : 0), (5 - row) * (float)Math.Sqrt(3) / 2, 0);

    static void BuildBoard(GameObject root)
    {
        var board = Make("board", root);
        Tiles = new Dictionary<(int, int), Ground>();
        // A 13 by 13 grid: the ring at -1 and 11 holds exit tiles, the ring at 0 and 10 border
        // tiles, (5,5) the centre and the rest ground, 169 tiles in all.
        for (int row = -1; row <= 11; row++)
            for (int col = -1; col <= 11; col++)
            {
                bool exit = row < 0 || row > 10 || col < 0 || col > 10;
                bool border = !exit && (row == 0 || row == 10 || col == 0 || col == 10);
                bool centre = row == 5 && col == 5;
                var tile = Make(exit ? "exit" : border ? "border" : centre ? "centre" : "ground", board);
                tile.tag = exit ? "Finish Grounds" : border ? "Final Grounds" : centre ? "Initial Ground" : "Untagged";
                tile.layer = GroundLayer;
                // Example: (5,5), an odd row, gives (0, 0); (0,0), an even row, gives (-4.5,
                // 4.33). Neighbours within a row are 1 apart, and across rows √(0.5² + 0.866²) = 1
                // apart as well.
                tile.transform.position = TilePosition(col, row);
                var ground = Tiles[(col, row)] = Add<Ground>(tile);
                ground.groundLayer = 1 << GroundLayer;
                ground.radius = 1;
                // Only the centre tile starts marked, the tile the cat is placed on below.
                ground.inEntity = centre;
                Add<SpriteRenderer>(tile);
                Add<Animator>(tile);
                // 0.45 + 0.45 < 1, so no two tiles' circles overlap and a point hits at most one.
                // A CircleCastAll of radius 1 from a tile centre reaches d ≤ 1.45: the tile and
                // its six neighbours at 1, not the next ring at √3 ≈ 1.73.
                Add<CircleCollider2D>(tile).radius = 0.45f;
            }

        var cat = Make("cat", root);
        cat.transform.position = TilePosition(5, 5);
        var normal = Add<UnityArmatureComponent>(Make("cat normal", cat));
        // The second armature starts hidden; the cat's armature field gets the first.
        var bikini = Add<UnityArmatureComponent>(Make("cat bikini", cat, false));
        Cat = Add<Entity>(cat);
        Cat.armature = normal;
        Cat.radius = 1;
        Cat.groundLayer = 1 << GroundLayer;
        Cat.speed = 4;
        Cat.timeToResetAnim = 0.3f;
        // Every tile, the exit ring included.
        Cat.allGrounds = Tiles.Values.ToList();

        // The window and both game-over objects start hidden; the two ending objects sit under the
        // window.
        var window = Make("ventanita", root, false);
        var ending = Make("ending", window);
        var endingPool = Make("ending pool", window, false);
        var gameOver = Make("game over", root, false);
        var gameOverPool = Make("game over pool", root, false);
        Cat.activarUno = new[] { gameOver };
        Cat.activarDos = new[] { window };

        Theme = Add<tema>(Make("tema", root));
        Theme.anim = normal;
        Theme.gmnormal = normal.gameObject;
        Theme.gmbikini = bikini.gameObject;
        Theme.ent = Cat;
        Theme.animfin = Star(ending);
        Theme.animfin2 = Star(endingPool);
        Theme.animGameover = Star(gameOver);
        Theme.animGameover2 = Star(gameOverPool);
        Theme.fondo = Art("background");
        Theme.sprBG = Add<SpriteRenderer>(Make("background", root));
        Theme.backmenu = Art("back");
        Theme.imgbkmn = Add<Image>(Make("back button", root));
        Theme.imgbkmn2 = Add<Image>(Make("back button", window));
        Theme.resetmenu = Art("again");
        Theme.imgrst = Add<Image>(Make("again button", window));
        // Seven greys, from 0 to 0.6.
        Theme.colores = Enumerable.Range(0, 7).Select(i => new Color(i / 10f, i / 10f, i / 10f)).ToArray();
        Theme.sprground = Art("tile");
        Theme.sprbttema = Art("list");
        Theme.imglisttema = Add<Image>(Make("list button", root));
        Theme.endnormal = ending;
        Theme.endbikini = endingPool;
        Theme.objetopiscina = Make("pool prize", window, false);

        Game = Add<GameController>(Make("GameController", root));
        Game.groundDetection = 1 << GroundLayer;
        Game.lifeDisplay = Add<Text>(Make("tiles blocked at the start", root));
        Game.ventanita = window;
        Game.objetoreto = Make("challenge", root, false);

        var lteme = Make("Lteme", root);
        Add<Animator>(lteme);
        List = Add<listeme>(lteme);
        List.it = Enumerable.Range(1, 5).Select(i => Make("slot " + i, lteme).transform).ToArray();
        List.bt = Themes.Select(name => Add<Button>(Make(name + " theme", lteme))).ToArray();
        // All theme buttons start not interactable, and only clasico is enabled next.
        foreach (var b in List.bt) b.interactable = false;
        List.bt[(int)Tema.clasico].interactable = true; // listeme.CargarProgreso never enables clasico
        List.imgbt = List.bt.Select(b => Add<Image>(b.gameObject)).ToArray();
        // Each button's sprite is named after its theme, so the printed state shows which theme it
        // stands for.
        for (int i = 0; i < Themes.Length; i++) List.imgbt[i].sprite = Named(Themes[i] + " theme");
        List.img = Add<Image>(Make("chosen theme", lteme));
        Back = Add<act>(Make("way back", root));
    }

    static void BuildGallery(GameObject root)
    {
        // Every per-character array here follows Characters order, so gallery number N in the
        // commands means Characters[N].
        Navigation = Add<Change>(Make("navigation", root));
        Gallery = Add<premios>(Make("gallery", root));
        Gallery.intros = Make("intros", root);
        Gallery.animintro = Add<UnityArmatureComponent>(Make("intro", Gallery.intros));
        Gallery.lospremios = Make("prizes", root);
        Gallery.gampremios = Characters.Select(c => Make(c + " prize", Gallery.lospremios)).ToArray();
        Gallery.gambikini = Make("pool prize", root);
        Gallery.animbikini = Add<UnityArmatureComponent>(Gallery.gambikini);
        Gallery.premiosfinal = Make("final prize", root);
        Gallery.animfinal = Add<UnityArmatureComponent>(Gallery.premiosfinal);
        Gallery.botonnormal = Characters.Select(c => Make(c + " button", root)).ToArray();
        Gallery.botintro = Characters.Select(c => Make(c + " intro button", root)).ToArray();
        Gallery.imgbot = Gallery.botonnormal.Select(b => Add<Image>(b)).ToArray();
        Gallery.sprnor = Characters.Select(c => Named(c + " button")).ToArray();
        Gallery.sprvik = Characters.Select(c => Named(c + " button chosen")).ToArray();
        Gallery.botfinal = Make("final button", root);
    }

    static void BuildReward(GameObject root)
    {
        Navigation = Add<Change>(Make("navigation", root));
        Add<botonespremio>(Make("awards", root));
        // The default scene's award command finds these by the name "<character>1".
        foreach (var c in Characters) Make(c + "1", root);
        var reward = Make("reward", root);
        Reward = Add<Aleatore>(reward);
        Reward.objectPool = Enumerable.Range(1, 5).Select(i => Make("pool object " + i, reward)).ToArray();
        // The NEW titles start hidden.
        Reward.titulos = Characters.Select(c => Make(c + " NEW title", root, false)).ToArray();
        // Slots 0 Shima, 1 Ankha, 2 Nicole, 3 Momo; the last two find their own armature.
        Reward.anim = new[] { "Shima", "Ankha", "Nicole", "Momo" }.Select((c, i) =>
        {
            var go = Make(c + " intro", root);
            var armature = Add<UnityArmatureComponent>(go);
            var star = Add<StarAnimation1>(go);
            if (i < 2) star.animacionn = armature;
            star.OnMouse = c + "Intro1";
            return star;
        }).ToArray();
    }

    static void BuildEnding(GameObject root, string scene)
    {
        Navigation = Add<Change>(Make("navigation", root));
        // The credits scene holds only the cat with its audio source; the return skips the window
        // and the ending image.
        if (scene == "Creditos")
        {
            var cat = Make("credits cat", root);
            Song = Add<ActiveTistSong>(cat);
            Song.Audio = Add<AudioSource>(cat);
            Song.TimeSongTist = 0.5f;
            return;
        }
        // Only the "thanks" scene reaches here.
        Add<SetHalfResolution>(Make("window", root));
        var image = Make("ending image", root);
        Ending = Add<cambio>(image);
        Ending.imgfinal = Add<Image>(image);
        Ending.animacionn = Add<UnityArmatureComponent>(image);
        Ending.OnMouse = "final";
        Ending.DesMouse = "final alt";
        (Ending.finaluno, Ending.finaldos, Ending.finaltres) = (Named("ending 1"), Named("ending 2"), Named("ending 3"));
    }

    /// <summary>
    /// Parenting comes before SetActive, so a child made with active false stays hidden whatever
    /// its parent's state, and one made active follows its parent.
    /// </summary>
    static GameObject Make(string name, GameObject parent, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    /// <summary>Adds a component with the empty lists and arrays that a scene file holds.</summary>
    static T Add<T>(GameObject go) where T : Component, new()
    {
        var c = go.AddComponent<T>();
        foreach (var f in typeof(T).GetFields())
            if (f.GetValue(c) == null && (f.FieldType.IsArray || f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)))
                f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
        return c;
    }

    /// <summary>
    /// Gives the star component its own armature on the same object.
    /// </summary>
    static StarAnimation Star(GameObject go)
    {
        var star = Add<StarAnimation>(go);
        star.animacionn = Add<UnityArmatureComponent>(go);
        return star;
    }

    /// <summary>A blank placeholder sprite.</summary>
    static Sprite Named(string name) => new Sprite { name = name };

    /// <summary>Placeholder sprites, one a theme.</summary>
    static Sprite[] Art(string name) => Themes.Select(theme => Named(name + " " + theme)).ToArray();
}
