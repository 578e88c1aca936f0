/*
 * Moves a UI element away from its anchor by half the parent's width, in the direction of the
 * serialized angle. The angle is in degrees, counterclockwise from the right: angle 90 with a
 * 200-wide parent gives (0, 100). This runs in edit mode and before every canvas render.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PositionOnCircle : MonoBehaviour
{
    [SerializeField] private int angle;

    private void OnValidate()
    {
        UpdatePosition();
    }

    private void OnEnable()
    {
        Canvas.willRenderCanvases += UpdatePosition;
    }

    private void OnDisable()
    {
        Canvas.willRenderCanvases -= UpdatePosition;
    }

    private void UpdatePosition()
    {
        Vector2 pos = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));
        RectTransform parent = transform.parent as RectTransform;
        (transform as RectTransform).anchoredPosition = pos.normalized * (parent.rect.width / 2f);
    }
}
