/*
 * Follows the mouse pointer each frame, reporting its moves, left-button presses and releases, and
 * clicks. A click comes from a release or from dwelling, which means keeping the pointer within
 * restRadius pixels of its rest point for ClickTriggerTime seconds from the user settings.
 * ClickProgress shows the dwell from 0 to 1.
 */
using System;
using Data;
using UnityEngine;

namespace TalreVan
{
    // The pointer: the mouse (or an eye tracker moving it), with dwell clicks.
    public class MouseInputProvider : MonoBehaviour, IInputProvider
    {
        [SerializeField] private float restRadius = 5f; // pixels the pointer may drift while resting

        public event Action<Vector2> OnClick;
        public event Action<Vector2> OnPress;
        public event Action<Vector2> OnRelease;
        public event Action<Vector2, Vector2> OnPositionChanged;

        public Vector2 Position { get; private set; }
        public float ClickProgress { get; private set; }
        public bool IsActive => true;
        public int Priority => 0;

        private Vector2 restPosition;
        private float restTime;
        private bool clicked;

        private void Awake()
        {
            Position = Input.mousePosition;
            restPosition = Position;
        }

        private void Update()
        {
            var old = Position;
            Position = Input.mousePosition;
            if (Position != old)
                OnPositionChanged?.Invoke(old, Position);

            // Leaving the rest circle starts a new rest. With restRadius 5 and a rest point at
            // (100,100), the point (103,104) lies exactly 5 away and keeps resting, while
            // (104,104), about 5.66 away, restarts the timer.
            if ((Position - restPosition).magnitude > restRadius)
            {
                restPosition = Position;
                restTime = 0;
                clicked = false;
            }
            else if (!clicked)
            {
                restTime += Time.deltaTime;
            }

            // With ClickTriggerTime 1 and 0.4 s at rest this gives 0.4; once it reaches 1, the
            // dwell click below fires.
            ClickProgress = clicked ? 0 : Mathf.Clamp01(restTime / Configuration.Instance.Settings.ClickTriggerTime);

            if (Input.GetMouseButtonDown(0))
                OnPress?.Invoke(Position);

            // A release clicks at once and, in that frame, takes the place of a dwell click, so
            // one frame gives at most one click.
            if (Input.GetMouseButtonUp(0))
            {
                OnRelease?.Invoke(Position);
                Click();
            }
            else if (ClickProgress >= 1)
            {
                Click();
            }
        }

        // no dwell click after a click until the pointer moves again
        private void Click()
        {
            clicked = true;
            ClickProgress = 0;
            OnClick?.Invoke(Position);
        }
    }
}
