using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lists the squares a piece may move to. whatAmI is the piece's reach, as in AIeasy: a guard (0)
/// goes one square, a priest (1) up to two and the king (2) up to three, in any of the eight
/// directions.
/// </summary>
public class IdentifyMoves : MonoBehaviour {
    public List<GameObject> availableMoves = new List<GameObject>();
    public int whatAmI;
    public TurnManager turnManager;

    /// <summary>
    /// Adds every square the piece can reach from currentSpace. A ray ends at the board edge, before
    /// a piece of the side to move, and on a piece of the other side (a capture). The list is only
    /// added to here: the turn manager clears it.
    /// </summary>
    public void LookForMoves (GameObject currentSpace) {
        NeighborIdentification startSquare = currentSpace.GetComponent<NeighborIdentification>();

        for (int direction = 0; direction < 8; direction++) {
            GameObject square = Neighbor(startSquare, direction);

            for (int step = 0; step <= whatAmI && square != null; step++) {
                if (StandsOn(square.name, turnManager.goldTurn)) {
                    break;
                } //a friendly piece blocks the square

                availableMoves.Add(square);

                if (StandsOn(square.name, !turnManager.goldTurn)) {
                    break;
                } //an enemy piece can be taken, but not passed

                square = Neighbor(square.GetComponent<NeighborIdentification>(), direction);
            }
        }
    }

    GameObject Neighbor (NeighborIdentification square, int direction) {
        switch (direction) {
            case 0: return square.N;
            case 1: return square.NE;
            case 2: return square.E;
            case 3: return square.SE;
            case 4: return square.S;
            case 5: return square.SW;
            case 6: return square.W;
            default: return square.NW;
        }
    }

    /// <summary>
    /// Whether a gold (or else red) piece stands on the square, by the turn manager's position
    /// strings.
    /// </summary>
    bool StandsOn (string squareName, bool gold) {
        if (gold) {
            return squareName == turnManager.goldGuardLpos || squareName == turnManager.goldPriestLpos ||
                   squareName == turnManager.goldKingpos || squareName == turnManager.goldPriestRpos ||
                   squareName == turnManager.goldGuardRpos;
        }
        return squareName == turnManager.redGuardLpos || squareName == turnManager.redPriestLpos ||
               squareName == turnManager.redKingpos || squareName == turnManager.redPriestRpos ||
               squareName == turnManager.redGuardRpos;
    }
}
