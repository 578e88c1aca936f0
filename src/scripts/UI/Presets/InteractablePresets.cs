namespace UI
{
    /// <summary>
    /// An interface used on objects that can be activated by being clicked or pressed on.
    /// Example: Button
    /// </summary>
    public interface IActivatable
    {
        /// <summary>
        /// The property has a setter, so implementers must allow the state to be written as well as
        /// read.
        /// </summary>
        bool Active { get; set; }
    }

    /// <summary>
    /// An interface used on objects that can be locked and deactivated from user interaction entirely.
    /// </summary>
    public interface ILockable
    {
        bool Locked { get; set; }
    }
}
