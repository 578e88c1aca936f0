/*
 * Holds two controls for the editor. LockCamera switches the rotate, move and zoom camera
 * behaviours on and off. ToolDirector creates one instance of each editing tool on a shared grid
 * and view, and sends each pointer ray to the tool chosen by the configured tool type. While
 * Locked is set, clicks do nothing. Mirroring is called directly and ignores the lock. A change of
 * tool type tells the volume tool to drop its selection when neither volume mode is active.
 */
using System;
using Util;
using UnityEngine;

namespace VoxelEditor
{
    public class LockCamera : MonoBehaviour
    {
        [SerializeField] private RotateGameObject rotate;
        [SerializeField] private Util.MoveCamera move;
        [SerializeField] private ZoomGameObject zoom;

        /// <summary>
        /// Each component is flipped on its own, so if they start out of step they stay out of
        /// step.
        /// </summary>
        public void Toggle()
        {
            rotate.enabled = !rotate.enabled;
            move.enabled   = !move.enabled;
            zoom.enabled   = !zoom.enabled;
        }
    }
    
    public class ToolDirector
    {
        /// <summary>
        /// When true, CallTool ignores every ray; it is flipped through
        /// VoxelGridController.ToggleToolLock.
        /// </summary>
        public bool Locked;
        
        private readonly JALLELIXTools.AddTool addTool;
        private readonly JALLELIXTools.RemoveTool removeTool;
        private readonly JALLELIXTools.VolumeTool volumeTool;
        private readonly JALLELIXTools.ChangeMaterialTool changeMaterialTool;
        private readonly JALLELIXTools.CubeShapeTool cubeShapeTool;
        private readonly JALLELIXTools.SphereShapeTool sphereShapeTool;
        private readonly JALLELIXTools.CylinderShapeTool cylinderShapeTool;
        private readonly JALLELIXTools.MirrorTool mirrorTool;

        private readonly Data.Configuration config;

        /// <summary>
        /// Every tool receives the same grid, layer mask and view, so replacing the grid means
        /// building a new director.
        /// </summary>
        public ToolDirector(Data.VoxelGrid grid, LayerMask voxelModelLayerMask,VoxelGridView view)
        {
            addTool = new JALLELIXTools.AddTool(grid, voxelModelLayerMask,view);
            removeTool = new JALLELIXTools.RemoveTool(grid, voxelModelLayerMask,view);
            volumeTool = new JALLELIXTools.VolumeTool(grid, voxelModelLayerMask,view);
            changeMaterialTool = new JALLELIXTools.ChangeMaterialTool(grid, voxelModelLayerMask, view);
            cubeShapeTool = new JALLELIXTools.CubeShapeTool(grid, voxelModelLayerMask, view);
            sphereShapeTool = new JALLELIXTools.SphereShapeTool(grid, voxelModelLayerMask, view);
            cylinderShapeTool = new JALLELIXTools.CylinderShapeTool(grid, voxelModelLayerMask, view);
            mirrorTool = new JALLELIXTools.MirrorTool(grid, voxelModelLayerMask, view);

            config = Data.Configuration.Instance;
            // Subscribes to tool changes on the configuration singleton, which outlives any single
            // director.
            config.EditorConfig.OnChangeTool += ChangedTool;
        }
        
        public void CallTool(Ray pointerRay)
        {
            // The lock is checked before the tool type, so no tool runs while locked.
            if (Locked) 
                return;
            
            switch (config.EditorConfig.ToolType)
            {
                case ToolType.ADD:
                    addTool.TryAddVoxel(pointerRay);
                    break;
                case ToolType.REMOVE:
                    removeTool.TryRemoveVoxel(pointerRay);
                    break;
                case ToolType.CHANGE_ALL:
                    // The same tool handles both modes; true is passed for CHANGE_ALL and false
                    // for CHANGE_SINGLE.
                    changeMaterialTool.TryChangeMaterial(pointerRay, true);
                    break;
                case ToolType.CHANGE_SINGLE:
                    changeMaterialTool.TryChangeMaterial(pointerRay, false);
                    break;
                case ToolType.ADD_VOLUME:
                    // ADD_VOLUME passes false and FILL_VOLUME passes true to the same volume tool.
                    volumeTool.TryAddVolume(pointerRay, false);
                    break;
                case ToolType.FILL_VOLUME:
                    volumeTool.TryAddVolume(pointerRay, true);
                    break;
                case ToolType.CUBE_SHAPE:
                    cubeShapeTool.TryCreateCube(pointerRay);
                    break;
                case ToolType.SPHERE_SHAPE:
                    sphereShapeTool.TryCreateSphere(pointerRay);
                    break;
                case ToolType.CYLINDER_SHAPE:
                    cylinderShapeTool.TryCreateCylinder(pointerRay);
                    break;
                // Any tool type not listed above, including ones mirroring may use, throws instead
                // of being ignored.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public void ChangedTool()
        {
            // The selection is kept while switching between ADD_VOLUME and FILL_VOLUME and dropped
            // for every other tool.
            if (config.EditorConfig.ToolType != ToolType.ADD_VOLUME && config.EditorConfig.ToolType != ToolType.FILL_VOLUME)
            {
                volumeTool.Deselect();
            }
        }

        /// <summary>
        /// Not guarded by Locked, so mirroring still works while the tool lock is on.
        /// </summary>
        public void MirrorAxis(Actions.MirrorAxis axis)
        {     
            mirrorTool.Mirror(axis);
        }
    }
}
