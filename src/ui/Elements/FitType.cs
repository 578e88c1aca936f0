namespace UI.Elements
{
    /// <summary>
    /// An enumerator of different grid scale types.
    /// </summary>
    public enum FitType
    {
        /// <summary>
        /// UNIFORM is the zero value, so an unset fit type field means UNIFORM.
        /// </summary>
        UNIFORM,
        WIDTH,
        HEIGHT,
        FIXED_ROWS,
        FIXED_COLUMNS
    }
}
