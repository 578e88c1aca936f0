/*
 * Animates a selection border. Show activates it, scales it up to blinkWidth and settles it at
 * width, each step taking half of showDuration. Hide shrinks it to 0.9 and deactivates the object
 * when that tween completes.
 */
using DG.Tweening;
using UnityEngine;

namespace UI.Effects
{
    public class SelectionBorderEffect : MonoBehaviour
    {
        [Range(1.0f, 2f)][SerializeField] private float width = 1.05f;
        [Range(1.0f, 2f)][SerializeField] private float blinkWidth = 1.3f;

        [SerializeField] private float showDuration = 0.25f;
        [SerializeField] private float hideDuration = 0.25f;
        
        public void Show()
        {
            gameObject.SetActive(true);
            // Killing tweens first stops a pending Hide from deactivating the border after it has
            // been shown again.
            transform.DOKill();
            
            var s = DOTween.Sequence();
            s.Append(transform.DOScale(Vector3.one * blinkWidth, showDuration / 2));
            s.Append(transform.DOScale(Vector3.one * width, showDuration / 2));
        }

        public void Hide()
        {
            transform.DOScale(Vector3.one * 0.9f, hideDuration).onComplete += () =>
            {
                gameObject.SetActive(false);
            };
        }
    }
}
