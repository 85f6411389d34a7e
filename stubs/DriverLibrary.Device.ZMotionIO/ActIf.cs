// Stand-in for the maker's DriverLibrary.Device.ZMotionIO.ActIf: runs its step only when the condition holds.
using System;

namespace DriverLibrary.Device.ZMotionIO
{
    public partial class ActIf : ActionBase
    {
        private readonly Func<bool> condition;
        private readonly ActionBase step;
        public ActIf(Func<bool> condition, ActionBase step) { this.condition = condition; this.step = step; }
        public override ErrCode Execute() => condition() ? step.Execute() : ErrCode.Success;
    }
}
