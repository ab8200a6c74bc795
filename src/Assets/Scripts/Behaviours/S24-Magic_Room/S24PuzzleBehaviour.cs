/*
 * Holds the block positions of one magic room puzzle. Each entry of currentPosition is a position
 * from 0 to 2 for the block at the same index. LeftRule and RightRule shift all three entries
 * modulo 3 and ease the blocks to their new heights. One second after each change, an instance
 * with saveMode on writes the matching state flag and saves. On Start, LoadStates rebuilds the
 * positions from the saved flag and then snaps the blocks in place.
 */
using UnityEngine;
using System.Collections;

public class S24PuzzleBehaviour : MonoBehaviour
{
   public enum PUZZLE
   {
      PUZZLE_1 = 1,
      PUZZLE_2 = 2
   }

   public PUZZLE puzzleType;
   //Public Vvriables
   public S24BlockBehaviour[] blockBehaviour;
   public int[] currentPosition;
   /// <summary>
   /// Only instances with this set write state flags and save. Other instances only move their
   /// blocks.
   /// </summary>
   public bool saveMode;

   //Private Variables
   private string _puzzleCode;

   void Start()
   {
      //Do not move the block
      LoadStates();
      UpdateBlockPositions(true);
   }

   /// <summary>
   /// Move the bolck to current position;
   /// </summary>
   /// <param name="moveInstant">True move instant.</param>
   private void UpdateBlockPositions(bool moveInstant)
   {
      for(int i = 0; i < blockBehaviour.Length; i++)
      {
         if(moveInstant)
         {
            blockBehaviour[i].PuzzleMoveInstant(currentPosition[i]);
         }
         else
         {
            blockBehaviour[i].PuzzleMove(currentPosition[i]);
         }
      }
      // Restarting the coroutine by name cancels any save still pending from an earlier move. Only
      // the last move within 1 s is recorded.
      StopCoroutine("SetStates");
      StartCoroutine("SetStates");
   }

   /// <summary>
   /// Clears all eight puzzle state flags. Codes not listed here never leave a flag set.
   /// </summary>
   private void ResetStates()
   {
      Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S24_PUZZLE_STATE_123);
      Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S24_PUZZLE_STATE_212);
      Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S24_PUZZLE_STATE_311);
      Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S24_PUZZLE_STATE_331);
      Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S24_PUZZLE_STATE_133);
      Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S24_PUZZLE_STATE_232);
      Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S24_PUZZLE_STATE_222);
      Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S24_PUZZLE_STATE_321);
   }

	/// <summary>
	/// Wraps into the range 0 to 2 when m is 3, for example mod(-1, 3) = 2. It is correct only for
	/// x &gt;= -m, which holds here because callers pass values from -1 to 3.
	/// </summary>
	static int mod(int x, int m)
	{
		if (x < 0)
			x += m;
		return x % m;
	}

	private IEnumerator SetStates()
	{
		yield return new WaitForSeconds(1f);

		if (saveMode)
		{
			ResetStates();

			// Builds a 1-based code, for example positions (0, 1, 2) give the code "123".
			_puzzleCode = (currentPosition[0] + 1).ToString()
				+ (currentPosition[1] + 1).ToString()
				+ (currentPosition[2] + 1).ToString();

			switch (_puzzleCode)
			{
				case "123":
					Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S24_PUZZLE_STATE_123);
					break;
				case "212":
					Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S24_PUZZLE_STATE_212);
					break;
				case "311":
					Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S24_PUZZLE_STATE_311);
					break;
				case "331":
					Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S24_PUZZLE_STATE_331);
					break;
				case "133":
					Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S24_PUZZLE_STATE_133);
					break;
				case "232":
					Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S24_PUZZLE_STATE_232);
					break;
				case "222":
					Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S24_PUZZLE_STATE_222);
					break;
				case "321":
					Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S24_PUZZLE_STATE_321);
					break;
			}

			IOManager.SaveGame();
		}
	}

	private void LoadStates()
	{
		FLAG_STATE_ID flag = FLAG_STATE_ID.NULL;

		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_PUZZLE_STATE_123))
		{
			flag = FLAG_STATE_ID.S24_PUZZLE_STATE_123;
		}
		else if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_PUZZLE_STATE_212))
		{
			flag = FLAG_STATE_ID.S24_PUZZLE_STATE_212;
		}
		else if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_PUZZLE_STATE_311))
		{
			flag = FLAG_STATE_ID.S24_PUZZLE_STATE_311;
		}
		else if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_PUZZLE_STATE_331))
		{
			flag = FLAG_STATE_ID.S24_PUZZLE_STATE_331;
		}
		else if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_PUZZLE_STATE_133))
		{
			flag = FLAG_STATE_ID.S24_PUZZLE_STATE_133;
		}
		else if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_PUZZLE_STATE_232))
		{
			flag = FLAG_STATE_ID.S24_PUZZLE_STATE_232;
		}
		else if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_PUZZLE_STATE_222))
		{
			flag = FLAG_STATE_ID.S24_PUZZLE_STATE_222;
		}
		else if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_PUZZLE_STATE_321))
		{
			flag = FLAG_STATE_ID.S24_PUZZLE_STATE_321;
		}

		if (flag != FLAG_STATE_ID.NULL)
		{
			// Reads the last three characters of the flag's enum name as the 1-based code.
			string row = flag.ToString().Substring(flag.ToString().Length - 3);

			// The code is taken from the Inspector positions before they are overwritten, and it
			// selects one of the conversions below.
			_puzzleCode = (currentPosition[0] + 1).ToString()
				+ (currentPosition[1] + 1).ToString()
				+ (currentPosition[2] + 1).ToString();

			currentPosition[0] = (int.Parse(row.Substring(0, 1)) - 1);
			currentPosition[1] = (int.Parse(row.Substring(1, 1)) - 1);
			currentPosition[2] = (int.Parse(row.Substring(2, 1)) - 1);

			// This applies RightRule, LeftRule and RightRule, a net shift of (-1, 0, +1). Worked
			// example: saved code 123 gives (0, 1, 2), which becomes (2, 1, 0), the code "321".
			if (_puzzleCode == "321")
			{
				currentPosition[0] = mod(currentPosition[0] - 1, 3);
				currentPosition[0] = mod(currentPosition[0] + 1, 3);
				currentPosition[0] = mod(currentPosition[0] - 1, 3);

				currentPosition[1] = mod(currentPosition[1] - 1, 3);
				currentPosition[1] = mod(currentPosition[1] - 1, 3);
				currentPosition[1] = mod(currentPosition[1] - 1, 3);

				currentPosition[2] = mod(currentPosition[2] + 1, 3);
				currentPosition[2] = mod(currentPosition[2] - 1, 3);
				currentPosition[2] = mod(currentPosition[2] + 1, 3);
			}
			else if (_puzzleCode == "222")
			{
				currentPosition[0] = mod(currentPosition[0] - 1, 3);
				currentPosition[0] = mod(currentPosition[0] + 1, 3);
				currentPosition[0] = mod(currentPosition[0] + 1, 3);

				currentPosition[1] = mod(currentPosition[1] - 1, 3);
				currentPosition[1] = mod(currentPosition[1] - 1, 3);
				currentPosition[1] = mod(currentPosition[1] - 1, 3);

				currentPosition[2] = mod(currentPosition[2] + 1, 3);
				currentPosition[2] = mod(currentPosition[2] - 1, 3);
				currentPosition[2] = mod(currentPosition[2] - 1, 3);
			}
		}
	}

   /// <summary>
   /// Left rule.
   /// </summary>
   public void LeftRule()
   {
      // Flags are cleared at once, and they are set again only after the 1 s delay in a saveMode
      // instance's SetStates.
      ResetStates();
      // Shift (+1, -1, -1). Worked example: (0, 1, 2) becomes (1, 0, 1), the code "212".
      currentPosition[0] = mod(currentPosition[0] + 1, 3);
      currentPosition[1] = mod(currentPosition[1] - 1, 3);
      currentPosition[2] = mod(currentPosition[2] - 1, 3);

      UpdateBlockPositions(false);
   }

   /// <summary>
   /// Right rule.
   /// </summary>
   public void RightRule()
   {
      ResetStates();
      // Shift (-1, -1, +1). Worked example: (0, 1, 2) becomes (2, 0, 0), the code "311".
      currentPosition[0] = mod(currentPosition[0] - 1, 3);
      currentPosition[1] = mod(currentPosition[1] - 1, 3);
      currentPosition[2] = mod(currentPosition[2] + 1, 3);

      UpdateBlockPositions(false);
   }
}
