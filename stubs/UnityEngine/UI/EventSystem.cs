// Stand-in for Unity's UnityEngine.EventSystems (the engine is not on this machine; there are no UI raycasts).
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public abstract class UIBehaviour : MonoBehaviour { }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public bool dragging { get; set; }
        public InputButton button { get; set; }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject { get; private set; }

        private void OnEnable()
        {
            current = this;
        }

        private void OnDisable()
        {
            if (current == this)
                current = null;
        }

        /// <summary>
        /// Only stores it; Unity also sends deselect and select events.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
        }

        /// <summary>
        /// Always false, unlike Unity, which checks UI under the pointer.
        /// </summary>
        public bool IsPointerOverGameObject() => false;

        /// <summary>
        /// Only clears; Unity fills it with hits under the pointer.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
        }

        // The player's: what Unity's input module does for a pointer click on that object. The selection is
        // dropped unless the click is on the selected object, then down and click go to the first object up
        // the hierarchy with a handler (its active and enabled components); Selectable's pointer down selects.
        public void Click(GameObject go)
        {
            var data = new PointerEventData(this) { position = Input.mousePosition };
            var selectable = Handlers<Selectable>(go);
            if (selectable.Count == 0 || selectable[0].gameObject != currentSelectedGameObject)
                SetSelectedGameObject(null);
            foreach (var h in Handlers<IPointerDownHandler>(go))
                Run(() => h.OnPointerDown(data));
            foreach (var h in Handlers<IPointerClickHandler>(go))
                Run(() => h.OnPointerClick(data));
        }

        private static void Run(Action handler)
        {
            try { handler(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        private static List<T> Handlers<T>(GameObject go) where T : class
        {
            var list = new List<T>();
            for (var t = go.transform; t != null && list.Count == 0; t = t.parent)
            {
                foreach (var h in t.GetComponents<T>())
                {
                    if (!(h is Behaviour b) || (b.enabled && b.gameObject.activeInHierarchy))
                        list.Add(h);
                }
            }
            return list;
        }
    }
}
