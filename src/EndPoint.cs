/*
 * A grid-placed level object at a cell with a rotation whose scene object is the LaserEnd prefab.
 */
using UnityEngine;

public class EndPoint : PersistentObject
{
    public EndPoint(int x, int y, Quaternion rotation)
    {
        this.x = x;
        this.y = y;
        this.rotation = rotation;
    }

    public override GameObject GetGameObject()
    {
        return (GameObject)Resources.Load("LaserEnd");
    }
}
