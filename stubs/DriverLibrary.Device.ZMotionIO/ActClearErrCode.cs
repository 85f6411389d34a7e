// Stand-in for the maker's DriverLibrary.Device.ZMotionIO.ActClearErrCode: clears the motion card's error code.
namespace DriverLibrary.Device.ZMotionIO
{
    public partial class ActClearErrCode : ActionBase
    {
        public override ErrCode Execute() { XMotionManager.LastErrCode = ErrCode.Success; return ErrCode.Success; }
    }
}
