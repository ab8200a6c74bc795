/*
 * Shows and hides a localized speech box made of a white box, a black outline box and text, each
 * toggled through its MeshRenderer. Both Pop overloads call Hide first and then set the text. The
 * second overload also moves the box to a given transform and copies that transform's x and y
 * scale onto boxPivot.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ComicDialogBox : MonoBehaviour {
	public Transform 	boxPivot;
	public Transform	whiteBox;  
	public Transform	blackBox;  
	public TextMesh 	textMesh;

	public float outlineSize = 0.2f;

	// Use this for initialization
	void Start () {
	
	}

	public void Pop(string dialogueId) {
		Hide();
		textMesh.text = Language.T(dialogueId);
		whiteBox.GetComponent<MeshRenderer>().enabled 	= true;
		blackBox.GetComponent<MeshRenderer>().enabled 	= true;
		textMesh.GetComponent<MeshRenderer>().enabled 	= true;
	}
	
	public void Pop(string dialogueId, Transform _tranform) {
		Hide();
		textMesh.text = Language.T(dialogueId);
		transform.position = new Vector3(_tranform.position.x, _tranform.position.y, _tranform.position.z);
		boxPivot.localScale  = new Vector3 (_tranform.localScale.x, _tranform.localScale.y, 1);
		whiteBox.GetComponent<MeshRenderer>().enabled 	= true;
		blackBox.GetComponent<MeshRenderer>().enabled 	= true;
		textMesh.GetComponent<MeshRenderer>().enabled 	= true;
	}
	
	public void Hide() {
		textMesh.text = string.Empty;
		whiteBox.GetComponent<MeshRenderer>().enabled 	= false;
		blackBox.GetComponent<MeshRenderer>().enabled 	= false;
		textMesh.GetComponent<MeshRenderer>().enabled 	= false;
	}

	// Update is called once per frame
	void Update () {
		// Divides the outline by the pivot scale so it keeps the same size: with pivot x scale 4
		// and outlineSize 0.2 the factor is 1.05, and 1.05 × 4 = 4.2. This also runs in edit mode.
		blackBox.localScale	 = new Vector3 (1 + (outlineSize/boxPivot.localScale.x), 1 + (outlineSize/boxPivot.localScale.y), blackBox.localScale.z);
	}
}
