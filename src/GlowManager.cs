using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lights the squares a selected piece may move to. Every square carries a Light that stays off
/// until it is lit here.
/// </summary>
public class GlowManager : MonoBehaviour {
    private List<Light> litSquares = new List<Light>();

    /// <summary>
    /// keepCurrentGlow false puts out the squares still lit before the new ones light up.
    /// </summary>
    public void HeatUpGlow (IdentifyMoves moves, bool keepCurrentGlow) {
        if (!keepCurrentGlow) {
            CoolOffGlow();
        }
        foreach (GameObject square in moves.availableMoves) {
            Light glow = square.GetComponent<Light>();
            glow.enabled = true;
            litSquares.Add(glow);
        }
    }

    public void CoolOffGlow () {
        foreach (Light glow in litSquares) {
            glow.enabled = false;
        }
        litSquares.Clear();
    }
}
