namespace DriverLib.Engine
{
    /// <summary>
    /// Card numbers (Id) of the MITAFEN pick unit's axes (config/MITAFEN Components.place.json): the right
    /// gripper's jaw (LEFT), the centre gripper's jaw (CENTER), its height axis, and the slot axes the pick
    /// parks first (SOLT1: shaker top, SOLT5: pick Z, SOLT7: shaker centre).
    /// </summary>
    public enum AXISID
    {
        SOLT5 = 24,
        LEFT = 26,
        SOLT1 = 27,
        SOLT7 = 28,
        CENTER = 31,
        HEIGTH = 32
    }
}
