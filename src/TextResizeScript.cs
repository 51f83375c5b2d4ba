using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gives a group of best-fit texts a shared maximum size based on the smallest size that fit.
/// </summary>
public class TextResizeScript : MonoBehaviour
{
    //Stores Language Variables
    public UnityEngine.UI.Text[] textItems;
    private int smallestFont;

    //Sets the Text-Size for the Language
    private void Start()
    {
        SetTextSize();
    }

    //Reset the Text Sizes to Default
    public void SetTextSize()
    {
        //Set The smallest font to one to start
        smallestFont = 1;

        for (int i = 0; i < textItems.Length; i++)
        {
            // The cap is raised first so best fit can pick each item's natural size on the next
            // layout.
            textItems[i].resizeTextMaxSize = 150;
        }

        //Wait 1 frame for the text to render using the "best fit" method.
        StartCoroutine(WaitFrame());
    }

    //Coroutine to wait for the Text to render
    IEnumerator WaitFrame()
    {
        // fontSizeUsedForBestFit is only known after the text generator has run in a frame.
        yield return 0;
        ApplySizes();
    }

    //Function actually resizes the text after comparison.
    private void ApplySizes()
    {

        //Find the Smallest font size in the group
        smallestFont = textItems[0].cachedTextGenerator.fontSizeUsedForBestFit;

        for (int i = 0; i < textItems.Length; i++)
        {
            if (textItems[i].cachedTextGenerator.fontSizeUsedForBestFit < smallestFont)
            {
                smallestFont = textItems[i].cachedTextGenerator.fontSizeUsedForBestFit;
            }
        }

        //Scale the Smallest font by 50% for a better fit.
        smallestFont = smallestFont + (smallestFont / 2);

        //Item Resize based on the scaled smallest font size.
        for (int i = 0; i < textItems.Length; i++)
        {
            textItems[i].resizeTextMaxSize = smallestFont;
        }
    }
}
