using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The game runs in one engine stand-in with static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the game as the example program does: its scenes, its commands, its frames.</summary>
static class Play
{
    public static readonly string[] Red = Scenes.Pieces.Where(piece => piece.StartsWith("Red")).ToArray();

    /// <summary>From the start to the main menu, then the commands.</summary>
    public static void Start(params string[] commands)
    {
        Host.Start();
        Host.Settle();
        Do(commands);
    }

    /// <summary>Sounds() then tells what these commands played.</summary>
    public static void Do(params string[] commands)
    {
        AudioSource.played.Clear();
        foreach (string command in commands) Assert.True(Host.Run(command), command);
    }

    public static List<string> Sounds() => new List<string>(AudioSource.played);
    public static string Scene => SceneManager.GetActiveScene().name;
    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    public static bool Shown(string name) => GameObject.Find(name) != null;
    public static TurnManager Turn => Get<TurnManager>("Game Manager");
    public static KeypressManager Keys => Get<KeypressManager>("Game Manager");
    public static SettingsContainer Settings => Get<SettingsContainer>("SettingsContainer");
    public static float PivotAngle => GameObject.Find("Camera Pivot").transform.eulerAngles.y;

    public static bool At(string piece, string place)
    {
        Vector3 from = GameObject.Find(piece).transform.position, to = GameObject.Find(place).transform.position;
        return Math.Abs(from.x - to.x) < 0.01f && Math.Abs(from.z - to.z) < 0.01f;
    }

    public static string SquareOf(string piece)
    {
        Vector3 place = GameObject.Find(piece).transform.position;
        return Scenes.SquareName((int)Math.Round(place.x), (int)Math.Round(place.z));
    }

    public static bool Lifted(string piece) => GameObject.Find(piece).transform.localPosition.y > 0.05f;

    public static string[] Lit() => Enumerable.Range(0, 25).Select(i => Scenes.SquareName(i / 5, i % 5 + 1))
        .Where(square => Get<Light>(square).enabled).ToArray();

    /// <summary>Puts a piece on a square by the turn manager's position string and its transform;
    /// "dead" takes it off the board.</summary>
    public static void Place(string piece, string square)
    {
        string field = char.ToLower(piece[0]) + piece.Substring(1).Replace(" ", "") + "pos";
        typeof(TurnManager).GetField(field).SetValue(Turn, square);
        GameObject.Find(piece).transform.position = square == "dead" ? new Vector3(-10, 0, -10) : GameObject.Find(square).transform.position;
    }

    /// <summary>The piece's reach from where it stands, sorted.</summary>
    public static string[] Reach(string piece)
    {
        IdentifyMoves moves = Get<IdentifyMoves>(piece);
        moves.LookForMoves(GameObject.Find(SquareOf(piece)));
        string[] reach = moves.availableMoves.Select(square => square.name).OrderBy(name => name).ToArray();
        moves.availableMoves.Clear();
        return reach;
    }

    /// <summary>Where the red pieces stand.</summary>
    public static Dictionary<string, string> RedSquares() => Red.ToDictionary(piece => piece, SquareOf);

    /// <summary>Exactly one red piece moved since before, along a line, no further than its reach.</summary>
    public static void AssertOneLegalRedMove(Dictionary<string, string> before)
    {
        string[] moved = Red.Where(piece => SquareOf(piece) != before[piece]).ToArray();
        Assert.Single(moved);
        string from = before[moved[0]], to = SquareOf(moved[0]);
        int columns = Math.Abs(to[0] - from[0]), ranks = Math.Abs(to[1] - from[1]);
        int reach = moved[0].Contains("Guard") ? 1 : moved[0].Contains("Priest") ? 2 : 3;
        Assert.True(columns == 0 || ranks == 0 || columns == ranks, $"{moved[0]} {from}-{to}");
        Assert.InRange(Math.Max(columns, ranks), 1, reach);
    }
}
