using DriverLibrary;
using DriverManager;
using System.Linq;
using System.Threading;

namespace DriverLib.Engine
{
    // Members MachineT400.5 (DistanceMeasure) calls that no first-commit file declares.
    public partial class MachineT400
    {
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
}
