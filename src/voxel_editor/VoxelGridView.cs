/*
 * Draws a voxel grid as child objects of this transform. Every redraw destroys all children and
 * then adds one scaled collider per occupied cell for hit testing. The visible surface comes from
 * merged meshes that VoxelMesh builds, one renderer per mesh using the material of its group.
 */
using Data;
using UnityEngine;
using UnityEngine.Serialization;

namespace VoxelEditor
{
    public class VoxelGridView : MonoBehaviour
    {
        protected Configuration configuration;
        
        [SerializeField] protected GameObject voxelMeshViewPrefab;
        [SerializeField] protected GameObject voxelColliderPrefab;

        /// <summary>
        /// Replaced in Awake with a new VoxelMesh, so any value set in the inspector is not kept.
        /// </summary>
        [SerializeField] protected VoxelMesh voxelMesh;

        private void Awake()
        {
            voxelMesh = new VoxelMesh();
            configuration = Configuration.Instance;
        }

        /// <summary>
        /// Rebuilds everything from scratch on every call, so the cost grows with the grid volume
        /// rather than with the size of the change.
        /// </summary>
        public virtual void CreateCubesFromVoxelGrid(VoxelGrid grid)
        {
            // Destroy takes effect at the end of the frame, so the old children still exist while
            // the new ones are added.
            DestroyAllCubes();

            for (int x = 0; x < grid.dimension.x; x++)
            {
                for (int y = 0; y < grid.dimension.y; y++)
                {
                    for (int z = 0; z < grid.dimension.z; z++)
                    {
                        // Only occupied cells get a collider, so rays from the tools hit filled
                        // voxels only.
                        if (grid.GetVoxelUnchecked(x, y, z).HasValue)
                        {
                            var pos = Util.VoxelUtil.VoxelPositionToUnityPosition(new Vector3Int(x, y, z));
                            CreateCollider(pos);
                        }
                    }
                }
            }
            
            voxelMesh.UpdateMesh(grid, configuration.Settings.VoxelScale);
            // meshs and materials are indexed in parallel: every mesh in group index is drawn with
            // materials[index].
            for (int index = 0; index < voxelMesh.meshs.Count; index++)
            {
                foreach (var mesh in voxelMesh.meshs[index])
                {
                    // Mesh views sit at the origin with no rotation, so the vertex positions from
                    // VoxelMesh are used as they are.
                    var meshView = Instantiate(voxelMeshViewPrefab, Vector3.zero, Quaternion.identity, transform);
                    meshView.GetComponent<MeshFilter>().sharedMesh = mesh;
                    meshView.GetComponent<MeshRenderer>().sharedMaterial = voxelMesh.materials[index];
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
            // Multiplies the prefab's own scale, so the collider size is the prefab scale times
            // VoxelScale.
            voxelCollider.transform.localScale *= configuration.Settings.VoxelScale;
        }
    }
}
