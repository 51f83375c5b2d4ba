/*
 * Picks the level for the current mode from the LevelManager on the AudioManager object, lays it
 * out on a 12 by 7 grid of tiles and pieces, and sends player input each frame to the piece under
 * the finger or cursor. The mode string from ModeManager decides which level is loaded and which
 * UI is created in Start, and which end-of-level path FinishThisLevel takes. Only one piece is
 * turned at a time: lastInteracted holds it, and every switch of target first calls
 * StopInteraction on the old one. Flags set by other scripts are read in CheckHinderedMirrors to
 * report achievements.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Builds the grid for the picked level, routes single touch or held mouse input to interactable
/// objects and handles level end for each mode.
/// </summary>
public class GameManagerScript : MonoBehaviour
{
    #region Constants and Variables
    public float clickableRotationSpeed;

    public GameObject completedLevelUI;
    /// <summary>
    /// Worked out in Start, before the level is beaten, since it compares the unlocked stage count
    /// against this level's stage.
    /// </summary>
    private bool levelUnlocksNewStage;

    public GameObject endOfTimedUI;

    public AudioClip rotateStatueSFX;
	public AudioClip rotateEmitterSFX;

    public GameObject pauseScreen;

    /// <summary>
    /// Counts the Mirror pieces placed by LoadLevel; timed mode compares it with the reflection
    /// count for a bonus.
    /// </summary>
    private int mirrorCount;
    private GameObject start;
    /// <summary>
    /// Set in LoadLevel from the start piece's x to the last grid column's x plus half a tile, then
    /// passed to the start's Init.
    /// </summary>
    private float startDistance;
    private float extraTime;
    public GameObject timeManager;

    private AudioSource SoundManager;
    private AudioSource MusicManager;

    private Level currentLevel;
    private int[] tileRotations = { 90, 180, 270, 360 };

    /// <summary>
    /// The piece being turned; it is null when there is none, and StopInteraction clears it after
    /// telling the piece to stop.
    /// </summary>
    private IInteractable lastInteracted;

    /// <summary>
    /// Sign passed to Interact, starting at -1; on mobile each statue tap flips it, and on desktop
    /// a right click uses its opposite.
    /// </summary>
    private int direction;
    /// <summary>
    /// Only set when a direction control statue was placed, which LoadLevel does only on mobile;
    /// Update compares touched roots against it.
    /// </summary>
    private GameObject levelDirectionControlStatue;

    public GameObject playLevelUIGO;
    public GameObject playLevelUIGOMobile;
    private GameObject playLevelUI;

    public GameObject testLevelUIGO;
    public GameObject testLevelUIGOMobile;
    private GameObject testLevelUI;

    public GameObject timedModeUIGO;
    private GameObject timedModeUI;

    private bool frozen;
    /// <summary>
    /// These flags are set by other scripts during play and are only read in CheckHinderedMirrors.
    /// </summary>
    private bool wrapped;
    private bool mummyExists, mummyTriggered;

    public GameObject scarab;
    public GameObject mobilePauseButton; // Must be accessed by the main manager

    #endregion

    private void Awake()
    {
        if (Application.isMobilePlatform)
        {
            mobilePauseButton.SetActive(true);
        }
    }

    void Start()
    {
        SpawnScarabs();
        SoundManager = GameObject.Find("SoundManager").GetComponent<AudioSource>();
        MusicManager = GameObject.Find("MusicManager").GetComponent<AudioSource>();

        // Initialization
        startDistance = 0.0f;
        direction = -1;
        levelDirectionControlStatue = null;
        lastInteracted = null;

        frozen = wrapped = mummyExists = mummyTriggered = false;
        
        // Get and initialize level
        if (GameObject.Find("ModeManager").GetComponent<ModeSelectionScript>().GetMode() == "playLevel")
        {
            // LevelManager.ChangeLevel resolves the picked name and returns null with a logged
            // error when no level matches; LoadLevel then stops early.
            string levelname = GameObject.Find("ModeManager").GetComponent<LevelPickedScript>().GetPickedLevel();

            // (Pre: Data structures are already cleared in the GameScene > AudioManager > LevelManager script)
            currentLevel = GameObject.Find("AudioManager").GetComponent<LevelManager>().ChangeLevel(levelname);

            if (Application.isMobilePlatform)
            {
                playLevelUI = Instantiate(playLevelUIGOMobile);
            }
            else
            {
                playLevelUI = Instantiate(playLevelUIGO);
            }
        }
        else if (GameObject.Find("ModeManager").GetComponent<ModeSelectionScript>().GetMode() == "testLevel")
        {
            string levelname = GameObject.Find("ModeManager").GetComponent<LevelPickedScript>().GetPickedLevel();

            // (Pre: Data structures are already cleared in the GameScene > AudioManager > LevelManager script)
            currentLevel = GameObject.Find("AudioManager").GetComponent<LevelManager>().ChangeLevel(levelname);

            if (Application.isMobilePlatform)
            {
                testLevelUI = Instantiate(testLevelUIGOMobile);
            }
            else
            {
                testLevelUI = Instantiate(testLevelUIGO);
            }
        }
        else if (GameObject.Find("ModeManager").GetComponent<ModeSelectionScript>().GetMode() == "timed")
        {
            currentLevel = GameObject.Find("AudioManager").GetComponent<LevelManager>().PickRandomLevel();

            // The TimeManager survives scene reloads between timed levels, so a new one is created
            // only on the first level of a run and its clock carries on.
            if (!GameObject.Find("TimeManager"))
            {
                GameObject timeManagerCloneObject = Instantiate(timeManager);
                timeManagerCloneObject.name = "TimeManager";
            }
            timedModeUI = Instantiate(timedModeUIGO);
            
            currentLevel = GameObject.Find("AudioManager").GetComponent<LevelManager>().PickRandomLevel();
        }

        LoadLevel();

        // start stays null when the level has no piece with MirrorReflectionScript, so the Init
        // call is skipped.
        if (start)
            start.GetComponent<MirrorReflectionScript>().Init(startDistance);

        levelUnlocksNewStage = CheckIfLevelUnlocksNewStage();
    }

    private void LoadLevel()
    {
        if (currentLevel == null)
        {
            Debug.LogError("Cannot find current level");
            return;
        }

        // 12 columns by 7 rows; LevelFactory fills in the world position of each cell.
        Vector3[,] positions = new Vector3[12, 7];
        LevelFactory.GetGridPositions(ref positions);

        levelDirectionControlStatue = null;

        // Mirrors are numbered from 1 in the order the loop meets them, column by column, and each
        // child named Mirror is renamed Mirror1, Mirror2 and so on.
        int mirrorIndex = 1;
        LevelFactory.InitRandom();

        for (int x = 0; x < positions.GetLength(0); x++)
        {
            for (int y = 0; y < positions.GetLength(1); y++)
            {
                // Each cell takes at most one placed piece, the first in the list at those
                // coordinates; empty cells get a floor tile instead.
                PersistentObject persistentObject = currentLevel.persistentObjects.Find(p => p.x == x && p.y == y);

                if (persistentObject != null)
                {
                    // On mobile, also load a direction control statue
                    if (!Application.isMobilePlatform && persistentObject is DirectionControlStatue)
                        continue;

                    GameObject newPersistentObject = Instantiate(persistentObject.GetGameObject(), positions[x, y], persistentObject.rotation);
                    newPersistentObject.GetComponent<PositionScript>().SetPosition(x, y);

                    if (newPersistentObject.GetComponent<MirrorReflectionScript>())
                    {
                        start = newPersistentObject;
                        // Example: with the last column at x 5.5, the start at x 1.5 and a tile
                        // size of 1, the distance is 5.5 - 1.5 + 0.5 = 4.5.
                        startDistance = positions[11, 0].x - newPersistentObject.transform.position.x + LevelFactory.TileWorldSize/2.0f;
                    }

                    if (persistentObject is DirectionControlStatue)
                    {
                        levelDirectionControlStatue = newPersistentObject;
                    }

                    if (persistentObject is Mirror)
                    {
                        newPersistentObject.transform.Find("Mirror").name = "Mirror" + mirrorIndex;
                        mirrorCount++;
                        mirrorIndex++;
                    }
                }
                else
                {
                    // The integer Random.Range excludes its maximum, so any of the four rotations
                    // can be chosen.
                    int rotationChosen = Random.Range(0, tileRotations.Length);
                    Instantiate(LevelFactory.GetTile(), positions[x, y], Quaternion.Euler(new Vector3(0, 0, tileRotations[rotationChosen])));
                }
            }
        }

        // Store the cursed mirrors that ended up in this level
        GameObject.Find("AudioManager").GetComponent<LevelManager>().levelCursedMirrors = GameObject.FindGameObjectsWithTag("Cursed");
    }

    public string GetCurrentLevelName()
    {
        return currentLevel.name;
    }

    public bool CheckIfLastLevel()
    {
        return currentLevel.isLastLevelInStage;
    }

    /// <summary>
    /// Example: with 3 stages unlocked, beating the last level of zero-based stage 2 returns true
    /// since 3 == 2 + 1; once 5 stages are unlocked it never returns true.
    /// </summary>
    private bool CheckIfLevelUnlocksNewStage()
    {
        bool unlocksNewStage = false;

        int stagesUnlocked = GameObject.Find("AudioManager").GetComponent<LevelManager>().CheckStagesUnlocked();
        int stageNumber = GameObject.Find("AudioManager").GetComponent<LevelManager>().GetStageAsNumber(currentLevel.stageName);
       
        if (stagesUnlocked != 5)
        {            
            // unlocksNewStage will be true if the number of stagesUnlocked is 1 more than the zero-based stage number of the current level,
            // giving the player the right to access the previous stage in the menu, but not the level they just beat (allowing them to access the first level of the next stage)
            if (stagesUnlocked == stageNumber + 1 && currentLevel.isLastLevelInStage)
            {
                unlocksNewStage = true;
            }
        }

        return unlocksNewStage;
    }

    public bool CompletionUnlocksNewStage()
    {
        return levelUnlocksNewStage;
    }

    public int GetCurrentStage()
    {
        return GameObject.Find("AudioManager").GetComponent<LevelManager>().GetStageAsNumber(currentLevel.stageName);
    }

    public bool IsCurrentLevelBuiltIn()
    {
        return currentLevel.isBuiltInLevel;
    }
    /// <summary>
    /// Exactly one touch is handled as touch input; with none or several, held mouse buttons are
    /// checked, and with neither the current piece is stopped.
    /// </summary>
    void Update()
    {
        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);
            Vector3 touchPosition = Camera.main.ScreenToWorldPoint(touch.position);
            RaycastHit2D hit = Physics2D.Raycast(touchPosition, Vector2.zero);

            // Nothing interacted with
            if (hit.collider == null)
            {
                // Touching empty space releases whatever piece was being turned.
                StopInteraction();
            }
            // The level's direction control statue interacted with
            else if (hit.transform.root.gameObject == levelDirectionControlStatue)
            {
                StopInteraction();

                if (touch.phase == TouchPhase.Began)
                {
                    StopInteraction(); // "Cancels touch" - i.e. you cannot hold the touch, but must release and touch again (also stops rotation, which felt like a bug)
                    // A tap during a swing is dropped, so the direction flips only when a swing
                    // actually starts.
                    if (!levelDirectionControlStatue.GetComponent<DirectionControlStatueScript>().CurrentlyRotating)
                    {
                        StopInteraction();
                        IInteractable iInteractable = levelDirectionControlStatue.gameObject.GetComponent<IInteractable>();
                        iInteractable.Interact(direction);
                        // Flips -1 to 1 or back, so pieces turned afterwards go the other way.
                        direction *= -1;
                    }
                }
            }
            // Another root was interacted with
            else
            {
                // Interact continously if the game object has IInteractable and the touchphase is right
                if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
                {
                    IInteractable iInteractable = hit.transform.root.gameObject.GetComponent<IInteractable>();
                    // A change of target, including to a root without IInteractable, stops the old
                    // piece first so its speed and sound reset.
                    if (lastInteracted != iInteractable)
                    {
                        StopInteraction();
                        lastInteracted = iInteractable;
                    }
                }
                // Stop interacting with the last interacted with otherwise
                else
                {
                    StopInteraction();
                }
                // Called each frame the touch is held; pieces either step once per call or ignore
                // repeats while already turning.
                if (lastInteracted != null)
                {
                    lastInteracted.Interact(direction);
                }
            }
        }
        // On desktop a held left mouse button turns what is under the cursor as a held touch does,
        // and a held right button turns it the other way.
        else if (Input.GetMouseButton(0) || Input.GetMouseButton(1))
        {
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            // Null when the ray hits nothing or the hit root has no IInteractable, which stops the
            // previous piece through the check below.
            IInteractable iInteractable = hit.collider == null ? null : hit.transform.root.gameObject.GetComponent<IInteractable>();
            if (lastInteracted != iInteractable)
            {
                StopInteraction();
                lastInteracted = iInteractable;
            }
            if (lastInteracted != null)
            {
                // The left button passes direction and the right passes its opposite; if both are
                // held, the left wins.
                lastInteracted.Interact(Input.GetMouseButton(0) ? direction : -direction);
            }
        }
        else
        {
            StopInteraction();
        }
    }

    /// <summary>
    /// Does nothing when no piece is held, so Update can call it on every idle frame.
    /// </summary>
    private void StopInteraction()
    {
        if (lastInteracted != null)
        {
            lastInteracted.StopInteraction();
            lastInteracted = null;
        }
    }

    /// <summary>
    /// Other modes, such as testLevel, match neither branch and do nothing here.
    /// </summary>
    public void FinishThisLevel()
    {
        string mode = GameObject.Find("ModeManager").GetComponent<ModeSelectionScript>().GetMode();

        if (mode == "playLevel")
        {
            GameObject.Find("SteamManager").GetComponent<StatsAndAchievements>().IncreaseLevelCompleted();
            completedLevelUI.SetActive(true);

            if (currentLevel.isLastLevelInStage)
                GameObject.Find("SteamManager").GetComponent<StatsAndAchievements>().CheckStageCompleted(currentLevel.stageName);
        }
        else if (mode == "timed")
        {
            // Example: 3 reflections of 4 mirrors give 3 * 2 + 10 = 16 seconds; all 4 give 4 * 2 +
            // 5 + 10 = 23.
            extraTime = GameObject.FindGameObjectWithTag("Begin").GetComponent<MirrorReflectionScript>().GetReflectionCount() * 2;
            if (GameObject.FindGameObjectWithTag("Begin").GetComponent<MirrorReflectionScript>().GetReflectionCount() == mirrorCount)
            {
                extraTime += 5;
            }
            extraTime += 10;

            GameObject.Find("TimeManager").GetComponent<TimeManagerScript>().AddExtraTime(extraTime);

            // TimeManager and ModeManager are kept across the reload of GameScene, so the next
            // Start finds both and continues the run with a new random level.
            DontDestroyOnLoad(GameObject.Find("TimeManager"));
            DontDestroyOnLoad(GameObject.Find("ModeManager"));

            GameObject.Find("SteamManager").GetComponent<StatsAndAchievements>().SetTimedModeLevels(GameObject.Find("TimeManager").GetComponent<TimeManagerScript>().GetTombCount());

            SceneManager.LoadScene("GameScene");
        }
    }
    /// <summary>
    /// Destroying the TimeManager lets the next timed run create a fresh one in Start.
    /// </summary>
    public void EndTimedGame()
    {
        Destroy(GameObject.Find("TimeManager"));
        Destroy(timedModeUI);
        endOfTimedUI.SetActive(true);
    }

    public int GetMirrorCount()
    {
        return mirrorCount;
    }
    /// <summary>
    /// Does not replace a clip already playing, so calls on every held frame keep one looping
    /// sound; a playing emitter clip also keeps this one from starting.
    /// </summary>
    public void PlayGrindingSound()
    {
        if (!SoundManager.isPlaying)
        {
            SoundManager.clip = rotateStatueSFX;
            SoundManager.loop = true;
            SoundManager.Play();
        }
    }
	public void PlayEmitterGrindingSound()
    {
        if (!SoundManager.isPlaying)
        {
            SoundManager.clip = rotateEmitterSFX;
            SoundManager.loop = true;
            SoundManager.Play();
        }
    }

    /// <summary>
    /// Toggles based on the pause screen's state; a time scale of zero also halts coroutines
    /// waiting on WaitForSeconds, such as the piece turns.
    /// </summary>
    public void PauseGame()
    {
        if(pauseScreen.activeInHierarchy)
        {
            pauseScreen.SetActive(false);
            Time.timeScale = 1f;
        }
        else
        {
            pauseScreen.SetActive(true);
            Time.timeScale = 0f;
        }
    }

    public void SetFrozen()
    {
        frozen = true;
    }
    public void SetWrapped()
    {
        wrapped = true;
    }

    public void SetMummyExists()
    {
        mummyExists = true;
    }
    public void SetMummyTriggered()
    {
        mummyTriggered = true;
    }

    /// <summary>
    /// The mummy achievement needs a mummy in the level that was never triggered.
    /// </summary>
    public void CheckHinderedMirrors()
    {
        if (wrapped)
        {
            GameObject.Find("SteamManager").GetComponent<StatsAndAchievements>().WrappedStatue();
        }
        if (frozen)
        {
            GameObject.Find("SteamManager").GetComponent<StatsAndAchievements>().FrozenStatue();
        }
        if (mummyExists && !mummyTriggered)
        {
            GameObject.Find("SteamManager").GetComponent<StatsAndAchievements>().SpeedMummy();
        }
    }

    /// <summary>
    /// Only playLevel and timed modes have a replay button to show; other modes do nothing.
    /// </summary>
    public void ShowReplayButton()
    {
        if (GameObject.Find("ModeManager").GetComponent<ModeSelectionScript>().GetMode() == "playLevel")
        {
            print("Displayed the Replay Button.");
            playLevelUI.GetComponent<LevelModeUIScript>().ShowReplayButton();
        }
        if (GameObject.Find("ModeManager").GetComponent<ModeSelectionScript>().GetMode() == "timed")
        {
            print("Displayed the Replay Button.");
            timedModeUI.GetComponent<TimedModeUIScript>().ShowReplayButton();
        }
    }

    public void StopSoundEffect()
    {
        SoundManager.Stop();
    }

    public void SpawnScarabs()
    {
        // The integer overload excludes 6, so zero to five scarabs are spawned.
        int scarabSpawn = Random.Range(0, 6);

        for (int i = 0; i < scarabSpawn; i++)
        {
            Instantiate(scarab);
        }
    }

}
