using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Board changes are reported through the SpawnGem, CollectGem and MoveGem events. Cells hold EMPTY
/// (0) or a gem color from 1 to 5.
/// </summary>
public class LogicalBoard : MonoBehaviour
{
	//Logical matrix; access position by matrix[x,y];
	public int[,] matrix; //Logical board where All Matrix operation take place

	//Marking matrix; To mark pos in matrix
	public int[,] mark; //Mark visited cells while finding a path

	//Colors: OUT = -1 | EMPTY = 0 | METAL = 1 | WOOD = 2 | WATER = 3 | FIRE = 4 | EARTH = 5;
	public const int OUT = -1;
	public const int EMPTY = 0;
	public const int METAL = 1;
	public const int WOOD = 2;
	public const int WATER = 3;
	public const int FIRE = 4;
	public const int EARTH = 5;

	//List used for collecting
	List<Vector2> toCollect = new List<Vector2>();

	//List used for spawning
	List<Vector2> empties = new List<Vector2>();

	List<Vector2> notEmpty = new List<Vector2>(); //Remember the reason for creating every single List

	//Constructor
	public LogicalBoard()
	{
		ResetMatrix();
		ResetMark();
	}

	//Reset matrix when start new Game
	public void ResetMatrix()
	{
		matrix = new int[7, 7];
	}

	//Reset markMatrix when a Player move Gems
	public void ResetMark()
	{
		mark = new int[7, 7];
	}

	//Return all empty cell in logical board
	public List<Vector2> GetEmpties()
	{
		empties.Clear();
		for (int i = 0; i < 7; i++)
		{
			for (int j = 0; j < 7; j++)
			{
				if (matrix[i, j] == EMPTY)
				{
					empties.Add(new Vector2(i, j));
				}
			}
		}
		return empties;
	}

	//Return all Not Empty cell(with gem in it)
	public List<Vector2> GetNotEmpty()
	{
		notEmpty.Clear();
		for (int i = 0; i < 7; i++)
		{
			for (int j = 0; j < 7; j++)
			{
				if (matrix[i, j] != EMPTY)
				{
					notEmpty.Add(new Vector2(i, j));
				}
			}
		}
		return notEmpty;
	}

	public int GetMostFrequentColor() //Determind the moost appear Gem
	{
		// This array is indexed by the cell value, so every cell must hold 0 to 5 or this throws.
		int[] numberOfColor = new int[6] { 0, 0, 0, 0, 0, 0 };
		for (int i = 0; i < 7; i++)
		{
			for (int j = 0; j < 7; j++)
			{
				numberOfColor[matrix[i, j]]++;
			}
		}

		// Starting at 1 leaves EMPTY out of the count. Ties keep the lower color because the test
		// is strictly greater.
		int mostFrequent = 1;
		for (int i = 2; i < 6; i++)
		{
			if (numberOfColor[i] > numberOfColor[mostFrequent])
			{
				mostFrequent = i;
			}
		}

		return mostFrequent;
	}

	public void SaveMe()
	{
		int mostFrequent = GetMostFrequentColor();

		int rd; //Random number
		do
		{
			// Range(1, 6) gives 1 to 5 because the int upper bound is exclusive. The loop retries
			// until rd differs from mostFrequent, so two distinct colors are cleared.
			rd = Random.Range(1, 6);
		}
		while (rd == mostFrequent);

		for (int i = 0; i < 7; i++)
		{
			for (int j = 0; j < 7; j++)
			{
				if (matrix[i, j] == mostFrequent || matrix[i, j] == rd)
				{
					Collect(i, j);
				}
			}
		}

		//Subtract to save me remain
		Main.saveMeLeft--;
		Main.ads.RequestRewardBasedVideo();
	}

	public void SaveMeWithStar()
	{
		// The star is spent and saved before the board is cleared.
		Main.star--;
		Main.data.SaveStar(Main.star);
		SaveMe();
		Main.ui.UpdateStar(Main.star);
	}

	//Return color by given x, y coordinates
	public int GetColor(int x, int y)
	{
		// Any off-board coordinate reads as OUT, so neighbour checks never index outside the
		// array.
		if (x < 0 || y < 0 || x > 6 || y > 6)
		{
			return OUT;
		}

		return matrix[x, y];
	}

	//Luat sinh
	public int GetGene(int color)
	{
		// Each color maps to the next in the cycle METAL, WATER, WOOD, FIRE, EARTH, METAL.
		// Anything else gives EMPTY.
		switch (color)
		{
			case METAL:
				return WATER;
			case WOOD:
				return FIRE;
			case WATER:
				return WOOD;
			case FIRE:
				return EARTH;
			case EARTH:
				return METAL;
			default:
				return EMPTY;
		}
	}

	/// <summary>
	/// Maps a color to the one it overcomes, e.g. METAL (1) gives WOOD (2). EMPTY, OUT and any
	/// other value give EMPTY.
	/// </summary>
	public int GetOver(int color)
	{
		switch (color)
		{
			case METAL:
				return WOOD;
			case WOOD:
				return EARTH;
			case WATER:
				return FIRE;
			case FIRE:
				return METAL;
			case EARTH:
				return WATER;
			default:
				return EMPTY;
		}
	}

	//Check if x,y cell is empty
	public bool CanSpawn(int x, int y)
	{
		return GetColor(x, y) == EMPTY;
	}

	//When it come to spawn, set cell value and trigger Spawn Event
	public void Spawn(int x, int y, int color)
	{
		matrix[x, y] = color;
		OnSpawn(new SpawnEventArgs(x, y, color));
	}

	//Spawn all by given matrix, Uses for saving and loading game
	public IEnumerator RespawnAllWithDelay(int[,] matrix, float delay)
	{
		// Rows are filled from the top (y = 6) down and left to right, waiting one delay per gem.
		// Only values above 0 are placed. The parameter hides the matrix field, which Spawn still
		// writes.
		for (int j = 6; j >= 0; j--)
		{
			for (int i = 0; i < 7; i++)
			{
				if (matrix[i, j] > 0)
				{
					Spawn(i, j, matrix[i, j]);
					yield return new WaitForSeconds(delay);
				}
			}
		}

		//At last Unlock after all done
		Main.input.Unlock();
		// This runs only after the last gem is placed, so a restored full board is judged at once.
		Main.CheckGameOver();
	}

	//Collect the gem at x,y if there is one
	public bool Collect(int x, int y)
	{
		if (matrix[x, y] != EMPTY)
		{
			// The event color is 0-based (METAL gives 0, EARTH gives 4), unlike the 1-based color
			// that Spawn reports.
			OnCollect(new CollectEventArgs(x, y, matrix[x, y] - 1));
			matrix[x, y] = EMPTY;
			return true;
		}
		return false;
	}

	//Main Function for check collecting and handle others. It's a Main of Main Support functions
	public bool CollectAllPossible(int x, int y)
	{
		toCollect.Clear(); //Previous record will cause stackoverflow 5-matches

		//Inner Places
		InnerUp(x, y);
		InnerDown(x, y);
		InnerLeft(x, y);
		InnerRight(x, y);

		//Outer Places
		OuterUpLeft(x, y);
		OuterUpRight(x, y);
		OuterUpDown(x, y);
		OuterDownUp(x, y);
		OuterDownLeft(x, y);
		OuterDownRight(x, y);
		OuterLeftRight(x, y);
		OuterLeftUp(x, y);
		OuterLeftDown(x, y);
		OuterRightLeft(x, y);
		OuterRightUp(x, y);
		OuterRightDown(x, y);

		//Collect Gem at toCollect List Position
		for (int i = 0; i < toCollect.Count; i++)
		{
			Collect((int)toCollect[i].x, (int)toCollect[i].y);
		}

		//Counts
		if (toCollect.Count > 0)
		{
			Main.stat.Match(toCollect.Count);
			//Scoring Collected > 0
			Main.score.Add(toCollect.Count);

			// The distortion effect is skipped on the Good level and for matches of more than 4
			// gems.
			if (Setting.graphicLevel != Setting.GraphicLevel.Good && toCollect.Count <= 4)
			{
				Main.vb.InstantiateDistortionEffect(x, y);
			}

			// Add has already raised combo, so this shows the points just added. For example, 3
			// gems at combo 0 add 3*(1+0) = 3 and show 3*1.
			Main.vb.InstantiateScoreText(x, y, toCollect.Count * Main.score.combo);


			//Power Up Action
			if (toCollect.Count == 5)
			{
				// Exactly 5 cleared gems fire debris. 6 or more fire the sphere.
				StartCoroutine(PowerUp5(x, y));
			}
			
			else if (toCollect.Count >= 6)
			{
				StartCoroutine(PowerUp6(x, y));
			}

			return true;
		}

		return false;
	}

	public IEnumerator PowerUp5(int x, int y)
	{
		// The list is filled after the match was collected, so cleared cells are never targeted.
		// Each pick is removed, so no cell is hit twice.
		GetNotEmpty();
		for (int i = 0; i < 5 && notEmpty.Count > 0; i++)
		{
			Main.input.Lock();
			int rd = Random.Range(0, notEmpty.Count);
			Main.vb.InstantiateDebris(x, y, (int)notEmpty[rd].x, (int)notEmpty[rd].y);
			notEmpty.RemoveAt(rd);
		}

		yield return new WaitForSeconds(0.5f);

		Main.input.Unlock();

		yield return new WaitForSeconds(0.5f);

		// Zero left means every remaining gem was targeted, so a fresh spawn follows. This reads
		// the shared notEmpty list, so a GetNotEmpty call during the waits changes the outcome.
		if (notEmpty.Count == 0)
		{
			Main.spawner.Spawn();
		}
	}

	public IEnumerator PowerUp6(int x, int y)
	{
		Main.input.Lock();

		yield return null;

		// WaitForSeconds runs on scaled time and the sphere lowers Time.timeScale, so the pause
		// below lasts longer than 1 real second.
		Main.vb.InstantiateSphere(x, y);

		//This is time for Power6's FX
		yield return new WaitForSeconds(1f);

		Main.spawner.Spawn();

		Main.input.Unlock();
	}

	//Main Support Function used by CollectAllPossible
	public void GetCollectPos(int mainX, int mainY, int otherX1, int otherY1, int otherX2, int otherY2, int otherX3, int otherY3)
	{
		//Get color for given pos
		int otherColor1 = GetColor(otherX1, otherY1);
		int otherColor2 = GetColor(otherX2, otherY2);
		int otherColor3 = GetColor(otherX3, otherY3);

		// A match needs the three others to share the color that the main cell's color overcomes.
		// Only those three are collected, never the main cell.
		if (otherColor1 == otherColor2 && otherColor2 == otherColor3)
		{
			int mainColor = GetColor(mainX, mainY);
			if (GetOver(mainColor) == otherColor1)
			{
				Vector2 pos = new Vector2(otherX1, otherY1);
				if (!toCollect.Contains(pos))
				{
					toCollect.Add(pos);
				}

				pos = new Vector2(otherX2, otherY2);
				if (!toCollect.Contains(pos))
				{
					toCollect.Add(pos);
				}

				pos = new Vector2(otherX3, otherY3);
				if (!toCollect.Contains(pos))
				{
					toCollect.Add(pos);
				}
			}
		}
	}

	//Main 6 options(Main+5 Others): 6 Functions for inner and outer check
	public void InnerUp(int x, int y)
	{
		// In the Inner checks, (x,y) is the main cell and three of its four neighbours are the
		// others. In the Outer checks, a neighbour is the main cell and (x,y) is one of its three
		// others.
		GetCollectPos(x, y, x - 1, y, x, y + 1, x + 1, y);
	}

	public void InnerDown(int x, int y)
	{
		GetCollectPos(x, y, x - 1, y, x, y - 1, x + 1, y);
	}

	public void InnerLeft(int x, int y)
	{
		GetCollectPos(x, y, x, y + 1, x - 1, y, x, y - 1);
	}

	public void InnerRight(int x, int y)
	{
		GetCollectPos(x, y, x, y + 1, x + 1, y, x, y - 1);
	}

	public void OuterUpLeft(int x, int y)
	{
		GetCollectPos(x, y + 1, x, y, x - 1, y + 1, x, y + 2);
	}

	public void OuterUpRight(int x, int y)
	{
		GetCollectPos(x, y + 1, x, y, x + 1, y + 1, x, y + 2);
	}

	public void OuterUpDown(int x, int y)
	{
		GetCollectPos(x, y + 1, x, y, x + 1, y + 1, x - 1, y + 1);
	}

	public void OuterDownUp(int x, int y)
	{
		GetCollectPos(x, y - 1, x, y, x + 1, y - 1, x - 1, y - 1);
	}

	public void OuterDownLeft(int x, int y)
	{
		GetCollectPos(x, y - 1, x, y, x - 1, y - 1, x, y - 2);
	}

	public void OuterDownRight(int x, int y)
	{
		GetCollectPos(x, y - 1, x, y, x + 1, y - 1, x, y - 2);
	}

	public void OuterLeftRight(int x, int y)
	{
		GetCollectPos(x - 1, y, x, y, x - 1, y + 1, x - 1, y - 1);
	}

	public void OuterLeftUp(int x, int y)
	{
		GetCollectPos(x - 1, y, x, y, x - 1, y + 1, x - 2, y);
	}

	public void OuterLeftDown(int x, int y)
	{
		GetCollectPos(x - 1, y, x, y, x - 1, y - 1, x - 2, y);
	}

	public void OuterRightLeft(int x, int y)
	{
		GetCollectPos(x + 1, y, x, y, x + 1, y + 1, x + 1, y - 1);
	}

	public void OuterRightUp(int x, int y)
	{
		GetCollectPos(x + 1, y, x, y, x + 1, y + 1, x + 2, y);
	}

	public void OuterRightDown(int x, int y)
	{
		GetCollectPos(x + 1, y, x, y, x + 1, y - 1, x + 2, y);
	}

	//Move from x,y to newX,newY
	public bool Move(int x, int y, int newX, int newY)
	{
		//Check if has possible way from (x,y) to (newX,newY)
		List<Vector2> path = FindPath(new Vector2(x, y), new Vector2(newX, newY));
		// With no route, input is released here because no move event will follow.
		if (path.Count == 0)
		{
			Main.input.Unlock();
			return false;
		}

		matrix[newX, newY] = matrix[x, y]; //Temporary change color for later check use
		matrix[x, y] = EMPTY; //Mark Empty for later use
		Main.audioManager.PlayGemMoveSound();

		// The path runs from the start cell to the destination.
		OnMove(new MoveEventArgs(path));

		return true;
	}

	//Find a possible way to move from (x,y) to (newX,newY)
	public List<Vector2> FindPath(Vector2 from, Vector2 to)
	{
		//Reset markMatrix result from previous moving
		ResetMark();

		// The search starts at the destination and stops on reaching from, so walking previousId
		// back from from yields the path already ordered start to destination. Neighbours are
		// tried left, down, right, up, which decides between equally short paths.
		List<Vector2> queue = new List<Vector2>();
		List<int> previousId = new List<int>(); //Store previous Id of each point

		//Add the last node first
		queue.Add(to);
		previousId.Add(-1); //Default as -1

		//Check...check...
		for (int k = 0; k < queue.Count; k++)
		{
			//Check left
			int i = (int)queue[k].x - 1;
			int j = (int)queue[k].y;
			int tempColor = GetColor(i, j);
			Vector2 tempPos = new Vector2(i, j);

			// An EMPTY color implies an on-board cell, so the && keeps mark from being indexed off
			// the board. The cell from holds a gem, so only the else branch can reach it.
			if (tempColor == EMPTY && mark[i, j] == 0)
			{
				queue.Add(tempPos);
				previousId.Add(k);

				mark[i, j] = 1;
			}
			else if (tempPos == from)
			{
				queue.Add(tempPos);
				previousId.Add(k);
				break;
			}

			//Check down
			i = (int)queue[k].x;
			j = (int)queue[k].y - 1;
			tempColor = GetColor(i, j);
			tempPos = new Vector2(i, j);

			if (tempColor == EMPTY && mark[i, j] == 0)
			{
				queue.Add(tempPos);
				previousId.Add(k);

				mark[i, j] = 1;
			}
			else if (tempPos == from)
			{
				queue.Add(tempPos);
				previousId.Add(k);
				break;
			}

			//Check right
			i = (int)queue[k].x + 1;
			j = (int)queue[k].y;
			tempColor = GetColor(i, j);
			tempPos = new Vector2(i, j);

			if (tempColor == EMPTY && mark[i, j] == 0)
			{
				queue.Add(tempPos);
				previousId.Add(k);

				mark[i, j] = 1;
			}
			else if (tempPos == from)
			{
				queue.Add(tempPos);
				previousId.Add(k);
				break;
			}

			//Check up
			i = (int)queue[k].x;
			j = (int)queue[k].y + 1;
			tempColor = GetColor(i, j);
			tempPos = new Vector2(i, j);

			if (tempColor == EMPTY && mark[i, j] == 0)
			{
				queue.Add(tempPos);
				previousId.Add(k);

				mark[i, j] = 1;
			}
			else if (tempPos == from)
			{
				queue.Add(tempPos);
				previousId.Add(k);
				break;
			}
		}

		//queue[queue.Count - 1] return back the last node, if it is "from" then everything is allright
		if (queue[queue.Count - 1] != from)
		{
			// If the queue ran out without reaching from, the last entry is some other cell and no
			// path exists.
			return new List<Vector2>(); //Nothing
		}

		//Extract the way Back from "to" to "from" using previousId
		List<Vector2> ret = new List<Vector2>();

		// ret starts at from and ends at to.
		ret.Add(queue[queue.Count - 1]);

		int prev = previousId[queue.Count - 1];
		while (prev != -1)
		{
			ret.Add(queue[prev]);
			prev = previousId[prev];
		}

		return ret; //The destination way
	}

	public class SpawnEventArgs : System.EventArgs
	{
		public int x;
		public int y;
		public int color;

		public SpawnEventArgs(int x, int y, int color)
		{
			this.x = x;
			this.y = y;
			this.color = color;
		}

	}

	public class CollectEventArgs : System.EventArgs
	{
		public int x;
		public int y;
		public int color;

		public CollectEventArgs(int x, int y, int color)
		{
			this.x = x;
			this.y = y;
			this.color = color;
		}

	}

	//Move Events
	public class MoveEventArgs : System.EventArgs
	{
		public List<Vector2> path;

		public MoveEventArgs (List<Vector2> path)
		{
			this.path = path;
		}
	}

	public delegate void SpawnEventHandler(object sender, SpawnEventArgs e);
	//Event that will happend when spawn
	public event SpawnEventHandler SpawnGem;

	public delegate void CollectEventHandler(object sender, CollectEventArgs e);
	//Event that will happend when collect
	public event CollectEventHandler CollectGem;

	public delegate void MoveEventHandler(object sender, MoveEventArgs e);
	public event MoveEventHandler MoveGem;

	protected virtual void OnSpawn(SpawnEventArgs e)
	{
		if (SpawnGem != null)
		{
			SpawnGem(this, e);
		}
	}

	protected virtual void OnCollect(CollectEventArgs e)
	{
		if (CollectGem != null)
		{
			CollectGem(this, e);
		}
	}

	protected virtual void OnMove(MoveEventArgs e)
	{
		if (MoveGem != null)
		{
			MoveGem(this, e);
		}
	}
}
