/*
 * Gives the rest of MachineSH a set of static accessors. Each takes loosely typed object
 * arguments, casts them to one concrete parameter or driver type, and then reads one field, writes
 * one field or makes one call. The groups cover dispense, load-tips, mix, grip-transport and
 * unload-tips parameter objects, plus axis, gripper, tip and support components and a few string
 * and Task helpers. No method keeps state of its own: all state lives in the objects passed in, so
 * a setter changes the caller's object directly. Every method is marked NoInlining, so the JIT
 * keeps each one as its own call frame.
 */
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachineSH : MachineBase
    {

        /// <summary>
        /// As with every accessor below, the cast throws InvalidCastException when the argument is
        /// not a DispenseMParamSH or a subclass of it. A null argument passes the cast but throws
        /// NullReferenceException on the field read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseWellZ(object e) => ((DispenseMParamSH)e).wellzAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseMixZ(object e) => ((DispenseMParamSH)e).mixzAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetDispenseIsKnockWall(object e) => ((DispenseMParamSH)e).isKnockWall;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDispenseKnockDirection(object e) => ((DispenseMParamSH)e).knockDirection;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseKnockWellXOrY(object e) => ((DispenseMParamSH)e).knockWellxOryAxisVal;

        /// <summary>
        /// Aspirate and dispense each have an int position value and a float distance, read by
        /// separate accessors. A caller that needs both makes two calls on the same parameter
        /// object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDispenseMixAspiratePosition(object e) => ((DispenseMParamSH)e).mixAspiratePositionValue;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseMixAspirateDistance(object e) => ((DispenseMParamSH)e).mixAspirateDistance;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDispenseMixDispensePosition(object e) => ((DispenseMParamSH)e).mixDispensePositionValue;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseMixDispenseDistance(object e) => ((DispenseMParamSH)e).mixDispenseDistance;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseEnterSpeed(object e) => ((DispenseMParamSH)e).dispenseEnterSpeed;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseSpeed(object e) => ((DispenseMParamSH)e).dispenseSpeed;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseAcceleration(object e) => ((DispenseMParamSH)e).dispenseAcceleration;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseDeceleration(object e) => ((DispenseMParamSH)e).dispenseDeceleration;

        /// <summary>
        /// The delay is read as an int, while the speeds, acceleration and deceleration around it
        /// are floats.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDispenseDelay(object e) => ((DispenseMParamSH)e).dispenseDelay;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetDispenseIsMix(object e) => ((DispenseMParamSH)e).isMix;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDispenseMixCount(object e) => ((DispenseMParamSH)e).mixCount;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseMixAspirateSpeed(object e) => ((DispenseMParamSH)e).mixAspirateSpeed;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseMixDispenseSpeed(object e) => ((DispenseMParamSH)e).mixDispenseSpeed;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseKnockSpeed(object e) => ((DispenseMParamSH)e).knockSpeed;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDispenseKnockWallDelay(object e) => ((DispenseMParamSH)e).knockWallDelay;

        /// <summary>
        /// Because o is typed as object, the call binds to the single-argument overload of
        /// string.Format. An object[] passed as o fills {0} with the array itself rather than being
        /// spread over {0}, {1}. For example, format "{0} mm" with o = 5 gives "5 mm". A format
        /// that refers to {1} throws FormatException, and a null format throws
        /// ArgumentNullException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FormatText(object e, object o) => string.Format((string)e, o);

        /// <summary>
        /// Reads Connected and returns it as is. The same cast rules apply for ComponentBase and
        /// anything derived from it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsComponentConnected(object e) => ((DriverLibrary.ComponentBase)e).Connected;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetComponentName(object e) => ((DriverLibrary.ComponentBase)e).Name;

        /// <summary>
        /// Forwards the output name and the requested state to SetDO and returns its bool
        /// unchanged. A non-string o throws InvalidCastException before SetDO is reached.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool SetAxesDigitalOutput(object e, object o, bool t) => ((DriverManager.AxesComp)e).SetDO((string)o, t);

        /// <summary>
        /// Both ints are passed to SetFFUSpeed in the order given, with no range check here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool SetSupportsFfuSpeed(object e, int o, int t) => ((DriverManager.SupportsComp)e).SetFFUSpeed(o, t);

        /// <summary>
        /// string.Concat treats a null piece as empty, so "A", null, "B", "C" gives "ABC". Each
        /// argument must be a string or null, or its cast throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatText(object e, object o, object t, object u) => string.Concat((string)e, (string)o, (string)t, (string)u);

        /// <summary>
        /// Each of the three stop helpers acts on one component only. Stopping axes, grippers and
        /// tips therefore takes three separate calls, and each call returns its own bool without
        /// combining the results.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StopAllAxes(object e) => ((DriverManager.AxesComp)e).StopMoveAll();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StopAllGrippers(object e) => ((DriverManager.GrippersComp)e).StopMoveAll();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StopTips(object e) => ((DriverManager.TipsComp)e).Stop();

        /// <summary>
        /// Joins the array o with separator e: ", " and {"a","b"} give "a, b". An empty array gives
        /// an empty string, a null separator acts as empty, and a null array throws
        /// ArgumentNullException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object JoinText(object e, object o) => string.Join((string)e, (string[])o);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetAxisForwardSoftLimit(object e) => ((DriverLibrary.HXAxis)e).FsLimit;

        /// <summary>
        /// Returns the bool from HomeSeparationDistance unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool HomeTipsSeparationDistance(object e) => ((DriverManager.TipsComp)e).HomeSeparationDistance();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsGripperRotateInHoming(object e) => ((DriverLibrary.HXGripper)e).IsRotateInHoming;

        /// <summary>
        /// The gripper name and the int are forwarded to HomeMove in that order. A non-string name
        /// throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool HomeGripper(object e, object o, int t) => ((DriverManager.GrippersComp)e).HomeMove((string)o, t);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetAxisSafePosition(object e) => ((DriverLibrary.HXAxis)e).SafePos;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetLoadTipsArmId(object e) => ((LoadTipsMParamSH)e).armId;

        /// <summary>
        /// channelId is returned as object, so the caller must cast it back to its real type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLoadTipsChannelId(object e) => ((LoadTipsMParamSH)e).channelId;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetLoadTipsBaseZ(object e) => ((LoadTipsMParamSH)e).basezAxisVal;

        /// <summary>
        /// zAxisVal is returned as object. SetLoadTipsZ writes a float[] into the same field, so
        /// callers cast the result to float[].
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLoadTipsZ(object e) => ((LoadTipsMParamSH)e).zAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetLoadTipsYChannelGap(object e) => ((LoadTipsMParamSH)e).yChannelGapVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetLoadTipsLoadModel(object e) => ((LoadTipsMParamSH)e).loadModel;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetLoadTipsPressTipPower(object e) => ((LoadTipsMParamSH)e).presstippower;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetLoadTipsX(object e) => ((LoadTipsMParamSH)e).xAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetLoadTipsY(object e) => ((LoadTipsMParamSH)e).yAxisVal;

        /// <summary>
        /// The value goes straight into the caller's parameter object. Any other code holding that
        /// object sees the new X at once.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetLoadTipsX(object e, float value) => ((LoadTipsMParamSH)e).xAxisVal = value;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetLoadTipsY(object e, float value) => ((LoadTipsMParamSH)e).yAxisVal = value;

        /// <summary>
        /// o must be a float[] or null; any other type, double[] included, throws
        /// InvalidCastException. The array is assigned as passed, with no copy made here, so later
        /// changes the caller makes to its elements show in the field.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetLoadTipsZ(object e, object o) => ((LoadTipsMParamSH)e).zAxisVal = (float[])o;

        /// <summary>
        /// The axis found by GetAxisByType is returned as object. Callers cast it before using
        /// accessors such as GetAxisSafePosition.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FindAxisByType(object e, object o) => ((DriverManager.AxesComp)e).GetAxisByType((string)o);

        /// <summary>
        /// Task.Start schedules the task on the current TaskScheduler. It throws
        /// InvalidOperationException unless the task is still in the Created state, for example
        /// when it was already started or came from Task.Run.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void StartTask(object e) => ((Task)e).Start();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetMixArmId(object e) => ((MixMParamSH)e).armId;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixBaseZ(object e) => ((MixMParamSH)e).basezAxisVal;

        /// <summary>
        /// Like the load-tips pair, GetMixZ returns zAxisVal as object, and SetMixZ below writes it
        /// as a float[].
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMixZ(object e) => ((MixMParamSH)e).zAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixVolume(object e) => ((MixMParamSH)e).mixvolume;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixYChannelGap(object e) => ((MixMParamSH)e).yChannelGapVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixX(object e) => ((MixMParamSH)e).xAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixY(object e) => ((MixMParamSH)e).yAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMixChannelId(object e) => ((MixMParamSH)e).channelId;

        /// <summary>
        /// Reads X from a Point3D. It sits among the mix accessors but takes a point, not a
        /// MixMParamSH.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetPointX(object e) => ((DriverLibrary.Point3D)e).X;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetMixX(object e, float value) => ((MixMParamSH)e).xAxisVal = value;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetMixY(object e, float value) => ((MixMParamSH)e).yAxisVal = value;

        /// <summary>
        /// The same cast and no-copy rules as SetLoadTipsZ apply here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetMixZ(object e, object o) => ((MixMParamSH)e).zAxisVal = (float[])o;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixWellZ(object e) => ((MixMParamSH)e).wellzAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixBeforeAirZ(object e) => ((MixMParamSH)e).beforeAirpAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetMixAspiratePosition(object e) => ((MixMParamSH)e).mixAspiratePositionValue;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetMixDispensePosition(object e) => ((MixMParamSH)e).mixDispensePositionValue;

        /// <summary>
        /// Returns isSurvey as the bool stored on the mix parameter object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetMixIsSurvey(object e) => ((MixMParamSH)e).isSurvey;

        /// <summary>
        /// The grip accessors cast to GripTransportMParam, a different type from the SH-suffixed
        /// parameter classes above. Passing a dispense, mix or tips parameter object here throws
        /// InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetGripBaseZ(object e) => ((GripTransportMParam)e).basezAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetGripZ(object e) => ((GripTransportMParam)e).zAxisVal;

        /// <summary>
        /// gripModel is returned as a float.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetGripModel(object e) => ((GripTransportMParam)e).gripModel;

        /// <summary>
        /// Gripper geometry is read from the HXGripper component, while grip targets come from
        /// GripTransportMParam. Callers pass the gripper for these reads and the parameter object
        /// for the others.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetGripperReferencePanelLength(object e) => ((DriverLibrary.HXGripper)e).ReferencePanelLength;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetGripperBaseWidth(object e) => ((DriverLibrary.HXGripper)e).BaseWidth;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetGripSqueeze(object e) => ((GripTransportMParam)e).squeezeVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetGripperReferencePanelWidth(object e) => ((DriverLibrary.HXGripper)e).ReferencePanelWidth;

        /// <summary>
        /// RotateEnable and IsRotateInHoming are separate gripper flags, each read by its own
        /// accessor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsGripperRotateEnabled(object e) => ((DriverLibrary.HXGripper)e).RotateEnable;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetGripAngle(object e) => ((GripTransportMParam)e).angleVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetGripX(object e) => ((GripTransportMParam)e).xAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetGripY(object e) => ((GripTransportMParam)e).yAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetGripperPower(object e) => ((GripTransportMParam)e).gripperpowerVal;

        /// <summary>
        /// These gripper positions are component settings on HXGripper, not values carried by the
        /// grip parameter object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetGripperYieldTipStartGrabRotatePos(object e) => ((DriverLibrary.HXGripper)e).YieldTipStartGrabRotatePos;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetGripperYieldTipCenterGrabFBPos(object e) => ((DriverLibrary.HXGripper)e).YieldTipCenterGrabFBPos;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetGripSpeed(object e) => ((GripTransportMParam)e).gripSpeed;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetGripSpread(object e) => ((GripTransportMParam)e).spreadVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetGripperYieldStartAxisYPos(object e) => ((DriverLibrary.HXGripper)e).YieldStartAxisyPos;

        /// <summary>
        /// The unload-tips group matches the load-tips accessors for arm, channel, Z values,
        /// channel gap and X/Y. In this group only X and Y have setters.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetUnloadTipsArmId(object e) => ((UnloadTipsMParamSH)e).armId;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetUnloadTipsChannelId(object e) => ((UnloadTipsMParamSH)e).channelId;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetUnloadTipsBaseZ(object e) => ((UnloadTipsMParamSH)e).basezAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetUnloadTipsZ(object e) => ((UnloadTipsMParamSH)e).zAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetUnloadTipsYChannelGap(object e) => ((UnloadTipsMParamSH)e).yChannelGapVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetUnloadTipsX(object e) => ((UnloadTipsMParamSH)e).xAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetUnloadTipsY(object e) => ((UnloadTipsMParamSH)e).yAxisVal;

        /// <summary>
        /// The value is written straight into the caller's UnloadTipsMParamSH, so it changes that
        /// object in place.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetUnloadTipsX(object e, float value) => ((UnloadTipsMParamSH)e).xAxisVal = value;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetUnloadTipsY(object e, float value) => ((UnloadTipsMParamSH)e).yAxisVal = value;
    }
}
