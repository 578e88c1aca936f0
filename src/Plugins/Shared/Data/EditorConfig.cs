using System;
using UnityEngine;
using VoxelEditor;

namespace Data
{
    /// <summary>
    /// The state of the editor: the selected tool and material, the sounds and the sizes of the shape tools.
    /// </summary>
    public class EditorConfig
    {
        public event Action OnChangeTool;

        private ToolType toolType;

        public ToolType ToolType
        {
            get => toolType;
            set
            {
                toolType = value;
                OnChangeTool?.Invoke();
            }
        }

        public Material selectedMaterial;
        public Material startMaterial = Resources.Load<Material>("Materials/White");
        public SoundLibrary soundLibrary = Resources.Load<SoundLibrary>("SoundLibrary");

        public int cubeShapeDiameter = 3;
        public int sphereShapeRadius = 2;
        public int cylinderShapeHeight = 3;
        public int cylinderShapeRadius = 2;
    }
}
