/*
 * Drives one bubble of the beach bubble puzzle. A shown bubble rises each frame at speed. Behave
 * gives it an extra push toward bubbleMergePoint that fades out over movingDuration. Once it
 * passes bubbleSplashHeight, or touches an object it can't merge with, it splashes and is hidden.
 * A bubble tagged main grows each time it touches a tagged bubble; on the second hit it stops,
 * touch is disabled and bubbleTravelBehaviour.Travel starts. A splash of the main bubble resets
 * that count and starts the fish's Show coroutine.
 */
using UnityEngine;

[AddComponentMenu("Behaviours/S22-Beach-Observatory/S22BubbleBehaviour")]
public class S22BubbleBehaviour : InteractiveObjectBehaviour {
	public float speed = 0.1f;
	/**Resize and moving*/
	public float customSpeed = 1.0f;
	public float movingDuration = 0.5f;
	public Vector3 customDirection = new Vector3(0, 0, 0);
	
	public Transform bubbleMergePoint;
	public Transform bubbleSplashHeight;
	
	public ParticleSystem splashPS;
	public AudioSource splashAudioSource;
	
	/// <summary>
	/// This acts as a guard against pushes piling up. Update sets it back to true halfway through a
	/// push, so a bubble can be pushed again before the previous push has ended.
	/// </summary>
	private bool behaveIsDone = true;
	public bool isEnabled;
	
	public S22YellowFishBehaviour fishBehaviour;
	public S22BubbleTravelBehaviour bubbleTravelBehaviour;
	
	
	private const string bubbleTag = "bubble";
	private const string mainBubbleTag = "main";

	
	private Transform bubbleTransform;
	private MeshRenderer bubbleMeshRenderer;
	private Collider bubbleCollider;
	private Vector3 initialPosition;
	private Vector3 translation;
	
	private bool moving;
	private float movingTimer;
	private float movingSpeed;
	private LerpAnimation lerpAnimation;
	private Vector3 originalScaleVector;
	
	/// <summary>
	/// Counts merges into the main bubble; it is set back to 0 when the main bubble splashes.
	/// </summary>
	private int bubblePuzzleState;

	// Use this for initialization
	void Start () {
		// The LerpAnimation is added at runtime and drives the resize in Update.
		lerpAnimation = gameObject.AddComponent<LerpAnimation>();
	
		bubbleCollider = GetComponent<Collider>();
		bubbleMeshRenderer = GetComponent<MeshRenderer>();
		bubbleTransform = transform;

		bubbleCollider.enabled = false;
		bubbleMeshRenderer.enabled = false;
		isEnabled = false;
		initialPosition = bubbleTransform.position;
	}
	
	public override void Behave(){
		
		if (behaveIsDone){
			behaveIsDone = false;
			
			// The vertical part of the direction is made non-negative, so a push never drives the
			// bubble downward against its rise. For example, (0.6,-0.8,0) becomes (0.6,0.8,0).
			customDirection = (bubbleMergePoint.position - bubbleTransform.position).normalized;
			if (customDirection.y < 0){
				customDirection = new Vector3(customDirection.x, customDirection.y * -1, customDirection.z);
			}
			
			movingTimer = 0;
			moving = true;
		}
	}
	
	public void ShowBubble(){
		if (GetComponent<InteractiveObject>().ContainsTag(mainBubbleTag)){
			fishBehaviour.JumpAndStay();
		}
		
		// Scale and position are reset here because an earlier merge or shrink may have changed
		// them.
		bubbleTransform.localScale = Vector3.one;
		bubbleTransform.position = initialPosition;
		
		bubbleMeshRenderer.enabled = true;
		bubbleCollider.enabled = true;
		
		moving = false;
		isEnabled = true;
	}
	
	public void LastSplashBubble(){
		
		splashAudioSource.Play();
		splashPS.Play();
		Init();
	}
	
	private void SplashBubble(){
		if (GetComponent<InteractiveObject>().ContainsTag(mainBubbleTag)){
			bubblePuzzleState = 0;
			StartCoroutine(fishBehaviour.Show());
		}
		
		splashAudioSource.Play();
		splashPS.Play();
		Init();
	}
	
	private void Init(){
		bubbleMeshRenderer.enabled = false;
		behaveIsDone = true;
		bubbleCollider.enabled = false;
		moving = false;
		isEnabled = false;
	}
	
	void Update () {
		if (isEnabled){
			
			
				
			translation = Vector3.up * speed;
			
			if (moving){
				// The push speed falls linearly from customSpeed to 0. With the defaults 1 and 0.5
				// s, at 0.25 s the speed is 0.5, and from 0.5 s on it is 0.
				movingSpeed = Mathf.Lerp(customSpeed, 0, movingTimer/movingDuration);
				translation += customDirection * movingSpeed;
				movingTimer += Time.deltaTime;
			
				if (movingTimer > movingDuration/2){
					behaveIsDone = true;
				}
				
				if (movingTimer > movingDuration){
					moving = false;
				}
			}
			
			// Transform.Translate defaults to local space, so "up" and the push follow the
			// bubble's own rotation.
			bubbleTransform.Translate(translation * Time.deltaTime);
			
			
		
			if (bubbleTransform.position.y > bubbleSplashHeight.position.y){
				SplashBubble();
			}
			
		}
		
		/*RESIZE*/
		if (lerpAnimation.isAnimate){
			bubbleTransform.localScale = originalScaleVector * lerpAnimation.currentValue;
		}
	}
	
	public void BubbleCollide(){
		
		
		// The main bubble grows to twice its scale over 0.3 s. Any other bubble shrinks to zero
		// and is reset at once.
		if (GetComponent<InteractiveObject>().ContainsTag(mainBubbleTag)){
			bubblePuzzleState++;
			
			originalScaleVector = bubbleTransform.localScale;
			lerpAnimation.SmoothStep(1.0f, 2.0f, 0.3f);
			
			if (bubblePuzzleState == 2){
				isEnabled = false;
				Engine.SetTouchEnabled(false);
				StartCoroutine(bubbleTravelBehaviour.Travel());
			}
		}
		else{
			GetComponent<Collider>().enabled = false;
			originalScaleVector = bubbleTransform.localScale;
			lerpAnimation.SmoothStep(1.0f, 0.0f, 0.3f);
			Init();
		}
	}
	
	void OnTriggerEnter (Collider other) {
		
		InteractiveObject io = other.GetComponent<InteractiveObject>();
		if (io == null){//only interactive object handled
			return;
		}
		
		// The tag of this bubble decides which tag on the other object counts as a merge. A main
		// bubble merges with bubble-tagged objects, and any other bubble merges only with the main
		// one. Any other interactive object makes this bubble splash.
		if (GetComponent<InteractiveObject>().ContainsTag(mainBubbleTag)){
			if (io.ContainsTag(bubbleTag)){
				other.GetComponent<S22BubbleBehaviour>().BubbleCollide();
			}
			else {
				SplashBubble();
			}
		}
		else {
			//main bubble
			if (io.ContainsTag(mainBubbleTag)){
				other.GetComponent<S22BubbleBehaviour>().BubbleCollide();
			}
			else {
				SplashBubble();
			}
		}

	}
}
