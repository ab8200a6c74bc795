/*
 * Runs the coffee machine lever. A pull brews only when the empty cup is placed, water and coffee
 * are supplied and coffee is not already done; otherwise the lever plays its blocked animation.
 * Brewing locks touch and finds the liquid, seeds and water objects by name. It follows a
 * five-second timeline, then consumes both supplies, sets S13_COFFEE_DONE and saves. behaveIsDone
 * allows only one pull at a time.
 */
using UnityEngine;
using System.Collections;


[AddComponentMenu("Behaviours/S13-Smokestack/Coffee Puzzle/S13CoffeeLeverBehaviour")]
public class S13CoffeeLeverBehaviour : InteractiveObjectBehaviour 
{
		#region public_properties
		public GameObject[] coffeeSpill;
		public AnimationClip coffeeSpillAnimationClip;
		public AudioSource leverAudioSource;
		public AudioClip leverAudioClip;
		public AudioClip leverBlockedAudioClip;
		public AudioSource coffeeMachineAudioSource;
		public AudioSource coffeeCupAudioSource;
		public AudioClip coffeeSpillAudioClip;
		public ParticleSystem coffeeMachinePS;
		#endregion
		#region private_properties
		private const string LEVER_FULL_ANIMATION = "coffee-lever-full";
		private const string LEVER_BLOCKED_ANIMATION = "coffee-lever-blocked";
		private const string COFFEE_FILL_ANIMATION = "coffee-fill";

		private bool behaveIsDone = true;
		#endregion

		#region public_methods
		public override void Behave ()
		{
				if (behaveIsDone) {
						behaveIsDone = false;
						StartCoroutine (MakeCoffee ());
				}
		}
		#endregion



		#region private_methods
		private IEnumerator MakeCoffee ()
		{
				// All four conditions must hold. A pull after brewing fails the COFFEE_DONE check
				// and blocks.
				if (Engine.GetGameObjectsState ().GetState (FLAG_STATE_ID.S13_COFFEE_CUP_PLACED_EMPTY) && Engine.GetGameObjectsState ().GetState (FLAG_STATE_ID.S13_WATER_SUPPLY) && Engine.GetGameObjectsState ().GetState (FLAG_STATE_ID.S13_COFFEE_SUPPLY) && !Engine.GetGameObjectsState ().GetState (FLAG_STATE_ID.S13_COFFEE_DONE)) {
						Engine.SetTouchEnabled (false);

						//coffee-lever-full
						leverAudioSource.clip = leverAudioClip;
						leverAudioSource.Play ();
						AnimationManager.PlayAnimation (gameObject, LEVER_FULL_ANIMATION);
						yield return new WaitForSeconds (GetComponent<Animation> () [LEVER_FULL_ANIMATION].length);


						GameObject coffee = GameObject.Find ("coffee-liquid");
						// The seeds name carries the "(Clone)" suffix Unity gives to instantiated
						// objects.
						GameObject coffeeSeeds = GameObject.Find ("coffee-seeds(Clone)");
						GameObject water = GameObject.Find ("coffee-machine-water");

						coffeeMachinePS.Play ();
						coffeeMachineAudioSource.Play ();
						// Pads the machine effect so the fill ends five seconds from here; for
						// example, a 3 s fill waits 2 s first. A fill longer than five seconds
						// gives a negative wait, which resumes on the next frame.
						yield return new WaitForSeconds (5.0f - coffee.GetComponent<Animation> () [COFFEE_FILL_ANIMATION].length);

						//coffee-fill  5sec
						coffeeCupAudioSource.clip = coffeeSpillAudioClip;
						coffeeCupAudioSource.Play ();
						AnimationManager.PlayAnimation (coffeeSpill [0], coffeeSpillAnimationClip.name);
						AnimationManager.PlayAnimation (coffeeSpill [1], coffeeSpillAnimationClip.name);
						AnimationManager.PlayAnimation (coffee, COFFEE_FILL_ANIMATION);
						AnimationManager.PlayAnimation (water, "coffee-machine-water", true);
						// The seeds object is destroyed as the fill starts, and the liquid
						// renderer is shown.
						GameObject.Destroy (coffeeSeeds);
						coffee.GetComponent<MeshRenderer> ().enabled = true;
						yield return new WaitForSeconds (coffee.GetComponent<Animation> () [COFFEE_FILL_ANIMATION].length);
						coffeeMachinePS.Stop ();
	
						// End coffee.
						Engine.GetGameObjectsState ().UnsetState (FLAG_STATE_ID.S13_COFFEE_SUPPLY);
						Engine.GetGameObjectsState ().UnsetState (FLAG_STATE_ID.S13_WATER_SUPPLY);
						// COFFEE_DONE is the flag S13CupBehaviour reads to hand out a full cup.
						Engine.GetGameObjectsState ().SetState (FLAG_STATE_ID.S13_COFFEE_DONE);
						IOManager.SaveGame ();

						//Report Achievement
						WELVEREX_AchievementManager.ReportAchievementProgress (ACHIEVEMENT_ID.MAKE_COFFEE);

						// Touch returns before the lever swings back, but behaveIsDone still
						// blocks another pull until the end.
						Engine.SetTouchEnabled (true);

						//coffee-lever-full replay back
						AnimationManager.PlayAnimation (gameObject, LEVER_FULL_ANIMATION, true);
						yield return new WaitForSeconds (GetComponent<Animation> () [LEVER_FULL_ANIMATION].length);
						// Destroys the water's parent object one second after the lever has
						// returned.
						GameObject.Destroy (water.transform.parent.gameObject, 1);
				} else {
						//coffee-lever-blocked
						leverAudioSource.clip = leverBlockedAudioClip;
						leverAudioSource.Play ();
						AnimationManager.PlayAnimation (gameObject, LEVER_BLOCKED_ANIMATION);
						yield return new WaitForSeconds (GetComponent<Animation> () [LEVER_BLOCKED_ANIMATION].length);
				}

				yield return null;
				// The gate reopens one frame after the last lever animation, on both paths.
				behaveIsDone = true;
		}
		#endregion
}
