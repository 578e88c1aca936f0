/*
 * Common base for tutorial steps. Subclasses implement StartTask, UpdateProgress and Complete.
 * They report through OnProgress, which carries a fraction and a label, and through OnCompleted;
 * only the protected Invoke helpers raise these events. Name and description are set at
 * construction.
 */
using System;
using Data;
using Newtonsoft.Json;
using UnityEngine;

namespace VoxelEditor.Tutorial
{
    [Serializable]
    public abstract class TutorialTask
    {
        public event Action<float, string> OnProgress;
        public event Action OnCompleted;

        protected string name;
        protected string discription;
        protected Configuration config;
        /// <summary>
        /// Fraction from 0 to 1, set by each subclass's UpdateProgress.
        /// </summary>
        protected float progress;

        public virtual string Name => name;
        public string Discription => discription;

        public TutorialTask(string name, string discription)
        {
            this.name = name;
            this.discription = discription;
            config = Configuration.Instance;
        }


        public abstract void StartTask();

        protected abstract void Complete();

        protected void InvokeOnCompleted()
        {
            OnCompleted?.Invoke();
        }

        protected void InvokeOnProgress(float p, string currentTask)
        {
            OnProgress?.Invoke(p, currentTask);
        }


        protected abstract void UpdateProgress();
    }
}
