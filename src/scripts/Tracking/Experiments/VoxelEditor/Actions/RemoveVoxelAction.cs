using Data;

namespace VoxelEditor.Actions
{
    public class RemoveVoxelAction : GridAction
    {
        private readonly Voxel voxel;

        public RemoveVoxelAction(VoxelGrid grid, Voxel voxel) : base(grid)
        {
            this.voxel = voxel;
        }

        protected override void Apply()
        {
            Set(voxel.position, null);
        }

        public override string GetName()
        {
            return "Remove Voxel";
        }
    }
}
