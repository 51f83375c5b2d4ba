/*
 * Fades a black overlay to run a splash sequence. With Play set, Start shows the canvas, hides the
 * cursor and fades the overlay out. Each time the overlay is nearly clear, Update starts a fade to
 * black. While splashScreen exists, the fully dark overlay destroys it and fades out again. Once
 * it is gone, the next clear overlay destroys this object and shows the cursor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SplashScreenScript : MonoBehaviour
{
    public GameObject overlayGO;
    public GameObject splashScreen;
    private bool top;
    public bool Play;

    private void Start()
    {
        if (Play)
        {
            gameObject.GetComponent<Canvas>().enabled = true;
            Cursor.visible = false;
            top = false;
            StartCoroutine(FadeTo(0.0f, 2.0f));
        }
    }

    private void Update()
    {
        if (overlayGO.GetComponent<Image>().color.a < 0.01f)
        {
            StartCoroutine(FadeTo(1.0f, 2.0f));
            if (splashScreen != null)
            {
                top = true;
            }
            else
            {
                Destroy(gameObject);
                Cursor.visible = true;
            }
        }

        if (top)
        {
            if (overlayGO.GetComponent<Image>().color.a >= 0.99f)
            {
                Destroy(splashScreen);
                top = false;
                StartCoroutine(FadeTo(0.0f, 3.0f));
            }
        }
    }

    IEnumerator FadeTo(float aValue, float aTime)
    {
        float alpha = overlayGO.GetComponent<Image>().color.a;
        // t grows by deltaTime/aTime each frame, so a fade takes about aTime seconds; for example,
        // aTime 2 at 60 fps is about 120 frames.
        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime)
        {
            Color newColor = new Color(0, 0, 0, Mathf.Lerp(alpha, aValue, t));
            overlayGO.GetComponent<Image>().color = newColor;
            yield return null;
        }
    }
}
