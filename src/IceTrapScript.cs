/*
 * Aims a trap at whatever the laser last touched and fires an ice shard at it. RotateToFace
 * records the aim point and, unless the object is tagged Begin, latches triggered and starts the
 * delayed Fire coroutine. Update then eases the rotation toward that point until fired is set, and
 * ResetTrap cancels a shot still waiting out its delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IceTrapScript : MonoBehaviour
{
    //Rotation
    public float normRotationSpeed;
    public float triggeredRotationSpeed;
    private Vector3 target;

    //Fire
    public float firingDelay;

    private bool triggered;
    private bool fired;

    public AudioClip fireIceShardSFX;
    public AudioClip resetIceTrapSFX;

    // Start is called before the first frame update
    void Start()
    {
        triggered = false;
        fired = false;

        //Set random Z rotation
        transform.rotation = Quaternion.Euler(Vector3.forward * Random.Range(0, 360));
    }

    public void RotateToFace(GameObject go)
    {
        if (!triggered)
        {
            // A null object leaves the trap untouched, and a Begin-tagged one only updates the aim
            // point without triggering.
            if (go != null)
            {
                target = go.transform.position;

                if (go.transform.tag != "Begin")
                {
                    triggered = true;
                    StartCoroutine(Fire());
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (triggered && !fired)
        {
            Vector3 vectorToTarget = target - transform.position;
            // Atan2 measures from the +x axis, so subtracting 90 points the local up axis at the
            // target: a target straight above gives 90 - 90 = 0 degrees.
            float angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg - 90;
            Quaternion q = Quaternion.AngleAxis(angle, Vector3.forward);

            // The Slerp fraction is deltaTime times speed, so each frame covers part of the
            // remaining turn.
            transform.rotation = Quaternion.Slerp(transform.rotation, q, Time.deltaTime * triggeredRotationSpeed);
        }
    }

    IEnumerator Fire()
    {
        yield return new WaitForSeconds(firingDelay);

        // With no child shard left, nothing fires and fired stays false.
        if(gameObject.transform.childCount != 0)
        {
            gameObject.transform.GetChild(0).GetComponent<IceShardScript>().FireIceShard(target);
            // Detaching the shard stops it following the trap and shifts the next child, if any,
            // to index 0.
            gameObject.transform.GetChild(0).SetParent(null);

            if (GameObject.Find("AudioManager").GetComponent<AudioSettingsScript>().SoundEnabled)
            {
                gameObject.GetComponent<AudioSource>().PlayOneShot(fireIceShardSFX);
            }

            fired = true;
        }
    }

    public void ResetTrap()
    {
        if (triggered)
        {
            StopAllCoroutines();
            triggered = false;

            if (GameObject.Find("AudioManager").GetComponent<AudioSettingsScript>().SoundEnabled)
            {
                gameObject.GetComponent<AudioSource>().PlayOneShot(resetIceTrapSFX);
            }
        }
    }
}
