using UnityEngine;

/// <summary>
/// A shard that travels to a target and freezes the first statue, cursed mirror or mummy it hits.
/// </summary>
public class IceShardScript : MonoBehaviour
{
    public float MovementSpeed;
    Vector3 target;
    private bool canFire;

    public GameObject iceBlockGO; //Remember that we are freezing their root parent, and not the statue itself.
    public GameObject iceTrailGO;

    public AudioClip freezeObjectSFX;

    public void Start()
    {
        canFire = false;
    }

    public void Update()
    {
        if (canFire)
        {
            float step = MovementSpeed * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, target, step);
        }
    }

    /// <summary>
    /// Nothing moves until this is called; the trail is parented with local coordinates so it
    /// follows the shard.
    /// </summary>
    public void FireIceShard(Vector3 targetObject)
    {
        canFire = true;
        target = targetObject;
        GameObject instance = Instantiate(iceTrailGO);
        instance.transform.SetParent(gameObject.transform, worldPositionStays: false);
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // Statues, cursed mirrors and mummies are frozen; a wall only stops the shard.
        if (col.transform.root.tag == "Statue" || col.transform.root.tag == "Cursed" || col.transform.root.tag == "Mummy")
        {
            var iceBlock = Instantiate(iceBlockGO, col.transform.root.position, Quaternion.Euler(Vector3.forward * Random.Range(0, 360)));

            // Play the freeze iceblock SFX if sound is enabled
            if (GameObject.Find("AudioManager").GetComponent<AudioSettingsScript>().SoundEnabled)
            {
                col.transform.root.gameObject.GetComponent<AudioSource>().PlayOneShot(freezeObjectSFX);
            }

            // The iceblock is stationary.
            // This way, we also don't need to remove the ice block, we just keep it there for the duration of the level.
            if (col.transform.root.tag == "Statue")
            {
                col.transform.root.GetComponent<MirrorScript>().Frozen = true;
            }
            if (col.transform.root.tag == "Cursed")
            {
                col.transform.root.GetComponent<CursedMirrorScript>().Frozen = true;
            }
            if (col.transform.root.tag == "Mummy")
            {
                col.transform.root.GetComponent<MummyMoveScript>().Freeze();
            }
            //Set hindered mirrors for timed mode's light (not Mummy's) to use when checking achievements.
            if (col.transform.root.tag != "Mummy" && col.transform.root.tag != "Wall")
            {
                GameObject.Find("GameManager").GetComponent<GameManagerScript>().SetFrozen();
            }
            // The shard is used up on its first valid hit.
            Destroy(gameObject);
        }
        else if(col.transform.root.tag == "Wall")
        {
            Destroy(gameObject); //This way we stop "continuing" the ice shard into walls and our entire level (because of inevitable wrapping)
        }
    }

}
