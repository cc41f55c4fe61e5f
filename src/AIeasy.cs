/*
 * Finds where a red piece on a board space can move, or the first gold piece it can capture, by
 * following NeighborIdentification links outward in eight directions. LookForMoves copies the gold
 * and red positions from TurnManager into the enemy and team fields. It then checks one ring of
 * spaces at a time through CheckFirstSpace, CheckSecondSpace and CheckThirdSpace, which add empty
 * spaces to availableMoves and set foundKill on an enemy. A direction only continues past an empty
 * space, and whatAmI sets the reach. The search stops as soon as foundKill is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class AIeasy : MonoBehaviour 
{
	/// <summary>
	/// LookForMoves only appends to this list, in search order.
	/// </summary>
	public List<GameObject> availableMoves = new List<GameObject>();
	/// <summary>
	/// Sets the reach used by all three checks: 0 stops at adjacent spaces, 1 allows two spaces in
	/// a straight line, 2 allows three.
	/// </summary>
	public int whatAmI;
	public TurnManager turnManager;
	/// <summary>
	/// Names of spaces held by red pieces, refreshed at each LookForMoves call; a matching space
	/// blocks that direction.
	/// </summary>
	private string team1, team2, team3, team4, team5;
	/// <summary>
	/// Names of spaces held by gold pieces; a matching space becomes foundKill instead of a move.
	/// </summary>
	private string enemy1, enemy2, enemy3, enemy4, enemy5;
	private NeighborIdentification firstNeighbors;

	/// <summary>
	/// Name of the first enemy-held space found, or null when there is none; it is reset at the
	/// start of each call.
	/// </summary>
	public string foundKill;

	public void LookForMoves(GameObject currentSpace)
	{
		foundKill = null;
		firstNeighbors = currentSpace.GetComponent<NeighborIdentification>();
		
		bool fn =false, fne=false, fe=false, fse=false, fs=false, fsw=false, fw=false, fnw=false;
		
		enemy1 = turnManager.goldGuardLpos;
		enemy2 = turnManager.goldPriestLpos;
		enemy3 = turnManager.goldKingpos;
		enemy4 = turnManager.goldPriestRpos;
		enemy5 = turnManager.goldGuardRpos;
		
		team1 = turnManager.redGuardLpos;
		team2 = turnManager.redPriestLpos;
		team3 = turnManager.redKingpos;
		team4 = turnManager.redPriestRpos;
		team5 = turnManager.redGuardRpos;
		
		// Neighbors are tried in the fixed order S, SE, SW, E, W, NE, NW, N, so if several enemies
		// are adjacent, the first one in this order is reported.
		if(firstNeighbors.S != null)
		{
			//south from first space
			fs = CheckFirstSpace(firstNeighbors.S);
		}
		// Returning here leaves the later directions unscanned, so availableMoves may hold only
		// part of the piece's moves when a kill is found.
		if(!string.IsNullOrEmpty(foundKill))
		{
			return;
		}
		if(firstNeighbors.SE != null)
		{
			//southeast from first space
			fse = CheckFirstSpace(firstNeighbors.SE);
		}
		if(!string.IsNullOrEmpty(foundKill))
		{
			return;
		}
		if(firstNeighbors.SW != null)
		{
			//southwest from first space
			fsw = CheckFirstSpace(firstNeighbors.SW);
		}
		if(!string.IsNullOrEmpty(foundKill))
		{
			return;
		}
		if(firstNeighbors.E != null)
		{
			//east from first space
			fe = CheckFirstSpace(firstNeighbors.E);
		}
		if(!string.IsNullOrEmpty(foundKill))
		{
			return;
		}
		if(firstNeighbors.W != null)
		{
			//west from first space
			fw = CheckFirstSpace(firstNeighbors.W);
		}
		if(!string.IsNullOrEmpty(foundKill))
		{
			return;
		}
		if(firstNeighbors.NE != null)
		{
			//northeast from first space
			fne = CheckFirstSpace(firstNeighbors.NE);
		}
		if(!string.IsNullOrEmpty(foundKill))
		{
			return;
		}
		if(firstNeighbors.NW != null)
		{
			//northwest from first space
			fnw = CheckFirstSpace(firstNeighbors.NW);
		}
		if(!string.IsNullOrEmpty(foundKill))
		{
			return;
		}
		if(firstNeighbors.N != null)
		{
			//north from first space
			fn = CheckFirstSpace(firstNeighbors.N);
		}
		if(!string.IsNullOrEmpty(foundKill))
		{
			return;
		}



		// Second steps run only in directions whose first space was empty, so a piece never passes
		// over another piece. The order here is S, SE, SW, E, W, NW, NE, N.
		if(whatAmI > 0)
		{
			//if it is a guard or a priest
			//create bools for the second moves
			bool n=false, ne=false, e=false, se=false, s=false, sw=false, w=false, nw=false;

			GameObject secondN = null;
			GameObject secondNE = null;
			GameObject secondE = null;
			GameObject secondSE = null;
			GameObject secondS = null;
			GameObject secondSW = null;
			GameObject secondW = null;
			GameObject secondNW = null;

			if(fs)
			{
				//south from second space
				secondS = firstNeighbors.S.GetComponent<NeighborIdentification>().S;
				// firstNeighbors.S is non-null because fs is true only after it passed the null
				// check. secondS is null at the board edge, which CheckSecondSpace treats as no
				// move.
				s = CheckSecondSpace(firstNeighbors.S, secondS);

				if(!string.IsNullOrEmpty(foundKill))
				{
					return;
				}
			}
			if(fse)
			{
				//southeast from second space
				secondSE = firstNeighbors.SE.GetComponent<NeighborIdentification>().SE;
				se = CheckSecondSpace(firstNeighbors.SE, secondSE);
				
				if(!string.IsNullOrEmpty(foundKill))
				{
					return;
				}
			}
			if(fsw)
			{
				//southwest from second space
				secondSW = firstNeighbors.SW.GetComponent<NeighborIdentification>().SW;
				sw = CheckSecondSpace(firstNeighbors.SW, secondSW);
				
				if(!string.IsNullOrEmpty(foundKill))
				{
					return;
				}
			}
			if(fe)
			{
				//east from second space
				secondE = firstNeighbors.E.GetComponent<NeighborIdentification>().E;
				e = CheckSecondSpace(firstNeighbors.E, secondE);
				
				if(!string.IsNullOrEmpty(foundKill))
				{
					return;
				}
			}
			if(fw)
			{
				//west from second space
				secondW = firstNeighbors.W.GetComponent<NeighborIdentification>().W;
				w = CheckSecondSpace(firstNeighbors.W, secondW);
				
				if(!string.IsNullOrEmpty(foundKill))
				{
					return;
				}
			}
			if(fnw)
			{
				//northwest from second space
				secondNW = firstNeighbors.NW.GetComponent<NeighborIdentification>().NW;
				nw = CheckSecondSpace(firstNeighbors.NW, secondNW);
				
				if(!string.IsNullOrEmpty(foundKill))
				{
					return;
				}
			}
			if(fne)
			{
				//northeast from second space
				secondNE = firstNeighbors.NE.GetComponent<NeighborIdentification>().NE;
				ne = CheckSecondSpace(firstNeighbors.NE, secondNE);
				
				if(!string.IsNullOrEmpty(foundKill))
				{
					return;
				}
			}
			if(fn)
			{
				//north from second space
				secondN = firstNeighbors.N.GetComponent<NeighborIdentification>().N;
				n = CheckSecondSpace(firstNeighbors.N, secondN);
				
				if(!string.IsNullOrEmpty(foundKill))
				{
					return;
				}
			}

			// Example: a priest whose north neighbor and the space beyond it are both empty checks
			// the third space north. If that space's name equals goldKingpos, foundKill becomes
			// that name. The order here is N, NE, NW, E, W, SE, SW, S.
			if(whatAmI == 2)
			{
				//if it is a priest
				if(n)
				{
					// secondN is non-null here, because CheckSecondSpace returns true only for a
					// non-null empty space.
					CheckThirdSpace(secondN, secondN.GetComponent<NeighborIdentification>().N);
				}
				if(!string.IsNullOrEmpty(foundKill))
				{
					return;
				}
				if(ne)
				{
					CheckThirdSpace(secondNE, secondNE.GetComponent<NeighborIdentification>().NE);
				}
				if(!string.IsNullOrEmpty(foundKill))
				{
					return;
				}
				if(nw)
				{
					CheckThirdSpace(secondNW, secondNW.GetComponent<NeighborIdentification>().NW);
				}
				if(!string.IsNullOrEmpty(foundKill))
				{
					return;
				}
				if(e)
				{
					CheckThirdSpace(secondE, secondE.GetComponent<NeighborIdentification>().E);
				}
				if(!string.IsNullOrEmpty(foundKill))
				{
					return;
				}
				if(w)
				{
					CheckThirdSpace(secondW, secondW.GetComponent<NeighborIdentification>().W);
				}
				if(!string.IsNullOrEmpty(foundKill))
				{
					return;
				}
				if(se)
				{
					CheckThirdSpace(secondSE, secondSE.GetComponent<NeighborIdentification>().SE);
				}
				if(!string.IsNullOrEmpty(foundKill))
				{
					return;
				}
				if(sw)
				{
					CheckThirdSpace(secondSW, secondSW.GetComponent<NeighborIdentification>().SW);
				}
				if(!string.IsNullOrEmpty(foundKill))
				{
					return;
				}
				if(s)
				{
					CheckThirdSpace(secondS, secondS.GetComponent<NeighborIdentification>().S);
				}
				if(!string.IsNullOrEmpty(foundKill))
				{
					return;
				}
			}
		}
	}

	/// <summary>
	/// Sorts one adjacent space three ways: an enemy sets foundKill, an empty space is added as a
	/// move, and a friendly space is ignored. Returns true only for an empty space when whatAmI is
	/// above 0.
	/// </summary>
	private bool CheckFirstSpace(GameObject firstNeighbor)
	{
		bool checkSecondNeighbors = false;


		//check one space away
		if(firstNeighbor.name == enemy1 || firstNeighbor.name == enemy2 || firstNeighbor.name == enemy3 || firstNeighbor.name == enemy4 || firstNeighbor.name == enemy5)
		{
			//if it is an enemy
			foundKill = firstNeighbor.name;
		}
		else if(firstNeighbor.name != team1 && firstNeighbor.name != team2 && firstNeighbor.name != team3 && firstNeighbor.name != team4 && firstNeighbor.name != team5)
		{
			//if it isn't an enemy or friendly
			availableMoves.Add(firstNeighbor);
			
			if(whatAmI > 0)
			{
				//if you are a guard or a priest
				checkSecondNeighbors = true;
			}
		}
		return checkSecondNeighbors;
	}

	/// <summary>
	/// Applies the same test one space further out, where null means off the board. Returns true
	/// only for an empty space when whatAmI is 2; firstNeighbor is not read.
	/// </summary>
	private bool CheckSecondSpace(GameObject firstNeighbor, GameObject secondNeighbor)
	{
		bool checkThirdNeighbors = false;

		if(secondNeighbor != null)
		{
			if(secondNeighbor.name == enemy1 || secondNeighbor.name == enemy2 || secondNeighbor.name == enemy3 || secondNeighbor.name == enemy4 || secondNeighbor.name == enemy5)
			{
				//if it is an enemy
				foundKill = secondNeighbor.name;
			}
			else if(secondNeighbor.name != team1 && secondNeighbor.name != team2 && secondNeighbor.name != team3 && secondNeighbor.name != team4 && secondNeighbor.name != team5)
			{
				//if it isn't an enemy or friendly
				availableMoves.Add(secondNeighbor);
				
				if(whatAmI == 2)
				{
					//if it is a priest
					checkThirdNeighbors = true;
				}
			}
		}

		return checkThirdNeighbors;
	}

	/// <summary>
	/// Last ring, reached only by priests: records a kill or an empty space and returns nothing,
	/// since no piece reaches further.
	/// </summary>
	private void CheckThirdSpace(GameObject secondNeighbor, GameObject thirdNeighbor)
	{
		if(thirdNeighbor != null)
		{
			if(thirdNeighbor.name == enemy1 || thirdNeighbor.name == enemy2 || thirdNeighbor.name == enemy3 || thirdNeighbor.name == enemy4 || thirdNeighbor.name == enemy5)
			{
				//if it is an enemy
				foundKill = thirdNeighbor.name;
			}
			else if(thirdNeighbor.name != team1 && thirdNeighbor.name != team2 && thirdNeighbor.name != team3 && thirdNeighbor.name != team4 && thirdNeighbor.name != team5)
			{
				//if it isn't an enemy or friendly
				availableMoves.Add(thirdNeighbor);
			}
		}
	}
}
