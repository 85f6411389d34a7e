// Stand-in for the maker's answer to a gripper command write.
namespace DriverLibrary
{
    public partial class GripperWriteResult
    {
        public bool Done { get; set; }
    }
}
