/*
 * A Mirror variant that differs only in the prefab it loads from Resources.
 */
using UnityEngine;

public class CursedMirror : Mirror {

    public CursedMirror(int x, int y, Quaternion rotation) : base(x, y, rotation) 
    {
    }
    public override GameObject GetGameObject()
    {
        return (GameObject)Resources.Load("CursedMirror");
    }
}
