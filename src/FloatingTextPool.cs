using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Collects text requests per anchor and every 0.5 s shows only the heaviest for each, so bursts of
/// messages do not stack on one target.
/// </summary>
public class FloatingTextPool : MonoBehaviour
{
    public class AnchoredText
    {
        public string text;
        public Transform anchor;
        public AnchoredText(string t, Transform a)
        {
            text = t;
            anchor = a;
        }
    }

    public class WeightedText
    {
        public string text;
        public int weight;

        public WeightedText(string t, int w)
        {
            text = t;
            weight = w;
        }
    }

    private static FloatingTextPool instance;

    private Dictionary<Transform, List<WeightedText>> active;
    private List<AnchoredText> queued;

    private FloatingText[] pool;

    private void Start()
    {
        pool = GetComponentsInChildren<FloatingText>();
        active = new Dictionary<Transform, List<WeightedText>>();
        queued = new List<AnchoredText>();

        foreach(FloatingText _floatingText in pool)
        {
            _floatingText.gameObject.SetActive(false);
        }

        instance = this;

        InvokeRepeating("UpdateFloatingText", 0.5f, 0.5f);
    }

    private void LateUpdate()
    {
        // Each queued text takes the first inactive pool entry; if none is free, the text is
        // dropped.
        foreach (AnchoredText txt in queued)
        {
            for(int i = 0; i < instance.pool.Length; i++)
            {
                FloatingText floatingText = instance.pool[i];
                if (!floatingText.gameObject.activeSelf)
                {
                    floatingText.Initialize(txt.anchor, txt.text);
                    break;
                }
            }           
        }
        queued.Clear();
    }

    void UpdateFloatingText()
    {
        foreach (Transform a in active.Keys)
        {
            string txt = string.Empty;
            int max = 0;
            foreach(WeightedText weightedText in active[a])
            {
                // The empty check makes the first entry win even with weight 0; a later entry
                // needs a strictly greater weight, so on a tie the earliest stays.
                if(weightedText.weight > max || txt == string.Empty)
                {
                    txt = weightedText.text;
                    max = weightedText.weight;
                }
            }
            queued.Add(new AnchoredText(txt, a));
        }
        // All requests are cleared after each tick, so lower-weight texts from the same window are
        // discarded rather than delayed.
        active.Clear();
    }
    
    /// <summary>
    /// Adds a string of text for the specified player to the floating pool.
    /// Floating text is updated after 0.5 seconds.
    /// If multiple packets of text are queued at once, new text packets with a greater weight will be processed.
    /// </summary>
    /// <param name="anchor">World space transform used to display the text.</param>
    /// <param name="text">The text to be displayed in the floating text object.</param>
    /// <param name="weight">The priority of text queue.</param>
    public static void ShowText(Transform anchor, string text, int weight)
    {
        // Texts sent before Start runs are lost.
        if(instance == null)
        {           
            Debug.Log("Floating text has not yet been instanced.");
            return;
        }
        if (instance.active.ContainsKey(anchor))
        {
            instance.active[anchor].Add(new WeightedText(text, weight));
        }
        else 
        {
            instance.active.Add(anchor, new List<WeightedText>());
            instance.active[anchor].Add(new WeightedText(text, weight));
        }
    }
}
