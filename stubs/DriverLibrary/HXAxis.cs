// Stand-in for the maker's DriverLibrary.HXAxis: one motor axis kept in memory (position, range, state).
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System;

namespace DriverLibrary
{
    public partial class HXAxis
    {
        public string Name { get; set; }
        public string Axis => Name;
        public string AxisName => Name;
        public AxisType AxisType { get; set; }
        public float Position { get; set; }
        public float MinPos { get; set; }
        public float MaxPos { get; set; }
        public float SafePos { get; set; }
        public float HomeDist { get; set; }
        public float ToolingPosition { get; set; }
        public float OriginalPosition { get; set; }
        public bool IsHomed { get; set; }
        public bool IsAlarm { get; set; }
        public bool IsRun { get; set; }
        public bool IsGripperXAxis { get; set; }
        public bool IsGripperYAxis { get; set; }
        public bool IsGripperZAxis { get; set; }
        public bool IsGripperGrabAxis { get; set; }
        public bool IsGripperRotateAxis { get; set; }

        public float CurPos { get => Position; set => Position = value; }
        public float ActualPosition => Position;
        public float MaxDist => MaxPos;
        public float FsLimit => MaxPos;
        public float GetRealPos() => Position;
        public float GetCurPos() => Position;

        /// <summary>Moves down (to a larger position) counted over all axes, and the count at this axis' last one.</summary>
        private static long downMoves;
        public static long DownMoves => Interlocked.Read(ref downMoves);
        [JsonIgnore] public long LastDown { get; private set; }

        /// <summary>Raised with the new position after each move (the tips on this axis listen).</summary>
        public event System.Action<float> Moved;

        /// <summary>Lands at the target when it lies inside the configured range: at once, or after the
        /// milliseconds the environment variable STANDIN_MOVE_MS names (so a job runs long enough to interrupt).</summary>
        public bool MoveTo(float position)
        {
            if (IsAlarm || position < MinPos || position > MaxPos) return false;
            if (int.TryParse(Environment.GetEnvironmentVariable("STANDIN_MOVE_MS"), out int ms) && ms > 0) Thread.Sleep(ms);
            if (position > Position) LastDown = Interlocked.Increment(ref downMoves);
            Position = position;
            Moved?.Invoke(position);
            return true;
        }
        public void Home()
        {
            Position = 0;
            IsHomed = true;
        }
    

        public int Index { get; set; }
        public AxisFunctionRole Role { get; set; }
        public bool ArmYForGripper { get; set; }
        public bool ArmZMoveForGripper { get; set; }
        public bool isOnArm { get; set; }
        public bool IsAxisX2 { get; set; }
        public bool IsGripperEqualWidth { get; set; }
        public bool IsGripperWidth { get; set; }

        [JsonIgnore] public HXAxis AxisDef => this;
        [JsonIgnore] public float CurPosition => Position;
        [JsonIgnore] public float CurPoint => Position;
        [JsonIgnore] public float CurrentPosValue => Position;
        [JsonIgnore] public float CurrentPosition => Position;
        [JsonIgnore] public float Range => MaxPos - MinPos;
        [JsonIgnore] public float SoftLimitMax => MaxPos;
        [JsonIgnore] public float SoftLimitMin => MinPos;
        public float GetCurrentPosition() => Position;
        public float GetCurPosition() => Position;
        public float GetActualPosition() => Position;
        public bool HasTag(AxisType type) => AxisType == type;
        public float GetCurrentValue() => Position;

        /// <summary>The arm whose X, Y, Z, tips or roles name this axis.</summary>
        private AxisSet Arm => DriverManager.AxesComp.CurrentInstance?.AxisSets.FirstOrDefault(s =>
            s.X == Name || s.Y == Name || s.Z == Name || s.R == Name || s.Tips.Contains(Name) || s.Roles.ContainsValue(Name));
        public string GetXName() => Arm?.X;
        public string GetYName() => Arm?.Y;
        public string GetZName() => Arm?.Z;
        public string GetName() => Arm?.Tips.FirstOrDefault();
        public string GetXOfGripperName() => Arm?.GripperXAxisName;
        public string GetGripperName() => Arm?.Gripper;
    

        [JsonIgnore] public float dPosition => Position;
        [JsonIgnore] public HXAxisState AxisState => new HXAxisState { IsAlarm = IsAlarm, State = IsAlarm ? 2 : IsRun ? 1 : 0 };
        public double GetPosi() => Position;
        [JsonIgnore] public HXAxis Status => this;
    

        public string Mode { get; set; }
        public int SlotId { get; set; }
        /// <summary>Lowest Z the level sensor may drive to.</summary>
        public float VoltageLimit { get; set; }
        public float Speed { get; set; } = 100;
        [JsonIgnore] public string NodeName => Name;
        [JsonIgnore] public float OriginalPos => OriginalPosition;
        [JsonIgnore] public float CurPostion => Position;
        [JsonIgnore] public HXAxis HXDevice => this;

        public float GetPosition() => Position;
        [JsonIgnore] public float AbsPos => Position;
        [JsonIgnore] public float CurCmdPosition => Position;
        /// <summary>Speed the axis is moving at: zero once a move has landed.</summary>
        [JsonIgnore] public float Velocity => IsRun ? Speed : 0f;
        /// <summary>The gripper's span (opening) axis.</summary>
        public bool IsSpan { get; set; }
        /// <summary>Highest position the axis may be sent to in normal work.</summary>
        public float SafeMaxPos { get; set; }
        public float GetSpeed() => Speed;
        public void ResetAxisAlarm() => IsAlarm = false;

        /// <summary>Moves to the position when it is inside the axis's range.</summary>
        public bool MoveToPositionAndWaitArrive(float position, float speed) => MoveTo(position);
    

        /// <summary>Set in config for axes that belong to a gripper.</summary>
        public bool IsForGripper { get; set; }
        /// <summary>Role flags of the axis, from config.</summary>
        public HXAxisTag Tag { get; set; } = new HXAxisTag();
        [JsonIgnore] public float Pos => Position;
        [JsonIgnore] public float CurrentPos => Position;
        [JsonIgnore] public float CurrentPrecent => Position;
        [JsonIgnore] public float ActualLocation => Position;
        [JsonIgnore] public float AxisRange => MaxPos;
        [JsonIgnore] public HXAxis Dgn => this;
        [JsonIgnore] public HXAxis AxisStatus => this;
        [JsonIgnore] public HXAxisLimit Limit => new HXAxisLimit { Forward = MaxPos, Backward = MinPos };
        /// <summary>Motor index of the axis on its card, from config.</summary>
        public int AxisIndex { get; set; }
        public string ShortName { get; set; }
        public bool TestOrigin { get; set; }
        /// <summary>Height the channels keep clear of this axis' carriage, from config.</summary>
        public float TipAvoidHeight { get; set; }
        /// <summary>The last target sent to the axis; equal to the position, as every move lands at once.</summary>
        [JsonIgnore] public bool isSend => true;
        [JsonIgnore] public string name => Name;
        [JsonIgnore] public float RealPos => Position;
        [JsonIgnore] public float RealSend => Position;
        [JsonIgnore] public float MachinePosition => Position;
        [JsonIgnore] public float MeasuredPos => Position;
        [JsonIgnore] public float CurrPos => Position;
        [JsonIgnore] public float AxisCurTargetPos => Position;
        [JsonIgnore] public float AxisCurPos => Position;
        [JsonIgnore] public float PosNow => Position;
        [JsonIgnore] public double XUserValue => Position;
        [JsonIgnore] public float HomePos => 0f;
        [JsonIgnore] public float HomePosition => 0f;
        [JsonIgnore] public float SafePosition => SafePos;
        [JsonIgnore] public float UpperLimitValue => MaxPos;
        [JsonIgnore] public float MaxPosition => MaxPos;
        [JsonIgnore] public float LimitPostive => MaxPos;
        public float GetCurrentPos() => Position;
        public float GetPositionMin() => MinPos;
        public float GetPositionMax() => MaxPos;
        public float CurrentValue() => Position;
        public float GetAxisPosition() => Position;
    

        public float DefaultPos { get; set; }
        public float SafeDefaultPos { get; set; }
        [JsonIgnore] public float MinPosition => MinPos;
        /// <summary>The axis' top (retracted) position.</summary>
        public float UpPoint { get; set; }
        public float GetPosNew() => Position;
        public float GetUpPoint() => UpPoint;
        public float PositionCurrent() => Position;
    

        /// <summary>Physical role letter of the axis (X, Y, Z, R ...), from config.</summary>
        public string Physics { get; set; }
        public AxisType Type { get; set; }
        public Unit Unit { get; set; } = Unit.mm;
        /// <summary>Origin offset of the axis in its own unit, from config.</summary>
        public float Origin { get; set; }
        [JsonIgnore] public float Max => MaxPos;
        [JsonIgnore] public float PosMax => MaxPos;
        [JsonIgnore] public float PosMin => MinPos;
        [JsonIgnore] public float curPos => Position;
        public float GetPos() => Position;
        public float GetFactPos() => Position;
        public double GetRawPos() => Position;
    

        public float Lower => MinPos;
        /// <summary>Force the axis last pressed with (a grip or press sets it; 0 when idle).</summary>
        public float CurForce { get; set; }
        /// <summary>False for a channel switched off in config; the jobs skip it.</summary>
        public bool Usable { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public string id => Name;
        /// <summary>Moving direction of the axis (1: opens the gripper), from config.</summary>
        public int Direction { get; set; }
        /// <summary>A channel axis that must be lifted clear before the gripper travels.</summary>
        public bool IsTransparent { get; set; }
        /// <summary>Address of the drive the axis sits on (the part of its name before the index).</summary>
        public string Ip { get; set; }
        public float SoftwareLimitNegative => MinPos;
        /// <summary>"tip" for a pipetting channel's Z axis.</summary>
        public string AxisControlType { get; set; }
        public double PosActual => Position;
        public float GetPositionWithDirection() => Position;
    

        /// <summary>Axis number on its card (config).</summary>
        public int Id { get; set; }
        [JsonIgnore] public int AxisId => Id;
        [JsonIgnore] public float TargetPos => Position;
        [JsonIgnore] public float NowPosition => Position;
        public float GetCmdPos() => Position;
        /// <summary>False only when the config marks the axis as not fitted.</summary>
        public bool IsAvailbleInDevice { get; set; } = true;
        /// <summary>The move sensor pin reads on while the axis is out of its home position.</summary>
        [JsonIgnore] public PinState.State MoveSensorPinState => Position == 0 ? PinState.State.Off : PinState.State.On;

        public bool GoAbs(float position, float speed = 100) => MoveTo(position);
        public bool GoAbs(float position, Action done, CancellationToken token)
        {
            if (token.IsCancellationRequested || !MoveTo(position)) return false;
            done?.Invoke();
            return true;
        }
        /// <summary>A channel's XY target: the axis takes the first coordinate it is given.</summary>
        public bool GoAbs(float[] positions, Action done, CancellationToken token)
            => positions != null && positions.Length > 0 && GoAbs(positions[0], done, token);
        public bool Initial(CancellationToken token)
        {
            if (token.IsCancellationRequested || IsAlarm) return false;
            Home();
            return true;
        }
    
    

        [Newtonsoft.Json.JsonIgnore] public string IndexInDriver => Name;
        public float ReferIndexDistance { get; set; }
    

        /// <summary>Speed table of the axis by speed step (config "ConstInfo": {"Speeds": [...]}).</summary>
        public HXAxisConstInfo ConstInfo { get; set; } = new HXAxisConstInfo();
        [JsonIgnore] public bool LLIEnabled { get; private set; }
        public bool EnableLLI(bool enable) { LLIEnabled = enable; return true; }
        /// <summary>Moves land at once: done unless the axis is in alarm.</summary>
        public bool IsMoveDone() => !IsAlarm;
    

        public Dictionary<string, float> NamedPositions { get; set; } = new Dictionary<string, float>();
        /// <summary>The upper software limit (the range's top).</summary>
        [Newtonsoft.Json.JsonIgnore] public float SoftwarePosLimitMinus => MaxPos;
        public bool GetAlarmState() => IsAlarm;
        public float FindPosByName(string name) => name != null && NamedPositions.TryGetValue(name, out float p) ? p : 0f;
    

        public int HomeRank { get; set; }
        public bool IsBeltless { get; set; }
        public float DefaultPosition { get; set; }
        public bool IsEnable { get; set; } = true;
        [JsonIgnore] public float CurMPosition => Position;
        [JsonIgnore] public float CommandPosition => Position;
        [JsonIgnore] public float GetAxisPos => Position;
        [JsonIgnore] public float pvalue => Position;
        [JsonIgnore] public HXAxis AxisLocation => this;
        [JsonIgnore] public string AxesName => Name;
        public float GetAxisCurrentPosition() => Position;
        /// <summary>The axis stands away from its safe position, so a Z move is needed to bring it there.</summary>
        [JsonIgnore] public bool ZmoveRequired => System.Math.Abs(Position - SafePos) > 0.01f;
        /// <summary>The axis has found its origin (homed).</summary>
        [JsonIgnore] public bool IsOrigin => IsHomed;
    
    

        /// <summary>Upper end of the axis's working width (the open width limit of a gripper axis, the rotary span).</summary>
        public float WZero0Pos { get; set; }
        /// <summary>Open width at zero; 0 marks a gripper axis whose travel needs the tips raised first.</summary>
        public float ZeroOpenW { get; set; }
        /// <summary>Set for the second axis of a double gripper.</summary>
        public bool IsEnableDblGripper { get; set; }
        /// <summary>The axis's parameters (the Elisa pick reads its zero offset through them).</summary>
        [Newtonsoft.Json.JsonIgnore] public HXAxis AxisParam => this;
        public float ZeroPosOffset { get; set; }
    

        [JsonIgnore] public float CmdPosition => Position;
        [JsonIgnore] public float EncPosition => Position;
        /// <summary>Distance from the axis' zero.</summary>
        [JsonIgnore] public float ZeroPos => Position;
        /// <summary>Highest current the axis' motor may draw while moving (config).</summary>
        public float MovingCurrent { get; set; }
        /// <summary>The axis' present status (its motor settings).</summary>
        [JsonIgnore] public HXAxisCurStatus CurStatus => new HXAxisCurStatus { MovingCurrent = MovingCurrent };
        /// <summary>The motor kind (config; 2: screw drive) and the speed setting of the axis (config).</summary>
        public int MotorType { get; set; }
        /// <summary>Offset of the axis' zero from its home switch (config).</summary>
        public float ZeroOffsetPos { get; set; }
        public float Sps { get; set; }
        /// <summary>The axis' position in millimetres (positions are kept in millimetres).</summary>
        public static float UnitToMillimeter(HXAxis axis) => axis.Position;
        /// <summary>An axis is written as its name.</summary>
        public override string ToString() => Name;
        /// <summary>An axis compared with a name: the axis has that name.</summary>
        public static bool operator ==(string name, HXAxis axis) => name == null ? axis is null : name == axis?.Name;
        public static bool operator !=(string name, HXAxis axis) => !(name == axis);
    

        private string alias;
        [Newtonsoft.Json.JsonIgnore] public float AxisPosition => Position;
        [Newtonsoft.Json.JsonIgnore] public float CurrentMachinePos => Position;
        public string Alias { get => alias ?? Name; set => alias = value; }
        [Newtonsoft.Json.JsonIgnore] public HXAxisSetting AxisSetting => new HXAxisSetting { LogicMachineRange = MaxPos, OrignPos = HomePosition, LimitNegPosValue = MinPos };
    

        public float ToptionalPosition() => Position;
        public float CurrentAxisPosition() => Position;
        [Newtonsoft.Json.JsonIgnore] public string m_name => Name;
        [Newtonsoft.Json.JsonIgnore] public float ActualPos => Position;
    

        public float MaxSpeed { get; set; }
        public float Acc2 { get; set; }
        public Point3D GrabPoint { get; set; }
    

        public float GetTargetPos() => Position;
    

        [Newtonsoft.Json.JsonIgnore] public HXAxis ownAxis => this;
        public float GetPosMmM() => Position;
        /// <summary>Feedback position in the deck frame: where the axis stands.</summary>
        [Newtonsoft.Json.JsonIgnore] public float FdbkPosInCoord => Position;
        /// <summary>The axis's id: its name.</summary>
        [Newtonsoft.Json.JsonIgnore] public string ID => Name;
        /// <summary>Number of the gripper the axis carries (0: none; config).</summary>
        public int GripperID { get; set; }
        /// <summary>The axis's motion state: its current velocity (0 unless it runs).</summary>
        [Newtonsoft.Json.JsonIgnore] public HXAxisState MotionState => new HXAxisState { IsAlarm = IsAlarm, State = IsAlarm ? 2 : IsRun ? 1 : 0, currentVelocity = Velocity };
        [Newtonsoft.Json.JsonIgnore] public float ArmZPos => Position;
        /// <summary>A channel axis away from its top (0) is brought along before the arm moves.</summary>
        [Newtonsoft.Json.JsonIgnore] public bool ArmZEnabled => Position > 0f;
        /// <summary>Read as a number, an axis gives its position.</summary>
        public static explicit operator float(HXAxis axis) => axis.Position;
        /// <summary>Reference position of the axis, its number on its card, and its travel (the upper limit).</summary>
        public float ReferencePos { get; set; }
        public int SerialNo { get; set; }
        [Newtonsoft.Json.JsonIgnore] public float EncUnitsPerUser => MaxPos;
        [Newtonsoft.Json.JsonIgnore] public float position => Position;
        [Newtonsoft.Json.JsonIgnore] public float ReferencePosition => ReferencePos;
        /// <summary>The calibrated reference position of the axis (config ReferencePos).</summary>
        public float GetCalibrationPosition() => ReferencePos;
        /// <summary>Where a break axis parks between moves (config).</summary>
        public float SeparatePosition { get; set; }
        /// <summary>Whether the channel on this axis holds a tip (false when the axis carries none).</summary>
        [Newtonsoft.Json.JsonIgnore] public bool bHas => Singleton<global::DriverManager.DriverLibrary.ComponentsManager>.Instance.ComponentDic.Values
            .OfType<global::DriverManager.TipsComp>().Select(c => c.GetTip(Name)).FirstOrDefault(t => t != null)?.HasTip ?? false;
        [Newtonsoft.Json.JsonIgnore] public string HxAxisName => Name;
    
    }

    // The Lite machine's view of an axis: its mode (WELL_X, WELL_Z, TIP_Z...), slot and limits come from
    // config; positions are the simulated position.

    public partial class HXAxisTag
    {
        public bool IsZAxis { get; set; }
        public bool IsDToepeningAxis { get; set; }
    }

    public partial class HXAxisLimit
    {
        public float Forward { get; set; }
        public float Backward { get; set; }
    }

}
namespace DriverLibrary
{
    public partial class HXAxis
    {
        /// <summary>The grip position of a gripper axis (config).</summary>
        public float JYGRIP { get; set; }
    }

    public partial class HXAxisConstInfo
    {
        public float[] Speeds { get; set; } = new float[0];
    }

    public partial class HXAxisLimit
    {
        /// <summary>Read as a number, the limit is its forward (upper) end.</summary>
        public static implicit operator float(HXAxisLimit limit) => limit.Forward;
    }

    public partial class HXAxisCurStatus
    {
        public float MovingCurrent { get; set; }
    }

    /// <summary>An axis's settings.</summary>
    public partial class HXAxisSetting
    {
        public float LogicMachineRange { get; set; }
        public float OrignPos { get; set; }
        public float LimitNegPosValue { get; set; }
    }

}

namespace DriverLibrary
{
    public partial class HXAxis
    {
        /// <summary>The axis' position in machine coordinates.</summary>
        [Newtonsoft.Json.JsonIgnore] public float MachinePos => Position;
    }
}

namespace DriverLibrary
{
    public partial class HXAxis
    {
        /// <summary>The axis is in error (its alarm).</summary>
        [Newtonsoft.Json.JsonIgnore] public bool ERR => IsAlarm;
    }
}

namespace DriverLibrary
{
    // X5 Place: the axis' device reading, its settings (the axis itself), its travel limits and its origin offset.
    public partial class HXAxis
    {
        public float GetCurrentDeviceValue() => Position;
        [Newtonsoft.Json.JsonIgnore] public HXAxis Config => this;
        [Newtonsoft.Json.JsonIgnore] public float LowerLimit => MinPos;
        [Newtonsoft.Json.JsonIgnore] public float UpperLimit => MaxPos;
        public float OriginOffset { get; set; }
    }
}

namespace DriverLibrary
{
    // X5 Coating: what the axis carries (config), and its position in machine coordinates.
    public partial class HXAxis
    {
        public HXAxisType TypeEnt { get; set; }
        [Newtonsoft.Json.JsonIgnore] public float ActualCoordinate => Position;
    }
}

namespace DriverLibrary
{
    // X5 Pick (config): the axis' safe position for tips, its height reference and its homing direction (negative: homes downward).
    public partial class HXAxis
    {
        public float TipSafePos { get; set; }
        public float Height { get; set; }
        public float HomeDir { get; set; }
    }
}
