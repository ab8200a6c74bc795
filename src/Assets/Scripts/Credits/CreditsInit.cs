/*
 * Builds the credits text from numbered localized entries, shows it through the GUI camera, closes
 * the cinematic mask and re-enables touch.
 */
using System.Text;
using UnityEngine;

public class CreditsInit : InteractiveObjectBehaviour 
{
	public TextMesh creditsTextMesh;
	
	public override void Behave()
    {
        Engine.GetCameraManager().CinematicMaskClose();
		
		// Setting Credits text
		StringBuilder credits = new StringBuilder();
		// Looks up CREDITS_1, CREDITS_2 and so on, and stops at the first entry whose text starts
		// with "$".
		for(int i=1; Language.T("CREDITS_"+i).Substring(0,1) != "$" ;i++)
		{
			credits.Append( Language.T("CREDITS_"+i) ).Append("\n\n");
		}
		
        creditsTextMesh.text = credits.ToString();
		
		Engine.SetActiveCamera(Engine.GetGUICamera());
		Engine.SetTouchEnabled(true);
    }
}
