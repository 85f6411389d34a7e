/*
 * Contributes one protected boolean flag, starting false, to the partial MachineX5 class.
 */
using DataRWDalDrive;
using DriverLibrary;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class MachineX5 : MachineBase
    {
        protected bool isXYMoveAsync = false;
    }
}
