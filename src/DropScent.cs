/*
 * Drops pooled scent triggers at this object's position at a fixed interval. All maxCount triggers
 * are created in Start under scentParent. Each drop reuses the first inactive trigger and gives it
 * this component's current intensity.
 */
using UnityEngine;

public class DropScent : MonoBehaviour {

    ScentTrigger[] pool;
    public Transform scentParent;

    public float intensity = 10;

    public float frequency = 2;
    float timer;

    public int maxCount = 10;

    // Use this for initialization
    void Start ()
    {
        pool = new ScentTrigger[maxCount];
        for (int i = 0; i < maxCount; i++)
        {
            pool[i] = ScentTrigger.GenerateScentTrigger();
            pool[i].transform.SetParent(scentParent);
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        // timer starts at 0, so the first drop happens on the first frame, then every `frequency`
        // seconds.
        if(timer <= 0)
        {
            DropScentTrigger();
            timer = frequency;
        } else {
            timer -= Time.deltaTime;
        }
	}

    void DropScentTrigger()
    {
        for (int i = 0; i < maxCount; i++)
        {
            if(!pool[i].gameObject.activeSelf)
            {
                pool[i].intensity = intensity;
                pool[i].transform.position = this.transform.position;
                pool[i].gameObject.SetActive(true);
                return;
            }
        }

        // Reached only when every pooled trigger is still active; no scent is dropped that time.
        Debug.LogError("DropScent exceeds max count!");
    }
}
