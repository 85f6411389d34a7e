// Stand-in for the maker's DriverLibrary.Device.ZMotionIO.ActionBase: one step of a motion-card action list.
namespace DriverLibrary.Device.ZMotionIO
{
    public abstract partial class ActionBase
    {
        /// <summary>Runs the step at once and returns its result.</summary>
        public abstract ErrCode Execute();
    }
}
