/*
 * Raises the magic room bridge by lifting its blocks into a stepped shape. On Start, if the bridge
 * is already up, every block snaps to its final height. Otherwise Behave needs two things: the
 * player must stand at the bridge controller location, and the puzzle must be in state 321. When
 * both hold, it disables touch, spins the handle and runs the bridge cinematic. The cinematic
 * raises the blocks in a stagger, waits for the camera animation, then sets the bridge flag,
 * reports the achievement, saves and restores touch.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S24-Magic Room/S24BridgeCotrollerBehaviour")]
public class S24BridgeCotrollerBehaviour : InteractiveObjectBehaviour
{
   //Public variables
   public S24BlockBehaviour[] blockBehaviour;
   public Transform handlerTransform;

   public CinematicCameraController cccBridgeUp;
   public AudioSource bridgeAudioSource;

   //Properties
   private bool behaveIsDone = true;

   //Not Changeable Variables
   private readonly float[] targetPosition = new float[14]{0f, -0.5f, -1f, -1.5f, -2f, -2.5f, -3f, -3.5f, -3.5f, -3f, -2.5f, -2f, -1.5f, -1f};
   /// <summary>
   /// Turns per second. Update spins for about 1 s, so the handle makes roughly one full turn.
   /// </summary>
   private const float rotateAngle = 360f;
   private bool rotateHandler;
   private float rotateTimer;

   void Start ()
   {
      if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_BRIDGE_UP))
      {
         StartCoroutine(BridgeAppear(true));
      }
   }

   public override void Behave ()
   {
      // behaveIsDone is never set back to true after activation. Together with the bridge flag,
      // this means the controller runs only once.
      if(behaveIsDone && !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_BRIDGE_UP))
      {
         if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_BRIDGE_CONTROLLER_LOCATION) && Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_PUZZLE_STATE_321))
         {
            Engine.SetTouchEnabled(false);
            behaveIsDone = false;
            RotateHanlder();
         }
         else
         {
            Engine.GetDialogBallon().Pop("D24_CANNOT_REACH");
         }
      }
   }

   private IEnumerator BridgeAppear(bool instantMove)
   {
      for(int i = 0; i < blockBehaviour.Length; i++)
      {
         if(instantMove)
         {
            blockBehaviour[i].LocalMoveInstant(targetPosition[i]);
         }
         else
         {
            // Each block rises over 3 s, and each one starts 0.1 s after the previous block,
            // giving a wave effect.
            blockBehaviour[i].LocalMove(targetPosition[i], 3f);
            yield return new WaitForSeconds(0.1f);
         }
      }
      yield return null;
   }

   private IEnumerator BridgeCinematic()
   {
		Engine.GetCameraManager().CinematicMaskOpen(new CinematicParam[]{CinematicParam.FastForwardDisabled});
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccBridgeUp);
		StartCoroutine(BridgeAppear(false));

		// Waits for the full cinematic length, not for the block moves, before the bridge state is
		// recorded.
		yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration());

      Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S24_BRIDGE_UP);

      //Update achievement.
      WELVEREX_AchievementManager.ReportAchievementProgress (ACHIEVEMENT_ID.MAGIC_ROOM_BRIDGE);

      //Save Game State
      IOManager.SaveGame();

      Engine.SetTouchEnabled(true);
		Engine.GetCameraManager().CinematicMaskClose();
   }

   private void RotateHanlder()
   {
      StartCoroutine(BridgeCinematic());
      bridgeAudioSource.Play();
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
         }
      }
   }
}
