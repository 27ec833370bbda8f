/*
 * Plays a one-time caption sequence on timers. Start hides every slot's text and waits startDelay
 * before BeginScroll. BeginScroll shows slot 0 and triggers FadeIn. StartFadeTransition triggers
 * FadeOut after that slot's duration. EndFadeTransition hides the slot after transitionDuration
 * and repeats the cycle for the next slot. The steps are chained by Invoke with method names, so a
 * rename breaks the chain silently.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeScrollText : MonoBehaviour
{
    [System.Serializable]
    public class FadeScrollSlot
    {
        public Text text;
        public float duration;

        [HideInInspector]
        public Animator anim;
    }

    public FadeScrollSlot[] slots;

    public float startDelay = 3f;
    public float transitionDuration = 2f;

    int index = 0;

    void Start()
    {
        foreach(FadeScrollSlot slot in slots)
        {
            slot.anim = slot.text.gameObject.GetComponent<Animator>();
            slot.text.gameObject.SetActive(false);
        }

        Invoke("BeginScroll", startDelay);
    }

    private void Update()
    {
    }

    /// <summary>
    /// The slots array must hold at least one entry, because index 0 is read unchecked. With
    /// duration 4 and transitionDuration 2, a slot stays visible for 6 seconds.
    /// </summary>
    void BeginScroll()
    {
        index = 0;
        slots[index].text.gameObject.SetActive(true);
        slots[index].anim.SetTrigger("FadeIn");
        Invoke("StartFadeTransition", slots[index].duration);
    }

    void StartFadeTransition()
    {
        slots[index].anim.SetTrigger("FadeOut");
        Invoke("EndFadeTransition", transitionDuration);
    }

    void EndFadeTransition()
    {
        slots[index].text.gameObject.SetActive(false);
        index++;
        // No further Invoke is scheduled past the last slot, so the sequence does not loop.
        if (index >= slots.Length) return;
        slots[index].text.gameObject.SetActive(true);
        slots[index].anim.SetTrigger("FadeIn");
        Invoke("StartFadeTransition", slots[index].duration);
    }
}
