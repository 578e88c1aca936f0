/*
 * Runs its subtasks one after another. StartTask starts the current subtask, subscribes itself to
 * that subtask's OnCompleted and advances the index. Each completion therefore re-enters StartTask
 * for the next subtask until the list is exhausted, and then the composite completes.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace VoxelEditor.Tutorial
{
    [Serializable]
    public class CompositeTask : TutorialTask
    {
        [JsonProperty] private List<TutorialTask> subtasks;

        public int Duration;
        private int currentTask = 0;

        public CompositeTask(string name, string discription, List<TutorialTask> subtasks) : base(name, discription)
        {
            this.subtasks = subtasks;
        }

        private void OnEnable()
        {
            currentTask = 0;
        }

        public override void StartTask()
        {
            UpdateProgress();

            if (currentTask < subtasks.Count)
            {
                subtasks[currentTask].StartTask();
                subtasks[currentTask].OnCompleted += StartTask;
                currentTask++;
            }
            else
            {
                Complete();
            }
        }

        protected override void Complete()
        {
            InvokeOnCompleted();
        }

        protected override void UpdateProgress()
        {
            // Progress is the share of subtasks already finished, e.g. re-entering after the first
            // of 4 gives 0.25; an empty list counts as done.
            progress = subtasks.Count > 0 ? ((float) currentTask) / subtasks.Count : 1.0f;
            var str = currentTask < 0 || currentTask >= subtasks.Count ? "Finished" : subtasks[currentTask].Name;
            InvokeOnProgress(progress, str);
        }
    }
}
