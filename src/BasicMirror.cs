/*
 * A Mirror variant that differs only in loading the MirrorWithController prefab from Resources.
 */
using UnityEngine;

public class BasicMirror : Mirror {

    public BasicMirror(int x, int y, Quaternion rotation) : base(x, y, rotation) 
    {
    }
    public override GameObject GetGameObject()
    {
        return (GameObject)Resources.Load("MirrorWithController");
    }
}
