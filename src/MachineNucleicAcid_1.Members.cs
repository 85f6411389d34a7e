/*
 * Holds the small helpers the NucleicAcid_1 jobs call. Message texts come from MessageLookup,
 * mostly under the member's own name. Readers copy single fields out of UltrasonicMParam,
 * HXDistaneMeasure, AxisSet and HXTip. Thin wrappers pass moves, outputs and waits on to the
 * AxesComp, and two background loops run until their token is cancelled. The motion, output and
 * loop helpers work on the class's _axesComp and read isEMGStop and currentInterruptCammand, and
 * every log helper ends in base.WriteLog.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using DriverLibrary;
using DriverManager;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    /// <summary>
    /// The helpers the NucleicAcid_1 jobs call: message lookups, axis-name and parameter readers,
    /// and the small motion and background steps, each as its callers use it.
    /// </summary>
    public partial class MachineNucleicAcid_1
    {
        #region Messages (every text is its key, as in the other message tables)
        /// <summary>
        /// Indexer table whose lookups go to the same MessageLookup as the static helpers below.
        /// </summary>
        private static readonly NucleicAcidMessages engineLan = new NucleicAcidMessages();
        /// <summary>
        /// Translate and Get are one lookup under two names and pass the args on; GetString passes
        /// none.
        /// </summary>
        internal static string Translate(string key, params object[] args) => MessageLookup.Get(key, args);
        internal static string Get(string key, params object[] args) => MessageLookup.Get(key, args);
        internal static string GetString(string key) => MessageLookup.Get(key);
        /// <summary>A hidden string by its number; like the other hidden strings it is not decoded.</summary>
        internal static object LoadString(int id) => MessageLookup.Get(id.ToString());
        /// <summary>
        /// Each text below is looked up under its own member name through nameof, so renaming a
        /// member changes the key it reads.
        /// </summary>
        internal static object DistanceMeasureInfoText() => MessageLookup.Get(nameof(DistanceMeasureInfoText));
        internal static object NotInitializedText() => MessageLookup.Get(nameof(NotInitializedText));
        internal static object NotHomedText() => MessageLookup.Get(nameof(NotHomedText));
        internal static object EmergencyStopText() => MessageLookup.Get(nameof(EmergencyStopText));
        internal static object ArmNotFoundText() => MessageLookup.Get(nameof(ArmNotFoundText));
        internal static object DistanceMeasureNotFoundText() => MessageLookup.Get(nameof(DistanceMeasureNotFoundText));
        internal static object AbortFailText() => MessageLookup.Get(nameof(AbortFailText));
        internal static object FirstAxisMoveFailText() => MessageLookup.Get(nameof(FirstAxisMoveFailText));
        internal static object SecondAxisMoveFailText() => MessageLookup.Get(nameof(SecondAxisMoveFailText));
        internal static object SamplePointErrorText() => MessageLookup.Get(nameof(SamplePointErrorText));
        internal static object MoveFailText() => MessageLookup.Get(nameof(MoveFailText));
        internal static object GetDistanceFailText() => MessageLookup.Get(nameof(GetDistanceFailText));
        internal static object DistanceOutOfRangeText() => MessageLookup.Get(nameof(DistanceOutOfRangeText));
        internal static object OutOfToleranceText() => MessageLookup.Get(nameof(OutOfToleranceText));
        internal static object FfuInfoText() => MessageLookup.Get(nameof(FfuInfoText));
        internal static object FloodlightInfoText() => MessageLookup.Get(nameof(FloodlightInfoText));
        internal static object NotConnectedText() => MessageLookup.Get(nameof(NotConnectedText));
        internal static object SetOutputFailText() => MessageLookup.Get(nameof(SetOutputFailText));
        /// <summary>
        /// These private properties look their text up again on every read; nothing is cached.
        /// </summary>
        private static string Move_error => MessageLookup.Get(nameof(Move_error));
        private static string ttt_method_fail => MessageLookup.Get(nameof(ttt_method_fail));
        private static string ttt_method_finish_id => MessageLookup.Get(nameof(ttt_method_finish_id));
        private static string ttt_method_fail_result => MessageLookup.Get(nameof(ttt_method_fail_result));
        private static string nc_Need_InitProduct => MessageLookup.Get(nameof(nc_Need_InitProduct));
        private static string tip_NoDoThisForStop => MessageLookup.Get(nameof(tip_NoDoThisForStop));
        private static string NaA_ttt_Buquancshixiao => MessageLookup.Get(nameof(NaA_ttt_Buquancshixiao));
        private static string ParamConfig_Error => MessageLookup.Get(nameof(ParamConfig_Error));
        #endregion

        #region Text and log helpers
        /// <summary>
        /// Serialises with Newtonsoft.Json's default settings and returns the JSON string as an
        /// object.
        /// </summary>
        internal static object ToJson(object value) => JsonConvert.SerializeObject(value);
        /// <summary>
        /// string.Concat treats a null argument as empty, so ConcatValue(null, "x") gives "x".
        /// </summary>
        internal static object ConcatValue(object first, object second) => string.Concat(first, second);
        internal static object ConcatText(object first, object second) => string.Concat(first, second);
        internal static object ConcatFour(object a, object b, object c, object d) => string.Concat(a, b, c, d);
        /// <summary>
        /// string.Format throws FormatException when the format names an index past the end of
        /// args, for example "{1}" with one argument.
        /// </summary>
        internal static object FormatText(string format, object[] args) => string.Format(format, args);
        /// <summary>
        /// The list must not be null.
        /// </summary>
        internal static int CountOf<T>(List<T> list) => list.Count;
        internal static float AbsValue(float value) => Math.Abs(value);
        /// <summary>
        /// dwIn, TraceLogInfo and SendMessage all write to the same base log; none of them sends
        /// anything elsewhere.
        /// </summary>
        private void dwIn(string message) => base.WriteLog(message);
        private void TraceLogInfo(string message) => base.WriteLog(message);
        private void SendMessage(string message) => base.WriteLog(message);
        /// <summary>
        /// The object is cast to string, so a non-string value throws InvalidCastException, while
        /// null passes through as a null string.
        /// </summary>
        private void WriteLog(object message) => base.WriteLog((string)message);
        /// <summary>The job log: called as Log(format, args) or as Log.Write / Log.MyLog(text).</summary>
        private NucleicAcidLog Log => (format, args) => WriteLog(args == null || args.Length == 0 ? format : string.Format(format, args));
        /// <summary>
        /// Looks the axis up by name in the shared axes component.
        /// </summary>
        private HXAxis GetAxis(string name) => _axesComp.GetAxis(name);
        #endregion

        #region Parameter, sensor and axis-set readers (DistanceMeasure)
        /// <summary>
        /// Plain field reads with no range checks; callers validate the values they get.
        /// </summary>
        internal static float GetParamX(UltrasonicMParam p) => p.X;
        internal static float GetParamY(UltrasonicMParam p) => p.Y;
        internal static int GetMeasureMode(UltrasonicMParam p) => p.MoveType;
        internal static object GetSampleXs(UltrasonicMParam p) => p.objectDividePointXVal;
        internal static object GetSampleYs(UltrasonicMParam p) => p.objectDividePointYVal;
        internal static object GetCultureId(UltrasonicMParam p) => p.CultureName;
        /// <summary>
        /// Rows and columns come back as floats, as the parameter stores them.
        /// </summary>
        internal static float GetGridRows(UltrasonicMParam p) => p.objectDivideRowCount;
        internal static float GetGridColumns(UltrasonicMParam p) => p.objectDivideColumnCount;
        internal static float GetGridMarginX(UltrasonicMParam p) => p.objectDividePointA1ToWideVal;
        internal static float GetGridMarginY(UltrasonicMParam p) => p.objectDividePointA1ToLongVal;
        internal static float GetGridPitchX(UltrasonicMParam p) => p.objectDividePointA1ToA2Val;
        internal static float GetGridPitchY(UltrasonicMParam p) => p.objectDividePointA1ToB1Val;
        /// <summary>
        /// Offsets of the sensor channel from the arm's position, read from the distance-measure
        /// device.
        /// </summary>
        internal static float GetOffsetX(HXDistaneMeasure m) => m.ChannelPosOffsetX;
        internal static float GetOffsetY(HXDistaneMeasure m) => m.ChannelPosOffsetY;
        /// <summary>
        /// The wait the device asks for after a move before measuring.
        /// </summary>
        internal static int GetMeasureDelay(HXDistaneMeasure m) => m.DelayTimeToMeasureAfterMove;
        internal static float GetMaxDistance(HXDistaneMeasure m) => m.MaxDistanceInPlate;
        internal static float GetDistanceLimit(HXDistaneMeasure m) => m.MaxDistanceInVision;
        internal static float GetTolerance(HXDistaneMeasure m) => m.HeightTolerance;
        /// <summary>
        /// Returns object, so callers cast the device to the type they need.
        /// </summary>
        internal static object GetDistanceMeasure(DistaneMeasuresComp comp, string name) => comp.GetDistanceMeasureByType(name);
        internal static object GetAxisXName(AxisSet set) => set.X;
        internal static object GetAxisYName(AxisSet set) => set.Y;
        /// <summary>The measurement parks X first, then Y.</summary>
        internal static object GetFirstMoveAxisName(AxisSet set) => set.X;
        /// <summary>
        /// Pairs with the first-move reader above: Y is driven after X.
        /// </summary>
        internal static object GetSecondMoveAxisName(AxisSet set) => set.Y;
        internal static float GetAxisPosition(HXAxis axis) => axis.Position;
        #endregion

        #region Axis names of the dispense arm
        /// <summary>
        /// These return names stored in the AxisSet, not axis objects; GetAxis turns a name into
        /// its axis.
        /// </summary>
        private static string GetTipRate_X_AxisName(AxisSet set) => set.X;
        private static string GetTipY_AxisName(AxisSet set) => set.Y;
        private static string GetTipZAxisName(AxisSet set) => set.Z;
        /// <summary>The pipetting channel (plunger) of the arm.</summary>
        private static string GetTipHAxisName(AxisSet set) => set.TipAxisName;
        /// <summary>The tip-opening axis of the arm.</summary>
        private static string GetTipTOpeningAxisName(AxisSet set) => set.D;
        /// <summary>
        /// The tip channel's current position as the HXTip reports it.
        /// </summary>
        private static float GetRealTipPos(HXTip tip) => tip.Position;
        #endregion

        #region Motion and IO steps
        /// <summary>
        /// The object names are cast to string, so a non-string name throws InvalidCastException;
        /// otherwise this is the same call as axisMove.
        /// </summary>
        internal static bool MoveAxisAbsolute(AxesComp comp, object name, float position, int speed, bool wait, int timeout)
            => comp.MoveAbsolute((string)name, position, speed, wait, timeout);
        internal static bool MoveAxesAbsolute(AxesComp comp, object xName, object yName, float x, float y, int speed, bool wait)
            => comp.Move2AxesAbsolute((string)xName, (string)yName, x, y, speed, wait);
        /// <summary>
        /// The single-axis overload takes a timeout and the two-axis overload does not.
        /// </summary>
        private static bool axisMove(AxesComp comp, string name, float position, int speed, bool wait, int timeout)
            => comp.MoveAbsolute(name, position, speed, wait, timeout);
        private static bool axisMove(AxesComp comp, string xName, string yName, float x, float y, int speed, bool wait)
            => comp.Move2AxesAbsolute(xName, yName, x, y, speed, wait);
        internal static bool IsAxesConnected(AxesComp comp) => comp.Connected;
        internal static object GetAxesCompName(AxesComp comp) => comp.Name;
        /// <summary>
        /// Switches the named digital output on the given component and returns its result.
        /// </summary>
        internal static bool SetOutput(AxesComp comp, object name, bool on) => comp.SetDO((string)name, on);
        /// <summary>Both axes of an arm are driven to where they already stand, so each lands on its own target.</summary>
        private bool MoveArmCoordSync(AxesComp comp, int armId)
        {
            // Finds the arm's axis set by id; when it is null the method returns false without
            // moving anything.
            AxisSet set = comp.GetAxisSet(armId);
            // Targets are each axis's current location, and the call uses speed 100 and waits for
            // completion.
            return set != null && comp.Move2AxesAbsolute(set.X, set.Y, comp.getLocation(set.GetAxis(set.X)), comp.getLocation(set.GetAxis(set.Y)), 100, true);
        }
        /// <summary>
        /// Stops every axis of the component, not only one arm's axes.
        /// </summary>
        private void AbortAxesNoWait() => _axesComp.StopMoveAll();
        /// <summary>
        /// WaitFor and DelayBusiness both block the calling thread for the given time.
        /// </summary>
        private static void WaitFor(int milliseconds) => Thread.Sleep(milliseconds);
        private static void DelayBusiness(int milliseconds) => Thread.Sleep(milliseconds);
        /// <summary>
        /// Task.Start throws InvalidOperationException when the task was already started.
        /// </summary>
        private static void StartTask(System.Threading.Tasks.Task task) => task.Start();
        /// <summary>During a measurement the emergency stop ends the job at the point reached.</summary>
        private HxResult EmergencyPositionDedection()
            => new HxResult { Result = isEMGStop ? ResultType.Fail : ResultType.Success, AlarmInfo = isEMGStop ? (string)EmergencyStopText() : null };
        #endregion

        #region Components that only this model has
        /// <summary>
        /// Looked up anew on every read under "Sucker"; null when the entry is absent or is not a
        /// SuckerComp.
        /// </summary>
        private SuckerComp _suckerComp => Singleton<DriverManager.DriverLibrary.ComponentsManager>.Instance.ComponentDic.TryGetValue("Sucker", out ComponentBase c) ? c as SuckerComp : null;
        /// <summary>
        /// Builds a new list on every read; it is empty when no IOBoard is registered.
        /// </summary>
        private List<IOBoard> _ioBoards => Singleton<DriverManager.DriverLibrary.ComponentsManager>.Instance.ComponentDic.Values.OfType<IOBoard>().ToList();
        #endregion

        #region Background steps of the jobs
        /// <summary>Keeps the arm's drive locked while PullAndPress runs.</summary>
        private void LockArmTask() => _axesComp.SetLockDriver(1);
        /// <summary>Opens the rack branch output for the place.</summary>
        private void OpenRackBranch() => _axesComp.SetDO("DO_RackBranch", true);
        /// <summary>Reads the pending interrupt command once, as the tip jobs start.</summary>
        private void GetControllerOrders() => WriteLog("Interrupt: " + currentInterruptCammand);
        /// <summary>
        /// WaitMachineStatus and task_Callback are the same one-shot log of the pending interrupt.
        /// </summary>
        private void WaitMachineStatus() => GetControllerOrders();
        private void task_Callback() => GetControllerOrders();
        /// <summary>Flashes the floodlight output while the mix runs; it is left off when the mix ends.</summary>
        private void LightFlash(CancellationToken token)
        {
            // Output name taken from the message table by number.
            string light = (string)LoadString(2922);
            // Starts false, so the first pass switches the output on.
            bool on = false;
            // A do-while loop, so the output is switched on before the first wait: even with a
            // token that is already cancelled it goes on once and then off.
            do
            {
                on = !on;
                _axesComp.SetDO(light, on);
            } while (!token.WaitHandle.WaitOne(300));
            // Switches the output off whatever state the last toggle left it in.
            _axesComp.SetDO(light, false);
        }
        /// <summary>Reports an emergency stop while the pick runs.</summary>
        private void SendWarnThread(CancellationToken token)
        {
            // Checks every 300 ms, with the first check after the first wait; while isEMGStop
            // stays set the stop text is logged on every pass, about three times a second, until
            // the token is cancelled.
            while (!token.WaitHandle.WaitOne(300))
                if (isEMGStop) WriteLog((string)EmergencyStopText());
        }
        #endregion
    }

    /// <summary>The engine-language table of the NucleicAcid_1 choice: every text is its key.</summary>
    internal sealed class NucleicAcidMessages
    {
        /// <summary>
        /// Looks the key up with no format arguments.
        /// </summary>
        public string this[string key] => MessageLookup.Get(key);
    }
}
