/*
 * Slides a pause panel in and out with DOTween and turns camera movement off while the panel is
 * open, restoring the camera's earlier enabled state when it closes. It also quits the application
 * or loads the main menu scene.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VoxelEditor.Util;

namespace UI.EditorUI
{
    public class Pausemenu : MonoBehaviour
    {
        public Vector3 disabledPos;
        public Vector3 enabledPos;
        public float tweenDuration;
        public MoveCamera moveCamera;

        private bool moveCameraStateOnEnable;

        public void Enable()
        {
            // move inside
            var trans = transform as RectTransform;
            // Starting from the hidden position and killing running tweens makes the slide-in
            // restart cleanly, even if a slide-out is still playing.
            trans.anchoredPosition = disabledPos;

            gameObject.SetActive(true);
            trans.DOKill();
            trans.DOAnchorPos(enabledPos, tweenDuration);
            
            moveCameraStateOnEnable = moveCamera.enabled;
            moveCamera.enabled = false;
        }

        public void Disable()
        {
            (transform as RectTransform).DOAnchorPos(disabledPos, tweenDuration).onComplete += () =>
            {
                gameObject.SetActive(false);
            };
            
            // Restores the state saved by Enable; before any Enable call, the saved value is the
            // bool default, false.
            moveCamera.enabled = moveCameraStateOnEnable;
        }

        public void Exit()
        {
            Application.Quit();
        }

        public void OpenMainMenu()
        {
            SceneManager.LoadScene("MainMenuV3");
        }
    }
}
