using UnityEngine;

/// <summary>
/// The medium opponent's look-out on one red piece: finds a gold piece of a given kind that this
/// piece can take.
/// </summary>
public class AImedium : MonoBehaviour {
    /// <summary>
    /// Square of the gold piece found, or null when none of that kind is in reach.
    /// </summary>
    public string foundKill;

    /// <summary>
    /// victimType is "king", "priest" or "guard". The reach comes from the piece's IdentifyMoves,
    /// whose list is left empty again.
    /// </summary>
    public void Hunt (GameObject currentSpace, string victimType) {
        foundKill = null;
        IdentifyMoves moves = GetComponent<IdentifyMoves>();
        TurnManager turnManager = moves.turnManager;

        string victim1 = turnManager.goldKingpos, victim2 = turnManager.goldKingpos;
        if (victimType == "priest") {
            victim1 = turnManager.goldPriestLpos;
            victim2 = turnManager.goldPriestRpos;
        } else if (victimType == "guard") {
            victim1 = turnManager.goldGuardLpos;
            victim2 = turnManager.goldGuardRpos;
        }

        moves.LookForMoves(currentSpace);
        foreach (GameObject square in moves.availableMoves) {
            if (square.name == victim1 || square.name == victim2) {
                foundKill = square.name;
                break;
            }
        }
        moves.availableMoves.Clear();
    }
}
