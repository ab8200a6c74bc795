/*
 * Drives the smokestack engine's start and stop sequences and its idle dialog, all keyed on the
 * saved S13_ENGINE_STOPED flag. On scene load, Start sets the flames, smoke and audio loop to
 * match that flag. StartEngine and StopEngine each launch SwitchEngine as a coroutine. Both are
 * gated by behaveIsDone, so only one switch runs at a time. SwitchEngine re-checks the flag, so a
 * start while running or a stop while stopped only reopens the gate. Both real branches update the
 * flags and then save the game.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S13-Smokestack/Engine Puzzle/S13EngineBehaviour")]
public class S13EngineBehaviour : InteractiveObjectBehaviour 
{
		#region public_properties
		public ParticleEmitter flameParticleEmmiter;
		public ParticleSystem smokeParticleSystem;
		public WELVEREX_AudioLayer engineAudioLoop;
		public CinematicCameraController cccEngineStart;
		public AudioSource engineStartStopAudioSource;
		public AudioClip engineStartAudioClip;
		public AudioClip engineStopAudioClip;

		public S13EngineLeverBehaviour[] leverBehaviour;
		public S13EngineLightBehaviour[] lightBehaviour;
		public Collider[] colliderToEnable;
		public Collider[] colliderToDisable;
		#endregion

		#region private_properties
		/// <summary>
		/// Gate shared by StartEngine and StopEngine. It is false from the moment a switch
		/// coroutine starts until SwitchEngine reaches its end, so calls made during a sequence are
		/// ignored.
		/// </summary>
		private bool behaveIsDone = true;
		#endregion

		#region public_methods
		/// <summary>
		/// Picks a dialog by precedence. The stopped flag wins over the fixed flag, and BODY_1
		/// plays only when neither is set.
		/// </summary>
		public override void Behave ()
		{
				if (Engine.GetGameObjectsState ().GetState (FLAG_STATE_ID.S13_ENGINE_STOPED)) {
						Engine.GetDialogBallon ().Pop ("D13_ENGINE_BODY_2");
				} else if (Engine.GetGameObjectsState ().GetState (FLAG_STATE_ID.S13_ENGINE_FIXED)) {
						Engine.GetDialogBallon ().Pop ("D13_ENGINE_BODY_3");
				} else {
						Engine.GetDialogBallon ().Pop ("D13_ENGINE_BODY_1");
				}
		}

		public void StartEngine ()
		{
				if (behaveIsDone) {
						behaveIsDone = false;
						StartCoroutine (SwitchEngine (true));
				}
		}

		public void StopEngine ()
		{
				if (behaveIsDone) {
						// Stop all music
						WELVEREX_MusicManager.StopAllMusic(0.5f);
						behaveIsDone = false;
						StartCoroutine (SwitchEngine (false));
				}
		}
		#endregion

		#region private_methods
		private void Start ()
		{
				if (Engine.GetGameObjectsState ().GetState (FLAG_STATE_ID.S13_ENGINE_STOPED)) {
						flameParticleEmmiter.emit = false;
						smokeParticleSystem.gameObject.SetActive (false);
				} else {
                        // Engine running at load, so only the loop is resumed. Flames and smoke
                        // are not changed by this branch.
                        engineAudioLoop.Play(1.0f, true);
				}
		}

		private IEnumerator SwitchEngine (bool switchOn)
		{
				// Start branch. Touch stays disabled for the whole cinematic. The wait uses the
				// camera manager's total duration, so the collider swap, task completion and flag
				// clear happen only after the cinematic ends.
				if (switchOn && Engine.GetGameObjectsState ().GetState (FLAG_STATE_ID.S13_ENGINE_STOPED)) {
						Engine.SetTouchEnabled (false);

						Engine.GetCameraManager ().CinematicMaskOpen ();
						Engine.GetCameraManager ().StartCinematicCameraAnimation (cccEngineStart);
						engineStartStopAudioSource.clip = engineStartAudioClip;
						engineStartStopAudioSource.Play ();
						engineAudioLoop.Play (1, true);
						flameParticleEmmiter.emit = true;
						smokeParticleSystem.gameObject.SetActive (true);
						smokeParticleSystem.Play ();
						yield return new WaitForSeconds (Engine.GetCameraManager ().GetCinematicControllerTotalDuration ());

						// Swaps which colliders respond to touch once the engine is running.
						foreach (var col in colliderToDisable) {
								col.enabled = false;
						}
						foreach (var colE in colliderToEnable) {
								colE.enabled = true;
						}
						Engine.GetTaskManager ().CompleteTask (TASK.LEVEL2_FIX_ENERGY);

						// Clearing this flag is what Behave, the engine buttons and the engine
						// door read as "engine running".
						Engine.GetGameObjectsState ().UnsetState (FLAG_STATE_ID.S13_ENGINE_STOPED);
						IOManager.SaveGame ();

						Engine.SetTouchEnabled (true);
						Engine.GetCameraManager ().CinematicMaskClose ();
				} else if (!switchOn && !Engine.GetGameObjectsState ().GetState (FLAG_STATE_ID.S13_ENGINE_STOPED)) {
						engineStartStopAudioSource.clip = engineStopAudioClip;
						engineStartStopAudioSource.Play ();
						yield return new WaitForSeconds (0.2f);
						flameParticleEmmiter.emit = false;
						smokeParticleSystem.Stop ();
						engineAudioLoop.Stop ();
						// Levers and lights go down in three pairs. Lever i drops with light i and
						// light i+3, for example lever 0 with lights 0 and 3, then lever 1 with
						// lights 1 and 4. Only the i+3 light is awaited, so each group finishes
						// before the next lever drops. This needs at least 3 levers and 6 lights.
						leverBehaviour [0].LeverDown ();
						StartCoroutine (lightBehaviour [0].LightOff ());
						yield return StartCoroutine (lightBehaviour [3].LightOff ());
						leverBehaviour [1].LeverDown ();
						StartCoroutine (lightBehaviour [1].LightOff ());
						yield return StartCoroutine (lightBehaviour [4].LightOff ());
						leverBehaviour [2].LeverDown ();
						StartCoroutine (lightBehaviour [2].LightOff ());
						yield return StartCoroutine (lightBehaviour [5].LightOff ());
						yield return new WaitForSeconds (0.1f);
						// Once stopped, the elevator flag is set, the pending-stop flag is cleared
						// and the energy task is added back, so a later start can complete it
						// again.
						Engine.GetGameObjectsState ().SetState (FLAG_STATE_ID.S13_ENGINE_STOPED);
						Engine.GetGameObjectsState ().SetState (FLAG_STATE_ID.S12_ELEVATOR_TO_BE_UP);
						Engine.GetGameObjectsState ().UnsetState (FLAG_STATE_ID.S13_ENGINE_TO_BE_STOPED);
						Engine.GetTaskManager ().AddTask (TASK.LEVEL2_FIX_ENERGY);
						IOManager.SaveGame ();
				}
				// Reached on every path, including the case where the requested state already
				// holds.
				behaveIsDone = true;
				yield return null;
		}
		#endregion
}
