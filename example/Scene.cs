/*
 * Builds the whole game scene in the constructor. Every Make root starts inactive and is recorded
 * in roots. Screen takes its own roots back out of that list, so they stay hidden until game code
 * shows them. Along the way, the created components are written into the fields of GameManager,
 * LevelManager and AdsController2. Each HostButton is collected in buttons for Host.Click. Only
 * after everything is wired does the last step activate the remaining roots in creation order, so
 * no component wakes up with a field still unset.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A button as a tk2d button works: pressing it calls its target's method, handing over the
/// button's transform where the method takes one.
/// </summary>
public class HostButton : MonoBehaviour
{
    /// <summary>
    /// Host.Click looks up method by name on this object's runtime type; Scene.Button sets both
    /// fields.
    /// </summary>
    public MonoBehaviour target;
    public string method;
}

/// <summary>
/// Builds the game's scene in code, in place of the engine's scene file, with blank placeholder art.
/// Every level has the same board (see README): 4.5-unit cells, columns at x 0, 4.5, 9, 13.5 and
/// rows at y 0, 4.5, 9, 13.5, the exit on the right of row y 9.
/// </summary>
public class Scene
{
    /// <summary>
    /// Matches the world sizes: four worlds of 50 plus four of 100 make 600, one board each in
    /// game.levels.
    /// </summary>
    public const int LevelCount = 600;

    /// <summary>
    /// Kept in creation order; Host.Click presses the first usable match, so the order decides
    /// between buttons with the same name.
    /// </summary>
    public readonly List<HostButton> buttons = new List<HostButton>();
    public readonly GameManager game;
    public readonly LevelManager levelManager;
    public readonly AdsController2 ads;
    public readonly BaseVG baseVG;
    public readonly GameMiniAds moreGames;
    /// <summary>
    /// Host.Describe recognises these panels and prints each as a single line of level buttons.
    /// </summary>
    public readonly GameObject[] worldPanels = new GameObject[8];
    /// <summary>
    /// Holds the six top-level screens only, which are the ones Host.Show lists when active.
    /// </summary>
    public readonly GameObject[] screens;

    /// <summary>
    /// The roots still to be activated at the end of the constructor.
    /// </summary>
    readonly List<GameObject> roots = new List<GameObject>();

    public Scene()
    {
        // This is the first Make call, so roots[0] is the camera. The MainCamera tag lets
        // Camera.main, used by TouchController, find it.
        Make("Main Camera").tag = "MainCamera";
        roots[0].AddComponent<Camera>();
        roots[0].AddComponent<TouchController>();

        var social = Make("Social");
        social.AddComponent<SocialManager>();
        social.AddComponent<Socials>();

        var adsObject = Make("Ads");
        ads = adsObject.AddComponent<AdsController2>();
        baseVG = adsObject.AddComponent<BaseVG>();
        // Five networks are registered, each on its own child named after its AdsType; AdsApplovin
        // has no client here.
        ads._adsRegister = new[]
        {
            Network<AdsAdmobClient>(AdsType.AdsAdmob, adsObject),
            Network<AdsFANClient>(AdsType.AdsFAN, adsObject),
            Network<AdsAdxClient>(AdsType.AdsAdx, adsObject),
            Network<AdsUnityClient>(AdsType.AdsUnity, adsObject),
            Network<AdsMOGClient>(AdsType.AdsMOG, adsObject),
        };

        var managerObject = Make("GameManager");
        managerObject.AddComponent<AudioSource>();
        game = managerObject.AddComponent<GameManager>();
        var levelManagerObject = Make("LevelManager");
        levelManagerObject.AddComponent<AudioSource>().clip = new AudioClip("level_unlock");
        levelManager = levelManagerObject.AddComponent<LevelManager>();
        levelManager.tk2dLevel = Sprite("LevelSprite", levelManagerObject.transform, "level");

        var music = Make("Music").AddComponent<AudioSource>();
        // The music starts on the menu clip, and because it plays on awake it begins when the
        // Music root is activated.
        music.clip = game.menuBgClip = new AudioClip("menu");
        music.playOnAwake = true;
        game.audioSource = music;
        game.gameSceneClip = new AudioClip("game");
        game.gameCompleteClip = new AudioClip("level_complete");
        game.levelSelectionClip = new AudioClip("level_select");
        // One chained assignment gives the same engine_start clip to game.EngineStart and to the
        // manager's own AudioSource.
        game.EngineStart = managerObject.GetComponent<AudioSource>().clip = new AudioClip("engine_start");
        var sounds = Make("Sounds");
        game.SoundObjects = new[] { Child("ClickSound", sounds.transform), Child("CarSound", sounds.transform) };
        foreach (var item in game.SoundObjects) item.AddComponent<AudioSource>().playOnAwake = true;

        game.blackMask = Make("BlackMask").AddComponent<SpriteRenderer>();
        // Fully transparent black, so the mask hides nothing until its alpha is raised.
        game.blackMask.color = new Color(0, 0, 0, 0);
        game.transitionSprite = Make("Transition").AddComponent<SpriteRenderer>();
        game.transitionSprite.color = new Color(0, 0, 0, 0);
        var collections = Make("Collections");
        game.anim1 = Child("Anim1", collections.transform).AddComponent<tk2dSpriteCollectionData>();
        game.anim2 = Child("Anim2", collections.transform).AddComponent<tk2dSpriteCollectionData>();
        game.gameCompleteParticles = Child("StarParticles", collections.transform);
        game.gameCompleteParticles.AddComponent<ParticleSystem>();

        // Start screen
        var start = Screen("StartScreen");
        // The method names are those of GameManager methods; Host.Click calls them by reflection.
        Button("Start", start, game, "OnStartButtonClick");
        var sound = Button("Sound", start, game, "OnToggleSound");
        game.SoundButton = sound.transform;
        game.soundFxSprite = Sprite("ButtonGraphic", sound.transform, "Music_On");
        Button("RateStart", start, game, "OnRateStartScreen");
        Button("Quit", start, game, "OnQuitGame");
        game.RateStart = Child("RateStartPopup", start.transform, false);
        var more = Child("MoreGames", start.transform);
        // moreGames must be set here, before the MoreGame calls below, because those use it as
        // their buttons' target.
        moreGames = more.AddComponent<GameMiniAds>();
        // The URL points at more-games.json in the program's base directory, read through the file
        // scheme.
        moreGames.url = "file://" + System.IO.Path.Combine(System.AppContext.BaseDirectory, "more-games.json");
        moreGames.itemGame1 = MoreGame("MoreGame1", more, "ClickGame1");
        moreGames.itemGame2 = MoreGame("MoreGame2", more, "ClickGame2");
        game.startScreenRef = start;

        // World list: worlds 1 to 4 hold 50 levels, worlds 5 to 8 hold 100.
        var worlds = Screen("SelectWorldScreen");
        // The index order here is the order of the progress and tints arrays wired into
        // GameManager below.
        string[] worldNames = { "SelectCity1", "SelectCity2", "SelectForest1", "SelectForest2", "SelectPyramid", "SelectArab", "SelectIce", "SelectHalloween" };
        var progress = new tk2dTextMesh[8];
        var tints = new tk2dSprite[8];
        for (int w = 0; w < 8; w++)
        {
            var world = Button(worldNames[w], worlds, game, "OnPlayButtonClick");
            tints[w] = world.AddComponent<tk2dSprite>();
            // Worlds at index 4 to 7 start grey; bt4 to bt7 are these same sprites.
            if (w >= 4) tints[w].color = new Color(0.5f, 0.5f, 0.5f, 1);
            progress[w] = Text("Progress", world.transform, string.Empty);
        }
        game.worldCity1TextMesh = progress[0];
        game.worldCity2TextMesh = progress[1];
        game.worldForest1TextMesh = progress[2];
        game.worldForest2TextMesh = progress[3];
        game.worldPyramidTextMesh = progress[4];
        game.worldArabTextMesh = progress[5];
        game.worldNorthIceTextMesh = progress[6];
        game.worldHalloWeenTextMesh = progress[7];
        game.bt4 = tints[4];
        game.bt5 = tints[5];
        game.bt6 = tints[6];
        game.bt7 = tints[7];
        game.selectWorldScreenRef = worlds;

        // Level list: children 3 to 10 are the world panels.
        var levelList = Screen("SelectLevelScreen");
        Sprite("Background", levelList.transform, null);
        Text("Title", levelList.transform, "Select Level");
        Button("BackWorld", levelList, game, "OnBackWorldButtonClick");
        var levelButtons = new GameObject[8][];
        for (int w = 0; w < 8; w++)
        {
            worldPanels[w] = Child("World" + (w + 1), levelList.transform, false);
            // Each panel gets size + 1 entries. In world 1 these are indices 0 to 50: buttons "1"
            // to "50", then the End entry.
            int size = w < 4 ? 50 : 100;
            levelButtons[w] = new GameObject[size + 1];
            for (int i = 0; i <= size; i++) levelButtons[w][i] = LevelButton(i, size, worldPanels[w]);
        }
        levelManager.Levels = levelButtons[0];
        levelManager.LevelEasys = levelButtons[1];
        levelManager.LevelMediums = levelButtons[2];
        levelManager.LevelHards = levelButtons[3];
        levelManager.LevelPyramid = levelButtons[4];
        levelManager.LevelArab = levelButtons[5];
        levelManager.LevelIce = levelButtons[6];
        levelManager.LevelHalloween = levelButtons[7];
        game.selectLevelScreenRef = levelList;

        // Playing a level
        var play = Screen("GamePlayScreen");
        game.levelTextMesh = Text("LevelText", play.transform, string.Empty);
        game.levelMovesTextMesh = Text("MovesText", play.transform, string.Empty);
        game.instructionAnimSprite = Sprite("Instruction", play.transform, null);
        Button("Undo", play, game, "UndoMethod");
        Button("Reset", play, game, "OnResetButtonClick");
        Button("Hint", play, game, "OnHintButtonClick");
        Button("HideHint", play, game, "OnHiddenHint");
        Button("Back", play, game, "OnBackButtonClick");
        game.popupHint = Child("PopupHint", play.transform, false);
        Text("Question", game.popupHint.transform, "Watch a video to see the hint?");
        Button("WatchAd", game.popupHint, game, "OnAcceptShowAdsButtonClick");
        Button("ClosePopup", game.popupHint, game, "OnHiddenPopupShowAds");
        game.gamePlayScreen = play;

        // Level complete
        var complete = Screen("LevelCompleteScreen");
        game.numberLevelCompleteTextMesh = Text("MovesCount", complete.transform, string.Empty);
        game.completeSpriteLable = Sprite("Label", complete.transform, null);
        var stars = Child("Stars", complete.transform);
        game.stars = new[] { Sprite("Star1", stars.transform, null), Sprite("Star2", stars.transform, null), Sprite("Star3", stars.transform, null) };
        var effect = Child("Effect", complete.transform);
        effect.AddComponent<CFX_ShurikenThreadFix>();
        Child("Particles", effect.transform).AddComponent<ParticleSystem>();
        game.nextButton = Button("Next", complete, game, "LoadNextLevel");
        Button("Prev", complete, game, "LoadPrevLevel");
        Button("PlayAgain", complete, game, "OnPlayAgainClick");
        Button("LevelList", complete, game, "LevelCompleteBack");
        Button("RateLevel", complete, game, "OnRateLevelCompleteScreen");
        Button("Home", complete, game, "HomeButtonClicked");
        game.RateLevel = Child("RateLevelPopup", complete.transform, false);
        game.levelCompleteScreen = complete;

        // The rate screen has no contents; it is built only so that it exists as a screen.
        game.rateAppScreen = Screen("RateAppScreen");
        screens = new[] { start, worlds, levelList, play, complete, game.rateAppScreen };

        // The boards
        game.EndPoint = Make("EndPoint").transform;
        // (18, 9) lies in the right wall's gap on row y 9, past the board's last column at 13.5.
        game.EndPoint.position = new Vector3(18, 9, 0);
        var levels = Make("Levels");
        game.levels = new Transform[LevelCount];
        // The boards are named Level1 to Level600 and are created inactive.
        for (int i = 0; i < LevelCount; i++) game.levels[i] = Board("Level" + (i + 1), levels.transform);

        // Screens and boards are missing from roots or inactive themselves, so this activation
        // leaves them hidden.
        foreach (var root in roots) root.SetActive(true);
    }

    /// <summary>
    /// Three blocks: MainBox (two cells, row y 9) has Block1 (vertical, rows 9 and 13.5) in its way,
    /// and Block1 can't go down far enough until Block2 (row y 0) moves left. Solved in three moves.
    /// </summary>
    static Transform Board(string name, Transform parent)
    {
        // The Hint child is created first, so Host.Show can read it as child 0.
        var level = Child(name, parent, false);
        var hint = Child("Hint", level.transform, false);
        foreach (var step in new[] { "Frame", "Label", "Step1", "Step2", "Step3" }) Sprite(step, hint.transform, "hint_" + step);
        // MainBox is centred at x 2.25 and 9 wide, so it covers columns 0 and 4.5. Block1 spans y
        // 6.75 to 15.75, which is rows 9 and 13.5 in column 9. To leave row 9 it must drop to rows
        // 0 and 4.5, but Block2 at x 11.25 holds column 9 of row 0 until it is moved left.
        Block("MainBox", level, 2.25f, 9, 9, 4.5f, ObjectType.Horizontal).masterBox = true;
        Block("Block1", level, 9, 11.25f, 4.5f, 9, ObjectType.Vertical);
        Block("Block2", level, 11.25f, 0, 9, 4.5f, ObjectType.Horizontal);
        // The walls enclose x -2.25 to 15.75 and y -2.25 to 15.75. On the right, the low wall
        // covers y -2.25 to 6.75 and the high wall covers 11.25 to 15.75, leaving a gap of 6.75 to
        // 11.25 on row y 9 as the exit.
        Box(Child("WallLeft", level.transform), -4.25f, 6.75f, 4, 26);
        Box(Child("WallTop", level.transform), 6.75f, 17.75f, 26, 4);
        Box(Child("WallBottom", level.transform), 6.75f, -4.25f, 26, 4);
        Box(Child("WallRightLow", level.transform), 17.75f, 2.25f, 4, 9);
        Box(Child("WallRightHigh", level.transform), 17.75f, 13.5f, 4, 4.5f);
        var destination = Child("Destination", level.transform);
        destination.tag = "Destination";
        // The trigger spans x 20.25 to 24.75, just outside the right walls, so it is reached only
        // by leaving the board through the exit gap.
        Box(destination, 22.5f, 9, 4.5f, 4.5f).isTrigger = true;
        destination.AddComponent<DestinationObject>();
        return level.transform;
    }

    static DragableObject Block(string name, GameObject level, float x, float y, float width, float height, ObjectType type)
    {
        var block = Child(name, level.transform);
        Box(block, x, y, width, height);
        // Each block's sprite is named after the block itself.
        block.AddComponent<tk2dSprite>().SetSprite(name);
        var dragable = block.AddComponent<DragableObject>();
        dragable.objectType = type;
        return dragable;
    }

    static BoxCollider Box(GameObject target, float x, float y, float width, float height)
    {
        // The collider's centre is left at its default, so each box is centred on the position set
        // here; Block relies on this when it passes cell centres.
        target.transform.position = new Vector3(x, y, 0);
        var box = target.AddComponent<BoxCollider>();
        box.size = new Vector3(width, height, 1);
        return box;
    }

    /// <summary>
    /// Level button n+1 of a world, locked but for the first; the entry past the last is no button.
    /// </summary>
    GameObject LevelButton(int index, int size, GameObject panel)
    {
        // Index 0 becomes button "1"; index == size makes the trailing "End" child, which is not
        // pressable.
        string name = (index + 1).ToString();
        var item = index < size ? Button(name, panel, game, "OnLevelSelect") : Child("End", panel.transform);
        item.transform.position = new Vector3(-100, -100, -50);
        // Only real level buttons carry DisplayLevelStars.
        if (index < size) item.AddComponent<DisplayLevelStars>();
        Sprite("Sprite", item.transform, "level_button");
        // Only the first level shows its number; every other entry shows its lock instead, and
        // Host.LevelButton reports that lock as ":locked".
        Text("Text", item.transform, name).gameObject.SetActive(index == 0);
        Sprite("Lock", item.transform, "lock").gameObject.SetActive(index != 0);
        var starRow = Child("Stars", item.transform);
        // The stars start with the unlit sprite "stars_bg"; Host counts only those renamed
        // "stars".
        foreach (var star in new[] { "Star1", "Star2", "Star3" }) Sprite(star, starRow.transform, "stars_bg");
        (item.GetComponent<BoxCollider>() ?? item.AddComponent<BoxCollider>()).enabled = index == 0;
        return item;
    }

    GameObject MoreGame(string name, GameObject panel, string method)
    {
        // The target is GameMiniAds, so the press calls ClickGame1 or ClickGame2 on it.
        var item = Button(name, panel, moreGames, method);
        Child("Icon", item.transform).AddComponent<UnityEngine.UI.Image>();
        Text("Name", item.transform, name);
        return item;
    }

    AdsRegistryPair Network<T>(AdsType type, GameObject ads) where T : AdsBase, new()
    {
        // Each client sits on a child named after its type, such as "AdsAdmob".
        return new AdsRegistryPair { type = type, adsBase = Child(type.ToString(), ads.transform).AddComponent<T>() };
    }

    GameObject Button(string name, GameObject parent, MonoBehaviour target, string method)
    {
        var item = Child(name, parent.transform);
        // Buttons sit apart from the boards, as on a UI layer, so no ray from a block meets them.
        item.transform.position = new Vector3(-100, -100, -50);
        // Host.Click refuses a button whose BoxCollider is disabled, so every button needs one.
        item.AddComponent<BoxCollider>();
        var button = item.AddComponent<HostButton>();
        button.target = target;
        button.method = method;
        buttons.Add(button);
        return item;
    }

    GameObject Screen(string name)
    {
        var screen = Make(name);
        // Leaving the screen out of roots keeps it inactive after the final activation.
        roots.Remove(screen);
        screen.SetActive(false);
        return screen;
    }

    /// <summary>A root object, kept inactive until the whole scene is built, as a scene loads.</summary>
    GameObject Make(string name)
    {
        var root = new GameObject(name);
        root.SetActive(false);
        roots.Add(root);
        return root;
    }

    static GameObject Child(string name, Transform parent, bool active = true)
    {
        var child = new GameObject(name);
        // The parent is set before activating, so an active child joins an existing hierarchy.
        child.transform.parent = parent;
        child.SetActive(active);
        return child;
    }

    static tk2dTextMesh Text(string name, Transform parent, string text)
    {
        var mesh = Child(name, parent).AddComponent<tk2dTextMesh>();
        mesh.text = text;
        return mesh;
    }

    static tk2dSprite Sprite(string name, Transform parent, string spriteName)
    {
        var sprite = Child(name, parent).AddComponent<tk2dSprite>();
        sprite.spriteName = spriteName;
        return sprite;
    }
}
