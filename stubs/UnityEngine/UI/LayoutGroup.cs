// Stand-in for Unity's UnityEngine.UI.LayoutGroup and its helpers (the engine is not on this machine; no layout pass runs).
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public class RectOffset
    {
        public int left, right, top, bottom;
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public static class RectTransformUtility
    {
        // a screen-space canvas: the rect's local point is the offset from its position
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField] protected RectOffset m_Padding = new RectOffset();

        private readonly List<RectTransform> m_RectChildren = new List<RectTransform>();

        public RectOffset padding { get => m_Padding; set => m_Padding = value; }
        protected List<RectTransform> rectChildren => m_RectChildren;
        protected RectTransform rectTransform => transform as RectTransform;

        // collects the active child rects
        public virtual void CalculateLayoutInputHorizontal()
        {
            m_RectChildren.Clear();
            foreach (Transform child in transform)
            {
                if (child is RectTransform rect && child.gameObject.activeInHierarchy)
                    m_RectChildren.Add(rect);
            }
        }

        public abstract void CalculateLayoutInputVertical();
        public abstract void SetLayoutHorizontal();
        public abstract void SetLayoutVertical();

        // places the child at pos from the left (axis 0) or top (axis 1) edge with that size
        protected void SetChildAlongAxis(RectTransform rect, int axis, float pos, float size)
        {
            var p = rect.anchoredPosition;
            var s = rect.sizeDelta;
            if (axis == 0)
            {
                s.x = size;
                p.x = pos + size * rect.pivot.x;
            }
            else
            {
                s.y = size;
                p.y = -pos - size * (1f - rect.pivot.y);
            }
            rect.sizeDelta = s;
            rect.anchoredPosition = p;
        }
    }
}
