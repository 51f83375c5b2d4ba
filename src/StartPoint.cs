/*
 * A grid-placed level object at a cell with a rotation whose scene object is the LaserStart
 * prefab.
 */
using UnityEngine;

public class StartPoint : PersistentObject 
{
    public StartPoint(int x, int y, Quaternion rotation)
    {
        this.x = x;
        this.y = y;
        this.rotation = rotation;
    }

    public override GameObject GetGameObject()
    {
        return (GameObject)Resources.Load("LaserStart");
    }
}
