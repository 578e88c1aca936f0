/*
 * Recolours voxels by material name. A ray picks the voxel under the pointer, and then either
 * every voxel of that material or only the hit one takes the selected material. Each change is
 * wrapped in a MaterialChangeAction and executed through the shared action manager, so it joins
 * the undo history, and the view is then rebuilt from the grid.
 */
using System.Collections.Generic;
using Data;
using UnityEngine;
using VoxelEditor.Actions;
using VoxelEditor.Util;

namespace VoxelEditor.JALLELIXTools
{
    public class ChangeMaterialTool : VoxelTool
    {
        public ChangeMaterialTool(VoxelGrid grid, LayerMask voxelModelLayerMask, VoxelGridView view) : base(grid,
            voxelModelLayerMask, view)
        {
        }

        public void TryChangeMaterial(Ray r, bool all = true)
        {
            if (!Physics.Raycast(r, out var hit, 200, voxelModelLayerMask))
            {
                return;
            }

            // Unlike adding, no normal offset is applied: the hit cube's own cell is the target.
            var hitVoxel = VoxelUtil.UnityPositionToVoxelPosition(hit.transform.position);

            if (!VoxelUtil.IsValidVoxelPosition(hitVoxel, config.Settings.GridDimension))
            {
                return;
            }

            var voxel = grid.GetVoxelUnchecked(hitVoxel);
            // A hit on a collider whose cell holds no voxel does nothing and plays no sound.
            if (voxel.HasValue)
            {
                if (all)
                {
                    PlaySound(SoundType.RECOLOR_MULTI);
                    ChangeAllMaterial(voxel.Value.material, config.EditorConfig.selectedMaterial.name);
                }
                else
                {
                    PlaySound(SoundType.RECOLOR_SINGLE);
                    ChangeSingleMaterial(voxel.Value.material, config.EditorConfig.selectedMaterial.name,
                        hitVoxel);
                }
            }
        }


        private void ChangeAllMaterial(string oldMaterial, string newMaterial)
        {
            MaterialChangeAction action = new MaterialChangeAction(grid, oldMaterial, newMaterial);
            actionManager.Execute(action);
            view.CreateCubesFromVoxelGrid(grid);
        }

        private void ChangeSingleMaterial(string oldMaterial, string newMaterial, Vector3Int position)
        {
            // Passing a one-element position list limits the action to that single cell.
            MaterialChangeAction action = new MaterialChangeAction(grid, oldMaterial, newMaterial, new List<Vector3Int>()
            {
                position
            });
            actionManager.Execute(action);
            view.CreateCubesFromVoxelGrid(grid);
        }
    }
}
