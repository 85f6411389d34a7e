// Stand-in for the maker's DriverLibrary.HXGripper: the T200 gripper's transfer heights (config/T200).
namespace DriverLibrary
{
    public partial class HXGripper
    {
        public bool HasGripper { get; set; }
        public float StartPosZ { get; set; }
        public float GripTransferZOffset { get; set; }
        public float TransferStartPosZ { get; set; }
    }
}
