/*
 * Grid controller for the tutorial. At start it seeds one voxel at the cell holding the world
 * origin and switches to the add tool. It lets tasks test a pointer position for a voxel hit and
 * then forward accepted clicks to the base click handling.
 */
using Data;
using TalreVan;
using UnityEngine;
using UnityEngine.EventSystems;
using VoxelEditor.Util;

namespace VoxelEditor.Tutorial
{
    public class TutorialVoxelGridController : VoxelGridController
    {
        /// <summary>
        /// Hides the base Start and also keeps the inherited input field in step with input
        /// provider changes.
        /// </summary>
        protected new void Start()
        {
            InputController.Instance.OnProviderChanged += () =>
            {
                input = InputController.Instance.ActiveInputProvider;
            };


            grid.AddVoxelUnchecked(VoxelUtil.UnityPositionToVoxelPosition(Vector3.zero), config.EditorConfig.selectedMaterial);
            view.CreateCubesFromVoxelGrid(grid);
            Configuration.Instance.EditorConfig.ToolType = ToolType.ADD;
        }

        public void ValidClick(
            Vector2 pointerPos)
        {
            OnClick(pointerPos);
        }

        public bool IsValidVoxelClick(Vector2 pointerPos, out Vector3 hitPos, out Vector3 hitNormal)
        {
            var ray = mainCamera.ScreenPointToRay(pointerPos);
            hitPos = Vector3.negativeInfinity;
            hitNormal = Vector3.zero;

            // A UI layer hit rejects the click, as does a pointer over an EventSystem object
            // further down. A rejected click leaves the out values at negative infinity and zero.
            if (Physics.Raycast(ray, 200, uiLayerMask))
                return false;

            if (!Physics.Raycast(ray, out var hit, 200, voxelModeLayerMask))
            {
                return false;
            }

            if (EventSystem.current.IsPointerOverGameObject())
            {
                return false;
            }

            hitPos = hit.transform.position;
            hitNormal = hit.normal;
            return true;
        }
    }
}
