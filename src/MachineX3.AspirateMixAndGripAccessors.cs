/*
 * Thin static helpers for MachineX3 that take loosely typed object arguments, hard-cast them to
 * the engine's parameter, axis, tip, gripper and list types, and then read one member, write one
 * member or forward one call. Most of them read fields of an AspirateMParamSH. The four setters
 * write channelCount, xAxisVal, yAxisVal and zAxisVal into that same instance, so later getters on
 * the same object see the new values. The rest forward to AxesComp, GrippersComp and TipsComp, to
 * Task and CancellationToken, or to string, Math and Thread helpers, or they return a Resources
 * value as object. The class keeps no state of its own, and each method is marked NoInlining so
 * the JIT keeps it as a separate call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using DriverLibrary;
using DriverManager;
using System.Threading.Tasks;
using System.Threading;
using DriverLib.Engine.Properties;

namespace DriverLib.Engine
{
    public partial class MachineX3 : MachineBase
    {
        /// <summary>
        /// Reads isIncLiquidAfter from the AspirateMParamSH passed as object. Passing any other
        /// type throws InvalidCastException at the cast, and passing null throws
        /// NullReferenceException on the field read. Every AspirateMParamSH getter below has this
        /// same cast-then-read shape and these same failure cases.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsIncLiquidAfter(object param)
        {
            return ((AspirateMParamSH)param).isIncLiquidAfter;
        }

        /// <summary>
        /// Returns the value of one Resources member, widened to object. Each ResourceTextNN method
        /// in this class is bound to a different Resources member and does nothing else.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResourceText01()
        {
            return Resources.bE0TXdlgMp();
        }

        /// <summary>
        /// The aspirate speed, acceleration and deceleration getters return their stored floats
        /// with no range check and no unit conversion.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetAspirateSpeed(object param)
        {
            return ((AspirateMParamSH)param).aspirateSpeed;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetAspirateAcceleration(object param)
        {
            return ((AspirateMParamSH)param).aspirateAcceleration;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetAspirateDeceleration(object param)
        {
            return ((AspirateMParamSH)param).aspirateDeceleration;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResourceText02()
        {
            return Resources.wvqd72qa5e();
        }

        /// <summary>
        /// The enter and out speeds are separate fields from aspirateSpeed, so a caller can set
        /// them independently.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetAspirateEnterSpeed(object param)
        {
            return ((AspirateMParamSH)param).aspirateEnterSpeed;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetAspirateOutSpeed(object param)
        {
            return ((AspirateMParamSH)param).aspirateOutSpeed;
        }

        /// <summary>
        /// The knock flag is a bool, but knockSpeed is an int, unlike the float speeds above.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsKnockWall(object param)
        {
            return ((AspirateMParamSH)param).isKnockWall;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetKnockSpeed(object param)
        {
            return ((AspirateMParamSH)param).knockSpeed;
        }

        /// <summary>
        /// Returns channelId typed as object, so the caller must cast it back before using it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetChannelId(object param)
        {
            return ((AspirateMParamSH)param).channelId;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetYChannelGapVal(object param)
        {
            return ((AspirateMParamSH)param).yChannelGapVal;
        }

        /// <summary>
        /// Writes into the caller's instance. The assignment through a cast compiles only because
        /// AspirateMParamSH is a reference type. For example, SetChannelCount(p, 8) followed by
        /// GetChannelCount(p) gives 8. Zero or negative values are stored as given.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetChannelCount(object param, int value)
        {
            ((AspirateMParamSH)param).channelCount = value;
        }

        /// <summary>
        /// The survey flag and its initial and maximum z values are read separately, so a caller
        /// can read the limits even when isSurvey is false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsSurvey(object param)
        {
            return ((AspirateMParamSH)param).isSurvey;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetSurveyInitzVal(object param)
        {
            return ((AspirateMParamSH)param).surveyInitzVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetSurveyMaxzVal(object param)
        {
            return ((AspirateMParamSH)param).surveyMaxzVal;
        }

        /// <summary>
        /// isMix and isMixFollowup are independent bools, and both are read straight from the
        /// parameter object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsMix(object param)
        {
            return ((AspirateMParamSH)param).isMix;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsMixFollowup(object param)
        {
            return ((AspirateMParamSH)param).isMixFollowup;
        }

        /// <summary>
        /// The mix aspirate and dispense positions are ints, unlike the float mix distances further
        /// down.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetMixAspiratePositionValue(object param)
        {
            return ((AspirateMParamSH)param).mixAspiratePositionValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetMixDispensePositionValue(object param)
        {
            return ((AspirateMParamSH)param).mixDispensePositionValue;
        }

        /// <summary>
        /// The general check flag and the empty, block and foam check flags are separate fields,
        /// each returned as stored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsCheckAspirate(object param)
        {
            return ((AspirateMParamSH)param).isCheckAspirate;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsCheckAspirateEmpty(object param)
        {
            return ((AspirateMParamSH)param).isCheckAspirateEmpty;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsCheckAspirateBlock(object param)
        {
            return ((AspirateMParamSH)param).isCheckAspirateBlock;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsCheckAspirateFoam(object param)
        {
            return ((AspirateMParamSH)param).isCheckAspirateFoam;
        }

        /// <summary>
        /// Each of the three threshold getters returns its field typed as object, so the caller
        /// needs its own cast to use the value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAspirateEmptyThreshhold(object param)
        {
            return ((AspirateMParamSH)param).aspirateEmptyThreshhold;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetChannelCount(object param)
        {
            return ((AspirateMParamSH)param).channelCount;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAspirateBlockThreshhold(object param)
        {
            return ((AspirateMParamSH)param).aspirateBlockThreshhold;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAspirateFoamThreshhold(object param)
        {
            return ((AspirateMParamSH)param).aspirateFoamThreshhold;
        }

        /// <summary>
        /// The X and Y axis getters pair with SetXAxisVal and SetYAxisVal below, which overwrite
        /// the same fields on the same instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetXAxisVal(object param)
        {
            return ((AspirateMParamSH)param).xAxisVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetYAxisVal(object param)
        {
            return ((AspirateMParamSH)param).yAxisVal;
        }

        /// <summary>
        /// Stores value into xAxisVal of the passed instance. A later GetXAxisVal on that object
        /// returns exactly this float.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetXAxisVal(object param, float value)
        {
            ((AspirateMParamSH)param).xAxisVal = value;
        }

        /// <summary>
        /// Reads Y from a Point3D passed as object. It is the only helper here that takes a point
        /// rather than a parameter or component object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetPointY(object point)
        {
            return ((Point3D)point).Y;
        }

        /// <summary>
        /// Stores value into yAxisVal of the passed instance, the same way SetXAxisVal handles X.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetYAxisVal(object param, float value)
        {
            ((AspirateMParamSH)param).yAxisVal = value;
        }

        /// <summary>
        /// Stores the array reference itself, not a copy. Later writes to the caller's array show
        /// through zAxisVal, and a null values argument passes the cast and stores null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetZAxisVal(object param, object values)
        {
            ((AspirateMParamSH)param).zAxisVal = (float[])values;
        }

        /// <summary>
        /// The well, mix and well-bottom z values are three separate floats read from the same
        /// parameter object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetWellzAxisVal(object param)
        {
            return ((AspirateMParamSH)param).wellzAxisVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixzAxisVal(object param)
        {
            return ((AspirateMParamSH)param).mixzAxisVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetWellBottomzAxisVal(object param)
        {
            return ((AspirateMParamSH)param).wellBottomzAxisVal;
        }

        /// <summary>
        /// The before and after IncLiquid p-axis values are read as stored, while
        /// GetIsIncLiquidAfter above holds the matching flag.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetIncLiquidBeforepAxisVal(object param)
        {
            return ((AspirateMParamSH)param).IncLiquidBeforepAxisVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetIncLiquidAfterpAxisVal(object param)
        {
            return ((AspirateMParamSH)param).IncLiquidAfterpAxisVal;
        }

        /// <summary>
        /// AxisSet getters such as this one return the selected axis member typed as object,
        /// leaving the cast to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAxisChoiceChannelS(object axisSet)
        {
            return ((AxisSet)axisSet).AxisChoiceChannelS;
        }

        /// <summary>
        /// Casts type to string, where null passes through as null, and leaves the lookup to
        /// TipsComp.GetTipByType. What comes back for an unknown type is decided there.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTipByType(object tips, object type)
        {
            return ((TipsComp)tips).GetTipByType((string)type);
        }

        /// <summary>
        /// Reads MaxVolume from an HXTip. A wrong or null tip argument fails at the cast or at the
        /// member read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetTipMaxVolume(object tip)
        {
            return ((HXTip)tip).MaxVolume;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTipName(object tip)
        {
            return ((HXTip)tip).Name;
        }

        /// <summary>
        /// Wraps string.Format with two arguments, using the current culture. For example,
        /// "{0}/{1}" with 200f and "T1" gives "200/T1". A null format throws ArgumentNullException,
        /// and a placeholder such as {2} throws FormatException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FormatText(object format, object arg0, object arg1)
        {
            return string.Format((string)format, arg0, arg1);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResourceText03()
        {
            return Resources.q5yd89qCj5();
        }

        /// <summary>
        /// Returns tipVolume from the parameter object, which is a separate value from the HXTip
        /// MaxVolume read above.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetTipVolume(object param)
        {
            return ((AspirateMParamSH)param).tipVolume;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResourceText04()
        {
            return Resources.ti4TNZpjGQ();
        }

        /// <summary>
        /// AxisX and AxisY come from the same AxisSet instance and are returned typed as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAxisX(object axisSet)
        {
            return ((AxisSet)axisSet).AxisX;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAxisY(object axisSet)
        {
            return ((AxisSet)axisSet).AxisY;
        }

        /// <summary>
        /// knockDirection is an int, and it is read alongside the well diameter, the X and Y knock
        /// offsets and the knock x-or-y value that follow.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetKnockDirection(object param)
        {
            return ((AspirateMParamSH)param).knockDirection;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetWellDiameter(object param)
        {
            return ((AspirateMParamSH)param).wellDiameter;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetXAxisKnockOffsetVal(object param)
        {
            return ((AspirateMParamSH)param).xAxisKnockOffsetVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetYAxisKnockOffsetVal(object param)
        {
            return ((AspirateMParamSH)param).yAxisKnockOffsetVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetKnockWellxOryAxisVal(object param)
        {
            return ((AspirateMParamSH)param).knockWellxOryAxisVal;
        }

        /// <summary>
        /// Empties the given List&lt;AxisPos&gt; in place. The caller's reference stays valid, and
        /// List.Clear keeps the list's capacity.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearAxisPosList(object list)
        {
            ((List<AxisPos>)list).Clear();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAxisChoiceChannelZ(object axisSet)
        {
            return ((AxisSet)axisSet).AxisChoiceChannelZ;
        }

        /// <summary>
        /// mixCount is an int, while the mix aspirate and dispense distances that follow are
        /// floats.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetMixCount(object param)
        {
            return ((AspirateMParamSH)param).mixCount;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixAspirateDistance(object param)
        {
            return ((AspirateMParamSH)param).mixAspirateDistance;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixDispenseDistance(object param)
        {
            return ((AspirateMParamSH)param).mixDispenseDistance;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResourceText05()
        {
            return Resources.bdy9IKaEs8();
        }

        /// <summary>
        /// Joins three strings, treating a null part as empty. For example, ("A", null, "B") gives
        /// "AB".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatText(object first, object second, object third)
        {
            return string.Concat((string)first, (string)second, (string)third);
        }

        /// <summary>
        /// Returns the default Task.Factory, which schedules on the current task scheduler.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTaskFactory()
        {
            return Task.Factory;
        }

        /// <summary>
        /// Reads Token from a CancellationTokenSource. A disposed source throws
        /// ObjectDisposedException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static CancellationToken GetCancellationToken(object source)
        {
            return ((CancellationTokenSource)source).Token;
        }

        /// <summary>
        /// Starts the action through StartNew and returns the Task as object without waiting for
        /// it. If the token is already cancelled, the task comes back Canceled and the action never
        /// runs. Cancelling later does not stop an action that is already running unless the action
        /// checks the token itself. A null action throws ArgumentNullException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object StartTask(object factory, object action, CancellationToken token)
        {
            return ((TaskFactory)factory).StartNew((Action)action, token);
        }

        /// <summary>
        /// Counts the entries of a List&lt;HXAxis&gt;. An empty list gives 0, and a null list
        /// throws NullReferenceException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetAxisListCount(object list)
        {
            return ((List<HXAxis>)list).Count;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResourceText06()
        {
            return Resources.TiV9NL711f();
        }

        /// <summary>
        /// Reads CurPos from an HXAxis as a float.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetAxisCurPos(object axis)
        {
            return ((HXAxis)axis).CurPos;
        }

        /// <summary>
        /// Returns the magnitude of value. For example, -0.35f gives 0.35f, and NaN stays NaN.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float AbsValue(float value)
        {
            return Math.Abs(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAxisGrabUD(object axisSet)
        {
            return ((AxisSet)axisSet).AxisGrabUD;
        }

        /// <summary>
        /// Casts axisName to string and forwards to AxesComp.MoveAbsSingleSync with the other
        /// arguments in the same order. The bool result is passed back unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool MoveAbsSingleSync(object axes, object axisName, float position, int arg2, bool arg3, int arg4)
        {
            return ((AxesComp)axes).MoveAbsSingleSync((string)axisName, position, arg2, arg3, arg4);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResourceText07()
        {
            return Resources.mNb9lJM1OV();
        }

        /// <summary>
        /// Gripper comes from the AxisSet, and GetGripperByType then looks up an HXGripper in
        /// GrippersComp by a string type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetGripper(object axisSet)
        {
            return ((AxisSet)axisSet).Gripper;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetGripperByType(object grippers, object type)
        {
            return ((GrippersComp)grippers).GetGripperByType((string)type);
        }

        /// <summary>
        /// The Yield getters on HXGripper give target positions that are read here as floats and
        /// not changed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetYieldStartAxisxPos(object gripper)
        {
            return ((HXGripper)gripper).YieldStartAxisxPos;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAxisGrab(object axisSet)
        {
            return ((AxisSet)axisSet).AxisGrab;
        }

        /// <summary>
        /// Forwards to GrippersComp.Grip with type cast to string and the four numeric arguments
        /// unchanged, returning its bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool Grip(object grippers, object type, float arg1, int arg2, float arg3, int arg4)
        {
            return ((GrippersComp)grippers).Grip((string)type, arg1, arg2, arg3, arg4);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResourceText08()
        {
            return Resources.IkngNvvAxJ();
        }

        /// <summary>
        /// Reads YieldAxisYMovetoPos from an HXGripper, unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetYieldAxisYMovetoPos(object gripper)
        {
            return ((HXGripper)gripper).YieldAxisYMovetoPos;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAxisGrabFB(object axisSet)
        {
            return ((AxisSet)axisSet).AxisGrabFB;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResourceText09()
        {
            return Resources.olh91oPceP();
        }

        /// <summary>
        /// Reads YieldAxisGrabRotatetoPos from an HXGripper, which sits next to the AxisGrabRotate
        /// getter below.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetYieldAxisGrabRotatetoPos(object gripper)
        {
            return ((HXGripper)gripper).YieldAxisGrabRotatetoPos;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAxisGrabRotate(object axisSet)
        {
            return ((AxisSet)axisSet).AxisGrabRotate;
        }

        /// <summary>
        /// Forwards to GrippersComp.Rotate with the same argument order that Grip uses, returning
        /// its bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool RotateGripper(object grippers, object type, float arg1, int arg2, float arg3, int arg4)
        {
            return ((GrippersComp)grippers).Rotate((string)type, arg1, arg2, arg3, arg4);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResourceText10()
        {
            return Resources.DnogodNrOa();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAxisSD(object axisSet)
        {
            return ((AxisSet)axisSet).AxisSD;
        }

        /// <summary>
        /// Casts type to string and asks TipsComp for the matching axis, returned as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTipAxisByType(object tips, object type)
        {
            return ((TipsComp)tips).GetAxisByType((string)type);
        }

        /// <summary>
        /// Forwards the separation distance and one int to TipsComp.MoveSeparationDistance,
        /// returning its bool unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool MoveSeparationDistance(object tips, float distance, int arg2)
        {
            return ((TipsComp)tips).MoveSeparationDistance(distance, arg2);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResourceText11()
        {
            return Resources.i9xdN0Bk67();
        }

        /// <summary>
        /// Casts both axis names to string and forwards the x and y targets and the two trailing
        /// arguments to AxesComp.MoveToXY in the same order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool MoveToXY(object axes, object axisXName, object axisYName, float x, float y, int arg5, bool arg6)
        {
            return ((AxesComp)axes).MoveToXY((string)axisXName, (string)axisYName, x, y, arg5, arg6);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResourceText12()
        {
            return Resources.rp19yYjLby();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResourceText13()
        {
            return Resources.RtidffGRc5();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResourceText14()
        {
            return Resources.NEldoLfROP();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResourceText15()
        {
            return Resources.nOcdsLquSv();
        }

        /// <summary>
        /// Reads TipId from an HXTip as an int.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetTipId(object tip)
        {
            return ((HXTip)tip).TipId;
        }

        /// <summary>
        /// Passes value to UtilityHelper.UnitDigit unchanged and returns its result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetUnitDigit(int value)
        {
            return UtilityHelper.UnitDigit(value);
        }

        /// <summary>
        /// beforeAirDelay is an int that can be handed to SleepMilliseconds below.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetBeforeAirDelay(object param)
        {
            return ((AspirateMParamSH)param).beforeAirDelay;
        }

        /// <summary>
        /// Blocks the calling thread. A value of 0 gives up the rest of the time slice, -1 waits
        /// forever, and any other negative value throws ArgumentOutOfRangeException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SleepMilliseconds(int milliseconds)
        {
            Thread.Sleep(milliseconds);
        }

        /// <summary>
        /// The multi-point flag and count are read separately, so the count is available even when
        /// the flag is false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsMultiPointAspirate(object param)
        {
            return ((AspirateMParamSH)param).isMultiPointAspirate;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetMultiPointAspirateCount(object param)
        {
            return ((AspirateMParamSH)param).multiPointAspirateCount;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResourceText16()
        {
            return Resources.LGd9E5l87V();
        }

        /// <summary>
        /// surveySpeed is a float, while surveyCoefficient and surveyRetryCount further down are
        /// ints.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetSurveySpeed(object param)
        {
            return ((AspirateMParamSH)param).surveySpeed;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetSurveyCoefficient(object param)
        {
            return ((AspirateMParamSH)param).surveyCoefficient;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResourceText17()
        {
            return Resources.mNbdxQ3wf7();
        }

        /// <summary>
        /// This and the two Clear helpers below empty their list in place and keep its capacity, so
        /// any holder of the same list sees it empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearIntList(object list)
        {
            ((List<int>)list).Clear();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearStringList(object list)
        {
            ((List<string>)list).Clear();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearAlarmSummarizeList(object list)
        {
            ((List<AlarmSummarize>)list).Clear();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetSurveyRetryCount(object param)
        {
            return ((AspirateMParamSH)param).surveyRetryCount;
        }

        /// <summary>
        /// Returns sectionalArea as stored, with no check against zero.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetSectionalArea(object param)
        {
            return ((AspirateMParamSH)param).sectionalArea;
        }

        /// <summary>
        /// Joins a string array, treating null elements as empty. An empty array gives "", a null
        /// array throws ArgumentNullException, and an object[] instance fails the cast with
        /// InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatTexts(object parts)
        {
            return string.Concat((string[])parts);
        }

        /// <summary>
        /// followupType is an int, and followupDistance is the float read next to it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetFollowupType(object param)
        {
            return ((AspirateMParamSH)param).followupType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetFollowupDistance(object param)
        {
            return ((AspirateMParamSH)param).followupDistance;
        }

        /// <summary>
        /// Counts a List&lt;int&gt;. An empty list gives 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetIntListCount(object list)
        {
            return ((List<int>)list).Count;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResourceText18()
        {
            return Resources.yFIdqyuUu8();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResourceText19()
        {
            return Resources.BghduNJsJ7();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResourceText20()
        {
            return Resources.wIodefZ6AW();
        }

        /// <summary>
        /// Returns the larger float. For example, (1.5f, 3f) gives 3f, and if either argument is
        /// NaN the result is NaN.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float MaxValue(float first, float second)
        {
            return Math.Max(first, second);
        }

        /// <summary>
        /// surveyFailHandleType is returned as a raw int.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetSurveyFailHandleType(object param)
        {
            return ((AspirateMParamSH)param).surveyFailHandleType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResourceText21()
        {
            return Resources.FD1GuUC7re();
        }

        /// <summary>
        /// Copies the list into a new float[]. An empty list gives an array of length 0, and later
        /// changes to the list do not reach the returned array.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ToFloatArray(object list)
        {
            return ((List<float>)list).ToArray();
        }
    }
}
