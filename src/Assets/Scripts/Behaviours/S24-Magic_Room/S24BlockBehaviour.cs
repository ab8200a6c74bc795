/*
 * Moves a block up and down its local Y axis. Each move either snaps at once or is eased with
 * SmoothStep over a duration inside Update. The target is either an explicit height (LocalMove) or
 * one of three preset heights stored in realPositions, chosen by a puzzle index from 0 to 2
 * (PuzzleMove). A smooth move records its start height, target, duration and timer, and Update
 * advances it each frame until the timer passes the duration.
 */
using UnityEngine;

[AddComponentMenu("Behaviours/S24-Magic Room/S24BlockBehaviour")]
public class S24BlockBehaviour : MonoBehaviour
{
   //Properties
   private float moveTimer = 0f;
   private float moveDuration = 1f;
   private float startYPosition;
   private float targetYPosition;
   private float yPosition;
   private bool isMoving;

   public S24PuzzleBehaviour puzzleBehaviour;
   /// <summary>
   /// Preset local Y heights: x is used for puzzle position 0, y for 1 and z for 2.
   /// </summary>
   public Vector3 realPositions;

   /// <summary>
   /// Cached lazily by each move method. Update only reads it after a move has set isMoving, by
   /// which time it is always assigned.
   /// </summary>
   private Transform thisTransform;

   /// <summary>
   /// Local move.
   /// </summary>
   /// <param name="localPosition">Local position.</param>
   /// <param name="duration">Duration.</param>
   public void LocalMove(float localPosition, float duration)
   {
      if(thisTransform == null)
      {
         thisTransform = transform;
      }
      startYPosition = thisTransform.localPosition.y;
      targetYPosition = localPosition;
      moveDuration = duration;
      moveTimer = 0f;
      isMoving = true;
   }

   /// <summary>
   /// Local move instant.
   /// </summary>
   /// <param name="localPosition">Local position.</param>
   public void LocalMoveInstant(float localPosition)
   {
      if(thisTransform == null)
      {
         thisTransform = transform;
      }
      targetYPosition = localPosition;
      thisTransform.localPosition = new Vector3(thisTransform.localPosition.x, targetYPosition, thisTransform.localPosition.z);
   }

   /// <summary>
   /// Puzzle move.
   /// </summary>
   /// <param name="puzzlePosition">position.</param>
   public void PuzzleMove(int puzzlePosition)
   {
      if(thisTransform == null)
      {
         thisTransform = transform;
      }
      startYPosition = thisTransform.localPosition.y;
      // An index outside 0 to 2 matches no case, so the previous targetYPosition is kept.
      switch(puzzlePosition)
      {
         case 0:
            targetYPosition = realPositions.x;
            break;
         case 1:
            targetYPosition = realPositions.y;
            break;
         case 2:
            targetYPosition = realPositions.z;
            break;
      }
      // Puzzle moves always take 1 s, unlike LocalMove, whose duration is given by the caller.
      moveDuration = 1f;
      moveTimer = 0f;
      isMoving = true;
   }


   /// <summary>
   /// Puzzle move instant.
   /// </summary>
   /// <param name="puzzlePosition">position.</param>
   public void PuzzleMoveInstant(int puzzlePosition)
   {
      if(thisTransform == null)
      {
         thisTransform = transform;
      }
      switch(puzzlePosition)
      {
         case 0:
            targetYPosition = realPositions.x;
            break;
         case 1:
            targetYPosition = realPositions.y;
            break;
         case 2:
            targetYPosition = realPositions.z;
            break;
      }
      thisTransform.localPosition = new Vector3(thisTransform.localPosition.x, targetYPosition, thisTransform.localPosition.z);
   }

   void Update ()
   {
      if(isMoving)
      {
         moveTimer += Time.deltaTime;
         // SmoothStep clamps the fraction to between 0 and 1. With a duration of 1, after 0.5 s
         // the block sits halfway with eased speed, and on the frame the timer passes 1 it lands
         // exactly on the target.
         yPosition = Mathf.SmoothStep(startYPosition, targetYPosition, moveTimer/moveDuration);
         thisTransform.localPosition = new Vector3(thisTransform.localPosition.x, yPosition, thisTransform.localPosition.z);

         // The check comes after the position is set, so the last frame still writes the clamped
         // end height before the move stops.
         if(moveTimer > moveDuration)
         {
            isMoving = false;
         }
      }
   }
}
