/*
 * Each test starts the game afresh through Play.Start, drives it with clicks and keys, and may set
 * state directly through Play.Place or public fields before checking positions, reach lists,
 * sounds or flags. Play.Reach and the AI hunt share each piece's IdentifyMoves.availableMoves
 * list, so both must leave it empty.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void ReachByKindIsCutByTheEdgeByOwnPiecesAndEndsOnACapture()
    {
        Play.Start("click New Game", "click Two Player");
        // From the start row, the left guard reaches only the two squares ahead of it; every other
        // square is cut by the edge or by gold's own pieces.
        Assert.Equal(new[] { "A2", "B2" }, Play.Reach("Gold Guard L"));
        Assert.Equal(new[] { "A3", "B2", "C2", "C3", "C4", "D2", "E3" }, Play.Reach("Gold King"));
        // A red guard on C3 keeps C3 in the king's reach as a capture but removes C4 behind it, so
        // a line ends on the first enemy.
        Play.Place("Red Guard L", "C3");
        Assert.Equal(new[] { "A3", "B2", "C2", "C3", "D2", "E3" }, Play.Reach("Gold King"));
    }

    [Fact]
    public void MediumHuntFindsOnlyTheAskedKindInReachAndLeavesTheListEmpty()
    {
        Play.Start("click New Game", "click Two Player", "click Gold Priest L", "click B3");
        Play.Place("Gold Guard R", "A4");
        AImedium hunter = Play.Get<AImedium>("Red Priest R");
        GameObject square = GameObject.Find("B5");
        // Hunt searches from B5 for the named kind: the moved priest on B3, the guard placed on
        // A4, and no king in reach gives null.
        hunter.Hunt(square, "priest");
        Assert.Equal("B3", hunter.foundKill);
        hunter.Hunt(square, "guard");
        Assert.Equal("A4", hunter.foundKill);
        hunter.Hunt(square, "king");
        Assert.Null(hunter.foundKill);
        Assert.Empty(Play.Get<IdentifyMoves>("Red Priest R").availableMoves);
    }

    [Fact]
    public void EasyAndMediumAITakeAPieceInReach()
    {
        foreach (string opponent in new[] { "Novice", "Apprentice" })
        {
            // Play.Start restarts the host, so each opponent gets a fresh board in which the king
            // on C4 stands in red's reach.
            Play.Start("click New Game", "click " + opponent, "click Gold King", "click C4");
            Assert.True(Play.At("Gold King", "Gold Grave 1"), opponent);
        }
    }

    [Fact]
    public void EngineTakesTheLastGoldPieceWhenItCan()
    {
        Play.Start("click New Game", "click Skilled");
        AIhard engine = Play.Turn.hardAI;
        // The red king takes gold's king, priests and left guard, and ends beside the right guard.
        foreach (string move in new[] { "0242_", "4241_", "4140_", "4043_" }) engine.MakeMove(move);
        // The whole move string is compared, capture mark included.
        Assert.Equal("4344g", engine.MakeRedMove());
    }

    [Fact]
    public void KingAgainstGuardIsNoDraw()
    {
        Play.Start("click New Game", "click Two Player");
        foreach (string piece in Scenes.Pieces)
        {
            // Place with "dead" moves the piece off the board and sets its position string,
            // leaving king against guard.
            if (piece != "Gold King" && piece != "Red Guard L") Play.Place(piece, "dead");
        }
        // Both sides step back and forth, so the B1/E4 position comes round again without ending
        // the game.
        Play.Do("click Gold King", "click B1", "click Red Guard L", "click E4", "click Gold King", "click C1",
                "click Red Guard L", "click E5", "click Gold King", "click B1", "click Red Guard L", "click E4");
        Assert.False(Play.Turn.gameOver);
    }

    [Fact]
    public void UndoIsRefusedAfterACaptureAndInSinglePlayer()
    {
        Play.Start("click New Game", "click Two Player", "click Gold Priest L", "click B3", "click Red Guard R", "click A4",
                   "click Gold Priest L", "click A4", "key U");
        // The priest captured on A4, so U leaves it there and it stays red's turn.
        Assert.True(Play.At("Gold Priest L", "A4"));
        Assert.False(Play.Turn.goldTurn);

        Play.Start("click New Game", "click Novice", "click Gold Guard L", "click A2");
        var red = Play.RedSquares();
        Play.Do("key U");
        Assert.True(Play.At("Gold Guard L", "A2"));
        // The dictionaries compare by content, so any red piece moved by the undo fails here.
        Assert.Equal(red, Play.RedSquares());
    }

    [Fact]
    public void HelpMenuIgnoresEveryKeyButQ()
    {
        Play.Start("click New Game", "key N", "click HelpButton");
        Assert.True(Play.Shown("HelpMenuWithoutUndo"));
        Assert.False(Play.Shown("HelpMenuWithUndo"));
        // None of these keys may play a sound or open the sprite camera, instructions or new game
        // prompt.
        Play.Do("key T", "key I", "key N", "key Escape", "key R");
        Assert.Empty(Play.Sounds());
        Assert.False(Play.Keys.spriteCamera.enabled || Play.Shown("Instructions") || Play.Shown("New Game Prompt"));
        Play.Do("key Q");
        Assert.False(Play.Settings.qualityHigh);
    }

    [Fact]
    public void InstructionsOpenOnlyOnGoldsTurnInSinglePlayer()
    {
        Play.Start("click New Game", "key N");
        Play.Turn.goldTurn = false;
        Play.Do("key I");
        Assert.False(Play.Shown("Instructions"));
        Play.Turn.goldTurn = true;
        Play.Do("key I");
        Assert.True(Play.Shown("Instructions"));
    }
}
