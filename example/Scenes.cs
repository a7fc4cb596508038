// The engine's part: builds the scenes MainMenu and NewGame in code, as Unity would load them from
// their scene files. Art is left out: every prefab and object is a blank placeholder.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Load runs each builder and then gives Awake to all the objects made, so the fields wired here
/// are already set when the components wake.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Both scenes share these fonts, listed in the same order as the English and Vietnamese texts
    /// each Localization gets.
    /// </summary>
    static readonly Font[] fonts = { new Font { name = "Latin" }, new Font { name = "Vietnamese" } };

    public static void Register()
    {
        Engine.Register("MainMenu", MainMenu);
        Engine.Register("NewGame", NewGame);
    }

    static void MainMenu()
    {
        Common();
        GameObject camera = Make<Camera>("MainCamera").gameObject;
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<MainMenuCamera>().deg = 10;
        Transform canvas = Make("UiCanvas").transform;

        // The menu's helper components all sit on one object, and MainMenuManager receives each of
        // them through its fields here.
        GameObject manager = Make("MainMenuManager");
        Data data = manager.AddComponent<Data>();
        UiManager ui = manager.AddComponent<UiManager>();
        Ads ads = manager.AddComponent<Ads>();
        Setting setting = manager.AddComponent<Setting>();
        MainMenuManager menu = manager.AddComponent<MainMenuManager>();
        menu.data = data;
        menu.ui = ui;
        menu.ads = ads;
        menu.setting = setting;
        setting.particle = new[] { Make<ParticleSystem>("Sparkles") };
        menu.bgm = Make<AudioSource>("MenuMusic");
        menu.titleAnim = Anim(Label("Title", canvas, "Five Elements").gameObject);
        menu.bestText = Label("Best", canvas, "");
        // Five menu gems, colours 1 to 5, sit under the canvas; unlike the board gems they are not
        // made prefabs.
        menu.gems = Enumerable.Range(1, 5).Select(c => Gem(c, canvas)).ToArray();

        menu.playButton = Press("Play", canvas);
        menu.playButton.onClick.AddListener(menu.ExecutePlayButton);
        // Play starts inactive, and it is also passed to Ui below, so both the menu and UiManager
        // hold it.
        menu.playButton.gameObject.SetActive(false);

        // The Options group has the single button ClearData, which is built off and hidden until
        // the group expands.
        ButtonGroup group = Group("Options", canvas, "ClearData");
        group.buttons[0].onClick.AddListener(data.ClearAllData);
        menu.buttonGroup = group;

        GameObject gyml = Make("GameYouMayLike", canvas);
        // The container starts in Hide, so Program.Shown hides its text and button from the screen
        // until its animator leaves that state. The button's two listeners run in the order added:
        // analytics first, then the interstitial.
        menu.gameYouMayLikeAnim = Anim(gyml, "Hide");
        Label("GameYouMayLikeText", gyml.transform, "A game you may like", "Trò chơi bạn có thể thích");
        Button gymlButton = Press("GameYouMayLikeButton", gyml.transform);
        gymlButton.onClick.AddListener(data.SendAnalyticsGYML);
        gymlButton.onClick.AddListener(ads.ShowInterstitial);

        PanelController continueConfirm = Panel("ContinueConfirm", canvas, "Continue the saved game?", "Chơi tiếp ván đã lưu?");
        // Both answers are added off, so the confirm panel is inert until something makes them
        // interactable.
        Press("Continue", continueConfirm.transform, false).onClick.AddListener(menu.LoadSavedGame);
        Press("New", continueConfirm.transform, false).onClick.AddListener(menu.StartNewGame);

        // Only the continue panel is in this scene's panel dictionary.
        Ui(ui, canvas, new[] { continueConfirm }, group, menu.playButton);
    }

    static void NewGame()
    {
        // The nav is kept for the PlayAgain and Home buttons of the GameOver panel.
        SceneNav nav = Common();
        GameObject mainObject = Make("Main");
        LogicalBoard lb = mainObject.AddComponent<LogicalBoard>();
        VisualBoard vb = mainObject.AddComponent<VisualBoard>();
        mainObject.AddComponent<InputHandler>();
        mainObject.AddComponent<GemSpawner>();
        ScoreManager score = mainObject.AddComponent<ScoreManager>();
        UiManager ui = mainObject.AddComponent<UiManager>();
        Ads ads = mainObject.AddComponent<Ads>();
        mainObject.AddComponent<Data>();
        Setting setting = mainObject.AddComponent<Setting>();
        Recorder recorder = mainObject.AddComponent<Recorder>();
        Statistic stat = mainObject.AddComponent<Statistic>();
        Main main = mainObject.AddComponent<Main>();

        Make<Camera>("OrthoCam").gameObject.AddComponent<Animator>();
        Make<Camera>("PerspecCam");
        Transform canvas = Make("UiCanvas").transform;
        Make("ScoreCanvas");
        setting.particle = new[] { Make<ParticleSystem>("Sparkles") };

        AudioManager audio = Make<AudioManager>("AudioManager");
        audio.gemMoveSound = Make<AudioSource>("GemMoveSound", audio.transform);
        // There are three blast sounds, so AudioManager's Math.Min makes every combo of 2 or more
        // reuse the last one: combo 5 plays index 2.
        audio.gemBlastSounds = Enumerable.Range(1, 3).Select(i => Make<AudioSource>("GemBlastSound" + i, audio.transform)).ToArray();
        audio.bgms = Enumerable.Range(1, 2).Select(i => Make<AudioSource>("Music" + i, audio.transform)).ToArray();

        Transform board = Make("Board").transform;
        // Each of the 49 cells sits at its own whole-number position (x, y), the same grid
        // Program.Screen rebuilds by rounding gem positions.
        for (int x = 0; x < 7; x++)
        {
            for (int y = 0; y < 7; y++)
            {
                Cell cell = Make<Cell>("Cell", board);
                cell.x = x;
                cell.y = y;
                cell.gameObject.layer = LayerMask.NameToLayer("Cell");
                cell.transform.position = new Vector3(x, y);
            }
        }

        // Each gem is first made in the scene and then turned into a prefab, which takes it and
        // its Mesh out of the scene; so Screen never draws these and they never update. Index 0
        // holds colour 1.
        vb.gemPrefabs = Enumerable.Range(1, 5).Select(c => Engine.Prefab(Gem(c, null).gameObject)).ToArray();
        // One spawn effect and one blast effect per colour, five each, all alike here; like every
        // Effect they are prefabs with a life time.
        vb.spawnEffect = Enumerable.Range(1, 5).Select(c => Effect("SpawnEffect", 1)).ToArray();
        vb.blastEffect = Enumerable.Range(1, 5).Select(c => Effect("BlastEffect", 1)).ToArray();
        vb.distortionEffect = Effect("DistortionEffect", 1);
        vb.scoreText = Effect("ScoreText", 2.5f);
        vb.scoreText.AddComponent<Text>();
        vb.debris = Effect("Debris", 3);
        vb.debris.AddComponent<PowerUp5Debris>().speed = 20;
        vb.sphere = Effect("Sphere", 5);
        PowerUp6Sphere sphere = vb.sphere.AddComponent<PowerUp6Sphere>();
        sphere.expandInterval = 0.1f;
        sphere.initRadius = 1;

        score.scoreText = Label("Score", canvas, "0");
        score.anim = Anim(score.scoreText.gameObject);
        Label("BestLabel", canvas, "Best", "Kỷ lục");
        ui.bestText = Label("Best", canvas, "");
        ui.starText = Label("Star", canvas, "");
        ui.praiseText = Effect("PraiseText", 3).AddComponent<Text>();
        ui.praiseTextEffect = Effect("PraiseEffect", 1);
        // The message bar starts in Hide, so its Message text stays off the screen until the bar
        // shows.
        ui.messageBarAnim = Anim(Make("MessageBar", canvas), "Hide");
        ui.messageText = Label("Message", ui.messageBarAnim.transform, "");

        Button saveAndQuitButton = Press("SaveAndQuit", canvas);
        // SaveAndQuit lives on the button's own object, and its error label t sits on the canvas.
        SaveAndQuit saveAndQuit = saveAndQuitButton.gameObject.AddComponent<SaveAndQuit>();
        saveAndQuit.t = Label("SaveError", canvas, "");
        saveAndQuitButton.onClick.AddListener(saveAndQuit.SaveAndBackToMainMenu);

        Button howToPlay = Press("HowToPlay", canvas);
        CustomToggle howToPlayToggle = Toggle(howToPlay);
        HowToPlayPanelToggler toggler = howToPlay.gameObject.AddComponent<HowToPlayPanelToggler>();
        // The panel toggler runs before the check mark flips, in the order the listeners are
        // added.
        howToPlay.onClick.AddListener(toggler.Toggle);
        howToPlay.onClick.AddListener(howToPlayToggle.Toggle);

        ButtonGroup group = Group("Settings", canvas, "Music", "Sound", "Good", "Beautiful", "Fantastic");
        CustomToggle[] toggles = group.buttons.Select(Toggle).ToArray();
        setting.playMusicToggle = toggles[0];
        setting.playSoundToggle = toggles[1];
        setting.goodGraphicToggle = toggles[2];
        setting.beautifulGraphicToggle = toggles[3];
        setting.fantasticGraphicToggle = toggles[4];
        // Each graphics toggle (indices 2 to 4) lists the other two as its siblings: toggles[2]
        // gets toggles[3] and toggles[4]. ToArray runs the Where inside each pass, while i still
        // holds that pass's value. Music and sound keep the empty sibling list that Toggle gives.
        for (int i = 2; i < 5; i++)
        {
            toggles[i].sibbling = toggles.Skip(2).Where(t => t != toggles[i]).ToArray();
        }
        group.buttons[0].onClick.AddListener(setting.ToggleMusic);
        group.buttons[0].onClick.AddListener(toggles[0].Toggle);
        group.buttons[1].onClick.AddListener(setting.ToggleSound);
        group.buttons[1].onClick.AddListener(toggles[1].Toggle);
        group.buttons[2].onClick.AddListener(setting.EnableGoodGraphicLevel);
        group.buttons[3].onClick.AddListener(setting.EnableBeautifulGraphicLevel);
        group.buttons[4].onClick.AddListener(setting.EnableFantasticGraphicLevel);
        // SaveSetting is added last to every button, so it runs after the change. Pressing Good
        // runs EnableGoodGraphicLevel, then toggles[2].Check, then SaveSetting.
        for (int i = 0; i < 5; i++)
        {
            if (i >= 2) group.buttons[i].onClick.AddListener(toggles[i].Check);
            group.buttons[i].onClick.AddListener(setting.SaveSetting);
        }

        // The order Record, StopRecord, Preview, Share matches rec[0] to rec[3] below.
        Button[] rec = new[] { "Record", "StopRecord", "Preview", "Share" }.Select(n => Press(n, canvas)).ToArray();
        rec[0].onClick.AddListener(recorder.StartRecord);
        rec[1].onClick.AddListener(recorder.StopRecord);
        rec[2].onClick.AddListener(recorder.Preview);
        rec[3].onClick.AddListener(recorder.Share);
        RecAnim recIcon = Make<Image>("RecIcon", canvas).gameObject.AddComponent<RecAnim>();
        recIcon.img = recIcon.GetComponent<Image>();
        recIcon.interval = 1;

        Text testText = Label("Test", canvas, "");
        // The Test component sits on the Test label; TestSpawn and TestClear call its Instan and
        // Destr, and SpawnCustom calls Main.
        Test test = testText.gameObject.AddComponent<Test>();
        Press("TestSpawn", canvas).onClick.AddListener(test.Instan);
        Press("TestClear", canvas).onClick.AddListener(test.Destr);
        Press("SpawnCustom", canvas).onClick.AddListener(main.SpawnCustom);

        PanelController howToPlayPanel = Panel("HowToPlayInShort", canvas,
            "Move a gem along a free path. When the three other cells around a gem hold the element that it overcomes, those three are collected.",
            "Di chuyển viên ngọc theo đường trống. Khi ba ô còn lại quanh một viên ngọc chứa nguyên tố mà nó khắc, ba viên đó được thu.");

        PanelController saveMe = Panel("SaveMe", canvas, "Watch a video to clear two colours?", "Xem video để xóa hai màu?");
        CountDownAndDissmiss saveMeCountDown = CountDown(saveMe);
        // Watch stops the countdown and hides the panel before the video. The rescue does not come
        // from this lambda: it comes from the reward handler in Ads, which calls Main.lb.SaveMe.
        Press("Watch", saveMe.transform, false).onClick.AddListener(() =>
        {
            saveMeCountDown.Stop();
            ui.HidePanel("SaveMe");
            ads.ShowRewardBasedVideo();
        });
        // This NoThanks shares its name with the one in SaveMeWithStar. Both are built off, so
        // Program's press finds whichever has been made interactable.
        Press("NoThanks", saveMe.transform, false).onClick.AddListener(saveMeCountDown.Dissmiss);

        PanelController saveMeWithStar = Panel("SaveMeWithStar", canvas, "Use a star to clear two colours?", "Dùng một sao để xóa hai màu?");
        CountDownAndDissmiss starCountDown = CountDown(saveMeWithStar);
        Press("UseStar", saveMeWithStar.transform, false).onClick.AddListener(() =>
        {
            starCountDown.Stop();
            ui.HidePanel("SaveMeWithStar");
            // Unlike the video, the star rescue calls the logical board directly.
            lb.SaveMeWithStar();
        });
        Press("NoThanks", saveMeWithStar.transform, false).onClick.AddListener(starCountDown.Dissmiss);

        PanelController quitConfirm = Panel("QuitConfirm", canvas, "Save and quit?", "Lưu và thoát?");
        // Yes reuses the same save-and-quit handler as the SaveAndQuit button.
        Press("Yes", quitConfirm.transform, false).onClick.AddListener(saveAndQuit.SaveAndBackToMainMenu);
        Press("No", quitConfirm.transform, false).onClick.AddListener(() => ui.HidePanel("QuitConfirm"));

        PanelController gameOver = Panel("GameOver", canvas, "Game over", "Hết lượt");
        stat.scoreText = Label("FinalScore", gameOver.transform, "");
        stat.bestScoreTextGameOver = Label("FinalBest", gameOver.transform, "");
        stat.match3Text = Label("Match3", gameOver.transform, "");
        stat.match4Text = Label("Match4", gameOver.transform, "");
        stat.match5Text = Label("Match5", gameOver.transform, "");
        stat.match6Text = Label("Match6", gameOver.transform, "");
        stat.highestComboText = Label("HighestCombo", gameOver.transform, "");
        // The badge gets its animator before it is switched off, so it has one when the game over
        // shows it.
        ui.newRecordBadge = Label("NewRecord", gameOver.transform, "New record!", "Kỷ lục mới!").gameObject;
        Anim(ui.newRecordBadge);
        ui.newRecordBadge.SetActive(false);
        // PlayAgain reloads NewGame through the nav, which starts a fresh scene; Home goes back to
        // MainMenu.
        Press("PlayAgain", gameOver.transform, false).onClick.AddListener(() => nav.LoadScene("NewGame"));
        Press("Home", gameOver.transform, false).onClick.AddListener(() => nav.LoadScene("MainMenu"));

        // The control button already has a Show animator from Group, so Ui keeps it; every other
        // listed button gets a new one.
        Ui(ui, canvas, new[] { howToPlayPanel, saveMe, saveMeWithStar, quitConfirm, gameOver }, group,
            saveAndQuitButton, howToPlay, group.controlButton, rec[0], rec[1], rec[2], rec[3]);
    }

    // Objects that both scenes carry.
    static SceneNav Common()
    {
        // Each scene gets its own skybox, distortion generator and nav, which is why
        // Program.Distort finds a generator in either scene.
        SkyboxManager skybox = Make<SkyboxManager>("Skybox");
        skybox.daySky = new Material { name = "DaySky" };
        skybox.nightSky = new Material { name = "NightSky" };
        Make<DistortionSheetGenerator>("DistortionSheetGenerator");
        return Make<SceneNav>("SceneNav");
    }

    static void Ui(UiManager ui, Transform canvas, PanelController[] panels, ButtonGroup group, params Button[] buttons)
    {
        ui.fonts = fonts;
        ui.flashScreen = Anim(Make("Flash", canvas)).gameObject;
        ui.panel = new PanelDictionary { panels = panels };
        ui.buttonGroup = group;
        ui.buttons = buttons;
        // A button that already has an animator keeps it; every other button gets a new one
        // triggered to Show.
        ui.buttonAnim = buttons.Select(b => b.GetComponent<Animator>() ?? Anim(b.gameObject, "Show")).ToArray();
    }

    static GameObject Make(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        // SetParent with worldPositionStays false keeps the child's local position at the origin
        // of its parent.
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    static T Make<T>(string name, Transform parent = null) where T : Component
    {
        return Make(name, parent).AddComponent<T>();
    }

    static Animator Anim(GameObject go, string state = null)
    {
        Animator anim = go.AddComponent<Animator>();
        // With no state, no trigger is set, so the animator starts in no named state, and Program
        // counts it as neither Show nor Hide.
        if (state != null) anim.SetTrigger(state);
        return anim;
    }

    // A label; with a Vietnamese text it also gets a Localization.
    static Text Label(string name, Transform parent, string english, string vietnamese = null)
    {
        Text text = Make<Text>(name, parent);
        text.text = english;
        if (vietnamese != null)
        {
            Localization localization = text.gameObject.AddComponent<Localization>();
            localization.text = text;
            // Index 0 is English and index 1 Vietnamese, the same order as the fonts.
            localization.str = new[] { english, vietnamese };
        }
        return text;
    }

    static Button Press(string name, Transform parent, bool interactable = true)
    {
        Button button = Make<Button>(name, parent);
        button.interactable = interactable;
        return button;
    }

    static CustomToggle Toggle(Button button)
    {
        CustomToggle toggle = button.gameObject.AddComponent<CustomToggle>();
        toggle.checkMark = Make<Image>("CheckMark", button.transform);
        // Siblings start empty; NewGame later replaces them for the graphics toggles.
        toggle.sibbling = new CustomToggle[0];
        return toggle;
    }

    // A collapsed group: its control button shows, its buttons are hidden and off.
    static ButtonGroup Group(string name, Transform parent, params string[] buttons)
    {
        ButtonGroup group = Make<ButtonGroup>(name, parent);
        group.autoCollapseDelay = 6;
        group.controlButton = Press(name + "Button", group.transform);
        // Pressing the control button expands the group; collapsing is left to the group and its
        // delay.
        group.controlButton.onClick.AddListener(() => group.Expand(true));
        group.controlButtonAnim = Anim(group.controlButton.gameObject, "Show");
        group.buttons = buttons.Select(b => Press(b, group.transform, false)).ToArray();
        // Each member button is off and in Hide, so the screen lists only the control button until
        // the group expands.
        group.buttonAnim = group.buttons.Select(b => Anim(b.gameObject, "Hide")).ToArray();
        return group;
    }

    // A hidden panel with its title; its buttons are added off.
    static PanelController Panel(string name, Transform parent, string english, string vietnamese)
    {
        PanelController panel = Make<PanelController>(name, parent);
        // panelName is the same string as the object name, so HidePanel("SaveMe") in NewGame finds
        // the panel built with the name "SaveMe".
        panel.panelName = name;
        Anim(panel.gameObject, "Hide");
        Label(name + "Text", panel.transform, english, vietnamese);
        return panel;
    }

    static CountDownAndDissmiss CountDown(PanelController panel)
    {
        CountDownAndDissmiss countDown = panel.gameObject.AddComponent<CountDownAndDissmiss>();
        countDown.panelController = panel;
        // Every countdown panel gets the same time of 5 and its own animated Time label.
        countDown.time = 5;
        countDown.timeText = Label("Time", panel.transform, "");
        countDown.timeAnim = Anim(countDown.timeText.gameObject);
        return countDown;
    }

    // A gem with its child "Mesh" holding the animator and the particles.
    static Gem Gem(int color, Transform parent)
    {
        // The object is named after the colour's enum value. The Mesh child is what Program.Screen
        // checks when it decides whether a gem shows.
        Gem gem = Make<Gem>(((Gem.GemColor)color).ToString(), parent);
        gem.color = (Gem.GemColor)color;
        GameObject mesh = Make("Mesh", gem.transform);
        mesh.AddComponent<Animator>();
        mesh.AddComponent<ParticleSystem>();
        return gem;
    }

    // A prefab that removes itself after its life time.
    static GameObject Effect(string name, float life)
    {
        GameObject effect = Make(name);
        effect.AddComponent<AutoDestruct>().timeToDestruct = life;
        // The effect is returned already as a prefab, so it is never updated or found until
        // something copies it.
        return Engine.Prefab(effect);
    }
}
