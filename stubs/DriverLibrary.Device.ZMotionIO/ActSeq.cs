// Stand-in for the maker's DriverLibrary.Device.ZMotionIO.ActSeq: steps run in order; the first failure ends it.
using System.Collections;
using System.Collections.Generic;

namespace DriverLibrary.Device.ZMotionIO
{
    public partial class ActSeq : ActionBase, IEnumerable<ActionBase>
    {
        private readonly List<ActionBase> steps = new List<ActionBase>();
        public void Add(ActionBase step) => steps.Add(step);
        public IEnumerator<ActionBase> GetEnumerator() => steps.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => steps.GetEnumerator();

        public override ErrCode Execute()
        {
            foreach (ActionBase step in steps)
            {
                ErrCode code = step.Execute();
                if (code != ErrCode.Success) return code;
            }
            return ErrCode.Success;
        }
    }
}
