using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Swaps to the Russian journal or button font when the saved language is Russian; all other
/// languages keep the set font.
/// </summary>
public class FontChangeScript : MonoBehaviour
{
    //Bool - check for if in the main menu or journal
    public bool isJournal;

    //Stores the Russion Alternatives
    public Font russianJournal;
    public Font russianButton;

    public void Start()
    {
        //Applies the fonts to the correct text
        SetFont();
    }

    //Checks to see if the Language is Russian, and then swaps the font over.
    private void SetFont()
    {
        //Coroutines to make sure the Text is only changed after the full sentence has been written.
        StartCoroutine(WaitFrame());
    }

    //Waits one frame
    IEnumerator WaitFrame()
    {
        // Waits one frame so the localized text is written before the font changes.
        yield return 0;
        ApplyFont();
    }

    //Actually Applys The Font to the new sentence.
    private void ApplyFont()
    {
        if (PlayerPrefs.GetString("Language") == "Russian")
        {
            if (isJournal == true)
            {
                gameObject.GetComponent<UnityEngine.UI.Text>().font = russianJournal;
            }
            else
            {
                gameObject.GetComponent<UnityEngine.UI.Text>().font = russianButton;
            }
        }
    }
}
