/*
 * Shows one reusable floating label. Initialize sets the anchor and the text, activates the
 * object, plays its Animation and schedules CompleteFade. CompleteFade deactivates the object
 * after duration seconds. Being inactive is what FloatingTextPool looks for when choosing a free
 * label.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloatingText : MonoBehaviour
{
    private Text output;
    private Animation anim;
    private Transform anchor;
    /// <summary>
    /// This value is in seconds and is passed to Invoke.
    /// </summary>
    private int duration = 2;

    private void Awake()
    {
        output = GetComponentInChildren<Text>();
        anim = GetComponent<Animation>();
    }

    void Start()
    {
        if (anchor != null)
        {
            transform.position = anchor.position;
        }
    }

    private void Update()
    {
        // Follows the anchor every frame while the anchor is there.
        if (anchor != null)
        {
            transform.position = anchor.position;
        }
    }

    void CompleteFade()
    {
        gameObject.SetActive(false);
    }

    public void Initialize(Transform a, string t)
    {
        anchor = a;
        output.text = t;
        gameObject.SetActive(true);
        Invoke("CompleteFade", duration);
        anim.Play();
    }
}
