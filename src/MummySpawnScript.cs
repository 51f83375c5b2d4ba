using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Waits a random delay, turns the mummy upright, walks it down one unit, then hands control over
/// to MummyMoveScript.
/// </summary>
public class MummySpawnScript : MonoBehaviour
{
    //Spawn Delay
    public float minimumSpawnDelay;
    public float maximumSpawnDelay;

    private float spawnDelay;

    //Mummy Rotation & Movement
    public float mummyRotateSpeed;
    public float mummyMovementSpeed;

    //Rotation of the Mummy
    private bool rotatingMummy;

    //Audio
    public AudioClip mummyGroanSFX;

    // Start is called before the first frame update
    void Start()
    {
        // In the level creator (creating or editing a level) the spawner stays idle, and the game
        // manager is not told a mummy exists.
        if(SceneManager.GetActiveScene().name != "LevelCreator")
        {
            rotatingMummy = false;

            //Generate a random time between spawns - Only Happens at the start.
            spawnDelay = Random.Range(minimumSpawnDelay, maximumSpawnDelay);

            //Tells Game Manager
            GameObject.Find("GameManager").GetComponent<GameManagerScript>().SetMummyExists();
        }
    }

    // Update is called once per frame
    void Update()
    { 
        if (SceneManager.GetActiveScene().name != "LevelCreator")
        {
            /******************************* Spawn Delay *********************************/

            //Spawn Delay that needs to be sustained to keep running
            if (spawnDelay > 0)
            {
                spawnDelay -= Time.deltaTime;

                //End spawn delay.
                if (spawnDelay < 0)
                {
                    spawnDelay = 0;

                    //Play noise
                    if (GameObject.Find("AudioManager").GetComponent<AudioSettingsScript>().SoundEnabled == true)
                    {
                        //Add Sound Effect
                        gameObject.GetComponent<AudioSource>().PlayOneShot(mummyGroanSFX);
                    }

                    //Trigger Mummy Contolled Rotation
                    rotatingMummy = true;
                }
            }
            /******************  Spawn Delay, Rotation and Position Trigger **********************/

            /******************************* Mummy Rotation *********************************/
            //Rotates the Mummy
            if (rotatingMummy == true)
            {
                // This compares the quaternion's x part and not an Euler angle; turning stops once
                // it reaches 0 (identity).
                if (transform.rotation.x > 0)
                {
                    // mummyRotateSpeed is in degrees per frame and is not scaled by deltaTime.
                    transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(0, 0, 0), mummyRotateSpeed);
                }
            }
            /******************************* Mummy Rotation *********************************/

            /********************************* Mummy Controlled Start Position ********************************/
            if (transform.rotation.x == 0)
            {
                //Moves towards a point one unit below the current position
                float step = mummyMovementSpeed * Time.deltaTime;

                transform.position = Vector2.MoveTowards(transform.position, new Vector2(transform.position.x, transform.position.y - 1), step);

                //Check if the Mummy has reached it loaction, then transition to the next stage.
                if (transform.localPosition.y < -1)
                {
                    //Enable the first steps torwards the task.
                    gameObject.GetComponent<MummyMoveScript>().enabled = true;
                    // Disabling this script ends the spawn stage for good; Start is not run again.
                    gameObject.GetComponent<MummySpawnScript>().enabled = false;

                    GameObject.Find("GameManager").GetComponent<GameManagerScript>().SetMummyTriggered();

                }
            }
        /********************  Rotation of the Mummy and Start Position Controller ****************************/
        }
    }
}
