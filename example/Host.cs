// The host's part that Unity would play: it builds the objects of each scene as the scene files
// would (textures and sounds are blank placeholders with a size), and runs the frames of the input.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Host
{
    /// <summary>
    /// Names of the story cameras, indexed by the slot Load derives from an ev name: ev11 gives
    /// slot 0 and cam01, ev23 gives (2-1)*4+(3-1) = 6 and cam02, and ev34 gives 11 and cam15.
    /// </summary>
    static readonly string[] EventCameras =
        { "cam01", "cam4", "cam7", "cam13", "cam11", "cam5", "cam02", "cam14", "cam3", "cam9", "cam12", "cam15" };

    /// <summary>
    /// Runs from the scene in args[0] ("race" takes the character and the stage, as the select scene
    /// would set them), following each LoadLevel, until Quit, the end of input or a scene not here.
    /// </summary>
    public static void Run(string[] args, TextReader input)
    {
        // Seed 1 on every run, so the same input replays the same Random draws.
        Engine.Reset(1);
        // The race reads its character and stage from GameMain's statics, so they are set before
        // the scene is built; a race start without both numbers throws on the missing argument.
        if (args[0] == "race")
        {
            GameMain.PlayerNumber = int.Parse(args[1]);
            GameMain.CurrentLevel = int.Parse(args[2]);
        }
        if (!Load(args[0])) return;
        for (var line = input.ReadLine(); line != null; line = input.ReadLine())
        {
            var tokens = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (tokens.Length == 0 || tokens[0].StartsWith("#")) continue;
            // A leading whole number repeats the rest of the line: "30 key:x Fire1" runs 30 frames
            // with the tokens key:x and Fire1, a line with no number runs one, and a count of zero
            // or below runs none.
            if (int.TryParse(tokens[0], out var frames)) tokens = tokens.Skip(1).ToArray();
            else frames = 1;
            for (var i = 0; i < frames; i++)
            {
                // Only the first repeat is flagged, so enter and collide contacts fire once per
                // line while stay and hit fire on every frame of it.
                Engine.Frame(tokens, i == 0);
                // A level asked for during the frame is built at once, and the remaining repeats
                // of the line then run in the new scene; a level Load does not know ends the run.
                if (Engine.Quitting || Engine.LevelToLoad != null && !Load(Engine.LevelToLoad)) return;
            }
        }
    }

    static bool Load(string level)
    {
        // The scene is emptied and announced before the name is checked, so an unknown name still
        // clears it.
        Engine.LoadLevel(level);
        if (level == "tit") Title();
        else if (level == "alb") Album();
        else if (level.Length == 4 && level.StartsWith("ev")) Story((level[2] - '1') * 4 + level[3] - '1');
        else if (level == "race") Race();
        else if (level.StartsWith("end")) Ending();
        else if (level == "final") Final();
        else if (level == "box") Box();
        else if (level == "gui") new GameObject("gui").AddComponent<GUI_test>().itemImage = Picture("item", 100, 40);
        else return false;
        return true;
    }

    static GameObject Place(string name, float x, float y, float z = 0)
    {
        var g = new GameObject(name);
        g.transform.position = new Vector3(x, y, z);
        return g;
    }

    static GUIText Text(string name, float x, float y, string text = "")
    {
        var t = Place(name, x, y).AddComponent<GUIText>();
        t.text = text;
        return t;
    }

    static Texture2D Picture(string name, int width, int height) => new Texture2D { name = name, width = width, height = height };

    static GUITexture Image(string name, int width, int height, float z = 0)
    {
        var t = Place(name, 0.5f, 0.5f, z).AddComponent<GUITexture>();
        // A width of 0 leaves the image without a texture, which the renderer shows as none.
        t.texture = width == 0 ? null : Picture(name, width, height);
        return t;
    }

    /// <summary>
    /// Every clip lasts half a second, which is how long GameMain.PlaySound holds off restarting a
    /// sound.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name, length = 0.5f };

    /// <summary>The scene's music, started on load as play-on-awake does.</summary>
    static void Music(GameObject g, string clip)
    {
        var music = g.AddComponent<AudioSource>();
        music.clip = Clip(clip);
        music.Play();
    }

    static void Title()
    {
        var title = new GameObject("title");
        var menu = title.AddComponent<titCtrl>();
        // GameMain is added before the AudioSource that Music adds, but its Start only runs on the
        // first frame, when the source exists and gets the saved volume.
        title.AddComponent<GameMain>();
        Music(title, "title");
        menu.txtStart = Text("txtStart", 0.5f, 0.4f, "START");
        menu.txtAlbum = Text("txtAlbum", 0.5f, 0.3f, "ALBUM");
        menu.txtQuit = Text("txtQuit", 0.5f, 0.2f, "QUIT");
        menu.cur = Image("cur", 32, 32);
    }

    static void Album()
    {
        var albumObject = new GameObject("album");
        albumObject.AddComponent<GameMain>();
        var album = albumObject.AddComponent<AlbumController>();
        album.txtBack = Text("txtBack", 0.85f, 0.1f, "BACK");
        album.txCur1 = Image("txCur1", 135, 135);
        album.txCur2 = Image("txCur2", 160, 40);
        for (var i = 1; i <= 12; i++)
        {
            Image("ev" + i, 135, 135);
            Image("eb" + i, 135, 135);
        }
    }

    static void Story(int slot)
    {
        new GameObject(EventCameras[slot]).AddComponent<EventController>();
        for (var i = 0; i < 4; i++)
        {
            Image("anm" + i, 96, 64, 5);
            // Layer i sits at depth i, and only layers 1 and 2 get a 600 x 600 texture.
            Image("txLay" + i, i == 1 || i == 2 ? 600 : 0, 600, i);
            Image("i" + i, 600, 600);
        }
        Image("o0", 200, 200);
        Image("o1", 200, 200);
        // Tagged Player so that a lookup by tag finds it; the story music plays from this object.
        var player = new GameObject("player") { tag = "Player" };
        Music(player, "story");
    }

    static void Race()
    {
        var cam = new GameObject("cam");
        // Twenty-two clips, se0 to se21, one per slot of GameMain's soundEnds, so sound numbers 0
        // to 21 are valid.
        cam.AddComponent<GameMain>().Sounds = Enumerable.Range(0, 22).Select(n => Clip("se" + n)).ToArray();
        Music(cam, "race");
        var race = cam.AddComponent<CameraController>();
        race.txtSpeed = Text("txtSpeed", 0, 0);
        race.txtTime = Text("txtTime", 0, 0);
        race.txtLimit = Text("txtLimit", 0, 0);
        race.txtLap = Text("txtLap", 0, 0);
        race.txtMes = Text("txtMes", 0, 0);
        race.txtGpw = Text("txtGpw", 0, 0);
        race.txPw = Image("txPw", 100, 16);
        race.txPw2 = Image("txPw2", 100, 16);
        for (var n = 1; n <= 3; n++)
        {
            // 3n - 6 lines the three ships up at x = -3, 0 and 3.
            var ship = Place("nlship" + n, 3 * n - 6, 0);
            ship.AddComponent<CharacterController>();
            ship.AddComponent<PlayerController>().sndRun = Clip("run" + n);
            ship.AddComponent<AudioSource>();
            Place("shadow" + n, 0, 0).AddComponent<shadowCtrl>();
        }
        new GameObject("snow1").AddComponent<snowCtrl>();
        new GameObject("snow2").AddComponent<snowCtrl>();
        Place("wrp", 0, 0, 50).AddComponent<wrpCtrl>();
        new GameObject("psFireworks").AddComponent<ParticleEmitter>();
        // Each entry is name:tag, or a bare name that is also the tag; entry i sits at z = 20(i +
        // 1), so lap2 (tag lap) is at 40 and jmp at 80.
        string[] tagged = { "lap1:lap", "lap2:lap", "lap3:lap", "jmp", "dash", "dmg", "sdmg", "pwr", "wall", "roof", "warp1:warp" };
        for (var i = 0; i < tagged.Length; i++)
        {
            var nameTag = tagged[i].Split(':');
            var g = Place(nameTag[0], 0, 0, 20 * (i + 1));
            g.tag = nameTag[nameTag.Length - 1];
            g.AddComponent<Collider>();
        }
        // The warp's exit point, with no tag or collider.
        Place("warp1o", 0, 0, 500);
    }

    static void Ending()
    {
        var character = new GameObject("chr");
        character.AddComponent<CharacterController>();
        character.AddComponent<GameMain>();
        var ending = character.AddComponent<endCtrl>();
        ending.txtMes = Text("txtMes", 0.5f, 0.5f);
        for (var i = 1; i <= 5; i++) Image("img" + i, 400, 300);
        new GameObject("bal");
        new GameObject("pnt").AddComponent<end3pnt>();
        for (var n = 1; n <= 3; n++) new GameObject("shadow" + n).AddComponent<endSdwCtrl>();
        new GameObject("camera").AddComponent<endcamCtrl>();
    }

    static void Final()
    {
        new GameObject("final").AddComponent<finalCtrl>();
        Image("img1", 400, 300);
        Image("img2", 400, 300);
        for (var c = 1; c <= 3; c++)
            for (var f = 0; f < 4; f++) Image("anm" + c + f, 96, 64);
        for (var i = 0; i < 4; i++) Image("txLay" + i, 800, 600, i);
    }

    static void Box()
    {
        var box = Place("box", 5, 0);
        box.AddComponent<Collider>();
        box.AddComponent<BoxBehaviour>();
        var sphere = new GameObject("sphere") { tag = "Player" };
        sphere.AddComponent<Rigidbody>();
        sphere.AddComponent<SphereBehaviour>();
    }
}
