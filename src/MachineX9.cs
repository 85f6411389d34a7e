
/*
 * Gives the partial MachineX9 class one protected flag.
 */
namespace DriverLib.Engine
{
    public partial class MachineX9 : MachineBase
    {
        /// <summary>
        /// Starts false; subclasses can read or change it.
        /// </summary>
        protected bool isXYMoveAsync = false;
    }
}
