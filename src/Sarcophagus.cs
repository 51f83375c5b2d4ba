/*
 * A grid-placed level object at a cell with a rotation that loads the Sarcophagus prefab.
 */
using UnityEngine;

public class Sarcophagus : PersistentObject
{
    public Sarcophagus(int x, int y, Quaternion rotation)
	{
		this.x = x;
		this.y = y;
		this.rotation = rotation;
	}

    public override GameObject GetGameObject()
	{
		return (GameObject)Resources.Load("Sarcophagus");
	}
}
