/*
 * Static helpers on MachineBase that take each argument as object, cast it to a concrete .NET or
 * driver type, and make one call or field access on it. They cover text and XML reading, wait
 * handles and locks, logging, alarm text, axis, tip, gripper and support-module commands, and
 * reads of dispense parameter objects. The helpers in this file keep no state of their own, so
 * each call stands alone. A wrong argument type fails only at run time, with InvalidCastException
 * at the cast. Only the locking and wait-handle helpers depend on call order, which their own
 * comments state.
 */
using DriverLibrary;
using DriverManager;
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml;

namespace DriverLib.Engine
{
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {
        #region 通用
        /// <summary>
        /// Returns the shared UTF8Encoding instance as object; its preamble is a byte order mark,
        /// so writers that emit a preamble put a BOM first.
        /// </summary>
        internal static object GetUtf8Encoding()
        {
            return Encoding.UTF8;
        }
        /// <summary>
        /// Reads from the reader's current position to the end, so text that was already consumed
        /// is not returned again; at the end it returns an empty string.
        /// </summary>
        internal static object ReadToEnd(object reader) => ((TextReader)reader).ReadToEnd();
        /// <summary>
        /// XmlNode.Attributes is null for node types other than elements, and passing that null to
        /// GetAttribute throws NullReferenceException there.
        /// </summary>
        internal static object GetAttributes(object node) => ((XmlNode)node).Attributes;
        /// <summary>
        /// The name indexer returns null when no attribute has that name, so a missing attribute
        /// shows up as null rather than as an exception.
        /// </summary>
        internal static object GetAttribute(object attributes, object name) => ((XmlAttributeCollection)attributes)[(string)name];
        /// <summary>
        /// Value is null for element and document nodes; for an attribute node it is the attribute
        /// text.
        /// </summary>
        internal static object GetNodeValue(object node) => ((XmlNode)node).Value;
        /// <summary>
        /// A null text throws NullReferenceException, so a missing attribute read through
        /// GetAttribute and GetNodeValue must be checked before trimming.
        /// </summary>
        internal static object TrimText(object text) => ((string)text).Trim();
        /// <summary>
        /// Each argument must be a string or null, and string.Concat treats null as empty; for
        /// example, ("A", "-", "B", null) gives "A-B".
        /// </summary>
        internal static object ConcatText(object first, object second, object third, object fourth)
        {
            return string.Concat((string)first, (string)second, (string)third, (string)fourth);
        }
        /// <summary>
        /// values must be a string[]: a null array throws ArgumentNullException, a null separator
        /// acts as empty, and null elements become empty. For example, (",", {"x", "y"}) gives
        /// "x,y", and an empty array gives "".
        /// </summary>
        internal static object JoinText(object separator, object values)
        {
            return string.Join((string)separator, (string[])values);
        }
        /// <summary>
        /// Puts the handle into the signaled state and releases waiters; the handle must be an
        /// EventWaitHandle, not some other WaitHandle.
        /// </summary>
        internal static bool SetWaitHandle(object handle) => ((EventWaitHandle)handle).Set();
        /// <summary>
        /// timeout is in milliseconds, and Timeout.Infinite (-1) waits with no limit; other
        /// negative values throw ArgumentOutOfRangeException. The result is true when the handle
        /// was signaled and false when the time ran out.
        /// </summary>
        internal static bool WaitHandleOne(object handle, int timeout) => ((WaitHandle)handle).WaitOne(timeout);
        /// <summary>
        /// Returns the handle to nonsignaled, so the next WaitHandleOne blocks until another
        /// SetWaitHandle; an auto-reset handle already does this after releasing one waiter.
        /// </summary>
        internal static bool ResetWaitHandle(object handle) => ((EventWaitHandle)handle).Reset();
        /// <summary>
        /// No Monitor.Enter appears here, so the calling thread must already hold the lock on this
        /// same object; otherwise Monitor.Exit throws SynchronizationLockException.
        /// </summary>
        internal static void ExitMonitor(object lockObject)
        {
            Monitor.Exit(lockObject);
        }
        /// <summary>
        /// The Thread returned here can be passed straight to SetCurrentUICulture.
        /// </summary>
        internal static object GetCurrentThread()
        {
            return Thread.CurrentThread;
        }
        /// <summary>
        /// thread must be a Thread and culture a CultureInfo; the UI culture selects which
        /// localized resources that thread gets from resource lookups.
        /// </summary>
        internal static void SetCurrentUICulture(object thread, object culture) => ((Thread)thread).CurrentUICulture = (CultureInfo)culture;
        /// <summary>
        /// Invokes every subscriber of the delegate synchronously on the calling thread; a null
        /// handler throws NullReferenceException, so check it for null first.
        /// </summary>
        internal static void InvokeAlarm(object handler, object sender, object args) => ((AlarmEventHandler)handler).Invoke(sender, (AlarmEventArgs)args);
        /// <summary>
        /// Runs like InvokeAlarm: subscribers run in order on the calling thread, and a null
        /// handler throws.
        /// </summary>
        internal static void InvokeSignalChanged(object handler, object sender, object args) => ((SignalChangedEventHandler)handler).Invoke(sender, (SignalChangedEventArgs)args);
        /// <summary>
        /// message must be a string and exception an Exception, or null for either; the call passes
        /// them on unchanged to DriverManager.LogHelper.Error.
        /// </summary>
        internal static void LogError(object message, object exception)
        {
            DriverManager.LogHelper.Error((string)message, (Exception)exception);
        }
        #endregion

        #region 轴
        /// <summary>
        /// Each axis helper casts axes to AxesComp, passes the string name through unchanged, and
        /// returns the component's bool result.
        /// </summary>
        internal static bool AxesMovePause(object axes, object name) => ((AxesComp)axes).MovePause((string)name);
        internal static bool AxesMoveResume(object axes, object name) => ((AxesComp)axes).MoveResume((string)name);
        internal static bool GetAxesEmgStop(object axes) => ((AxesComp)axes).IsEMGStop;
        /// <summary>
        /// Sets only the AxesComp flag; the tip and gripper components each have their own
        /// IsEMGStop, set through SetTipsEmgStop and SetGrippersEmgStop.
        /// </summary>
        internal static void SetAxesEmgStop(object axes, bool value) => ((AxesComp)axes).IsEMGStop = value;
        internal static bool AxesStopMoveAll(object axes) => ((AxesComp)axes).StopMoveAll();
        internal static bool AxesResetEmgSignalAlarm(object axes) => ((AxesComp)axes).ResetEMGSignalAlarm();
        internal static bool AxesSetDO(object axes, object name, bool value) => ((AxesComp)axes).SetDO((string)name, value);
        internal static bool AxesResetAxisAlarm(object axes) => ((AxesComp)axes).ResetAxisAlarm();
        /// <summary>
        /// The four names are passed on by position, so swapping them at the call site gives
        /// different axes to each slot of XYZHomeMove.
        /// </summary>
        internal static bool AxesXYZHomeMove(object axes, object xName, object yName, object zName, object pName) => ((AxesComp)axes).XYZHomeMove((string)xName, (string)yName, (string)zName, (string)pName);
        /// <summary>
        /// distance is a float and speed an int, passed through without checks; wait goes through
        /// as the last argument of MoveRelSingleSync.
        /// </summary>
        internal static bool AxesMoveRelSingleSync(object axes, object name, float distance, int speed, bool wait) => ((AxesComp)axes).MoveRelSingleSync((string)name, distance, speed, wait);
        /// <summary>
        /// Returns IniAxis's int result from the CardBase as it is, with no check here.
        /// </summary>
        internal static int CardIniAxis(object card) => ((CardBase)card).IniAxis();
        /// <summary>
        /// Reads SafePos from an HXAxis; the axis object itself is passed in, not its name.
        /// </summary>
        internal static float GetAxisSafePos(object axis) => ((HXAxis)axis).SafePos;
        internal static float GetAxisFsLimit(object axis) => ((HXAxis)axis).FsLimit;
        #endregion

        #region 吸头
        internal static bool StopTips(object tips) => ((TipsComp)tips).Stop();
        internal static void SetTipsEmgStop(object tips, bool value) => ((TipsComp)tips).IsEMGStop = value;
        internal static bool TipsHomeSeparationDistance(object tips) => ((TipsComp)tips).HomeSeparationDistance();
        /// <summary>
        /// TipState comes back as object, so the caller must cast it again, for example with
        /// GetVolumePosTheoretical, which expects an HXTipState.
        /// </summary>
        internal static object GetTipState(object tip) => ((HXTip)tip).TipState;
        internal static float GetVolumePosTheoretical(object tipState) => ((HXTipState)tipState).VolumePosTheoretical;
        #endregion

        #region 机械手
        internal static void SetGrippersEmgStop(object grippers, bool value) => ((GrippersComp)grippers).IsEMGStop = value;
        internal static bool GrippersStopMoveAll(object grippers) => ((GrippersComp)grippers).StopMoveAll();
        internal static bool IsGripperRotateInHoming(object gripper) => ((HXGripper)gripper).IsRotateInHoming;
        /// <summary>
        /// timeout goes straight to GrippersComp.HomeMove, and its bool result comes back
        /// unchanged.
        /// </summary>
        internal static bool GrippersHomeMove(object grippers, object name, int timeout) => ((GrippersComp)grippers).HomeMove((string)name, timeout);
        #endregion

        #region 支持模块
        /// <summary>
        /// The int id selects which unit the SupportsComp acts on; the open and close helpers for
        /// FFU and sterilizing lamp share this form.
        /// </summary>
        internal static bool SupportsCloseFFU(object supports, int id) => ((SupportsComp)supports).CloseFFU(id);
        internal static bool SupportsOpenFFU(object supports, int id) => ((SupportsComp)supports).OpenFFU(id);
        internal static bool SupportsCloseSterilizingLamp(object supports, int id) => ((SupportsComp)supports).CloseSterilizingLamp(id);
        internal static bool SupportsOpenSterilizingLamp(object supports, int id) => ((SupportsComp)supports).OpenSterilizingLamp(id);
        #endregion

        #region 报警文本
        /// <summary>
        /// Each GetMessageNN helper returns the matching Properties.Resources method result as
        /// object, so the caller casts it before use.
        /// </summary>
        internal static object GetMessage01()
        {
            return Properties.Resources.Message01();
        }
        internal static object GetMessage02()
        {
            return Properties.Resources.Message02();
        }
        internal static object GetMessage03()
        {
            return Properties.Resources.Message03();
        }
        internal static object GetMessage04()
        {
            return Properties.Resources.Message04();
        }
        internal static object GetMessage05()
        {
            return Properties.Resources.Message05();
        }
        internal static object GetMessage06()
        {
            return Properties.Resources.Message06();
        }
        internal static object GetMessage07()
        {
            return Properties.Resources.Message07();
        }
        internal static object GetMessage08()
        {
            return Properties.Resources.Message08();
        }
        internal static object GetMessage09()
        {
            return Properties.Resources.Message09();
        }
        internal static object GetMessage10()
        {
            return Properties.Resources.Message10();
        }
        internal static object GetMessage11()
        {
            return Properties.Resources.Message11();
        }
        internal static object GetMessage12()
        {
            return Properties.Resources.Message12();
        }
        internal static object GetMessage13()
        {
            return Properties.Resources.Message13();
        }
        internal static object GetMessage14()
        {
            return Properties.Resources.Message14();
        }
        internal static object GetMessage15()
        {
            return Properties.Resources.Message15();
        }
        internal static object GetMessage16()
        {
            return Properties.Resources.Message16();
        }
        internal static object GetMessage17()
        {
            return Properties.Resources.Message17();
        }
        internal static object GetMessage18()
        {
            return Properties.Resources.Message18();
        }
        #endregion

        #region 加样支路
        /// <summary>
        /// Each accessor in this group casts param to DispenseMParam and returns one member;
        /// passing a DispenseMParamWH throws InvalidCastException, and null throws
        /// NullReferenceException.
        /// </summary>
        internal static int GetDispenseArmId(object param) => ((DispenseMParam)param).armId;
        internal static bool GetDispenseEnableVolumeToNull(object param) => ((DispenseMParam)param).enableVolumeToNull;
        internal static bool GetDispenseIsBeforeAir(object param) => ((DispenseMParam)param).isBeforeAir;
        internal static float GetDispenseBeforeAirpAxisVal(object param) => ((DispenseMParam)param).beforeAirpAxisVal;
        internal static bool GetDispenseIsAfterAir(object param) => ((DispenseMParam)param).isAfterAir;
        internal static float GetDispenseAfterAirpAxisVal(object param) => ((DispenseMParam)param).afterAirpAxisVal;
        internal static float GetDispensePAxisVal(object param) => ((DispenseMParam)param).pAxisVal;
        internal static float GetDispenseBasezAxisVal(object param) => ((DispenseMParam)param).basezAxisVal;
        internal static float GetDispenseZAxisVal(object param) => ((DispenseMParam)param).zAxisVal;
        internal static float GetDispenseSpeed(object param) => ((DispenseMParam)param).dispenseSpeed;
        internal static float GetDispenseAcceleration(object param) => ((DispenseMParam)param).dispenseAcceleration;
        internal static float GetDispenseDeceleration(object param) => ((DispenseMParam)param).dispenseDeceleration;
        internal static float GetDispenseEnterSpeed(object param) => ((DispenseMParam)param).dispenseEnterSpeed;
        internal static float GetDispenseOutSpeed(object param) => ((DispenseMParam)param).dispenseOutSpeed;
        internal static bool GetDispenseIsKnockWall(object param) => ((DispenseMParam)param).isKnockWall;
        internal static float GetDispenseKnockSpeed(object param) => ((DispenseMParam)param).knockSpeed;
        internal static float GetDispenseXAxisVal(object param) => ((DispenseMParam)param).xAxisVal;
        internal static float GetDispenseYAxisVal(object param) => ((DispenseMParam)param).yAxisVal;
        /// <summary>
        /// The field is named mixvolume, in lower case, in both parameter types.
        /// </summary>
        internal static float GetDispenseMixVolume(object param) => ((DispenseMParam)param).mixvolume;
        internal static bool GetDispenseIsMix(object param) => ((DispenseMParam)param).isMix;
        internal static int GetDispenseMixCount(object param) => ((DispenseMParam)param).mixCount;
        internal static int GetDispenseMixAspiratePositionValue(object param) => ((DispenseMParam)param).mixAspiratePositionValue;
        internal static float GetDispenseWellzAxisVal(object param) => ((DispenseMParam)param).wellzAxisVal;
        internal static float GetDispenseMixAspirateDistance(object param) => ((DispenseMParam)param).mixAspirateDistance;
        internal static float GetDispenseMixzAxisVal(object param) => ((DispenseMParam)param).mixzAxisVal;
        internal static int GetDispenseMixDispensePositionValue(object param) => ((DispenseMParam)param).mixDispensePositionValue;
        internal static float GetDispenseMixDispenseDistance(object param) => ((DispenseMParam)param).mixDispenseDistance;
        internal static int GetDispenseKnockDirection(object param) => ((DispenseMParam)param).knockDirection;
        internal static float GetDispenseKnockWellxOryAxisVal(object param) => ((DispenseMParam)param).knockWellxOryAxisVal;
        internal static int GetDispenseDelay(object param) => ((DispenseMParam)param).dispenseDelay;
        internal static float GetDispenseMixAspirateSpeed(object param) => ((DispenseMParam)param).mixAspirateSpeed;
        internal static float GetDispenseMixDispenseSpeed(object param) => ((DispenseMParam)param).mixDispenseSpeed;
        internal static float GetDispenseKnockWellzAxisVal(object param) => ((DispenseMParam)param).knockWellzAxisVal;
        internal static int GetDispenseKnockWallDelay(object param) => ((DispenseMParam)param).knockWallDelay;
        #endregion

        #region 加样支路无吸头
        /// <summary>
        /// These accessors cast param to DispenseMParamWH instead, so they cannot be used on a
        /// DispenseMParam object.
        /// </summary>
        internal static int GetNoTipDispenseArmId(object param) => ((DispenseMParamWH)param).armId;
        /// <summary>
        /// pAxisVal comes back as object, not float, so callers must cast it again.
        /// </summary>
        internal static object GetNoTipDispensePAxisVal(object param) => ((DispenseMParamWH)param).pAxisVal;
        internal static float GetNoTipDispenseBeforeAirpAxisVal(object param) => ((DispenseMParamWH)param).beforeAirpAxisVal;
        internal static float GetNoTipDispenseAfterAirpAxisVal(object param) => ((DispenseMParamWH)param).afterAirpAxisVal;
        internal static float GetNoTipDispenseMixVolume(object param) => ((DispenseMParamWH)param).mixvolume;
        /// <summary>
        /// channelId comes back as object, like pAxisVal and zAxisVal.
        /// </summary>
        internal static object GetNoTipDispenseChannelId(object param) => ((DispenseMParamWH)param).channelId;
        internal static bool GetNoTipDispenseEnableVolumeToNull(object param) => ((DispenseMParamWH)param).enableVolumeToNull;
        internal static bool GetNoTipDispenseIsBeforeAir(object param) => ((DispenseMParamWH)param).isBeforeAir;
        internal static bool GetNoTipDispenseIsAfterAir(object param) => ((DispenseMParamWH)param).isAfterAir;
        internal static float GetNoTipDispenseBasezAxisVal(object param) => ((DispenseMParamWH)param).basezAxisVal;
        /// <summary>
        /// Returns whatever zAxisVal holds as object; SetNoTipDispenseZAxisVal stores a float[]
        /// there.
        /// </summary>
        internal static object GetNoTipDispenseZAxisVal(object param) => ((DispenseMParamWH)param).zAxisVal;
        internal static float GetNoTipDispenseSpeed(object param) => ((DispenseMParamWH)param).dispenseSpeed;
        internal static float GetNoTipDispenseAcceleration(object param) => ((DispenseMParamWH)param).dispenseAcceleration;
        internal static float GetNoTipDispenseDeceleration(object param) => ((DispenseMParamWH)param).dispenseDeceleration;
        internal static float GetNoTipDispenseEnterSpeed(object param) => ((DispenseMParamWH)param).dispenseEnterSpeed;
        internal static float GetNoTipDispenseOutSpeed(object param) => ((DispenseMParamWH)param).dispenseOutSpeed;
        internal static bool GetNoTipDispenseIsKnockWall(object param) => ((DispenseMParamWH)param).isKnockWall;
        internal static float GetNoTipDispenseKnockSpeed(object param) => ((DispenseMParamWH)param).knockSpeed;
        internal static float GetNoTipDispenseXAxisVal(object param) => ((DispenseMParamWH)param).xAxisVal;
        internal static float GetNoTipDispenseYAxisVal(object param) => ((DispenseMParamWH)param).yAxisVal;
        /// <summary>
        /// The X and Y setters write into the DispenseMParamWH passed in, so the change shows
        /// wherever that object is shared.
        /// </summary>
        internal static void SetNoTipDispenseXAxisVal(object param, float value) => ((DispenseMParamWH)param).xAxisVal = value;
        internal static void SetNoTipDispenseYAxisVal(object param, float value) => ((DispenseMParamWH)param).yAxisVal = value;
        /// <summary>
        /// value must be a float[] or null, and any other type throws InvalidCastException before
        /// the field changes.
        /// </summary>
        internal static void SetNoTipDispenseZAxisVal(object param, object value) => ((DispenseMParamWH)param).zAxisVal = (float[])value;
        internal static float GetNoTipDispenseWellzAxisVal(object param) => ((DispenseMParamWH)param).wellzAxisVal;
        internal static float GetNoTipDispenseMixzAxisVal(object param) => ((DispenseMParamWH)param).mixzAxisVal;
        #endregion
    }
}
