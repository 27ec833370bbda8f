using UnityEngine;

/// <summary>
/// Sets the player layer order to it's vertical position
/// </summary>
[ExecuteInEditMode]
public class SortOrderInLayerByPosition : MonoBehaviour
{
    public const int precision = 100; // hundredths of a unit precision

    public bool isFixed;

    private SpriteRenderer sr;
    private float lastHeight;

    void Start()
    {
        sr = GetComponentInChildren<SpriteRenderer>();
        // Negated y gives lower objects a higher sorting order, so they draw in front: y = -1.234
        // gives order 123.
        int sortOrder = Mathf.RoundToInt(-transform.position.y * precision);
        sr.sortingOrder = sortOrder;
    }

    void Update()
    {
        if (isFixed) return;
        float height = -transform.position.y;
        // lastHeight is never written, so this test passes whenever the height is not zero.
        if(height != lastHeight)
        {
            int sortOrder = Mathf.RoundToInt(height * precision);
            sr.sortingOrder = sortOrder;
        }
    }
}
