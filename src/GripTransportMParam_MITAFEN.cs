namespace DriverLib.Engine
{
    /// <summary>
    /// Place parameters of the MITAFEN transfer gripper: the jaw position holding the part, the parking
    /// (eat) height and place height, the Y/Z travel target, the jaw opening and the speeds.
    /// </summary>
    public class GripTransportMParam_MITAFEN : GripTransportMParam
    {
        /// <summary>Jaw position while it holds the part; the release stroke is counted from it.</summary>
        public float position_Gripper { get; set; }
        /// <summary>Extra opening on each side when the part is released.</summary>
        public float eatVal { get; set; }
        /// <summary>Parking height of the gripper's Z (ModuleGrip) axis.</summary>
        public float xPos_eat { get; set; }
        /// <summary>Place height of the gripper's Z (ModuleGrip) axis.</summary>
        public float xPos { get; set; }
        /// <summary>Target of the left-right (xTbm) axis.</summary>
        public float yPos { get; set; }
        /// <summary>Target of the Z (ModuleGrip) axis while travelling.</summary>
        public float zPos { get; set; }
        /// <summary>Jaw position while travelling.</summary>
        public float gripPos { get; set; }
        public float axisSpeed_Global { get; set; }
        /// <summary>Jaw speed.</summary>
        public float speed_terrace { get; set; }
    }
}
