/*
 * Base mirror on a grid cell with a rotation whose scene object is the Mirror prefab, and
 * subclasses change only the prefab.
 */
using UnityEngine;

public class Mirror : PersistentObject
{
    public Mirror(int x, int y, Quaternion rotation)
    {
        this.x = x;
        this.y = y;
        this.rotation = rotation;
    }

    public override GameObject GetGameObject()
    {
        return (GameObject)Resources.Load("Mirror");
    }
}
