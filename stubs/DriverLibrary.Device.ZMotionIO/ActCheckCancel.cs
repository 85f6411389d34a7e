// Stand-in for the maker's DriverLibrary.Device.ZMotionIO.ActCheckCancel: a step that asks whether the list must stop.
using System;

namespace DriverLibrary.Device.ZMotionIO
{
    public partial class ActCheckCancel : ActionBase
    {
        private readonly Func<ErrCode> check;
        public ActCheckCancel(Func<ErrCode> check) { this.check = check; }
        public override ErrCode Execute() => check();
    }
}
