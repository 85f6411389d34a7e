// Stand-in for the maker's DriverLibrary.Device.ZMotionIO.ActProcess: a step that runs a delegate; its return
// value (an ErrCode, or an int code where 0 is success) is the step's result, a delegate without one succeeds.
using System;
using System.Threading.Tasks;

namespace DriverLibrary.Device.ZMotionIO
{
    public partial class ActProcess : ActionBase
    {
        private readonly Func<ErrCode> run;

        public ActProcess(Action action) { run = () => { action(); return ErrCode.Success; }; }
        public ActProcess(Func<ErrCode> func) { run = func; }
        public ActProcess(Func<int> func) { run = () => func() == 0 ? ErrCode.Success : ErrCode.ProcessFailed; }
        public ActProcess(Func<Task> func) { run = () => { func().GetAwaiter().GetResult(); return ErrCode.Success; }; }
        public ActProcess(Func<Task<ErrCode>> func) { run = () => func().GetAwaiter().GetResult(); }

        public override ErrCode Execute() => run();
    }
}
