/*
 * Fills one achievement entry from a WELVEREX_Achievement: a localized title, a description picked
 * by completion state, a tick shown only when completed, and an optional progress bar drawn by
 * scaling a pivot along x.
 */
using UnityEngine;

public class AchievementBehaviour : MonoBehaviour 
{
	public TextMesh titleTextMesh;
	public TextMesh descriptionTextMesh;
	public SpriteRenderer tickSpriteRenderer;
	public GameObject progressBarSystem;
	public MeshRenderer progressBarMeshRenderer;
	public TransformLerpAnimation progressBarLerp;
	public Transform progressBarPivot;

	private float progress;

	public void Init(WELVEREX_Achievement achievement)
	{
		titleTextMesh.text = Language.T(achievement.id+"_TITLE");

		if (achievement.completed)
			descriptionTextMesh.text = Language.T(achievement.id+"_A_DESC");
		else
			descriptionTextMesh.text = Language.T(achievement.id+"_U_DESC");

		tickSpriteRenderer.enabled = achievement.completed;

		if (achievement.useProgressBar)
		{
			// At or below 0.1 percent the bar renderer is hidden, while the bar system itself
			// stays active.
			if (achievement.percentCompleted>0.1)
			{
				progressBarMeshRenderer.enabled = true;
				// Example: 50 percent gives progress 5, so the pivot's x scale becomes 5.
				progress = (float)achievement.percentCompleted / 10f;
				progressBarPivot.localScale = new Vector3(progress, 1f, 1f);
			}
			else
			{
				progressBarMeshRenderer.enabled = false;
			}
		}
		else
		{
			progressBarSystem.SetActive(false);
		}
	}
}
