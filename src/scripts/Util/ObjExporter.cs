using Data;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.Rendering;

namespace Util {
    /// <summary>
    /// Provides methods to export <see cref="VoxelMesh"/>s into an obj file.
    /// </summary>
    public static class ObjExporter {
        
        /// <summary>
        /// Converts the given <see cref="VoxelMesh"/> to an obj file and returns it as string.
        /// </summary>
        /// <param name="vm">The <see cref="VoxelMesh"/> to convert.</param>
        /// <param name="mtlFilename">The filename of the .mtl file associated with the <see cref="VoxelMesh"/>.</param>
        /// <param name="objName">The name of the obj used.</param>
        /// <returns>Returns the obj file as string.</returns>
        public static string VoxelMeshToObj(VoxelMesh vm, string mtlFilename, string objName) {
            // The temporary mesh exists only to collect the groups into submeshes and compute
            // normals, and it is destroyed once the text has been built.
            Mesh m = new Mesh();			
            // We need to use 32Bit linkage because our combined meshes may contain more then 65535 vertices
            // 16Bit linkage is not enough
            m.indexFormat = IndexFormat.UInt32; 
			
            List<Vector3> vertices = new List<Vector3>();
            List<int> triangles = new List<int>();
            List<Vector2> uvs = new List<Vector2>();
            List<SubMeshDescriptor> submeshes = new List<SubMeshDescriptor>();
            
            // The start index of each submesh inside the combined triangle list.
            int previousTrianglesLength = 0;
            
            // Each entry of vm.meshs becomes one submesh, so vm.materials must have at least as
            // many entries as there are groups.
            for (int i = 0; i < vm.meshs.Count; i++) {
                var meshes = vm.meshs[i];
                List<Vector3> subVertices = new List<Vector3>();
                List<int> subTriangles = new List<int>();
                List<Vector2> subUvs = new List<Vector2>();
                
				Debug.Log(meshes.Count);

				foreach (var mesh in meshes) {
					int vCount = subVertices.Count;
                    subVertices.AddRange(mesh.vertices);
					foreach (int j in mesh.triangles) {
						// Indices are shifted past the vertices of earlier meshes in this group
						// (vCount) and of earlier groups (vertices.Count). For example, with 100
						// vertices from earlier groups and 8 already in this group, index 3
						// becomes 111.
						subTriangles.Add(j + vCount + vertices.Count);
					}

					subUvs.AddRange(mesh.uv);
				}
                // This is read before the group's triangles are appended, so it is the submesh
                // start. For example, groups of 30 and 12 indices give starts 0 and 30.
                previousTrianglesLength= triangles.Count;
                vertices.AddRange(subVertices);
                triangles.AddRange(subTriangles);
                uvs.AddRange(subUvs);

                var submesh = new UnityEngine.Rendering.SubMeshDescriptor(previousTrianglesLength, subTriangles.Count, MeshTopology.Triangles);
                submeshes.Add(submesh);
            }
            
            m.vertices = vertices.ToArray();
            m.triangles = triangles.ToArray();
            m.uv = uvs.ToArray();
            // The submesh count is set before SetSubMesh, because SetSubMesh only accepts indices
            // below subMeshCount.
            m.subMeshCount = submeshes.Count;
            m.RecalculateNormals();
            
            for (int i = 0; i < submeshes.Count; i++) {
                m.SetSubMesh(i, submeshes[i], UnityEngine.Rendering.MeshUpdateFlags.Default);
            }
            
            var obj = MeshToString(m, vm.materials.ToArray(),mtlFilename, objName);
            Object.Destroy(m);
            return obj;
        }

        /// <summary>
        /// Combines the given <see cref="MeshFilter"/> and <see cref="Renderer"/> and its child <see cref="MeshFilter"/>s and <see cref="Renderer"/>s  together.
        /// </summary>
        /// <param name="parentFilter">The <see cref="MeshFilter"/> of the parent <see cref="GameObject"/>.</param>
        /// <param name="parentRenderer">The <see cref="Renderer"/> of the parent <see cref="GameObject"/>.</param>
        public static void CombineChildrenMeshs(MeshFilter parentFilter, Renderer parentRenderer) {
            // The parent's own filter and renderer are skipped below, so only child geometry and
            // materials end up in the result.
            GameObject gameObject = parentFilter.gameObject;
            MeshFilter[] meshFilters = gameObject.GetComponentsInChildren<MeshFilter>(false);
            Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>(false);

            // Holds distinct materials in first-seen order. That order becomes both the submesh
            // order and the parent's material order.
            List<Material> materials = new List<Material>();
            //gets the materials from all renderers
            foreach (Renderer renderer in renderers) {
                if (renderer.transform == gameObject.transform) continue;
                
                foreach (Material material in renderer.sharedMaterials) {
                    if (!materials.Contains(material)) {
                        materials.Add(material);
                    }
                }
            }
            // combines the meshes with the same material(submesh)
            List<Mesh> meshesToCombine = new List<Mesh>();
            foreach (Material material in materials) {
                List<CombineInstance> combines = new List<CombineInstance>();
                
                foreach (MeshFilter meshFilter in meshFilters) {

                    if (meshFilter.transform == gameObject.transform) continue;
                    
                    Renderer renderer = meshFilter.GetComponent<Renderer>();
                    if (renderer == null) {
                        Debug.LogError(meshFilter.name + " has no MeshRenderer");
                        continue;
                    }
                    
                    Material[] sharedMaterials = renderer.sharedMaterials;

                    for (int materialIndex = 0; materialIndex < sharedMaterials.Length; materialIndex++) {
                        //ignores all meshes that have not the material we want
                        if (sharedMaterials[materialIndex] != material) continue;
                        
                        // Each child submesh is baked into world space with its own transform, so
                        // the parent's transform is applied again when the combined mesh is drawn.
                        CombineInstance combine = new CombineInstance {
                            mesh = meshFilter.sharedMesh,
                            subMeshIndex = materialIndex,
                            
                            transform = meshFilter.transform
                                .localToWorldMatrix
                        };
                        combines.Add(combine);
                    }
                }
                
                //combines all meshes with the same material
                Mesh combinedMesh = new Mesh();
                // Merging here collapses every part with this material into a single submesh.
                combinedMesh.CombineMeshes(combines.ToArray(), true);
                
                meshesToCombine.Add(combinedMesh);
            }
			
            //combines all combined meshes into one mesh
            List<CombineInstance> finalCombines= new List<CombineInstance>();
            foreach (Mesh sharedMesh in meshesToCombine) {
                // Submesh 0 is the only one, because each mesh was merged just above. The identity
                // matrix is used because the parts are already in world space.
                CombineInstance combine = new CombineInstance() {
                    mesh = sharedMesh,
                    subMeshIndex = 0,
                    transform = Matrix4x4.identity
                };
                finalCombines.Add(combine);
            }

            //assigns the combined mesh and the materials to the parent
            parentFilter.sharedMesh = new Mesh();
			// With merging off, the result keeps one submesh per material, at the same index as in
			// the materials list.
			parentFilter.sharedMesh.CombineMeshes(finalCombines.ToArray(), false);
            foreach (Mesh mesh in meshesToCombine) {
                Object.Destroy(mesh);
            }
            
            // The materials are assigned in the list order so that material i lines up with
            // submesh i.
            parentRenderer.sharedMaterials = materials.ToArray();
        }

        /// <summary>
        /// Converts the given <see cref="MeshFilter"/> into an obj file and returns it as string.
        /// </summary>
        /// <param name="mf">The <see cref="MeshFilter"/> to convert.</param>
        /// <param name="mtlFilename">The name of the mtl file associated with the given <see cref="MeshFilter"/>.</param>
        /// <param name="objName">The name of the obj file.</param>
        /// <returns>Returns the obj file as string.</returns>
        public static string MeshToString(MeshFilter mf, string mtlFilename, string objName) {
            Mesh m = mf.sharedMesh;
            Material[] mats = mf.GetComponent<Renderer>().sharedMaterials;
            return MeshToString(m, mats, mtlFilename, objName);
        }
        
        /// <summary>
        /// Converts the given <see cref="Mesh"/> into an obj file and returns it as string.
        /// </summary>
        /// <param name="m">The <see cref="Mesh"/> to convert.</param>
        /// <param name="mats">The materials assigned to this <see cref="Mesh"/>.</param>
        /// <param name="mtlFilename">The name of the mtl file associated with the given <see cref="Mesh"/>.</param>
        /// <param name="objName">The name of the obj file</param>
        /// <returns>Returns the obj file as string.</returns>
        public static string MeshToString(Mesh m, Material[] mats, string mtlFilename, string objName) {
			StringBuilder sb = new StringBuilder();

			// The mtllib name gets ".mtl" appended here, so callers pass it without the extension.
			sb.Append("mtllib ").Append(mtlFilename).Append(".mtl").Append("\n\n");
			
			sb.Append("g ").Append(objName).Append("\n\n");
			
			//add all vertices
			foreach(Vector3 v in m.vertices) {
                // The invariant culture keeps '.' as the decimal separator whatever the system
                // locale is.
                sb.Append(string.Format(CultureInfo.InvariantCulture, "v {0} {1} {2}\n",v.x,v.y,v.z));
			}
			sb.Append("\n");
			//add all normals
			foreach(Vector3 v in m.normals) {
                sb.Append(string.Format(CultureInfo.InvariantCulture, "vn {0} {1} {2}\n",v.x,v.y,v.z));
			}
			sb.Append("\n");
			//add all uvs
			foreach(Vector2 v in m.uv) {
                sb.Append(string.Format(CultureInfo.InvariantCulture, "vt {0} {1}\n",v.x,v.y));
			}
            
            //for every material used in this mesh group the vertices
			for (int material = 0; material < m.subMeshCount; material++) {
				sb.Append("\n");
				sb.Append("usemtl ").Append(mats[material].name).Append("\n");
				sb.Append("usemap ").Append(mats[material].name).Append("\n");

				int[]	triangles = m.GetTriangles(material);
				for (int i = 0; i < triangles.Length; i += 3) {
                    // OBJ indices are 1-based. Vertex, uv and normal arrays are indexed per
                    // vertex, so one index serves all three. For example, triangle 0,1,2 is
                    // written as "f 1/1/1 2/2/2 3/3/3".
                    sb.Append(string.Format(CultureInfo.InvariantCulture, "f {0}/{0}/{0} {1}/{1}/{1} {2}/{2}/{2}\n",triangles[i] + 1, triangles[i + 1] + 1, triangles[i + 2] + 1));
				}
			}
			
            return sb.ToString();
        }
        
        /// <summary>
        /// Converts the given <see cref="Renderer"/> into an mtl file and returns it as string.
        /// </summary>
        /// <param name="renderer">The <see cref="Renderer"/> to convert.</param>
        /// <returns>Returns the mtl file as string.</returns>
        public static string MaterialsToString(Renderer renderer) {
            return MaterialsToString(renderer.sharedMaterials);
        }

        /// <summary>
        /// Converts the given <see cref="Material"/>s into an mtl file and returns it as string.
        /// </summary>
        /// <param name="materials">The <see cref="Material"/>s to convert.</param>
        /// <returns>Returns the mtl file as string.</returns>
        public static string MaterialsToString(Material[] materials) {
            StringBuilder sb = new StringBuilder();
            foreach (var m in materials) {
                sb.Append("newmtl ").Append(m.name).Append("\n");
				
                // write color
                sb.Append(string.Format(CultureInfo.InvariantCulture, "Kd {0} {1} {2}\n",m.color.r, m.color.g, m.color.b));
                sb.Append("\n");
            }
            
            return sb.ToString();
        }
    }
}
