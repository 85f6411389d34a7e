namespace DriverLib
{
    /// <summary>Gripper moves the engine signals on the interrupt bus.</summary>
    public enum GripperMoveType
    {
        Up,
        Down
    }
}
