using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Members the base Pick (MachineBase.__.cs) and Place (MachineBase.Base.cs) read.
    public partial class GripTransportMParam
    {
        public float Velocity { get; set; }
        public float QusVelocity { get; set; }
        public float YusGoDownPos { get; set; }
        public float XusAngle { get; set; }
        public float YusMoveSpace { get; set; }
        public float Yus音MoveSpace { get; set; }
        public float QusMoveSpace { get; set; }
        public int OpenClip { get; set; }
        public float ThicknessOffset { get; set; }
        public float ThicknessOpenOffset { get; set; }
        public float ReferenceAxisPosition { get; set; }
        public float BaseMoveSpeed { get; set; }
        public float DropHeight { get; set; }
        public float HigherOpenHeight { get; set; }
        public float NAWidth { get; set; }
        public float ObjectPositionX { get; set; }
        public float ObjectPositionY { get; set; }
        public float KeepDistance { get; set; }
        public float GrapHeight { get; set; }
        public int HoverType { get; set; }
        public int getHoverType() => HoverType;
        public string Serialize() => JsonConvert.SerializeObject(this);
    }
}
