using UnityEngine;

/// <summary>
/// Holds a whole-number grid position as two separate out values.
/// </summary>
public class PositionScript : MonoBehaviour
{
    //Position Vector 2d equivalent
    int x;
    int y;

    //Store the Position
    public void SetPosition(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    //Get the Current Position
    public void GetPosition(out int x, out int y)
    {
        x = this.x;
        y = this.y;
    }
}
