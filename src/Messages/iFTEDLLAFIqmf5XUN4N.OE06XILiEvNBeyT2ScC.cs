// Start-up hook the engine calls alongside its hidden strings; it does nothing (no text is kept here).
namespace DriverLib.Engine.iFTEDLLAFIqmf5XUN4N
{
    /// <summary>Runtime start-up hook the code calls; there is nothing to start, so it does nothing.</summary>
    internal static partial class OE06XILiEvNBeyT2ScC
    {
        internal static void kLjw4iIsCLsZtxc4lksN0j() { }
    }
}
