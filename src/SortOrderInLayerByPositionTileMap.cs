/*
 * Sets the child SpriteRenderer's sortingOrder to the world y in hundredths, in edit mode too,
 * while isFixed keeps the Start value. Unlike SortOrderInLayerByPosition, a higher y gives a
 * higher order, so y 1.237 becomes 124.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SortOrderInLayerByPositionTileMap : MonoBehaviour
{
    public const int precision = 100; // hundredths of a unit precision

    public bool isFixed;

    private SpriteRenderer sr;
    private float lastHeight;
    void Start()
    {
        sr = GetComponentInChildren<SpriteRenderer>();
        if(sr == null)
        {
            Debug.Log(name + " does not have sprite renderer to sort layer!");
            return;
        }
        int sortOrder = Mathf.RoundToInt(transform.position.y * precision);
        sr.sortingOrder = sortOrder;
    }

    void Update()
    {
        // A missing renderer was already reported in Start, so it is skipped here rather than read
        // every frame.
        if (isFixed || sr == null) return;
        float height = transform.position.y;
        if (height != lastHeight)
        {
            int sortOrder = Mathf.RoundToInt(height * precision);
            sr.sortingOrder = sortOrder;
        }
    }
}
