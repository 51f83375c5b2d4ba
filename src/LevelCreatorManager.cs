/*
 * Runs a grid-based level editor: it loads the tile prefabs from Resources, lays a 12 by 7 grid of
 * selector objects, and on a left click either places the chosen prefab on an empty cell or, in
 * blank-tile mode, removes a placed object. Every placement or removal is mirrored into a Level
 * data model through AddObject and RemoveObject at the cell's grid coordinates. While a cell is
 * occupied its selector is deactivated, and it is reactivated on removal. Start point, end point
 * and the direction control statue are held to one each by removing the previous instance.
 * SaveLevel passes the Level to LevelFactory, and LoadLevel swaps in a stored Level from
 * LevelManager and rebuilds the scene objects from it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelCreatorManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in the inspector. It serves as the prefab for every grid cell and, when held in
    /// selected, as the marker for removal mode.
    /// </summary>
    public GameObject selector;

    /// <summary>
    /// Tile prefabs filled in by Start and compared by reference against selected in PlaceTile.
    /// </summary>
    private GameObject startPoint;
    private GameObject endPoint;
    private GameObject mirror;
    private GameObject basicMirror;
    private GameObject pillar;
    /// <summary>
    /// The prefab the next click places. It starts as the rotating mirror, is changed by the
    /// Clicked handlers, and equals selector in removal mode.
    /// </summary>
    private GameObject selected;
    private GameObject cursedMirror;
    private GameObject iceTrap;
    private GameObject sarcophagus;
    private GameObject directionControlStatue;
    
    /// <summary>
    /// Scene instances placed or loaded in this session, destroyed by ClearLevel.
    /// </summary>
    private List<GameObject> levelGameObjects;

    /// <summary>
    /// These hold the single live instance of each one-per-level object, so the next placement of
    /// that kind can remove it first.
    /// </summary>
    private GameObject currentStartPoint;
    private GameObject currentEndPoint;
    private GameObject currentDirectionControlStatue;

    private Level level;

    /// <summary>
    /// Indexed [x, y] with x in 0..11 and y in 0..6, the same coordinates stored in PositionScript
    /// and in the Level objects.
    /// </summary>
    private GameObject[,] selectors = new GameObject[12,7];

    // Use this for initialization
    void Start()
    {
        startPoint = (GameObject) Resources.Load("LaserStart");
        endPoint = (GameObject) Resources.Load("LaserEnd");
        pillar = (GameObject) Resources.Load("Pillar");
        basicMirror = (GameObject) Resources.Load("BasicMirror");
        mirror = (GameObject)Resources.Load("Mirror");
        cursedMirror = (GameObject) Resources.Load("CursedMirror");
        iceTrap = (GameObject) Resources.Load("IceTrap");
        sarcophagus = (GameObject) Resources.Load("Sarcophagus");
        directionControlStatue = (GameObject)Resources.Load("HorusStatue");
        selected = mirror;
        // The selector grid must exist before any click, load or placement indexes into selectors.
        PlaceSelectors();
        levelGameObjects = new List<GameObject>();
        level = new Level();
        currentStartPoint = null;
        currentEndPoint = null;
        currentDirectionControlStatue = null;
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetMouseButtonDown(0))
        {
            // Clicks are ignored while the side panel is open or the name window exists, so
            // pressing UI buttons does not also place tiles.
            LevelCreatorUIScript levelCreatorUi = GameObject.Find("LevelCreatorUI").GetComponent<LevelCreatorUIScript>();

            if (!levelCreatorUi.UiOpen && GameObject.Find("NameWindow") == null)
            {
                Vector2 worldPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                // A raycast with zero direction returns whatever collider lies under the clicked
                // point.
                RaycastHit2D hit2D = Physics2D.Raycast(worldPoint, Vector2.zero);

                // In blank-tile mode the selected prefab is the selector itself, so an empty cell
                // takes nothing.
                if (hit2D.collider && hit2D.collider.tag == "Selector" && selected != selector)
                {
                    Vector2 screenWorldPoint = hit2D.collider.gameObject.transform.position;
                    int x = 0;
                    int y = 0;
                    // The cell coordinates were stamped on this selector by PlaceSelectors.
                    hit2D.collider.gameObject.GetComponent<PositionScript>().GetPosition(out x, out y);
                    PlaceTile(screenWorldPoint, x, y);
                }

                // An occupied cell's selector is inactive, so in removal mode the hit collider
                // belongs to a placed object.
                if (hit2D.collider && selected == selector && hit2D.collider.tag != "Selector")
                {
                    // The collider may sit on a child of the placed prefab, so its parent is
                    // taken. This covers one level of nesting.
                    GameObject removeTile = hit2D.transform.parent ? hit2D.transform.parent.gameObject : hit2D.transform.gameObject;
                    RemoveTile(removeTile);
                }
            }
        }
    }

    /// <summary>
    /// Objects without a PositionScript are not grid tiles and are ignored.
    /// </summary>
    private void RemoveTile(GameObject toRemove)
    {
        if (toRemove == null)
        {
            return;
        }

        if (toRemove.GetComponent<PositionScript>())
        {
            int x = 0;
            int y = 0;
            // The coordinates are read before Destroy, and they free both the model entry and the
            // cell's selector.
            toRemove.GetComponent<PositionScript>().GetPosition(out x, out y);
            Destroy(toRemove);
            level.RemoveObject(x, y);
            selectors[x, y].SetActive(true);
        }
    }

    /// <summary>
    /// The object is instantiated at the selector's world position with identity rotation, and that
    /// rotation is what the model object records.
    /// </summary>
    private void PlaceTile(Vector2 position, int x, int y)
    {
        GameObject newObj = Instantiate(selected, position, Quaternion.identity);
        newObj.GetComponent<PositionScript>().SetPosition(x,y);
        if (selected == mirror)
        {
            Mirror mirror = new Mirror(x, y, newObj.transform.rotation);
            level.AddObject(mirror);
            levelGameObjects.Add(newObj);
            selectors[x,y].SetActive(false);
        } else if (selected == basicMirror)
        {
            BasicMirror mirror = new BasicMirror(x,y, newObj.transform.rotation);
            level.AddObject(mirror);
            levelGameObjects.Add(newObj);
            selectors[x, y].SetActive(false);
        } else if (selected == cursedMirror)
        {
            CursedMirror mirror = new CursedMirror(x,y, newObj.transform.rotation);
            level.AddObject(mirror);
            levelGameObjects.Add(newObj);
            selectors[x, y].SetActive(false);
        } else if (selected == iceTrap)
        {
            IceTrap trap = new IceTrap(x, y, newObj.transform.rotation);
            level.AddObject(trap);
            levelGameObjects.Add(newObj);
            selectors[x, y].SetActive(false);
        } else if (selected == pillar)
        {
            Pillar p = new Pillar(x, y, newObj.transform.rotation);
            level.AddObject(p);
            levelGameObjects.Add(newObj);
            selectors[x, y].SetActive(false);
        } else if (selected == startPoint)
        {
            // Placing a second start point frees the first one's cell. For example, with a start
            // at (2,3), placing one at (5,1) removes the (2,3) object, clears (2,3) in the level
            // and reactivates its selector.
            if (currentStartPoint != null)
            {
                RemoveTile(currentStartPoint);
                currentStartPoint = null;
            }

            StartPoint start = new StartPoint(x, y, newObj.transform.rotation);
            level.AddObject(start);
            levelGameObjects.Add(newObj);
            selectors[x, y].SetActive(false);
            currentStartPoint = newObj;
        } else if (selected == endPoint)
        {
            if (currentEndPoint != null)
            {
                RemoveTile(currentEndPoint);
                currentEndPoint = null;
            }
            EndPoint end = new EndPoint(x, y, newObj.transform.rotation);
            level.AddObject(end);
            levelGameObjects.Add(newObj);
            selectors[x, y].SetActive(false);
            currentEndPoint = newObj;
        } else if (selected == sarcophagus)
        {
            Sarcophagus sar = new Sarcophagus(x, y, newObj.transform.rotation);
            level.AddObject(sar);
            levelGameObjects.Add(newObj);
            selectors[x,y].SetActive(false);
        } else if (selected == directionControlStatue)
        {
            if (currentDirectionControlStatue != null)
            {
                RemoveTile(currentDirectionControlStatue);
                currentDirectionControlStatue = null;
            }

            DirectionControlStatue statue = new DirectionControlStatue(x, y, newObj.transform.rotation);
            level.AddObject(statue);
            levelGameObjects.Add(newObj);
            selectors[x, y].SetActive(false);
            currentDirectionControlStatue = newObj;
        }
    }

    /// <summary>
    /// LevelFactory fills the 12 by 7 array of world positions, and a selector tagged with its
    /// indices is created for each entry.
    /// </summary>
    public void PlaceSelectors()
    {
        Vector3[,] gridPositions = new Vector3[12, 7];

        LevelFactory.GetGridPositions(ref gridPositions);

        for (int i = 0; i < gridPositions.GetLength(0); i++)
        {
            for (int j = 0; j < gridPositions.GetLength(1); j++)
            {
                GameObject newSelector = Instantiate(selector, gridPositions[i,j], Quaternion.identity);
                newSelector.GetComponent<PositionScript>().SetPosition(i,j);
                selectors[i, j] = newSelector;
            }
        }
    }

    /// <summary>
    /// Reactivates every cell, so all cells become clickable again.
    /// </summary>
    private void ActivateSelectors()
    {
        for (int i = 0; i < selectors.GetLength(0); i++)
        {
            for (int j = 0; j < selectors.GetLength(1); j++)
            {
                selectors[i, j].SetActive(true);
            }
        }
    }

    public void SaveLevel()
    {
        // The caption is upper-cased. Outside the editor GetStageName returns an empty string.
        level.stageName = GameObject.Find("LevelCreatorUI").GetComponent<LevelCreatorUIScript>().GetStageName().ToUpper();
        Stage stage = GameObject.Find("AudioManager").GetComponent<LevelManager>().GetStage(level.stageName);
        //set if this is built in or user level
        level.isBuiltInLevel = Application.isEditor && level.stageName != "CUSTOM LEVEL";
        LevelFactory.SaveLevel(ref level, stage);
    }

    public void ClearLevel()
    {
        // Selectors are reactivated first, so every cell is empty and clickable once the tile
        // objects are gone.
        ActivateSelectors();
        for (int i = 0; i < levelGameObjects.Count; i++)
        {
            Destroy(levelGameObjects[i]);
        }
        levelGameObjects.Clear();
        level.Clear();
        currentStartPoint = null;
        currentEndPoint = null;
    }

    public void LoadLevel(string levelName)
    {
        try
        {
            ClearLevel();
            level.Clear();
            // The cleared level object is replaced by the stored one; on a null result it is kept
            // and the grid stays empty.
            Level storedLevel = GameObject.Find("AudioManager").GetComponent<LevelManager>().GetLevel(levelName);
            if (storedLevel == null)
            {
                print("cannot find level in level creator");
                return;
            }
            level = storedLevel;
            for (int i = 0; i < level.persistentObjects.Count; i++)
            {
                int x = level.persistentObjects[i].x;
                int y = level.persistentObjects[i].y;
    
                // Each stored object is placed at its cell's selector position with its stored
                // rotation, and that cell's selector is hidden.
                Vector2 pos = selectors[x, y].transform.position;
                selectors[x, y].SetActive(false);
                GameObject newPObj = Instantiate(level.persistentObjects[i].GetGameObject(), pos, level.persistentObjects[i].rotation);
                newPObj.GetComponent<PositionScript>().SetPosition(x, y);

                // The loaded singletons are tracked so that placing a new one of the same kind
                // replaces them.
                if (level.persistentObjects[i] is StartPoint)
                {
                    currentStartPoint = newPObj;
                } else if (level.persistentObjects[i] is EndPoint)
                {
                    currentEndPoint = newPObj;
                }else if (level.persistentObjects[i] is DirectionControlStatue)
                {
                    currentDirectionControlStatue = newPObj;
                }
                levelGameObjects.Add(newPObj);
            }
        } catch (UnityException e)
        {
            Debug.LogError(e.Message);
        }
    }

    public void SetNewLevelName(string name)
    {
        // The name is also recorded on the persistent ModeManager, and the grid is then cleared
        // for the new level.
        level.SetName(name);
        GameObject.Find("ModeManager").GetComponent<LevelPickedScript>().SetPickedLevel(name);
        ClearLevel();
    }

    /// <summary>
    /// The UI button handlers below each choose the prefab for the next click. ClickedSetBlankTile
    /// switches to removal mode.
    /// </summary>
    public void ClickedSetEndPoint()
    {
        selected = endPoint;
    }

    public void ClickedSetStartPoint()
    {
        selected = startPoint;
    }

    public void ClickedSetRotatingMirror()
    {
        selected = mirror;
    }

    public void ClickedSetBasicMirror()
    {
        selected = basicMirror;
    }

    public void ClickedSetCursedMirror()
    {
        selected = cursedMirror;
    }

    public void ClickedSetIceTrap()
    {
        selected = iceTrap;
    }

    public void ClickedSetPillar()
    {
        selected = pillar;
    }

    public void ClickedSetSarcophagus()
    {
        selected = sarcophagus;
    }

    public void ClickedSetBlankTile()
    {
        selected = selector;
    }

    public void ClickedSetToggleStatue()
    {
        selected = directionControlStatue;
    }
}
