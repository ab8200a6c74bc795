/*
 * Fills a Text, or failing that a TextMesh, on the same object with the translation for
 * dialogueID. If the lookup returns null, it waits for the global dictionary to load before
 * filling it.
 */
using UnityEngine;
using UnityEngine.UI;

public class WELVEREX_TextMeshUIInit : MonoBehaviour {

    public string dialogueID;

    TextMesh textMesh;
    Text text;

    // Use this for initialization
    void Start () {
        text = GetComponent<Text>();
        if (text != null)
        {
            if (Language.T(dialogueID) != null)
                Translate();
            else
                Language.onGlobalDictionayLoaded += Translate;

            // Returning here means a TextMesh is ignored whenever a Text exists.
            return;
        }

        textMesh = GetComponent<TextMesh>();
        if (textMesh != null)
        {        
            if(Language.T(dialogueID) != null)
                Translate();
            else
                Language.onGlobalDictionayLoaded += Translate;

            return;
        }
    }

    void OnDestroy()
    {
        // Unsubscribing keeps the static event from calling Translate on a destroyed object.
        Language.onGlobalDictionayLoaded -= Translate;
    }

    void Translate()
    {
        if(text != null)
            text.text = Language.T(dialogueID);

        if (textMesh != null)
            textMesh.text = Language.T(dialogueID);
    }
}
