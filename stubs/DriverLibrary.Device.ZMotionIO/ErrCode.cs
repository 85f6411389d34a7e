// Stand-in for the maker's DriverLibrary.Device.ZMotionIO.ErrCode: the result code of a motion-card action.
namespace DriverLibrary.Device.ZMotionIO
{
    public enum ErrCode
    {
        Success = 0,
        RequestCancel,
        BarCodeScanFailed,
        AxisNotFound,
        MoveFailed,
        NotConnected,
        ProcessFailed
    }
}
