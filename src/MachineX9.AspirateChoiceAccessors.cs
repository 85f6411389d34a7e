/*
 * Holds static pass-through helpers for the MachineX9 partial class. Each helper takes its inputs
 * typed as object, casts them to a concrete type (an axis, gripper, tip, distance measure,
 * parameter object, list, string, task or token source) and forwards to one member or framework
 * call. Results come back either as plain numbers and flags or boxed as object for the caller to
 * cast again. Apart from the Resources calls and one static gripper property, every value read or
 * written lives on the object passed in, and this part keeps no state of its own. Each cast is
 * direct, so a wrong type throws InvalidCastException and a null target fails on member access.
 */
using DriverLib.Engine.Machine.X9;
using DriverLib.Engine.Machine.X9.CombinedFunction;
using DriverLib.Engine.Properties;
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
    public partial class MachineX9 : MachineBase
    {
        /// <summary>
        /// Returns whatever Resources.TiV9NL711f yields, typed as object, so the caller must cast
        /// it back before use. The other GetResourceNN helpers below follow the same pattern, each
        /// with its own Resources call and no argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResource01()
        {
            return Resources.TiV9NL711f();
        }

        /// <summary>
        /// Reads CurPos from an HXAxis. Any other object type throws InvalidCastException, and null
        /// throws NullReferenceException on the property read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetAxisCurrentPosition(object e)
        {
            return ((HXAxis)e).CurPos;
        }

        /// <summary>
        /// Wraps Math.Abs for float, so -2.5 gives 2.5 and NaN stays NaN.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float AbsoluteValue(float e)
        {
            return Math.Abs(e);
        }

        /// <summary>
        /// Reads one member of an AxisSet. GetAxisGrabFB, GetAxisGrab and GetAxisGrabRotate read
        /// sibling members of the same set in the same way.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAxisGrabUD(object e)
        {
            return ((AxisSet)e).AxisGrabUD;
        }

        /// <summary>
        /// Passes the axis name in o and the values t, u, v and w to AxesComp.MoveAbsSingleSync in
        /// the same order and returns its bool unchanged. What those values mean is set by that
        /// method, not here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool MoveAbsoluteSingleSync(object e, object o, float t, int u, bool v, int w)
        {
            return ((AxesComp)e).MoveAbsSingleSync((string)o, t, u, v, w);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResource02()
        {
            return Resources.mNb9lJM1OV();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetGripperComponent(object e)
        {
            return ((AxisSet)e).Gripper;
        }

        /// <summary>
        /// Casts o to string before the lookup, so a type name that is not a string throws
        /// InvalidCastException here rather than inside GrippersComp.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetGripperByType(object e, object o)
        {
            return ((GrippersComp)e).GetGripperByType((string)o);
        }

        /// <summary>
        /// Reads the static HXGripper.InstallDirection, so the result is the same whatever object
        /// is passed in e.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetGripperInstallDirection(object e)
        {
            return HXGripper.InstallDirection;
        }

        /// <summary>
        /// Reads one of the Yield position values of an HXGripper. The sibling readers for the
        /// start X and Y positions, the grab-rotate target and the Y move target work the same way
        /// and all return float.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetYieldTipStartGrabRotatePos(object e)
        {
            return ((HXGripper)e).YieldTipStartGrabRotatePos;
        }

        /// <summary>
        /// Looks the axis up on an AxesComp. GetTipAxisByType below performs a lookup of the same
        /// name on a TipsComp, so the two are not interchangeable.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAxisByType(object e, object o)
        {
            return ((AxesComp)e).GetAxisByType((string)o);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAxisGrabFB(object e)
        {
            return ((AxisSet)e).AxisGrabFB;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetYieldStartAxisXPos(object e)
        {
            return ((HXGripper)e).YieldStartAxisxPos;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetYieldStartAxisYPos(object e)
        {
            return ((HXGripper)e).YieldStartAxisyPos;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAxisGrab(object e)
        {
            return ((AxisSet)e).AxisGrab;
        }

        /// <summary>
        /// Forwards to GrippersComp.Grip with the gripper type string first and the numeric values
        /// in their given order, returning its success flag as is.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GripperGrip(object e, object o, float t, int u, float v, int w)
        {
            return ((GrippersComp)e).Grip((string)o, t, u, v, w);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResource03()
        {
            return Resources.IkngNvvAxJ();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetYieldAxisGrabRotateToPos(object e)
        {
            return ((HXGripper)e).YieldAxisGrabRotatetoPos;
        }

        /// <summary>
        /// Passes two axis names, o then t, to MoveToXY, so their order decides which axis gets u
        /// and which gets v. The bool result comes straight from AxesComp.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool MoveAxesToXY(object e, object o, object t, float u, float v, int w, bool x)
        {
            return ((AxesComp)e).MoveToXY((string)o, (string)t, u, v, w, x);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResource04()
        {
            return Resources.olh91oPceP();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAxisGrabRotate(object e)
        {
            return ((AxisSet)e).AxisGrabRotate;
        }

        /// <summary>
        /// Has the same argument shape as GripperGrip but calls Rotate. A wrong argument order
        /// still compiles because both overloads take float, int, float, int.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GripperRotate(object e, object o, float t, int u, float v, int w)
        {
            return ((GrippersComp)e).Rotate((string)o, t, u, v, w);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResource05()
        {
            return Resources.DnogodNrOa();
        }

        /// <summary>
        /// Takes only a name, a float and an int, without the flag and the trailing int of the sync
        /// variant, and returns whatever bool MoveAbsSingleAsync reports.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool MoveAbsoluteSingleAsync(object e, object o, float t, int u)
        {
            return ((AxesComp)e).MoveAbsSingleAsync((string)o, t, u);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResource06()
        {
            return Resources.rp19yYjLby();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTipAxisByType(object e, object o)
        {
            return ((TipsComp)e).GetAxisByType((string)o);
        }

        /// <summary>
        /// Requires t to be a float[] exactly, so a double[] or a List&lt;float&gt; throws
        /// InvalidCastException. The array is passed by reference, so the callee sees the caller's
        /// array and not a copy.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool MoveTipSeparationDistance(object e, float o, object t, int u)
        {
            return ((TipsComp)e).MoveSeparationDistance(o, (float[])t, u);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResource07()
        {
            return Resources.i9xdN0Bk67();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResource08()
        {
            return Resources.t3A9GPcxZG();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResource09()
        {
            return Resources.RtidffGRc5();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResource10()
        {
            return Resources.NEldoLfROP();
        }

        /// <summary>
        /// Reads a field straight off an AspirateMParamSH. None of these field readers checks
        /// ranges, so any limits on delays, counts, speeds or coefficients belong to whoever fills
        /// the parameter object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsEmptyVolumeAfterSurvey(object e)
        {
            return ((AspirateMParamSH)e).isEmptyVolumeAfterSurvey;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResource11()
        {
            return Resources.nOcdsLquSv();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetTipId(object e)
        {
            return ((HXTip)e).TipId;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetUnitDigit(int e)
        {
            return UtilityHelper.UnitDigit(e);
        }

        /// <summary>
        /// A null e is passed on to ChannelTransForm as a null string, because casting null to
        /// string succeeds.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object TranslateChannel(object e)
        {
            return ChannelTranslation.ChannelTransForm((string)e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetBeforeAirDelay(object e)
        {
            return ((AspirateMParamSH)e).beforeAirDelay;
        }

        /// <summary>
        /// Blocks the calling thread. A value of 0 gives up the rest of the time slice, -1 waits
        /// forever, and any other negative number throws ArgumentOutOfRangeException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SleepMilliseconds(int e)
        {
            Thread.Sleep(e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsMultiPointAspirate(object e)
        {
            return ((AspirateMParamSH)e).isMultiPointAspirate;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetMultiPointAspirateCount(object e)
        {
            return ((AspirateMParamSH)e).multiPointAspirateCount;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResource12()
        {
            return Resources.LGd9E5l87V();
        }

        /// <summary>
        /// Returns surveySpeed as float, while the neighbouring surveyCoefficient and
        /// surveyRetryCount are int fields.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetSurveySpeed(object e)
        {
            return ((AspirateMParamSH)e).surveySpeed;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetSurveyCoefficient(object e)
        {
            return ((AspirateMParamSH)e).surveyCoefficient;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResource13()
        {
            return Resources.mNbdxQ3wf7();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetSurveyRetryCount(object e)
        {
            return ((AspirateMParamSH)e).surveyRetryCount;
        }

        /// <summary>
        /// Empties the list in place, so every holder of the same List&lt;int&gt; sees it empty.
        /// Its capacity is kept.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearIntList(object e)
        {
            ((List<int>)e).Clear();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearStringList(object e)
        {
            ((List<string>)e).Clear();
        }

        /// <summary>
        /// Reads sectionalArea as float from the aspirate parameters.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetSectionalArea(object e)
        {
            return ((AspirateMParamSH)e).sectionalArea;
        }

        /// <summary>
        /// Joins the array elements in order with no separator, treating null elements as empty, so
        /// {"A", null, "B"} gives "AB". A null array throws ArgumentNullException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object e)
        {
            return string.Concat((string[])e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetSurveyFailHandleType(object e)
        {
            return ((AspirateMParamSH)e).surveyFailHandleType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetIntListCount(object e)
        {
            return ((List<int>)e).Count;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetFollowupDistance(object e)
        {
            return ((AspirateMParamSH)e).followupDistance;
        }

        /// <summary>
        /// Returns the larger float, so MaxValue(3f, -1f) is 3. If either input is NaN, the result
        /// is NaN.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float MaxValue(float e, float o)
        {
            return Math.Max(e, o);
        }

        /// <summary>
        /// Sorts ascending in place, so [5, 1, 3] becomes [1, 3, 5]. Other holders of the same list
        /// see the new order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SortIntList(object e)
        {
            ((List<int>)e).Sort();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResource14()
        {
            return Resources.yFIdqyuUu8();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResource15()
        {
            return Resources.FD1GuUC7re();
        }

        /// <summary>
        /// List&lt;float&gt;.ToArray makes a new array, so later changes to the list do not reach
        /// the returned array.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FloatListToArray(object e)
        {
            return ((List<float>)e).ToArray();
        }

        /// <summary>
        /// Returns the multi-point mix offset field as object. Its element type is not fixed here,
        /// and the caller casts it back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMultiPointMixAspirateXAxisOffset(object e)
        {
            return ((AspirateMParamSH)e).multiPointMixAspirateXAxisOffsetVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMultiPointMixDispenseXAxisOffset(object e)
        {
            return ((AspirateMParamSH)e).multiPointMixDispenseXAxisOffsetVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResource16()
        {
            return Resources.r229KiRXRZ();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMultiPointMixAspirateYAxisOffset(object e)
        {
            return ((AspirateMParamSH)e).multiPointMixAspirateYAxisOffsetVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMultiPointMixDispenseYAxisOffset(object e)
        {
            return ((AspirateMParamSH)e).multiPointMixDispenseYAxisOffsetVal;
        }

        /// <summary>
        /// The mix speeds, like the mix offsets, come back as object rather than float.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMultiPointMixAspirateSpeed(object e)
        {
            return ((AspirateMParamSH)e).multiPointMixAspirateSpeed;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMultiPointMixDispenseSpeed(object e)
        {
            return ((AspirateMParamSH)e).multiPointMixDispenseSpeed;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResource17()
        {
            return Resources.Gx2dtS6QP4();
        }

        /// <summary>
        /// Returns followupSpeed as float, the companion of followupDistance read above.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetFollowupSpeed(object e)
        {
            return ((AspirateMParamSH)e).followupSpeed;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResource18()
        {
            return Resources.xt4dn2KYyt();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResource19()
        {
            return Resources.I9292Kxtih();
        }

        /// <summary>
        /// Returns the Count of a List&lt;string&gt;, as CountStrings below also does.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetStringListCount(object e)
        {
            return ((List<string>)e).Count;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetBeforeAspirateDelay(object e)
        {
            return ((AspirateMParamSH)e).beforeAspirateDelay;
        }

        /// <summary>
        /// The aspirate X and Y offsets are returned as object, unlike the scalar delays around
        /// them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetXAxisAspirateOffset(object e)
        {
            return ((AspirateMParamSH)e).xAxisAspirateOffsetVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetYAxisAspirateOffset(object e)
        {
            return ((AspirateMParamSH)e).yAxisAspirateOffsetVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetAspirateDelay(object e)
        {
            return ((AspirateMParamSH)e).aspirateDelay;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int CountStrings(object e)
        {
            return ((List<string>)e).Count;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResource20()
        {
            return Resources.yMN93PuGM4();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetKnockWallDelay(object e)
        {
            return ((AspirateMParamSH)e).knockWallDelay;
        }

        /// <summary>
        /// Calls the relative move, which takes the axis name, a float, an int and a flag, with no
        /// trailing int as in the absolute sync move.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool MoveRelativeSingleSync(object e, object o, float t, int u, bool v)
        {
            return ((AxesComp)e).MoveRelSingleSync((string)o, t, u, v);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResource21()
        {
            return Resources.Fy29uBq5xy();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResource22()
        {
            return Resources.wTp9ehA4Ur();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetAfterAirDelay(object e)
        {
            return ((AspirateMParamSH)e).afterAirDelay;
        }

        /// <summary>
        /// Counts the entries of a List&lt;AlarmSummarize&gt;. A null list throws
        /// NullReferenceException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetAlarmCount(object e)
        {
            return ((List<AlarmSummarize>)e).Count;
        }

        /// <summary>
        /// Signals cancellation on the source. Callbacks registered on its token run synchronously
        /// on this thread, and a source that has been disposed throws ObjectDisposedException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CancelTokenSource(object e)
        {
            ((CancellationTokenSource)e).Cancel();
        }

        /// <summary>
        /// Blocks until the task finishes. If the task faulted or was cancelled, Wait rethrows
        /// wrapped in an AggregateException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WaitTask(object e)
        {
            ((Task)e).Wait();
        }

        /// <summary>
        /// Yields the constant true as a method call, and ReturnFalse below yields false the same
        /// way.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ReturnTrue()
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ReturnFalse()
        {
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResource23()
        {
            return Resources.X1DCsIBCpl();
        }

        /// <summary>
        /// Reads a field straight off a ChoiceMParamSH. The Set helpers below write into that same
        /// object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetChoiceArmId(object e)
        {
            return ((ChoiceMParamSH)e).armId;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetCurrentLengthOfTip(object e)
        {
            return ((ChoiceMParamSH)e).currentLengthOfTip;
        }

        /// <summary>
        /// Returns yChannelUnequalGapVal as object, and the caller casts it to its real type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetYChannelUnequalGap(object e)
        {
            return ((ChoiceMParamSH)e).yChannelUnequalGapVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetChoiceXAxisValue(object e)
        {
            return ((ChoiceMParamSH)e).xAxisVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetChoiceYAxisValue(object e)
        {
            return ((ChoiceMParamSH)e).yAxisVal;
        }

        /// <summary>
        /// Returns the zAxisVal array itself, so writing into its elements changes the parameter
        /// object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetChoiceZAxisValues(object e)
        {
            return ((ChoiceMParamSH)e).zAxisVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetChoiceChannelId(object e)
        {
            return ((ChoiceMParamSH)e).channelId;
        }

        /// <summary>
        /// Writes straight into the passed ChoiceMParamSH, so every holder of that object sees the
        /// new X value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetChoiceXAxisValue(object e, float value)
        {
            ((ChoiceMParamSH)e).xAxisVal = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetChoiceYAxisValue(object e, float value)
        {
            ((ChoiceMParamSH)e).yAxisVal = value;
        }

        /// <summary>
        /// Stores the caller's float[] reference without copying it, so later changes to that array
        /// show up in zAxisVal. An array of another element type throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetChoiceZAxisValues(object e, object o)
        {
            ((ChoiceMParamSH)e).zAxisVal = (float[])o;
        }

        /// <summary>
        /// Empties the List&lt;AxisPos&gt; in place for every holder of that list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearAxisPositions(object e)
        {
            ((List<AxisPos>)e).Clear();
        }

        /// <summary>
        /// basezAxisVal is a single float, separate from the per-channel zAxisVal array.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetBaseZAxisValue(object e)
        {
            return ((ChoiceMParamSH)e).basezAxisVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetEnableSupersonic(object e)
        {
            return ((ChoiceMParamSH)e).enableSupersonic;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetYieldAxisYMoveToPos(object e)
        {
            return ((HXGripper)e).YieldAxisYMovetoPos;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLatticeName(object e)
        {
            return ((ChoiceMParamSH)e).latticeName;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResource24()
        {
            return Resources.amvd9EOs8r();
        }

        /// <summary>
        /// Looks up a distance measure by its type string on a DistaneMeasuresComp and returns it
        /// as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDistanceMeasureByType(object e, object o)
        {
            return ((DistaneMeasuresComp)e).GetDistanceMeasureByType((string)o);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResource25()
        {
            return Resources.yMOCuXXaR6();
        }

        /// <summary>
        /// Returns centerPointVal as object, and the caller casts it to its real type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCenterPoint(object e)
        {
            return ((ChoiceMParamSH)e).centerPointVal;
        }

        /// <summary>
        /// Splits on any of the given characters and keeps empty entries, so "1,2,,3" split on ','
        /// gives {"1", "2", "", "3"}. A null or empty separator array splits on whitespace.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object SplitString(object e, object o)
        {
            return ((string)e).Split((char[])o);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetPoint3DX(object e)
        {
            return ((Point3D)e).X;
        }

        /// <summary>
        /// Changes the passed Point itself, so every holder of that object sees the new X, and
        /// SetPointY works the same way for Y.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetPointX(object e, float value)
        {
            ((Point)e).X = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetPointY(object e, float value)
        {
            ((Point)e).Y = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetPointX(object e)
        {
            return ((Point)e).X;
        }

        /// <summary>
        /// Returns e raised to the power o as a double, so Power(2, 3) is 8.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double Power(double e, double o)
        {
            return Math.Pow(e, o);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetPointY(object e)
        {
            return ((Point)e).Y;
        }

        /// <summary>
        /// Returns NaN for negative input. Together with Power it can give a distance, for example
        /// SquareRoot(Power(3, 2) + Power(4, 2)) is 5.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double SquareRoot(double e)
        {
            return Math.Sqrt(e);
        }

        /// <summary>
        /// Math.Round breaks midpoint ties toward the even digit, so RoundTo(0.125, 2) gives 0.12
        /// and RoundTo(0.375, 2) gives 0.38. A digit count outside 0 to 15 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double RoundTo(double e, int o)
        {
            return Math.Round(e, o);
        }

        /// <summary>
        /// Parses with the current culture, so text like "1.5" can give another value or fail where
        /// the comma is the decimal separator. Invalid text throws FormatException, and null throws
        /// ArgumentNullException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float ParseFloat(object e)
        {
            return float.Parse((string)e);
        }

        /// <summary>
        /// Fills each placeholder from the array, so "{0}-{1}" with {1, 2} gives "1-2". A
        /// placeholder index beyond the array length throws FormatException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FormatWithArgs(object e, object o)
        {
            return string.Format((string)e, (object[])o);
        }

        /// <summary>
        /// Because o is typed object, the single-argument overload of string.Format is chosen. An
        /// array passed here fills only {0} as one value, and "{0}" with 5 gives "5".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FormatWithArg(object e, object o)
        {
            return string.Format((string)e, o);
        }

        /// <summary>
        /// Reads ChannelPosOffsetZ as float from an HXDistaneMeasure.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetChannelPosOffsetZ(object e)
        {
            return ((HXDistaneMeasure)e).ChannelPosOffsetZ;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResource26()
        {
            return Resources.OIv9PuhtxA();
        }
    }
}
