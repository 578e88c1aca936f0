namespace VoxelEditor.Actions
{
    /// <summary>
    /// Enumerator used for determining the axis that will be distorted and inverted when using the mirror tool.
    /// </summary>
    public enum MirrorAxis
    {
        /// <summary>
        /// X is the zero value, so an unset axis field means X.
        /// </summary>
        X,
        Y,
        Z,
        RX,
        RY,
        RZ
    }
}
