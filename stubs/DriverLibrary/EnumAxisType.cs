// Stand-in for the maker's axis-role names as the NucleicAcid_2 machine reads them.
namespace DriverLibrary
{
    public static partial class EnumAxisType
    {
        public const AxisType Gripper = AxisType.Gripper;
        public const AxisType GripperLeft = AxisType.GripperLeft;
        public const AxisType TipLeft = AxisType.TipLeft;
    }
}
