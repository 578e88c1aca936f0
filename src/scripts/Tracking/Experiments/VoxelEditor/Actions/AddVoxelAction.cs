using Data;

namespace VoxelEditor.Actions
{
    public class AddVoxelAction : GridAction
    {
        private readonly Voxel voxel;

        public AddVoxelAction(VoxelGrid grid, Voxel voxel) : base(grid)
        {
            this.voxel = voxel;
        }

        protected override void Apply()
        {
            Set(voxel.position, voxel);
        }

        public override string GetName()
        {
            return "Add Voxel";
        }
    }
}
