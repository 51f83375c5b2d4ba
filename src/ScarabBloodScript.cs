/*
 * Lays a blood splatter at a random angle with a random sprite. When sound is on, it plays one
 * random crunch clip, unless its audio source is already playing.
 */
using UnityEngine;

public class ScarabBloodScript : MonoBehaviour
{
  public Sprite[] bloodSprites;
  public AudioClip[] scarabCrunchSFX;

  // Start is called before the first frame update
  void Start()
  {
    transform.rotation = Quaternion.Euler(Vector3.forward * Random.Range(0, 360));
    gameObject.GetComponent<SpriteRenderer>().sprite = bloodSprites[Random.Range(0, bloodSprites.Length)];

    if (GameObject.Find("AudioManager").GetComponent<AudioSettingsScript>().SoundEnabled && !gameObject.GetComponent<AudioSource>().isPlaying)
    {
      gameObject.GetComponent<AudioSource>().PlayOneShot(scarabCrunchSFX[Random.Range(0, scarabCrunchSFX.Length)]);
    }
  }
}
