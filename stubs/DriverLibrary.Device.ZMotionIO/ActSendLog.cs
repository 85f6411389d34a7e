// Stand-in for the maker's DriverLibrary.Device.ZMotionIO.ActSendLog: a step that writes a log line.
namespace DriverLibrary.Device.ZMotionIO
{
    public partial class ActSendLog : ActionBase
    {
        public string Message { get; }
        public ActSendLog(string message) { Message = message; }
        public override ErrCode Execute() { System.Diagnostics.Trace.WriteLine(Message); return ErrCode.Success; }
    }
}
