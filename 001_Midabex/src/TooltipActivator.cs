/*
 * PointerDown shows TooltipText at the pointer's screen position via TooltipManager.Instance and
 * PointerUp hides it; PointerDown's event must be a PointerEventData.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(EventTrigger))]
public class TooltipActivator : MonoBehaviour
{
    [Multiline]
    public string TooltipText;

    public void PointerUp(BaseEventData evt)
    {
        TooltipManager.Instance.HideTooltip();
    }

    public void PointerDown(BaseEventData evt)
    {
        var pointerData = evt as PointerEventData;
        TooltipManager.Instance.ShowTooltipAt(pointerData.position, TooltipText);
    }

    private void Update()
    {
    }
}
