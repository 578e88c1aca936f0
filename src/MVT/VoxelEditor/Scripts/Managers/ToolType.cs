using UnityEngine;
using TMPro;
using VoxelEditor.Actions;
using UI.Dialogs;
using UI.Elements;
using Newtonsoft.Json;
using Debug = UnityEngine.Debug;
using Logging;
using Serilog;

namespace VoxelEditor
{
    /// <summary>
    /// An enumerator that contains entries for different available tools.
    /// </summary>
    public enum ToolType
    {
        /// <summary>
        /// Entries number from 0 in this order; inserting or moving one renumbers all after it.
        /// </summary>
        ADD,
        REMOVE,
        ADD_VOLUME,
        FILL_VOLUME,
        CHANGE_ALL,
        CHANGE_SINGLE,
        CUBE_SHAPE,
        SPHERE_SHAPE,
        CYLINDER_SHAPE
    }
}
