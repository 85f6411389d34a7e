using System;

namespace DriverLib.Engine
{
    /// <summary>
    /// Gripper head parameters read by Gripper_OutToHome and ResetGripPosition: the arm, the
    /// grip command's volume, time and four force values, and the Grab axis target when reset.
    /// </summary>
    public class GripperParam : MParam
    {
        public int armId { get; set; }
        public float volTeGrip { get; set; }
        public float grabTime { get; set; }
        public Tuple<float, float, float, float> gripForce { get; set; } = Tuple.Create(0f, 0f, 0f, 0f);
        public float OutdexMair { get; set; }
    }
}
