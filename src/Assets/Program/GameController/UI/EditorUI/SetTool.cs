/*
 * Switches the editor's active tool from an integer index and logs the old and new tool names.
 */
using System;
using UnityEngine;
using VoxelEditor;

namespace UI.EditorUI
{
    public class SetTool : MonoBehaviour
    {
        /// <summary>
        /// The range check relies on ToolType values running from 0 to count-1. Example: with four
        /// names, 3 is accepted and 4 throws.
        /// </summary>
        public void SetToolTo(int mode)
        {
            // Validation Check
            if (mode < 0 || mode >= Enum.GetNames(typeof(ToolType)).Length)
            {
                throw new ArgumentException("The given mode number(" + mode + ") is not valid");
            }

            Serilog.Log.Information("Changed Tool from {OldTool} to {NewTool}",
                    Data.Configuration.Instance.EditorConfig.ToolType.ToString(), ((ToolType)mode).ToString());

            Data.Configuration.Instance.EditorConfig.ToolType = (ToolType)mode;
        }
    }
}
