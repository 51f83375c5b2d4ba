using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A first-level click hint on desktop. It shows image1, then image2 after a left-click on a
/// statue, and removes itself after a later right-click.
/// </summary>
public class ClickTutorialScript : MonoBehaviour
{
    public Sprite image1;
    public Sprite image2;
    int count;

    void Start()
    {
        GameManagerScript gmScript = GameObject.Find("GameManager").GetComponent<GameManagerScript>();
        ModeSelectionScript ModeScript = GameObject.Find("ModeManager").GetComponent<ModeSelectionScript>();

        // On mobile there is no mouse, so the hint is removed at once.
        if (Application.isMobilePlatform)
        {
            Destroy(gameObject);    // Destroy the hint object since it is not needed
        }
        else
        {
            // Determine if the player is on their first level and if they are playing a level.
            if (gmScript.IsCurrentLevelBuiltIn() && gmScript.GetMirrorCount() == 1 && ModeScript.GetMode() == "playLevel")
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = image1;
                count = 1;    // start the count at 1 to start the hint
            }
            else
            {
                Destroy(gameObject);    // Destroy the hint object since it is not needed
            }
        }
    }


    void Update()
    {
        Vector3 mousepos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // A zero-length ray returns whatever collider lies under the cursor point.
        RaycastHit2D hit = Physics2D.Raycast(mousepos, Vector2.zero);

        
        // The tag is read from the root object, so a click on any child of a statue counts.
        if (Input.GetMouseButtonDown(0) && hit.collider != null && hit.collider.transform.root.tag == "Statue" && count == 1)
        {
            // Click hint sprite object will be watining for player to left-click a mirror
            gameObject.GetComponent<SpriteRenderer>().sprite = image2;
        }


        if (Input.GetMouseButtonDown(1) && hit.collider != null && hit.collider.transform.root.tag == "Statue" && count >= 2)
        {
            // Destroy the sprite object once the player has right-clicked a mirror does nothing
            // if the player has not clicked a mirror. This prevents an unwanted destroy. 
            Destroy(gameObject);
        }


        // Count reaches 2 only on a left release over a statue. So a right-click is ignored until
        // a left-click has been completed.
        if (Input.GetMouseButtonUp(0) && hit.collider != null && hit.collider.transform.root.tag == "Statue")
        {
            // final count check.
            // This needs to be at the bottom otherwise it will always get fired as the player clicks on the mirror.
            count += 1;
        }
    }
}
