// Stand-in for the maker's DriverLibrary.AxisSet: the axis names that make up one arm, read from config.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DriverLibrary
{
    public partial class AxisSet
    {
        public int Id { get; set; }
        public string X { get; set; }
        public string Y { get; set; }
        public string Z { get; set; }
        public string S { get; set; }
        public string Gripper { get; set; }
        public int GripperIndex { get; set; }
        public string[] Tips { get; set; } = new string[0];
        public string[] AxisChoiceChannelS { get; set; } = new string[0];
        public string[] AxisChoiceChannelZ { get; set; } = new string[0];
        public string XName { get => X; set => X = value; }
        public string YName { get => Y; set => Y = value; }
        public string XAxisName { get => X; set => X = value; }
        public string YAxisName { get => Y; set => Y = value; }
        public string ZAxisName { get => Z; set => Z = value; }
        public string AxisX { get => X; set => X = value; }
        public string AxisY { get => Y; set => Y = value; }
        public string AxisZ { get => Z; set => Z = value; }
        public string AxisS { get => S; set => S = value; }
        public string Z2AxisName { get; set; }
        public string TipAxisName { get; set; }
        public string GripperAxisName { get; set; }
        /// <summary>Axis name by role (X, Y, Z, XS, P, PW, SS, OtherZ, Shaking, Gripper).</summary>
        public Dictionary<string, string> Roles { get; set; } = new Dictionary<string, string>();
        public string GripperXAxisName { get; set; }
        public string GripperZAxisName { get; set; }
        public string GripperArmZAxisName { get; set; }
        public string AxisGrab { get; set; }
        public string AxisGrabFB { get; set; }
        public string AxisGrabRotate { get; set; }
        public string AxisGrabUD { get; set; }
        public string AxisSD { get; set; }
        public HXAxis ZDriveAxis { get; set; }
        public HXAxis YDriveAxis { get; set; }
        public HXAxis GripperZAxis { get; set; }
        public HXAxis SpinnerXAxis { get; set; }
        public HXAxis GripperAxis { get; set; }

        /// <summary>The axes of every component, linked by ComponentsManager after loading.</summary>
        [Newtonsoft.Json.JsonIgnore]
        public List<HXAxis> Members { get; set; } = new List<HXAxis>();

        public HXAxis GetAxis(string name) => Members.FirstOrDefault(a => a.Name == name);
        public string GetAxisName(Func<string, bool> match) => Members.Select(a => a.Name).FirstOrDefault(n => match(n));
    }
}
