/*
 * Raises OnPress on pointer down, but only when this object is the EventSystem's currently
 * selected object.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UI.Elements
{
    public class PressedButton : MonoBehaviour, IPointerDownHandler
    {
        public UnityEvent OnPress;

        public void OnPointerDown(PointerEventData eventData)
        {
            if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
                OnPress?.Invoke();
        }
    }
}
