/*
 * Shows the lockedText object when UnlockText is called.
 */
using UnityEngine;

public class LockedLevelTextScript : MonoBehaviour
{
    public GameObject lockedText;

    public void UnlockText()
    {
        lockedText.SetActive(true);
    }
}
