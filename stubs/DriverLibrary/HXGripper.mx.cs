// Stand-in for the maker's DriverLibrary.HXGripper: further settings of one gripper, from
// config/<ModelType>/Components.json (reference panel, yield positions, tighten permission).
namespace DriverLibrary
{
    public partial class HXGripper
    {
        public float ReferencePanelLength { get; set; }
        public float ReferencePanelWidth { get; set; }
        public float YieldTipStartGrabRotatePos { get; set; }
        public float YieldTipCenterGrabFBPos { get; set; }
        public float YieldStartAxisyPos { get; set; }
        public bool IsTightenAllowed { get; set; }
        public float ReferenceTipOffsetY { get; set; }
    }
}
