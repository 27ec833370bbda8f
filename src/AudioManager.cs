/*
 * Plays layered background music whose track follows how many zombies are currently aggroed. Start
 * copies each track's exit threshold and backtrack flag into static arrays, subscribes to the
 * zombie aggro events and queues the first track. The static aggro handlers raise or lower the
 * tier and fire OnMilestone, which queues that tier's intro and loop. Update feeds queued clips to
 * the audio sources one after another on the DSP clock, so each clip starts exactly when the
 * previous one ends. Without a ZombieSpawner in the scene, only track 0 is queued and tiers never
 * change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour {

    public DynamicLoop[] tracks;
    /// <summary>
    /// Exit threshold per tier: when aggro reaches milestones[i], the music moves from tier i to
    /// tier i+1.
    /// </summary>
    static int[] milestones;
    static bool[] backtrack;
    static int current;
    static int aggro;
    public static Action OnMilestone;
    ZombieSpawner spawner;

    public AudioSource[] source;
    int currentSource;
    Queue<AudioClip> play;
    AudioClip playing;
    double nextStartTime;

    void Start () {
        play = new Queue<AudioClip>();

        spawner = FindObjectOfType<ZombieSpawner>();
        if(tracks.Length == 0 || tracks == null)
        {
            enabled = false;
            Debug.LogError("No audio tracks were provided to Audio Manager.");
            return;
        }

        if(spawner == null)
        {
            current = 0;
            nextStartTime = AudioSettings.dspTime;
            LoadNextTrack();
            Debug.Log("AudioManager running without Zombie Manager");
            return;
        }

        milestones = new int[tracks.Length];
        backtrack = new bool[tracks.Length];
        for (int i = 0; i < tracks.Length; i++)
        {
            milestones[i] = tracks[i].milestoneExit;
            backtrack[i] = tracks[i].canBacktrack;
        }

        current = 0;
        nextStartTime = AudioSettings.dspTime;

        OnMilestone += LoadNextTrack;
        ZombieBehaviour.OnZombieAggro += ZombieAggro;
        ZombieBehaviour.OnZombieDeaggro += ZombieDeaggro;
        LoadNextTrack();
    }

    private void OnDestroy()
    {
        OnMilestone -= LoadNextTrack;
        ZombieBehaviour.OnZombieAggro -= ZombieAggro;
        ZombieBehaviour.OnZombieDeaggro -= ZombieDeaggro;
    }

    /// <summary>
    /// About one second before the scheduled clip ends, the next clip is scheduled. If nothing is
    /// queued, the clip in `playing` is scheduled again, so a loop keeps repeating until a tier
    /// change queues new clips.
    /// </summary>
    void Update () {
        if (AudioSettings.dspTime > nextStartTime - 1)
        {
            if(play.Count > 0)
            {
                playing = play.Dequeue();
            }
            ScheduleAudioClip(playing);
        }
    }

    void LoadNextTrack()
    {
        if(tracks[current].intro != null)
        {
            play.Enqueue(tracks[current].intro);
        }

        play.Enqueue(tracks[current].loop);
    }

    /// <summary>
    /// Sources are used in turn, so a new clip can be scheduled on one source while the previous
    /// clip still plays on another.
    /// </summary>
    void ScheduleAudioClip(AudioClip clip)
    {
        Debug.Log("Clip " + clip.name + " scheduled at " + nextStartTime);
        source[currentSource].clip = clip;
        source[currentSource].PlayScheduled(nextStartTime);

        // Length in seconds from sample data; for example, 441000 samples at 44100 Hz gives 10 s,
        // which pushes the next start 10 s later.
        double clipDuration = (double)clip.samples / clip.frequency;

        nextStartTime += clipDuration;

        currentSource++;
        if (currentSource >= source.Length)
        {
            currentSource = 0;
        }
    }

    public static void ZombieAggro(Vector3 pos)
    {
        aggro++;
        Debug.Log("Zombie aggroed: " + aggro);

        // At the last tier there is no next track to move to.
        if (current == milestones.Length - 1)
            return;

        // Example: with milestones {3, 6, 9} and current 0, the third aggroed zombie moves the
        // music to tier 1.
        if(aggro >= milestones[current])
        {
            Debug.Log("Aggro has risen above " + current + " tier (" + milestones[current] + ")");
            current++;
            OnMilestone.Invoke();
        }
    }

    public static void ZombieDeaggro(Vector3 pos)
    {
        aggro--;
        Debug.Log("Zombie deaggroed: " + aggro);

        if (current == 0)
            return;

        // Falling below the previous tier's threshold steps down. If that tier has canBacktrack
        // false, the loop keeps stepping down until it reaches a tier that allows it or tier 0.
        // Example: current 2, backtrack {true, false, ...}, and aggro drops below milestones[1]
        // gives current 0.
        if (aggro < milestones[current-1])
        {
            Debug.Log("Aggro has fallen below " + (current - 1) + " tier (" + milestones[current - 1] + ")");

            do {
                current--;
            } while (!backtrack[current] && current > 0);
            OnMilestone.Invoke();
        }
    }
}

[System.Serializable]
public class DynamicLoop {
    public AudioClip intro;
    public AudioClip loop;
    public int milestoneExit;
    public bool canBacktrack = true;
}
