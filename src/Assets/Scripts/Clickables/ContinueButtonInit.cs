/*
 * On Start, labels the attached TextMesh with the localized New Game or Continue text, depending
 * on whether a restore file exists; either setter can relabel it later.
 */
using UnityEngine;

public class ContinueButtonInit : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        if (!IOManager.RestoreFileExists())
        {
            SetToNewGame();
        }
        else
        {
            SetToContinue();
        }
    }

    public void SetToNewGame()
    {
        {
            GetComponent<TextMesh>().text = Language.T("MENU_BUTTON_NEW_GAME");
        }
    }

    public void SetToContinue()
    {
        GetComponent<TextMesh>().text = Language.T("MENU_BUTTON_CONTINUE");
    }
}
