// The scenes of the build, made in code from the game's own classes the way the engine's scene
// files would make them: objects, components, field values and button wiring.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Rendering;
using UnityEngine.UI;
using com.cyvavo.tween;
using duet.core.obstacle;
using duet.misc;
using duet.ui;
using duet.util;
using duet.util.pool;

/// <summary>
/// Builds every scene in code. Register gives Runner one builder per scene name. Each builder
/// creates objects with Make, adds components, and fills their public fields directly and private
/// ones through Set. It then wires button listeners to the controllers' methods. Camera, Player,
/// Pool, Music, Escape and Loader are reused across scenes, and prefabs come from Runner.Prefab
/// before components are added to them. Game builds its UI through GameUI first, then looks up the
/// buttons it made by name with FindBuilt to attach GameController and ad handlers, so those names
/// must match.
/// </summary>
public static class Scenes
{
    public static readonly string[] PoolTags = { "ObstacleSmall", "ObstacleMedium", "ObstacleLarge", "ObstacleSquare", "ObstacleTall" };
    /// <summary>
    /// Matched to PoolTags by index: tag i gets collider size i, so ObstacleTall is 0.3 wide and
    /// 1.2 tall. Both arrays must keep the same order and length.
    /// </summary>
    static readonly Vector2[] PoolSizes = { new Vector2(0.5f, 0.3f), new Vector2(1f, 0.3f), new Vector2(1.6f, 0.3f), new Vector2(0.6f, 0.6f), new Vector2(0.3f, 1.2f) };

    // Build order: main, tutorial, levelSelect, gameEndless, gameLevel, credit.
    public static void Register()
    {
        // Builders are handed over as delegates, not run here. gameEndless and gameLevel share
        // Game and differ only in its levels flag.
        Runner.AddScene("main", MainMenu);
        Runner.AddScene("tutorial", Tutorial);
        Runner.AddScene("levelSelect", LevelSelect);
        Runner.AddScene("gameEndless", () => Game(false));
        Runner.AddScene("gameLevel", () => Game(true));
        Runner.AddScene("credit", Credit);
    }

    /// <summary>
    /// The parent is set before the position, so x and y are relative to the parent when one is
    /// given; z is always 0.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        GameObject g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent.transform);
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    // Sets a private [SerializeField] value, as the scene loader does.
    static void Set(object target, string field, object value)
    {
        // Both visibility flags are included, so public fields work too. Private fields declared
        // only on a base class are not found. A misspelt field name returns null, and SetValue
        // then throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    static Text Label(string name, GameObject parent, string text)
    {
        Text t = Make(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// With no actions the button has no listeners; callers such as Share, Resume, Retry and Replay
    /// attach theirs later.
    /// </summary>
    static GameObject Button(string name, GameObject parent, params Action[] onClick)
    {
        GameObject g = Make(name, parent);
        Button b = g.AddComponent<Button>();
        // The foreach variable is fresh on each pass, so each listener calls its own action.
        foreach (Action a in onClick) b.onClick.AddListener(() => a());
        return g;
    }

    /// <summary>
    /// Every dialog starts hidden: CanvasGroup alpha 0, a 0.3 s fade each way, and the object
    /// deactivated after its components are added.
    /// </summary>
    static T Dialog<T>(string name, GameObject parent) where T : ModalDialogController, new()
    {
        GameObject g = Make(name, parent);
        g.AddComponent<CanvasGroup>().alpha = 0;
        T d = g.AddComponent<T>();
        d.transition = ModalDialogController.Transition.fade;
        d.fadeInTime = 0.3f;
        d.fadeOutTime = 0.3f;
        g.SetActive(false);
        return d;
    }

    /// <summary>
    /// The sprite carries only a name, which is what Show prints for an Image.
    /// </summary>
    static Sprite Sprite(string name) { return new Sprite { name = name }; }

    static GameObject Effect(string name)
    {
        GameObject g = Runner.Prefab(name);
        g.AddComponent<ParticleSystem>();
        return g;
    }

    static EscapeEventController Escape() { return Make("Escape").AddComponent<EscapeEventController>(); }

    /// <summary>
    /// Two AudioSources are added before the controller. Each mixer snapshot gets a distinct name
    /// so they can be told apart.
    /// </summary>
    static BackgroundMusicController Music()
    {
        GameObject g = Make("Music");
        g.AddComponent<AudioSource>();
        g.AddComponent<AudioSource>();
        BackgroundMusicController m = g.AddComponent<BackgroundMusicController>();
        m.mute = new AudioMixerSnapshot { name = "mute" };
        m.pause = new AudioMixerSnapshot { name = "pause" };
        m.bgm = new AudioMixerSnapshot { name = "bgm" };
        // The first entry is the same bgm snapshot object assigned above, not a copy.
        m.audSnaps = new[] { m.bgm, new AudioMixerSnapshot { name = "bgm2" } };
        return m;
    }

    static void Camera()
    {
        GameObject g = Make("Main Camera");
        g.AddComponent<Camera>();
        // Each scene builder calls this first, so every scene has one camera carrying
        // GameInitializer.
        g.AddComponent<GameInitializer>();
    }

    static PlayerController Player()
    {
        // The player sits at y -3.5, above the score line at -5.5 and the boundary at -8.
        GameObject g = Make("Player", null, 0, -3.5f);
        PlayerEventController events = g.AddComponent<PlayerEventController>();
        g.AddComponent<Rigidbody2D>();
        g.AddComponent<Animator>();
        g.AddComponent<AudioSource>();
        PlayerController player = g.AddComponent<PlayerController>();
        player.RotationPerDistance = 60;
        player.ballColors = new[] { new Color(1, 0.3f, 0.3f), new Color(0.3f, 0.5f, 1) };
        player.balls = new GameObject[2];
        // Index i links each ball to ballColors[i], to its collision id and to its array slot.
        // Ball 0 sits at local x -1, ball 1 at +1.
        for (int i = 0; i < 2; i++)
        {
            GameObject ball = Make("Ball" + i, g, i == 0 ? -1 : 1, 0);
            ball.AddComponent<CircleCollider2D>().radius = 0.25f;
            ball.AddComponent<SpriteRenderer>().color = player.ballColors[i];
            PlayerCollisionConroller c = ball.AddComponent<PlayerCollisionConroller>();
            c.playerController = player;
            c.id = i;
            player.balls[i] = ball;
        }
        PlayerExplosionController explosion = g.AddComponent<PlayerExplosionController>();
        // The explosion controller is given the same array instance as the player, not a copy.
        explosion.balls = player.balls;
        // One explosion effect per ball, in ball order.
        explosion.explosion = new[] { Effect("Explosion0"), Effect("Explosion1") };
        g.AddComponent<PlayerSoundController>().deadSoundClip = new AudioClip { name = "dead" };
        return player;
    }

    /// <summary>
    /// Every obstacle prefab is tagged Obstacle and starts with its sprite mask disabled. History
    /// recording is on only when record is true, which the game scenes pass and the tutorial does
    /// not.
    /// </summary>
    static GameObject ObstaclePrefab(string tag, Vector2 size, bool record)
    {
        GameObject g = Runner.Prefab(tag);
        g.tag = "Obstacle";
        ObstacleController c = g.AddComponent<ObstacleController>();
        c.obstacleTag = tag;
        c.isShiftZ = true;
        c.rb = g.AddComponent<Rigidbody2D>();
        g.AddComponent<BoxCollider2D>().size = size;
        c.spriteRender = g.AddComponent<SpriteRenderer>();
        c.spriteColor = Color.white;
        c.sortingGroup = g.AddComponent<SortingGroup>();
        c.spriteMask = g.AddComponent<SpriteMask>();
        c.spriteMask.enabled = false;
        c.vanish = g.AddComponent<Vanish>();
        // Vanish is given back-references to both its controller and the controller's sprite
        // renderer.
        c.vanish.obController = c;
        c.vanish.spriteRenderer = c.spriteRender;
        RecordHistory history = g.AddComponent<RecordHistory>();
        history.isRecord = record;
        history.max = 600;
        history.pointsInTime = new List<HistoryController.PointInTime>();
        g.AddComponent<Rewind>();
        // The particle system and the trail live on child objects rather than on the obstacle
        // itself.
        c.MovingParticle = Make("Particle", g).AddComponent<ParticleSystem>();
        c.StraightParticle = Make("Trail", g).AddComponent<TrailRenderer>();
        return g;
    }

    static ObjectPooler Pool(int count, bool record)
    {
        ObjectPooler pool = Make("Pool").AddComponent<ObjectPooler>();
        pool.pools = new List<ObjectPooler.Pool>();
        // Takes the first count tags in order, with four pooled instances each; count above five
        // runs past the arrays and throws.
        for (int i = 0; i < count; i++)
            pool.pools.Add(new ObjectPooler.Pool { tag = PoolTags[i], prefab = ObstaclePrefab(PoolTags[i], PoolSizes[i], record), size = 4 });
        return pool;
    }

    static void Boundary()
    {
        // A 20-wide trigger well below the player, at y -8.
        GameObject g = Make("Boundary", null, 0, -8);
        BoxCollider2D box = g.AddComponent<BoxCollider2D>();
        box.size = new Vector2(20, 1);
        box.isTrigger = true;
        g.AddComponent<BoundaryCollisionCheck>();
    }

    static LoadOnClick Loader(string name)
    {
        LoadOnClick load = Make(name).AddComponent<LoadOnClick>();
        load.gameplayLoadingVFX = Effect("LoadingEffect");
        return load;
    }

    static void MainMenu()
    {
        Camera();
        GameObject kept = Make("Indestructable");
        kept.AddComponent<DontDestroy>();
        kept.AddComponent<AppStart>();
        kept.AddComponent<BannerAdController>();

        // The switches start before the menu, which then shows the saved sound settings on them.
        GameObject canvas = Make("Canvas");
        // Made directly so its Animator and LoadOnClick exist before the menu controller that
        // references them is added.
        GameObject menuObject = new GameObject("MainMenu");
        menuObject.AddComponent<Animator>();
        LoadOnClick load = menuObject.AddComponent<LoadOnClick>();
        load.gameplayLoadingVFX = Effect("LoadingEffect");
        MainMenuUIController menu = menuObject.AddComponent<MainMenuUIController>();
        menu.MainMenuUIAnimator = menuObject.GetComponent<Animator>();
        menu.loadOnClick = load;
        menu.escapeEvent = Escape();

        // The menu keeps the GameObjects returned by Button for the buttons it needs later; the
        // other buttons are only wired.
        menu.btnPlay = Button("Play", canvas, menu.PlayGame);
        Button("Start", canvas, menu.OnClickPlay);
        Button("Endless", canvas, menu.PlayEndless);
        Button("EndlessDynamic", canvas, menu.PlayEndlssDynamic);
        menu.btnRateUs = Button("RateUs", canvas, menu.RateUs);
        Button("Leaderboards", canvas, menu.LeaderBoards);
        // Credits goes through LoadOnClick instead of a menu controller method.
        menu.btnCredits = Button("Credits", canvas, load.LoadCredits);
        Button("Quit", canvas, menu.QuitGame);
        menu.btnBackgroundMusic = Switch("Music", canvas, g => g.AddComponent<BGMSwitch>().Switch);
        menu.btnSoundEffect = Switch("Sound", canvas, g => g.AddComponent<SoundEffectSwitch>().Switch);
        GameObject share = Button("Share", canvas);
        // Share is made without actions, then given the ActionShare of the NativeAndroidShare on
        // its own object.
        share.GetComponent<Button>().onClick.AddListener(share.AddComponent<NativeAndroidShare>().ActionShare);

        DynamicSeedInput seed = Make("SetSeed", canvas).AddComponent<DynamicSeedInput>();
        seed.input = Make("Seed", canvas).AddComponent<InputField>();
        // The SetSeed object is both the seed component and its button; the input field sits on
        // the separate Seed object.
        seed.gameObject.AddComponent<Button>().onClick.AddListener(seed.SetDynamicEndlessSeed);

        menu.endlessImage = Make("EndlessImage", canvas).AddComponent<Image>();
        menu.endlessUnlocked = Sprite("endlessUnlocked");
        menu.endlessLocked = Sprite("endlessLocked");

        GameObject overlay = Make("Overlay", canvas);
        menu.overlay = overlay.AddComponent<Image>();
        // The overlay starts as transparent black and inactive; ImageTween fades it up to alpha 1
        // in 0.3 s.
        menu.overlay.color = new Color(0, 0, 0, 0);
        ImageTween tween = overlay.AddComponent<ImageTween>();
        tween.fadeInAlpha = 1;
        tween.fadeInTime = 0.3f;
        tween.fadeOutTime = 0.3f;
        overlay.SetActive(false);

        ModalDialogController unlock = Dialog<ModalDialogController>("UnlockDialog", canvas);
        // The unlock dialog is given the menu's overlay object.
        unlock.overlay = overlay;
        Button("UnlockOk", unlock.gameObject, unlock.Confirm);
        Button("UnlockClose", unlock.gameObject, unlock.Close);
        menu.unlockEndlessDialogController = unlock;

        ConfirmDialogController confirm = Make("ConfirmDialog", canvas).AddComponent<ConfirmDialogController>();
        confirm.dialog = Make("ConfirmPanel", confirm.gameObject);
        // Each confirm event only logs, so the output shows which one fired.
        confirm.onOpenDialog += () => Debug.Log("[confirm] opened");
        confirm.onCloseDialog += () => Debug.Log("[confirm] closed");
        confirm.onConfirm += () => Debug.Log("[confirm] confirmed");
        confirm.onCancel += () => Debug.Log("[confirm] cancelled");

        GameObject background = Make("Background");
        BackgroundParticleController particles = background.AddComponent<BackgroundParticleController>();
        particles.particleObjects = new GameObject[3];
        particles.backgroundParticles = new BackgroundParticle[3];
        // Three particle objects, each starting inactive; particleObjects[i] and
        // backgroundParticles[i] refer to the same child.
        for (int i = 0; i < 3; i++)
        {
            GameObject p = Make("Background" + i, background);
            p.AddComponent<ParticleSystem>();
            particles.backgroundParticles[i] = p.AddComponent<BackgroundParticle>();
            particles.particleObjects[i] = p;
            p.SetActive(false);
        }

        // pingAddress is a private field, so it is filled through Set.
        Set(Make("Internet").AddComponent<InternetChecker>(), "pingAddress", "127.0.0.1");
        Decorations(canvas);
    }

    static GameObject Switch(string name, GameObject parent, Func<GameObject, Action> makeSwitch)
    {
        GameObject g = Button(name, parent);
        SwitchButtonController s = g.AddComponent<SwitchButtonController>();
        // Both halves are used: each of the On and Off children holds an Image and a Text.
        s.hasImage = s.hasText = true;
        GameObject on = Make(name + "On", g), off = Make(name + "Off", g);
        s.onImage = on.AddComponent<Image>();
        s.offImage = off.AddComponent<Image>();
        s.onText = on.AddComponent<Text>();
        s.onText.text = name + " on";
        s.offText = off.AddComponent<Text>();
        s.offText.text = name + " off";
        g.GetComponent<Button>().onClick.AddListener(() => makeSwitch(g)());
        // Registered after the switch action, so on each click it runs second, because UnityEvent
        // listeners run in the order they were added.
        g.GetComponent<Button>().onClick.AddListener(s.SwitchButton);
        return g;
    }

    // The menu's moving pieces: a blinking title, a pulsing logo, a fading splash and one shape
    // moved by the older movers, its colour set by ObstacleColorControler.
    static void Decorations(GameObject canvas)
    {
        // The title blinks with speed 0.005 and amplitude 0.1.
        Blink blink = Make("Title", canvas).AddComponent<Blink>();
        blink.isBlink = true;
        blink.speed = 0.005f;
        blink.amplitude = 0.1f;

        GameObject logo = Make("Logo", canvas);
        // The logo scales itself between 0.8 and 1.2 on x and y, taking 0.5 s per scale with a 0.1
        // s interval, and starts on Awake.
        Scale scale = logo.AddComponent<Scale>();
        scale.targeTransform = logo.transform;
        scale.max = new Vector3(1.2f, 1.2f, 1);
        scale.min = new Vector3(0.8f, 0.8f, 1);
        scale.scaleDuration = 0.5f;
        scale.repeatInterval = 0.1f;
        scale.repeat = -1;
        scale.startOnAwake = true;

        Fade fade = Make("Splash", canvas).AddComponent<Fade>();
        fade.spriteRenderer = fade.gameObject.AddComponent<SpriteRenderer>();
        fade.fadeInTime = 0.5f;
        fade.fadeOutTime = 0.5f;

        // The shape is a scene root at y 4, not a canvas child.
        GameObject shape = Make("Shape", null, 0, 4);
        shape.AddComponent<Rigidbody2D>();
        shape.AddComponent<SpriteRenderer>();
        Fall fall = shape.AddComponent<Fall>();
        // Fall's speed is private, so it is set by reflection; Accelerate is then pointed at this
        // same Fall.
        Set(fall, "fallSpeed", 1f);
        Accelerate accelerate = shape.AddComponent<Accelerate>();
        accelerate.fall = fall;
        accelerate.startY = 1;
        accelerate.UpdateAcceleration(1, 4, Accelerate.FACTOR_STANDARD, 0, 2);
        accelerate.IsAccelerate = true;
        Rotate rotate = shape.AddComponent<Rotate>();
        // Every Rotate field here is private: rotation is enabled at 90 and anticlockwise.
        Set(rotate, "isRotable", true);
        Set(rotate, "r", 90f);
        Set(rotate, "direction", Rotate.ANTI_CLOCK_WISE);
        ObstacleColorControler colors = shape.AddComponent<ObstacleColorControler>();
        colors.colors = new[] { Color.white, new Color(1, 0.3f, 0.3f), new Color(0.3f, 0.5f, 1) };
    }

    static void Tutorial()
    {
        Camera();
        PlayerController player = Player();
        ObjectPooler pool = Pool(0, false);
        // The tutorial pool starts empty and gets only Small, Medium and Square, without history
        // recording.
        foreach (int i in new[] { 0, 1, 3 })
            pool.pools.Add(new ObjectPooler.Pool { tag = PoolTags[i], prefab = ObstaclePrefab(PoolTags[i], PoolSizes[i], false), size = 4 });
        Boundary();

        GameObject instruction = Make("Instruction");
        InstructionController instructions = instruction.AddComponent<InstructionController>();
        instructions.txtInstruction = instruction.AddComponent<Text>();
        TutorialUIController ui = Make("TutorialUI").AddComponent<TutorialUIController>();
        ui.instructionPanel = instruction;

        TutotialController tutorial = Make("Tutorial").AddComponent<TutotialController>();
        tutorial.playerController = player;
        // The prefabs keep the pool's order: Small, Medium, Square.
        tutorial.obstaclePrefabs = pool.pools.ConvertAll(p => p.prefab).ToArray();
        tutorial.instructionController = instructions;
        tutorial.uiController = ui;
        tutorial.bgmController = Music();
        tutorial.escapeEventController = Escape();
        tutorial.loadOnClick = Loader("LoadOnClick");
    }

    static void LevelSelect()
    {
        Camera();
        // The level button prefab carries the button, image, controller, scaler and an empty Text
        // child, and is handed to the level menu as buttonPrefab.
        GameObject prefab = Runner.Prefab("LevelButton");
        prefab.AddComponent<Button>();
        prefab.AddComponent<Image>();
        LevelSelectButtonController button = prefab.AddComponent<LevelSelectButtonController>();
        button.spriteUnlocked = Sprite("unlocked");
        button.lastUnlocked = Sprite("lastUnlocked");
        LevelSelectButtonScaler scaler = prefab.AddComponent<LevelSelectButtonScaler>();
        scaler.expandTo = new Vector3(1.2f, 1.2f, 1);
        scaler.shrinkTo = Vector3.one;
        // Expanding to 1.2 and shrinking back to 1 each take 0.5 s.
        scaler.expandTime = scaler.shrinkTime = 0.5f;
        Label("Text", prefab, "");

        GameObject levelMenu = Make("LevelMenu");
        levelMenu.AddComponent<LoadOnClick>().gameplayLoadingVFX = Effect("LoadingEffect");
        LevelMenuUIController menu = levelMenu.AddComponent<LevelMenuUIController>();
        menu.buttonPrefab = prefab;
        menu.buttonPanel = Make("ButtonPanel");
    }

    static void Credit()
    {
        Camera();
        GameObject g = Make("Credit");
        // CreditController uses the LoadOnClick on its own object.
        g.AddComponent<CreditController>().loadOnClick = g.AddComponent<LoadOnClick>();
        Label("CreditText", g, "Credits");
    }

    static void Game(bool levels)
    {
        Camera();
        PlayerController player = Player();
        // Game scenes pool all five obstacle kinds with history recording on.
        Pool(PoolTags.Length, true);
        Boundary();
        BackgroundMusicController music = Music();
        LoadOnClick load = Loader("LoadOnClick");

        GameplayUIController ui = GameUI(load);

        // The score line is a 20 by 0.5 trigger at y -5.5, between the player and the boundary.
        GameObject scoreLine = Make("ScoreLine", null, 0, -5.5f);
        BoxCollider2D line = scoreLine.AddComponent<BoxCollider2D>();
        line.size = new Vector2(20, 0.5f);
        line.isTrigger = true;
        ScoreController score = scoreLine.AddComponent<ScoreController>();
        score.uiController = ui;

        GameObject lives = Make("Lives");
        lives.AddComponent<Animator>();
        LifeController life = lives.AddComponent<LifeController>();
        life.lives = 3;
        lives.AddComponent<UpdateLivesAnimationState>().lifeController = life;
        LifeGiver giver = Make("LifeGiver").AddComponent<LifeGiver>();

        GameObject adsObject = Make("Ads");
        AdController ads = adsObject.AddComponent<AdController>();
        ads.interstitialAdController = adsObject.AddComponent<InterstitialAdController>();
        ads.awardedVideoAdController = adsObject.AddComponent<AwardedVideoAdController>();
        ads.awardedVideoAdController.lifeGiver = giver;
        // ExtraLifeOk already calls extra.Confirm from GameUI, so a tap runs Confirm first and
        // then ShowAwardedVideo.
        FindBuilt(ui.gameObject, "ExtraLifeOk").GetComponent<Button>().onClick.AddListener(ads.awardedVideoAdController.ShowAwardedVideo);

        GameObject hits = Make("HitMemory");
        HitMemoryController memory = hits.AddComponent<HitMemoryController>();
        memory.hitColors = new[] { new Color(1, 0.3f, 0.3f), new Color(0.3f, 0.5f, 1) };
        memory.splatterPool = Make("Splatters", hits).AddComponent<SplatterPool>();
        GameObject splatter = Runner.Prefab("Splatter");
        splatter.AddComponent<SpriteRenderer>();
        splatter.AddComponent<Splatter>().SplatterTag = "Splatter";
        memory.splatterPool.pools = new List<SplatterPool.Pool> { new SplatterPool.Pool { tag = "Splatter", prefab = splatter, size = 4 } };

        GameObject controllerObject = Make("GameController");
        controllerObject.AddComponent<LevelData>();
        // LevelData is always added; LevelDataV2 only in the level scene.
        if (levels) controllerObject.AddComponent<LevelDataV2>();
        GameController game = controllerObject.AddComponent<GameController>();
        // gravity is private and goes through Set; the remaining timings are public fields.
        Set(game, "gravity", 3f);
        game.startWait = 1;
        game.respawnWait = 2;
        game.defeatWait = 2;
        game.victoryWait = 3;
        game.vfxWin = Effect("WinEffect");
        game.player = player.gameObject;
        game.uiController = ui;
        game.bgMusicController = music;
        game.scoreController = score;
        game.lifeController = life;
        game.lifeGiver = giver;
        game.adController = ads;
        game.hitMemoryController = memory;
        game.historyController = Make("History").AddComponent<HistoryController>();
        game.escapeEventController = Escape();

        // These buttons were built without actions: Resume resumes, while Retry and Replay both
        // reload the game.
        foreach (string name in new[] { "Resume", "Retry", "Replay" })
        {
            Button b = FindBuilt(ui.gameObject, name).GetComponent<Button>();
            if (name == "Resume") b.onClick.AddListener(game.ResumeGame);
            else b.onClick.AddListener(game.ReloadGame);
        }
        // The level UI exists only in gameLevel and shares the LoadOnClick used by the game UI.
        if (levels) LevelUI(load);
    }

    /// <summary>
    /// Depth-first, checking the root before its children. It returns the first match or null. Two
    /// objects are named Home, and the one under PausedMenu is found first.
    /// </summary>
    static GameObject FindBuilt(GameObject root, string name)
    {
        if (root.name == name) return root;
        for (int i = 0; i < root.transform.childCount; i++)
        {
            GameObject found = FindBuilt(root.transform.GetChild(i).gameObject, name);
            if (found != null) return found;
        }
        return null;
    }

    static GameplayUIController GameUI(LoadOnClick load)
    {
        GameObject g = Make("GameUI");
        GameplayUIController ui = g.AddComponent<GameplayUIController>();
        ui.playingMenu = Make("PlayingMenu", g);
        // The live score starts as the text 0, and the final and best scores start empty.
        ui.txtLiveScore = Label("Score", ui.playingMenu, "0");
        ui.pausedMenu = Make("PausedMenu", g);
        Button("Resume", ui.pausedMenu);
        Button("Retry", ui.pausedMenu);
        Button("Home", ui.pausedMenu, load.LoadHome);
        ui.ScoreMenu = Make("ScoreMenu", g);
        ui.txtFinalScore = Label("FinalScore", ui.ScoreMenu, "");
        ui.txtBestScore = Label("BestScore", ui.ScoreMenu, "");
        Button("Replay", ui.ScoreMenu);
        Button("Home", ui.ScoreMenu, load.LoadHome);
        GameObject share = Button("Share", ui.ScoreMenu);
        share.GetComponent<Button>().onClick.AddListener(share.AddComponent<NativeAndroidShare>().ActionShare);

        ExtraLifeDialogController extra = Dialog<ExtraLifeDialogController>("ExtraLifeDialog", g);
        // The dialog is reactivated right after Dialog hides it, so it is active but still at
        // alpha 0.
        extra.gameObject.SetActive(true);
        extra.countDown = extra.gameObject.AddComponent<CountDown>();
        // The countdown time is 5, and the cancel button starts hidden.
        extra.countDown.time = 5;
        Label("ExtraLifeText", extra.gameObject, "Watch a video for an extra life?");
        Button("ExtraLifeOk", extra.gameObject, extra.Confirm);
        extra.cancel = Button("ExtraLifeCancel", extra.gameObject, extra.Cancel);
        extra.cancel.SetActive(false);
        ui.ExtraLifeMenu = extra.gameObject;
        ui.extraLifeDialogController = extra;

        // The game-over modal stays inactive, as Dialog left it, until something opens it.
        ui.gameOverModal = Dialog<ModalDialogController>("GameOverModal", g);
        Label("GameOverText", ui.gameOverModal.gameObject, "Game over");
        Button("GameOverClose", ui.gameOverModal.gameObject, ui.gameOverModal.Close);
        return ui;
    }

    static void LevelUI(LoadOnClick load)
    {
        GameObject g = Make("LevelUI");
        GameplayLevelUIController ui = g.AddComponent<GameplayLevelUIController>();
        ui.playingMenu = Make("LevelPlaying", g);
        ui.txtLevel = Label("LevelText", ui.playingMenu, "");
        ui.pausedMenu = Make("LevelPaused", g);
        ui.levelCompleteMenu = Make("LevelComplete", g);
        ui.txtLevelCompleteMessage = Label("LevelCompleteText", ui.levelCompleteMenu, "");
        ui.btnNextLevel = Button("NextLevel", ui.levelCompleteMenu, load.LoadNextLevel).GetComponent<Button>();
        // The paused and level-complete menus start hidden; the overlay starts inactive at alpha 0
        // and fades over 0.5 s each way.
        ui.pausedMenu.SetActive(false);
        ui.levelCompleteMenu.SetActive(false);
        GameObject overlay = Make("LevelOverlay", g);
        overlay.AddComponent<CanvasGroup>().alpha = 0;
        ui.levelOverlayFade = overlay.AddComponent<UIFade>();
        ui.levelOverlayFade.fadeInTime = 0.5f;
        ui.levelOverlayFade.fadeOutTime = 0.5f;
        ui.txtlevelOverlay = Label("LevelOverlayText", overlay, "");
        overlay.SetActive(false);
    }
}
