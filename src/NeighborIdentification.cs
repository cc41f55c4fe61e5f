using UnityEngine;

/// <summary>
/// Holds a square's eight adjacent squares. Any of them can be null at the board edge.
/// </summary>
public class NeighborIdentification : MonoBehaviour {
    // Save compass directions added after initial Instantiation and after an objec is moved or a new game begun
    public GameObject N;
    public GameObject NE;
    public GameObject E;
    public GameObject SE;
    public GameObject S;
    public GameObject SW;
    public GameObject W;
    public GameObject NW;
}
