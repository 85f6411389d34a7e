// Stand-in for the maker's DriverLibrary.Device.ZMotionIO.ActAxisAbsMove: moves the axis of that id to a position.
namespace DriverLibrary.Device.ZMotionIO
{
    public partial class ActAxisAbsMove : ActionBase
    {
        public int AxisId { get; }
        public double Position { get; }
        public ActAxisAbsMove(int axisId, double position, int speedRatio, float maxSpeed, float acc, float accuracy) { AxisId = axisId; Position = position; }

        public override ErrCode Execute()
        {
            HXAxis axis = XMotionManager.FindAxis(AxisId);
            if (axis == null) return ErrCode.AxisNotFound;
            return axis.MoveTo((float)Position) ? ErrCode.Success : ErrCode.MoveFailed;
        }
    }
}
