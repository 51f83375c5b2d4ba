using UnityEngine;

/// <summary>
/// Walks toward one random mirror statue and wraps it on contact; clicks take health.
/// </summary>
public class MummyMoveScript : MonoBehaviour
{
    //Different Variables for Enabling and editing the different Mummy stats
    float currentHealth;
    public float maxHealth;

    public float movementSpeed;
    public float rotationSpeed;

    public GameObject ragsGO;
    GameObject target;
    public GameObject wrappingGO;

    public bool frozen;

    //Different Damage Sounds
    public AudioClip[] damageSFX;

    // Start is called before the first frame update
    void Start()
    {
        frozen = false;

        //Sets the health to max
        currentHealth = maxHealth;

        //Sets the position of the target - only happens once.
        SetTarget();

        //Enables the Collider
        gameObject.GetComponent<PolygonCollider2D>().enabled = true;
    }

    //Randomises the target the Mummy attacks
    public void SetTarget()
    {
        GameObject[] mirrors = GameObject.FindGameObjectsWithTag("Mirror");

        // Throws when there are no mirrors, because Random.Range(0, 0) returns 0 and index 0 is
        // out of range.
        int randomMirror = Random.Range(0, mirrors.Length);

        // The root is targeted, so the statue and not the mirror child is walked to and rotated
        // toward.
        target = mirrors[randomMirror].transform.root.gameObject;

        Debug.Log("Mummy Target:" + target.name);
    }

    //Takes damage
    private void OnMouseDown()
    {
        if(Input.GetMouseButton(0))
        {
            Damage();
        }
    }

    //Responsible for Damage and the Destruction of the Mummy
    private void Damage()
    {
        // Health is only checked for exactly zero, so maxHealth must be a positive whole number or
        // the mummy never dies.
        currentHealth--;

        //Mini-Mummy gibs.
        GameObject rags = Instantiate(ragsGO, gameObject.transform.position, Quaternion.identity);
        rags.GetComponent<Renderer>().sortingLayerName = "Obstacles";

        //Destroys the Mummy
        if (currentHealth == 0)
        {
            // Destroy takes effect at the end of the frame, so the sound below still plays.
            Destroy(gameObject);

            GameObject.Find("SteamManager").GetComponent<StatsAndAchievements>().AddMummyDestroyed();
        }

        //Add Sound Effect
        if(GameObject.Find("AudioManager").GetComponent<AudioSettingsScript>().SoundEnabled)
        {
            //Play Damage sound
            if (!gameObject.GetComponent<AudioSource>().isPlaying)
            {
                // A new damage sound starts only when none is playing, so quick clicks do not
                // stack sounds.
                gameObject.GetComponent<AudioSource>().PlayOneShot(damageSFX[Random.Range(0, damageSFX.Length)]);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(frozen == false)
        {
            /* Uses a vector between the "target" (Mirror Wall Statue) and the position of the Mummy to
                * Constantly rotate and be facing the target.
                */

            //Gets the vector between them.
            Vector3 vectorToTarget = target.transform.position - transform.position;

            //Used the AtanD of the angle between them, same as pointing the enemy towards the path.
            float angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg + 90;
            Quaternion q = Quaternion.AngleAxis(angle, Vector3.forward);

            transform.rotation = Quaternion.RotateTowards(transform.rotation, q, Time.deltaTime * rotationSpeed);


            {
                //Allows for the movement speed to work correctly. 
                float step = movementSpeed * Time.deltaTime;

                //Allows the Mummy to constantly travel towards the target.
                transform.position = Vector3.MoveTowards(transform.position, target.transform.position, step);
            }
        }
    }

    /* Logic responsible for Wrapping Mummies in a Mirror Wall Statue on Contact. - Used Logic from the
    * 2D Versios of OnTriggerEnter, as the colliders were 2d Polygon style.
    */
    void OnCollisionEnter2D(Collision2D col)
    {

        // Both tags are looked up on the root, since the collider may sit on a child of the
        // statue.
        if(col.transform.root.tag == "Statue" || col.transform.root.tag =="Cursed")
        {
            //Instantiate the Cobwebs around the statue.
            GameObject cobwebs = Instantiate(wrappingGO, col.transform.root.position, Quaternion.Euler(Vector3.forward * Random.Range(0, 360)));

            if(col.transform.root.tag == "Statue")
            {
                // Freezing locks the statue against turning, and the mummy removes itself so it
                // wraps only once.
                col.transform.root.GetComponent<MirrorScript>().Frozen = true;
            }
            else
            {
                col.transform.root.GetComponent<CursedMirrorScript>().Frozen = true;
            }

            GameObject.Find("GameManager").GetComponent<GameManagerScript>().SetWrapped();

            //Destroy the Mummy.
            Destroy(gameObject);
        }
    }

    public void Freeze()
    {
        frozen = true;
    }
}
