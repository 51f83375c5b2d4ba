/*
 * Moves a scarab in short random hops and lets the player squash it with a click. Start gives it a
 * random position, angle, sprite and size, then schedules a first target. PickTarget turns the
 * sprite toward the target and sets moving; Update steps toward the target until it is reached.
 * StopMoving then clears the flag and schedules the next hop two to four seconds later. A
 * collision stops the scarab the same way after pushing it back slightly. Squashing reports a kill
 * to StatsAndAchievements, leaves a blood object and destroys the scarab.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScarabRoamingScript : MonoBehaviour
{
  public float minSpeed;
  public float maxSpeed;
  float newSpeed;
  bool moving;

  public Sprite[] sprites;
  Vector3 newLocation;

  public GameObject bloodGO;

  public void Start()
  {
    moving = false;
    transform.position = new Vector2(Random.Range(-7f, 7f), Random.Range(-4f, 4f));
    transform.rotation = Quaternion.Euler(Vector3.forward * Random.Range(0, 360));
    StartCoroutine(NewLocationDelay(Random.Range(0.5f, 2f)));
    gameObject.GetComponent<SpriteRenderer>().sprite = sprites[Random.Range(0, sprites.Length)];
    float scale = Random.Range(0.3f, 0.5f);
    transform.localScale = new Vector3(scale, scale, scale);
  }

  public void Update()
  {
    if (moving)
    {
      // The position is rebuilt from a Vector2, so z stays 0 and can equal newLocation, whose z is
      // also 0; MoveTowards never overshoots, so the final step lands on the target.
      transform.position = Vector2.MoveTowards(
      new Vector2(transform.position.x, transform.position.y), newLocation, newSpeed * Time.deltaTime);
      if (transform.position == newLocation)
      {
        StopMoving(false);
      }
    }
  }

  IEnumerator NewLocationDelay(float delay)
  {
    yield return new WaitForSeconds(delay);
    PickTarget();
  }

  void PickTarget()
  {
    newLocation = new Vector2(transform.position.x + Random.Range(-3f, 3f),
        transform.position.y + Random.Range(-3f, 3f));
    newSpeed = Random.Range(minSpeed, maxSpeed);
    Vector3 vectorToTarget = newLocation - transform.position;
    float angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
    Quaternion q = Quaternion.AngleAxis(angle, Vector3.forward);
    transform.rotation = q;
    moving = true;
  }

  void OnCollisionEnter2D(Collision2D other)
  {
    StopMoving(true);
  }

  void StopMoving(bool CollidedWithOther)
  {
    moving = false;

    if (CollidedWithOther)
    {
      // A negative maximum distance makes MoveTowards step away from the target by newSpeed/7; for
      // example, a speed of 3.5 backs the scarab off by 0.5.
      transform.position = Vector2.MoveTowards(new Vector2(transform.position.x, transform.position.y), newLocation, -1 * (newSpeed / 7));
    }
    newLocation = transform.position;
    StartCoroutine(NewLocationDelay(Random.Range(2f, 4f)));
  }

  void OnMouseDown()
  {
    if (Input.GetMouseButton(0))
    {
      SquashScarab();
    }
  }

  void SquashScarab()
  {
    GameObject.Find("SteamManager").GetComponent<StatsAndAchievements>().KillScarab();
    //Instantiate blood splatter and then destroy this gameobject
    GameObject blood = Instantiate(bloodGO, transform.position, transform.rotation);
    Destroy(gameObject);
  }
}
