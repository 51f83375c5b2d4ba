using UnityEngine;

/// <summary>
/// speed is in degrees per frame, so the spin rate depends on frame rate.
/// </summary>
public class RotatingRings : MonoBehaviour
{
    //Rotation Values
    public bool clockwise;
    public float speed;

    // Update is called once per frame
    void Update()
    {
        //Rotation
        if(clockwise)
        {
            // A positive turn about Vector3.forward is counterclockwise on screen, so Vector3.back
            // turns clockwise at the same speed.
            transform.Rotate(Vector3.back * speed);
        }
        else
        {
            transform.Rotate(Vector3.forward * speed);
        }
    }
}
