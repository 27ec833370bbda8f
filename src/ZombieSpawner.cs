/*
 * Pools maxCount zombies and spawns them on request through static methods that use the instance
 * stored at the end of Start. Each pooled zombie's NPCHealth OnSpawn and OnDeath events keep
 * `count` up to date. reachedCapacity turns on when count reaches maxCount and turns off again
 * when it drops below.
 */
using UnityEngine;

public class ZombieSpawner : MonoBehaviour {

    static ZombieSpawner instance;
    GameObject[] pool;

    public Transform parent;
    public GameObject obj;
    public int maxCount;
    int count;

    public bool reachedCapacity { get; protected set; }

    // Use this for initialization
    void Start () {
        pool = new GameObject[maxCount];

        for (int i = 0; i < maxCount; i++)
        {
            pool[i] = Instantiate(obj, parent);
            pool[i].SetActive(false);

            pool[i].GetComponent<NPCHealth>().OnDeath += OnDeath;
            pool[i].GetComponent<NPCHealth>().OnSpawn += OnSpawn;
        }

        instance = this;
    }

    void OnDeath () {
        count--;
        if (count < maxCount)
            reachedCapacity = false;
    }

    void OnSpawn () {
        count++;
        if (count >= maxCount)
            reachedCapacity = true;
    }

    /// <summary>
    /// Each call activates at most one zombie: the first inactive pool entry. If none is inactive,
    /// nothing happens.
    /// </summary>
    void respawn (Vector3 pos, float radius) { 
        if (reachedCapacity)
            return;
        
        GameObject go = null;

		for (int i = 0; i < maxCount; i++) {
			if (!pool[i].activeSelf) {
				go = pool [i];
				break;
			}
		}

        if (go != null)
        {
            // Health and behaviour are reset before activation, so a reused zombie does not keep
            // its previous state.
            go.GetComponent<NPCHealth>().Reset();
            go.GetComponent<ZombieBehaviour>().Reset();

            // insideUnitCircle is 2D, so the offset lies in the X/Y plane with z unchanged, at
            // most radius from pos.
            Vector3 rangePos = pos + (Vector3)(Random.insideUnitCircle * radius);

            go.transform.position = rangePos;
            go.SetActive(true);
        }
	}

    public static void SpawnAt(Vector3 pos, float radius)
    {
        instance.respawn(pos, radius);
    }

    public static void SpawnMultipleAt(int count, Vector3 pos, float radius)
    {
        // Asking for more than the pool size is refused outright. Smaller counts can still spawn
        // fewer if entries run out or capacity is reached.
        if(count > instance.maxCount)
        {
            Debug.LogError("Count exceeds instanced max count.");
            return;
        }

        for (int i = 0; i < count; i++)
            instance.respawn(pos, radius);
    }

    public static void SpawnAllAt(Vector3 pos, float radius)
    {
        for (int i = 0; i < instance.maxCount; i++)
            instance.respawn(pos, radius);
    }

    public static bool hasReachedCapacity()
    {
        return instance.reachedCapacity;
    }
}
