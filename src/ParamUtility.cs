using DriverLibrary;

namespace DriverLib.Engine
{
    /// <summary>
    /// Values the NucleicAcid_1 dispense derives from a channel.
    /// </summary>
    public static class ParamUtility
    {
        /// <summary>The plunger position of the channel: the start height of a strong dispense.</summary>
        public static float GetTipMinOrMaxLocation(HXTip tip) => tip.Position;
    }
}
