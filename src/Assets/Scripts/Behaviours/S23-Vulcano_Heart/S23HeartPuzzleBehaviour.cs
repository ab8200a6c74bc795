/*
 * Runs the volcano heart memory puzzle, in which the player must repeat a growing sequence of
 * crystal beats. At Start the crystals are shuffled into a random order, and each crystal is given
 * its index in that order. Evaluate is a coroutine that takes the index of a tapped crystal. It
 * tracks two things: how far the player has got through the current replay, and how long the
 * sequence is this round. A correct round extends the sequence and replays it with BeatChain. A
 * wrong tap resets progress and returns the heart to full speed. Finishing the last crystal runs
 * FrozeVolcanoHeart, which plays the outro, records progress, saves and changes scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WELVEREX.FX.AdditiveScenes;

[AddComponentMenu("Behaviours/S23-Volcano Heart/S23HeartPuzzleBehaviour")]
public class S23HeartPuzzleBehaviour : InteractiveObjectBehaviour
{
   //Public variables
   public S23CrystalBehaviour[] crystalBehaviour;
   public S23HeartBehaviour heartBehaviour;
   public GameObject sphere;

   public CinematicCameraController cccOutro_1;
   public CinematicCameraController cccOutro_2;
   public WELVEREX_AudioLayer lavaAudioLayer;
   public WELVEREX_AudioLayer sphereAudioLayer;
   public AudioClip[] crystalAudioClipArray;
   
   //Properties
   private S23CrystalBehaviour[] orderedCrystalBehaviour;
   /// <summary>
   /// currentOrder is the index the player must tap next within the replay. targetOrder is the last
   /// index of the sequence for this round. The field i serves as the loop counter in both
   /// PuzzleRandomizationOrder and BeatChain.
   /// </summary>
   private int currentOrder = 0, targetOrder = 0, i = 0;

   //Not Changeable Variables
   private readonly float maxSpeed = 2.5f;
   /// <summary>
   /// Heart speed after each completed round, indexed by targetOrder. It needs at least as many
   /// entries as there are crystals.
   /// </summary>
   private readonly float[] speed = new float[5]{2f, 1.5f, 0.5f, 0.5f, 0.2f};

   void Start()
   {
      // Clicking a crystal here only locks the gameplay camera; it does not call Evaluate.
      PuzzleRandomizationOrder();
   }

   /// <summary>
   /// When the player clicks on crystals.
   /// </summary>
   public override void Behave ()
   {
      //Manager lock during targeting
      Engine.LockGameplayCamera();
   }

   /// <summary>
   /// Puzzles the randomizer order.
   /// </summary>
   private void PuzzleRandomizationOrder ()
   {
      // Holds the source indices already used, so each crystal is placed exactly once.
      List<int> list = new List<int>();
      orderedCrystalBehaviour = new S23CrystalBehaviour[crystalBehaviour.Length];

      int t = Random.Range(0, crystalBehaviour.Length);

      for(i = 0; i < crystalBehaviour.Length; i++)
      {
         // Redraws until it gets an unused index. This builds a random permutation of the
         // crystals.
         while(list.Contains(t))
         {
            t = Random.Range(0, crystalBehaviour.Length);
         }
         list.Add(t);
         orderedCrystalBehaviour[i] = crystalBehaviour[t];
         orderedCrystalBehaviour[i].SetOrder(i);
      }
   }

   /// <summary>
   /// Evaluate crystal order.
   /// </summary>
   /// <param name="crystalOrder">Crystal order.</param>
   public IEnumerator Evaluate (int crystalOrder)
   {
      // Beat() returns a duration, and this waits for the tapped crystal's own beat to finish
      // before judging the tap.
      yield return new WaitForSeconds(orderedCrystalBehaviour[crystalOrder].Beat());

      if(crystalOrder == currentOrder)
      {
         if(crystalOrder == targetOrder)
         {
            // Worked example: the player starts at target 0 and taps crystal 0. The speed becomes
            // 2, targetOrder becomes 1 and crystals 0 and 1 are replayed. The player then taps 0,
            // which only advances currentOrder, and then taps 1, which sets the speed to 1.5.
            heartBehaviour.speed = speed[targetOrder];
            if(crystalOrder == orderedCrystalBehaviour.Length - 1)
            {
               yield return StartCoroutine(BeatChain(crystalOrder));
               StartCoroutine(FrozeVolcanoHeart());
            }
            else
            {
               targetOrder++;
               currentOrder = 0;
               yield return StartCoroutine(BeatChain(targetOrder));
               Engine.SetTouchEnabled(true);
            }
         }
         else
         {
            // The tap was correct but the round is not finished yet, so touch comes back for the
            // next tap.
            currentOrder++;
            Engine.SetTouchEnabled(true);
         }
      }
      else
      {
         // A wrong tap restarts the whole sequence from its first crystal.
         heartBehaviour.speed = maxSpeed;
         currentOrder = 0;
         targetOrder = 0;
         // Beats the first crystal again as a reminder, and gives touch back 0.2 s before that
         // beat ends.
         yield return new WaitForSeconds(orderedCrystalBehaviour[0].Beat() - 0.2f);
         Engine.SetTouchEnabled(true);
      }
   }

   /// <summary>
   /// Beats chain.
   /// </summary>
   /// <param name="last">Last beat position.</param>
   private IEnumerator BeatChain (int last)
   {
      // Beats crystals 0 to last-1 one after another, each waiting for its full beat duration.
      for(i = 0; i <= last - 1; i++)
      {
         yield return new WaitForSeconds(orderedCrystalBehaviour[i].Beat());
      }
      // The final wait is cut by 0.2 s so that touch returns just before the last beat ends.
      yield return new WaitForSeconds(orderedCrystalBehaviour[last].Beat() - 0.2f);
   }

   /// <summary>
   /// Froze the volcano heart.
   /// </summary>
   private IEnumerator FrozeVolcanoHeart ()
   {
      Engine.GetCameraManager().CinematicMaskOpen(new CinematicParam[0]);
      Engine.GetCameraManager().StartCinematicCameraAnimation(cccOutro_1);

      // Starts the sphere audio layer and fades it in over 3 s, while the sphere mesh fades in
      // over the same time.
      sphereAudioLayer.Play(.25f, 0f, true, 0f).FadeIn(3f);

      sphere.SetActive(true);
      sphere.GetComponent<FadeMeshFX>().FadeIn(3f);
      // Waits for the first outro camera plus 0.5 s before fading the lava audio and switching the
      // additive scene state.
      yield return new WaitForSeconds(cccOutro_1.duration + 0.5f);

      lavaAudioLayer.FadeOut(2f);

      AdditiveSceneManager.SetState(1);

      yield return new WaitForSeconds(0.5f);

      Engine.GetCameraManager().StartCinematicCameraAnimation(cccOutro_2);
      yield return new WaitForSeconds(cccOutro_2.duration + 2f);

      //Update taskId
      Engine.GetTaskManager().CompleteTask(TASK.LEVEL3_FROZE_VOLCANO_HEART);

      //Update achievement.
      WELVEREX_AchievementManager.ReportAchievementProgress(ACHIEVEMENT_ID.VOLCANO_HEART);
												
      //Update gameobjects state and save in disk
      Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S23_VOLCANO_HEART_FROZEN);
      // The save follows the flag set, so the frozen state is persisted.
      IOManager.SaveGame();

      //Analytics
      WELVEREX_GameAnalytics.SubmitGameProgress(WELVEREX_GameAnalytics.GAME_PROGRESS.Chapter03_CompanionshipConstellation);

      // This extra progress event is sent only when the caterpillar and bubble puzzle flags are
      // also set.
      if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S29_CATERPILLAR_TRANSITION_DONE) && Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S22_BUBBLE_PUZZLE_DONE))
      {
          WELVEREX_GameAnalytics.SubmitGameProgress(WELVEREX_GameAnalytics.GAME_PROGRESS.Chapter03_06AllConstellationsReveald);
      }

      //Change scene
      Engine.GetSceneManager().ChangeScene(SCENE.VOLCANO_CAVE, LOCATION.DEFAULT_LOCATION, true);
   }
}
