using UnityEngine;

public class ControllingCameraAspectScript : MonoBehaviour
{

    /// <summary>
    /// Sizes the viewport to 16:9, with bars on the spare sides.
    /// </summary>
    void Start()
    {
        //Set the target aspect ratio
        float targetaspect = 16.0f / 9.0f;
        // determine the window aspect ratio
        float windowaspect = (float)Screen.width / Screen.height;
        // return the ratio of the window vs the target
        float scaleheight = windowaspect / targetaspect;
        // obtain camera component so we can modify its viewport
        Camera camera = GetComponent<Camera>();

        // if scaled height is less than current height, add letterbox
        if (scaleheight < 1.0f)
        {
            // Example: a 4:3 window gives scaleheight 1.333 / 1.778 = 0.75, so height is 0.75 and
            // y is 0.125, centring the bars.
            Rect rect = camera.rect;
            rect.width = 1.0f;
            rect.height = scaleheight;
            rect.x = 0;
            rect.y = (1.0f - scaleheight) / 2.0f;
            camera.rect = rect;
        }
        else // add pillar box
        {
            // Example: a 2.333 aspect gives scaleheight 1.3125 and a width of 0.762, so x is
            // 0.119.
            float scalewidth = 1.0f / scaleheight;
            Rect rect = camera.rect;
            rect.width = scalewidth;
            rect.height = 1.0f;
            rect.x = (1.0f - scalewidth) / 2.0f;
            rect.y = 0;
            camera.rect = rect;
        }

    }


}
