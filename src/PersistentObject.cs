/*
 * Abstract base for level objects, holding an integer grid cell and a rotation, while each
 * subclass names its Resources prefab through GetGameObject.
 */
using UnityEngine;


public abstract class PersistentObject
{
    public int x;
    public int y;
    public Quaternion rotation;

    public abstract GameObject GetGameObject();

    /// <summary>
    /// Gives cell 0,0 and identity rotation, and runs before subclass constructors that set the
    /// fields themselves.
    /// </summary>
    public PersistentObject()
    {
        this.x = 0;
        this.y = 0;
        this.rotation = Quaternion.identity;
    }

    public PersistentObject(int x, int y, Quaternion rotation)
    {
        this.x = x;
        this.y = y;
        this.rotation = rotation;
    }
}
