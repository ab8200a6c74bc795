/*
 * One rotating cube of the altar puzzle. Tapping it turns it and each connected cube a quarter
 * turn about local Y, and only the last connected cube asks the altar to check the solution. Each
 * cube reports its 0–3 position index to the altar at start and after every move, and Update
 * copies the lerp's current value into the rotation while the lerp animates. Once the puzzle is
 * solved, Start shows the stored final angle and a tap plays the altar's circle-of-life sequence
 * instead.
 */
using UnityEngine;
using System.Collections;

public class S33PuzzleCubeBehaviour : InteractiveObjectBehaviour {
	public int cubeIndex;
	public int puzzlePosition;
	public LerpAnimation lerpAnimation;
	public S33PuzzleAltar puzzleAltar;
	public S33PuzzleCubeBehaviour[] connectedCube;
	public AudioSource stoneAudioSource;
	public bool behaveIsDone=true;
	
	float rotationError;
	float targetRotationValue;
	float actualRotationValue;
	
	void Start(){
		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S33_PUZZLE_SOLVED)){
			//Display final position
			if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S33_PUZZLE_SOLVED_POSITION_0)){
				transform.localRotation=Quaternion.Euler(new Vector3(0.0f,0.0f,0.0f));
			}
			if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S33_PUZZLE_SOLVED_POSITION_1)){
				transform.localRotation=Quaternion.Euler(new Vector3(0.0f,90.0f,0.0f));
			}
			if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S33_PUZZLE_SOLVED_POSITION_2)){
				transform.localRotation=Quaternion.Euler(new Vector3(0.0f,180.0f,0.0f));
			}
			if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S33_PUZZLE_SOLVED_POSITION_3)){
				transform.localRotation=Quaternion.Euler(new Vector3(0.0f,270.0f,0.0f));
			}
		}
		else{
			puzzleAltar.ReportCubePosition(cubeIndex,puzzlePosition,false);
		}
	}
	
	public override void Behave(){
		if(!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S33_PUZZLE_SOLVED)){
			// A tap is ignored while the altar is animating or while this cube is still moving.
			if(!puzzleAltar.IsAnimate() && behaveIsDone){
				behaveIsDone=false;
				PlaySoundFx();
				StartCoroutine(Move(false));

				for(int i = 0; i < connectedCube.Length; i++){
					// Only the last connected cube passes true, so the solution is checked once
					// per tap. With an empty array no check is requested.
					if(i==connectedCube.Length-1){
						StartCoroutine(connectedCube[i].Move(true));
					} 
					else{
						StartCoroutine(connectedCube[i].Move(false));
					}
				}
			}
		}
		else{
			Engine.SetTouchEnabled(false);
			StartCoroutine(puzzleAltar.ShowCircleOfLife());
		}
	}
	
	public IEnumerator Move(bool checkSolution){
		
		// The position wraps 0→1→2→3→0, and the target angle is the position times 90. For
		// example, 3 becomes 0, with a target of 0°.
		puzzlePosition=(puzzlePosition+1)%4;
		targetRotationValue=puzzlePosition*90.0f;
		
		// Turns from the current Y angle by 90° plus the error left by the previous move, so small
		// drift is corrected on the next turn. The 1.12 s wait outlasts the 1 s lerp.
		lerpAnimation.SmoothStep(transform.localRotation.eulerAngles.y,transform.localRotation.eulerAngles.y+90.0f+rotationError,1.0f);
		yield return new WaitForSeconds(1.12f);
		
		actualRotationValue=transform.localRotation.eulerAngles.y;
		// The error is the target angle minus the reached angle; for example, a target of 180 and
		// a reached 179.6 give 0.4, which is added to the next turn. Gaps over 1°, such as a
		// target of 0 against a reached 359.9 after wrapping, are reset to 0.
		rotationError=targetRotationValue-actualRotationValue;
		
		if(Mathf.Abs(rotationError)>1.0f){
			rotationError=0.0f;
		}
		
		puzzleAltar.ReportCubePosition(cubeIndex,puzzlePosition,checkSolution);
		
		behaveIsDone=true;
	}
	
	void PlaySoundFx(){
		stoneAudioSource.pitch=Random.Range(0.9f,0.91f);
		stoneAudioSource.Play();
	}
	
	void Update(){
		if(lerpAnimation.isAnimate){
			// Quaternion.Euler accepts lerp values past 360, so an angle that keeps growing across
			// turns still gives the right rotation.
			transform.localRotation=Quaternion.Euler(new Vector3(0.0f,lerpAnimation.currentValue,0.0f));
		}
		if(transform.localRotation.eulerAngles.y>360.0f){
		}
	}
}
