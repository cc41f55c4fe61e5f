/*
 * Runs a two-sided game on a 5×5 board whose squares are scene objects named A1 to E5, with five
 * gold and five red pieces, handling selection, moves, captures, undo, draws and game end, and
 * driving the red computer opponent and a computer-chosen gold move. A mouse click in Update is
 * raycast and handed to SomethingHasBeenClicked, which either selects a piece of the side to move
 * (PieceHasBeenClicked lights the squares its IdentifyMoves reports) or, with a piece selected,
 * finishes the move in SquareHasBeenClicked. Every move, human or computer, goes through these
 * same two clicks: the AI methods call SomethingHasBeenClicked with a piece name and then a square
 * name. Board state lives only in the ten position strings (a square name or "dead") and the two
 * grave counters. After each move ChangeSides flips goldTurn, turns the camera and swaps which
 * side's pieces can be clicked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TurnManager : MonoBehaviour {


    /// <summary>
    /// Piece objects, also found elsewhere by scene names such as "Gold Guard L"; the string
    /// comparisons throughout this class depend on those exact names.
    /// </summary>
    public GameObject goldGuardL, goldPriestL, goldKing, goldPriestR, goldGuardR;
    public GameObject redGuardL, redPriestL, redKing, redPriestR, redGuardR;

    /// <summary>
    /// Source of hard-difficulty moves; each gold move is also passed to its MakeMove whenever a
    /// single-player game has difficulty above 0.
    /// </summary>
    public AIhard hardAI;
    public GameObject thinkingSprite;

    /// <summary>
    /// Number of the red AI turn about to be played; MediumAI plays its opening move only while
    /// this is 1, and WaitOneFrameForAI increments it after each red AI turn.
    /// </summary>
    int AIturn = 1;
    /// <summary>
    /// Flips after every red AI turn; MediumAI uses it to alternate whether the left or right guard
    /// and priest come first in its fallback list.
    /// </summary>
    bool oddTurn = true;

    /// <summary>
    /// Set by ComputerMove so the gold move it triggers is not passed back to hardAI.MakeMove;
    /// SquareHasBeenClicked resets it after every move.
    /// </summary>
    bool cheat = false;
    
    /// <summary>
    /// Undo data for the last move: the square the moved piece left and that piece's name;
    /// moveForAI builds the engine-format string for a gold move. Only moveForAI gets the
    /// empty-string initializer, so the other two start null.
    /// </summary>
    string undoPreviousFriendlyPos, undoPreviousFriendlyName, moveForAI = string.Empty;
    
    /// <summary>
    /// True when the last move captured a piece; Undo will not reverse such a move.
    /// </summary>
    bool undoDeath = false;
    
    /// <summary>
    /// Scene name of the selected piece, or null when nothing is selected.
    /// </summary>
    string selectedPiece;

    public bool gameOver = false;

    //graves
    public GameObject goldGrave1, goldGrave2, goldGrave3, goldGrave4, goldGraveEND;
    /// <summary>
    /// Grave slots 1 to 4 take captured pieces in order through FindNextFreeGrave; the END objects
    /// receive the piece taken by the final, game-ending capture in GameEnd.
    /// </summary>
    public GameObject redGrave1, redGrave2, redGrave3, redGrave4, redGraveEND;

    //colliders
    MeshCollider goldGuardLcoll, goldGuardLbaseColl;
    /// <summary>
    /// Cached in Start so FlipColliders can switch a whole side on or off; each piece has a top and
    /// a base collider, and the kings also a gem sphere. Captured pieces have theirs destroyed,
    /// after which Unity's overloaded == makes these references compare equal to null.
    /// </summary>
    MeshCollider goldPriestLcoll, goldPriestLbaseColl;
    MeshCollider goldKingColl, goldKingBaseColl;
    SphereCollider goldKingGemColl;
    MeshCollider goldPriestRcoll, goldPriestRbaseColl;
    MeshCollider goldGuardRcoll, goldGuardRbaseColl;
    MeshCollider redGuardLcoll, redGuardLbaseColl;
    MeshCollider redPriestLcoll, redPriestLbaseColl;
    MeshCollider redKingcoll, redKingBaseColl;
    SphereCollider redKingGemColl;
    MeshCollider redPriestRcoll, redPriestRbaseColl;
    MeshCollider redGuardRcoll, redGuardRbaseColl;

    //other classes
    public GlowManager glowControllerDriver;
    public CameraPivot pivotDriver;

    /// <summary>
    /// Move finder of the selected piece; its availableMoves list holds the destination square
    /// objects until ClearPreviousSelection empties it.
    /// </summary>
    IdentifyMoves selectedPieceMoves;

    //positions:
    public string goldGuardLpos = "A1";
    /// <summary>
    /// Current square of each gold piece, or "dead" once captured; gold starts on row 1.
    /// </summary>
    public string goldPriestLpos = "B1";
    public string goldKingpos = "C1";
    public string goldPriestRpos = "D1";
    public string goldGuardRpos = "E1";

    //positions: RED
    public string redGuardLpos = "E5";
    /// <summary>
    /// Red starts on row 5 with left and right mirrored, so its Guard L begins at E5; these strings
    /// are the only record of where the red pieces stand.
    /// </summary>
    public string redPriestLpos = "D5";
    public string redKingpos = "C5";
    public string redPriestRpos = "B5";
    public string redGuardRpos = "A5";

    public bool goldTurn = true;

    /// <summary>
    /// Next free grave for each side, 1 to 4; it reaches 5 after four captures, and the next
    /// capture of that side ends the game.
    /// </summary>
    int freeGraveRed = 1, freeGraveGold = 1;

    AudioSource myAudio;

    //sounds
    public AudioClip drawTrumpet;
    public AudioClip lose;

    public GameObject gameOverSprite;
    public GameObject gameOverSpriteFront;
    /// <summary>
    /// Extra draw graphic, looked up by name in Start; GameObject.Find only finds active objects,
    /// so it must be active in the scene before Start hides it.
    /// </summary>
    GameObject drawExtra1;

    public GameObject helpButton;

    /// <summary>
    /// Gate for mouse input in Update and for Undo; SquareHasBeenClicked, Undo and GameEnd switch
    /// it off.
    /// </summary>
    public bool clicksOn = true;

    KeypressManager keypressManager;

    /// <summary>
    /// Count of moves after which DrawCheck found a draw position; the sixth such move ends the
    /// game as a draw.
    /// </summary>
    int drawCounter;

    SettingsContainer settingsContainer;




    // Use this for initialization
    void Start () {

        // Each object looked up by name here must exist and be active when the scene starts.
        settingsContainer = GameObject.Find("SettingsContainer").GetComponent<SettingsContainer>();   

        drawExtra1 = GameObject.Find("DrawExtra1");
        drawExtra1.SetActive(false);

        thinkingSprite.SetActive(false);

        keypressManager = GetComponent<KeypressManager>();

        gameOverSprite.SetActive(false);

        myAudio = gameObject.GetComponent<AudioSource>();

        goldGuardLcoll = goldGuardL.GetComponent<MeshCollider>();
        // GetComponentsInChildren lists the piece's own MeshCollider first, so index 1 is the
        // collider of the base underneath.
        goldGuardLbaseColl = goldGuardL.GetComponentsInChildren<MeshCollider>()[1];
        goldPriestLcoll = goldPriestL.GetComponent<MeshCollider>();
        goldPriestLbaseColl = goldPriestL.GetComponentsInChildren<MeshCollider>()[1];
        goldKingColl = goldKing.GetComponent<MeshCollider>();
        goldKingBaseColl = goldKing.GetComponentsInChildren<MeshCollider>()[1];
        // The king's gem has its own SphereCollider; clicks on it are mapped to the king in
        // SomethingHasBeenClicked.
        goldKingGemColl = goldKing.GetComponentInChildren<SphereCollider>();
        goldPriestRcoll = goldPriestR.GetComponent<MeshCollider>();
        goldPriestRbaseColl = goldPriestR.GetComponentsInChildren<MeshCollider>()[1];
        goldGuardRcoll = goldGuardR.GetComponent<MeshCollider>();
        goldGuardRbaseColl = goldGuardR.GetComponentsInChildren<MeshCollider>()[1];
        redGuardLcoll = redGuardL.GetComponent<MeshCollider>();
        redGuardLbaseColl = redGuardL.GetComponentsInChildren<MeshCollider>()[1];
        redPriestLcoll = redPriestL.GetComponent<MeshCollider>();
        redPriestLbaseColl = redPriestL.GetComponentsInChildren<MeshCollider>()[1];
        redKingcoll = redKing.GetComponent<MeshCollider>();
        redKingBaseColl = redKing.GetComponentsInChildren<MeshCollider>()[1];
        redKingGemColl = redKing.GetComponentInChildren<SphereCollider>();
        redPriestRcoll = redPriestR.GetComponent<MeshCollider>();
        redPriestRbaseColl = redPriestR.GetComponentsInChildren<MeshCollider>()[1];
        redGuardRcoll = redGuardR.GetComponent<MeshCollider>();
        redGuardRbaseColl = redGuardR.GetComponentsInChildren<MeshCollider>()[1];

        keypressManager.FixButtonArt();

    } //start
	

	// Update is called once per frame
	void Update () {

        // In single player only gold's clicks are read; red's moves come from the AI methods,
        // which call SomethingHasBeenClicked themselves.
        if (!settingsContainer.singlePlayer || (settingsContainer.singlePlayer && goldTurn)) {

            // Clicks are ignored while clicksOn is off or the KeypressManager is quitting,
            // resetting or showing instructions.
            if (Input.GetMouseButtonDown(0) && clicksOn &&
                !keypressManager.quitting &&
               !keypressManager.resetting &&
               !keypressManager.instructionsOut
               ) {

                RaycastHit hit = new RaycastHit();

                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                // Only enabled colliders within 100 units can be hit; FlipColliders and the
                // destination squares' BoxColliders decide which pieces and squares those are.
                if (Physics.Raycast(ray, out hit, 100.0f)) {
                    string hitName = hit.collider.gameObject.name;
                    SomethingHasBeenClicked(hitName);

                }  //if raycast hits
                else {
                    // Clicking empty space drops the current selection.
                    UnselectPiece();
                } //else raycast doesn't hit

            } //if left mouse down

        }
    } //update



    /// <summary>
    /// Deselects the current piece, gives it back its colliders and clears its lit squares; with
    /// nothing selected it does nothing.
    /// </summary>
    void UnselectPiece () {

        if (!string.IsNullOrEmpty(selectedPiece)) {
            //unselect old piece if there is one
            GameObject oldPieceObj = GameObject.Find(selectedPiece);
            oldPieceObj.GetComponent<PieceSelection>().BeDeselected();
            oldPieceObj.GetComponent<MeshCollider>().enabled = true;
            oldPieceObj.GetComponentsInChildren<MeshCollider>()[1].enabled = true;
            if (selectedPiece == "Gold King" || selectedPiece == "Red King") {
                oldPieceObj.GetComponentInChildren<SphereCollider>().enabled = true;
            }
            ClearPreviousSelection();
        } //if there's a selected piece already

    } //UnselectPiece

    /// <summary>
    /// Routes a clicked object name: parts of a piece become the piece's name, pieces of the side
    /// to move are selected, pieces of the other side are ignored, and any other name is taken as a
    /// square when a piece is selected.
    /// </summary>
    void SomethingHasBeenClicked (string hitObjectName) {   //(A)

        //feed in the base object clicked instead of the top if it's a checker piece
        switch (hitObjectName) {
            case "Gold Guard L base":
                hitObjectName = "Gold Guard L";
                break;
            case "Gold Priest L base":
                hitObjectName = "Gold Priest L";
                break;
            case "Gold King base":
                hitObjectName = "Gold King";
                break;
            case "Gold gem":
                hitObjectName = "Gold King";
                break;
            case "Gold Priest R base":
                hitObjectName = "Gold Priest R";
                break;
            case "Gold Guard R base":
                hitObjectName = "Gold Guard R";
                break;
            case "Red Guard L base":
                hitObjectName = "Red Guard L";
                break;
            case "Red Priest L base":
                hitObjectName = "Red Priest L";
                break;
            case "Red King base":
                hitObjectName = "Red King";
                break;
            case "Red gem":
                hitObjectName = "Red King";
                break;
            case "Red Priest R base":
                hitObjectName = "Red Priest R";
                break;
            case "Red Guard R base":
                hitObjectName = "Red Guard R";
                break;
        } //base/res switch
            
        // A gold piece on red's turn is ignored here; FlipColliders normally keeps such pieces
        // from being hit at all.
        if (hitObjectName == "Gold Guard L" ||
            hitObjectName == "Gold Priest L" ||
            hitObjectName == "Gold King" ||
            hitObjectName == "Gold Priest R" ||
            hitObjectName == "Gold Guard R" ) {

            if (goldTurn) {
                PieceHasBeenClicked(hitObjectName);
            }
        } //if a gold piece
        else if (hitObjectName == "Red Guard L" ||
                 hitObjectName == "Red Priest L" ||
                 hitObjectName == "Red King" ||
                 hitObjectName == "Red Priest R" ||
                 hitObjectName == "Red Guard R" ) {

            if (!goldTurn) {
                PieceHasBeenClicked(hitObjectName);
            }

        } //red piece
        else {

            //if one of the squares below a piece is clicked:
            if (selectedPiece != null) {
                // Squares only take raycast hits while their BoxCollider is on, which
                // PieceHasBeenClicked does just for the selected piece's moves; AI callers pass
                // the square name directly.
                SquareHasBeenClicked(hitObjectName);
            }

        } //else a square

    } //SomethingHasBeenClicked (A)




    /// <summary>
    /// Selects a piece: releases any earlier selection, turns off this piece's colliders, finds the
    /// square it stands on, asks IdentifyMoves for destinations, then enables those squares'
    /// colliders and lights them through GlowManager.
    /// </summary>
    void PieceHasBeenClicked (string hitObjectName) {  //(B)

        GameObject clickedPieceObj = GameObject.Find(hitObjectName);

        if (selectedPiece != null) {

            //unselect old piece if there is one
            GameObject oldPieceObj = GameObject.Find(selectedPiece);
            oldPieceObj.GetComponent<PieceSelection>().BeDeselected();
            oldPieceObj.GetComponent<MeshCollider>().enabled = true;
            oldPieceObj.GetComponentsInChildren<MeshCollider>()[1].enabled = true;
            if (selectedPiece == "Gold King" || selectedPiece == "Red King") {
                oldPieceObj.GetComponentInChildren<SphereCollider>().enabled = true;
            }
            ClearPreviousSelection();
        } //if there's a selected piece already

        clickedPieceObj.GetComponent<PieceSelection>().BeSelected();
        // With its own colliders off, a ray aimed at the selected piece passes through it to what
        // lies behind, so it cannot be reselected by a second click.
        clickedPieceObj.GetComponent<MeshCollider>().enabled = false;
        clickedPieceObj.GetComponentsInChildren<MeshCollider>()[1].enabled = false;
        if (hitObjectName == "Gold King" || hitObjectName == "Red King") {
            clickedPieceObj.GetComponentInChildren<SphereCollider>().enabled = false;
        }

        selectedPiece = hitObjectName;
        string clickedPiecePos = null;

        //get position of piece:
        if (hitObjectName == "Gold Guard L") {
            clickedPiecePos = goldGuardLpos;
        } else if (hitObjectName == "Gold Priest L") {
            clickedPiecePos = goldPriestLpos;
        } else if (hitObjectName == "Gold King") {
            clickedPiecePos = goldKingpos;
        } else if (hitObjectName == "Gold Priest R") {
            clickedPiecePos = goldPriestRpos;
        } else if (hitObjectName == "Gold Guard R") {
            clickedPiecePos = goldGuardRpos;
        } else if (hitObjectName == "Red Guard L") {
            clickedPiecePos = redGuardLpos;
        } else if (hitObjectName == "Red Priest L") {
            clickedPiecePos = redPriestLpos;
        } else if (hitObjectName == "Red King") {
            clickedPiecePos = redKingpos;
        } else if (hitObjectName == "Red Priest R") {
            clickedPiecePos = redPriestRpos;
        } else { //must be Red Guard R
            clickedPiecePos = redGuardRpos;
        }

        // Squares are named by their coordinate, so the position string finds the board object
        // under the piece.
        GameObject myBoardObj = GameObject.Find(clickedPiecePos);

        selectedPieceMoves = clickedPieceObj.GetComponent<IdentifyMoves>();

        selectedPieceMoves.LookForMoves(myBoardObj);

        // Enabling these colliders is what lets the next click land on a destination square.
        foreach (GameObject go in selectedPieceMoves.availableMoves) {
            go.GetComponent<BoxCollider>().enabled = true;
        }

        glowControllerDriver.HeatUpGlow(selectedPieceMoves, false);

    } //PieceHasBeenClicked (B)




    /// <summary>
    /// Ends a selection by disabling the destination squares' colliders, cooling the glow and
    /// emptying the move list. It reads selectedPieceMoves, so a piece must have been selected at
    /// least once before it is called.
    /// </summary>
    void ClearPreviousSelection () { //(C)

        selectedPiece = null;
        //deactivate clicks and hide the corresponding destinations
        foreach(GameObject dest in selectedPieceMoves.availableMoves)
        {
            dest.GetComponent<BoxCollider>().enabled = false;
        }

        glowControllerDriver.CoolOffGlow();
        selectedPieceMoves.availableMoves.Clear();

    } //ClearPreviousSelection (C)





    /// <summary>
    /// Completes the move of selectedPiece to the named square: captures any enemy piece standing
    /// there, animates the mover, updates its position string and undo data, reports gold moves to
    /// hardAI when needed, then checks for a draw and passes the turn. A capture when the losing
    /// side already has four pieces in graves ends the game instead.
    /// </summary>
    void SquareHasBeenClicked (string hitObjectName) { //(D)

        // Clicks stay off while the move plays out.
        clicksOn = false;

        // Reset for every move so Undo only sees whether the most recent move was a capture.
        undoDeath = false;

        //check if we're taking an enemy's square, in other words: kill that piece
        if (goldTurn) {
            // A capture is found by the target square matching an enemy position string; enemy
            // pieces are unclickable on this turn, so a click on one reached the square under it.
            if (hitObjectName == redGuardLpos ||
                hitObjectName == redPriestLpos ||
                hitObjectName == redKingpos ||
                hitObjectName == redPriestRpos ||
                hitObjectName == redGuardRpos) {

                undoDeath = true;

                // freeGraveRed is 5 after four red captures, so this takes the last red piece;
                // GameEnd animates it and the normal move below is skipped.
                if (freeGraveRed == 5) {
                    GameEnd(true, hitObjectName, false);
                    return;
                } // if all of red's graves are taken

                // Returns the next grave of the side being captured and advances its counter: the
                // first red capture goes to redGrave1 and leaves freeGraveRed at 2.
                Vector3 squareKilled = FindNextFreeGrave ();

                if (hitObjectName == redGuardLpos) {
                    // MoveToNewSquare gets true only for captured pieces; the position becomes
                    // "dead" and both colliders are destroyed so the piece can no longer be
                    // clicked.
                    redGuardL.GetComponent<PieceSelection>().MoveToNewSquare(squareKilled, true, !goldTurn);
                    redGuardLpos = "dead";
                    Destroy(redGuardL.GetComponentsInChildren<MeshCollider>(true)[1]);
                    Destroy(redGuardL.GetComponentsInChildren<MeshCollider>(true)[0]);

                }   //if it was redguard
                else if (hitObjectName == redPriestLpos) {
                    redPriestL.GetComponent<PieceSelection>().MoveToNewSquare(squareKilled, true, !goldTurn);
                    redPriestLpos = "dead";
                    Destroy(redPriestL.GetComponentsInChildren<MeshCollider>(true)[1]);
                    Destroy(redPriestL.GetComponentsInChildren<MeshCollider>(true)[0]);

                } //if it was priest
                else if (hitObjectName == redKingpos) {
                    redKing.GetComponent<PieceSelection>().MoveToNewSquare(squareKilled, true, !goldTurn);
                    redKingpos = "dead";
                    Destroy(redKing.GetComponentsInChildren<MeshCollider>(true)[1]);
                    Destroy(redKing.GetComponentsInChildren<MeshCollider>(true)[0]);
                    // The king's gem collider is destroyed as well.
                    Destroy(redKing.GetComponentsInChildren<SphereCollider>(true)[0]);

                } //if it was the king
                else if (hitObjectName == redPriestRpos) {
                    redPriestR.GetComponent<PieceSelection>().MoveToNewSquare(squareKilled, true, !goldTurn);
                    redPriestRpos = "dead";
                    Destroy(redPriestR.GetComponentsInChildren<MeshCollider>(true)[1]);
                    Destroy(redPriestR.GetComponentsInChildren<MeshCollider>(true)[0]);

                } //if it was priest
                else { //(if it was guardR)
                    redGuardR.GetComponent<PieceSelection>().MoveToNewSquare(squareKilled, true, !goldTurn);
                    redGuardRpos = "dead";
                    Destroy(redGuardR.GetComponentsInChildren<MeshCollider>(true)[1]);
                    Destroy(redGuardR.GetComponentsInChildren<MeshCollider>(true)[0]);

                }   //if it was guardR

            } //if you clicked a red piece square
        }
        else { //we're taking a gold piece's square, in other words: kill that piece
            if (hitObjectName == goldGuardLpos ||
            hitObjectName == goldPriestLpos ||
            hitObjectName == goldKingpos ||
            hitObjectName == goldPriestRpos ||
            hitObjectName == goldGuardRpos) {

                undoDeath = true;

                // The fifth gold capture ends the game as a red win, mirroring the red case above.
                if (freeGraveGold == 5) {
                    GameEnd(false, hitObjectName, false);
                    return;
                } // if all of gold's graves are taken

                Vector3 squareKilled = FindNextFreeGrave ();

                if (hitObjectName == goldGuardLpos) {
                    goldGuardL.GetComponent<PieceSelection>().MoveToNewSquare(squareKilled, true, !goldTurn);
                    goldGuardLpos = "dead";
                    Destroy(goldGuardL.GetComponentsInChildren<MeshCollider>(true)[1]);
                    Destroy(goldGuardL.GetComponentsInChildren<MeshCollider>(true)[0]);

                }   //if it was goldguard
                else if (hitObjectName == goldPriestLpos) {
                    goldPriestL.GetComponent<PieceSelection>().MoveToNewSquare(squareKilled, true, !goldTurn);
                    goldPriestLpos = "dead";
                    Destroy(goldPriestL.GetComponentsInChildren<MeshCollider>(true)[1]);
                    Destroy(goldPriestL.GetComponentsInChildren<MeshCollider>(true)[0]);

                } //if it was priest
                else if (hitObjectName == goldKingpos) {
                    goldKing.GetComponent<PieceSelection>().MoveToNewSquare(squareKilled, true, !goldTurn);
                    goldKingpos = "dead";
                    Destroy(goldKing.GetComponentsInChildren<MeshCollider>(true)[1]);
                    Destroy(goldKing.GetComponentsInChildren<MeshCollider>(true)[0]);
                    Destroy(goldKing.GetComponentsInChildren<SphereCollider>(true)[0]);

                } //if it was the king
                else if (hitObjectName == goldPriestRpos) {
                    goldPriestR.GetComponent<PieceSelection>().MoveToNewSquare(squareKilled, true, !goldTurn);
                    goldPriestRpos = "dead";
                    Destroy(goldPriestR.GetComponentsInChildren<MeshCollider>(true)[1]);
                    Destroy(goldPriestR.GetComponentsInChildren<MeshCollider>(true)[0]);

                } //if it was priest
                else { //(if it was guardR)
                    goldGuardR.GetComponent<PieceSelection>().MoveToNewSquare(squareKilled, true, !goldTurn);
                    goldGuardRpos = "dead";
                    Destroy(goldGuardR.GetComponentsInChildren<MeshCollider>(true)[1]);
                    Destroy(goldGuardR.GetComponentsInChildren<MeshCollider>(true)[0]);

                }   //if it was guardR

            } //if you clicked a gold piece square

        }

        //move current piece over.  get the go version:
        GameObject movedPieceObj = GameObject.Find(selectedPiece);

        //first, get the position
        Vector3 newSquarePos = GameObject.Find(hitObjectName).transform.position;

        //then animate it over there, and we're done:
        movedPieceObj.GetComponent<PieceSelection>().MoveToNewSquare(newSquarePos, false, !goldTurn);

        //finally, update the pertinent pos string, for next time around:
        if (movedPieceObj == goldGuardL) {
            // Before the position string takes the destination, the square left behind is saved
            // for Undo and, for gold, as the start of the engine move string.
            undoPreviousFriendlyPos = goldGuardLpos;
            undoPreviousFriendlyName = "Gold Guard L";
            moveForAI = goldGuardLpos;
            goldGuardLpos = hitObjectName;
        } else if (movedPieceObj == goldPriestL) {
            undoPreviousFriendlyPos = goldPriestLpos;
            undoPreviousFriendlyName = "Gold Priest L";
            moveForAI = goldPriestLpos;
            goldPriestLpos = hitObjectName;
        } else if (movedPieceObj == goldKing) {
            undoPreviousFriendlyPos = goldKingpos;
            undoPreviousFriendlyName = "Gold King";
            moveForAI = goldKingpos;
            goldKingpos = hitObjectName;
        } else if (movedPieceObj == goldPriestR) {
            undoPreviousFriendlyPos = goldPriestRpos;
            undoPreviousFriendlyName = "Gold Priest R";
            moveForAI = goldPriestRpos;
            goldPriestRpos = hitObjectName;
        } else if (movedPieceObj == goldGuardR) {
            undoPreviousFriendlyPos = goldGuardRpos;
            undoPreviousFriendlyName = "Gold Guard R";
            moveForAI = goldGuardRpos;
            goldGuardRpos = hitObjectName;
        }else if (movedPieceObj == redGuardL) { //shouldn't hit this if statement if you're on the gold version (i.e. the player's version)
            undoPreviousFriendlyPos = redGuardLpos;
            undoPreviousFriendlyName = "Red Guard L";
            redGuardLpos = hitObjectName;
        } else if (movedPieceObj == redPriestL) {
            undoPreviousFriendlyPos = redPriestLpos;
            undoPreviousFriendlyName = "Red Priest L";
            redPriestLpos = hitObjectName;
        } else if (movedPieceObj == redKing) {
            undoPreviousFriendlyPos = redKingpos;
            undoPreviousFriendlyName = "Red King";
            redKingpos = hitObjectName;
        } else if (movedPieceObj == redPriestR) {
            undoPreviousFriendlyPos = redPriestRpos;
            undoPreviousFriendlyName = "Red Priest R";
            redPriestRpos = hitObjectName;
        } else { //must be redGuardR
            undoPreviousFriendlyPos = redGuardRpos;
            undoPreviousFriendlyName = "Red Guard R";
            redGuardRpos = hitObjectName;
        }

        // Gold's move goes to hardAI in single-player games with difficulty above 0, unless
        // ComputerMove made it. Each square becomes two digits, row then column: the row digit is
        // 5 minus the rank and the column digit runs 0 for A to 4 for E, so A1 is 40 and E5 is 04.
        if (goldTurn && settingsContainer.singlePlayer && settingsContainer.difficulty > 0 && !cheat) {
            //translate move into engine language
            switch (moveForAI) {
                case "A1":
                    moveForAI = "40";
                    break;
                case "B1":
                    moveForAI = "41";
                    break;
                case "C1":
                    moveForAI = "42";
                    break;
                case "D1":
                    moveForAI = "43";
                    break;
                case "E1":
                    moveForAI = "44";
                    break;
                case "A2":
                    moveForAI = "30";
                    break;
                case "B2":
                    moveForAI = "31";
                    break;
                case "C2":
                    moveForAI = "32";
                    break;
                case "D2":
                    moveForAI = "33";
                    break;
                case "E2":
                    moveForAI = "34";
                    break;
                case "A3":
                    moveForAI = "20";
                    break;
                case "B3":
                    moveForAI = "21";
                    break;
                case "C3":
                    moveForAI = "22";
                    break;
                case "D3":
                    moveForAI = "23";
                    break;
                case "E3":
                    moveForAI = "24";
                    break;
                case "A4":
                    moveForAI = "10";
                    break;
                case "B4":
                    moveForAI = "11";
                    break;
                case "C4":
                    moveForAI = "12";
                    break;
                case "D4":
                    moveForAI = "13";
                    break;
                case "E4":
                    moveForAI = "14";
                    break;
                case "A5":
                    moveForAI = "00";
                    break;
                case "B5":
                    moveForAI = "01";
                    break;
                case "C5":
                    moveForAI = "02";
                    break;
                case "D5":
                    moveForAI = "03";
                    break;
                case "E5":
                    moveForAI = "04";
                    break;
            } //end switch
            // The destination is appended and then an underscore; B1 to B2, for example, becomes
            // "4131_".
            switch (hitObjectName) {
                case "A1":
                    moveForAI += "40";
                    break;
                case "B1":
                    moveForAI += "41";
                    break;
                case "C1":
                    moveForAI += "42";
                    break;
                case "D1":
                    moveForAI += "43";
                    break;
                case "E1":
                    moveForAI += "44";
                    break;
                case "A2":
                    moveForAI += "30";
                    break;
                case "B2":
                    moveForAI += "31";
                    break;
                case "C2":
                    moveForAI += "32";
                    break;
                case "D2":
                    moveForAI += "33";
                    break;
                case "E2":
                    moveForAI += "34";
                    break;
                case "A3":
                    moveForAI += "20";
                    break;
                case "B3":
                    moveForAI += "21";
                    break;
                case "C3":
                    moveForAI += "22";
                    break;
                case "D3":
                    moveForAI += "23";
                    break;
                case "E3":
                    moveForAI += "24";
                    break;
                case "A4":
                    moveForAI += "10";
                    break;
                case "B4":
                    moveForAI += "11";
                    break;
                case "C4":
                    moveForAI += "12";
                    break;
                case "D4":
                    moveForAI += "13";
                    break;
                case "E4":
                    moveForAI += "14";
                    break;
                case "A5":
                    moveForAI += "00";
                    break;
                case "B5":
                    moveForAI += "01";
                    break;
                case "C5":
                    moveForAI += "02";
                    break;
                case "D5":
                    moveForAI += "03";
                    break;
                case "E5":
                    moveForAI += "04";
                    break;
            } //end switch
            moveForAI += "_";

            hardAI.MakeMove(moveForAI);
        }

        // Reset after every move so only the move made by ComputerMove skips the report.
        cheat = false;

        // Cleared before the draw check and the change of sides so the next side starts with no
        // selection.
        ClearPreviousSelection ();
        //change the sides around
        //we should determine whether we are making a draw here:
        bool draw = DrawCheck();
        if (draw)
            drawCounter++;
        // Only the sixth move made in a draw position ends the game; otherwise the turn passes,
        // with 0.5 given as the camera turn's delay.
        if (drawCounter == 6)
            GameEnd(true, "derp!", true);
        else
            ChangeSides(0.5f);

    } //SquareHasBeenClicked (D)

    /// <summary>
    /// Reports a draw when each side has exactly one piece left and both are of the same kind, such
    /// as a lone gold guard against a lone red guard; a lone king against a lone guard is not a
    /// draw here.
    /// </summary>
    bool DrawCheck () {
        bool draw = false;

        // Counts start from the full set of two guards, two priests and one king per side and drop
        // by one for each "dead" position.
        int goldGuardCount = 2, goldPriestCount = 2, goldKingCount = 1, redGuardCount = 2, redPriestCount = 2, redKingCount = 1;
        if (goldGuardLpos == "dead")
            goldGuardCount--;
        if (goldPriestLpos == "dead")
            goldPriestCount--;
        if (goldKingpos == "dead")
            goldKingCount--;
        if (goldPriestRpos == "dead")
            goldPriestCount--;
        if (goldGuardRpos == "dead")
            goldGuardCount--;
        if (redGuardLpos == "dead")
            redGuardCount--;
        if (redPriestLpos == "dead")
            redPriestCount--;
        if (redKingpos == "dead")
            redKingCount--;
        if (redPriestRpos == "dead")
            redPriestCount--;
        if (redGuardRpos == "dead")
            redGuardCount--;

        int goldTotal = goldGuardCount + goldPriestCount + goldKingCount, redTotal = redGuardCount + redPriestCount + redKingCount;

        if (goldTotal == 1 && redTotal == 1) {
            if ((goldGuardCount == 1 && redGuardCount == 1) ||
                (goldKingCount == 1 && redKingCount == 1) ||
                (goldPriestCount == 1 && redPriestCount == 1)) {
                draw = true;
            } //if both checks are one of the same kind
        } //if both checks down to one piece apiece

        return draw;

    }



    /// <summary>
    /// Picks the grave for the side not moving, red graves on gold's turn and gold graves on red's,
    /// then advances that side's counter. Any counter value other than 1 to 3 gets grave 4;
    /// SquareHasBeenClicked stops at 5 before calling.
    /// </summary>
    Vector3 FindNextFreeGrave () {

        Vector3 destination = Vector3.zero;

        if (goldTurn) {
            if (freeGraveRed == 1) {
                destination = redGrave1.transform.position;
            } else if (freeGraveRed == 2) {
                destination = redGrave2.transform.position;
            } else if (freeGraveRed == 3) {
                destination = redGrave3.transform.position;
            } else { //must be grave 4
                destination = redGrave4.transform.position;
            } //end if/else

            freeGraveRed ++;

        } //if gold turn
        else { //red turn
            if (freeGraveGold == 1) {
                destination = goldGrave1.transform.position;
            } else if (freeGraveGold == 2) {
                destination = goldGrave2.transform.position;
            } else if (freeGraveGold == 3) {
                destination = goldGrave3.transform.position;
            } else { //must be grave 4
                destination = goldGrave4.transform.position;
            } //end if/else

            freeGraveGold ++;

        } //else it's red

		return destination;

    }  //FindNextFreeGrave






    /// <summary>
    /// Reverses the last move in two-player games only, when input is open, the move captured
    /// nothing and the piece is not already back on the square it left. Before any move both undo
    /// fields are null and so match, and after one undo the piece sits on its old square, so a
    /// second press does nothing.
    /// </summary>
    public void Undo ()
	{

        string undoPreviousPosUpdated = null;

		// Current square of the piece moved last, compared below with the square it came from.
		if (undoPreviousFriendlyName == "Gold Guard L") {
			undoPreviousPosUpdated = goldGuardLpos;
		} else if (undoPreviousFriendlyName == "Gold Priest L") {
			undoPreviousPosUpdated = goldPriestLpos;
		} else if (undoPreviousFriendlyName == "Gold King") {
			undoPreviousPosUpdated = goldKingpos;
		} else if (undoPreviousFriendlyName == "Gold Priest R") {
			undoPreviousPosUpdated = goldPriestRpos;
		} else if (undoPreviousFriendlyName == "Gold Guard R") {
			undoPreviousPosUpdated = goldGuardRpos;
		} else if (undoPreviousFriendlyName == "Red Guard L") {
			undoPreviousPosUpdated = redGuardLpos;
		} else if (undoPreviousFriendlyName == "Red Priest L") {
			undoPreviousPosUpdated = redPriestLpos;
		} else if (undoPreviousFriendlyName == "Red King") {
			undoPreviousPosUpdated = redKingpos;
		} else if (undoPreviousFriendlyName == "Red Priest R") {
			undoPreviousPosUpdated = redPriestRpos;
		} else if (undoPreviousFriendlyName == "Red Guard R") {
			undoPreviousPosUpdated = redGuardRpos;
		}
		
        //if we've made a move that wasn't a death, and it wasn't a redundant move, i.e. from A3 to A3
        if (clicksOn && 
            !undoDeath && 
            undoPreviousPosUpdated != undoPreviousFriendlyPos && 
            !settingsContainer.singlePlayer) {

            // Input closes as for a normal move, and ChangeSides(0) below hands the turn straight
            // back to the side whose move was undone.
            clicksOn = false;
            
			//return the current piece to its previous position:
            //make the corresponding previous object go, make it animate back to the left, and update the appropriate string to the old position        

            //first, find the square it came from (use the two "undo"s from before)
            GameObject previousSquare = GameObject.Find(undoPreviousFriendlyPos);

            //second, animate the corresponding object back to its original position
            GameObject.Find(undoPreviousFriendlyName).GetComponent<PieceSelection>().MoveToNewSquare(previousSquare.transform.position, false, !goldTurn);

            //third, there's the good old-fashioned update to the proper pos string
            if (undoPreviousFriendlyName == "Gold Guard L") {
                goldGuardLpos = undoPreviousFriendlyPos;
            } else if (undoPreviousFriendlyName == "Gold Priest L") {
                goldPriestLpos = undoPreviousFriendlyPos;
            } else if (undoPreviousFriendlyName == "Gold King") {
                goldKingpos = undoPreviousFriendlyPos;
            } else if (undoPreviousFriendlyName == "Gold Priest R") {
                goldPriestRpos = undoPreviousFriendlyPos;
            } else if (undoPreviousFriendlyName == "Gold Guard R") {
                goldGuardRpos = undoPreviousFriendlyPos;
            } else if (undoPreviousFriendlyName == "Red Guard L") {
                redGuardLpos = undoPreviousFriendlyPos;
            } else if (undoPreviousFriendlyName == "Red Priest L") {
                redPriestLpos = undoPreviousFriendlyPos;
            } else if (undoPreviousFriendlyName == "Red King") {
                redKingpos = undoPreviousFriendlyPos;
            } else if (undoPreviousFriendlyName == "Red Priest R") {
                redPriestRpos = undoPreviousFriendlyPos;
            } else if (undoPreviousFriendlyName == "Red Guard R") {
                redGuardRpos = undoPreviousFriendlyPos;
            }



            //gray out the squares
            UnselectPiece();

            //change to opposite turn
            ChangeSides(0);

        } //if a piece has been moved and undo hasn't already been pressed

    } //undo (press)



    /// <summary>
    /// Passes the turn: flips goldTurn, turns the camera to 0 degrees for gold or 180 for red after
    /// the given delay, and leaves only the side now moving with clickable pieces.
    /// </summary>
    void ChangeSides (float delay) {
        goldTurn = !goldTurn;

        int direction = 0;

        if (!goldTurn) {
            direction = 180;
        }

        pivotDriver.TweenToTurnStart(direction, delay, false);
        FlipColliders(goldTurn);
    }

    /// <summary>
    /// Enables gold's piece colliders when flip is true and red's when it is false. The null checks
    /// skip colliders destroyed on capture. Turning the opponent's pieces off lets a click on an
    /// enemy piece fall through to its square, which is how captures are chosen.
    /// </summary>
    void FlipColliders(bool flip) {

        if (goldGuardLcoll != null) {
            goldGuardLcoll.enabled = flip;
        }
        if (goldGuardLbaseColl != null) {
            goldGuardLbaseColl.enabled = flip;
        }
        if (goldPriestLcoll != null) {
            goldPriestLcoll.enabled = flip;
        }
        if (goldPriestLbaseColl != null) {
            goldPriestLbaseColl.enabled = flip;
        }
        if (goldKingColl != null) {
            goldKingColl.enabled = flip;
        }
        if (goldKingBaseColl != null) {
            goldKingBaseColl.enabled = flip;
        }
        if (goldKingGemColl != null) {
            goldKingGemColl.enabled = flip;
        }
        if (goldPriestRcoll != null) {
            goldPriestRcoll.enabled = flip;
        }
        if (goldPriestRbaseColl != null) {
            goldPriestRbaseColl.enabled = flip;
        }
        if (goldGuardRcoll != null) {
            goldGuardRcoll.enabled = flip;
        }
        if (goldGuardRbaseColl != null) {
            goldGuardRbaseColl.enabled = flip;
        }
        if (redGuardLcoll != null) {
            redGuardLcoll.enabled = !flip;
        }
        if (redGuardLbaseColl != null) {
            redGuardLbaseColl.enabled = !flip;
        }
        if (redPriestLcoll != null) {
            redPriestLcoll.enabled = !flip;
        }
        if (redPriestLbaseColl != null) {
            redPriestLbaseColl.enabled = !flip;
        }
        if (redKingcoll != null) {
            redKingcoll.enabled = !flip;
        }
        if (redKingBaseColl != null) {
            redKingBaseColl.enabled = !flip;
        }
        if (redKingGemColl != null) {
            redKingGemColl.enabled = !flip;
        }
        if (redPriestRcoll != null) {
            redPriestRcoll.enabled = !flip;
        }
        if (redPriestRbaseColl != null) {
            redPriestRbaseColl.enabled = !flip;
        }
        if (redGuardRcoll != null) {
            redGuardRcoll.enabled = !flip;
        }
        if (redGuardRbaseColl != null) {
            redGuardRbaseColl.enabled = !flip;
        }

    } //FlipColliders

    /// <summary>
    /// Ends the game: blocks input, shows the game-over text and sound, hides the option buttons
    /// and, for a win, sends the last captured piece to the loser's END grave while the capturing
    /// piece moves onto its square. deadPiece is that captured piece's square and is not read for a
    /// draw.
    /// </summary>
    void GameEnd (bool goldWin, string deadPiece, bool draw) {

        //disable clicks
        clicksOn = false;

        //hide the mouse
        Cursor.visible = false;

        gameOver = true;

        keypressManager.spriteCamera.enabled = false;

        // A red win in single player plays the lose clip, a draw plays drawTrumpet, and a gold win
        // plays whatever clip the AudioSource already holds.
        if (!goldWin && settingsContainer.singlePlayer) {
            myAudio.clip = lose;
        }

        //turn on the full screen Game Over text
        gameOverSprite.SetActive(true);

        //draw
        if (draw) {
            gameOverSprite.GetComponent<Text>().text = "RA";
            gameOverSpriteFront.GetComponent<Text>().text = "RA";
            gameOverSprite.GetComponent<LetterSpacing>().spacing = 0;
            gameOverSpriteFront.GetComponent<LetterSpacing>().spacing = 0;
            drawExtra1.SetActive(true);
            myAudio.clip = drawTrumpet;
        }
        //red wins
        if (!goldWin) {
            // A gold win keeps the text already set on the sprites.
            gameOverSprite.GetComponent<Text>().text = "RED WINS";
            gameOverSpriteFront.GetComponent<Text>().text = "RED WINS";        
        }

        if (settingsContainer.soundsOn)
        {
            myAudio.Play();
        }

        //turn OFF options
        helpButton.SetActive(false);
        keypressManager.soundsSprite.enabled = false;
        keypressManager.musicSprite.enabled = false;

        keypressManager.FixButtonArt();

        //move graves
        if (!draw) {
			// The capturing piece must be found before ClearPreviousSelection sets selectedPiece
			// to null.
			GameObject capturingPieceObj = GameObject.Find (selectedPiece);

			ClearPreviousSelection ();

			// Starts as goldGuardL because that is the one piece the checks below leave out; any
			// other position match replaces it.
			GameObject capturedPieceObj = goldGuardL;

			if (deadPiece == goldPriestLpos) {
				capturedPieceObj = goldPriestL;   
			} else if (deadPiece == goldKingpos) {
				capturedPieceObj = goldKing;
			} else if (deadPiece == goldPriestRpos) {
				capturedPieceObj = goldPriestR;
			} else if (deadPiece == goldGuardRpos) {
				capturedPieceObj = goldGuardR;
			} else if (deadPiece == redGuardLpos) {
				capturedPieceObj = redGuardL;
			} else if (deadPiece == redPriestLpos) {
				capturedPieceObj = redPriestL;
			} else if (deadPiece == redKingpos) {
				capturedPieceObj = redKing;
			} else if (deadPiece == redPriestRpos) {
				capturedPieceObj = redPriestR;
			} else if (deadPiece == redGuardRpos) {
				capturedPieceObj = redGuardR;
			} //top if/else

			// The captured piece goes to the loser's END grave: red's when gold wins, gold's
			// otherwise.
			GameObject graveEND = goldGraveEND;
			if (goldWin) {
				graveEND = redGraveEND;
			}

            GameObject deadpieceObj = GameObject.Find(deadPiece);

			// LeanTween moves the captured piece over 0.3 seconds with a circular ease-out,
			// bypassing PieceSelection.
			LeanTween.move (capturedPieceObj, graveEND.transform, 0.3f).setEase (LeanTweenType.easeOutCirc);

			// The capturing piece still has to move, since SquareHasBeenClicked returned before
			// its normal move.
			capturingPieceObj.GetComponent<PieceSelection> ().MoveToNewSquare (deadpieceObj.transform.position, false, false);

		} //if we have the standard end game instead of a draw

        pivotDriver.pivotOn = true;
        keypressManager.mainCamera.GetComponent<CameraZoom>().zoomOn = true;

        settingsContainer.singlePlayer = true;

    } //GameEnd


    /// <summary>
    /// Starts red's AI turn. For difficulty above 1 the thinking sprite shows and the option
    /// buttons hide first, and the work itself runs in a coroutine a frame later.
    /// </summary>
    public void StartRedAI (){

        if (settingsContainer.difficulty > 1) {
            thinkingSprite.SetActive(true);

            helpButton.SetActive(false);
            keypressManager.soundsSprite.enabled = false;
            keypressManager.musicSprite.enabled = false;

            keypressManager.FixButtonArt();
        }

        keypressManager.CheckForTitles();


        StartCoroutine(WaitOneFrameForAI());
    } //StartRedAI 


    /// <summary>
    /// Waits one frame so the UI changes made in StartRedAI are drawn before MakeRedMove runs
    /// synchronously. The hard move string carries the from and to squares in its first four
    /// characters in the two-digit engine form; medium and easy moves click directly.
    /// </summary>
    IEnumerator WaitOneFrameForAI()
    {
        yield return 0;

        string redMove;

        if (settingsContainer.difficulty > 1) {

            redMove = hardAI.MakeRedMove();
            //translate move into human language
            string pieceFrom = redMove.Substring(0, 2);
            string pieceTo = redMove.Substring (2, 2);
            switch (pieceFrom) {
                case "40":
                    pieceFrom = "A1";
                    break;
                case "41":
                    pieceFrom = "B1";
                    break;
                case "42":
                    pieceFrom = "C1";
                    break;
                case "43":
                    pieceFrom = "D1";
                    break;
                case "44":
                    pieceFrom = "E1";
                    break;
                case "30":
                    pieceFrom = "A2";
                    break;
                case "31":
                    pieceFrom = "B2";
                    break;
                case "32":
                    pieceFrom = "C2";
                    break;
                case "33":
                    pieceFrom = "D2";
                    break;
                case "34":
                    pieceFrom = "E2";
                    break;
                case "20":
                    pieceFrom = "A3";
                    break;
                case "21":
                    pieceFrom = "B3";
                    break;
                case "22":
                    pieceFrom = "C3";
                    break;
                case "23":
                    pieceFrom = "D3";
                    break;
                case "24":
                    pieceFrom = "E3";
                    break;
                case "10":
                    pieceFrom = "A4";
                    break;
                case "11":
                    pieceFrom = "B4";
                    break;
                case "12":
                    pieceFrom = "C4";
                    break;
                case "13":
                    pieceFrom = "D4";
                    break;
                case "14":
                    pieceFrom = "E4";
                    break;
                case "00":
                    pieceFrom = "A5";
                    break;
                case "01":
                    pieceFrom = "B5";
                    break;
                case "02":
                    pieceFrom = "C5";
                    break;
                case "03":
                    pieceFrom = "D5";
                    break;
                case "04":
                    pieceFrom = "E5";
                    break;
            } //end switch

            // The from square is replaced by the name of the red piece standing there; once
            // replaced, the later checks compare a name with squares and no longer match.
            if (pieceFrom == redGuardRpos) {
                pieceFrom = "Red Guard R";
            }
            if (pieceFrom == redGuardLpos) {
                pieceFrom = "Red Guard L";
            }
            if (pieceFrom == redPriestRpos) {
                pieceFrom = "Red Priest R";
            }
            if (pieceFrom == redPriestLpos) {
                pieceFrom = "Red Priest L";
            }
            if (pieceFrom == redKingpos) {
                pieceFrom = "Red King";
            }

            switch (pieceTo) {
                case "40":
                    pieceTo = "A1";
                    break;
                case "41":
                    pieceTo = "B1";
                    break;
                case "42":
                    pieceTo = "C1";
                    break;
                case "43":
                    pieceTo = "D1";
                    break;
                case "44":
                    pieceTo = "E1";
                    break;
                case "30":
                    pieceTo = "A2";
                    break;
                case "31":
                    pieceTo = "B2";
                    break;
                case "32":
                    pieceTo = "C2";
                    break;
                case "33":
                    pieceTo = "D2";
                    break;
                case "34":
                    pieceTo = "E2";
                    break;
                case "20":
                    pieceTo = "A3";
                    break;
                case "21":
                    pieceTo = "B3";
                    break;
                case "22":
                    pieceTo = "C3";
                    break;
                case "23":
                    pieceTo = "D3";
                    break;
                case "24":
                    pieceTo = "E3";
                    break;
                case "10":
                    pieceTo = "A4";
                    break;
                case "11":
                    pieceTo = "B4";
                    break;
                case "12":
                    pieceTo = "C4";
                    break;
                case "13":
                    pieceTo = "D4";
                    break;
                case "14":
                    pieceTo = "E4";
                    break;
                case "00":
                    pieceTo = "A5";
                    break;
                case "01":
                    pieceTo = "B5";
                    break;
                case "02":
                    pieceTo = "C5";
                    break;
                case "03":
                    pieceTo = "D5";
                    break;
                case "04":
                    pieceTo = "E5";
                    break;
            } //end switch

            keypressManager.CheckForTitles();

            // The UI is restored before the move, and the clicks themselves come one frame later
            // from WaitOneFrameForAItoMove.
            thinkingSprite.SetActive(false);
            helpButton.SetActive(true);
            keypressManager.soundsSprite.enabled = true;
            keypressManager.musicSprite.enabled = true;
            keypressManager.FixButtonArt();

            //run move
            StartCoroutine(WaitOneFrameForAItoMove(pieceFrom, pieceTo));

        } //hard AI game
        else if (settingsContainer.difficulty == 1) {
            MediumAI();
        } else {

            EasyAI();
        }



        // Incremented before the delayed hard-move clicks run, since that coroutine resumes in a
        // later frame.
        AIturn ++;
        oddTurn = !oddTurn;
    }


/// <summary>
/// Plays a decoded move by clicking the piece and then the square, so it takes the same path as a
/// human move, with captures, game end and the change of sides.
/// </summary>
IEnumerator WaitOneFrameForAItoMove(string clickPiece, string clickSquare)
{
    yield return 0;
    SomethingHasBeenClicked(clickPiece);
    SomethingHasBeenClicked(clickSquare);
}
    
    /// <summary>
    /// Random red player: if a live red piece, tried in shuffled order, gets a kill from its AIeasy
    /// component, that capture is played; otherwise a random piece with at least one move makes a
    /// random one of its moves.
    /// </summary>
    void EasyAI () {

        List<GameObject> thingsToGo = new List<GameObject>();

        //list every red piece still alive
        if (redGuardLpos != "dead")
        {
            thingsToGo.Add(GameObject.Find("Red Guard L"));
        }
        if (redPriestLpos != "dead")
        {
            thingsToGo.Add(GameObject.Find("Red Priest L"));
        }
        if (redKingpos != "dead")
        {
            thingsToGo.Add(GameObject.Find("Red King"));
        }
        if (redPriestRpos != "dead")
        {
            thingsToGo.Add(GameObject.Find("Red Priest R"));
        }
        if (redGuardRpos != "dead")
        {
            thingsToGo.Add(GameObject.Find("Red Guard R"));
        }

        ShuffleList(thingsToGo);

        int thingsToGoCount = thingsToGo.Count;

        bool killFound = false;

        // Every piece without a kill is removed, so a full pass with no kill leaves the list empty
        // for the refill below.
        while (thingsToGoCount > 0) {

            string posString = null;

            if (thingsToGo[0].gameObject.name == "Red Guard L") {
                posString = redGuardLpos;
            } else if (thingsToGo[0].gameObject.name == "Red Priest L") {
                posString = redPriestLpos;
            }
            else if (thingsToGo[0].gameObject.name == "Red King") {
                posString = redKingpos;
            }
            else if (thingsToGo[0].gameObject.name == "Red Priest R") {
                posString = redPriestRpos;
            }
            else { //guard R
                posString = redGuardRpos;
            } //if/else

            AIeasy pieceReference = thingsToGo[0].GetComponent<AIeasy>();
            pieceReference.LookForMoves(GameObject.Find(posString));

            if (!string.IsNullOrEmpty(pieceReference.foundKill)) {
                SomethingHasBeenClicked(thingsToGo[0].name);
                SomethingHasBeenClicked(pieceReference.foundKill);
                killFound = true;
                thingsToGoCount = 0; //exit the whole thing

            }  //if we found a kill
            else {
                thingsToGo.Remove(thingsToGo[0]);
                thingsToGoCount--;
            }

            // Cleared after each check, kill or not, so no piece's list carries into the next
            // search.
            pieceReference.availableMoves.Clear();

        } //end while

        //if no kill was found, make a simple random move
        if (!killFound) {
            //list every red piece still alive
            if (redGuardLpos != "dead")
            {
                thingsToGo.Add(GameObject.Find("Red Guard L"));
            }
            if (redPriestLpos != "dead")
            {
                thingsToGo.Add(GameObject.Find("Red Priest L"));
            }
            if (redKingpos != "dead")
            {
                thingsToGo.Add(GameObject.Find("Red King"));
            }
            if (redPriestRpos != "dead")
            {
                thingsToGo.Add(GameObject.Find("Red Priest R"));
            }
            if (redGuardRpos != "dead")
            {
                thingsToGo.Add(GameObject.Find("Red Guard R"));
            }

            ShuffleList(thingsToGo);

            string posString = null;
            AIeasy pieceReference = null;
            List <GameObject> shuffledMoves = new List<GameObject>();

            // A piece with no free square is passed over for the next one in the shuffled list.
            while (shuffledMoves.Count == 0) {
                // Skipped on the first pass; on later passes the piece just tried had no moves and
                // is dropped.
                if (pieceReference != null) {
                    thingsToGo.RemoveAt(0);
                }

                if (thingsToGo[0].gameObject.name == "Red Guard L") {
                    posString = redGuardLpos;
                } else if (thingsToGo[0].gameObject.name == "Red Priest L") {
                    posString = redPriestLpos;
                }
                else if (thingsToGo[0].gameObject.name == "Red King") {
                    posString = redKingpos;
                }
                else if (thingsToGo[0].gameObject.name == "Red Priest R") {
                    posString = redPriestRpos;
                }
                else { //guard R
                    posString = redGuardRpos;
                } //if/else

                pieceReference = thingsToGo[0].GetComponent<AIeasy>();
                pieceReference.LookForMoves(GameObject.Find(posString));

                // The moves are copied before the component's list is cleared, and the copy is
                // shuffled to pick a random destination.
                shuffledMoves = new List<GameObject>(pieceReference.availableMoves);
                pieceReference.availableMoves.Clear();
            }
            ShuffleList(shuffledMoves);

            SomethingHasBeenClicked(thingsToGo[0].name);
            SomethingHasBeenClicked(     shuffledMoves[0].name); //pick first available spot

        } //if no kill was found

    } //EasyAI

    /// <summary>
    /// Fisher–Yates shuffle in place: each position from the end swaps with a random one at or
    /// before it. Range with int bounds excludes the maximum, so k runs 0 to i; lists of zero or
    /// one element are left unchanged.
    /// </summary>
    void ShuffleList<ListType>(List<ListType> list)
	{
        for (int i = list.Count - 1; i > 0; i--)
		{
			int k  = UnityEngine.Random.Range(0, i + 1);
			ListType value = list[i];
			list[i] = list[k];
			list[k] = value;
		}
    } //ShuffleList

    /// <summary>
    /// Red player with a fixed order of attacks, playing the first kill found: guards then priests
    /// on the king, guards on priests, king on king, priests on priests, guards on guards, priests
    /// on guards, then the king on priests and guards. Failing that, turn 1 plays one of two
    /// opening guard moves and later turns move the first listed piece that has moves.
    /// </summary>
    void MediumAI () {

        bool somethingDone = false;

            //perform an attack based on hierarchy:

        if (redGuardLpos != "dead" && !somethingDone) {
            somethingDone = AttackCheckAI ("Red Guard L", redGuardLpos, "king");
        }
        if (redGuardRpos != "dead" && !somethingDone) {
            somethingDone = AttackCheckAI ("Red Guard R", redGuardRpos, "king");
        }
        if (redPriestLpos != "dead" && !somethingDone) {
            somethingDone = AttackCheckAI ("Red Priest L", redPriestLpos, "king");
        }
        if (redPriestRpos != "dead" && !somethingDone) {
            somethingDone = AttackCheckAI ("Red Priest R", redPriestRpos, "king");
        }
        if (redGuardLpos != "dead" && !somethingDone) {
            somethingDone = AttackCheckAI ("Red Guard L", redGuardLpos, "priest");
        }
        if (redGuardRpos != "dead" && !somethingDone) {
            somethingDone = AttackCheckAI ("Red Guard R", redGuardRpos, "priest");
        }
        if (redKingpos != "dead" && !somethingDone) {
            somethingDone = AttackCheckAI ("Red King", redKingpos, "king"); //ignoring single king vs. single king
        }
        if (redPriestLpos != "dead" && !somethingDone) {
            somethingDone = AttackCheckAI ("Red Priest L", redPriestLpos, "priest");
        }
        if (redPriestRpos != "dead" && !somethingDone) {
            somethingDone = AttackCheckAI ("Red Priest R", redPriestRpos, "priest");
        }
        if (redGuardLpos != "dead" && !somethingDone) {
            somethingDone = AttackCheckAI ("Red Guard L", redGuardLpos, "guard");
        }
        if (redGuardRpos != "dead" && !somethingDone) {
            somethingDone = AttackCheckAI ("Red Guard R", redGuardRpos, "guard");
        }
        if (redPriestLpos != "dead" && !somethingDone) {
            somethingDone = AttackCheckAI ("Red Priest L", redPriestLpos, "guard");
        }
        if (redPriestRpos != "dead" && !somethingDone) {
            somethingDone = AttackCheckAI ("Red Priest R", redPriestRpos, "guard");
        }
        if (redKingpos != "dead" && !somethingDone) {
            somethingDone = AttackCheckAI ("Red King", redKingpos, "priest"); //ignoring single king vs. single guard
        }
        if (redKingpos != "dead" && !somethingDone) {
            somethingDone = AttackCheckAI ("Red King", redKingpos, "guard"); //ignoring single king vs. single guard
        }

        //on the first turn move out outside guards
        if (AIturn == 1 && !somethingDone) {
            // Range(1, 3) returns 1 or 2: the left guard to D4 or the right guard to B4, diagonal
            // steps from their starting squares E5 and A5.
            int pick = UnityEngine.Random.Range(1, 3);

            if (pick == 1)
            {
                SomethingHasBeenClicked("Red Guard L");
                SomethingHasBeenClicked("D4");
            }
            else
            {
                SomethingHasBeenClicked("Red Guard R");
                SomethingHasBeenClicked("B4");
            }

            somethingDone = true;
        } else if (!somethingDone) { //if not the first move, and no attack found, defend

            //more guard and priest interactions
            List<GameObject> thingsToGo = new List<GameObject>();
            //list every red piece still alive
            if (redGuardLpos != "dead" && oddTurn)
            {
                // On odd turns the left guard is listed before the right and on even turns after
                // it; the priests alternate the same way, and the king always comes last.
                thingsToGo.Add(GameObject.Find("Red Guard L"));
            }
            if (redGuardRpos != "dead")
            {
                thingsToGo.Add(GameObject.Find("Red Guard R"));
            }
            if (redGuardLpos != "dead" && !oddTurn)
            {
                thingsToGo.Add(GameObject.Find("Red Guard L"));
            }
            if (redPriestLpos != "dead" && oddTurn)
            {
                thingsToGo.Add(GameObject.Find("Red Priest L"));
            }
            if (redPriestRpos != "dead")
            {
                thingsToGo.Add(GameObject.Find("Red Priest R"));
            }
            if (redPriestLpos != "dead" && !oddTurn)
            {
                thingsToGo.Add(GameObject.Find("Red Priest L"));
            }
            if (redKingpos != "dead")
            {
                thingsToGo.Add(GameObject.Find("Red King"));
            }

            string posString = null;
            AIeasy pieceReference = null;

            // A piece with no free square is passed over for the next one listed.
            while (pieceReference == null || pieceReference.availableMoves.Count == 0) {
                if (pieceReference != null) {
                    thingsToGo.RemoveAt(0);
                }

                if (thingsToGo[0].gameObject.name == "Red Guard L") {
                    posString = redGuardLpos;
                } else if (thingsToGo[0].gameObject.name == "Red Priest L") {
                    posString = redPriestLpos;
                }
                else if (thingsToGo[0].gameObject.name == "Red King") {
                    posString = redKingpos;
                }
                else if (thingsToGo[0].gameObject.name == "Red Priest R") {
                    posString = redPriestRpos;
                }
                else { //guard R
                    posString = redGuardRpos;
                } //if/else

                // Unlike EasyAI, the move list stays filled until the move is clicked, because the
                // choice below reads it by index.
                pieceReference = thingsToGo[0].GetComponent<AIeasy>();
                pieceReference.LookForMoves(GameObject.Find(posString));
            }

            SomethingHasBeenClicked(thingsToGo[0].name);
            // Range(0, 2) returns 0 or 1, so the first or second move found by LookForMoves is
            // chosen; a piece with one move takes that one.
            SomethingHasBeenClicked(pieceReference.availableMoves[UnityEngine.Random.Range(0, Mathf.Min(2, pieceReference.availableMoves.Count))].name); //pick first or second available spot

            pieceReference.availableMoves.Clear();

        } //if first move of AI, else something else done

    } //MediumAI

  
    /// <summary>
    /// Asks the piece's AImedium component to search from its square for a capture of the given
    /// victim type; when foundKill names a square, the capture is played at once and true is
    /// returned.
    /// </summary>
    bool AttackCheckAI (string piece, string space, string victimType)
	{
		bool somethingDone = false;
		AImedium pieceScript = GameObject.Find(piece).GetComponent<AImedium>();
		pieceScript.Hunt(GameObject.Find(space), victimType);
		if (!string.IsNullOrEmpty (pieceScript.foundKill)) {
			SomethingHasBeenClicked(piece);
            SomethingHasBeenClicked(pieceScript.foundKill);
            somethingDone = true;
		}
		return somethingDone;
    }

    /// <summary>
    /// Plays a gold move chosen by hardAI.MakeGoldMove, decoded as in WaitOneFrameForAI, with the
    /// from square swapped for the gold piece standing on it. The clicks only select that piece
    /// while goldTurn is true.
    /// </summary>
    public void ComputerMove () {

        string stockfishMove = hardAI.MakeGoldMove();

        //translate move into human language
        string pieceFrom = stockfishMove.Substring(0, 2);
        string pieceTo = stockfishMove.Substring (2, 2);
        switch (pieceFrom) {
            case "40":
                pieceFrom = "A1";
                break;
            case "41":
                pieceFrom = "B1";
                break;
            case "42":
                pieceFrom = "C1";
                break;
            case "43":
                pieceFrom = "D1";
                break;
            case "44":
                pieceFrom = "E1";
                break;
            case "30":
                pieceFrom = "A2";
                break;
            case "31":
                pieceFrom = "B2";
                break;
            case "32":
                pieceFrom = "C2";
                break;
            case "33":
                pieceFrom = "D2";
                break;
            case "34":
                pieceFrom = "E2";
                break;
            case "20":
                pieceFrom = "A3";
                break;
            case "21":
                pieceFrom = "B3";
                break;
            case "22":
                pieceFrom = "C3";
                break;
            case "23":
                pieceFrom = "D3";
                break;
            case "24":
                pieceFrom = "E3";
                break;
            case "10":
                pieceFrom = "A4";
                break;
            case "11":
                pieceFrom = "B4";
                break;
            case "12":
                pieceFrom = "C4";
                break;
            case "13":
                pieceFrom = "D4";
                break;
            case "14":
                pieceFrom = "E4";
                break;
            case "00":
                pieceFrom = "A5";
                break;
            case "01":
                pieceFrom = "B5";
                break;
            case "02":
                pieceFrom = "C5";
                break;
            case "03":
                pieceFrom = "D5";
                break;
            case "04":
                pieceFrom = "E5";
                break;
        } //end switch

        if (pieceFrom == goldGuardRpos) {
            pieceFrom = "Gold Guard R";
        }
        if (pieceFrom == goldGuardLpos) {
            pieceFrom = "Gold Guard L";
        }
        if (pieceFrom == goldPriestRpos) {
            pieceFrom = "Gold Priest R";
        }
        if (pieceFrom == goldPriestLpos) {
            pieceFrom = "Gold Priest L";
        }
        if (pieceFrom == goldKingpos) {
            pieceFrom = "Gold King";
        }

        switch (pieceTo) {
            case "40":
                pieceTo = "A1";
                break;
            case "41":
                pieceTo = "B1";
                break;
            case "42":
                pieceTo = "C1";
                break;
            case "43":
                pieceTo = "D1";
                break;
            case "44":
                pieceTo = "E1";
                break;
            case "30":
                pieceTo = "A2";
                break;
            case "31":
                pieceTo = "B2";
                break;
            case "32":
                pieceTo = "C2";
                break;
            case "33":
                pieceTo = "D2";
                break;
            case "34":
                pieceTo = "E2";
                break;
            case "20":
                pieceTo = "A3";
                break;
            case "21":
                pieceTo = "B3";
                break;
            case "22":
                pieceTo = "C3";
                break;
            case "23":
                pieceTo = "D3";
                break;
            case "24":
                pieceTo = "E3";
                break;
            case "10":
                pieceTo = "A4";
                break;
            case "11":
                pieceTo = "B4";
                break;
            case "12":
                pieceTo = "C4";
                break;
            case "13":
                pieceTo = "D4";
                break;
            case "14":
                pieceTo = "E4";
                break;
            case "00":
                pieceTo = "A5";
                break;
            case "01":
                pieceTo = "B5";
                break;
            case "02":
                pieceTo = "C5";
                break;
            case "03":
                pieceTo = "D5";
                break;
            case "04":
                pieceTo = "E5";
                break;
        } //end switch

        // Set before the clicks so SquareHasBeenClicked does not pass this move back through
        // hardAI.MakeMove.
        cheat = true;

        SomethingHasBeenClicked(pieceFrom);
        SomethingHasBeenClicked(pieceTo);
    }

} //class
