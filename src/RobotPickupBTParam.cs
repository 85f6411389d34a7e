using System.Threading;
using DriverLibrary;

namespace DriverLib.Engine
{
    /// <summary>
    /// The working state of one X3 tip pick-up (MachineX3.LoadTip): the request, the machine,
    /// the cancellation source of its monitor and the heights and offsets the steps use.
    /// </summary>
    public class RobotPickupBTParam
    {
        public LoadTipsMParamSH Param { get; set; }
        public MachineX3 MachineS { get; set; }
        public CancellationTokenSource Ct { get; set; }
        /// <summary>Safe Z the usable channels are raised to before travel.</summary>
        public float ToCatchH { get; set; }
        /// <summary>The point the arm runs to: XY of the rack, Z of the first position.</summary>
        public Point3D Point3DOfRuning { get; set; }
        /// <summary>Approach and press margins of load types 1, 2 and 3.</summary>
        public float Z12 { get; set; }
        public float H10 { get; set; }
        public float H12 { get; set; }

        /// <summary>
        /// The monitor LoadTip runs beside the pick-up under Ct. Interrupts are answered by the
        /// machine's own checks between the steps, so it has nothing more to watch.
        /// </summary>
        public void X10()
        {
        }
    }
}
