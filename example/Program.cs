// The host's part of the game, which Unity plays in the real one: it builds the scenes (Scenes.cs),
// runs frames, turns typed commands into input and prints what the screen shows. One command a
// line: key K, hold K, release K, click NAME.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the game from typed text: Start builds the first scene, Run turns one command into input
/// and frames, and Screen renders the current state as plain text for Main to print.
/// </summary>
public static class Host
{
    /// <summary>
    /// Set only by the Application.quitting handler that Start registers, and cleared by Start;
    /// Settle and Main's read loop both stop once it is true.
    /// </summary>
    public static bool Quit { get; private set; }

    public static void Start()
    {
        EngineLoop.Reset();
        Quit = false;
        Application.quitting += () => Quit = true;
        // Registration has to come before LoadScene, so that the name passed to it already has a
        // builder in SceneManager.builders.
        Scenes.Register();
        SceneManager.LoadScene(Scenes.First);
        // One frame runs straight away, so the splash scene has been updated once before Main
        // prints its first screen.
        EngineLoop.Frame();
    }

    /// <summary>Runs frames for two seconds of game time, then until nothing is pending (a minute at most).</summary>
    public static void Settle()
    {
        // Both limits are fixed from the time on entry: at Time.time 10, frames run at least until
        // 12, then stop as soon as EngineLoop.Busy is false, and never go past 70.
        float atLeast = Time.time + 2f, atMost = Time.time + 60f;
        while (!Quit && Time.time < atMost && (Time.time < atLeast || EngineLoop.Busy)) EngineLoop.Frame();
    }

    /// <summary>Plays one command and settles; false for a line it can't read or a click on nothing.</summary>
    public static bool Run(string command)
    {
        // A split count of 2 keeps everything after the first space as one word, so "click New
        // Game" gives "click" and "New Game".
        string[] words = command.Trim().Split(' ', 2);
        // A single word such as "key", or a blank line, has no second part and is refused.
        if (words.Length < 2) return false;
        if (words[0] == "click")
        {
            if (!Click(words[1])) return false;
        }
        else
        {
            // Enum.TryParse also accepts a number such as "32", but its name then differs from the
            // word, so the round-trip check refuses it.
            if (!Enum.TryParse(words[1], out KeyCode key) || key.ToString() != words[1]) return false;
            // "key" presses, runs exactly one frame with the key down, then releases it; "hold"
            // and "release" only change the key state and leave the frames to Settle.
            if (words[0] == "key")
            {
                Input.PressKey(key);
                EngineLoop.Frame();
                Input.ReleaseKey(key);
            }
            else if (words[0] == "hold") Input.PressKey(key);
            else if (words[0] == "release") Input.ReleaseKey(key);
            else return false;
        }
        // Every accepted command ends here, so each one advances game time by at least two
        // seconds.
        Settle();
        return true;
    }

    /// <summary>A shown UI button is selected and pressed; anything else is a left click on the table
    /// at that object's place, through the main camera.</summary>
    static bool Click(string name)
    {
        GameObject target = GameObject.Find(name);
        if (target == null) return false;
        Button button = target.GetComponent<Button>();
        if (button != null)
        {
            // A button whose Image is disabled counts as not shown, and clicking it fails like
            // clicking nothing; every button built by MakeButton has an Image.
            if (!target.GetComponent<Image>().enabled) return false;
            EventSystem.current.SetSelectedGameObject(target);
            // The button is selected even when it is not interactable, but its listeners run only
            // when it is; Run still reports success either way.
            if (button.interactable) button.onClick.Invoke();
        }
        else
        {
            // Table objects lie on the x-z plane, so their x and z become the mouse's x and y; for
            // example, square C4 at (2, 0, 4) gives the mouse position (2, 4, 0).
            Input.mousePosition = new Vector3(target.transform.position.x, target.transform.position.z, 0);
            Input.PressKey(KeyCode.Mouse0);
            EngineLoop.Frame();
        }
        // This release runs on both paths, so after a button click the left mouse button is also
        // left up.
        Input.ReleaseKey(KeyCode.Mouse0);
        return true;
    }

    public static string Screen()
    {
        StringBuilder screen = new StringBuilder();
        screen.AppendLine($"== {SceneManager.GetActiveScene().name} ==");
        // The played list is cleared right after it is read, so each screen lists only the sounds
        // played since the previous screen.
        screen.AppendLine("sounds: " + (AudioSource.played.Count > 0 ? string.Join(", ", AudioSource.played) : "-"));
        AudioSource.played.Clear();
        GameObject musicBox = GameObject.Find("MusicBox");
        AudioSource music = musicBox == null ? null : musicBox.GetComponent<AudioSource>();
        // The music line appears only once the MusicBox object exists with its AudioSource, which
        // the main menu scene creates.
        if (music != null) screen.AppendLine("music: " + (music.isPlaying ? music.clip.name : "off"));

        // Names are checked in this fixed order, and missing ones are skipped, so each scene
        // prints only its own objects.
        foreach (string name in new[] { "Logo", "MusicBox", "BoomBox", "New Game", "Quality", "Quit", "Novice", "Apprentice",
                                        "Skilled", "Expert", "Two Player", "HelpButton", "ComputerMove", "Game Over" })
        {
            GameObject shown = GameObject.Find(name);
            if (shown == null) continue;
            Image image = shown.GetComponent<Image>();
            Text text = shown.GetComponentInChildren<Text>();
            // A shown button prints its label with line breaks written as " / ", for example
            // "button [Novice] SINGLE PLAYER GAME / VS. NOVICE AI", or its sprite name when it has
            // no text; a button whose Image is disabled prints nothing.
            if (shown.GetComponent<Button>() != null && image.enabled)
                screen.AppendLine($"button [{name}] " + (text != null ? text.text.Replace("\n", " / ") : image.sprite.name));
            else if (text != null && image == null) screen.AppendLine($"text {name}: {text.text}");
            else if (image != null && shown.GetComponent<Button>() == null) screen.AppendLine($"image {name} (alpha {image.color.a:0.00})");
        }
        // Only components whose type is in the image-effects namespace are listed, each by its
        // type name with "on" or "off".
        if (Camera.main != null)
            screen.AppendLine("image effects: " + string.Join(", ", Camera.main.GetComponentsInChildren<Behaviour>()
                .Where(effect => effect.GetType().Namespace == "UnityStandardAssets.ImageEffects")
                .Select(effect => effect.GetType().Name + (effect.enabled ? " on" : " off"))));
        // Square A1 exists only in the table scene, so the board section is printed only there.
        if (GameObject.Find("A1") != null) Table(screen);
        screen.AppendLine("cursor: " + (Cursor.visible ? "visible" + (Cursor.current != null ? " (" + Cursor.current.name + ")" : "") : "hidden"));
        return screen.ToString();
    }

    static void Table(StringBuilder screen)
    {
        screen.AppendLine("board (gold g p k, red G P K, [ ] lit, ^ lifted):");
        screen.AppendLine("     A   B   C   D   E");
        // Rank 5 is printed first, so the board reads with rank 5 at the top and column A on the
        // left.
        for (int rank = 5; rank >= 1; rank--)
        {
            screen.Append("  " + rank + " ");
            for (int column = 0; column < 5; column++)
            {
                GameObject square = GameObject.Find(Scenes.SquareName(column, rank));
                GameObject piece = PieceAt(square.transform.position);
                bool lit = square.GetComponent<Light>().enabled;
                bool lifted = piece != null && piece.transform.localPosition.y > 0.05f;
                // Each cell is four characters wide: a lit square wraps its piece code or "." in
                // brackets, which wins over the "^" a lifted piece gets, for example "[K] " or "
                // p^ ".
                screen.Append((lit ? "[" : " ") + (piece == null ? "." : Code(piece.name)) + (lit ? "]" : lifted ? "^" : " ") + " ");
            }
            screen.AppendLine();
        }
        foreach (string side in new[] { "Gold", "Red" })
        {
            screen.Append($"{side.ToLower()} graves:");
            foreach (string number in new[] { "1", "2", "3", "4", "END" })
            {
                // Graves are found by name, and the piece in each one is matched by position, just
                // as on the squares.
                GameObject piece = PieceAt(GameObject.Find($"{side} Grave {number}").transform.position);
                screen.Append($" {number} {(piece == null ? "-" : piece.name)};");
            }
            screen.AppendLine();
        }

        TurnManager turnManager = GameObject.Find("Game Manager").GetComponent<TurnManager>();
        KeypressManager keys = turnManager.GetComponent<KeypressManager>();
        CameraPivot pivot = GameObject.Find("Camera Pivot").GetComponent<CameraPivot>();
        // The Euler angle is folded into 0 to 360: a value of -90 gives ((-90 % 360) + 360) % 360
        // = 270.
        screen.AppendLine($"to move: {(turnManager.goldTurn ? "gold" : "red")}; camera pivot {((pivot.transform.eulerAngles.y % 360) + 360) % 360:0} degrees" +
            (pivot.pivotOn ? ", spinning" : "") + $"; field of view {keys.mainCamera.fieldOfView:0}");
        List<string> showing = new List<string>();
        if (keys.spriteCamera.enabled) showing.Add("titles");
        // Only the overlays that can currently be found are listed.
        foreach (string name in new[] { "Instructions", "HelpMenuWithUndo", "HelpMenuWithoutUndo", "Quit Prompt", "New Game Prompt", "Thinking", "DrawExtra1" })
        {
            if (GameObject.Find(name) != null) showing.Add(name);
        }
        screen.AppendLine("showing: " + (showing.Count > 0 ? string.Join(", ", showing) : "-"));
        screen.AppendLine($"set dressing {(keys.setDressing.activeSelf ? "shown" : "hidden")}; key light shadows {keys.keyLight.shadows}");
    }

    /// <summary>
    /// Height is ignored; the first piece in Scenes.Pieces order whose x and z both lie within 0.3
    /// of the place is returned.
    /// </summary>
    static GameObject PieceAt(Vector3 place) => Scenes.Pieces.Select(GameObject.Find).FirstOrDefault(piece =>
        Math.Abs(piece.transform.position.x - place.x) < 0.3f && Math.Abs(piece.transform.position.z - place.z) < 0.3f);

    static string Code(string pieceName)
    {
        // Any name without "Guard" or "Priest" counts as the king, and red codes are upper case,
        // so "Red Priest L" gives "P".
        string code = pieceName.Contains("Guard") ? "g" : pieceName.Contains("Priest") ? "p" : "k";
        return pieceName.StartsWith("Red") ? code.ToUpper() : code;
    }
}

public static class Program
{
    public static void Main()
    {
        Host.Start();
        // The screen is printed twice: once right after the first frame, and again after settling.
        Console.Write(Host.Screen());
        Host.Settle();
        Console.Write(Host.Screen());
        string line;
        while (!Host.Quit && (line = Console.ReadLine()) != null)
        {
            // Blank lines are skipped without being echoed or counted as bad commands.
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            if (Host.Run(line)) Console.Write(Host.Screen());
            else Console.WriteLine("? not understood or nothing to click (key K, hold K, release K, click NAME)");
        }
        if (Host.Quit) Console.WriteLine("(the game has quit)");
    }
}
