/*
 * Provides static helpers on MachineElisa that take loosely typed object arguments, cast them to a
 * concrete type, and then read one member, write one member, or forward to one library call. Most
 * wrap members of AspirateMParamSH; the rest reach axis sets, tips, grippers, axis and gripper
 * components, task startup, string building, resource lookups and small math routines. NoInlining
 * keeps each helper as its own method, so the JIT does not fold it into its callers. An argument
 * of the wrong type throws InvalidCastException at the cast, and a null argument throws
 * NullReferenceException when its member is used.
 */
using DataRWDalDrive;
using DriverLibrary;
using DriverManager;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachineElisa : MachineBase
    {
        /// <summary>
        /// Casts the argument to AspirateMParamSH and reads aspirateSpeed. Every other Get or Set
        /// helper on that type below follows the same cast-then-access shape.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetAspirateSpeed(object param) => ((AspirateMParamSH)param).aspirateSpeed;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetAspirateAcceleration(object param) => ((AspirateMParamSH)param).aspirateAcceleration;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetAspirateDeceleration(object param) => ((AspirateMParamSH)param).aspirateDeceleration;
        /// <summary>
        /// Returns the result of a member of the generated Properties.Resources class as object, so
        /// the caller must cast it to the type it expects.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText1()
        {
            return DriverLib.Engine.Properties.Resources.wvqd72qa5e();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetAspirateEnterSpeed(object param) => ((AspirateMParamSH)param).aspirateEnterSpeed;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetAspirateOutSpeed(object param) => ((AspirateMParamSH)param).aspirateOutSpeed;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsKnockWall(object param) => ((AspirateMParamSH)param).isKnockWall;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetKnockSpeed(object param) => ((AspirateMParamSH)param).knockSpeed;
        /// <summary>
        /// Returns channelId widened to object, so a caller must cast back to the exact runtime
        /// type to use it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetChannelId(object param) => ((AspirateMParamSH)param).channelId;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetYChannelGapVal(object param) => ((AspirateMParamSH)param).yChannelGapVal;
        /// <summary>
        /// Writes channelCount on the passed instance. AspirateMParamSH is a class, so the change
        /// is visible through every reference to that same object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetChannelCount(object param, int value) => ((AspirateMParamSH)param).channelCount = value;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsSurvey(object param) => ((AspirateMParamSH)param).isSurvey;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetSurveyInitzVal(object param) => ((AspirateMParamSH)param).surveyInitzVal;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetSurveyMaxzVal(object param) => ((AspirateMParamSH)param).surveyMaxzVal;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsMix(object param) => ((AspirateMParamSH)param).isMix;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsMixFollowup(object param) => ((AspirateMParamSH)param).isMixFollowup;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetMixAspiratePositionValue(object param) => ((AspirateMParamSH)param).mixAspiratePositionValue;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetMixDispensePositionValue(object param) => ((AspirateMParamSH)param).mixDispensePositionValue;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsCheckAspirate(object param) => ((AspirateMParamSH)param).isCheckAspirate;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsCheckAspirateEmpty(object param) => ((AspirateMParamSH)param).isCheckAspirateEmpty;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsCheckAspirateBlock(object param) => ((AspirateMParamSH)param).isCheckAspirateBlock;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsCheckAspirateFoam(object param) => ((AspirateMParamSH)param).isCheckAspirateFoam;
        /// <summary>
        /// Returns the threshold member as object without any conversion. The caller decides how to
        /// interpret its runtime type, and the result may be null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAspirateEmptyThreshhold(object param) => ((AspirateMParamSH)param).aspirateEmptyThreshhold;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetChannelCount(object param) => ((AspirateMParamSH)param).channelCount;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAspirateBlockThreshhold(object param) => ((AspirateMParamSH)param).aspirateBlockThreshhold;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAspirateFoamThreshhold(object param) => ((AspirateMParamSH)param).aspirateFoamThreshhold;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetXAxisVal(object param) => ((AspirateMParamSH)param).xAxisVal;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetYAxisVal(object param) => ((AspirateMParamSH)param).yAxisVal;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetXAxisVal(object param, float value) => ((AspirateMParamSH)param).xAxisVal = value;
        /// <summary>
        /// Reads Y from a DriverLibrary.Point3D passed as object; any other type throws at the
        /// cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetPointY(object point) => ((DriverLibrary.Point3D)point).Y;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetYAxisVal(object param, float value) => ((AspirateMParamSH)param).yAxisVal = value;
        /// <summary>
        /// Casts values to float[] before storing. A null values argument passes the cast and
        /// stores null, while an array with a different element type, such as int[], throws
        /// InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetZAxisVal(object param, object values) => ((AspirateMParamSH)param).zAxisVal = (float[])values;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetWellzAxisVal(object param) => ((AspirateMParamSH)param).wellzAxisVal;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixzAxisVal(object param) => ((AspirateMParamSH)param).mixzAxisVal;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetWellBottomzAxisVal(object param) => ((AspirateMParamSH)param).wellBottomzAxisVal;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetIncLiquidBeforepAxisVal(object param) => ((AspirateMParamSH)param).IncLiquidBeforepAxisVal;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetIncLiquidAfterpAxisVal(object param) => ((AspirateMParamSH)param).IncLiquidAfterpAxisVal;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAxisChoiceChannelS(object axisSet) => ((DriverLibrary.AxisSet)axisSet).AxisChoiceChannelS;
        /// <summary>
        /// Casts type to string, so a non-string argument throws InvalidCastException before
        /// TipsComp.GetTipByType is reached. A null type passes the cast unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTipByType(object tips, object type) => ((DriverManager.TipsComp)tips).GetTipByType((string)type);
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetTipMaxVolume(object tip) => ((DriverLibrary.HXTip)tip).MaxVolume;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTipName(object tip) => ((DriverLibrary.HXTip)tip).Name;
        /// <summary>
        /// Formats with exactly two arguments, so a format that names {2} or higher throws
        /// FormatException, and a null format throws ArgumentNullException. A null argument formats
        /// as an empty string: FormatText("{0}-{1}", "A", null) gives "A-".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FormatText(object format, object arg0, object arg1)
        {
            return string.Format((string)format, arg0, arg1);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText2()
        {
            return DriverLib.Engine.Properties.Resources.q5yd89qCj5();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetTipVolume(object param) => ((AspirateMParamSH)param).tipVolume;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText3()
        {
            return DriverLib.Engine.Properties.Resources.ti4TNZpjGQ();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAxisX(object axisSet) => ((DriverLibrary.AxisSet)axisSet).AxisX;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAxisY(object axisSet) => ((DriverLibrary.AxisSet)axisSet).AxisY;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetKnockDirection(object param) => ((AspirateMParamSH)param).knockDirection;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetWellDiameter(object param) => ((AspirateMParamSH)param).wellDiameter;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetXAxisKnockOffsetVal(object param) => ((AspirateMParamSH)param).xAxisKnockOffsetVal;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetYAxisKnockOffsetVal(object param) => ((AspirateMParamSH)param).yAxisKnockOffsetVal;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetKnockWellxOryAxisVal(object param) => ((AspirateMParamSH)param).knockWellxOryAxisVal;
        /// <summary>
        /// Empties the list in place, so every holder of the same list reference sees it empty
        /// afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearAxisPosList(object list) => ((List<AxisPos>)list).Clear();
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAxisChoiceChannelZ(object axisSet) => ((DriverLibrary.AxisSet)axisSet).AxisChoiceChannelZ;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetMixCount(object param) => ((AspirateMParamSH)param).mixCount;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixAspirateDistance(object param) => ((AspirateMParamSH)param).mixAspirateDistance;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixDispenseDistance(object param) => ((AspirateMParamSH)param).mixDispenseDistance;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText4()
        {
            return DriverLib.Engine.Properties.Resources.bdy9IKaEs8();
        }
        /// <summary>
        /// string.Concat treats a null part as empty, so ConcatText("a", null, "b") gives "ab". A
        /// non-string part throws at its cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatText(object first, object second, object third)
        {
            return string.Concat((string)first, (string)second, (string)third);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTaskFactory()
        {
            // Returns the static Task.Factory instance as object, for use with StartTask.
            return Task.Factory;
        }
        /// <summary>
        /// Reads Token from the source. After the source is disposed, reading Token throws
        /// ObjectDisposedException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static CancellationToken GetCancellationToken(object source) => ((CancellationTokenSource)source).Token;
        /// <summary>
        /// Starts the action through TaskFactory.StartNew, bound to the token, and returns the Task
        /// as object. If the token is already cancelled, the returned task is cancelled and the
        /// action never runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object StartTask(object factory, object action, CancellationToken token) => ((TaskFactory)factory).StartNew((Action)action, token);
        /// <summary>
        /// Counts a List of HXAxis; a list of another element type throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetAxisListCount(object list) => ((List<DriverLibrary.HXAxis>)list).Count;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText5()
        {
            return DriverLib.Engine.Properties.Resources.TiV9NL711f();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetAxisCurPos(object axis) => ((DriverLibrary.HXAxis)axis).CurPos;
        /// <summary>
        /// Math.Abs on a float: -2.5f gives 2.5f, and NaN stays NaN.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float AbsValue(float value)
        {
            return Math.Abs(value);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAxisGrabUD(object axisSet) => ((DriverLibrary.AxisSet)axisSet).AxisGrabUD;
        /// <summary>
        /// Casts the axis component and the axis name, then passes every other argument unchanged
        /// to AxesComp.MoveAbsSingleSync and returns its bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool MoveAbsSingleSync(object axes, object axisName, float position, int sendValType, bool flag, int delay) => ((DriverManager.AxesComp)axes).MoveAbsSingleSync((string)axisName, position, sendValType, flag, delay);
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText6()
        {
            return DriverLib.Engine.Properties.Resources.mNb9lJM1OV();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetGripper(object axisSet) => ((DriverLibrary.AxisSet)axisSet).Gripper;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetGripperByType(object grippers, object type) => ((DriverManager.GrippersComp)grippers).GetGripperByType((string)type);
        /// <summary>
        /// Ignores the gripper argument and reads the static HXGripper.InstallDirection. Every call
        /// returns the same type-level value whatever is passed, including null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetGripperInstallDirection(object gripper) => DriverLibrary.HXGripper.InstallDirection;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetYieldTipStartGrabRotatePos(object gripper) => ((DriverLibrary.HXGripper)gripper).YieldTipStartGrabRotatePos;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAxisByType(object axes, object type) => ((DriverManager.AxesComp)axes).GetAxisByType((string)type);
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAxisGrabFB(object axisSet) => ((DriverLibrary.AxisSet)axisSet).AxisGrabFB;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetYieldStartAxisxPos(object gripper) => ((DriverLibrary.HXGripper)gripper).YieldStartAxisxPos;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetYieldStartAxisyPos(object gripper) => ((DriverLibrary.HXGripper)gripper).YieldStartAxisyPos;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetYieldEndAxisxPos(object gripper) => ((DriverLibrary.HXGripper)gripper).YieldEndAxisxPos;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetYieldEndAxisyPos(object gripper) => ((DriverLibrary.HXGripper)gripper).YieldEndAxisyPos;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAxisGrab(object axisSet) => ((DriverLibrary.AxisSet)axisSet).AxisGrab;
        /// <summary>
        /// Casts the gripper component and name, forwards position, speed, force and delay
        /// unchanged to GrippersComp.Grip, and returns its bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool Grip(object grippers, object gripperName, float position, int speed, float force, int delay) => ((DriverManager.GrippersComp)grippers).Grip((string)gripperName, position, speed, force, delay);
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText7()
        {
            return DriverLib.Engine.Properties.Resources.IkngNvvAxJ();
        }
        /// <summary>
        /// Both axis names are cast to string before forwarding, so either one being a non-string
        /// throws before any motion call is made.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool MoveToXY(object axes, object axisXName, object axisYName, float xPos, float yPos, int sendValType, bool flag) => ((DriverManager.AxesComp)axes).MoveToXY((string)axisXName, (string)axisYName, xPos, yPos, sendValType, flag);
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText8()
        {
            return DriverLib.Engine.Properties.Resources.olh91oPceP();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetYieldAxisGrabRotatetoPos(object gripper) => ((DriverLibrary.HXGripper)gripper).YieldAxisGrabRotatetoPos;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAxisGrabRotate(object axisSet) => ((DriverLibrary.AxisSet)axisSet).AxisGrabRotate;
        /// <summary>
        /// Forwards to GrippersComp.Rotate with the same argument order as Grip and returns its
        /// bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool Rotate(object grippers, object gripperName, float position, int speed, float force, int delay) => ((DriverManager.GrippersComp)grippers).Rotate((string)gripperName, position, speed, force, delay);
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText9()
        {
            return DriverLib.Engine.Properties.Resources.DnogodNrOa();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAxisSD(object axisSet) => ((DriverLibrary.AxisSet)axisSet).AxisSD;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTipsAxisByType(object tips, object type) => ((DriverManager.TipsComp)tips).GetAxisByType((string)type);
        /// <summary>
        /// Forwards the distance and sendValType unchanged to TipsComp.MoveSeparationDistance and
        /// returns its bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool MoveSeparationDistance(object tips, float distance, int sendValType) => ((DriverManager.TipsComp)tips).MoveSeparationDistance(distance, sendValType);
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetTipId(object tip) => ((DriverLibrary.HXTip)tip).TipId;
        /// <summary>
        /// Delegates to UtilityHelper.UnitDigit with the value unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetUnitDigit(int value)
        {
            return DriverLibrary.UtilityHelper.UnitDigit(value);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetBeforeAirDelay(object param) => ((AspirateMParamSH)param).beforeAirDelay;
        /// <summary>
        /// Blocks the calling thread. A value of 0 gives up the rest of its time slice, -1 waits
        /// forever, and any other negative value throws ArgumentOutOfRangeException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SleepMilliseconds(int milliseconds)
        {
            Thread.Sleep(milliseconds);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsMultiPointAspirate(object param) => ((AspirateMParamSH)param).isMultiPointAspirate;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetMultiPointAspirateCount(object param) => ((AspirateMParamSH)param).multiPointAspirateCount;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetSurveySpeed(object param) => ((AspirateMParamSH)param).surveySpeed;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetSurveyCoefficient(object param) => ((AspirateMParamSH)param).surveyCoefficient;
        /// <summary>
        /// This helper and the two below clear the list they are given in place. Each casts to a
        /// specific element type, so passing a list of another type throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearIntList(object list) => ((List<int>)list).Clear();
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearStringList(object list) => ((List<string>)list).Clear();
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearAlarmList(object list) => ((List<AlarmSummarize>)list).Clear();
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetSurveyRetryCount(object param) => ((AspirateMParamSH)param).surveyRetryCount;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetSectionalArea(object param) => ((AspirateMParamSH)param).sectionalArea;
        /// <summary>
        /// A null array throws ArgumentNullException, while null elements inside it count as empty
        /// strings. An empty array yields an empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatTextArray(object parts)
        {
            return string.Concat((string[])parts);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetFollowupType(object param) => ((AspirateMParamSH)param).followupType;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetFollowupDistance(object param) => ((AspirateMParamSH)param).followupDistance;
        /// <summary>
        /// Counts a List of int. A null list throws NullReferenceException rather than returning
        /// zero.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetIntListCount(object list) => ((List<int>)list).Count;
        /// <summary>
        /// Math.Max on floats returns NaN if either input is NaN; otherwise MaxValue(1.5f, -3f)
        /// gives 1.5f.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float MaxValue(float first, float second)
        {
            return Math.Max(first, second);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetSurveyFailHandleType(object param) => ((AspirateMParamSH)param).surveyFailHandleType;
    }
}
