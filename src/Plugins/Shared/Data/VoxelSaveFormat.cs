/*
 * Describes a voxel model as a dimension plus a voxel list, where each voxel stores a position, a
 * material and a highlighted face.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;


namespace Data
{
    [System.Serializable]
    public struct Voxel
    {
        public Vector3Int position;
        public string material;
        public HighlightedFace highlightedFace;
    }


    public struct VoxelSaveFormat
    {
        public Vector3Int dimension;
        public List<Voxel> voxels;
    }
}
