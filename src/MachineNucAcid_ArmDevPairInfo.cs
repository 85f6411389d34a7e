using DriverLibrary;

namespace DriverLib.Engine
{
    /// <summary>
    /// The arm a NucleicAcid_1 job drives, found by its index.
    /// </summary>
    public class MachineNucAcid_ArmDevPairInfo
    {
        public AxisSet ArmDriveAxis { get; set; }
    }
}
