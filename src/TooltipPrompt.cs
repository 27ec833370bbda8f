/*
 * Shows this object's text in the shared tooltip while the pointer is over it, and hides the
 * tooltip when the pointer leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TooltipPrompt : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
	public string text;


    public void OnPointerEnter(PointerEventData eventData)
    {
        Tooltip.ShowTooltip(text);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Tooltip.HideTooltip();
    }
}
