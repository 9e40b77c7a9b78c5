/*
 * Turns vertical drags into wheel rotation. Each drag event's y delta, negated when invert is set,
 * goes to GameManager.PlayerRotateWheel while isGame is true.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SwipeController : MonoBehaviour, IDragHandler
{
    public bool invert;

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 delta = eventData.delta;

        if (invert)
        {
            delta *= -1;
        }

        if (delta.y != 0 && GameManager.singleton.isGame)
        {
            GameManager.singleton.PlayerRotateWheel(delta.y);
        }
    }
}
