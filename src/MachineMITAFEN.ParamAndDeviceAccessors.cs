/*
 * Exposes fields, setters and calls on dispense, add-liquid, load-tips and screw-tube-cap
 * parameters, points, plates, axes, grippers, tips, wait handles, stopwatches and strings, each
 * through a static internal method that takes and returns object or a simple value. Most methods
 * cast their arguments to one concrete type and then do a single member access or call, so an
 * argument of the wrong type throws InvalidCastException before anything else runs. Every method
 * is marked NoInlining, which stops the JIT from inlining it, so each stays a separate call. The
 * methods use no fields; the only state they touch is the objects passed in, and the setters
 * change those objects in place.
 */
using DriverLibrary;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Xml.Serialization;
using DriverLib.Engine.Properties;
using DriverManager;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class MachineMITAFEN : MachineBase
    {
        /// <summary>
        /// The cast to DispenseMParam happens before the field read, and every Dispense getter
        /// below works the same way. A null param throws NullReferenceException, and any other type
        /// throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseMixDispenseDistance(object param) => ((DispenseMParam)param).mixDispenseDistance;

        /// <summary>
        /// knockDirection comes back as the raw int stored on the parameter. Nothing here checks or
        /// maps its range, so whatever value was set is what the caller gets.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDispenseKnockDirection(object param) => ((DispenseMParam)param).knockDirection;

        /// <summary>
        /// knockWellxOryAxisVal is one float field. It is separate from the X and Y knock offsets
        /// that the two getters further down read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseKnockWellAxisVal(object param) => ((DispenseMParam)param).knockWellxOryAxisVal;

        /// <summary>
        /// Each resource getter in this file calls one static member of Resources in
        /// DriverLib.Engine.Properties and returns its value typed as object. The caller must cast
        /// the result back to the type it expects.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceItem1()
        {
            return Resources.uwG9rhPbyV();
        }

        /// <summary>
        /// beforeDispenseDelay and dispenseDelay are read as plain ints with no conversion. A zero
        /// or negative value set on the parameter reaches the caller as it is.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDispenseBeforeDelay(object param) => ((DispenseMParam)param).beforeDispenseDelay;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDispenseDelay(object param) => ((DispenseMParam)param).dispenseDelay;

        /// <summary>
        /// The mix aspirate and mix dispense speeds are two independent float fields. Reading one
        /// does not affect the other.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseMixAspirateSpeed(object param) => ((DispenseMParam)param).mixAspirateSpeed;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseMixDispenseSpeed(object param) => ((DispenseMParam)param).mixDispenseSpeed;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseWellDiameter(object param) => ((DispenseMParam)param).wellDiameter;

        /// <summary>
        /// The X and Y knock offsets have separate getters, so a caller needs both calls to get the
        /// full offset pair.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseXAxisKnockOffset(object param) => ((DispenseMParam)param).xAxisKnockOffsetVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseYAxisKnockOffset(object param) => ((DispenseMParam)param).yAxisKnockOffsetVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDispenseKnockWallDelay(object param) => ((DispenseMParam)param).knockWallDelay;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceItem2()
        {
            return Resources.rwECKV1pIU();
        }

        /// <summary>
        /// The add-liquid getters cast to AddLiquidMParamSH. basezAxisVal and zAxisVal are two
        /// distinct float fields read from the same parameter object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetAddLiquidBaseZAxisVal(object param) => ((AddLiquidMParamSH)param).basezAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetAddLiquidZAxisVal(object param) => ((AddLiquidMParamSH)param).zAxisVal;

        /// <summary>
        /// channelId, xAxisVal and yAxisVal are returned typed as object rather than float. Callers
        /// must cast them back to the field's type before doing arithmetic with them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAddLiquidChannelId(object param) => ((AddLiquidMParamSH)param).channelId;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAddLiquidXAxisVal(object param) => ((AddLiquidMParamSH)param).xAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAddLiquidYAxisVal(object param) => ((AddLiquidMParamSH)param).yAxisVal;

        /// <summary>
        /// Assigning through the cast compiles only because Point is a reference type. The new X
        /// lands on the caller's own Point instance, so every holder of that reference sees it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetPointX(object point, float value) => ((Point)point).X = value;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetPointY(object point, float value) => ((Point)point).Y = value;

        /// <summary>
        /// The point getters read back the current coordinates. For example, after SetPointX(p,
        /// 12.5f), GetPointX(p) returns 12.5f.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetPointX(object point) => ((Point)point).X;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetPointY(object point) => ((Point)point).Y;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceItem3()
        {
            return Resources.t3A9GPcxZG();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceItem4()
        {
            return Resources.A6l9VvAKX6();
        }

        /// <summary>
        /// speed is read as stored, with no clamping. A zero or negative value passes through
        /// unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetAddLiquidSpeed(object param) => ((AddLiquidMParamSH)param).speed;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceItem5()
        {
            return Resources.b8F9qbky58();
        }

        /// <summary>
        /// The cast needs a Dictionary&lt;Point, List&lt;int&gt;&gt; exactly, and the result is its
        /// key count. An empty map returns 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetPointMapCount(object map) => ((Dictionary<Point, List<int>>)map).Count;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceItem6()
        {
            return Resources.hYyCF9Y6UC();
        }

        /// <summary>
        /// Pairs with SetScrewCapSlotNo. For example, SetScrewCapSlotNo(p, GetPlateSlotNo(plate))
        /// copies a plate's SlotNo onto a screw-cap parameter.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetPlateSlotNo(object plate) => ((PlateInfo)plate).SlotNo;

        /// <summary>
        /// Because ScrewTubeCapMParam is assigned through the cast, it is a reference type. The new
        /// slotNo is written into the shared object itself, not into a copy.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetScrewCapSlotNo(object param, int value) => ((ScrewTubeCapMParam)param).slotNo = value;

        /// <summary>
        /// type is cast to string before the lookup. A null passes the cast unchanged, and a
        /// non-string throws before GrippersComp is called.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetGripperByType(object grippers, object type) => ((DriverManager.GrippersComp)grippers).GetGripperByType((string)type);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetScrewCapXAxisVal(object param) => ((ScrewTubeCapMParam)param).xAxisVal;

        /// <summary>
        /// OffsetX and OffsetY are read from an HXGripper, not from GrippersComp. The gripper must
        /// first be fetched, for example with GetGripperByType or GetAxisSetGripper.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetGripperOffsetX(object gripper) => ((DriverLibrary.HXGripper)gripper).OffsetX;

        /// <summary>
        /// x2AxisVal is overwritten in place. A later GetScrewCapX2AxisVal on the same object
        /// returns the new value, and the same holds for y2AxisVal with its own setter.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetScrewCapX2AxisVal(object param, float value) => ((ScrewTubeCapMParam)param).x2AxisVal = value;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetScrewCapYAxisVal(object param) => ((ScrewTubeCapMParam)param).yAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetGripperOffsetY(object gripper) => ((DriverLibrary.HXGripper)gripper).OffsetY;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetScrewCapY2AxisVal(object param, float value) => ((ScrewTubeCapMParam)param).y2AxisVal = value;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetScrewCapBaseZAxisVal(object param) => ((ScrewTubeCapMParam)param).basezAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetScrewCapZAxisVal(object param) => ((ScrewTubeCapMParam)param).zAxisVal;

        /// <summary>
        /// isKeepLowerGripperClamped is returned as the stored bool, with no extra logic.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetScrewCapKeepLowerGripperClamped(object param) => ((ScrewTubeCapMParam)param).isKeepLowerGripperClamped;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetScrewCapX2AxisVal(object param) => ((ScrewTubeCapMParam)param).x2AxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetScrewCapY2AxisVal(object param) => ((ScrewTubeCapMParam)param).y2AxisVal;

        /// <summary>
        /// slotNo and tubeCol are plain ints. Whatever SetScrewCapSlotNo last wrote is what
        /// GetScrewCapSlotNo returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetScrewCapSlotNo(object param) => ((ScrewTubeCapMParam)param).slotNo;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetScrewCapTubeCol(object param) => ((ScrewTubeCapMParam)param).tubeCol;

        /// <summary>
        /// The AxisSet accessors in this file (Gripper, AxisGrab, AxisGrabFB, AxisGrabRotate,
        /// AxisAddLiquidChannelP, AxisShaker) each return one member typed as object, for the
        /// caller to cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAxisSetGripper(object axisSet) => ((DriverLibrary.AxisSet)axisSet).Gripper;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetScrewCapCapDiameter(object param) => ((ScrewTubeCapMParam)param).capDiameter;

        /// <summary>
        /// BaseWidth and BaseWidth2 are two separate properties of the same HXGripper, so they can
        /// hold different values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetGripperBaseWidth(object gripper) => ((DriverLibrary.HXGripper)gripper).BaseWidth;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetGripperBaseWidth2(object gripper) => ((DriverLibrary.HXGripper)gripper).BaseWidth2;

        /// <summary>
        /// Cap push and expand distances sit beside matching tube push and expand distances. The
        /// cap pair and the tube pair are independent fields.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetScrewCapCapPushDistance(object param) => ((ScrewTubeCapMParam)param).capPushDistance;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetScrewCapCapExpandDistance(object param) => ((ScrewTubeCapMParam)param).capExpandDistance;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAxisSetAxisGrab(object axisSet) => ((DriverLibrary.AxisSet)axisSet).AxisGrab;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetScrewCapTubeDiameter(object param) => ((ScrewTubeCapMParam)param).tubeDiameter;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetScrewCapTubePushDistance(object param) => ((ScrewTubeCapMParam)param).tubePushDistance;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetScrewCapTubeExpandDistance(object param) => ((ScrewTubeCapMParam)param).tubeExpandDistance;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAxisSetAxisGrabFB(object axisSet) => ((DriverLibrary.AxisSet)axisSet).AxisGrabFB;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceItem7()
        {
            return Resources.XsM9tgh2Qv();
        }

        /// <summary>
        /// name is cast to string first, so a wrong type throws before the gripper moves. position,
        /// force, speed and timeout are passed to Grip in that order, and Grip's bool result is
        /// returned unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GripperGrip(object grippers, object name, float position, int force, float speed, int timeout) => ((DriverManager.GrippersComp)grippers).Grip((string)name, position, force, speed, timeout);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceItem8()
        {
            return Resources.IkngNvvAxJ();
        }

        /// <summary>
        /// Reading an alarm takes two steps: GetAxisState returns the HXAxisState as object, and
        /// IsAxisStateAlarm or GetAxisStateCode then reads from that state object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAxisState(object axis) => ((DriverLibrary.HXAxis)axis).AxisState;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsAxisStateAlarm(object state) => ((DriverLibrary.HXAxisState)state).IsAlarm;

        /// <summary>
        /// HomeMove and HomeMoveSingleAxis take the same name and timeout arguments. They differ
        /// only in which GrippersComp method they call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GripperHomeMove(object grippers, object name, int timeout) => ((DriverManager.GrippersComp)grippers).HomeMove((string)name, timeout);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceItem9()
        {
            return Resources.olh91oPceP();
        }

        /// <summary>
        /// tubeRackNo is an int and tubePushForce is a float. Both come back exactly as stored on
        /// the parameter.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetScrewCapTubeRackNo(object param) => ((ScrewTubeCapMParam)param).tubeRackNo;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetScrewCapTubePushForce(object param) => ((ScrewTubeCapMParam)param).tubePushForce;

        /// <summary>
        /// string.Concat treats null elements as empty, so {"A", null, "B"} gives "AB". A null
        /// array throws ArgumentNullException. An object[] holding strings still fails the cast to
        /// string[] with InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object parts)
        {
            return string.Concat((string[])parts);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAxisSetAxisGrabRotate(object axisSet) => ((DriverLibrary.AxisSet)axisSet).AxisGrabRotate;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetGripperAxisByType(object grippers, object type) => ((DriverManager.GrippersComp)grippers).GetAxisByType((string)type);

        /// <summary>
        /// capScrewAngle is returned typed as object, unlike the float getters around it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetScrewCapCapScrewAngle(object param) => ((ScrewTubeCapMParam)param).capScrewAngle;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceItem10()
        {
            return Resources.EFZg4NJMcr();
        }

        /// <summary>
        /// capScrewSpeed has a getter and a setter. The setter overwrites the field on the shared
        /// object, so later reads through either method see the new speed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetScrewCapCapScrewSpeed(object param) => ((ScrewTubeCapMParam)param).capScrewSpeed;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetScrewCapCapScrewSpeed(object param, float value) => ((ScrewTubeCapMParam)param).capScrewSpeed = value;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetScrewCapTubeScrewPitch(object param) => ((ScrewTubeCapMParam)param).tubeScrewPitch;

        /// <summary>
        /// The axis name, speed, acceleration and deceleration are passed to SetVelocity in that
        /// order, and its bool result is returned as is.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AxesSetVelocity(object axes, object name, float speed, float acceleration, float deceleration) => ((DriverManager.AxesComp)axes).SetVelocity((string)name, speed, acceleration, deceleration);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetAxisStateCode(object state) => ((DriverLibrary.HXAxisState)state).State;

        /// <summary>
        /// message is cast to string before it reaches LogHelper.Warn. A non-string throws
        /// InvalidCastException instead of being logged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LogWarn(object message)
        {
            DriverManager.LogHelper.Warn((string)message);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceItem11()
        {
            return Resources.hIRgX7b69A();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GripperHomeMoveSingleAxis(object grippers, object name, int timeout) => ((DriverManager.GrippersComp)grippers).HomeMoveSingleAxis((string)name, timeout);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceItem12()
        {
            return Resources.QDYT3LpnaR();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceItem13()
        {
            return Resources.A0qTlVrDSC();
        }

        /// <summary>
        /// The stopwatch comes back already running. Elapsed grows from this call until
        /// StopStopwatch is called.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object StartStopwatch()
        {
            return Stopwatch.StartNew();
        }

        /// <summary>
        /// Reset clears the signal and returns true on success. After it, WaitHandleOne blocks
        /// until SetWaitHandle runs or the timeout passes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ResetWaitHandle(object handle) => ((EventWaitHandle)handle).Reset();

        /// <summary>
        /// timeout is in milliseconds. The result is true if the handle was signalled in time and
        /// false on timeout. A timeout of -1 waits without limit, and other negative values throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool WaitHandleOne(object handle, int timeout) => ((WaitHandle)handle).WaitOne(timeout);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static TimeSpan GetStopwatchElapsed(object stopwatch) => ((Stopwatch)stopwatch).Elapsed;

        /// <summary>
        /// NaN throws ArgumentException, and values outside the TimeSpan range throw
        /// OverflowException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static TimeSpan SecondsToTimeSpan(double seconds)
        {
            return TimeSpan.FromSeconds(seconds);
        }

        /// <summary>
        /// The comparison is strict, so equal spans give false. For example, with sw from
        /// StartStopwatch and limit = SecondsToTimeSpan(2.5),
        /// IsTimeSpanLess(GetStopwatchElapsed(sw), limit) is true at 2.4 s and false from 2.5 s on.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsTimeSpanLess(TimeSpan left, TimeSpan right)
        {
            return left < right;
        }

        /// <summary>
        /// Stopping freezes Elapsed at its current value, so later comparisons with IsTimeSpanLess
        /// no longer change.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void StopStopwatch(object stopwatch) => ((Stopwatch)stopwatch).Stop();

        /// <summary>
        /// ConcurrentBag.Count is a snapshot. Other threads can add or take items right after it is
        /// read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetBagCount(object bag) => ((ConcurrentBag<string>)bag).Count;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceItem14()
        {
            return Resources.GSiT9nckRc();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetComponentName(object component) => ((DriverLibrary.ComponentBase)component).Name;

        /// <summary>
        /// Both axis names are cast to string before MoveToXYAsync is called. x, y and timeout are
        /// forwarded unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AxesMoveToXYAsync(object axes, object xName, object yName, float x, float y, int timeout) => ((DriverManager.AxesComp)axes).MoveToXYAsync((string)xName, (string)yName, x, y, timeout);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetScrewCapCapPushForce(object param) => ((ScrewTubeCapMParam)param).capPushForce;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceItem15()
        {
            return Resources.jkWg8xtiLk();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceItem16()
        {
            return Resources.GvOTroSXAR();
        }

        /// <summary>
        /// Connected is read from ComponentBase, so it works for any component type that derives
        /// from it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsComponentConnected(object component) => ((DriverLibrary.ComponentBase)component).Connected;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceItem17()
        {
            return Resources.rcqC7ckm9t();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceItem18()
        {
            return Resources.QvkGltwQOR();
        }

        /// <summary>
        /// Set signals the handle and returns true on success. A manual-reset handle stays
        /// signalled until ResetWaitHandle, while an auto-reset handle releases one waiter.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool SetWaitHandle(object handle) => ((EventWaitHandle)handle).Set();

        /// <summary>
        /// name, speed and duration go straight to MoveShaker2, which returns its own bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AxesMoveShaker2(object axes, object name, float speed, float duration) => ((DriverManager.AxesComp)axes).MoveShaker2((string)name, speed, duration);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceItem19()
        {
            return Resources.FJSd4rf0iK();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceItem20()
        {
            return Resources.LpAC44hDM4();
        }

        /// <summary>
        /// AxesResetAlarm, AxesStopMoveAll, GrippersStopMoveAll and TipsStop each act on one
        /// component only. Halting axes, grippers and tips takes all three stop calls, each with
        /// its own result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AxesResetAlarm(object axes) => ((DriverManager.AxesComp)axes).ResetAxisAlarm();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AxesStopMoveAll(object axes) => ((DriverManager.AxesComp)axes).StopMoveAll();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GrippersStopMoveAll(object grippers) => ((DriverManager.GrippersComp)grippers).StopMoveAll();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool TipsStop(object tips) => ((DriverManager.TipsComp)tips).Stop();

        /// <summary>
        /// FsLimit and SafePos are two separate per-axis values read from the same HXAxis.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetAxisFsLimit(object axis) => ((DriverLibrary.HXAxis)axis).FsLimit;

        /// <summary>
        /// A null separator is treated as empty, and null elements become empty strings. For
        /// example, separator ", " with {"X", "Y"} gives "X, Y".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object JoinStrings(object separator, object values)
        {
            return string.Join((string)separator, (string[])values);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetAxisSafePos(object axis) => ((DriverLibrary.HXAxis)axis).SafePos;

        /// <summary>
        /// Only the {0} placeholder is valid here, and a {1} throws FormatException. Numbers are
        /// formatted with the current culture.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FormatString(object format, object arg)
        {
            return string.Format((string)format, arg);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAxisSetAddLiquidChannelP(object axisSet) => ((DriverLibrary.AxisSet)axisSet).AxisAddLiquidChannelP;

        /// <summary>
        /// Unlike the gripper homing calls, this one passes no timeout.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool TipsHomeMove(object tips, object name) => ((DriverManager.TipsComp)tips).HomeMove((string)name);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAxisSetShaker(object axisSet) => ((DriverLibrary.AxisSet)axisSet).AxisShaker;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceItem21()
        {
            return Resources.ClLT1wQUPw();
        }

        /// <summary>
        /// The load-tips getters cast to LoadTipsMParam. armId is an int, and the base Z, Z, X and
        /// Y values are floats.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetLoadTipsArmId(object param) => ((LoadTipsMParam)param).armId;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetLoadTipsBaseZAxisVal(object param) => ((LoadTipsMParam)param).basezAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetLoadTipsZAxisVal(object param) => ((LoadTipsMParam)param).zAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetLoadTipsXAxisVal(object param) => ((LoadTipsMParam)param).xAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetLoadTipsYAxisVal(object param) => ((LoadTipsMParam)param).yAxisVal;

        /// <summary>
        /// name is cast to string before MountTip runs. The call's bool result is returned
        /// unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool TipsMountTip(object tips, object name) => ((DriverManager.TipsComp)tips).MountTip((string)name);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceItem22()
        {
            return Resources.hTBd3mAM3h();
        }

        /// <summary>
        /// All three axis names are cast before the move starts. waitDone is forwarded as given, so
        /// whether the call blocks is decided by AxesComp.MoveToXYZ.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AxesMoveToXYZ(object axes, object xName, object yName, object zName, float x, float y, float z, int timeout, bool waitDone) => ((DriverManager.AxesComp)axes).MoveToXYZ((string)xName, (string)yName, (string)zName, x, y, z, timeout, waitDone);
    }
}
