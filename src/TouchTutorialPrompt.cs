/*
 * Counts screen taps, and once minTap of them end inside the short tap window it plays its
 * animation, then destroys the prompt a second after the animation stops.
 */
using UnityEngine;

public class TouchTutorialPrompt : MonoBehaviour {

    public int minTap = 1;
    public int minPress = 1;
    float maxDoubleTapTime = 0.2f;

    bool complete;

    int tapCount = 0;

    float newTime;

    Animation anim;

	// Use this for initialization
	void Start () {
        anim = GetComponent<Animation>();
	}
	
	// Update is called once per frame
	void Update () {

        if(!complete)
        {
            if (Input.touchCount >= minPress)
            {
                if( Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    tapCount += 1;
                }

                if(tapCount < minTap)
                {
                    // The deadline moves forward on every frame with a touch until the last needed
                    // tap. For example, with minTap 2, a tap ending at 1.0 sets it to 1.2, and a
                    // second tap ending at 1.1 completes the prompt.
                    newTime = Time.time + maxDoubleTapTime;
                }
                else if (tapCount == minTap)
                {                
                    if (Time.time <= newTime)
                    {
                        complete = true;
                        anim.Play();
                    }
                } 
            }

            // newTime stays 0 until the first touch, so the reset below is skipped until then.
            if (newTime <= 0)
            {
                return;
            }

            if (Time.time > newTime)
            {
                tapCount = 0;
            }
        }
        else
        {
            if(!anim.isPlaying)
            {
                Destroy(gameObject, 1f);
            }
        }
	}
}
