/*
 * Scales a key down and back with DOTween to show a press. A click plays a short
 * shrink-and-restore sequence, while Press and UnPress hold and release the shrunken scale. The
 * pressed flag keeps a click from animating a key that is being held.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Keyboard
{
    public class KeyClickEffect : MonoBehaviour
    {
        [SerializeField] private float duration = 0.5f;

        [SerializeField] [Range(0.0f, 1.0f)] private float strength = 0.15f;

        private bool pressed = false;

        private void Awake()
        {
            if (TryGetComponent(out Button b))
            {
                b.onClick.AddListener(Play);
            }
        }

        public void Play()
        {
            if (pressed)
                return;

            Sequence seq = DOTween.Sequence();

            // With the defaults strength 0.15 and duration 0.5, the key shrinks to 0.85 over 0.25
            // s, then the appended tween returns it to 1 over another 0.25 s.
            seq.Append(transform.DOScale(Vector3.one * (1 - strength), duration / 2));
            seq.Append(transform.DOScale(Vector3.one, duration / 2));
        }

        public void Press()
        {
            // The tween starts only when the state changes, so repeated Press calls do not restart
            // the shrink.
            if (!pressed)
            {
                transform.DOScale(Vector3.one * (1 - strength), duration / 2);
            }

            pressed = true;
        }

        public void UnPress()
        {
            if (pressed)
            {
                transform.DOScale(Vector3.one, duration / 2);
            }

            pressed = false;
        }
    }
}
