using UnityEngine;

/// <summary>
/// Hard opponent. It keeps its own board copy, with red pieces in upper case starting in row 0,
/// gold in lower case starting in row 4, and '_' for empty.
/// </summary>
public class AIhard : MonoBehaviour 
{
	public TurnManager turnManager;
	/// <summary>
	/// This copy must follow every move actually played, because the search reads only this array.
	/// </summary>
	private char[][] board = new char[5][] {new char[5] {'G','P','K','P','G'},
											new char[5] {'_','_','_','_','_'},
											new char[5] {'_','_','_','_','_'},
											new char[5] {'_','_','_','_','_'},
											new char[5] {'g','p','k','p','g'}};

	private int[][] boardGuardWeights = new int[5][] {new int[5] {0,0,0,0,0},
													  new int[5] {0,15,5,15,0}, 
													  new int[5] {0,10,5,10,0},
													  new int[5] {0,15,5,15,0},
													  new int[5] {0,0,0,0,0}};
	private int[][] boardPriestWeights = new int[5][] {new int[5] {0,0,0,0,0},
													   new int[5] {0,5,5,5,0},
													   new int[5] {0,10,10,10,0},
													   new int[5] {0,5,5,5,0},
													   new int[5] {0,0,0,0,0}};
	private int[][] boardKingWeights = new int[5][] {new int[5] {0,10,10,10,0},
												 	 new int[5] {10,5,0,5,10},
											       	 new int[5] {10,0,0,0,10},
											     	 new int[5] {10,5,0,5,10},
											     	 new int[5] {0,10,10,10,0}};

	/// <summary>
	/// Shared buffer that TrySquare appends moves to. It is reset after each piece.
	/// </summary>
	private string moveListTemp = string.Empty;
	/// <summary>
	/// Overwritten in Awake by the difficulty setting. The search stops when depth reaches this
	/// value.
	/// </summary>
	private int maxDepth = 4;
	/// <summary>
	/// Set once the endgame weight tables have replaced the normal ones. The swap is never undone.
	/// </summary>
	private bool boardEndgameValues = false;


	private int guardWorth = 100;
	private int priestWorth = 250;
	private int kingWorth = 400;

	private SettingsContainer settingsContainer;

	private void Awake()
	{
		settingsContainer = GameObject.Find("SettingsContainer").GetComponent<SettingsContainer>();
		maxDepth = settingsContainer.difficulty;
		Debug.Log(maxDepth);
	}
//-------------------------------------

	private string AllPossibleMoves(bool red)
	{
		string list = string.Empty;
		int pieceRow, pieceCol;
		
		for(int square = 0; square < 25; square++)
		{
			pieceRow = square/5;
			pieceCol = square%5;
			if(red)
			{
				switch (board[pieceRow][pieceCol])
				{
					case 'K':
						list += FindPossibleMoves(pieceRow, pieceCol, 2, red);
						// FindPossibleMoves returns the whole buffer, so without this reset each
						// piece would repeat the moves of the pieces before it.
						moveListTemp = string.Empty;
						break;
					case 'P':
						list += FindPossibleMoves(pieceRow, pieceCol, 1, red);
						moveListTemp = string.Empty;
						break;
					case 'G':
						list += FindPossibleMoves(pieceRow, pieceCol, 0, red);
						moveListTemp = string.Empty;
						break;
					default:
						break;
				}
			}
			else
			{
				switch (board[pieceRow][pieceCol])
				{
					case 'k':
						list += FindPossibleMoves(pieceRow, pieceCol, 2, red);
						moveListTemp = string.Empty;
						break;
					case 'p':
						list += FindPossibleMoves(pieceRow, pieceCol, 1, red);
						moveListTemp = string.Empty;
						break;
					case 'g':
						list += FindPossibleMoves(pieceRow, pieceCol, 0, red);
						moveListTemp = string.Empty;
						break;
					default:
						break;
				}
			}
		}
		return list;
	}

//--------------------------------------

	private string FindPossibleMoves(int pieceRow, int pieceCol, int pieceType, bool red)
	{
		bool n = TrySquare(pieceRow, pieceCol, -1, 0, red);
		bool ne = TrySquare(pieceRow, pieceCol, -1, 1, red);
		bool e = TrySquare(pieceRow, pieceCol, 0, 1, red);
		bool se = TrySquare(pieceRow, pieceCol, 1, 1, red);
		bool s = TrySquare(pieceRow, pieceCol, 1, 0, red);
		bool sw = TrySquare(pieceRow, pieceCol, 1, -1, red);
		bool w = TrySquare(pieceRow, pieceCol, 0, -1, red);
		bool nw = TrySquare(pieceRow, pieceCol, -1, -1, red);

		if(pieceType > 0)
		{
			
			bool n2 = false, ne2 = false, e2 = false, se2 = false, s2 = false, sw2 = false, w2 = false, nw2 = false;

			if(n)
			{
				n2 = TrySquare(pieceRow, pieceCol, -2, 0, red);
			}
			if(ne)
			{
				ne2 = TrySquare(pieceRow, pieceCol, -2, 2, red);
			}
			if(e)
			{
				e2 = TrySquare(pieceRow, pieceCol, 0, 2, red);
			}
			if(se)
			{
				se2 = TrySquare(pieceRow, pieceCol, 2, 2, red);
			}
			if(s)
			{
				s2 = TrySquare(pieceRow, pieceCol, 2, 0, red);
			}
			if(sw)
			{
				sw2 = TrySquare(pieceRow, pieceCol, 2, -2, red);
			}
			if(w)
			{
				w2 = TrySquare(pieceRow, pieceCol, 0, -2, red);
			}
			if(nw)
			{
				nw2 = TrySquare(pieceRow, pieceCol, -2, -2, red);
			}

			if(pieceType == 2)
			{
				if(n2)
				{
					n2 = TrySquare(pieceRow, pieceCol, -3, 0, red);
				}
				if(ne2)
				{
					ne2 = TrySquare(pieceRow, pieceCol, -3, 3, red);
				}
				if(e2)
				{
					e2 = TrySquare(pieceRow, pieceCol, 0, 3, red);
				}
				if(se2)
				{
					se2 = TrySquare(pieceRow, pieceCol, 3, 3, red);
				}
				if(s2)
				{
					s2 = TrySquare(pieceRow, pieceCol, 3, 0, red);
				}
				if(sw2)
				{
					sw2 = TrySquare(pieceRow, pieceCol, 3, -3, red);
				}
				if(w2)
				{
					w2 = TrySquare(pieceRow, pieceCol, 0, -3, red);
				}
				if(nw2)
				{
					nw2 = TrySquare(pieceRow, pieceCol, -3, -3, red);
				}
			}
		}

		return moveListTemp;
	}

//------------------------------------

	private bool TrySquare(int pieceRow, int pieceCol, int rowAdj, int colAdj, bool red)
	{
		bool isEmpty = false;
		// An offset past the board edge throws IndexOutOfRangeException. It is caught here and
		// returns false, which ends the ray at the edge.
		try
		{
			if(board[pieceRow + rowAdj][pieceCol + colAdj] == '_')
			{
				isEmpty = true;
			}
			
			if(red)
			{
				//if it is red, the move is valid onto a gold piece or an empty space
				if(System.Char.IsLower(board[pieceRow + rowAdj][pieceCol + colAdj]) || isEmpty)
				{
					moveListTemp += "" + pieceRow + pieceCol + (pieceRow + rowAdj) + (pieceCol + colAdj) + board[pieceRow + rowAdj][pieceCol + colAdj];
				}
			}
			else
			{
				//if it is gold, the move is valid onto a red piece or an empty space
				if(System.Char.IsUpper(board[pieceRow + rowAdj][pieceCol + colAdj]) || isEmpty)
				{
					moveListTemp += "" + pieceRow + pieceCol + (pieceRow + rowAdj) + (pieceCol + colAdj) + board[pieceRow + rowAdj][pieceCol + colAdj];
				}
			}
		}
		catch {}
		
		return isEmpty;
	}

	/// <summary>
	/// Keeps no record of a capture. Undoing relies on the fifth character of the move string.
	/// </summary>
	public void MakeMove(string move)
	{
		//read the start and end positions from the digits of the move string
		int startRow = System.Convert.ToInt32(char.GetNumericValue(move[0]));
		int startCol = System.Convert.ToInt32(char.GetNumericValue(move[1]));
		int endRow = System.Convert.ToInt32(char.GetNumericValue(move[2]));
		int endCol = System.Convert.ToInt32(char.GetNumericValue(move[3]));

		board[endRow][endCol] = board[startRow][startCol];
		board[startRow][startCol] = '_';
	}

	/// <summary>
	/// Must be called in reverse order of MakeMove on the same board state, or pieces are restored
	/// to the wrong squares.
	/// </summary>
	private void UndoMove(string move)
	{
		//move the piece back to its start, then restore what was on the end square
		int startRow = System.Convert.ToInt32(char.GetNumericValue(move[2]));
		int startCol = System.Convert.ToInt32(char.GetNumericValue(move[3]));
		int endRow = System.Convert.ToInt32(char.GetNumericValue(move[0]));
		int endCol = System.Convert.ToInt32(char.GetNumericValue(move[1]));

		board[endRow][endCol] = board[startRow][startCol];
		board[startRow][startCol] = move[4];
	}

	//---------------------------------------

	private string Alphabeta(int depth, int beta, int alpha, string move, bool red, int player)
	{
		string list = AllPossibleMoves(red);
		
		if (depth == maxDepth || list.Length == 0)
		{
			// player*2-1 maps 0 to -1 and 1 to +1, so a leaf score is flipped to the side that is
			// maximizing.
			return (move + RatingEngine(red, depth, list.Length) * (player * 2 - 1));
		}
		
		// Trying the best-rated moves first makes cutoffs more likely.
		list = SortMoves(list, red);
		player = 1-player;
		string moveStore;
		
		for (int x=0; x<list.Length; x+=5)
		{
			string moveToCheck = list.Substring(x,5);
			MakeMove (moveToCheck);
			
			//recursive call to alphabeta
			moveStore = Alphabeta(depth+1, beta, alpha, moveToCheck, !red, player);
			// The score starts after the 5-character move, and it may carry a minus sign.
			int valueReturned = System.Convert.ToInt32(moveStore.Substring(5));

			UndoMove(moveToCheck);

			if(player == 0)
			{
				if(valueReturned <= beta)
				{
					beta = valueReturned;
					if (depth == 0) 
					{	
						// The move is only recorded at the root. Deeper levels pass on the move
						// they were called with.
						move = moveStore.Substring (0, 5);
					}
				}
			}
			else
			{
				if(valueReturned > alpha)
				{
					alpha = valueReturned;
					if (depth == 0) 
					{	
						move = moveStore.Substring (0, 5);
					}
				}
			}

			// Cutoff: the remaining sibling moves cannot change the result.
			if (alpha >= beta) 
			{
				if (player == 0)
					return move + beta;
				else
					return move + alpha;
			}

		}
		if(player == 0)
			return move + beta;
		else
			return move + alpha;
	}

	/// <summary>
	/// Sorts moves by a one-ply rating, highest first, with a selection sort.
	/// </summary>
	private string SortMoves(string list, bool red)
	{
		//takes the list of possible moves and sorts them according to basic rating
		//list = " piece to move1, space it moves onto, what was on that space "
		int howManyMoves = list.Length/5;
		int[] valuesOfMoves = new int[howManyMoves];
		
		//make each possible move
		for (int i = 0; i<list.Length; i+=5)
		{
			string moveFromList = list.Substring(i,5);
			MakeMove(moveFromList);
			
			//give the move a value, store it in the array
			valuesOfMoves[i/5] = -RatingEngine(red, 0, 0);
			
			//undo the move on the array
			UndoMove(moveFromList);
		}
		
		//now that every move has a value associated with it, find the greatest and move it to the front of the list
		string sortedList = string.Empty;
		
		//we cannot edit the list as we run over it, so make a copy of it
		string remainingList = list;
		
		//insert each move back into the list at the front most position
		for(int i = 0; i < howManyMoves; i++)
		{
			//find the greatest
			int greatestValue = -1000000;
			int greatestValueLocation = 0;
			for(int j = 0; j < howManyMoves; j++)
			{
				if(valuesOfMoves[j] > greatestValue)
				{
					greatestValue = valuesOfMoves[j];
					greatestValueLocation = j;
				}
			}
			
			//set the value of the greatest found to -1 million
			valuesOfMoves[greatestValueLocation] = -1000000;
			
			//find that corresponding move from the index and append it to the sortedList
			
			sortedList += list.Substring(greatestValueLocation*5,5);
			
			//remove the move from the copy of the list
			remainingList = remainingList.Replace(list.Substring(greatestValueLocation*5,5),string.Empty);
			
		}
		
		return sortedList + remainingList;
	}

	/// <summary>
	/// Sums mobility, material and position, adds 50 per level of depth, and negates the total.
	/// </summary>
	private int RatingEngine(bool red, int depth, int listLength)
	{
		int score = 0;

		//add the length of the list returned by all possible move
		score += listLength;
		
		score += RateMaterial(red);
		
		score += RatePosition(red);

		return -(score + depth*50);
	}

		/// <summary>
		/// Own pieces count 5 below their worth and enemy pieces 5 above. At the start, red scores
		/// 2*95+2*245+395 = 1075 against -(2*105+2*255+405) = -1125, a net of -50, which makes even
		/// trades slightly unfavorable.
		/// </summary>
		private int RateMaterial(bool red)
		{
			int score = 0;

			//material - add to score positively for your own pieces, negatively for the enemy's
			//get row/col locations

			
			int pieceRow, pieceCol;
			for (int i = 0; i<25; i++)
			{
				pieceRow = i/5;
				pieceCol = i%5;
				
				//if it is negamax, the score positive should axcount for your color and the negative should account for the enemy
				//if this is called from the red perspective
				if(red)
				{
					switch (board[pieceRow][pieceCol])
					{
						case 'G':
							score += guardWorth-5;
							break;
						case 'P':
							score += priestWorth-5;
							break;
						case 'K':
							score += kingWorth-5;
							break;
						case 'g':
							score -= guardWorth+5;
							break;
						case 'p':
							score -= priestWorth+5;
							break;
						case 'k':
							score -= kingWorth+5;
							break;
						default:
							break;
					}
				}
				else
				{
					switch (board[pieceRow][pieceCol])
						{
							case 'G':
								score -= guardWorth+5;
								break;
							case 'P':
								score -= priestWorth+5;
								break;
							case 'K':
								score -= kingWorth+5;
								break;
							case 'g':
								score += guardWorth-5;
								break;
							case 'p':
								score += priestWorth-5;
								break;
							case 'k':
								score += kingWorth-5;
								break;
							default:
								break;
						}
				}
			}
			return score;
		}
		
		/// <summary>
		/// Only the rating side's own pieces add positional weight.
		/// </summary>
		private int RatePosition(bool red)
		{
			int score = 0;
			int pieceRow, pieceCol;
			
			for (int i = 0; i < 25; i++)
			{
				pieceRow = i/5;
				pieceCol = i%5;
								
				//position - add to the score the amount in each square
				if(red)
				{
					switch(board[pieceRow][pieceCol])
					{
						case 'K':
							score += boardKingWeights[pieceRow][pieceCol];
							break;
						case 'P':
							score += boardPriestWeights[pieceRow][pieceCol];
							break;
						case 'G':
							score += boardGuardWeights[pieceRow][pieceCol];
							break;
						default:
							break;
					}
				}
				else
				{
					switch(board[pieceRow][pieceCol])
					{
						case 'k':
							score += boardKingWeights[pieceRow][pieceCol];
							break;
						case 'p':
							score += boardPriestWeights[pieceRow][pieceCol];
							break;
						case 'g':
							score += boardGuardWeights[pieceRow][pieceCol];
							break;
						default:
							break;
					}
				}
			}
			return score;
		}

	//-----------------------------------------------------------------------

	private int CountGoldPieces()
	{
		int numberOfGoldPieces = 0;
		int pieceRow, pieceCol;
		
		for (int i = 0; i < 25; i++)
		{
			pieceRow = i/5;
			pieceCol = i%5;
			
			switch (board[pieceRow][pieceCol])
			{
				case 'g':
					numberOfGoldPieces++;
					break;
				case 'p':
					numberOfGoldPieces++;
					break;
				case 'k':
					numberOfGoldPieces++;
					break;
				default:
					break;
			}
		}
		return numberOfGoldPieces;
	}

//---------------------------------------------------

	public string MakeRedMove()
	{
		// With more than one gold piece left, the normal search is used.
		int iCountGoldPieces = CountGoldPieces();
		string toMake = string.Empty;
		
		if (iCountGoldPieces > 1)
		{
			toMake = Alphabeta(0,1000000,-1000000,string.Empty, true, 0);
		}
		else //only one gold piece is left, so look for a move that takes it
		{
			string list = AllPossibleMoves(true);
			for (int x = 0; x < list.Length; x+=5)
			{
				string moveToCheck = list.Substring(x,5);
				
				//create variable for the piece it will take
				string taking = moveToCheck.Substring(4,1);

				if(taking == "g" || taking == "k" || taking == "p")
				{
					//if it will take a gold piece, make that move now
					toMake = list.Substring(x,5);
					//stop the rest from executing upon the discovery of that move
					x = 1000000;
				}
			}
			//if there are no possible taking moves, search with the endgame weights
			if(toMake == string.Empty)
			{
				// Replaces the weight rows in place on the first endgame turn. Later searches keep
				// using the endgame values.
				if(!boardEndgameValues)
				{
					boardEndgameValues = true;
					boardGuardWeights[0] = new int[5] {-100,0,0,0,-100};
					boardGuardWeights[1] = new int[5] {0,50,50,50,0};
					boardGuardWeights[2] = new int[5] {0,50,50,50,0};
					boardGuardWeights[3] = new int[5] {0,50,50,50,0};
					boardGuardWeights[4] = new int[5] {-100,0,0,0,-100};

					boardPriestWeights[0] = new int[5] {-50,0,10,0,-50};
					boardPriestWeights[1] = new int[5] {0,50,60,50,0};
					boardPriestWeights[2] = new int[5] {10,60,75,60,10};
					boardPriestWeights[3] = new int[5] {0,50,60,50,0};
					boardPriestWeights[4] = new int[5] {-50,0,10,0,-50};

					boardKingWeights[0] = new int[5] {-50,-25,-10,-25,-50};
					boardKingWeights[1] = new int[5] {-25,100,100,100,-25};
					boardKingWeights[2] = new int[5] {-10,100,200,100,-10};
					boardKingWeights[3] = new int[5] {-25,100,100,100,-25};
					boardKingWeights[4] = new int[5] {-50,-25,-10,-25,-50};
				}

				toMake = Alphabeta(0,1000000,-1000000,string.Empty, true, 0);
			}
		}

		// Applies the chosen move to the internal board so it stays in step with play.
		MakeMove(toMake);
		return toMake;
	}

	/// <summary>
	/// Searches for gold, applies the move and logs the board row by row.
	/// </summary>
	public string MakeGoldMove()
	{
		string toMake = Alphabeta(0,1000000,-1000000,string.Empty, false, 0);
		MakeMove(toMake);

		Debug.Log("==============================================================================");
		Debug.Log(board[0][0]+string.Empty+board[0][1]+string.Empty+board[0][2]+string.Empty+board[0][3]+string.Empty+board[0][4]);
		Debug.Log(board[1][0]+string.Empty+board[1][1]+string.Empty+board[1][2]+string.Empty+board[1][3]+string.Empty+board[1][4]);
		Debug.Log(board[2][0]+string.Empty+board[2][1]+string.Empty+board[2][2]+string.Empty+board[2][3]+string.Empty+board[2][4]);
		Debug.Log(board[3][0]+string.Empty+board[3][1]+string.Empty+board[3][2]+string.Empty+board[3][3]+string.Empty+board[3][4]);
		Debug.Log(board[4][0]+string.Empty+board[4][1]+string.Empty+board[4][2]+string.Empty+board[4][3]+string.Empty+board[4][4]);

		return toMake;
	}
	
}
