/*
 * Builds every scene and prefab in code and hands them to Host. Register clears two caches and
 * passes BuildPrefabs to Host.Build, then registers each scene name with the method that builds
 * it. Scene builders and several prefabs fetch earlier prefabs from the prefabs dictionary by
 * name, so BuildPrefabs has to fill it first. Sprites are cached by name, so every request for one
 * name shares one Sprite object. Buttons get persistent listeners that name a target and a method
 * string, and Player finds buttons again by object name, so the names chosen here are what press,
 * hover and pick commands refer to.
 */
using System.Collections.Generic;
using SunCubeStudio.Localization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The engine's part that scene and prefab files play for a real game: every scene and prefab of
/// the game, built in code with only the objects, tags, layers and fields that the scripts use.
/// Buttons are wired to the handlers their names say. No game rule lives here.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Layer given to the statues, the Horus statue and the Emitter child of LaserStart.
    /// </summary>
    public const int TouchLayer = 12;
    /// <summary>
    /// Layer given to the sarcophagus and the scarab.
    /// </summary>
    public const int PassLayer = 15;

    /// <summary>
    /// One Sprite per name, shared by every object that asks for that name; cleared on each
    /// Register.
    /// </summary>
    static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
    /// <summary>
    /// Prefabs by object name, filled by Prefab and read by the scene builders; registering a name
    /// twice keeps the later object.
    /// </summary>
    static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

    /// <summary>Registers every prefab and scene with the engine stand-in.</summary>
    public static void Register()
    {
        // Both caches are emptied first so a repeated Register never mixes objects from an earlier
        // build.
        sprites.Clear();
        prefabs.Clear();
        // Scene builders index prefabs by name, and a missing key throws KeyNotFoundException, so
        // BuildPrefabs has to run before any of them.
        Host.Build(BuildPrefabs);
        Host.RegisterScene("TitleScreen", TitleScreen);
        Host.RegisterScene("StageSelection", StageSelection);
        Host.RegisterScene("LevelSelection2", LevelSelection2);
        Host.RegisterScene("LevelSelection", LevelSelection);
        Host.RegisterScene("GameScene", GameScene);
        Host.RegisterScene("LevelCreator", LevelCreator);
    }

    // ------------------------------------------------------------------ helpers

    static GameObject Make(string name, Transform parent = null, string tag = null, int layer = 0, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (tag != null) go.tag = tag;
        go.layer = layer;
        // worldPositionStays is false, so the child's local transform is kept as is under its new
        // parent.
        if (parent != null) go.transform.SetParent(parent, false);
        // Activity is set last; objects built inactive stay invisible to Player commands, which
        // match only objects active in the hierarchy.
        go.SetActive(active);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();

    static Sprite S(string name)
    {
        // Creates the Sprite on first request and returns the same object afterwards, so sprites
        // built from one name compare equal by reference.
        if (!sprites.TryGetValue(name, out Sprite s)) sprites[name] = s = new Sprite { name = name };
        return s;
    }

    static Sprite[] Sprites(string prefix, int count)
    {
        Sprite[] result = new Sprite[count];
        // Sprites("Trophies", 4) yields Trophies0 to Trophies3, the same objects that
        // S("Trophies2") returns anywhere else.
        for (int i = 0; i < count; i++) result[i] = S(prefix + i);
        return result;
    }

    /// <summary>
    /// Clips are not cached: each call makes a new AudioClip, even for a name used before.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name };

    static GameObject Prefab(GameObject go)
    {
        // Registers with Host and records the object by name; returns it so the caller can chain a
        // component onto it.
        Host.RegisterPrefab(go);
        prefabs[go.name] = go;
        return go;
    }

    static SpriteRenderer Sprite(GameObject go, string sprite)
    {
        SpriteRenderer r = Add<SpriteRenderer>(go);
        r.sprite = S(sprite);
        return r;
    }

    static BoxCollider2D Box(GameObject go, float w, float h, bool trigger = false)
    {
        BoxCollider2D box = Add<BoxCollider2D>(go);
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        return box;
    }

    static Text Label(string name, Transform parent, string text, int size = 14, bool active = true)
    {
        Text t = Add<Text>(Make(name, parent, active: active));
        t.text = text;
        t.fontSize = size;
        return t;
    }

    /// <summary>A button whose click calls method on target (with a fixed argument if given).</summary>
    static GameObject Button(string name, Transform parent, Object target, string method, object argument = null, bool active = true)
    {
        GameObject go = Make(name, parent, active: active);
        // The button's Image shows a sprite named after the button itself.
        Add<Image>(go).sprite = S(name);
        Button button = Add<Button>(go);
        // With a null target the button is built unwired, so a caller can Wire it to a component
        // added afterwards.
        if (target != null) button.onClick.AddPersistentListener(target, method, argument);
        return go;
    }

    /// <summary>
    /// Adds another listener to an existing button; used when the target component lives on the
    /// button itself or when one click must do two things.
    /// </summary>
    static void Wire(GameObject button, Object target, string method, object argument = null)
        => button.GetComponent<Button>().onClick.AddPersistentListener(target, method, argument);

    /// <summary>
    /// Every scene starts with this camera at z = -10, tagged MainCamera; Player's coordinate
    /// commands go through Camera.main.
    /// </summary>
    static void Camera()
    {
        GameObject cam = Make("Main Camera", tag: "MainCamera");
        cam.transform.position = new Vector3(0, 0, -10);
        Add<Camera>(cam);
        Add<ControllingCameraAspectScript>(cam);
    }

    // ------------------------------------------------------------------ prefabs

    static void BuildPrefabs()
    {
        // AudioManager and ModeManager become prefabs that the title screen receives as fields.
        GameObject audio = Make("AudioManager");
        Add<LevelManager>(audio);
        Add<AudioSettingsScript>(audio);
        Add<AudioSource>(audio).clip = Clip("ThemeMusic");
        Prefab(audio);

        GameObject mode = Make("ModeManager");
        Add<ModeSelectionScript>(mode);
        Add<LevelPickedScript>(mode);
        Prefab(mode);

        // The desktop and mobile journals are identical builds under two names.
        Prefab(Journal("Journal"));
        Prefab(Journal("MobileJournal"));

        // Simple prefabs that later prefabs look up: IceBlock and IceTrail for the ice shard, Rags
        // and Cobwebs for the mummy.
        Prefab(Make("Tile")).AddComponent<SpriteRenderer>();
        Prefab(Make("IceBlock")).AddComponent<SpriteRenderer>();
        Prefab(Make("IceTrail")).AddComponent<ParticleSystem>();
        Prefab(Make("Rags")).AddComponent<SpriteRenderer>();
        Prefab(Make("Cobwebs")).AddComponent<SpriteRenderer>();

        // LaserStart: the beam's source; the touchable collider sits on the Emitter child.
        GameObject start = Make("LaserStart", tag: "Begin");
        Sprite(start, "LaserStart");
        MirrorReflectionScript beam = Add<MirrorReflectionScript>(start);
        // The reflection script starts disabled; Player's show prints beam details only after
        // something enables it.
        beam.enabled = false;
        beam.lineMaterial = new Material { name = "LaserMaterial" };
        beam.lineTexture = new Texture { name = "LaserTexture" };
        beam.lineWidth = 4;
        EmitterScript emitterScript = Add<EmitterScript>(start);
        // Same rotation increment as the statues built by Statue.
        emitterScript.rotationIncrement = 30;
        emitterScript.maxRotationSpeed = 3;
        Add<PositionScript>(start);
        // The touch-layer box and the Emitter tag sit on a child, while the root keeps the Begin
        // tag and the scripts.
        Box(Make("Emitter", start.transform, "Emitter", TouchLayer), 0.9f, 0.9f);
        Prefab(start);

        GameObject end = Make("LaserEnd", tag: "End");
        Sprite(end, "LaserEnd");
        Box(end, 1, 1);
        LaserEndScript endScript = Add<LaserEndScript>(end);
        Sprite(Make("Orb", end.transform), "Orb");
        // Overlay and lighting start inactive under the end point; the Orb sprite beneath them is
        // active.
        endScript.orbOverlay = Make("OrbOverlay", end.transform, active: false);
        endScript.orbLighting = Make("OrbLighting", end.transform, active: false);
        endScript.orbRotationSpeed = 1;
        endScript.orbSpeedIncrease = 4;
        Add<PositionScript>(end);
        Prefab(end);

        // Four mirror kinds share one builder: the third argument becomes maxRotationSpeed, and
        // only the Cursed tag selects CursedMirrorScript.
        Prefab(Statue("Mirror", "Statue", 4));
        Prefab(Statue("BasicMirror", "Statue", 3));
        Prefab(Statue("MirrorWithController", "Statue", 3));
        Prefab(Statue("CursedMirror", "Cursed", 2));

        GameObject horus = Make("HorusStatue", tag: "Toggle", layer: TouchLayer);
        Sprite(horus, "HorusStatue");
        Box(horus, 1, 1);
        Add<AudioSource>(horus);
        DirectionControlStatueScript direction = Add<DirectionControlStatueScript>(horus);
        direction.rotationSpeed = 5;
        // The gem's starting sprite comes from the cache, so it is the very object assigned to
        // blueGemSprite below; the effect sprites likewise start as the blue ones.
        direction.gemSprite = Sprite(Make("Gem", horus.transform), "GemBlue");
        direction.gemEffect = Make("GemEffect", horus.transform);
        direction.gemEffectTop = Sprite(Make("GemEffectTop", direction.gemEffect.transform), "EffectTopBlue");
        direction.gemEffectBottom = Sprite(Make("GemEffectBottom", direction.gemEffect.transform), "EffectBottomBlue");
        direction.blueGemSprite = S("GemBlue");
        direction.whiteGemSprite = S("GemWhite");
        direction.redGemSprite = S("GemRed");
        direction.blueEffectTop = S("EffectTopBlue");
        direction.redEffectTop = S("EffectTopRed");
        direction.blueEffectBottom = S("EffectBottomBlue");
        direction.redEffectBottom = S("EffectBottomRed");
        direction.rotateToggleSFX = Clip("RotateToggle");
        Add<ParticleSystem>(Make("Dust", horus.transform));
        Add<PositionScript>(horus);
        Prefab(horus);

        GameObject trap = Make("IceTrap", tag: "IceTrap");
        Sprite(trap, "IceTrap");
        Box(trap, 0.9f, 0.9f);
        Add<AudioSource>(trap);
        IceTrapScript trapScript = Add<IceTrapScript>(trap);
        trapScript.normRotationSpeed = 1;
        trapScript.triggeredRotationSpeed = 5;
        trapScript.firingDelay = 2;
        trapScript.fireIceShardSFX = Clip("FireIceShard");
        trapScript.resetIceTrapSFX = Clip("ResetIceTrap");
        Add<IceTrapControlScript>(trap);
        Add<PositionScript>(trap);
        // The shard is a trigger child of the trap with its own script and a 0.3 by 0.3 box.
        GameObject shard = Make("IceShard", trap.transform, layer: 2);
        Sprite(shard, "IceShard");
        Box(shard, 0.3f, 0.3f, true);
        IceShardScript shardScript = Add<IceShardScript>(shard);
        shardScript.MovementSpeed = 6;
        // Read back from the dictionary, so IceBlock and IceTrail must already be built above.
        shardScript.iceBlockGO = prefabs["IceBlock"];
        shardScript.iceTrailGO = prefabs["IceTrail"];
        shardScript.freezeObjectSFX = Clip("FreezeObject");
        Prefab(trap);

        GameObject pillar = Make("Pillar");
        Sprite(pillar, "Pillar");
        Box(pillar, 1, 1);
        Add<PositionScript>(pillar);
        Prefab(pillar);

        // Sarcophagus: the root is the mummy; its box is the coffin it lies in, its polygon the
        // body that MummyMoveScript switches on.
        GameObject mummy = Make("Sarcophagus", tag: "Mummy", layer: PassLayer);
        Sprite(mummy, "Mummy");
        Box(mummy, 1, 1);
        // Five-point outline spanning x -0.4 to 0.4 and y -0.5 to 0.6; disabled at build.
        PolygonCollider2D body = Add<PolygonCollider2D>(mummy);
        body.points = new[] { new Vector2(-0.3f, -0.5f), new Vector2(0.3f, -0.5f), new Vector2(0.4f, 0.4f), new Vector2(0, 0.6f), new Vector2(-0.4f, 0.4f) };
        body.enabled = false;
        Add<AudioSource>(mummy);
        MummySpawnScript spawn = Add<MummySpawnScript>(mummy);
        // Spawn delay between 4 and 8; the movement script below starts disabled.
        spawn.minimumSpawnDelay = 4;
        spawn.maximumSpawnDelay = 8;
        spawn.mummyRotateSpeed = 2;
        spawn.mummyMovementSpeed = 1;
        spawn.mummyGroanSFX = Clip("MummyGroan");
        MummyMoveScript move = Add<MummyMoveScript>(mummy);
        move.enabled = false;
        move.maxHealth = 3;
        move.movementSpeed = 0.8f;
        move.rotationSpeed = 180;
        // Rags and Cobwebs come from the dictionary, built near the top of this method.
        move.ragsGO = prefabs["Rags"];
        move.wrappingGO = prefabs["Cobwebs"];
        move.damageSFX = new[] { Clip("MummyHurt1"), Clip("MummyHurt2") };
        Add<PositionScript>(mummy);
        Prefab(mummy);

        GameObject blood = Make("ScarabBlood");
        Add<SpriteRenderer>(blood);
        Add<AudioSource>(blood);
        ScarabBloodScript bloodScript = Add<ScarabBloodScript>(blood);
        bloodScript.bloodSprites = Sprites("Blood", 2);
        bloodScript.scarabCrunchSFX = new[] { Clip("Crunch1"), Clip("Crunch2") };
        Prefab(blood);

        GameObject scarab = Make("Scarab", layer: PassLayer);
        Add<SpriteRenderer>(scarab);
        Box(scarab, 1, 1);
        ScarabRoamingScript roam = Add<ScarabRoamingScript>(scarab);
        roam.minSpeed = 0.5f;
        roam.maxSpeed = 1.5f;
        roam.sprites = Sprites("Scarab", 2);
        // Refers to the blood object directly instead of through the dictionary; it is registered
        // as a prefab just above.
        roam.bloodGO = blood;
        Prefab(scarab);

        GameObject selector = Make("Selector", tag: "Selector");
        Sprite(selector, "Selector");
        Box(selector, 1.4f, 1.4f);
        Add<PositionScript>(selector);
        Prefab(selector);

        GameObject entry = Make("LevelEntry");
        Label("LevelName", entry.transform, string.Empty);
        Add<Image>(Make("AwardHolder", entry.transform));
        GameObject overlay = Make("LockedOverlay", entry.transform);
        Add<Image>(overlay).enabled = false;
        Add<LockedLevelTextScript>(overlay).lockedText = Label("LockedText", overlay.transform, "Locked", active: false).gameObject;
        // Built unwired and then wired to a StagePlayLevelScript added to the button itself, since
        // that component has to exist before it can be a listener target.
        GameObject play = Button("PlayButton", entry.transform, null, null);
        Wire(play, Add<StagePlayLevelScript>(play), "ClickedPlayLevel");
        Prefab(entry);

        GameObject userEntry = Make("UserLevelEntry");
        // The script sits on the entry root, so both Play and Edit buttons call into the same
        // instance.
        playThisLevelScript playThis = Add<playThisLevelScript>(userEntry);
        Label("LevelName", userEntry.transform, string.Empty);
        Add<Image>(Make("Rewards", userEntry.transform));
        Button("PlayButton", userEntry.transform, playThis, "ClickedPlayButton");
        Button("EditButton", userEntry.transform, playThis, "ClickedEditButton");
        Prefab(userEntry);

        // Desktop and mobile variants share a builder; GameScene hands both to GameManagerScript.
        Prefab(LevelModeUI("LevelModeUI"));
        Prefab(LevelModeUI("LevelModeUIMobile"));
        Prefab(TestLevelUI("TestLevelUI"));
        Prefab(TestLevelUI("TestLevelUIMobile"));

        GameObject timedUI = Make("TimedModeUI");
        TimedModeUIScript timed = Add<TimedModeUIScript>(timedUI);
        Label("TimeRemainingText", timedUI.transform, string.Empty);
        // The timed replay button starts inactive.
        timed.replayButton = Button("TimedReplayButton", timedUI.transform, null, null, active: false);
        Prefab(timedUI);

        GameObject timeManager = Make("TimeManager");
        // Starting time handed to TimeManagerScript.
        Add<TimeManagerScript>(timeManager).startingTime = 60;
        Prefab(timeManager);
    }

    static GameObject LevelModeUI(string name)
    {
        GameObject levelUI = Make(name);
        LevelModeUIScript levelMode = Add<LevelModeUIScript>(levelUI);
        Label("MirrorsUsedText", levelUI.transform, string.Empty);
        GameObject restart = Button("RestartButton", levelUI.transform, null, null);
        // Restart is wired the same way as PlayButton in LevelEntry: unwired first, then to a
        // script added to the button itself.
        Wire(restart, Add<RestartLevelScript>(restart), "ClickedRestartButton");
        // The replay button starts inactive and calls the LevelModeUIScript on the root.
        levelMode.replayButton = Button("ReplayLevelButton", levelUI.transform, levelMode, "ClickedRestartThisLevel", active: false);
        return levelUI;
    }

    static GameObject TestLevelUI(string name)
    {
        GameObject testUI = Make(name);
        TestLevelUIScript test = Add<TestLevelUIScript>(testUI);
        Button("RestartButton", testUI.transform, test, "ClickedRestartLevel");
        Button("EditButton", testUI.transform, test, "ClickedEditLevel");
        return testUI;
    }

    static GameObject Statue(string name, string tag, float maxSpeed)
    {
        // Each statue is on TouchLayer with a 1 by 1 box and shows a sprite named after the
        // prefab.
        GameObject statue = Make(name, tag: tag, layer: TouchLayer);
        Sprite(statue, name);
        Box(statue, 1, 1);
        Add<AudioSource>(statue);
        // Only the tag chooses the script; CursedMirror is the one call passing Cursed.
        if (tag == "Cursed")
        {
            CursedMirrorScript cursed = Add<CursedMirrorScript>(statue);
            cursed.rotationIncrement = 30;
            cursed.maxRotationSpeed = maxSpeed;
        }
        else
        {
            MirrorScript mirror = Add<MirrorScript>(statue);
            mirror.rotationIncrement = 30;
            mirror.maxRotationSpeed = maxSpeed;
        }
        // A thin 1.2 by 0.1 box on a child named and tagged Mirror; for the Mirror prefab this
        // means both root and child are named Mirror.
        Box(Make("Mirror", statue.transform, "Mirror"), 1.2f, 0.1f);
        Add<ParticleSystem>(Make("Dust", statue.transform));
        Add<PositionScript>(statue);
        return statue;
    }

    static GameObject Journal(string name)
    {
        GameObject journal = Make(name);
        JournalScript script = Add<JournalScript>(journal);
        GameObject left = Make("LeftPage", journal.transform);
        GameObject right = Make("RightPage", journal.transform);
        script.leftPages = new GameObject[3];
        script.rightPages = new GameObject[4];
        // The loop skips the left page at i = 0, so the left pages are LeftPage1 to LeftPage3 in
        // indices 0 to 2, and the right pages are RightPage0 to RightPage3.
        for (int i = 0; i < 4; i++)
        {
            if (i > 0) script.leftPages[i - 1] = JournalPage("LeftPage" + i, left.transform);
            script.rightPages[i] = JournalPage("RightPage" + i, right.transform);
        }
        Button("BackPageButton", journal.transform, script, "ClickedBackPage");
        Button("NextPageButton", journal.transform, script, "ClickedNextPage");
        Button("CloseJournal", journal.transform, script, "DestroyJournal");
        return journal;
    }

    static GameObject JournalPage(string name, Transform parent)
    {
        // Pages start inactive with their own name as text, for example 'Journal page RightPage0'.
        Text text = Label(name, parent, "Journal page " + name, 20, false);
        FontChangeScript font = Add<FontChangeScript>(text.gameObject);
        font.isJournal = true;
        font.russianJournal = new Font { name = "RussianJournalFont" };
        font.russianButton = new Font { name = "RussianButtonFont" };
        return text.gameObject;
    }

    // ------------------------------------------------------------------ scenes

    static void TitleScreen()
    {
        // Both menus and both option panels are built inactive; TitleScreenScript gets all four
        // plus the four prefabs it is given below.
        Camera();
        GameObject title = Make("TitleScreen");
        TitleScreenScript script = Add<TitleScreenScript>(title);
        script.audioManagerGO = prefabs["AudioManager"];
        script.modeManagerGO = prefabs["ModeManager"];
        script.journalGO = prefabs["Journal"];
        script.mobileJournalGO = prefabs["MobileJournal"];
        script.desktopMenu = Menu("DesktopMenu", script);
        script.mobileMenu = Menu("MobileMenu", script);
        script.desktopOptions = Options("DesktopOptions", true);
        script.mobileOptions = Options("MobileOptions", false);

        GameObject language = Make("LanguageWindow");
        Canvas canvas = Add<Canvas>(language);
        // The language window's Canvas is disabled from the start, so Player's Clickable skips its
        // buttons until something enables that Canvas.
        canvas.enabled = false;
        script.languageWindow = canvas;
        LanguageManagerScript languages = Add<LanguageManagerScript>(language);
        foreach (string l in new[] { "English", "Russian", "French", "German", "Portuguese", "Spanish", "ChineseSimplified", "ChineseTraditional" })
            Wire(Button(l, language.transform, languages, l), canvas, "set_enabled", false);

        GameObject splash = Make("SplashCanvas");
        // The splash canvas starts disabled, with Play set on its script and a black overlay
        // image.
        Add<Canvas>(splash).enabled = false;
        SplashScreenScript splashScript = Add<SplashScreenScript>(splash);
        splashScript.Play = true;
        splashScript.splashScreen = Make("SplashImage", splash.transform);
        Add<Image>(splashScript.splashScreen).sprite = S("Splash");
        splashScript.overlayGO = Make("Overlay", splash.transform);
        Add<Image>(splashScript.overlayGO).color = Color.black;

        // Ring and Sunburst are rotating decorations with no buttons.
        GameObject ring = Make("Ring");
        Sprite(ring, "Ring");
        RotatingRings rings = Add<RotatingRings>(ring);
        rings.clockwise = true;
        rings.speed = 0.5f;
        GameObject sun = Make("Sunburst");
        Sprite(sun, "Sunburst");
        Add<RotateScript>(sun).rotationSpeed = 0.2f;
    }

    static GameObject Menu(string name, TitleScreenScript title)
    {
        // Each menu starts inactive.
        GameObject menu = Make(name, active: false);
        string[][] buttons =
        {
            new[] { "Adventure", "ClickedAdventureMode" }, new[] { "TimeAttack", "ClickedTimeAttack" },
            new[] { "PlayLevels", "ClickedPlayLevelSelection" }, new[] { "Journal", "ClickedTutorial" },
            new[] { "LevelCreator", "ClickedLevelCreator" }, new[] { "Options", "ClickedOptions" },
            new[] { "Facebook", "ClickedFacebook" }, new[] { "Twitter", "ClickedTwitter" }, new[] { "Exit", "ClickedExit" },
        };
        List<Text> texts = new List<Text>();
        for (int i = 0; i < buttons.Length; i++)
        {
            // Each of the nine buttons calls the TitleScreenScript method paired with its name.
            GameObject button = Button(buttons[i][0], menu.transform, title, buttons[i][1]);
            ButtonHoverScript hover = Add<ButtonHoverScript>(button);
            hover.mouseHoverSFX = Clip("Hover");
            // Pointer-enter runs the hover sound; Player's hover command invokes exactly this
            // trigger.
            Add<EventTrigger>(button).pointerEnter.AddPersistentListener(hover, "PlayHoverSound");
            // Only the first six buttons get a label and font script, so the last three have no
            // Text.
            if (i >= 6) continue;
            Text text = Add<Text>(button);
            text.text = buttons[i][0];
            // Font size grows by 4 per position: Adventure is 24 and Options, the sixth, is 44.
            text.fontSize = 24 + 4 * i;
            FontChangeScript font = Add<FontChangeScript>(button);
            font.russianJournal = new Font { name = "RussianJournalFont" };
            font.russianButton = new Font { name = "RussianButtonFont" };
            texts.Add(text);
        }
        // TextResizeScript receives just the six labelled texts, in menu order.
        Add<TextResizeScript>(menu).textItems = texts.ToArray();
        return menu;
    }

    static GameObject Options(string name, bool desktop)
    {
        GameObject panel = Make(name, active: false);
        OptionsMenuScript options = Add<OptionsMenuScript>(panel);
        options.desktopOptions = desktop;
        options.settingOn = S("SettingOn");
        options.settingOff = S("SettingOff");
        options.musicButton = Button("MusicButton", panel.transform, options, "ClickedMusicButton");
        options.soundButton = Button("SoundButton", panel.transform, options, "ClickedSoundButton");
        if (desktop)
        {
            // Only the desktop panel gets the windowed toggle and the resolution dropdown, whose
            // value changes call ChangeResolutionTrigger.
            options.windowedButton = Button("WindowedButton", panel.transform, options, "ClickedWindowedButton");
            GameObject dropdown = Make("ResolutionDropdown", panel.transform);
            options.resoDropdown = Add<Dropdown>(dropdown);
            options.resoDropdown.captionText = Label("Label", dropdown.transform, string.Empty);
            options.resoDropdown.onValueChanged.AddPersistentListener(options, "ChangeResolutionTrigger");
        }
        GameObject lightColour = Make("LightColour", panel.transform);
        ClearColourButtonsScript clear = Add<ClearColourButtonsScript>(lightColour);
        (string, Color)[] colours = { ("WhiteLight", Color.white), ("RedLight", Color.red), ("GreenLight", Color.green), ("BlueLight", Color.blue) };
        List<Button> buttons = new List<Button>();
        foreach ((string colourName, Color colour) in colours)
        {
            GameObject button = Button(colourName, lightColour.transform, null, null);
            ColourSelectionButton select = Add<ColourSelectionButton>(button);
            select.laserColour = colour;
            select.selectedImage = S("GlobeSelected");
            select.deselectedImage = S("Globe");
            // The deselected globe replaces the name-based sprite that Button assigned.
            button.GetComponent<Image>().sprite = select.deselectedImage;
            Wire(button, select, "ClickedSetColourButton");
            buttons.Add(button.GetComponent<Button>());
        }
        // ClearColourButtonsScript receives the four Button components, in white, red, green, blue
        // order.
        clear.colourButtons = buttons.ToArray();
        // Closing calls SetActive(false) on the panel itself.
        Button("CloseOptions", panel.transform, panel, "SetActive", false);
        return panel;
    }

    static void StageSelection()
    {
        Camera();
        StageSelectionScript selection = Add<StageSelectionScript>(Make("StageSelection"));
        GameObject panel = Make("LevelPanel", active: false);
        GameObject stump = Make("backStump");
        // Stage names pair with keys by position: Entrance is Stage1 and Burial Chamber is Stage5.
        string[] names = { "Entrance", "Gallery", "Antechamber", "Treasury", "Burial Chamber" };
        GameObject stages = Make("Stages");
        selection.stageButtons = new GameObject[names.Length];
        for (int i = 0; i < names.Length; i++)
            selection.stageButtons[i] = StageButton(names[i], "Stage" + (i + 1), stages.transform, panel, false);
        // Oasis starts active and is not stored in stageButtons.
        StageButton("Oasis", "Oasis", stages.transform, panel, true);

        StageLevelSelectionScript levels = Add<StageLevelSelectionScript>(panel);
        levels.levelHolder = Make("LevelHolder", panel.transform);
        levels.levelGO = prefabs["LevelEntry"];
        levels.rewards = Sprites("Trophies", 4);
        GameObject close = Button("CloseLevels", panel.transform, panel, "SetActive", false);
        // Closing hides the level panel and reactivates backStump in the same click.
        Wire(close, stump, "SetActive", true);

        // Parentless localized label for the stage name, empty at build.
        Add<UILocalization>(Label("StageName", null, string.Empty).gameObject);
        Button("BackButton", null, selection, "ClickedBackButton");
    }

    static GameObject StageButton(string name, string key, Transform parent, GameObject panel, bool active)
    {
        // A click calls SetActive(true) on the level panel; active decides whether the button
        // itself starts shown.
        GameObject button = Button(name, parent, panel, "SetActive", true, active);
        StageButtonScript stage = Add<StageButtonScript>(button);
        stage.StageName = name;
        stage.KeyToUse = key;
        // Each stage button has an inactive MobileMark child.
        Make("MobileMark", button.transform, active: false);
        return button;
    }

    static void LevelSelection2()
    {
        Camera();
        LevelSelection2Script list = Add<LevelSelection2Script>(Make("LevelSelection2"));
        list.levelMenu = Make("LevelMenu");
        // levelHolder receives the UserLevelEntry prefab, not a scene object.
        list.levelHolder = prefabs["UserLevelEntry"];
        // The no-levels text is built visible, with this fixed sentence.
        list.nolevelsText = Label("NoLevelsText", null, "There are no levels yet.");
        // Same cached objects as Sprites("Trophies", 4) elsewhere, so reward sprites compare equal
        // across scenes.
        list.reward1 = S("Trophies0");
        list.reward2 = S("Trophies1");
        list.reward3 = S("Trophies2");
        list.reward4 = S("Trophies3");
        Button("BackButton", null, list, "ClickedBackButton");
    }

    static void LevelSelection()
    {
        Camera();
        LevelSelectionUI ui = Add<LevelSelectionUI>(Make("LevelSelectionUI"));
        ui.levelText = Label("LevelText", null, string.Empty);
        ui.levelReward = Make("LevelReward");
        Add<Image>(ui.levelReward);
        ui.reward1 = S("Trophies0");
        ui.reward2 = S("Trophies1");
        ui.reward3 = S("Trophies2");
        ui.reward4 = S("Trophies3");
        ui.lockedLevel = S("LockedLevel");
        ui.currentLevel = S("CurrentLevel");
        ui.lastLevel = S("LastLevel");
        // Three image objects for the previous, current and next level, set as GameObjects on the
        // UI script.
        ui.previousLevelSprite = Add<Image>(Make("PreviousLevelSprite")).gameObject;
        ui.currentLevelSprite = Add<Image>(Make("CurrentLevelSprite")).gameObject;
        ui.nextLevelSprite = Add<Image>(Make("NextLevelSprite")).gameObject;
        // The method strings must match the handler names exactly as spelled on LevelSelectionUI.
        ui.previousButton = Button("PreviousButton", null, ui, "ClickedPreviousLevelButtion");
        ui.nextButton = Button("NextButton", null, ui, "ClickedNextLevelButton");
        Button("PlayButton", null, ui, "ClickedPlayButton");
        Button("BackButton", null, ui, "ClickedBackButton");
    }

    static void GameScene()
    {
        Camera();
        GameObject manager = Make("GameManager");
        GameManagerScript game = Add<GameManagerScript>(manager);
        game.clickableRotationSpeed = 1;
        game.rotateStatueSFX = Clip("RotateStatue");
        game.rotateEmitterSFX = Clip("RotateEmitter");
        game.timeManager = prefabs["TimeManager"];
        // GameManagerScript receives the desktop and mobile variants of each UI prefab.
        game.playLevelUIGO = prefabs["LevelModeUI"];
        game.playLevelUIGOMobile = prefabs["LevelModeUIMobile"];
        game.testLevelUIGO = prefabs["TestLevelUI"];
        game.testLevelUIGOMobile = prefabs["TestLevelUIMobile"];
        game.timedModeUIGO = prefabs["TimedModeUI"];
        game.scarab = prefabs["Scarab"];
        Button("PauseButton", null, game, "PauseGame");
        // The mobile pause button starts inactive, while the desktop one is active.
        game.mobilePauseButton = Button("MobilePauseButton", null, game, "PauseGame", active: false);

        // The pause screen starts inactive, with continue and main menu buttons.
        game.pauseScreen = Make("PauseScreen", active: false);
        PauseScreenScript pause = Add<PauseScreenScript>(game.pauseScreen);
        Button("ContinueButton", game.pauseScreen.transform, pause, "ClickedContinueButton");
        Button("MainMenuButton", game.pauseScreen.transform, pause, "ClickedMainMenuButton");

        game.completedLevelUI = Make("CompletedLevelUI", active: false);
        LevelCompletedUI completed = Add<LevelCompletedUI>(game.completedLevelUI);
        completed.levelReward = Make("LevelReward", game.completedLevelUI.transform);
        Add<Image>(completed.levelReward);
        completed.rewards = Sprites("Trophies", 4);
        completed.completionMotif = new[] { Clip("Motif1"), Clip("Motif2"), Clip("Motif3") };
        // The three completion buttons start inactive, stored in Return, Replay, NextLevel order.
        completed.buttons = new[]
        {
            Button("ReturnButton", game.completedLevelUI.transform, completed, "ClickedReturnToMain", active: false),
            Button("ReplayButton", game.completedLevelUI.transform, completed, "ClickedReplay", active: false),
            Button("NextLevelButton", game.completedLevelUI.transform, completed, "ClickedNextLevel", active: false),
        };
        completed.stageUnlockedUI = Make("StageUnlockedUI", game.completedLevelUI.transform, active: false);
        completed.stageUnlockedImage = Make("StageUnlockedImage", completed.stageUnlockedUI.transform);
        Add<Image>(completed.stageUnlockedImage);
        // StageUnlocked0 to StageUnlocked4, one per stage.
        completed.stageUnlockedSprites = Sprites("StageUnlocked", 5);

        game.endOfTimedUI = Make("EndOfTimedUI", active: false);
        EndOfTimedUI endOfTimed = Add<EndOfTimedUI>(game.endOfTimedUI);
        endOfTimed.TombText = Label("TombText", game.endOfTimedUI.transform, string.Empty).gameObject;
        Button("ReplayButton", game.endOfTimedUI.transform, endOfTimed, "ClickedReplay");
        Button("ReturnButton", game.endOfTimedUI.transform, endOfTimed, "ClickedReturnToMain");

        Add<AudioSource>(Make("SoundManager"));
        // Play is called on the music source while the scene is being built.
        Add<AudioSource>(Make("MusicManager")).Play();
        Add<StatsAndAchievements>(Make("SteamManager"));

        GameObject door = Make("StoneDoor");
        door.transform.position = new Vector3(9.35f, 0, 0);
        Sprite(door, "StoneDoor");
        // Centred at x 9.35, the 0.5-wide box spans 9.1 to 9.6, just beyond the right wall, whose
        // box ends at 9.075.
        Box(door, 0.5f, 3);
        Add<AudioSource>(door);
        StoneDoorScript doorScript = Add<StoneDoorScript>(door);
        doorScript.moveDoorSFX = Clip("MoveDoor");
        doorScript.doorDustEffect = Add<ParticleSystem>(Make("DoorDust", door.transform));

        // Walls close the 12 x 7 grid (x -9.025..8.975, y -5.25..5.25).
        Wall("WallLeft", -9.075f, 0, 0.1f, 10.6f);
        // The right wall spans 8.975 to 9.075, meeting the grid's right edge; the left one spans
        // -9.125 to -9.025.
        Wall("WallRight", 9.025f, 0, 0.1f, 10.6f);
        // Top and bottom walls at ±5.3 with height 0.1 meet the grid at ±5.25 and span x -9.1 to
        // 9.1.
        Wall("WallTop", 0, 5.3f, 18.2f, 0.1f);
        Wall("WallBottom", 0, -5.3f, 18.2f, 0.1f);

        GameObject tutorial = Make("MobileTutorial");
        MobileTutorialScript mobile = Add<MobileTutorialScript>(tutorial);
        Tutorial1 first = Add<Tutorial1>(tutorial);
        // All four tutorial scripts start disabled, with inactive canvases.
        first.enabled = false;
        // Only Tutorial1's first canvas continues through Tutorial1; every other canvas closes
        // through MobileTutorialScript.
        first.tutorialCanvas1 = TutorialCanvas("Tutorial1Canvas1", tutorial, first, "ClickedFirstContinue");
        first.tutorialCanvas2 = TutorialCanvas("Tutorial1Canvas2", tutorial, mobile, "ClickedCloseTutorial");
        Tutorial2 second = Add<Tutorial2>(tutorial);
        second.enabled = false;
        second.tutorialCanvas1 = TutorialCanvas("Tutorial2Canvas", tutorial, mobile, "ClickedCloseTutorial");
        Tutorial3 third = Add<Tutorial3>(tutorial);
        third.enabled = false;
        third.tutorialCanvas1 = TutorialCanvas("Tutorial3Canvas", tutorial, mobile, "ClickedCloseTutorial");
        Tutorial4 fourth = Add<Tutorial4>(tutorial);
        fourth.enabled = false;
        fourth.tutorialCanvas1 = TutorialCanvas("Tutorial4Canvas", tutorial, mobile, "ClickedCloseTutorial");

        GameObject hint = Make("ClickHint");
        hint.transform.position = new Vector3(0, -4.8f, 0);
        Add<SpriteRenderer>(hint);
        ClickTutorialScript click = Add<ClickTutorialScript>(hint);
        click.image1 = S("LeftClickHint");
        click.image2 = S("RightClickHint");
    }

    static void Wall(string name, float x, float y, float w, float h)
    {
        GameObject wall = Make(name, tag: "Wall");
        wall.transform.position = new Vector3(x, y, 0);
        Box(wall, w, h);
    }

    static GameObject TutorialCanvas(string name, GameObject tutorial, Object target, string method)
    {
        GameObject canvas = Make(name, tutorial.transform, active: false);
        Add<Canvas>(canvas);
        // The button name follows the method: ContinueTutorial only for ClickedFirstContinue,
        // CloseTutorial for the rest.
        Button(method == "ClickedFirstContinue" ? "ContinueTutorial" : "CloseTutorial", canvas.transform, target, method);
        return canvas;
    }

    static void LevelCreator()
    {
        Camera();
        LevelCreatorManager creator = Add<LevelCreatorManager>(Make("LevelCreatorManager"));
        creator.selector = prefabs["Selector"];
        Add<StatsAndAchievements>(Make("SteamManager"));

        GameObject uiObject = Make("LevelCreatorUI");
        LevelCreatorUIScript ui = Add<LevelCreatorUIScript>(uiObject);
        ui.enterNamePanel = Make("NameWindow", uiObject.transform);
        ui.enteredName = Label("NameText", ui.enterNamePanel.transform, string.Empty);
        GameObject nameButton = Button("NameButton", ui.enterNamePanel.transform, ui, "ClickedStartFreshLevel");
        // ValidateNameScript gets the name text and the very button it sits on.
        ValidateNameScript validate = Add<ValidateNameScript>(nameButton);
        validate.enteredName = ui.enteredName;
        validate.nameNewTombButton = nameButton.GetComponent<Button>();

        ui.panelButton = Button("PanelToggle", uiObject.transform, ui, "ClickedPanelToggle");
        ui.panel = Make("Panel", uiObject.transform);
        ui.panel.transform.localPosition = new Vector3(2055, 0, 0);
        ui.validationText1 = Label("NoEmitterText", ui.panel.transform, "The tomb needs a light source.");
        ui.validationText2 = Label("NoEndText", ui.panel.transform, "The tomb needs an end point.");
        ui.validationText3 = Label("NoMirrorText", ui.panel.transform, "The tomb needs a mirror.");
        ui.validationText4 = Label("NoToggleText", ui.panel.transform, "The tomb needs a direction statue.");
        // All four validation messages start hidden.
        foreach (Text t in new[] { ui.validationText1, ui.validationText2, ui.validationText3, ui.validationText4 }) t.enabled = false;
        ui.saveButton = Button("SaveButton", ui.panel.transform, ui, "ClickedSaveButton").GetComponent<Button>();
        ui.testButton = Button("TestButton", ui.panel.transform, ui, "ClickedTestButton").GetComponent<Button>();
        // Save and Test start non-interactable, so Player's press reports them instead of
        // clicking.
        ui.saveButton.interactable = ui.testButton.interactable = false;
        Button("MainMenuButton", ui.panel.transform, ui, "ClickedMainMenuButton");
        Button("YesButton", ui.panel.transform, ui, "ClickedYesButton");
        // The stage dropdown starts inactive.
        ui.stageDropDownBox = Make("StageDropdown", ui.panel.transform, active: false);
        Dropdown stages = Add<Dropdown>(ui.stageDropDownBox);
        stages.captionText = Label("Label", ui.stageDropDownBox.transform, string.Empty);

        // The tool buttons live under UIButtons, which starts inactive, so none of them can be
        // pressed until it is activated.
        ui.uiButtons = Make("UIButtons", ui.panel.transform, active: false);
        string[][] tools =
        {
            new[] { "StartPointButton", "ClickedSetStartPoint" }, new[] { "EndPointButton", "ClickedSetEndPoint" },
            new[] { "RotatingMirrorButton", "ClickedSetRotatingMirror" }, new[] { "BasicMirrorButton", "ClickedSetBasicMirror" },
            new[] { "CursedMirrorButton", "ClickedSetCursedMirror" }, new[] { "IceTrapButton", "ClickedSetIceTrap" },
            new[] { "PillarButton", "ClickedSetPillar" }, new[] { "SarcophagusButton", "ClickedSetSarcophagus" },
            new[] { "BlankTileButton", "ClickedSetBlankTile" },
        };
        // Each tool button calls the LevelCreatorManager method paired with its name.
        foreach (string[] tool in tools) Button(tool[0], ui.uiButtons.transform, creator, tool[1]);
        // The toggle statue button starts inactive as well, so it needs its own activation even
        // after UIButtons is shown.
        ui.toggleButton = Button("ToggleStatueButton", ui.uiButtons.transform, creator, "ClickedSetToggleStatue", active: false);
    }
}
