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
        // The prompt removes itself on its first frame.
        Destroy(gameObject);
    }
}
