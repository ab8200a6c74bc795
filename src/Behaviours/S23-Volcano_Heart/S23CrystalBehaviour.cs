/*
 * A heart-puzzle crystal whose index is set by SetOrder. Touching it turns off input and passes
 * that index to the puzzle's Evaluate. Beat plays the crystal's sound, lerps it to beatColor and
 * returns 0.4 seconds.
 */
using UnityEngine;

[AddComponentMenu("Behaviours/S23-Volcano Heart/S23CrystalBehaviour")]
public class S23CrystalBehaviour : InteractiveObjectBehaviour 
{
	public S23HeartPuzzleBehaviour puzzleBehaviour;
	public Color normalColor;
	public Color beatColor;
	public ColorLerpAnimation colorLerpAnimation;
	public AudioSource crystalAudioSource;

	private int order;
	
	public void SetOrder(int order)
	{
		this.order = order;
	}
	
	public override void Behave ()
	{
		Engine.SetTouchEnabled(false);

		StartCoroutine(puzzleBehaviour.Evaluate(order));
	}

	public float Beat()
	{
		crystalAudioSource.PlayOneShot(puzzleBehaviour.crystalAudioClipArray[order]);
		colorLerpAnimation.ColorLerp(beatColor, .4f);
		
		return .4f;
	}
}
