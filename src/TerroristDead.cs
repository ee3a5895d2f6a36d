/*
 * Plays one random clip from DeadSounds, which must be non-empty, and destroys its object after
 * deadTime seconds.
 */
using UnityEngine;

public class TerroristDead : MonoBehaviour
{
    AudioSource Audios;
    public AudioClip[] DeadSounds;
    public float deadTime = 3f;
    // Use this for initialization
    void Start()
    {
        Audios = GetComponent<AudioSource>();
        Audios.PlayOneShot(DeadSounds[Random.Range(0, DeadSounds.Length)]);
        Destroy(gameObject, deadTime);
    }

}
