/*
 * Tutorial step that waits for one button click. Starting it finds the button whose parent object
 * has the recorded name, unlocks that button, adds a highlight and listens for its click. The
 * click reports full progress and completes the task, which relocks the button, removes the
 * highlight and raises OnCompleted.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using UI.Effects;

namespace VoxelEditor.Tutorial
{
    [Serializable]
    public class ClickButtonTask : TutorialTask
    {
        public override string Name => name + " " + buttonName;
        [JsonProperty] private string buttonName;
        private Button targetBtn;
        private HighlightButton highlight;

        public ClickButtonTask(string name, string discription, string buttonName) : base(name, discription)
        {
            this.buttonName = buttonName;
        }

        public override void StartTask()
        {
            foreach (var btn in UnityEngine.Object.FindObjectsOfType<Button>())
            {
                // Buttons are matched by their parent's name, the same name RecordTutorial stores,
                // and the first match wins.
                if (buttonName == btn.transform.parent.name)
                {
                    targetBtn = btn;
                    UnityEngine.Object.FindObjectOfType<UI.LockElements>().Unlock(btn.gameObject);

                    break;
                }
            }

            highlight = targetBtn.gameObject.AddComponent<HighlightButton>();


            targetBtn.onClick.AddListener(OnClick);
        }

        private void OnClick()
        {
            UpdateProgress();
            Complete();
        }

        protected override void Complete()
        {
            targetBtn.onClick.RemoveListener(OnClick);
            UnityEngine.Object.FindObjectOfType<UI.LockElements>().Lock(targetBtn.gameObject);
            UnityEngine.Object.Destroy(highlight);
            InvokeOnCompleted();
        }

        protected override void UpdateProgress()
        {
            // A single click is the whole task, so progress jumps straight to 1.
            progress = 1;
            InvokeOnProgress(1, Name);
        }
    }
}
