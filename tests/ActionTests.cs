/*
 * Drives the voxel actions and the voxel mesh directly on small 8×8×8 grids, without opening the
 * editor. NewGrid builds the starting grid, At reads one cell's material, and State joins the
 * grid's text with the shared added and removed counters, so one string comparison checks both.
 * The theory runs each action through an ActionManager and checks that undo returns exactly to the
 * before-state and redo exactly to the after-state. The facts check clipping at the grid edge,
 * mirroring in both directions and the quads the mesh builds.
 */
using System.Collections.Generic;
using System.Linq;
using Data;
using UnityEngine;
using VoxelEditor.Actions;
using VoxelEditor.Util;
using Xunit;

namespace Tests
{
    public class ActionTests : EditorTest
    {
        static VoxelGrid NewGrid(params (int x, int y, int z, string material)[] voxels)
        {
            var grid = new VoxelGrid(V(8, 8, 8));
            foreach (var v in voxels)
                grid.AddVoxelUnchecked(new Voxel { position = V(v.x, v.y, v.z), material = v.material, highlightedFace = HighlightedFace.NONE });
            return grid;
        }

        /// <summary>
        /// Empty cells give null, so a removed voxel reads as null rather than as a material.
        /// </summary>
        static string At(VoxelGrid grid, int x, int y, int z) => grid.GetVoxelUnchecked(x, y, z)?.material;

        /// <summary>
        /// The counters live in the shared configuration, so matching this string after Undo proves
        /// the counts were rolled back as well as the cells.
        /// </summary>
        static string State(VoxelGrid grid) => grid + " " + Config.AddedVoxel + " " + Config.RemovedVoxel;

        /// <summary>
        /// The grid starts with (1,1,1) and (2,1,1) white and (6,6,6) red. Both volumes cover the
        /// 3×3×3 box from 0 to 2: 27 cells, two of them taken, so 25 are added. AddVolume recolours
        /// (1,1,1) red, while FillVolume leaves it white. Mirror X copies x to 7−x, adding (6,1,1)
        /// and (5,1,1) and clearing (6,6,6). ChangePositions recolours only (2,1,1). The two
        /// volumes give their corners in opposite orders.
        /// </summary>
        [Theory]
        [InlineData("AddVoxel", 1, 0, "White")]
        [InlineData("RemoveVoxel", 0, 1, null)]
        [InlineData("ChangeAll", 0, 0, "Blue")]
        [InlineData("ChangePositions", 0, 0, "White")]
        [InlineData("AddVolume", 25, 0, "Red")]
        [InlineData("FillVolume", 25, 0, "White")]
        [InlineData("Sphere", 7, 0, "White")]
        [InlineData("Cylinder", 10, 0, "White")]
        [InlineData("Mirror", 2, 1, "White")]
        public void UndoAndRedoRestoreTheGridAndTheCounts(string kind, int added, int removed, string at111)
        {
            var grid = NewGrid((1, 1, 1, "White"), (2, 1, 1, "White"), (6, 6, 6, "Red"));
            IAction action = kind switch
            {
                "AddVoxel" => new AddVoxelAction(grid, new Voxel { position = V(3, 3, 3), material = "Red" }),
                "RemoveVoxel" => new RemoveVoxelAction(grid, grid.GetVoxelUnchecked(1, 1, 1).Value),
                "ChangeAll" => new MaterialChangeAction(grid, "White", "Blue"),
                "ChangePositions" => new MaterialChangeAction(grid, "White", "Blue", new List<Vector3Int> { V(2, 1, 1) }),
                "AddVolume" => new AddVolumeAction(grid, "Red", V(2, 2, 2), V(0, 0, 0)),
                "FillVolume" => new FillVolumeAction(grid, "Red", V(0, 0, 0), V(2, 2, 2)),
                "Sphere" => new CreateSphereAction(V(4, 4, 4), 1, "Red", grid),
                "Cylinder" => new CreateCylinderAction(grid, "Red", 1, 2, V(0, 1, 0), V(4, 4, 4)),
                _ => new MirrorAction(grid, MirrorAxis.X)
            };
            var manager = new ActionManager();
            var before = State(grid);
            manager.Execute(action);
            var after = State(grid);
            Assert.Equal((added, removed, at111), (Config.AddedVoxel, Config.RemovedVoxel, At(grid, 1, 1, 1)));
            // Every case must change the grid or the counters; otherwise the undo and redo checks
            // below would pass without proving anything.
            Assert.NotEqual(before, after);
            manager.Undo();
            Assert.Equal(before, State(grid));
            manager.Redo();
            Assert.Equal(after, State(grid));
        }

        [Fact]
        public void VolumesAndShapesAtTheEdgeWriteOnlyTheCellsInside()
        {
            var grid = NewGrid();
            // Only the part of the box inside the grid is written. Each axis from −2 to 1 keeps
            // just 0 and 1, so 2×2×2 = 8 cells.
            new AddVolumeAction(grid, "Red", V(-2, -2, -2), V(1, 1, 1)).Execute();
            Assert.Equal(8, Config.AddedVoxel);
            new CreateSphereAction(V(7, 7, 7), 2, "Red", grid).Execute();
            // The counter keeps adding across actions, so each check adds the new shape's cells to
            // the previous total.
            Assert.Equal(8 + 11, Config.AddedVoxel);
            new CreateCylinderAction(grid, "Red", 2, 3, V(1, 0, 0), V(7, 3, 0)).Execute();
            Assert.Equal(8 + 11 + 9, Config.AddedVoxel);
        }

        [Fact]
        public void MirrorCopiesOneHalfOverTheOther()
        {
            // Along an 8-wide x axis, X copies the left half onto the right as x to 7−x and clears
            // the right half: (1,2,3) reaches (6,2,3) and (6,0,0) goes.
            var grid = NewGrid((1, 2, 3, "Red"), (6, 0, 0, "White"));
            new MirrorAction(grid, MirrorAxis.X).Execute();
            Assert.Equal(new[] { "Red", "Red", null }, new[] { At(grid, 1, 2, 3), At(grid, 6, 2, 3), At(grid, 6, 0, 0) });
            // The copy carries its new position, not its source's.
            Assert.Equal(V(6, 2, 3), grid.GetVoxelUnchecked(6, 2, 3).Value.position);

            grid = NewGrid((1, 2, 3, "Red"), (6, 0, 0, "White"));
            // RX copies the other way, so (6,0,0) reaches (1,0,0) and (1,2,3) is cleared.
            new MirrorAction(grid, MirrorAxis.RX).Execute();
            Assert.Equal(new[] { null, "White", "White" }, new[] { At(grid, 1, 2, 3), At(grid, 1, 0, 0), At(grid, 6, 0, 0) });
        }

        [Fact]
        public void VoxelMeshHasAQuadForEachOpenFaceAndTheHighlightedOneInItsMaterial()
        {
            var grid = NewGrid((1, 1, 1, "White"));
            var mesh = new VoxelMesh();
            // Rebuilds the mesh on every call and counts one material's quads over all its
            // sub-meshes. Each quad is two triangles of three indices, hence the division by 6.
            int Quads(string material)
            {
                mesh.UpdateMesh(grid, 1);
                return mesh.meshs[mesh.materials.FindIndex(m => m.name == material)].Sum(m => m.triangles.Length) / 6;
            }

            Assert.Equal(6, Quads("White"));
            // Two touching voxels hide the faces they show each other: 12 − 2 = 10 quads.
            grid.AddVoxelUnchecked(new Voxel { position = V(2, 1, 1), material = "White", highlightedFace = HighlightedFace.NONE });
            Assert.Equal(10, Quads("White"));
            // Highlighting moves one face from the white material to the highlight material,
            // giving 9 and 1.
            grid.HighlightFace(V(1, 1, 1), HighlightedFace.BACKWARD);
            Assert.Equal(9, Quads("White"));
            Assert.Equal(1, Quads("Highlight"));
            // The backward face lies half a unit from the cell centre towards −z at scale 1, so
            // every highlight vertex shares that z.
            var z = VoxelUtil.VoxelPositionToUnityPosition(V(1, 1, 1)).z - 0.5f;
            Assert.All(mesh.meshs[mesh.materials.FindIndex(m => m.name == "Highlight")][0].vertices, v => Assert.Equal(z, v.z));
        }
    }
}
