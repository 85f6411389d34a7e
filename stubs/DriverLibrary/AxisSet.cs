// Stand-in for the maker's DriverLibrary.AxisSet: the axis names that make up one arm, read from config.
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System;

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
    

        /// <summary>Offset of this arm from arm 1 (config).</summary>
        public float OffsetX { get; set; }
        public float OffsetY { get; set; }
        public float OffsetZ { get; set; }

        [JsonIgnore] public int Index => Id;
        [JsonIgnore] public string CAxes => X;
        [JsonIgnore] public string SAxes => Y;
        [JsonIgnore] public string ZAxes => Tips.FirstOrDefault();
        [JsonIgnore] public string BAxes => RoleAxis("B");
        [JsonIgnore] public string Jaw => GripperAxisName;
        [JsonIgnore] public string GAxes => Gripper;
        [JsonIgnore] public string GripperId => Gripper;

        [JsonIgnore] public string X_AxisName => X;
        [JsonIgnore] public string X_Axis => X;
        [JsonIgnore] public string Axis_X_Name => X;
        [JsonIgnore] public string Xaios => X;
        [JsonIgnore] public string ArmXAxisNames => X;
        [JsonIgnore] public string RightArmName => X;
        [JsonIgnore] public string Y_AxisName => Y;
        [JsonIgnore] public string Y_Axis => Y;
        [JsonIgnore] public string Axis_Y_Name => Y;
        [JsonIgnore] public string Yaios => Y;
        [JsonIgnore] public string ArmYAxisName => Y;
        [JsonIgnore] public string LeftArmName => Y;
        [JsonIgnore] public string Z_AxisName => Z;
        [JsonIgnore] public string Axis_Z_Name => Z;
        [JsonIgnore] public string ArmZName => Z;
        [JsonIgnore] public string PipetteZAxisName => Z;
        [JsonIgnore] public string Z1Axis => Z;
        [JsonIgnore] public string r => R;
        [JsonIgnore] public string WAxisName => W;

        [JsonIgnore] public string[] Tip_Axis => Tips;
        [JsonIgnore] public string[] TipAxisNames => Tips;
        [JsonIgnore] public string[] Tool => Tips;
        [JsonIgnore] public string[] PolygonTAxises => Tips;
        [JsonIgnore] public string[] TipAxises => Tips;
        [JsonIgnore] public string ToolZAxis => Tips.FirstOrDefault();
        [JsonIgnore] public string TipBase_Axis => RoleAxis("TipBase");
        [JsonIgnore] public string ArmZAxis => Z;
        [JsonIgnore] public string TipName => Tips.FirstOrDefault();
        [JsonIgnore] public string tipMoundName => Tips.FirstOrDefault();
        [JsonIgnore] public string Axis_Z_Name_Tips => Tips.FirstOrDefault();
        [JsonIgnore] public string Axis_Zt_Name => Tips.FirstOrDefault();
        [JsonIgnore] public string DyyTip => Tips.FirstOrDefault();
        [JsonIgnore] public string GroupName => Tips.FirstOrDefault();

        [JsonIgnore] public string Gripper_Axis => GripperAxisName;
        [JsonIgnore] public string GripperJawAxisName => GripperAxisName;
        [JsonIgnore] public string FingerAxisName => GripperAxisName;
        [JsonIgnore] public string GripperGAxisName => GripperAxisName;

        [JsonIgnore] public string Y2_AxisName => RoleAxis("Y2");
        [JsonIgnore] public string Z2_AxisName => RoleAxis("Z2");
        [JsonIgnore] public string Z3Axis => RoleAxis("Z3");
        [JsonIgnore] public string OptionAxisName => RoleAxis("Option");
        [JsonIgnore] public string PlateYAxisName => RoleAxis("PlateY");
        [JsonIgnore] public string LiftAxisName => RoleAxis("Lift");
        [JsonIgnore] public string Axis_Yg_Name => RoleAxis("GripperY");
        [JsonIgnore] public string GripperHeightAxis => RoleAxis("GripperHeight");
        [JsonIgnore] public string QAxisName => RoleAxis("Q");
        [JsonIgnore] public string GripperQAxisName => RoleAxis("GripperQ");
        [JsonIgnore] public string SpanAxisName => RoleAxis("Span");
        [JsonIgnore] public string ArmMachingSelAsixName => RoleAxis("Option");
        [JsonIgnore] public IEnumerable<string> GetOtherHeightAxisNames => new[] { RoleAxis("OtherZ") }.Where(n => n != null);

        /// <summary>Every axis of the arm: X, Y, Z and the axes its roles name.</summary>
        [JsonIgnore] public IEnumerable<string> AllAxisNames => new[] { X, Y, Z }.Concat(Roles.Values).Where(n => !string.IsNullOrEmpty(n)).Distinct();

        /// <summary>Axis slots 1-3 are X, Y, Z; slot 4 is the gripper axis.</summary>
        [JsonIgnore] public Dictionary<Constants.AxisEnum, string> AxisNameMap => new Dictionary<Constants.AxisEnum, string>
        {
            [Constants.AxisEnum.Axis1] = X, [Constants.AxisEnum.Axis2] = Y, [Constants.AxisEnum.Axis3] = Z, [Constants.AxisEnum.Axis4] = GripperAxisName,
        };
    

        [JsonIgnore] public string Manipulator => RoleAxis("Manipulator");
        [JsonIgnore] public string GripperGrip => RoleAxis("GripperGrip");
        [JsonIgnore] public string AxisAddLiquidChannelP => RoleAxis("AddLiquidChannelP");
        [JsonIgnore] public string AxisShaker => RoleAxis("Shaker");
        [JsonIgnore] public string SAxis => S;
        [JsonIgnore] public string DAxis => RoleAxis("D");
        // Tip loading: arm travel (ArmID), clamp travel (PullupClamp), press axis (Pitch), tip channel
        // (Yaw), tip axis (PickupYaw) and the pull-up/down axis (PullupDown1).
        [JsonIgnore] public string ArmID => RoleAxis("ArmID");
        [JsonIgnore] public string PullupClamp => RoleAxis("PullupClamp");
        [JsonIgnore] public string Pitch => RoleAxis("Pitch");
        [JsonIgnore] public string Yaw => RoleAxis("Yaw");
        [JsonIgnore] public string PickupYaw => RoleAxis("PickupYaw");
        [JsonIgnore] public string PullupDown1 => RoleAxis("PullupDown1");
        // Tip unloading: the arm's X/Y/Z (negative side), the other Z (positive side) and the tip's Z axis.
        [JsonIgnore] public string XNegtive => RoleAxis("XNegtive");
        [JsonIgnore] public string YNegtive => RoleAxis("YNegtive");
        [JsonIgnore] public string ZNegtive => RoleAxis("ZNegtive");
        [JsonIgnore] public string ZPositive => RoleAxis("ZPositive");
        [JsonIgnore] public string ZTip => RoleAxis("ZTip");

        // Mix: the pipetting pump (tip channel) and the slider (X travel of the mixing arm).
        [JsonIgnore] public string DigitalPumpAxis => RoleAxis("DigitalPump");
        [JsonIgnore] public string SliderAxis => RoleAxis("Slider");

        private bool MoveMember(string name, float position) => GetAxis(name)?.MoveTo(position) ?? false;
        public bool Z_MTo(float position, int speed, bool wait, int timeout) => MoveMember(ZNegtive, position);
        public bool ZP_MTo(float position, int speed, bool wait, int timeout) => MoveMember(ZPositive, position);
        public bool ZT_MTo(float position, int speed, bool wait, int timeout) => MoveMember(ZTip, position);
        public bool Z_MRelTo(string name, float distance, int speed, bool wait) => GetAxis(name) is HXAxis a && a.MoveTo(a.Position + distance);
        public bool XYZ_MTo(string x, string y, string z, float px, float py, float pz, int speed, bool wait)
            => MoveMember(x, px) && MoveMember(y, py) && MoveMember(z, pz);
        /// <summary>The tip axis searches down onto the stripper and the channel's tip comes off.</summary>
        public bool UnloadTipZ_Search(DriverManager.TipsComp tips, string zTip)
            => tips != null && tips.Connected && tips.GetTip(zTip) != null && tips.DropTip(new[] { zTip });
    

        private string LiteRole(string role) => Roles != null && Roles.TryGetValue(role, out string name) ? name : null;
        private void SetLiteRole(string role, string name) { (Roles ?? (Roles = new Dictionary<string, string>()))[role] = name; }

        /// <summary>"well" for a well-pipetting arm, otherwise the tip arm.</summary>
        public string Type { get; set; }
        [JsonIgnore] public string PipeLine { get => LiteRole("PipeLine") ?? Z; set => SetLiteRole("PipeLine", value); }
        [JsonIgnore] public string MainAxisName { get => LiteRole("Main") ?? Z; set => SetLiteRole("Main", value); }
        [JsonIgnore] public string TAxisName { get => LiteRole("T"); set => SetLiteRole("T", value); }
        [JsonIgnore] public string ContinuousVariationAxisName { get => LiteRole("ContinuousVariation"); set => SetLiteRole("ContinuousVariation", value); }
        [JsonIgnore] public string VariableRatioXName { get => LiteRole("VariableRatioX") ?? X; set => SetLiteRole("VariableRatioX", value); }
        [JsonIgnore] public string VariableRatioYName { get => LiteRole("VariableRatioY") ?? Y; set => SetLiteRole("VariableRatioY", value); }
        [JsonIgnore] public string SXAxis { get => LiteRole("SX"); set => SetLiteRole("SX", value); }
        [JsonIgnore] public string SYAxis { get => LiteRole("SY"); set => SetLiteRole("SY", value); }
        [JsonIgnore] public string SZAxis { get => LiteRole("SZ"); set => SetLiteRole("SZ", value); }

        // The Lite200 machine's arm: its tip, plunger (P), rotation (R) and second/third Z axes.
        [JsonIgnore] public string Tip_AxisName { get => LiteRole("Tip") ?? Tips.FirstOrDefault(); set => SetLiteRole("Tip", value); }
        [JsonIgnore] public string Axis_P { get => LiteRole("P"); set => SetLiteRole("P", value); }
        [JsonIgnore] public string R1AxisName { get => LiteRole("R1"); set => SetLiteRole("R1", value); }
        [JsonIgnore] public string Axis_R { get => LiteRole("R"); set => SetLiteRole("R", value); }
        [JsonIgnore] public string ZAxisName2 { get => LiteRole("Z2") ?? Z; set => SetLiteRole("Z2", value); }
        [JsonIgnore] public string ZAxisName3 { get => LiteRole("Z3") ?? Z; set => SetLiteRole("Z3", value); }
        /// <summary>Robot brand names an arm's settings carry (Lite200 GetAxisSet).</summary>
        public string BigKawasaki { get; set; }
        public string Denso { get; set; }
        public string Epson { get; set; }
        public string Yamaha { get; set; }
    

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
    

        /// <summary>The Z axes homed first.</summary>
        public string[] Keys { get; set; } = new string[0];
        /// <summary>The track axes, homed in name order.</summary>
        public string[] TrkList { get; set; } = new string[0];
        /// <summary>The channel axes that travel with this set (the first is checked against its range).</summary>
        public string[] OtherParams { get; set; } = new string[0];
        public string[] CarrierNeedles { get; set; } = new string[0];
        public string ParentAxis { get; set; }
        public string CarrierX { get; set; }
        public string CarrierZ { get; set; }
        public string CarrierR { get; set; }
        public string CarrierGripper { get; set; }
        public string CarrierGripperZ { get; set; }
        public string GripperWringAxisName { get; set; }
        /// <summary>The arm's X axis and the axis its Mix/Dispense treat as Y (Roles "X1", "X2").</summary>
        [Newtonsoft.Json.JsonIgnore] public string X1 => RoleAxis("X1");
        [Newtonsoft.Json.JsonIgnore] public string X2 => RoleAxis("X2");
        [Newtonsoft.Json.JsonIgnore] public string[] TipYs => TipYAxisNames;
        [Newtonsoft.Json.JsonIgnore] public string[] TipZs => TipZAxisNames;
        public string GripperFinger { get; set; }
    

        [JsonIgnore] public string NameX => X;
        [JsonIgnore] public string NameY => Y;
        [JsonIgnore] public string NameZ => Z;
        [JsonIgnore] public string NameOfZ => Z;
        [JsonIgnore] public string xAxisName => X;
        [JsonIgnore] public string yAxisName => Y;
        [JsonIgnore] public string zAxisName => Z;
        [JsonIgnore] public string[] tipNames => Tips;
        [JsonIgnore] public string[] axisNames => Tips;
        [JsonIgnore] public string[] AxisNameList => Tips;
        [JsonIgnore] public string[] ArmNames => Tips;
        [JsonIgnore] public string gripperName => Gripper;
        [JsonIgnore] public string GrippersName => Gripper;
        [JsonIgnore] public string NameOfGripper => Gripper;
        [JsonIgnore] public string NameOfGripperZ => GripperZAxisName;
        [JsonIgnore] public string gripperZAxisName => GripperZAxisName;
        public string CloseJawAxisName { get; set; }
        public string clampAxisName { get; set; }
        public string rAxisName { get; set; }
        public string PlatformZAxisName { get; set; }
        public string SpacingAxisName { get; set; }
        [JsonIgnore] public string SpanAxis => SpacingAxisName;
        [JsonIgnore] public string spanAxisName => SpacingAxisName;
        public string NameOfStep { get; set; }
        /// <summary>The arm's tip-container Z axis.</summary>
        public string Tip { get; set; }
        public string HGap { get; set; }
        public string VGap { get; set; }
        /// <summary>Axis names of one role (ExceptionKeys.Z_AXIS gives the tip Z axes).</summary>
        /// <summary>The axes of a role: the one configured for it, for Z_AXIS the channel Z axes; a role not configured names none.</summary>
        public string[] GetAxesName(string role) => Roles.TryGetValue(role, out string name) ? new[] { name } : role == "Z_AXIS" ? ZAxisNames : new string[0];
        public float GetCurPosition(string name) => GetAxis(name)?.Position ?? 0f;
    

        [JsonIgnore] public string[] AxisZNames => Tips;
        [JsonIgnore] public string AxisZName => Z;
        [JsonIgnore] public string AxisXName => X;
        public string RAxis { get; set; }
        public string ArmAxis { get; set; }
        public string GripperRAxis { get; set; }
        public string GripperXAxis { get; set; }
        public string GripperAxisZName { get; set; }
        public string WorkAxisZ { get; set; }
        [JsonIgnore] public string[] AllAxis => Tips;
        public string GripperTransferAxis { get; set; }
        public string GripperCorrectAxis { get; set; }
        public string PitchAxis { get; set; }
        /// <summary>The gripper's open/close axis of the X9 arm.</summary>
        public string GripAxisName { get; set; }
        [JsonIgnore] public string MainTipName => Tips.FirstOrDefault();
        public string GripperUpDownAxisName { get; set; }
        /// <summary>The gripper's Z1 axis and the arm X axis the X3 place parks.</summary>
        public string Z1AxisName { get; set; }
        [JsonIgnore] public string _X => X;
        [JsonIgnore] public int ArmId => Id;
        /// <summary>Distance between neighbouring channels of the arm.</summary>
        public float ChannelGap { get; set; } = 9f;

        /// <summary>Name of channel <paramref name="index"/> (1-based).</summary>
        public string GetTipName(int index) => Tips[index - 1];
    

        /// <summary>Distance between neighbouring channels on Y (config).</summary>
        public float ChannelPitch { get; set; }

        private string RoleAxis(string role) => Roles != null && Roles.TryGetValue(role, out string name) ? name : null;

        [JsonIgnore] public string[] TipNames => Tips;
        [JsonIgnore] public string[] ZAxisNames => Tips;
        [JsonIgnore] public string[] ZNames => Tips;
        [JsonIgnore] public string[] TipAxes => Tips;
        [JsonIgnore] public string[] TipZAxes => Tips;
        [JsonIgnore] public string[] AxisZs => Tips;
        [JsonIgnore] public string[] VisualTipAxes => Tips;
        [JsonIgnore] public string[] _RegularAxes => Tips;
        [JsonIgnore] public string[] Axes => Tips;
        /// <summary>The outputs a channel's tip eject switches in turn (config); the tip names where none are given.</summary>
        public string[] AxisChoiceChannelU { get => channelU ?? Tips; set => channelU = value; }
        private string[] channelU;

        [JsonIgnore] public string ZName => Z;
        [JsonIgnore] public string ArmXName => X;
        [JsonIgnore] public string ArmYName => Y;
        [JsonIgnore] public string PName => RoleAxis("P");
        [JsonIgnore] public string AxisTip => RoleAxis("P");
        [JsonIgnore] public string PumpName => RoleAxis("P");
        [JsonIgnore] public string _GantryAxis => RoleAxis("Gantry");
        [JsonIgnore] public string ScanAxisName => RoleAxis("Scan");
        [JsonIgnore] public string HeightAxisName => RoleAxis("Height");
        [JsonIgnore] public string FullTrayZName => RoleAxis("FullTrayZ");
        [JsonIgnore] public string PipetteYAxis => RoleAxis("PipetteY");
        [JsonIgnore] public string TipBase => RoleAxis("TipBase");
        [JsonIgnore] public string PlateName => RoleAxis("Plate");
        [JsonIgnore] public string TipSensorAxis => RoleAxis("TipSensor");

        [JsonIgnore] public string GripperName => GripperAxisName;
        [JsonIgnore] public string MainHand => GripperAxisName;
        [JsonIgnore] public string LoadGripperName => GripperAxisName;
        [JsonIgnore] public string GripperSetName => GripperAxisName;
        [JsonIgnore] public string GripperZ => GripperZAxisName;
        [JsonIgnore] public string AxisGripperZ => GripperZAxisName;
        [JsonIgnore] public string GripperZName => GripperZAxisName;
        [JsonIgnore] public string GripperXName => GripperXAxisName;
        [JsonIgnore] public string AxisGripperX => GripperXAxisName;
        [JsonIgnore] public string AxisGripX => GripperXAxisName;
        [JsonIgnore] public string GripperAxisX => GripperXAxisName;
        [JsonIgnore] public string GripperYAxisName => RoleAxis("GripperY");
        [JsonIgnore] public string GripperYAxis => RoleAxis("GripperY");
        [JsonIgnore] public string AxisGripY => RoleAxis("GripperY");
        [JsonIgnore] public string GripperY => RoleAxis("GripperY");
        [JsonIgnore] public string GripperAxisY => RoleAxis("GripperY");
        [JsonIgnore] public string GripperRotateAxisName => RoleAxis("GripperRotate");
        [JsonIgnore] public string GripperAngleAxisName => RoleAxis("GripperRotate");
        [JsonIgnore] public string GripperRotate => RoleAxis("GripperRotate");
        [JsonIgnore] public string GripperOpenAxisName => GripperAxisName;
        [JsonIgnore] public string GripperMotorName => GripperAxisName;
        [JsonIgnore] public string GripperClawName => GripperAxisName;
        [JsonIgnore] public string GripperClampAxisName => GripperAxisName;
        [JsonIgnore] public string GripperClamp => GripperAxisName;
        [JsonIgnore] public string GripperAxisA => GripperAxisName;
        [JsonIgnore] public string GripperAxisB => GripperAxisName;

        [JsonIgnore] public int ArmNo => Id;
        [JsonIgnore] public string[] ChannelZs => Tips;
        [JsonIgnore] public string Z1 => RoleAxis("Z1");
        [JsonIgnore] public string Z2 => RoleAxis("Z2");

        /// <summary>Switches a channel's eject output: only channels of this arm answer, and the channel's tip drops.</summary>
        public bool GripABDeviceIoCtrlS(string channel, string output, bool on, System.Threading.CancellationToken token)
            => !token.IsCancellationRequested && Array.IndexOf(AxisChoiceChannelS, channel) >= 0 && (DriverManager.TipsComp.CurrentInstance?.CurTipPtp(channel) ?? false);

        /// <summary>Where channel <paramref name="channel"/> (1-based) stands when the first channel is at <paramref name="first"/>.</summary>
        public Point3D GetTipPoint(Point3D first, int channel) => new Point3D(first.X, first.Y + (channel - 1) * ChannelPitch, first.Z, first.R);
    
    

        [Newtonsoft.Json.JsonIgnore] public string Key => Id.ToString();
    

        /// <summary>The electromagnetic ring axes (roles Ring1, Ring2, ...).</summary>
        [JsonIgnore] public string[] RingNames => new[] { "Ring1", "Ring2" }.Select(RoleAxis).Where(n => n != null).ToArray();
        [JsonIgnore] public string UpDownName => RoleAxis("UpDown");
        /// <summary>The channels that search the liquid-liquid interface: the arm's tips.</summary>
        [JsonIgnore] public string[] LLITipNames => Tips;
    

        [JsonIgnore] public string MZ => RoleAxis("MZ");
        [JsonIgnore] public string M1 => RoleAxis("M1");
        [JsonIgnore] public string[] MZs => new[] { RoleAxis("MZs") ?? MZ };
    

        [JsonIgnore] public string AxisXCtrlNm { get => X; set => X = value; }
        [JsonIgnore] public string AxisYCtrlNm { get => Y; set => Y = value; }
        [JsonIgnore] public string AxisZCtrlNm { get => Z; set => Z = value; }
        /// <summary>The gripper indexer axis (an axis of the grippers component).</summary>
        public string GripperCtrlNm { get; set; }
        /// <summary>The tip controller axis.</summary>
        public string TipCtrlNm { get; set; }
        /// <summary>The tip channel (tip mound) the arm works with.</summary>
        public string ActiveTipMoundNm { get; set; }
        /// <summary>The chamber's Y and Z axes and the gripper's up-down axis (Place).</summary>
        public string ChamberAxisY { get; set; }
        public string ChamberAxisZ { get; set; }
        public string GripperUpDownAxis { get; set; }
        [JsonIgnore] public string TipMoundName { get => ActiveTipMoundNm; set => ActiveTipMoundNm = value; }
    

        /// <summary>The channels' Y axes, in channel order (TipYAxisNames in config).</summary>
        [JsonIgnore] public string[] TipsY { get => TipYAxisNames; set => TipYAxisNames = value; }
        [JsonIgnore] public string[] TipYNames => TipsY;
        [JsonIgnore] public string[] TipsZ => Tips;
        [JsonIgnore] public string[] TipZNames => Tips;
        [JsonIgnore] public string[] TipZAxesNames => Tips;
        [JsonIgnore] public string[] ZAxesNames => new[] { Z };
        [JsonIgnore] public string[] AxisNames => TipsY;
        [JsonIgnore] public string[] GripperNames => new[] { Gripper };
        [JsonIgnore] public string JawAxisName => GripperAxisName;
        [JsonIgnore] public string AxisUName => RoleAxis("U");
        [JsonIgnore] public string CameraX => RoleAxis("CameraX");
        [JsonIgnore] public string GripperArmAxisName => RoleAxis("GripperArm");
        [JsonIgnore] public string GripperClawAxisName => RoleAxis("GripperClaw");
        [JsonIgnore] public string GripperX => RoleAxis("GripperX");
        [JsonIgnore] public string HeadZAxisName => RoleAxis("HeadZ");
        [JsonIgnore] public string NeedleTipName => RoleAxis("NeedleTip");
        [JsonIgnore] public string TipBoxX => RoleAxis("TipBoxX");
    
    

        [JsonIgnore] public string[] Zs => Tips;
        [JsonIgnore] public string TipDiskName => Roles != null && Roles.TryGetValue("TipDisk", out var n) ? n : null;
        [JsonIgnore] public string TipHandName => Roles != null && Roles.TryGetValue("TipHand", out var n) ? n : null;
        [JsonIgnore] public string RotaryTipDiskValveGripperName => Roles != null && Roles.TryGetValue("RotaryValve", out var n) ? n : null;
        [JsonIgnore] public string TipDiskGripperName => Roles != null && Roles.TryGetValue("TipDiskGripper", out var n) ? n : null;
        [JsonIgnore] public string AsepricOpenGripperName => Roles != null && Roles.TryGetValue("AsepricOpen", out var n) ? n : null;
    
    

        [Newtonsoft.Json.JsonIgnore] public string GripperWidthAxis => RoleAxis("GripperWidth");
    

        public int[] AxisIDs { get; set; } = new int[0];
        /// <summary>The set's axes (AxisNames, config "TipYAxisNames").</summary>
        [Newtonsoft.Json.JsonIgnore] public List<HXAxis> AAxes
        {
            get
            {
                List<HXAxis> all = Members.Count > 0 ? Members : DriverManager.AxesComp.CurrentInstance?.AxisSets.FirstOrDefault()?.Members ?? Members;
                return AxisNames.Select(n => all.FirstOrDefault(a => a.Name == n)).ToList();
            }
        }
        /// <summary>Names of the pump axes of a liquid-adding arm (config "Pumps"), by pump number.</summary>
        public string[] Pumps { get; set; } = new string[0];
        /// <summary>The key of the set's gripper in its component.</summary>
        [Newtonsoft.Json.JsonIgnore] public string GripperKey => Gripper;
        /// <summary>The set's rotate axis (config role "Rotate").</summary>
        [Newtonsoft.Json.JsonIgnore] public string Rotate => Roles != null && Roles.TryGetValue("Rotate", out string name) ? name : null;
        public string GetX() => X;
        public string GetY() => Y;
        /// <summary>The arm's C axis (config role "CLC").</summary>
        public string GetCLC() => Roles != null && Roles.TryGetValue("CLC", out string name) ? name : null;
    

        public string GripperWidthAxisName { get; set; }
        public string RotateAxisName { get; set; }
    

        /// <summary>Physical axis 0 (X) and 2 (Z) of the arm, as the axes card holds them.</summary>
        [JsonIgnore] public HXAxis Phys0 => GetAxis(X);
        [JsonIgnore] public HXAxis Phys2 => GetAxis(Z);
        /// <summary>The Mix axes: checking X/Y/Z (the arm's), the detecting Z (the tip channel) and the clean X (role CleanX).</summary>
        [JsonIgnore] public string AxisCheckingXName => X;
        [JsonIgnore] public string AxisCheckingYName => Y;
        [JsonIgnore] public string AxisCheckingZName => Z;
        [JsonIgnore] public string AxisDetectZName => ActiveTipMoundNm;
        [JsonIgnore] public string AxisCleanAcislX => RoleAxis("CleanX");
        [JsonIgnore] public string m_name => name;
        /// <summary>The arm's X, Y, Z and second Z axes.</summary>
        [JsonIgnore] public HXAxis[] Axises => new[] { X, Y, Z, Z2AxisName }.Select(GetAxis).ToArray();
        /// <summary>Dispense's B (Y-side) axis and the second Z (Zb); A is the X-side axis.</summary>
        public string B { get; set; }
        public string Zb { get; set; }
    

        [JsonIgnore] public string[] ZTipNames => Tips;
        [JsonIgnore] public string GripperR => AxisGrabRotate;
    

        [Newtonsoft.Json.JsonIgnore] public string GripperYName => RoleAxis("GripperY");
        [Newtonsoft.Json.JsonIgnore] public string GripperClampName => GripperAxisName;
        [Newtonsoft.Json.JsonIgnore] public string ArmXAxisName => X;
        /// <summary>The arm's up/down axis the X9 head hangs on, parked at 0 before the arm travels.</summary>
        [Newtonsoft.Json.JsonIgnore] public string TipXAxisName => Z;
        [Newtonsoft.Json.JsonIgnore] public string GripperRAxisName => AxisGrabRotate;
        /// <summary>The arm axes parked before a measurement (first: lifted to 0; second: gripper travel) (config).</summary>
        public string[] Axis { get; set; } = new string[0];
        /// <summary>Gripper jaw axis, jaw width axis, gripper travel axis (an arm axis) and gripper name (config).</summary>
        public string[] Grippers { get; set; } = new string[0];
        [Newtonsoft.Json.JsonIgnore] public string ArmName => X;
        [Newtonsoft.Json.JsonIgnore] public string[] TipsName => TipZAxisNames;
        [Newtonsoft.Json.JsonIgnore] public string[] TipsZName => Tips;
        // The X9 head under the names MultiChoice uses: its Y (spacing) and Z axes, the gripper (jaw
        // axis and gripper name), the arm's up/down axis and the gripper travel axis.
        [Newtonsoft.Json.JsonIgnore] public string[] tec => TipYAxisNames;
        [Newtonsoft.Json.JsonIgnore] public string[] tip => TipZAxisNames;
        [Newtonsoft.Json.JsonIgnore] public string gripper => GripperAxisName;
        [Newtonsoft.Json.JsonIgnore] public string gripperHead => GripperAxisName;
        [Newtonsoft.Json.JsonIgnore] public string gripperAxis => GripperAxisName;
        [Newtonsoft.Json.JsonIgnore] public string xy => Z;
        [Newtonsoft.Json.JsonIgnore] public string ztec => AxisGrabFB;
        [Newtonsoft.Json.JsonIgnore] public string RLRWAxisName => AxisGrabFB;
        /// <summary>The arm axes a transport uses: Z, Y, X (config).</summary>
        public string[] AllUseAxis { get; set; } = new string[0];
        /// <summary>The gripper's jaw axis and break axis for Pick (config).</summary>
        public string GripAxis { get; set; }
        public string BreakAxis { get; set; }
    
    

        /// <summary>The loaded arm whose X, Y or Z is this axis (null when none is).</summary>
        public static explicit operator AxisSet(HXAxis axis)
            => axis == null ? null : DriverManager.AxesComp.CurrentInstance?.AxisSets.FirstOrDefault(s => s.X == axis.Name || s.Y == axis.Name || s.Z == axis.Name);
    
    }

    // Axis names of the Lite machine's arm: each is the arm's axis of that role in config (Roles).

}
namespace DriverLibrary
{
    // The Elisa mix's gripper turn axis, second Y (gripper Y travel) and plate lift (Roles in config).
    public partial class AxisSet
    {
        [Newtonsoft.Json.JsonIgnore] public string GripperTAxisName => RoleAxis("GripperT");
        [Newtonsoft.Json.JsonIgnore] public string SecondYAxisName => RoleAxis("SecondY");
        [Newtonsoft.Json.JsonIgnore] public string PlateAxisName => RoleAxis("Plate");
    }
}
namespace DriverLibrary
{
    // The Elisa place: the arm's rotary axis, the gripper release axis, the pipetting lock axis and
    // the gripper axes (Roles / GripperAxes in config).
    public partial class AxisSet
    {
        [Newtonsoft.Json.JsonIgnore] public string RotaryAxisName => RoleAxis("Rotary");
        [Newtonsoft.Json.JsonIgnore] public string ReleaseAxisName => RoleAxis("Release");
        [Newtonsoft.Json.JsonIgnore] public string PipAxisName => RoleAxis("Pip");
        public string[] GripperAxisNames { get; set; } = new string[0];
    }
}
namespace DriverLibrary
{
    // The Elisa pick's drop axis (role "Drop" in config).
    public partial class AxisSet
    {
        [Newtonsoft.Json.JsonIgnore] public string DropAxisName => RoleAxis("Drop");
    }

}

namespace DriverLibrary
{
    // X5 Choice: the gripper's jaw (travel), its forward/back (away) axis, the powered Z on the arm and the gripper's Z.
    public partial class AxisSet
    {
        [JsonIgnore] public string GripperTravelAxis => AxisGrab;
        [JsonIgnore] public string GripperAwayAxis => AxisGrabFB;
        [JsonIgnore] public string PowerZAxis => AxisGrabUD;
        [JsonIgnore] public string GripperPowerAxis => GripperZAxisName;
    }
}

namespace DriverLibrary
{
    // X5 LoadTip: the arm X, the channels' Y and Z names, the gripper, its Z and clamp, the gripper Z on the arm (A) and the arm Y (B).
    public partial class AxisSet
    {
        [JsonIgnore] public string TIP_X => X;
        [JsonIgnore] public string[] TIP_Y => TipsY;
        [JsonIgnore] public string[] TIP_Z => Tips;
        [JsonIgnore] public string GRIPPER => Gripper;
        [JsonIgnore] public string GRIPPER_Z => GripperZAxisName;
        [JsonIgnore] public string GRIPPER_CLAMP => AxisGrab;
        [JsonIgnore] public string BIG_A => AxisGrabUD;
        [JsonIgnore] public string BIG_B => Y;
    }
}

namespace DriverLibrary
{
    // X5 UnloadTip: the gripper's hold (jaw) axis.
    public partial class AxisSet
    {
        [JsonIgnore] public string GripperHoldAxisName => AxisGrab;
    }
}

namespace DriverLibrary
{
    // X5 Place: the channels' claw (Y spacing) axes.
    public partial class AxisSet
    {
        [JsonIgnore] public string[] TipXClawNames => TipsY;
    }
}

namespace DriverLibrary
{
    // X5 Coating: the gripper's forward/back (transpose) axis and the arm's Z (push) axis; the gripper's own Z (timer, Y height).
    public partial class AxisSet
    {
        [JsonIgnore] public string TransposeAxisName => AxisGrabFB;
        [JsonIgnore] public string PushAxis => AxisGrabUD;
        [JsonIgnore] public string TimerAxisName => GripperZAxisName;
        [JsonIgnore] public string GripperAxisYName => GripperZAxisName;
    }
}

namespace DriverLibrary
{
    // X5 Pick: the gripper, its jaw (X) and its Y axis.
    public partial class AxisSet
    {
        [JsonIgnore] public string GripName => Gripper;
        [JsonIgnore] public string GripXName => AxisGrab;
        [JsonIgnore] public string GripYName => AxisGrabFB;
    }
}

namespace DriverLibrary
{
    // X5 Mix: the channels' Y and Z names, the second X (role "X2"), the arm's rotation axis (role "Rotate") and the gripper jaw.
    public partial class AxisSet
    {
        [JsonIgnore] public string[] TipYAxisAll => TipsY;
        [JsonIgnore] public string[] ZAxisAll => Tips;
        [JsonIgnore] public string X2Axis => RoleAxis("X2");
        [JsonIgnore] public string RotateAxis => RoleAxis("Rotate");
        [JsonIgnore] public string GripperJawAxis => AxisGrab;
    }
}
