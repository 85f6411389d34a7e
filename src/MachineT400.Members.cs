
using DriverLibrary;
using DriverManager;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System;

namespace DriverLib.Engine
{
    public partial class MachineT400
    {
        // Messages read through StringTable["key"] return their key (MessageLookup).
        protected readonly KeyTable StringTable = new KeyTable();

        // Message keys of UnloadTip / SterilizingLamp, read through GlobalLanguage.GetContent.
        private const string _tipID_Start = nameof(_tipID_Start);
        private const string _tipID_End = nameof(_tipID_End);
        private const string _tipID_operation_fail = nameof(_tipID_operation_fail);
        private const string _tipID_Failmovetipz = nameof(_tipID_Failmovetipz);
        private const string _tipID_effectivezero_error = nameof(_tipID_effectivezero_error);
        private const string _tipArmNoIdNotFound = nameof(_tipArmNoIdNotFound);
        private const string _tipAxisModule_notfound = nameof(_tipAxisModule_notfound);
        private const string _tipAxis_uninit = nameof(_tipAxis_uninit);
        private const string _tipEMGStop = nameof(_tipEMGStop);
        private const string _tipFailedMoveXTo = nameof(_tipFailedMoveXTo);
        private const string _tipFailedMoveZqhTo = nameof(_tipFailedMoveZqhTo);
        private const string _tipMoveFailed = nameof(_tipMoveFailed);
        private const string _tipmovefail = nameof(_tipmovefail);
        private const string _tipOperationFail = nameof(_tipOperationFail);
        private const string _tipSterilizeLampControl = nameof(_tipSterilizeLampControl);
        private const string _tipSystemNotInit = nameof(_tipSystemNotInit);
        private const string _tipTipArrayIsInvalied = nameof(_tipTipArrayIsInvalied);
        private const string _tipTipIn = nameof(_tipTipIn);
        private const string _tipUnloadTipInvalidPos = nameof(_tipUnloadTipInvalidPos);
        private const string _tipsyringepushfailure = nameof(_tipsyringepushfailure);
        private const string ProcName = "LoadTip";

        /// <summary>The digital output of the left UV (sterilizing) light (an IO name in config).</summary>
        private const string _axXUVLightLeft = "XUVLightLeft";
        /// <summary>Sleep of the Dispense side task between checks, in ms.</summary>
        private const int Task_DelayMs = 100;
        /// <summary>The pipetting driver the Dispense side task waits on.</summary>
        private object Driver => _tipsComp;

        // ---- Axis names of the tip loader (LoadTip) ----
        /// <summary>Prefix of the tip holders' Z axes, per holder (holder n: "{HeadZHeightSH[n-1]}_{info}").</summary>
        private string[] HeadZHeightSH => TipPoints.HeadZHeight;
        private string LoadTipsOffsetSH => TipPoints.LoadTipsOffset;
        private string[] LoadTipsOffsetY_SH => TipPoints.LoadTipsOffsetY;
        private string ArmXOrginNameSH => TipPoints.ArmXOrgin;
        private string ArmZOrginNameSH => TipPoints.ArmZOrgin;
        private string GrippersOrginNameSH => TipPoints.GrippersOrgin;
        private string GrippersZAxisRef => TipPoints.GrippersZ;

        // ---- Per-tip points (config/T400/TipPoints.json) ----
        /// <summary>The liquid surface point of each tip (tip n at [n-1]).</summary>
        private Point3D[] PointFs => TipPoints.PointFs;
        /// <summary>The offset of each tip holder (holder n at [n-1]).</summary>
        private Point3D[] tipsOffset => TipPoints.TipsOffset;
        /// <summary>Where each tip is returned on unload (tip n at [n-1]).</summary>
        private Point3D[] _tipPos => TipPoints.TipPos;
        /// <summary>The boundary point of one tip; Coating's wash cycles lift by its Z less 20.</summary>
        private Point3D boundardpoint_onetip => TipPoints.BoundaryPointOneTip;

        private sealed class TipPointsFile
        {
            public Point3D[] PointFs { get; set; } = new Point3D[0];
            public Point3D[] TipsOffset { get; set; } = new Point3D[0];
            public Point3D[] TipPos { get; set; } = new Point3D[0];
            public Point3D BoundaryPointOneTip { get; set; } = new Point3D();
            public string[] HeadZHeight { get; set; } = new string[0];
            public string LoadTipsOffset { get; set; }
            public string[] LoadTipsOffsetY { get; set; } = new string[0];
            public string ArmXOrgin { get; set; }
            public string ArmZOrgin { get; set; }
            public string GrippersOrgin { get; set; }
            public string GrippersZ { get; set; }
        }
        private TipPointsFile _tipPoints;
        private TipPointsFile TipPoints
        {
            get
            {
                if (_tipPoints == null)
                {
                    string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config", "T400", "TipPoints.json");
                    _tipPoints = File.Exists(file) ? JsonConvert.DeserializeObject<TipPointsFile>(File.ReadAllText(file)) : new TipPointsFile();
                }
                return _tipPoints;
            }
        }

        // ---- Arm axis names (UnloadTip) ----
        private AxisSet GetAxesByArm(AxesComp comp, int armIndex) => comp.AxisSets.ElementAtOrDefault(armIndex - 1);
        private string ArmIdToZAxisName(AxisSet set) => set.Z;
        private string[] ArmIdToTipRAxisNames(AxisSet set) => set.TipsY;
        private string[] ArmIdToTipZAxisNames(AxisSet set) => set.TipsZ;
        private string ArmIdToTransportAxisName(AxisSet set) => set.X;
        private string ArmIdToPistonZAxisName(AxisSet set) => set.GripperArmZAxisName;
        private string ArmIdToGripperName(AxisSet set) => set.Gripper;
        private string ArmIdToGripperAxisName(AxisSet set) => set.GripperAxisName;
        private string ArmIdToGripperZAxisName(AxisSet set) => set.GripperZAxisName;

        /// <summary>The positions the unload left the arm from, kept for the record.</summary>
        private List<AxisPos> _axisPosBackup = new List<AxisPos>();
        private void AxisPosBackup(List<AxisPos> positions) => _axisPosBackup = positions.ToList();

        /// <summary>Raises every arm's tip Z axes to 0 (their safe height); the listed targets were checked by the caller.</summary>
        private bool AllArmToSafeZ(List<AxisPos> checkedTargets)
        {
            foreach (AxisSet set in _axesComp.AxisSets)
            {
                string[] tips = set.TipsZ.Where(t => _tipsComp.FindAxis(t) != null).ToArray();
                if (tips.Length > 0 && !_tipsComp.MoveAbsZ(tips, Enumerable.Repeat(0f, tips.Length).ToArray(), 100)) return false;
            }
            return true;
        }

        /// <summary>The first channel's well point at this column (X), as channel tipNo sees it.</summary>
        private Point3D GetWellPosition(int col, int tipNo) => GetTipPosition(new Point3D(col, 0f, 0f, 0f), tipNo);
        /// <summary>The point of channel tipNo when the first channel stands at first (arm 1's spacing).</summary>
        private Point3D GetTipPosition(Point3D first, int tipNo) => _tipsComp.GetTipPoint(tipNo, first, _tipsComp.tips.SeparationDistance, IsReverseY);
        private Point3D ConvertToTipPoint(AxisSet set, Point3D first, int tipNo) => GetTipPosition(set, first, tipNo);

        private void LogConsole(string message) => Console.WriteLine(message);
        private void SetCurrentCmd(string command) => logger.Info(command);

        // ---- Watchers started beside a motion ----
        private void MonitorTips(CancellationToken token) { }
        private void MonitorMix(MixMParamSH param, CancellationTokenSource source) { }
        private void UnloadTipMonitor(UnloadTipsMParamSH param, CancellationToken token) { }
        private void IgnoreMFromInterrupt() { }
        private void Thread_BreakGripper_Waiting() { }
        private void move_cany_points(CoatingMParamSH param, CancellationToken token) { }
        private void PipettingUpdateCurZPos(object arm) { }
        private void ShutDownToken(CancellationTokenSource source) => source?.Cancel();

        private sealed partial class CachedDelegates
        {
            // Hidden runtime pieces: no plain text, they do nothing or return their own name.
            private static string Pf6lAqrOYHXXSQAWWZNL() => nameof(Pf6lAqrOYHXXSQAWWZNL);
            private static bool GAyuprrOrUd6S35QvlUy() => false;
            private static void BwkTRcrO6OcxaschOxcg() { }
            private static void w3d1GYrOBgwbjrxrGfKj() { }
            private static void KDKQ2HrOAbfxbj3bboWH(object o) { }
            private static float KQ7Sp4rOe4qbnbIe6VgQ(Point3D e) => 0f;
            private static float D9TsOArOn0txUTlvETa0(Point3D e) => 0f;
            private static float OuNKmhrOUYtOskP8cyNe(Point e) => 0f;
            private static float gTiVtlrOiKYJUl3mVrUc(Point e) => 0f;
            private static float TsNkF6rOGuSwfI6y3l31(string e) => 0f;
        }
    

        // Axis names the measurement reads by name (nameof(X3) gives "X3").
        private const string X3 = "X3";
        private const string Z3 = "Z3";
        private const string Z0 = "Z0";
        /// <summary>Index of Z in InitPos (X, Y, Z).</summary>
        private const int AxisZ = 2;
        /// <summary>Start positions of the gripper's X, Y, Z: home.</summary>
        private float[] InitPos => new float[] { 0f, 0f, 0f };
        /// <summary>The gripper Z that carries the plate is the one the check moves.</summary>
        private bool IsMovingPlate => true;
        private float ImilarMovingSpeedS => 1f;
        private float Speed => 100f;
        private float BaseSpeed => 1f;

        /// <summary>The grippers' names; GetNameNotNull takes the first that is set.</summary>
        private string[] Files => _grippersComp.Grippers.Select(g => g.Name).ToArray();
        private static string GetNameNotNull(string[] names) => names.FirstOrDefault(n => !string.IsNullOrEmpty(n));
        private string GetCurrentMethodInfo() => "DistanceMeasure";

        private string GetIniializeError() => MessageLookup.Get(nameof(GetIniializeError));
        private string GetHomeError() => MessageLookup.Get(nameof(GetHomeError));
        private string GetEMGStopError() => MessageLookup.Get(nameof(GetEMGStopError));
        private string GetProjectError() => MessageLookup.Get(nameof(GetProjectError));
        private string GetHardCodeError() => MessageLookup.Get(nameof(GetHardCodeError));
        private string GetHomeZError() => MessageLookup.Get(nameof(GetHomeZError));
        private string GetHomeXError() => MessageLookup.Get(nameof(GetHomeXError));
        private string GetHomeZ0Error() => MessageLookup.Get(nameof(GetHomeZ0Error));
        private string GetMoveAbsError() => MessageLookup.Get(nameof(GetMoveAbsError));
        private string GetOffsetCountNoMatchError() => MessageLookup.Get(nameof(GetOffsetCountNoMatchError));
        private string GetDistanceMeasureFailError() => MessageLookup.Get(nameof(GetDistanceMeasureFailError));
        private string GetDistanceMeasureOutRangeError() => MessageLookup.Get(nameof(GetDistanceMeasureOutRangeError));
        private string GetDistanceMeasureRangeOutError() => MessageLookup.Get(nameof(GetDistanceMeasureRangeOutError));
        private HxResult ProduceHResult(ResultType type, string alarm) => new HxResult { Result = type, AlarmInfo = alarm };
        private HxResult ProduceSuccessRes() => new HxResult { Result = ResultType.Success, Information = "Success" };

        private HXAxis GetDeviceName(string name) => _tipsComp.FindAxis(name);
        private HXAxis GetTip(TipsComp comp, string name) => comp.FindAxis(name);
        private float GetDevicePos(HXAxis axis) => axis.Position;
        private float GetPosition(HXAxis axis) => axis.Position;
        private float GetPosition(HXGripper gripper) => gripper.Position;
        /// <summary>Past this X the gripper is in the way of the measurement.</summary>
        private float GetGripperAssertX(HXGripper gripper) => gripper.SafeXLimit;
        /// <summary>The X the arm takes to clear the gripper.</summary>
        private float GetGripperPosX(HXGripper gripper) => gripper.SafeXPos;
        /// <summary>The largest reading the sensor can give.</summary>
        private float GetMaxDistanceMeasureValue(HXDistaneMeasure sensor) => sensor.MaxDistanceInVision;
        /// <summary>The largest spread allowed between the readings of one run.</summary>
        private float GetMaxDistanceMeasureRangeValue(HXDistaneMeasure sensor) => sensor.HeightTolerance;
        private int GetValueWithUnit(HXDistaneMeasure sensor, DistaneMeasureEnum value) => sensor.DelayTimeToMeasureAfterMove;
        /// <summary>The measured points keep the X/Y given; their height is what the sensor reads.</summary>
        private void SetMeasurePointXYHeight(Point point) { }

        private bool SyncRunSingleAxisCam(AxesComp comp, string axis, float position, int speed, bool wait, int timeout) => comp.MoveAxis(axis, position, speed, wait, timeout);
        private bool SyncRunSingleAxisCam(GrippersComp comp, string name, float position, int speed, float torque, int timeout) => comp.Move(name, position, speed);
        private bool SyncRunSingleAxisCam(HXCommunicationMachine machine, string axis, float position, float speed, float acc, float dec, float jerk) => machine != null && machine.MoveAbs(axis, position);
        private bool SyncRunGripperZ0FocusAxis(GrippersComp comp, string name, float position, int speed, float torque, int timeout) => comp.Move(name, position, speed);
        private bool SyncRunMultiTipCam(TipsComp comp, float y, float[] spacings, int speed) => comp.MoveAbsY(y, spacings, speed);

        // The background reader of the sensor: readings are taken on request (GetDistance), so it
        // has nothing to do; Notify ends it.
        private void ReadDataAsync(CancellationTokenSource source) { }
        private void Notify(CancellationTokenSource source) => source?.Cancel();
        /// <summary>The settling delay before a reading (MachineBase.Sleep).</summary>
        private new void Sleep(int milliseconds) => MachineBase.Sleep(milliseconds);
    
    }

    // Members the T400 pieces call that no first-commit file declares: message keys, the arm's axis
    // names, the per-tip points read from config/T400/TipPoints.json, and the watchers the jobs start
    // beside a motion (the simulated axes are always up to date, so these have nothing to wait for).

    // Members MachineT400.5 (DistanceMeasure) calls that no first-commit file declares.
}
