/*
 * Plays a random sound from the matching array for each zombie aggro, hurt and death event, using
 * one AudioSource. Handlers are attached to the static ZombieBehaviour events in Start and removed
 * in OnDestroy, so a destroyed component stays off the events.
 */
using UnityEngine;

public class ZombieAggroSFX : MonoBehaviour {

    public AudioClip[] aggroSfx;
    public AudioClip[] hurtSfx;
    public AudioClip[] dieSfx;

    AudioSource source;

    // Use this for initialization
    void Start () {
        source = GetComponent<AudioSource>();
        ZombieBehaviour.OnZombieAggro += OnZombieAggro;
        ZombieBehaviour.OnZombieHurt += OnZombieHurt;
        ZombieBehaviour.OnZombieDie += OnZombieDie;
    }

    private void OnDestroy()
    {
        ZombieBehaviour.OnZombieAggro -= OnZombieAggro;
        ZombieBehaviour.OnZombieHurt -= OnZombieHurt;
        ZombieBehaviour.OnZombieDie -= OnZombieDie;
    }

    void OnZombieAggro(Vector3 pos)
    {
        // The integer Random.Range excludes its upper bound, so the index stays within
        // 0..Length-1.
        int range = Random.Range(0, aggroSfx.Length);
        AudioClip clip = aggroSfx[range];

        source.PlayOneShot(clip);
    }

    void OnZombieHurt()
    {
        int range = Random.Range(0, hurtSfx.Length);
        AudioClip clip = hurtSfx[range];

        source.PlayOneShot(clip);
    }

    void OnZombieDie()
    {
        int range = Random.Range(0, dieSfx.Length);
        AudioClip clip = dieSfx[range];

        source.PlayOneShot(clip);
    }
}
