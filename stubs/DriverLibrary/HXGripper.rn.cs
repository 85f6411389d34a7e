// Stand-in for the maker's DriverLibrary.HXGripper (mRNA members): the gripper's configured positions for tip piercing and
// the head's avoidance, its jaw and guanidine axes, and the channel axes it is bound to (all from config).
using System;
using System.Collections.Generic;
using System.Linq;

namespace DriverLibrary
{
    public partial class HXGripper
    {
        public float FixedPos { get; set; }
        public float GripWidth { get; set; }
        public int GripperPierceType { get; set; }
        public float YNoPenetratePos { get; set; }
        public float RNoPenetratePos { get; set; }
        public float PierceTipYWaitPos { get; set; }
        public float PierceTipYDownPos { get; set; }
        public float PierceTipRWaitPos { get; set; }
        public float PierceTipRDownPos { get; set; }
        public float GripperTipYPierceSafeDis { get; set; }
        public float GripperTipRPierceSafeDis { get; set; }
        public float GripperTakeTipLength { get; set; }
        public float GripperRelativeBarcodeDistance { get; set; }
        public float GripperOffsetTip { get; set; }
        public bool GripperIsGuanidineArip { get; set; }
        public string GuanidineAxisName { get; set; }
        /// <summary>The channel axes bound to this gripper.</summary>
        public string[] BoundAxisNames { get; set; } = new string[0];
        public float ReleaseMachinePos { get; set; }
        public float SafeXMachinePos { get; set; }
        public float PlaceFingerDistance { get; set; }
        public float AvoidDistance { get; set; }
        public float VerticalOpenPos { get; set; }
        public float HorizontalOpenPos { get; set; }
        public bool IsVertical { get; set; }
        /// <summary>The gripper's kind (3: its X counts the other way), as GripType.</summary>
        public int CheckIsVertical() => GripType;
        [Newtonsoft.Json.JsonIgnore] public HXAxis GripperAxis => new HXAxis { Name = AxisName };
        [Newtonsoft.Json.JsonIgnore] public HXAxis GuanidineAxis => new HXAxis { Name = GuanidineAxisName };
        /// <summary>The bound channel axes, mapped.</summary>
        public IEnumerable<TResult> Select<TResult>(Func<HXAxis, TResult> selector) => BoundAxisNames.Select(n => selector(new HXAxis { Name = n }));
    }
}
