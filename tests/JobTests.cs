/*
 * Plays the game through its scenes on the stub frame loop, with one test per behaviour. Most
 * tests start with Host.Start or Play.Start and then send text commands such as "click Name", "key
 * X", "hold Space" and "release Space" through Play.Start and Play.Do. They then check the scene
 * name, the settings, piece squares, lit squares, UI state and the sounds recorded. Play.Sounds is
 * expected to hold only the clips from the latest Start or Do, because each test compares it with
 * just the clips of that last step.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>One test a job of shared/JOBS.md, played through the example's scenes.</summary>
public class JobTests
{
    [Fact]
    public void SplashSoundThenLogoFadeThenMainMenu()
    {
        Host.Start();
        Assert.Equal("splash", Play.Scene);
        Assert.Equal(new[] { "splash" }, Play.Sounds());
        Image logo = Play.Get<Image>("Logo");
        // Time.time is never reset between tests, so timings are measured from this start. A
        // fadeBegan of 0 means the logo has not yet started fading.
        float start = Time.time, fadeBegan = 0;
        while (Play.Scene == "splash" && Time.time - start < 5)
        {
            EngineLoop.Frame();
            // This records the first frame on which the logo's alpha drops below 1.
            if (fadeBegan == 0 && logo.color.a < 1) fadeBegan = Time.time - start;
        }
        Assert.Equal("MainMenu", Play.Scene);
        // The 1.5 s sound plus 0.4 s gives 1.9 s. The range leaves room for 0.02 s frame steps and
        // for the frame on which the fade is first seen.
        Assert.InRange(fadeBegan, 1.85f, 2.0f);            // the 1.5 s splash sound, then 0.4 s
        // 1.9 s plus the 0.2 s fade gives 2.1 s, and the scene load happens at the end of a frame.
        Assert.InRange(Time.time - start, 2.05f, 2.2f);    // and the 0.2 s fade
    }

    [Fact]
    public void MainMenuQualityNewGameAndQuit()
    {
        Play.Start("click Quality");
        // Clicking Quality drops the quality, so the four camera effects start out disabled, and
        // key Q turns them back on.
        Assert.False(Play.Settings.qualityHigh);
        Assert.Equal(new[] { "optionSwitch" }, Play.Sounds());
        GameObject menuCamera = GameObject.Find("Main Camera");
        Behaviour[] effects = { menuCamera.GetComponent<Antialiasing>(), menuCamera.GetComponent<VignetteAndChromaticAberration>(),
                                menuCamera.GetComponent<BloomAndFlares>(), menuCamera.GetComponent<ScreenSpaceAmbientObscurance>() };
        Assert.All(effects, effect => Assert.False(effect.enabled));
        Play.Do("key Q");
        Assert.All(effects, effect => Assert.True(effect.enabled));

        Play.Do("key N");
        Assert.Equal("newGameMenu", Play.Scene);
        Assert.Equal(new[] { "newGame" }, Play.Sounds());

        Play.Start("click Quit");
        Assert.True(Host.Quit);
        Assert.Equal(new[] { "quitSound" }, Play.Sounds());
    }

    [Fact]
    public void MusicButtonStopsAndStartsTheMusicWithAClickOnlyWhileSoundsAreOn()
    {
        Play.Start("click MusicBox");
        AudioSource music = Play.Get<AudioSource>("MusicBox");
        Assert.False(music.isPlaying);
        Assert.Equal("musicOff", Play.Get<Image>("MusicBox").sprite.name);
        Assert.Equal(new[] { "guiButtonToggle" }, Play.Sounds());

        // Two clicks are made but only one guiButtonToggle is expected: the MusicBox click comes
        // after BoomBox has switched sounds off, yet the menu music still starts.
        Play.Do("click BoomBox", "click MusicBox");
        Assert.True(music.isPlaying);
        Assert.Equal("musicOn", Play.Get<Image>("MusicBox").sprite.name);
        Assert.Equal(new[] { "guiButtonToggle", "menuMusic" }, Play.Sounds());
    }

    [Fact]
    public void SoundButtonSilencesEveryOtherSound()
    {
        Play.Start("click BoomBox");
        Assert.False(Play.Settings.soundsOn);
        Assert.Equal("soundsOff", Play.Get<Image>("BoomBox").sprite.name);
        Assert.Equal(new[] { "guiButtonToggle" }, Play.Sounds());

        // With sounds off, a whole path to the table and a move play no clip except the table
        // music.
        Play.Do("click New Game", "click Two Player", "click Gold King", "click C2", "key T");
        Assert.Equal(new[] { "tableMusic" }, Play.Sounds());

        Play.Do("click BoomBox");
        Assert.True(Play.Settings.soundsOn);
        Assert.Equal("soundsOn", Play.Get<Image>("BoomBox").sprite.name);
        Assert.Equal(new[] { "guiButtonToggle" }, Play.Sounds());
    }

    [Fact]
    public void SettingsOutliveSceneLoadsAndAReleasedClickDropsTheSelection()
    {
        // The Space press finds no selected button, because the released click dropped the
        // selection. So MusicBox is not pressed a second time and the music stays off.
        Play.Start("click Quality", "click MusicBox", "key Space");
        Assert.Null(EventSystem.current.currentSelectedGameObject);
        Assert.False(Play.Settings.musicOn);
        SettingsContainer settings = Play.Settings;

        Play.Do("click New Game", "click Two Player");
        // The same settings object survives both scene loads, and the low quality and music-off
        // choices from the menu carry over to the table.
        Assert.Same(settings, Play.Settings);
        Assert.False(Play.Get<AudioSource>("MusicBox").isPlaying);
        Assert.False(Play.Keys.setDressing.activeSelf);
        Assert.Equal(LightShadows.None, Play.Keys.keyLight.shadows);
    }

    [Fact]
    public void NewGameMenuSetsDifficultyAndModeThenLoadsTheTable()
    {
        // Each menu key loads the table as a single-player game at its difficulty: N 0, A 1, S 2,
        // E 4.
        foreach ((string key, int difficulty) in new[] { ("N", 0), ("A", 1), ("S", 2), ("E", 4) })
        {
            Play.Start("key N", "key " + key);
            Assert.Equal("table", Play.Scene);
            Assert.Equal(difficulty, Play.Settings.difficulty);
            Assert.True(Play.Settings.singlePlayer);
            Assert.Equal("newGame", Play.Sounds()[0]);
        }

        // Holding Space on the new game menu is expected to show the gold cursor and relabel
        // Expert. A click on Expert while Space is still held then gives difficulty 6.
        Play.Start("click New Game", "hold Space");
        Assert.True(Cursor.visible);
        Assert.Equal("goldCursor", Cursor.current.name);
        Assert.Equal("SINGLE PLAYER GAME\nVS. IMPOSSIBLE! AI", GameObject.Find("Expert").GetComponentInChildren<Text>().text);
        Play.Do("click Expert", "release Space");
        Assert.Equal(6, Play.Settings.difficulty);

        Play.Start("click New Game", "click Two Player");
        Assert.Equal("table", Play.Scene);
        Assert.False(Play.Settings.singlePlayer);

        Play.Start("click New Game");
        // Escape on the new game menu quits with the quit sound.
        Play.Do("key Escape");
        Assert.True(Host.Quit);
        Assert.Equal(new[] { "quitSound" }, Play.Sounds());
    }

    [Fact]
    public void SelectingGlowingAndMovingAPiecePassesTheTurn()
    {
        Play.Start("click New Game", "click Two Player");
        Play.Do("click Gold Priest L");
        Assert.Equal(new[] { "pickUp" }, Play.Sounds());
        Assert.True(Play.Lifted("Gold Priest L"));
        // The lit squares are compared in this order, so Play.Lit is expected to list them sorted.
        Assert.Equal(new[] { "A2", "B2", "B3", "C2", "D3" }, Play.Lit());

        Play.Do("click Gold King");
        Assert.False(Play.Lifted("Gold Priest L"));
        Assert.True(Play.Lifted("Gold King"));
        Assert.Equal(new[] { "A3", "B2", "C2", "C3", "C4", "D2", "E3" }, Play.Lit());

        // E4 is not among the king's lit squares, so clicking it puts the king down with no move
        // made.
        Play.Do("click E4");
        Assert.False(Play.Lifted("Gold King"));
        Assert.Empty(Play.Lit());
        Assert.Equal(new[] { "putDown" }, Play.Sounds());

        Play.Do("click Gold Priest L", "click B3");
        Assert.True(Play.At("Gold Priest L", "B3"));
        Assert.False(Play.Turn.goldTurn);
        // The move passes the turn to red and turns the camera pivot to 180 degrees. Clicks stay
        // on because two players share the board.
        Assert.Equal(180, Play.PivotAngle, 0.01);
        Assert.True(Play.Turn.clicksOn);

        // On red's turn a gold piece cannot be lifted, but the red king can.
        Play.Do("click Gold King");
        Assert.False(Play.Lifted("Gold King"));
        Play.Do("click Red King");
        Assert.True(Play.Lifted("Red King"));
    }

    [Fact]
    public void CapturesFillTheGravesAndTheFifthEndsTheGame()
    {
        Play.Start("click New Game", "key N");
        // Only the red king is left on the board, so each gold piece that steps to C4 is taken by
        // it.
        foreach (string piece in Play.Red.Where(piece => piece != "Red King")) Play.Place(piece, "dead");
        string[] gold = { "Gold Guard L", "Gold Priest L", "Gold Priest R", "Gold Guard R", "Gold King" };
        // Gold pieces fill Gold Grave 1 to 4 in order. The fifth taken is the king, which goes to
        // Gold Grave END, so the loop stops before the grave check.
        for (int capture = 1; capture <= 5; capture++)
        {
            // Red's lone king on C5 takes the gold piece that steps up to C4.
            Play.Place("Red King", "C5");
            Play.Place(gold[capture - 1], "C3");
            Play.Do("click " + gold[capture - 1], "click C4");
            if (capture == 5) break;
            Assert.True(Play.At(gold[capture - 1], "Gold Grave " + capture));
            Assert.Contains("die", Play.Sounds());
        }

        Assert.True(Play.Turn.gameOver);
        Assert.Equal("RED WINS", Play.Get<Text>("Game Over").text);
        Assert.Contains("lose", Play.Sounds());
        Assert.True(Play.At("Gold King", "Gold Grave END"));
        Assert.True(Play.At("Red King", "C4"));
        Assert.True(Play.Get<CameraPivot>("Camera Pivot").pivotOn);
        // At game over the camera's field of view is expected to drop below 60, the stub camera's
        // starting value.
        Assert.True(Play.Keys.mainCamera.fieldOfView < 60);
        Assert.False(Play.Shown("HelpButton"));
        Assert.False(Play.Get<Image>("MusicBox").enabled);

        Play.Do("key N");
        Assert.Equal("newGameMenu", Play.Scene);
    }

    [Fact]
    public void LoneKingsDrawOnTheSixthMove()
    {
        Play.Start("click New Game", "click Two Player");
        foreach (string piece in Scenes.Pieces.Where(piece => !piece.EndsWith("King"))) Play.Place(piece, "dead");
        // These ten clicks make five moves with kings only, and the game goes on. The sixth move,
        // made next, ends it in a draw.
        Play.Do("click Gold King", "click B1", "click Red King", "click B5", "click Gold King", "click C1",
                "click Red King", "click C5", "click Gold King", "click B1");
        Assert.False(Play.Turn.gameOver);

        Play.Do("click Red King", "click B5");
        Assert.True(Play.Turn.gameOver);
        Assert.Equal("RA", Play.Get<Text>("Game Over").text);
        Assert.True(Play.Shown("DrawExtra1"));
        Assert.Contains("drawTrumpet", Play.Sounds());
    }

    [Fact]
    public void UndoTakesTheLastMoveBack()
    {
        // Key U takes back the priest's move, so the board, turn and camera are as they were
        // before it.
        Play.Start("click New Game", "click Two Player", "click Gold Priest L", "click B3", "key U");
        Assert.True(Play.At("Gold Priest L", "B1"));
        Assert.True(Play.Turn.goldTurn);
        Assert.Equal(0, Play.PivotAngle, 0.01);
        Assert.True(Play.Turn.clicksOn);
    }

    [Fact]
    public void EachComputerOpponentAnswersWithALegalRedMove()
    {
        Play.Start("click New Game", "click Novice");
        // The red squares are captured before the move so that Play.AssertOneLegalRedMove can
        // compare against them.
        var before = Play.RedSquares();
        Play.Do("click Gold Guard L", "click A2");
        Play.AssertOneLegalRedMove(before);
        Assert.True(Play.Turn.goldTurn && Play.Turn.clicksOn);

        // The medium AI opens with an outside guard when there is nothing to take.
        Play.Start("click New Game", "click Apprentice", "click Gold Guard L", "click A2");
        Assert.True(Play.At("Red Guard L", "D4") || Play.At("Red Guard R", "B4"));

        // A red piece with nowhere to go is passed over and one with a single square takes it: the
        // medium AI's first listed defender, and the easy AI's random pick (one in four here), so
        // tried again and again.
        Play.Start("click New Game", "click Apprentice", "click Gold Guard L", "click A2");
        // Trials 0 to 7 face the Apprentice opponent and trials 8 to 23 the Novice opponent
        // started at trial 8. Red Priest R stands on A4 only in trial 0 and from trial 8 on;
        // otherwise it is off the board.
        for (int trial = 0; trial < 24; trial++)
        {
            if (trial == 8) Play.Start("click New Game", "click Novice");
            string redPriestR = trial == 0 || trial >= 8 ? "A4" : "dead";
            string[] squares = { "A1", "C1", "D1", "E2", "dead", "A5", "B5", "B4", redPriestR, "dead" };
            // The first ten names in Scenes.Pieces are placed index by index on these squares, two
            // of them off the board.
            for (int i = 0; i < 10; i++) Play.Place(Scenes.Pieces[i], squares[i]);
            before = Play.RedSquares();
            Play.Do("click Gold Priest R", "click E3");
            Play.AssertOneLegalRedMove(before);
        }

        // The engine shows its thinking sprite, and sees the king that stepped into reach.
        Play.Start("click New Game", "click Skilled", "click Gold King");
        // The stub camera maps screen (x, y) to table (x, z), so this click lands at table point x
        // 2, z 4.
        Input.mousePosition = new Vector3(2, 4, 0);
        Input.PressKey(KeyCode.Mouse0);
        bool thinking = false;
        // Frames run until the Thinking sprite shows, for at most 200 frames, which is 4 s of stub
        // time.
        for (int frame = 0; frame < 200 && !thinking; frame++)
        {
            EngineLoop.Frame();
            thinking = Play.Shown("Thinking");
        }
        Input.ReleaseKey(KeyCode.Mouse0);
        // After the release, the test waits until the game settles and the engine's reply is made,
        // which takes the king to Gold Grave 1.
        Host.Settle();
        Assert.True(thinking);
        Assert.False(Play.Shown("Thinking"));
        Assert.True(Play.At("Gold King", "Gold Grave 1"));
    }

    [Fact]
    public void ComputerMoveButtonPlaysGoldsMove()
    {
        Play.Start("click New Game", "click Skilled");
        var redBefore = Play.RedSquares();
        Play.Do("click ComputerMove");
        // The second character of a square name is its row, so exactly one gold piece is expected
        // off row 1 after the button makes gold's move.
        Assert.Single(Scenes.Pieces, piece => piece.StartsWith("Gold") && Play.SquareOf(piece)[1] != '1');
        Play.AssertOneLegalRedMove(redBefore);
        Assert.True(Play.Turn.goldTurn);
    }

    [Fact]
    public void TableKeysAndHelpButton()
    {
        // Key Q at the table lowers the quality: set dressing and depth of field go off and
        // shadows are turned off.
        Play.Start("click New Game", "click Two Player", "key Q");
        Assert.False(Play.Keys.setDressing.activeSelf);
        Assert.False(Play.Keys.mainCamera.GetComponent<DepthOfField>().enabled);
        Assert.Equal(LightShadows.None, Play.Keys.keyLight.shadows);
        Play.Do("key T");
        Assert.True(Play.Keys.spriteCamera.enabled);
        Play.Do("key I");
        Assert.True(Play.Shown("Instructions") && Play.Keys.instructionsCamera.enabled);
        Play.Do("key Escape");
        Assert.False(Play.Shown("Instructions"));

        // The pivot is turned by hand so that key R has something to reset, and the reset plays
        // cameraReset.
        GameObject.Find("Camera Pivot").transform.eulerAngles = new Vector3(0, 90, 0);
        Play.Do("key R");
        Assert.Equal(0, Play.PivotAngle, 0.01);
        Assert.Equal(new[] { "cameraReset" }, Play.Sounds());

        Play.Do("key N");
        Assert.True(Play.Shown("New Game Prompt"));
        // N a second time closes the new game prompt, and Escape then opens the quit prompt.
        Play.Do("key N", "key Escape");
        Assert.False(Play.Shown("New Game Prompt"));
        Assert.True(Play.Shown("Quit Prompt"));
        Play.Do("key Escape", "click HelpButton");
        Assert.False(Play.Shown("Quit Prompt"));
        Assert.True(Play.Shown("HelpMenuWithUndo"));
        // The help menu is closed, then N and Y confirm a new game, which goes back to the new
        // game menu.
        Play.Do("click HelpButton", "key N", "key Y");
        Assert.Equal(new[] { "guiButtonToggle", "quitDrum", "shout" }, Play.Sounds());
        Assert.Equal("newGameMenu", Play.Scene);

        Play.Start("click New Game", "click Two Player");
        Play.Do("key Escape", "key Y");
        Assert.True(Host.Quit);
        // Escape and Y quit from the table, and quitDrum is expected twice, once for each key.
        Assert.Equal(new[] { "quitDrum", "quitDrum" }, Play.Sounds());
    }
}
