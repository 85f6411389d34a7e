// Start-up hook the engine calls alongside its hidden strings; it does nothing (no text is kept here).
namespace DriverLib.Engine.vkeisfLXpQ6Qy9ug83k
{
    /// <summary>Runtime start-up hook the code calls; there is nothing to start, so it does nothing.</summary>
    internal static partial class T67xShLq0RrOCOe8kh1
    {
        internal static void g2YyIMRzSIsZ0() { }
    }
}
