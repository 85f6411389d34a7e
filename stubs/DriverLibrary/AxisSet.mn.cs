// Stand-in for the maker's DriverLibrary.AxisSet: the role names the NucleicAcid_1/NucleicAcid_2/mRNA
// machines read. Plain ones come from config/<ModelType>/Components.json; the others read the same value.
using System.Linq;
using Newtonsoft.Json;

namespace DriverLibrary
{
    public partial class AxisSet
    {
        public string R { get; set; }
        public string W { get; set; }
        public string D { get; set; }
        public string A { get; set; }
        public string STip { get; set; }
        public string SecondMotor { get; set; }
        /// <summary>The transfer Z axes (the first is the transfer arm's).</summary>
        public string[] TZ { get; set; } = new string[0];
        public bool TestOrigin { get; set; }
        /// <summary>Z at or beyond which the arm's channel is pressed onto a tip in the rack.</summary>
        public float TipPickZ { get; set; }
        [JsonIgnore] public string x { get => X; set => X = value; }
        [JsonIgnore] public string y { get => Y; set => Y = value; }
        [JsonIgnore] public string z { get => Z; set => Z = value; }
        [JsonIgnore] public string AxisNameX { get => X; set => X = value; }
        [JsonIgnore] public string AxisNameY { get => Y; set => Y = value; }
        [JsonIgnore] public string AxisNameZ { get => Z; set => Z = value; }
        [JsonIgnore] public string XAxis { get => X; set => X = value; }
        [JsonIgnore] public string YAxis { get => Y; set => Y = value; }
        [JsonIgnore] public string ZAxis { get => Z; set => Z = value; }
        [JsonIgnore] public string TipAxis { get => TipAxisName; set => TipAxisName = value; }
        [JsonIgnore] public string Aspirate { get => TipAxisName; set => TipAxisName = value; }
        [JsonIgnore] public string OD { get => TipAxisName; set => TipAxisName = value; }
        public string name { get; set; }
        [JsonIgnore] public string ApplicationName { get => Gripper; set => Gripper = value; }
        public string ArmZAxisName { get; set; }
        public string AxisYName { get; set; }
        public string FlapAxis { get; set; }
        public string GripperClawAxis { get; set; }
        public string GripperRotateAxis { get; set; }
        public string Lift { get; set; }
        public string RailZAxis { get; set; }
        public string TipSAxis { get; set; }
        public string AxisXId { get; set; }
        public string AxisYId { get; set; }
        public string AxisZId { get; set; }
        public string GripperXId { get; set; }
        public string GripperZId { get; set; }
        public string gripperId { get; set; }
        /// <summary>The channels' Y (spacing) axes and Z axes, one per channel.</summary>
        public string[] TipYAxisNames { get; set; } = new string[0];
        public string[] TipZAxisNames { get; set; } = new string[0];
        [JsonIgnore] public string[] TipYAxes { get => TipYAxisNames; set => TipYAxisNames = value; }
        [JsonIgnore] public string[] YAxisNames { get => TipYAxisNames; set => TipYAxisNames = value; }
        [JsonIgnore] public string[] AxisYS { get => TipYAxisNames; set => TipYAxisNames = value; }
        [JsonIgnore] public string[] TipsZAxisNames { get => TipZAxisNames; set => TipZAxisNames = value; }
        [JsonIgnore] public string[] TipsGroupZNames { get => TipZAxisNames; set => TipZAxisNames = value; }
        [JsonIgnore] public string[] TipsAxisNames { get => TipZAxisNames; set => TipZAxisNames = value; }
        [JsonIgnore] public string[] AxesID { get => TipZAxisNames; set => TipZAxisNames = value; }
        [JsonIgnore] public string[] AName { get => TipZAxisNames; set => TipZAxisNames = value; }
        [JsonIgnore] public string[] T { get => TipZAxisNames; set => TipZAxisNames = value; }
        [JsonIgnore] public string[] TipZIds { get => TipZAxisNames; set => TipZAxisNames = value; }
        [JsonIgnore] public string[] TipsAll { get => Tips; set => Tips = value; }
        [JsonIgnore] public string[] TipsNames { get => Tips; set => Tips = value; }
        [JsonIgnore] public string[] TipsABC { get => Tips; set => Tips = value; }
        [JsonIgnore] public string[] tips { get => Tips; set => Tips = value; }
        [JsonIgnore] public string Name { get => name; set => name = value; }
        [JsonIgnore] public int id { get => Id; set => Id = value; }
        /// <summary>The name of a channel by its position (0-based).</summary>
        public string this[int index] => Tips[index];
        public HXAxis GetAxisX() => GetAxis(X);
        public HXAxis GetAxisY() => GetAxis(Y);
        public HXAxis GetAxisZ() => GetAxis(Z);
        /// <summary>The point of one channel (1-based), the channels standing ChannelPitch apart in Y.</summary>
        public Point3D GetTipPosition(Point3D first, int channel) => GetTipPoint(first, channel);
        public string GetXMotorName() => X;
        public string GetYMotorName() => Y;
        public string GetFirstMotorName() => Z;
        public string GetSecondMotorName() => SecondMotor;
        public string GetTZMotorName() => TZ.FirstOrDefault();
    }
}
