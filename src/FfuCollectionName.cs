namespace DriverLib.Engine
{
    /// <summary>
    /// Axis sets of the MITAFEN pick unit on the motion card, by set Id (config/MITAFEN Components.place.json):
    /// the pre-pick X/Y/Z axes and the shaker's top, centre, left and right parts.
    /// </summary>
    public enum FfuCollectionName
    {
        PrePosX = 31,
        PrePosY = 32,
        PrePosZ = 33,
        ShakerTop = 34,
        ShakerCenter = 35,
        ShakerLeft = 36,
        ShakerRight = 37
    }
}
