using UnityEngine;

public class KeyTutorialPrompt : MonoBehaviour
{
    public KeyCode[] keys;
    private bool complete;

    private Animation anim;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animation>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!complete)
        {
            foreach (KeyCode key in keys)
            {
                if (Input.GetKeyDown(key))
                {
                    complete = true;
                    anim.Play();
                }
            }
        }
        else if (!anim.isPlaying)
        {
            Destroy(gameObject);
        }
    }
}
