// Stand-in for the maker's DriverLibrary.Device.ZMotionIO.ActRetryExecWithStatus: runs a sequence, retrying
// it while it fails, and keeps the last result as its Status.
namespace DriverLibrary.Device.ZMotionIO
{
    public partial class ActRetryExecWithStatus : ActionBase
    {
        private readonly ActRetryExec retry;
        public ErrCode Status { get; private set; }
        public ActRetryExecWithStatus(int retries, ActSeq seq) { retry = new ActRetryExec(seq, retries); }
        public override ErrCode Execute() => Status = retry.Execute();
    }
}
