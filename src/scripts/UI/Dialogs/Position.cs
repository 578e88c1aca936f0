namespace UI.Dialogs
{
    /// <summary>
    /// An enumerator that determines positions for, for example, buttons against a drawing area on left, right, up, and down sides.
    /// </summary>
    public enum Position
    {
        /// <summary>
        /// LEFT is the zero value, so an unset position field means left.
        /// </summary>
        LEFT,
        RIGHT,
        UP,
        DOWN
    }
}
