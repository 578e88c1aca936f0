/*
 * Draws a voxel grid with one prefab instance per occupied cell instead of merged meshes. Each
 * instance gets a collider and a material loaded from Resources by the voxel's material name.
 * Materials are cached by name, so each name is loaded only once while this view exists.
 */
using System.Collections.Generic;
using UnityEngine;
using Data;

namespace VoxelEditor
{
    public class VoxelGridViewLego : VoxelGridView
    {
        /// <summary>
        /// Prefab instantiated once per occupied cell; it needs a Renderer for the material to be
        /// set.
        /// </summary>
        [SerializeField] private GameObject voxel;
        private Dictionary<string, Material> materialByName;
        
        /// <summary>
        /// Sets configuration itself and creates no VoxelMesh, because this view never builds
        /// merged meshes.
        /// </summary>
        private void Awake()
        {
            configuration = Configuration.Instance;
            materialByName = new Dictionary<string, Material>();
        }

        public override void CreateCubesFromVoxelGrid(VoxelGrid grid)
        {
            // All children, colliders and cubes alike, are destroyed and rebuilt on every call.
            DestroyAllCubes();

            for (int x = 0; x < grid.dimension.x; x++)
            {
                for (int y = 0; y < grid.dimension.y; y++)
                {
                    for (int z = 0; z < grid.dimension.z; z++)
                    {
                        var voxel = grid.GetVoxelUnchecked(x, y, z);
                        if (voxel.HasValue)
                        {
                            var pos = Util.VoxelUtil.VoxelPositionToUnityPosition(new Vector3Int(x, y, z));
                            CreateCollider(pos);
                            // The cube is placed at the same position as its collider and is not
                            // scaled by VoxelScale, unlike the collider.
                            var cube = Instantiate(this.voxel, pos, Quaternion.identity, transform);
                            // Resources.Load returns null for a missing asset, and that null is
                            // also cached under the name, so a missing material is not looked up
                            // again.
                            if (!materialByName.ContainsKey(voxel.Value.material))
                            {
                                materialByName[voxel.Value.material] =
                                    Resources.Load<Material>("Materials/" + voxel.Value.material);
                            }
                            // Assigning to material gives each renderer its own material instance.
                            cube.GetComponent<Renderer>().material = materialByName[voxel.Value.material];
                        }
                    }
                }
            }
        }

        private void DestroyAllCubes()
        {
            foreach (Transform cube in transform)
            {
                Destroy(cube.gameObject);
            }
        }

        private void CreateCollider(Vector3 cubePos)
        {
            var voxelCollider = Instantiate(voxelColliderPrefab, cubePos, Quaternion.identity, transform);
            voxelCollider.transform.localScale *= configuration.Settings.VoxelScale;
        }
    }
}
