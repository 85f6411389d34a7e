// Stand-in for the maker's DriverLibrary.Device.ZMotionIO.ActRetryExec: runs a step, and again up to the given
// number of retries while it fails; the last result is the step's result.
namespace DriverLibrary.Device.ZMotionIO
{
    public partial class ActRetryExec : ActionBase
    {
        private readonly ActionBase step;
        private readonly int retries;
        public ActRetryExec(ActionBase step, int retries) { this.step = step; this.retries = retries; }

        public override ErrCode Execute()
        {
            ErrCode code = step.Execute();
            for (int i = 0; i < retries && code != ErrCode.Success && code != ErrCode.RequestCancel; i++)
                code = step.Execute();
            return code;
        }
    }
}
