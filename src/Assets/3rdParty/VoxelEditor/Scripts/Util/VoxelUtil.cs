/*
 * Converts between world positions and integer grid cells, with the grid centred on the world
 * origin and each cell VoxelScale wide. It also checks a cell against the grid bounds.
 */
using Data;
using UnityEngine;
using VoxelEditor.JALLELIXTools;

namespace VoxelEditor.Util
{
    public static class VoxelUtil
    {
        public static Vector3Int UnityPositionToVoxelPosition(Vector3 pos)
        {
            Vector3 offset = 0.5f * (Vector3) Configuration.Instance.Settings.GridDimension;
            Vector3 p = pos / Configuration.Instance.Settings.VoxelScale + offset - Vector3.one / 2;

            // the nearest voxel; a point halfway between two (Vector3.zero in an even grid) belongs to the lower one
            return new Vector3Int(Mathf.CeilToInt(p.x - 0.5f), Mathf.CeilToInt(p.y - 0.5f), Mathf.CeilToInt(p.z - 0.5f));
        }


        public static Vector3 VoxelPositionToUnityPosition(Vector3Int pos)
        {
            // Cell centres sit half a cell in from the grid's corner. For example, a 4-wide grid
            // at scale 1 puts cell 0 at -1.5 and cell 3 at 1.5.
            Vector3 center = 0.5f * (Vector3) Configuration.Instance.Settings.GridDimension;

            return ((Vector3) pos - center + Vector3.one / 2) * Configuration.Instance.Settings.VoxelScale;
        }

        public static bool IsValidVoxelPosition(Vector3Int pos, Vector3Int gridDimension)
        {
            return pos.x >= 0 && pos.x < gridDimension.x
                              && pos.y >= 0 && pos.y < gridDimension.y
                              && pos.z >= 0 && pos.z < gridDimension.z;
        }
    }
}
