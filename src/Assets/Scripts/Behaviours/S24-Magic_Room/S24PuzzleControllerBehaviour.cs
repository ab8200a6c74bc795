/*
 * A lever in the magic room. Using it applies its rule to every puzzle in its array, which keeps
 * the offsets between those puzzles fixed. It plays two audio sources and spins the handle for
 * about 1 s. It works only when the player stands at the puzzle controller location. Touch is
 * never disabled here; repeated use is blocked by behaveIsDone until the spin finishes.
 */
using UnityEngine;

public class S24PuzzleControllerBehaviour : InteractiveObjectBehaviour
{
   public enum RULE
   {
      L = 0,
      R = 1
   }

   public RULE rule;
   //Public variables
   public S24PuzzleBehaviour[] puzzle;
   public Transform handlerTransform;
   /// <summary>
   /// At least two sources are needed, because both are played at the same randomly varied pitch.
   /// </summary>
   public AudioSource[] bridgeAudioSources = new AudioSource[2];

   //Properties
   private bool behaveIsDone = true;

   //Not Changeable Variables
   private const float rotateAngle = 120f;
   private bool rotateHandler;
   private float rotateTimer;

   public override void Behave ()
   {
      if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_PUZZLE_CONTROLLER_LOCATION))
      {
         if(behaveIsDone)
         {
            behaveIsDone = false;
            RotateHanlder(rule);
         }
      }
      else
      {
         Engine.GetDialogBallon().Pop("D24_CANNOT_REACH");
      }
   }

   private void RotateHanlder(RULE rule)
   {
      bridgeAudioSources[0].pitch = Random.Range(0.99f, 1.01f);
      bridgeAudioSources[1].pitch = bridgeAudioSources[0].pitch;
      bridgeAudioSources[0].Play();
      bridgeAudioSources[1].Play();
      //Rotate the blocks.
      switch(rule)
      {
         case RULE.L:
            foreach(S24PuzzleBehaviour puzzleBehaviour in puzzle)
            {
               puzzleBehaviour.LeftRule();
            }
            break;
         case RULE.R:
            foreach(S24PuzzleBehaviour puzzleBehaviour in puzzle)
            {
               puzzleBehaviour.RightRule();
            }
            break;
      }

      rotateTimer = 0f;
      rotateHandler = true;
   }

   void Update()
   {
      if(rotateHandler)
      {
         rotateTimer += Time.deltaTime;

         handlerTransform.Rotate(handlerTransform.up, rotateAngle * Time.deltaTime);

         if(rotateTimer >= 1f)
         {
            rotateHandler = false;
            // This re-enables the lever only after the handle stops, about 1 s after the press.
            behaveIsDone = true;
         }
      }
   }
}
