// Stand-in for the maker's DriverLibrary.HXGripper: the gripper settings MachineSH reads, from config Components.json.
using System.Collections.Generic;

namespace DriverLibrary
{
    public partial class HXGripper
    {
        public List<HXAxis> Axes { get; set; } = new List<HXAxis>();
        public bool HasAxis => Axes.Count > 0;
        public bool IsNeedCheckX { get; set; }
        public float AvoidRotate { get; set; }
        public float ChipHighPos { get; set; }
        public float CloseMinPos { get; set; }
        public float OpenMaxPos { get; set; }
        public float GripPos { get; set; }
        public float ObjectPosition { get; set; }
        public float ObjectToClampDistance { get; set; }
        public float PartDownZ { get; set; }
        public float PartGripGap { get; set; }
        public float PartGripGapTargetX { get; set; }
        public float PartGripGapTargetZ { get; set; }
        public float RejectPosition { get; set; }
        public float SafeR { get; set; }
        public float SafetyOffset { get; set; }
        public float SafetyPos { get; set; }
        public float SafetyX { get; set; }
        public float SafetyY { get; set; }
        public float TargetPicePos { get; set; }
        public float V3024TipLength { get; set; }
        public float ZPosition { get; set; }
        public float iSafeX { get; set; }
        public float iSafeZ { get; set; }
    }
}
