using System.Collections.Generic;
using DefaultNamespace;
using Newtonsoft.Json;
using SimpleJSON;
using UnityEngine;
using Logger = JALLELIX.Toolut.Logger;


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
