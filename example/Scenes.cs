// The game's four scenes, built in code as Unity's scene files would hold them: the objects the
// scripts look up by name, with their public fields wired and their buttons' OnClick set. Art
// (sprites, textures, sound clips) is a blank placeholder with a name.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Builds each scene from code when SceneManager asks for it by name, creating the named objects
/// that Host and the game scripts look up and wiring the references between them.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// This name serves both as a builder key in Register and as the scene Host.Start loads.
    /// </summary>
    public const string First = "splash";
    /// <summary>
    /// Piece builds objects with these names, and Host.PieceAt looks them up in this order,
    /// returning the first one at a place.
    /// </summary>
    public static readonly string[] Pieces = {
        "Gold Guard L", "Gold Priest L", "Gold King", "Gold Priest R", "Gold Guard R",
        "Red Guard L", "Red Priest L", "Red King", "Red Priest R", "Red Guard R" };

    /// <summary>
    /// The cache is never cleared, so a clip's length is fixed by the first request for its name; a
    /// later call with a different length gets the earlier clip.
    /// </summary>
    static readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

    public static void Register()
    {
        SceneManager.builders[First] = Splash;
        SceneManager.builders["MainMenu"] = MainMenu;
        SceneManager.builders["newGameMenu"] = NewGameMenu;
        SceneManager.builders["table"] = Table;
    }

    /// <summary>One clip a name, as one asset serves every scene that uses it.</summary>
    static AudioClip Clip(string name, float length = 0.5f)
    {
        if (!clips.TryGetValue(name, out AudioClip clip)) clips[name] = clip = new AudioClip(name, length);
        return clip;
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        // The parent is set before the local position, so x, y and z are relative to the parent;
        // with no parent they are world coordinates.
        GameObject gameObject = new GameObject(name);
        gameObject.transform.parent = parent;
        gameObject.transform.localPosition = new Vector3(x, y, z);
        return gameObject;
    }

    static Button MakeButton(string name, string label, Transform parent = null)
    {
        GameObject buttonObj = Make(name, parent);
        buttonObj.AddComponent<Image>();
        // The child Text is added only when there is a label; BoomBox and MusicBox pass null, so
        // Screen names their sprite instead of a label.
        if (label != null) Make("Text", buttonObj.transform).AddComponent<Text>().text = label;
        return buttonObj.AddComponent<Button>();
    }

    static void Splash()
    {
        // The logo is created with a RectTransform, so the cast to RectTransform on the LogoID
        // line holds.
        GameObject logo = new GameObject("Logo", typeof(RectTransform), typeof(Image));
        AudioSource sound = logo.AddComponent<AudioSource>();
        sound.clip = Clip("splash", 1.5f);
        sound.playOnAwake = true;
        logo.AddComponent<LogoID>().logo = (RectTransform)logo.transform;
    }

    static void MainMenu()
    {
        // Made once, here, and kept for the whole run by PermanentsManager.
        GameObject permanents = Make("Permanents");
        permanents.AddComponent<PermanentsManager>();
        // This one SettingsContainer is handed to the boom box, the music box and the main menu
        // manager.
        SettingsContainer settings = Make("SettingsContainer", permanents.transform).AddComponent<SettingsContainer>();
        Make("EventSystem", permanents.transform).AddComponent<EventSystem>();

        Button boomBoxButton = MakeButton("BoomBox", null, permanents.transform);
        // This AudioSource is also given to MusicBoxManager and MainMenuManager as their boomBox.
        AudioSource boomBox = boomBoxButton.gameObject.AddComponent<AudioSource>();
        BoomBoxManager boomBoxManager = boomBoxButton.gameObject.AddComponent<BoomBoxManager>();
        boomBoxManager.settingsContainer = settings;
        boomBoxManager.boomBox = boomBox;
        boomBoxManager.guiButtonToggle = Clip("guiButtonToggle");
        boomBoxManager.soundsOnSprite = new Sprite("soundsOn");
        boomBoxManager.soundsOffSprite = new Sprite("soundsOff");
        boomBoxManager.image = boomBoxButton.GetComponent<Image>();
        // The sprite starts as soundsOn, which is the name Screen prints for this label-less
        // button.
        boomBoxManager.image.sprite = boomBoxManager.soundsOnSprite;
        boomBoxButton.onClick.AddListener(boomBoxManager.ToggleSounds);

        Button musicBoxButton = MakeButton("MusicBox", null, permanents.transform);
        AudioSource music = musicBoxButton.gameObject.AddComponent<AudioSource>();
        music.clip = Clip("menuMusic", 60f);
        // The menu music loops and starts on its own; Screen's music line reports this clip while
        // it plays.
        music.loop = true;
        music.playOnAwake = true;
        MusicBoxManager musicBoxManager = musicBoxButton.gameObject.AddComponent<MusicBoxManager>();
        musicBoxManager.settingsContainer = settings;
        musicBoxManager.boomBox = boomBox;
        musicBoxManager.musicBox = music;
        musicBoxManager.guiButtonToggle = Clip("guiButtonToggle");
        musicBoxManager.musicOnSprite = new Sprite("musicOn");
        musicBoxManager.musicOffSprite = new Sprite("musicOff");
        musicBoxManager.image = musicBoxButton.GetComponent<Image>();
        musicBoxManager.image.sprite = musicBoxManager.musicOnSprite;
        musicBoxButton.onClick.AddListener(musicBoxManager.ToggleMusic);

        GameObject menuCamera = Make("Main Camera");
        // The MainCamera tag is what makes this camera Camera.main, which Screen uses to list the
        // image effects.
        menuCamera.tag = "MainCamera";
        menuCamera.AddComponent<Camera>();
        MainMenuManager menu = menuCamera.AddComponent<MainMenuManager>();
        menu.settingsContainer = settings;
        menu.boomBox = boomBox;
        menu.newGame = Clip("newGame");
        menu.optionSwitch = Clip("optionSwitch");
        menu.quitSound = Clip("quitSound");
        // These four effects, each starting enabled, are what Screen lists under image effects for
        // the menu.
        menuCamera.AddComponent<Antialiasing>();
        menuCamera.AddComponent<VignetteAndChromaticAberration>();
        menuCamera.AddComponent<BloomAndFlares>();
        menuCamera.AddComponent<ScreenSpaceAmbientObscurance>();

        // These buttons are root objects, so Host.Click can find them by their names.
        MakeButton("New Game", "NEW GAME").onClick.AddListener(menu.StartNewGame);
        MakeButton("Quality", "QUALITY").onClick.AddListener(menu.ToggleQuality);
        MakeButton("Quit", "QUIT").onClick.AddListener(menu.QuitGame);
    }

    static void NewGameMenu()
    {
        NewGameMenuManager menu = Make("New Game Menu").AddComponent<NewGameMenuManager>();
        menu.newGame = Clip("newGame");
        menu.quitSound = Clip("quitSound");
        menu.goldCursor = new Texture2D("goldCursor");

        MakeButton("Novice", "SINGLE PLAYER GAME\nVS. NOVICE AI").onClick.AddListener(menu.NewGameSinglePlayerNovice);
        MakeButton("Apprentice", "SINGLE PLAYER GAME\nVS. APPRENTICE AI").onClick.AddListener(menu.NewGameSinglePlayerApprentice);
        MakeButton("Skilled", "SINGLE PLAYER GAME\nVS. SKILLED AI").onClick.AddListener(menu.NewGameSinglePlayerSkilled);
        Button expert = MakeButton("Expert", "SINGLE PLAYER GAME\nVS. EXPERT AI");
        expert.onClick.AddListener(menu.NewGameSinglePlayerExpert);
        // expertButton holds the Expert button's label Text, not the Button itself.
        menu.expertButton = expert.GetComponentInChildren<Text>();
        MakeButton("Two Player", "TWO PLAYER GAME").onClick.AddListener(menu.NewGameTwoPlayer);
        // This Quit button belongs to the new game menu; the main menu's Quit is in its own scene,
        // so the name appears only once per scene.
        MakeButton("Quit", "QUIT").onClick.AddListener(menu.QuitGame);
    }

    static void Table()
    {
        GameObject manager = Make("Game Manager");
        manager.AddComponent<AudioSource>().clip = Clip("victory", 2f);
        TurnManager turnManager = manager.AddComponent<TurnManager>();
        KeypressManager keys = manager.AddComponent<KeypressManager>();
        // The hard AI is attached to the Game Manager and given a reference back to the
        // TurnManager.
        turnManager.hardAI = manager.AddComponent<AIhard>();
        turnManager.hardAI.turnManager = turnManager;

        // Squares A1..E5: x is the column (A = 0), z the rank. N looks toward rank 5, E toward column E.
        Dictionary<string, GameObject> squares = new Dictionary<string, GameObject>();
        for (int column = 0; column < 5; column++)
        {
            for (int rank = 1; rank <= 5; rank++)
            {
                // Each square sits at (column, 0, rank), so A1 is at (0, 0, 1) and E5 is at (4, 0,
                // 5).
                GameObject square = Make(SquareName(column, rank), null, column, 0, rank);
                square.AddComponent<NeighborIdentification>();
                // The collider and the light both start off; GlowManager enables the Light on
                // squares a piece can move to.
                square.AddComponent<BoxCollider>().enabled = false;
                square.AddComponent<Light>().enabled = false;
                squares[square.name] = square;
            }
        }
        // Neighbours are linked in a second pass, because every square must already be in the
        // dictionary before they can be looked up.
        foreach (GameObject square in squares.Values)
        {
            // Positions are whole numbers, so casting back to int recovers the exact column and
            // rank.
            int column = (int)square.transform.position.x, rank = (int)square.transform.position.z;
            NeighborIdentification neighbors = square.GetComponent<NeighborIdentification>();
            // TryGetValue leaves a direction null beyond the board's edge, and the ray walk in
            // LookForMoves stops on null; A1, for example, keeps only N, NE and E.
            squares.TryGetValue(SquareName(column, rank + 1), out neighbors.N);
            squares.TryGetValue(SquareName(column + 1, rank + 1), out neighbors.NE);
            squares.TryGetValue(SquareName(column + 1, rank), out neighbors.E);
            squares.TryGetValue(SquareName(column + 1, rank - 1), out neighbors.SE);
            squares.TryGetValue(SquareName(column, rank - 1), out neighbors.S);
            squares.TryGetValue(SquareName(column - 1, rank - 1), out neighbors.SW);
            squares.TryGetValue(SquareName(column - 1, rank), out neighbors.W);
            squares.TryGetValue(SquareName(column - 1, rank + 1), out neighbors.NW);
        }

        // TurnManager's position strings must already name squares at this point; a name that
        // isn't in the dictionary throws here.
        turnManager.goldGuardL = Piece("Gold Guard L", squares[turnManager.goldGuardLpos], turnManager);
        turnManager.goldPriestL = Piece("Gold Priest L", squares[turnManager.goldPriestLpos], turnManager);
        turnManager.goldKing = Piece("Gold King", squares[turnManager.goldKingpos], turnManager);
        turnManager.goldPriestR = Piece("Gold Priest R", squares[turnManager.goldPriestRpos], turnManager);
        turnManager.goldGuardR = Piece("Gold Guard R", squares[turnManager.goldGuardRpos], turnManager);
        turnManager.redGuardL = Piece("Red Guard L", squares[turnManager.redGuardLpos], turnManager);
        turnManager.redPriestL = Piece("Red Priest L", squares[turnManager.redPriestLpos], turnManager);
        turnManager.redKing = Piece("Red King", squares[turnManager.redKingpos], turnManager);
        turnManager.redPriestR = Piece("Red Priest R", squares[turnManager.redPriestRpos], turnManager);
        turnManager.redGuardR = Piece("Red Guard R", squares[turnManager.redGuardRpos], turnManager);

        // Graves beside the board: gold's on the left, red's on the right.
        turnManager.goldGrave1 = Make("Gold Grave 1", null, -2, 0, 1);
        turnManager.goldGrave2 = Make("Gold Grave 2", null, -2, 0, 2);
        turnManager.goldGrave3 = Make("Gold Grave 3", null, -2, 0, 3);
        turnManager.goldGrave4 = Make("Gold Grave 4", null, -2, 0, 4);
        turnManager.goldGraveEND = Make("Gold Grave END", null, -2, 0, 5);
        // Red's graves run the opposite way to gold's, from rank 5 down to END at rank 1.
        turnManager.redGrave1 = Make("Red Grave 1", null, 6, 0, 5);
        turnManager.redGrave2 = Make("Red Grave 2", null, 6, 0, 4);
        turnManager.redGrave3 = Make("Red Grave 3", null, 6, 0, 3);
        turnManager.redGrave4 = Make("Red Grave 4", null, 6, 0, 2);
        turnManager.redGraveEND = Make("Red Grave END", null, 6, 0, 1);

        turnManager.glowControllerDriver = Make("Glow Manager").AddComponent<GlowManager>();
        // The pivot stands over the board's centre square, C3; the camera, as its child at local
        // (0, 8, -4), sits above and behind that centre and turns with it.
        turnManager.pivotDriver = Make("Camera Pivot", null, 2, 0, 3).AddComponent<CameraPivot>();
        turnManager.pivotDriver.turnManager = turnManager;
        GameObject mainCamera = Make("Main Camera", turnManager.pivotDriver.transform, 0, 8, -4);
        mainCamera.tag = "MainCamera";
        // KeypressManager keeps this camera, and Screen reads its field of view through that
        // reference.
        keys.mainCamera = mainCamera.AddComponent<Camera>();
        mainCamera.AddComponent<CameraZoom>();
        mainCamera.AddComponent<ScreenSpaceAmbientObscurance>();
        mainCamera.AddComponent<DepthOfField>();
        mainCamera.AddComponent<VignetteAndChromaticAberration>();
        mainCamera.AddComponent<Antialiasing>();
        // The sprite camera stays enabled, and while it is enabled Screen lists "titles"; the
        // instructions camera starts off.
        keys.spriteCamera = Make("Sprite Camera").AddComponent<Camera>();
        keys.instructionsCamera = Make("Instructions Camera").AddComponent<Camera>();
        keys.instructionsCamera.enabled = false;
        keys.keyLight = Make("Key Light").AddComponent<Light>();
        keys.setDressing = Make("Set Dressing");
        turnManager.thinkingSprite = Make("Thinking");

        // The banner reads the gold win until GameEnd changes it; its front and DrawExtra1 hide with it.
        turnManager.gameOverSprite = Banner("Game Over", null);
        // Both the front text and DrawExtra1 are children of the banner, so they are shown or
        // hidden along with it.
        turnManager.gameOverSpriteFront = Banner("Game Over Front", turnManager.gameOverSprite.transform);
        Make("DrawExtra1", turnManager.gameOverSprite.transform);

        Button help = MakeButton("HelpButton", "?");
        help.onClick.AddListener(keys.HelpButton);
        turnManager.helpButton = help.gameObject;
        // The four help objects are made only by name, for lookup by name elsewhere.
        Make("HelpMenuWithUndo");
        Make("HelpMenuWithUndoBack");
        Make("HelpMenuWithoutUndo");
        Make("HelpMenuWithoutUndoBack");
        keys.quitSprite = Make("Quit Prompt");
        keys.newGameSprite = Make("New Game Prompt");
        keys.instructions = Make("Instructions");
        keys.resetSprite = new Sprite("reset");

        keys.tableMusic = Clip("tableMusic", 60f);
        keys.cameraReset = Clip("cameraReset");
        keys.quitDrum = Clip("quitDrum");
        keys.optionSwitch = Clip("optionSwitch");
        keys.pageTurn = Clip("pageTurn");
        keys.guiButtonToggle = Clip("guiButtonToggle");
        keys.shout = Clip("shout");
        turnManager.drawTrumpet = Clip("drawTrumpet", 2f);
        turnManager.lose = Clip("lose", 2f);

        // This button calls TurnManager.ComputerMove directly; Host.Click can find it under the
        // name ComputerMove.
        MakeButton("ComputerMove", "COMPUTER MOVE").onClick.AddListener(turnManager.ComputerMove);
    }

    /// <summary>
    /// Column 0 is 'A', so (2, 4) gives "C4"; off-board values give names such as "A0" or "F3" that
    /// no square has, which is what makes the neighbour lookups come back empty.
    /// </summary>
    public static string SquareName(int column, int rank) => (char)('A' + column) + rank.ToString();

    /// <summary>A piece with its collider, its base's (and a king's gem) above the square's; guard 0,
    /// priest 1, king 2. Red's colliders start off, as FlipColliders leaves them on gold's turn.</summary>
    static GameObject Piece(string name, GameObject square, TurnManager turnManager)
    {
        // The piece kind is read from its name: Guard is 0, Priest is 1, and anything else is the
        // king, 2.
        int whatAmI = name.Contains("Guard") ? 0 : name.Contains("Priest") ? 1 : 2;
        bool red = name.StartsWith("Red");
        GameObject piece = Make(name, null, square.transform.position.x, 0, square.transform.position.z);
        // The three collider centres sit at heights 0.6 for the body, 0.2 for the base and, on
        // kings only, 1.2 for the gem.
        piece.AddComponent<MeshCollider>().center = new Vector3(0, 0.6f, 0);
        Make(name + " base", piece.transform).AddComponent<MeshCollider>().center = new Vector3(0, 0.2f, 0);
        if (whatAmI == 2) Make(red ? "Red gem" : "Gold gem", piece.transform).AddComponent<SphereCollider>().center = new Vector3(0, 1.2f, 0);

        piece.AddComponent<AudioSource>();
        PieceSelection selection = piece.AddComponent<PieceSelection>();
        selection.pickUp = Clip("pickUp");
        selection.putDown = Clip("putDown");
        selection.die = Clip("die");
        IdentifyMoves moves = piece.AddComponent<IdentifyMoves>();
        moves.whatAmI = whatAmI;
        moves.turnManager = turnManager;
        // Only red pieces get the easy and medium AI components, since the AI plays red.
        if (red)
        {
            AIeasy easy = piece.AddComponent<AIeasy>();
            easy.whatAmI = whatAmI;
            easy.turnManager = turnManager;
            piece.AddComponent<AImedium>();
            // GetComponentsInChildren takes in the base's collider and the red gem's collider, so
            // every collider on a red piece starts disabled.
            foreach (Collider collider in piece.GetComponentsInChildren<Collider>()) collider.enabled = false;
        }
        return piece;
    }

    static GameObject Banner(string name, Transform parent)
    {
        GameObject banner = Make(name, parent);
        // Every banner starts out reading "GOLD WINS" with a letter spacing of 10.
        banner.AddComponent<Text>().text = "GOLD WINS";
        banner.AddComponent<LetterSpacing>().spacing = 10;
        return banner;
    }
}
