// Stand-in for the maker's DriverLibrary.Device.ZMotionIO.ActAxisMove: moves the axis of that id to a position
// at a speed ratio (the short form of ActAxisAbsMove).
namespace DriverLibrary.Device.ZMotionIO
{
    public partial class ActAxisMove : ActionBase
    {
        public int AxisId { get; }
        public float Position { get; }
        public ActAxisMove(int axisId, float position, int speedRatio) { AxisId = axisId; Position = position; }

        public override ErrCode Execute()
        {
            HXAxis axis = XMotionManager.FindAxis(AxisId);
            if (axis == null) return ErrCode.AxisNotFound;
            return axis.MoveTo(Position) ? ErrCode.Success : ErrCode.MoveFailed;
        }
    }
}
