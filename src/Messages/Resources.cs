// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    /// <summary>
    /// The same table as <see cref="Properties.Resources"/>, for files in DriverLib.Engine that name
    /// <c>Resources</c> without importing DriverLib.Engine.Properties. It adds no members.
    /// </summary>
    internal sealed partial class Resources : Properties.Resources
    {
        private Resources() { }
    }
}
