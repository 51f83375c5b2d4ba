using System.Collections.Generic;
using UnityEngine;
using Vectrosity;

/// <summary>
/// Rebuilds the beam path every frame by raycasting from the emitter and reflecting off objects
/// tagged Mirror, then redraws it as one Vectrosity line.
/// </summary>
public class MirrorReflectionScript : MonoBehaviour
{
    private Transform goTransform;
    private Transform emitter;
    private VectorLine line;
    private List<Vector3> points;
    private float distance;
    private List<VectorLine> reflections = new List<VectorLine>();
    private string lastMirrorHit;
    private GameObject lastMirrorGo;
    private Ray2D ray;
    private int nReflections;
    private GameObject[] mirrors;
    private int nHits;

    //Colour and Line Settings
    public Material lineMaterial;
    public Texture lineTexture;
    public int lineWidth;
    private Color32 lineColour;
    private bool hittingEnd;

	// Use this for initialization
	public void Awake ()
    {
        // references
        goTransform = GetComponent<Transform>();
        emitter = transform.Find("Emitter");
        lastMirrorHit = string.Empty;
        lastMirrorGo = null;
        
        //Hits
        nHits = 0;

        // list of points
        points = new List<Vector3>();

        //Colour - loaded into the component on Awake
        lineColour = GameObject.Find("AudioManager").GetComponent<AudioSettingsScript>().GetLightColour();
    }

    // We start from here
	public void Init(float distance)
    {
        // The mirror list is taken once here, so mirrors added later are neither counted nor
        // reset.
        mirrors = GameObject.FindGameObjectsWithTag("Mirror");

        // each mirror is a direction - to make sure we have a get out of jail in a mega fubar case
        // we have this upper limit to set the ray refractions, a reflection for each mirror always seems to provide the max reflection
        nReflections = (mirrors.Length + 1) * 2;

        enabled = true;
        this.distance = distance;

        //Set the Laser Emmiter to a start position.
        transform.rotation = Quaternion.Euler(Vector3.forward * Random.Range(0, 360));

        //Set layer to Ignore Raycast
        gameObject.layer = 2;
	}

    //Resets the Layer on all Mirrors
    private void ResetMirrors()
    {
        for (int i = 0; i < mirrors.Length; i++)
        {
            //Set layer to Default
            mirrors[i].layer = 0;
        }
    }
    
    //Check if the level / puzzle is finished
    public void Update()
    {
        // The door is tinted full white only while the beam solves the puzzle, and grey otherwise.
        if(CanFinishLevel())
        {
            GameObject.Find("StoneDoor").GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255);
        }
        else
        {
            GameObject.Find("StoneDoor").GetComponent<SpriteRenderer>().color = new Color32(200, 200, 200, 255);
        }

        /**************************Start Laser Propagation Logic*********************/
        if (mirrors.Length == 0)
        {
            // Init must run before Update, because mirrors is only assigned there.
            return;
        }

        // we clear and recreate the points list each frame - not great for performance but we dont make a game with a thousand units on screen
        points.Clear();
        reflections.Clear();

        lastMirrorHit = string.Empty;
        lastMirrorGo = null;
        hittingEnd = false;

        // reset reflection counter
        nHits = 0;

        // setup for our first ray
        ray = new Ray2D(emitter.position, emitter.right);

        // Create initial line
        VectorLine vrl = VectorLine.SetRay(Color.yellow, .02f, emitter.position, emitter.right * distance);
        reflections.Add(vrl);
        Vector3 direction = emitter.right;

        // add position as first point of array
        points.Add(emitter.position);
        RaycastHit2D reflection;

        string hitName = string.Empty;

        // the Ignore Raycast layer and layers 12 and 15 are left out of the cast
        int layerMask = ~(36868);

        // Mirrors hidden by the previous frame's cast are restored before the first ray.
        ResetMirrors();

        // loop while we still have reflections possible
        while (true)
        {
            // cast the ray
            reflection = Physics2D.Raycast(ray.origin, ray.direction, float.PositiveInfinity, layerMask);
            if (reflection)
            {
                // check if ray collision is with a reflection mirror
                if (reflection.collider.gameObject.tag == "Mirror")
                {
                    hitName = reflection.collider.gameObject.name;

                    // if this is the same mirror we hit last, hide it from the cast and cast again
                    if (lastMirrorHit == hitName)
                    {
                        reflection.collider.gameObject.layer = 2;
                        continue;
                    }

                    // Any mirror hidden for the same-mirror recast is made hittable again for
                    // later bounces.
                    ResetMirrors();

                    // Each point after the first is doubled so the point list goes on as pairs of
                    // segment ends.
                    if (nHits != 0)
                    {
                       //Helps rectify Laser Rendering
                       Vector3 last = points[points.Count - 1];
                       points.Add(last);
                    }

                    // draw mirror normal for debugging purpose
                    Debug.DrawRay(reflection.point, reflection.normal * 3, Color.blue);

                    // add last point to position array
                    points.Add(reflection.point);

                    // setup next ray info 
                    lastMirrorHit = hitName;
                    lastMirrorGo = reflection.collider.gameObject;
                    direction = Vector3.Reflect(ray.direction, reflection.normal);
                    ray = new Ray2D(reflection.point, direction);

                    // create reflection line and same to reflection array
                    VectorLine old = reflections[reflections.Count - 1];
                    // Only the newest straight ray is kept, so just one debug ray exists at a
                    // time.
                    VectorLine.Destroy(ref old);

                    vrl = VectorLine.SetRay(Color.yellow, .02f, reflection.point, direction * distance);
                    reflections.Add(vrl);

                    // total count of reflections so far
                    ++nHits;
                }
                else
                {
                    // reflection hit something other than a mirror so we mark last reflection line as finished
                    VectorLine old = reflections[reflections.Count - 1];
                    VectorLine.Destroy(ref old);

                    // The end point is paired the same way, unless only the emitter point is
                    // present.
                    if (points.Count != 0 && points.Count != 1)
                    {
                        //Helps rectify Laser Rendering
                        Vector3 last = points[points.Count-1];
                        points.Add(last);
                    }

                    // finish positional array with the last position, that we never reflected
                    points.Add(reflection.point);

                    // Set when the beam stops on something; it stays false when nothing is hit or the
                    // bounce cap ends the loop.
                    hittingEnd = reflection.collider.gameObject.tag == "End";


                    //Position Check
                    if (reflection.collider.gameObject.tag == "IceTrap")
                    {
                        // Passes the last mirror hit this frame, or null when the beam came straight
                        // from the emitter; the trap does nothing with null.
                        reflection.transform.gameObject.GetComponent<IceTrapScript>().RotateToFace(lastMirrorGo);
                    }


                    break;
                }
            }
            else
            {
                // to get out of a havoc situation where we shoot a beam in the distance and wall transparency or disabled edge collider
                // would send us into an infinite loop holding up the app
                break;
            }

            // nHits is only checked after a mirror bounce, so the same-mirror continue does not
            // count toward the cap.
            if (nHits > nReflections)
              break;
        }

        // kill old
        if (line != null)
        {
            // The line from the last frame is destroyed before a new one is made, so only one beam
            // is drawn.
            VectorLine.Destroy(ref line);
        }
            
        // create line with array of points
        line = new VectorLine("Line", points, lineTexture, lineWidth);
        line.material = lineMaterial;
        line.color = lineColour;
        line.Draw();
        /**************************End Laser Propagation Logic*********************/
    }

    public int GetReflectionCount()
    {
        return nHits;
    }

    public bool CanFinishLevel()
    {
        // A straight beam from the emitter to the end never finishes the level; at least one
        // mirror bounce is needed.
        return (GetReflectionCount() > 0 && hittingEnd);
    }

}
