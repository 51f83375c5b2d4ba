/*
 * Resets the IceTrapScript on a parent object when this object is clicked.
 */
using UnityEngine;

public class IceTrapControlScript : MonoBehaviour {

    private void OnMouseDown()
    {
        GetComponentInParent<IceTrapScript>().ResetTrap();
    }
}
