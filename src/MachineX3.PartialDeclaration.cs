using DriverLibrary;
using System.Runtime.CompilerServices;

namespace DriverLib.Engine
{
    public partial class MachineX3 : MachineBase
    {
    }
}
