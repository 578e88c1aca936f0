using System.Collections.Generic;

namespace VoxelEditor.Actions
{
    /// <summary>
    /// Runs the actions and keeps them for undo and redo.
    /// </summary>
    public class ActionManager
    {
        private readonly Stack<IAction> undoStack = new Stack<IAction>();
        private readonly Stack<IAction> redoStack = new Stack<IAction>();

        public void Execute(IAction action)
        {
            action.Execute();
            undoStack.Push(action);
            redoStack.Clear();
        }

        public void Undo()
        {
            if (undoStack.Count == 0)
                return;
            var action = undoStack.Pop();
            action.Undo();
            redoStack.Push(action);
        }

        public void Redo()
        {
            if (redoStack.Count == 0)
                return;
            var action = redoStack.Pop();
            action.Execute();
            undoStack.Push(action);
        }

        public bool HasActionToUndo()
        {
            return undoStack.Count > 0;
        }

        public bool HasActionToRedo()
        {
            return redoStack.Count > 0;
        }
    }
}
