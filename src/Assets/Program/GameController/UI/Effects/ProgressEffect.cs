/*
 * Base for effects driven by a progress value. Receive stores the value and restarts a 0.1 second
 * timer, which each LateUpdate counts down; once no value has arrived for that long, progress
 * drops to 0. A sender must therefore call Receive continuously to keep the effect up.
 */
using UnityEngine;

namespace UI.Effects
{
    public class ProgressEffect : MonoBehaviour, IProgressReceiver
    {
        private const float RESET_TIME = 0.1f;
        protected float progress;

        private float resetTimer;

        protected virtual void Awake()
        {
            resetTimer = RESET_TIME;
        }

        private void LateUpdate()
        {
            if (resetTimer < 0)
            {
                progress = 0;
                return;
            }

            resetTimer -= Time.deltaTime;
        }

        public void Receive(float f)
        {
            progress = f;
            resetTimer = RESET_TIME;
        }
    }
}
