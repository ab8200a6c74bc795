/*
 * Tracks the four puzzle cubes and reveals the hidden stone when they line up. Each cube reports
 * its position here. When a report asks for a check and all four positions match, the solution
 * cinematic runs, raises the stone, sets the solved flags and saves. IsAnimate lets callers know
 * whether any cube is still moving.
 */
using System.Collections;
using UnityEngine;

public class S33PuzzleAltar : MonoBehaviour
{
    public CinematicCameraController cccCircleOfLife;
    public S33HiddenStoneBehaviour hiddenStone;

    public S33PuzzleCubeBehaviour[] cubes;
    /// <summary>
    /// One slot per cube, indexed by the cube number passed to ReportCubePosition. Slots hold 0
    /// until that cube reports.
    /// </summary>
    private int[] cubePositionArray = new int[4];

    /// <summary>
    /// The cube index must be 0 to 3 or the write throws. Passing checkSolution false records a
    /// position without triggering the solution, for example when a cube sets its starting
    /// position.
    /// </summary>
    public void ReportCubePosition(int cube, int position, bool checkSolution)
    {
        cubePositionArray[cube] = position;

        if (checkSolution && CheckSolution())
        {
            StartCoroutine(Solution());
        }
    }

    /// <summary>
    /// Returns true as soon as any cube's latch is still taken. It returns false only when every
    /// cube has finished.
    /// </summary>
    public bool IsAnimate()
    {
        foreach(S33PuzzleCubeBehaviour cube in cubes)
        {
            if (!cube.behaveIsDone)
            {
                return true;
            }
        }
        return false;
    }

    private IEnumerator Solution()
    {
        Engine.SetTouchEnabled(false);
		Engine.GetCameraManager().CinematicMaskOpen();
        Engine.GetCameraManager().StartCinematicCameraAnimation(cccCircleOfLife);
        // The stone starts rising one second before the camera animation ends. The 4-second wait
        // covers its 3-second lerp plus one more second.
        yield return new WaitForSeconds(cccCircleOfLife.duration-1.0f);
        hiddenStone.ShowStone();
        yield return new WaitForSeconds(4.0f);
        Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S33_PUZZLE_SOLVED);
        // All positions are equal here, so slot 0 names the shared position. For example,
        // [2,2,2,2] sets POSITION_2, and a value outside 0 to 3 sets none of these flags.
        switch (cubePositionArray[0])
        {
            case 0:
                Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S33_PUZZLE_SOLVED_POSITION_0);
                break;
            case 1:
                Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S33_PUZZLE_SOLVED_POSITION_1);
                break;
            case 2:
                Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S33_PUZZLE_SOLVED_POSITION_2);
                break;
            case 3:
                Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S33_PUZZLE_SOLVED_POSITION_3);
                break;
        }
		WELVEREX_AchievementManager.ReportAchievementProgress(ACHIEVEMENT_ID.TEMPLE_PUZZLE);
        IOManager.SaveGame();
		WELVEREX_GameAnalytics.SubmitGameProgress(WELVEREX_GameAnalytics.GAME_PROGRESS.Chapter04_TemplePuzzle);
        Engine.SetTouchEnabled(true);
		Engine.GetCameraManager().CinematicMaskClose();
    }

    /// <summary>
    /// Replays the camera move alone, with touch locked for its full duration, and changes no
    /// flags.
    /// </summary>
    public IEnumerator ShowCircleOfLife()
    {
        Engine.SetTouchEnabled(false);
		Engine.GetCameraManager().CinematicMaskOpen();
        Engine.GetCameraManager().StartCinematicCameraAnimation(cccCircleOfLife);
        yield return new WaitForSeconds(cccCircleOfLife.duration);
        Engine.SetTouchEnabled(true);
		Engine.GetCameraManager().CinematicMaskClose();
    }

    /// <summary>
    /// Compares every slot with the first. For example, [1,1,1,1] returns true, and [1,1,3,1]
    /// returns false at i = 2.
    /// </summary>
    private bool CheckSolution()
    {
        int first = cubePositionArray[0];
        for (int i = 1; i < cubePositionArray.Length; ++i)
        {
            if (cubePositionArray[i] != first)
            {
                return false;
            }
        }
        return true;
    }
}
