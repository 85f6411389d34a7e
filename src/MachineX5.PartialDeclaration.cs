namespace DriverLib.Engine;

using DriverLibrary;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

public partial class MachineX5 : MachineBase
{
}
