/*
 * Lays out every object of the game scene under the engine in Engine, sets each script's fields
 * the way the scene would, then loads the scene and runs one frame. After that, Find maps a path
 * suffix to an object and prefers one the player can see. The command methods turn clicks, drags
 * and waits into engine calls plus frames, and print the hierarchy back as text. Something counts
 * as seen when it is active in the hierarchy and no ancestor's Animator has no trigger yet or last
 * got Hide. Load must come first, and it can be run again because it starts from an empty scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

// The game's scene, built in code as the engine would load it: the real components of src/ with
// their fields set as the scene sets them; blank placeholders stand for the art. Then the engine's
// part: frames, clicks, drags, and a look at what the screen shows.
public static class GameScene
{
    public const float FrameTime = 1f / 60f;

    public static void Load(bool isDeleteAllKey = false)
    {
        // Clears the engine's object and component lists and its loaded flag, so a second Load
        // starts empty; without this, Find and Look would also see the previous scene's objects.
        Engine.NewScene();

        // Until Engine.Load, AddComponent, SetActive and parent changes skip Sync, so no Awake or
        // OnEnable runs while building and every field below is set before they do.
        GameObject managers = Node("Managers");
        SaveManager saveManager = Node("SaveManager", managers).AddComponent<SaveManager>();
        saveManager.nameProject = "CreamInTheFace";
        saveManager.reskinIndex = "0";
        saveManager.isDeleteAllKey = isDeleteAllKey;
        GameManager gameManager = Node("GameManager", managers).AddComponent<GameManager>();
        GameObject forex = Node("Forex", managers);
        forex.AddComponent<ForexController>();
        // TimerToNextCharge shares this object with ForexController; it gets two text targets
        // further down, one in the main menu and one on the win panel.
        TimerToNextCharge timer = forex.AddComponent<TimerToNextCharge>();
        timer.intervalBetweenGetBall = 10;
        timer.rusLabel = "Следующий заряд через";
        timer.engLabel = "Next charge in";
        Node("AdsManager", managers).AddComponent<AdsManager>();

        GameObject mainCamera = Node("Main Camera");
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();
        gameManager.webCamera = Node("WebCamera").AddComponent<Camera>();
        // The web camera starts disabled, which Look prints as off, and the background canvas is
        // given this camera as its world camera.
        gameManager.webCamera.enabled = false;
        gameManager.backgroundCanvas = Node("BackgroundCanvas").AddComponent<Canvas>();
        gameManager.backgroundCanvas.worldCamera = gameManager.webCamera;
        GameObject cameraBackground = Node("WebCameraBackground");
        cameraBackground.AddComponent<MeshRenderer>();
        // BackWebCamera.ActiveAr fetches the Renderer of its own object, so the MeshRenderer must
        // sit on this same object.
        gameManager.backWebCamera = cameraBackground.AddComponent<BackWebCamera>();

        // 3D machines, creams and the players' face photos
        GameObject machineStandard = gameManager.machineStandard = Node("MachineStandard", null, false);
        DrawLineIn3D guide = machineStandard.AddComponent<DrawLineIn3D>();
        // The machine starts inactive, and DrawGizmos calls OnDrawGizmos only on components that
        // are on, so any guide lines it draws reach Look only once the machine is activated.
        guide.isLineX = guide.isLineZ = true;
        gameManager.arrowHorizontalMachineStandard = Node("ArrowHorizontal", machineStandard).transform;
        gameManager.arrowVerticalMachineStandard = Node("ArrowVertical", machineStandard).transform;
        // A rotation of 60 on z, which Look lists as angles because it is non-zero.
        gameManager.arrowVerticalMachineStandard.localEulerAngles = new Vector3(0, 0, 60);
        gameManager.creamMachineStandard = Node("Cream", machineStandard);
        gameManager.rendersMachineStandard = new List<MeshRenderer> { Mesh("Dome1", machineStandard), Mesh("Dome2", machineStandard) };
        gameManager.creamOnFacePlayer1 = Node("CreamOnFacePlayer1", null, false);
        gameManager.creamOnFacePlayer2 = Node("CreamOnFacePlayer2", null, false);
        GameObject machineRoulette = gameManager.machineRoulette = Node("MachineRoulette", null, false);
        gameManager.arrowVerticalMachineRoulette = Node("ArrowVertical", machineRoulette).transform;
        GameObject handle = Node("Handle", machineRoulette);
        gameManager.handleMachineRoulette = handle.AddComponent<Animator>();
        gameManager.handleMachineRoulette.AddEvent("startTurn", 0.5f, "CompleteTurnover");
        handle.AddComponent<AnimationEventsFunc>();
        gameManager.creamMachineRoulette = Node("Cream", machineRoulette);
        gameManager.rendersMachineRoulette = new List<MeshRenderer> { Mesh("Dome1", machineRoulette), Mesh("Dome2", machineRoulette) };
        gameManager.creamOnFaceRoulette = Node("CreamOnFaceRoulette", null, false);
        gameManager.leftFacePhoto = Node("LeftFacePhoto", null, false);
        gameManager.leftFacePhoto.transform.localPosition = new Vector3(-2, 0, 0);
        gameManager.rightFacePhoto = Node("RightFacePhoto", null, false);
        gameManager.rightFacePhoto.transform.localPosition = new Vector3(2, 0, 0);
        // MakePhoto puts its captured texture, named Photo, on each renderer in this list, so both
        // face photo objects show the same picture.
        gameManager.backWebCamera.rendersFacePhoto = new List<MeshRenderer>
        {
            gameManager.leftFacePhoto.AddComponent<MeshRenderer>(), gameManager.rightFacePhoto.AddComponent<MeshRenderer>()
        };

        // the screens: only the pre-menu is shown at first
        GameObject canvas = Node("Canvas");
        canvas.AddComponent<Canvas>();
        // Inactive screens get no Awake at load; their components wake the first time they become
        // active in the hierarchy.
        GameObject preMenuScreen = Node("PreMenu", canvas);
        GameObject mainMenuScreen = gameManager.mainMenuScreen = Node("MainMenu", canvas, false);
        GameObject switchModeScreen = Node("SwitchMode", canvas, false);
        GameObject shopScreen = Node("Shop", canvas, false);
        GameObject cameraScreen = Node("CameraScreen", canvas, false);
        GameObject gameScreen = gameManager.gameScreen = Node("GameScreen", canvas, false);
        GameObject adventureScreen = gameManager.adventureScreen = Node("Adventures", canvas, false);

        PreMenu preMenu = preMenuScreen.AddComponent<PreMenu>();
        preMenu.buttonPlay = Button("Play", preMenuScreen, "Играть", "Play");
        preMenu.mainMenuScreen = mainMenuScreen;
        preMenu.isShowLargeBannerMainMenu = true;
        preMenu.buttonMoreGames = Button("MoreGames", preMenuScreen, "Другие игры", "More games");
        preMenu.linkMoreGames = "https://example.com/more-games";
        preMenu.buttonPrivacyPolicy = Button("PrivacyPolicy", preMenuScreen, "Политика конфиденциальности", "Privacy policy");
        preMenu.linkPrivacyPolicy = "https://example.com/privacy-policy";

        MainMenu mainMenu = mainMenuScreen.AddComponent<MainMenu>();
        mainMenu.buttonBack = Button("Back", mainMenuScreen, "Назад", "Back");
        mainMenu.backScreen = preMenuScreen;
        mainMenu.buttonAdventures = Button("Adventures", mainMenuScreen, "Приключения", "Adventures");
        mainMenu.cameraScreen = cameraScreen;
        mainMenu.buttonTwoPlayers = Button("TwoPlayers", mainMenuScreen, "Два игрока", "Two players");
        mainMenu.switchModeTwoPlayersScreen = switchModeScreen;
        mainMenu.buttonMultiplayer = Button("Multiplayer", mainMenuScreen, "Мультиплеер", "Multiplayer");
        mainMenu.camScreen = cameraScreen;
        timer.textTimersToNextBall = new List<Text> { Node("TimerText", mainMenuScreen).AddComponent<Text>() };

        SwitchModeMenu switchMode = switchModeScreen.AddComponent<SwitchModeMenu>();
        switchMode.buttonBack = Button("Back", switchModeScreen, "Назад", "Back");
        switchMode.backScreen = mainMenuScreen;
        switchMode.buttonStandard = Button("Standard", switchModeScreen, "Стандарт", "Standard");
        switchMode.shopScreen = shopScreen;
        switchMode.buttonRoulette = Button("Roulette", switchModeScreen, "Рулетка", "Roulette");

        // SwitchModeMenu gets this ShopMenu by GetComponent on the shop screen itself, so the
        // component has to sit on that object and not on a child.
        ShopMenu shop = gameManager.shopMenu = shopScreen.AddComponent<ShopMenu>();
        shop.buttonBack = Button("Back", shopScreen, "Назад", "Back");
        shop.backScreen = switchModeScreen;
        shop.buttonGame = Button("Game", shopScreen, "Играть", "Play");
        // The shop's game button leads to the camera screen, not straight to the game screen.
        shop.gameScreen = cameraScreen;
        shop.iconProduct = Image("Icon", shopScreen);
        shop.buttonLeftProduct = Button("Left", shopScreen, "<", "<");
        shop.buttonRightProduct = Button("Right", shopScreen, ">", ">");
        shop.productsStandard = Products("Standard");
        shop.productsRoulette = Products("Roulette");
        shop.buttonAds = Button("Video", shopScreen, "Открыть за видео", "Unlock by video");

        CameraInterface cameraInterface = cameraScreen.AddComponent<CameraInterface>();
        cameraInterface.buttonBack = Button("Back", cameraScreen, "Назад", "Back");
        cameraInterface.shopScreen = shopScreen;
        cameraInterface.mainMenuScreen = mainMenuScreen;
        cameraInterface.buttonGame = Button("Game", cameraScreen, "Играть", "Play");
        cameraInterface.gameScreen = gameScreen;
        cameraInterface.adventureScene = adventureScreen;
        cameraInterface.silhouettePlayer1 = Image("Silhouette1", cameraScreen, false).gameObject;
        cameraInterface.silhouettePlayer2 = Image("Silhouette2", cameraScreen, false).gameObject;

        GameMenu gameMenu = gameManager.gameMenu = gameScreen.AddComponent<GameMenu>();
        gameMenu.buttonBack = Button("Back", gameScreen, "Назад", "Back");
        gameMenu.switchModeScreen = switchModeScreen;
        gameMenu.mainMenuScreen = mainMenuScreen;
        gameMenu.buttonPlayer1 = Button("Player1", gameScreen, "Игрок 1", "Player 1", false);
        gameMenu.buttonPlayer2 = Button("Player2", gameScreen, "Игрок 2", "Player 2", false);
        gameMenu.wheelBasis = Node("WheelBasis", gameScreen, false);
        // Drag commands reach only components of the dragged object itself that implement
        // IDragHandler, so a drag has to name this Wheel object, not WheelBasis.
        Node("Wheel", gameMenu.wheelBasis).AddComponent<SwipeController>();
        gameManager.textHeaderTurnPlayer1 = Label("TurnPlayer1", gameScreen, "Ход игрока 1", "Player 1's turn", false);
        gameManager.textHeaderTurnPlayer2 = Label("TurnPlayer2", gameScreen, "Ход игрока 2", "Player 2's turn", false);
        gameManager.faceEnemy = Image("FaceEnemy", gameScreen, false);

        // The win panel stays active, but until its Animator gets a trigger other than Hide,
        // Click, Find and Look treat the objects under it as hidden.
        GameObject panelWin = Node("PanelWin", gameScreen);
        gameManager.panelWin = panelWin.AddComponent<Animator>();
        Label("TextHeaderPlayer1", panelWin, "Победил игрок 1", "Player 1 wins");
        Label("TextHeaderPlayer2", panelWin, "Победил игрок 2", "Player 2 wins");
        Button("Menu", panelWin, "Меню", "Menu");
        Button("Restart", panelWin, "Ещё раз", "Restart");
        timer.textTimersToNextBall.Add(Node("TimerText", panelWin).AddComponent<Text>());
        GameObject charges = Node("Charges", panelWin);
        charges.AddComponent<ForexView>();
        // Five notches, as many as ForexController's default maxCharge.
        for (int i = 1; i <= 5; i++) Image("Notch" + i, charges);

        GameObject panelCompleteRound = Node("PanelCompleteRound", gameScreen);
        gameManager.panelCompleteRound = panelCompleteRound.AddComponent<Animator>();
        Label("TextWinPlayer", panelCompleteRound, "Раунд за вами", "You win the round");
        Label("TextWinAI", panelCompleteRound, "Раунд за соперником", "The rival wins the round");
        Node("TextNumberLevel", panelCompleteRound).AddComponent<Text>();
        Button("Menu", panelCompleteRound, "Меню", "Menu");
        Button("Next", panelCompleteRound, "Дальше", "Next");

        GameObject panelCompleteLevel = Node("PanelCompleteLevel", gameScreen);
        gameManager.panelCompleteLevel = panelCompleteLevel.AddComponent<Animator>();
        Label("TextHeaderComplete", panelCompleteLevel, "Уровень пройден", "Level complete");
        Label("TextHeaderLose", panelCompleteLevel, "Уровень не пройден", "Level failed");
        foreach (string name in new[] { "Substrate", "Star1", "Star2", "Star3" }) Image(name, panelCompleteLevel);
        Button("Menu", panelCompleteLevel, "Меню", "Menu");
        Button("Map", panelCompleteLevel, "Карта", "Map");

        AdventuresMenu adventures = adventureScreen.AddComponent<AdventuresMenu>();
        adventures.faces = new List<Face> { Face("Face1"), Face("Face2") };
        adventures.buttonBack = Button("Back", adventureScreen, "Назад", "Back");
        adventures.backScreen = mainMenuScreen;
        adventures.gameScreen = gameScreen;
        adventures.contentMap = Node("ContentMap", adventureScreen).transform;
        // number carries across parts because the inner loop advances it with no reset: part 1
        // gets Level1 to Level3 and part 2 gets Level4 to Level6.
        for (int part = 1, number = 1; part <= 2; part++)
        {
            GameObject mapPart = Node("Part" + part, adventures.contentMap.gameObject);
            Node("StartMap", mapPart);
            for (int i = 0; i < 3; i++, number++)
            {
                GameObject level = Button("Level" + number, mapPart, number.ToString(), number.ToString()).gameObject;
                foreach (string name in new[] { "Substrate", "Star1", "Star2", "Star3", "PlayerIcon" }) Image(name, level);
            }
        }
        GameObject panelWarning = Node("PanelWarning", adventureScreen);
        adventures.panelWarning = panelWarning.AddComponent<Animator>();
        Label("TextWarning", panelWarning, "Сначала пройдите открытый уровень", "Complete the open level first");

        // Marks the scene loaded and runs Awake and OnEnable of everything active; the frame after
        // it runs Start, then Update, of those components.
        Engine.Load();
        Engine.Frame(FrameTime);
    }

    /// <summary>
    /// Parents the new object before setting its active flag; a null parent leaves it a root.
    /// </summary>
    static GameObject Node(string name, GameObject parent = null, bool active = true)
    {
        GameObject node = new GameObject(name);
        node.transform.parent = parent?.transform;
        node.SetActive(active);
        return node;
    }

    static MeshRenderer Mesh(string name, GameObject parent) => Node(name, parent).AddComponent<MeshRenderer>();

    static Image Image(string name, GameObject parent, bool active = true) => Node(name, parent, active).AddComponent<Image>();

    /// <summary>
    /// The Text starts with the English string, while Localizations is given both strings.
    /// </summary>
    static GameObject Label(string name, GameObject parent, string rus, string eng, bool active = true)
    {
        GameObject label = Node(name, parent, active);
        label.AddComponent<Text>().text = eng;
        Localizations localizations = label.AddComponent<Localizations>();
        localizations._rus = rus;
        localizations._eng = eng;
        return label;
    }

    /// <summary>
    /// A button object carries Text, Localizations, Image and Button, so Look prints its caption
    /// and Find reaches it by its name.
    /// </summary>
    static Button Button(string name, GameObject parent, string rus, string eng, bool active = true)
    {
        GameObject button = Label(name, parent, rus, eng, active);
        button.AddComponent<Image>();
        return button.AddComponent<Button>();
    }

    /// <summary>
    /// Three products per type: for Standard the icons run from StandardMachine1Icon to
    /// StandardMachine3Icon and the textures from StandardMachine1 to StandardMachine3, each 1 by
    /// 1.
    /// </summary>
    static List<Product> Products(string type) => Enumerable.Range(1, 3).Select(i => new Product
    {
        icon = new Sprite { name = type + "Machine" + i + "Icon" },
        textureMashine = new Texture2D(1, 1) { name = type + "Machine" + i }
    }).ToList();

    /// <summary>
    /// Face1, for example, gives the sprites Face1State1, Face1State2 and Face1Pain.
    /// </summary>
    static Face Face(string name) => new Face
    {
        faceAnimState1 = new Sprite { name = name + "State1" },
        faceAnimState2 = new Sprite { name = name + "State2" },
        faceAnimPain = new Sprite { name = name + "Pain" }
    };

    // the object whose path in the hierarchy ends with the given one, a shown one first
    public static GameObject Find(string path)
    {
        // Both sides get a leading slash so only whole names match: Back matches
        // Canvas/MainMenu/Back but not a node named ButtonBack, and MainMenu/Back narrows it to
        // one screen. Matches keep creation order, so when none is shown the earliest made wins,
        // and no match gives null.
        var found = Engine.Objects.Where(node => ("/" + PathOf(node.transform)).EndsWith("/" + path)).ToList();
        return found.FirstOrDefault(Shown) ?? found.FirstOrDefault();
    }

    // active, and in no panel that its animator keeps hidden
    static bool Shown(GameObject node)
    {
        // Only ancestors' animators are checked, not the node's own, so a panel itself can count
        // as shown while its children are hidden.
        for (Transform parent = node.transform.parent; parent != null; parent = parent.parent)
        {
            if (Hides(parent.GetComponent<Animator>())) return false;
        }
        return node.activeInHierarchy;
    }

    /// <summary>
    /// An object with no animator hides nothing; an animator with no trigger yet, or with Hide as
    /// its last trigger, hides its subtree, and any other trigger shows it.
    /// </summary>
    static bool Hides(Animator animator) => animator != null && animator.lastTrigger is null or "Hide";

    /// <summary>
    /// Joins names from the root down, for example Canvas/MainMenu/Back.
    /// </summary>
    static string PathOf(Transform node) => node.parent == null ? node.name : PathOf(node.parent) + "/" + node.name;

    public static string Click(string path)
    {
        Button button = Find(path)?.GetComponent<Button>();
        if (button == null) return "no button " + path;
        // Shown is checked first and short-circuits, so a button under a hidden panel is never
        // invoked; Engine.Click also requires it active and interactable.
        bool reached = Shown(button.gameObject) && Engine.Click(button);
        // A frame runs even when the click did not land. That frame runs Start of any screen the
        // click just activated, which is where menus such as SwitchModeMenu add their listeners.
        // So a button on a newly shown screen responds only after this frame.
        Engine.Frame(FrameTime);
        return reached ? "clicked " + PathOf(button.transform) : PathOf(button.transform) + " can't be clicked now";
    }

    public static string Drag(string path, float deltaY)
    {
        GameObject target = Find(path);
        if (target == null) return "no object " + path;
        // Unlike Click, there is no Shown check here; Engine.Drag simply returns for an inactive
        // target, and the reply says dragged whether or not any handler ran.
        Engine.Drag(target, new Vector2(0, deltaY));
        Engine.Frame(FrameTime);
        return "dragged " + PathOf(target.transform);
    }

    public static void Wait(float seconds)
    {
        // The frame count is seconds divided by 1/60, rounded: 1 second runs 60 frames, 0.5 runs
        // 30, while 0.005 rounds to 0 and a negative value runs none.
        for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Engine.Frame(FrameTime);
    }

    // what the screen shows: the active objects by the hierarchy, then the editor's gizmo lines
    public static string Look()
    {
        StringBuilder screen = new StringBuilder();
        // Roots come in creation order; gizmo lines are cleared and redrawn on every call, from
        // the components that are on at that moment.
        foreach (var root in Engine.Objects.Where(node => node.transform.parent == null)) Describe(root.transform, "", screen);
        Engine.DrawGizmos();
        foreach (var line in Gizmos.lines) screen.AppendLine($"gizmo line {line.color}: {line.from} -> {line.to}");
        return screen.ToString();
    }

    static void Describe(Transform node, string indent, StringBuilder screen)
    {
        GameObject item = node.gameObject;
        // activeSelf is enough here because an inactive parent has already stopped the recursion
        // before its children.
        if (!item.activeSelf) return;
        List<string> parts = new List<string> { indent + item.name };
        if (item.GetComponent<Text>() is Text text && text.enabled) parts.Add("\"" + text.text + "\"");
        Image image = item.GetComponent<Image>();
        if (image?.sprite != null) parts.Add("sprite " + image.sprite.name);
        // Colours are compared by their printed form, so one that prints the same as white is left
        // out.
        if (image != null && image.color.ToString() != Color.white.ToString()) parts.Add("colour " + image.color);
        if (item.GetComponent<Button>() is Button button && !button.interactable) parts.Add("not interactable");
        if (item.GetComponent<Camera>() is Camera camera) parts.Add(camera.enabled ? "on" : "off");
        Animator animator = item.GetComponent<Animator>();
        if (animator != null) parts.Add("animator: " + (animator.lastTrigger ?? "none"));
        Vector3 angles = node.localEulerAngles;
        if (angles.x != 0 || angles.y != 0 || angles.z != 0) parts.Add("angles " + angles);
        if (item.GetComponent<Renderer>()?.material.mainTexture is Texture texture)
        {
            // The live mark shows while a WebCamTexture is playing, as after
            // BackWebCamera.ActiveAr, and goes once MakePhoto stops it.
            parts.Add("texture " + texture.name + (texture is WebCamTexture camTexture && camTexture.isPlaying ? " (live)" : ""));
        }
        screen.AppendLine(string.Join("  ", parts));
        // A hidden panel's own line is printed, with its trigger, but none of its children are.
        if (Hides(animator)) return;
        for (int i = 0; i < node.childCount; i++) Describe(node.GetChild(i), indent + "  ", screen);
    }
}
