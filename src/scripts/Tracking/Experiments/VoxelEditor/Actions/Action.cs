using UnityEngine;

namespace VoxelEditor.Actions
{
    /// <summary>
    /// An interface that defines three needed methods for each action used in the action dispatcher.
    /// </summary>
    public interface IAction
    {
        void Execute();


        /// <summary>
        /// Reverses what Execute did, so the dispatcher can step back through actions.
        /// </summary>
        void Undo();


        string GetName();
    }
}
