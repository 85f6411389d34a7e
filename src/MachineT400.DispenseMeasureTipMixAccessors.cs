/*
 * Static helpers on MachineT400 let callers that hold values only as plain object references read
 * parameter fields, write a few of them, drive components, time work, run tasks and fetch resource
 * text. Each helper casts its first argument to one concrete type and then does one of three
 * things: reads a field, assigns a field, or calls a single member. The types involved are
 * dispense, mix, tip-loading and ultrasonic parameters, distance-measure settings, and axis,
 * gripper, tip and support components. Nothing is stored here. The setters change the passed
 * instance in place, so every other holder of that instance sees the new value. A wrong argument
 * type throws InvalidCastException, and a null target throws NullReferenceException when it is
 * used.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using DriverLibrary;
using DriverManager;

namespace DriverLib.Engine
{
    public partial class MachineT400 : MachineBase
    {
        /// <summary>
        /// NoInlining keeps this helper, and every one like it below, as a separate call instead of
        /// merging it into the caller. The cast requires e to be a DispenseMParamSH; the int is
        /// returned without any range check, so callers give each direction value its meaning.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDispenseKnockDirection(object e)
        {
            return ((DispenseMParamSH)e).knockDirection;
        }

        /// <summary>
        /// Only one float is stored for the knock position. Whether it applies to the X or the Y
        /// axis is not decided here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseKnockWellXOrYAxisVal(object e)
        {
            return ((DispenseMParamSH)e).knockWellxOryAxisVal;
        }

        /// <summary>
        /// The aspirate and dispense mix distances are separate fields, so a mix stroke can travel
        /// up and back by different amounts.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseMixAspirateDistance(object e)
        {
            return ((DispenseMParamSH)e).mixAspirateDistance;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseMixDispenseDistance(object e)
        {
            return ((DispenseMParamSH)e).mixDispenseDistance;
        }

        /// <summary>
        /// The survey speed is a float, but the coefficient and retry count below are ints. Callers
        /// should not mix up their types when they pass them on.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseSurveySpeed(object e)
        {
            return ((DispenseMParamSH)e).surveySpeed;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDispenseSurveyCoefficient(object e)
        {
            return ((DispenseMParamSH)e).surveyCoefficient;
        }

        /// <summary>
        /// The retry count is returned as stored; zero and negative values are passed through
        /// unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDispenseSurveyRetryCount(object e)
        {
            return ((DispenseMParamSH)e).surveyRetryCount;
        }

        /// <summary>
        /// The sectional area is read as a raw float; any volume-to-height conversion that uses it
        /// happens elsewhere.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseSectionalArea(object e)
        {
            return ((DispenseMParamSH)e).sectionalArea;
        }

        /// <summary>
        /// Both counts are ints and come straight from the parameter, with no lower bound enforced.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDispenseMixCount(object e)
        {
            return ((DispenseMParamSH)e).mixCount;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDispenseMultiPointDispenseCount(object e)
        {
            return ((DispenseMParamSH)e).multiPointDispenseCount;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseWellDiameter(object e)
        {
            return ((DispenseMParamSH)e).wellDiameter;
        }

        /// <summary>
        /// The offset is returned typed only as object, unlike the float getters around it, so the
        /// caller must cast it back to the field's real type before using it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDispenseXAxisDispenseOffsetVal(object e)
        {
            return ((DispenseMParamSH)e).xAxisDispenseOffsetVal;
        }

        /// <summary>
        /// Mirrors the X offset getter; the two values are separate fields, and neither is derived
        /// from the other.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDispenseYAxisDispenseOffsetVal(object e)
        {
            return ((DispenseMParamSH)e).yAxisDispenseOffsetVal;
        }

        /// <summary>
        /// Follow-up speed and distance are read independently; the helpers do not pair or validate
        /// them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseFollowupSpeed(object e)
        {
            return ((DispenseMParamSH)e).followupSpeed;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseFollowupDistance(object e)
        {
            return ((DispenseMParamSH)e).followupDistance;
        }

        /// <summary>
        /// The flag and the recycle volume below are independent fields; reading the volume does
        /// not check this flag.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetDispenseEnableRecycle(object e)
        {
            return ((DispenseMParamSH)e).enableRecycle;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseRecycleVolume(object e)
        {
            return ((DispenseMParamSH)e).recycleVolume;
        }

        /// <summary>
        /// Returns whatever the generated resource member gives back, typed as object. The text
        /// itself lives in the resource file, and callers cast it to the type they need.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText01()
        {
            return Properties.Resources.aNodcCts7i();
        }

        /// <summary>
        /// The coagula flag is a plain bool on the dispense parameter and is returned as is.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetDispenseExistCoagula(object e)
        {
            return ((DispenseMParamSH)e).existCoagula;
        }

        /// <summary>
        /// StartNew creates the stopwatch and starts it in one step. The result comes back as
        /// object and is meant to be passed to GetElapsedMilliseconds.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object StartStopwatch()
        {
            return Stopwatch.StartNew();
        }

        /// <summary>
        /// ElapsedMilliseconds can be read while the stopwatch keeps running, and it counts whole
        /// milliseconds only: after 1.9 ms it reads 1. If e is not a Stopwatch, the cast throws
        /// InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static long GetElapsedMilliseconds(object e)
        {
            return ((Stopwatch)e).ElapsedMilliseconds;
        }

        /// <summary>
        /// The delay and the knock-wall delay further down are ints; their units are not fixed by
        /// this code.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDispenseDelay(object e)
        {
            return ((DispenseMParamSH)e).dispenseDelay;
        }

        /// <summary>
        /// The dispense parameter carries its own multi-point mix flag, separate from the one on
        /// MixMParamSH.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetDispenseIsMultiPointMix(object e)
        {
            return ((DispenseMParamSH)e).isMultiPointMix;
        }

        /// <summary>
        /// The mix speeds on the dispense parameter are distinct from the mix distances above. All
        /// four are read without cross-checks.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseMixAspirateSpeed(object e)
        {
            return ((DispenseMParamSH)e).mixAspirateSpeed;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseMixDispenseSpeed(object e)
        {
            return ((DispenseMParamSH)e).mixDispenseSpeed;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDispenseKnockWallDelay(object e)
        {
            return ((DispenseMParamSH)e).knockWallDelay;
        }

        /// <summary>
        /// Another resource lookup typed as object; it behaves the same way as GetResourceText01.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText02()
        {
            return Properties.Resources.bMHC2aQpcA();
        }

        /// <summary>
        /// The ultrasonic helpers cast to UltrasonicMParam, so passing a dispense or mix parameter
        /// here throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetUltrasonicObjectCenterXVal(object e)
        {
            return ((UltrasonicMParam)e).objectCenterXVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetUltrasonicObjectCenterYVal(object e)
        {
            return ((UltrasonicMParam)e).objectCenterYVal;
        }

        /// <summary>
        /// The object type is an int code; which values are valid is not checked here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetUltrasonicObjectType(object e)
        {
            return ((UltrasonicMParam)e).ultrasonicObjectType;
        }

        /// <summary>
        /// Divide-point X and Y are returned as object, not float, so callers must cast them to the
        /// field's real type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetUltrasonicObjectDividePointXVal(object e)
        {
            return ((UltrasonicMParam)e).objectDividePointXVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetUltrasonicObjectDividePointYVal(object e)
        {
            return ((UltrasonicMParam)e).objectDividePointYVal;
        }

        /// <summary>
        /// The lattice name comes back as object, and a caller that wants text must cast it to
        /// string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetUltrasonicLatticeName(object e)
        {
            return ((UltrasonicMParam)e).latticeName;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText03()
        {
            return Properties.Resources.t3A9GPcxZG();
        }

        /// <summary>
        /// Task.Start schedules a task that was created but not yet started. Calling it on a task
        /// that has already started, or on one not built from a constructor, throws
        /// InvalidOperationException. The call returns at once, without waiting for the task to
        /// finish.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void StartTask(object e)
        {
            ((Task)e).Start();
        }

        /// <summary>
        /// The HXDistaneMeasure helpers read settings from a distance-measure object. This delay is
        /// an int, and the distance limits below are floats.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDelayTimeToMeasureAfterMove(object e)
        {
            return ((HXDistaneMeasure)e).DelayTimeToMeasureAfterMove;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText04()
        {
            return Properties.Resources.Q6DC1NnXi3();
        }

        /// <summary>
        /// The vision and plate maximum distances are separate fields, so each setting can have its
        /// own limit.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMaxDistanceInVision(object e)
        {
            return ((HXDistaneMeasure)e).MaxDistanceInVision;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText05()
        {
            return Properties.Resources.r8ICxjhk0k();
        }

        /// <summary>
        /// Wait blocks the calling thread until the task finishes. A faulted or cancelled task
        /// surfaces as an AggregateException here, so this is the point where a task's failure
        /// reaches the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WaitTask(object e)
        {
            ((Task)e).Wait();
        }

        /// <summary>
        /// The height tolerance is read as a float with no sign or range check.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetHeightTolerance(object e)
        {
            return ((HXDistaneMeasure)e).HeightTolerance;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText06()
        {
            return Properties.Resources.nFmCqU37OC();
        }

        /// <summary>
        /// The row and column counts are stored as floats, not ints, so any loop over rows or
        /// columns has to convert them first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetUltrasonicObjectDivideRowCount(object e)
        {
            return ((UltrasonicMParam)e).objectDivideRowCount;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetUltrasonicObjectDivideColumnCount(object e)
        {
            return ((UltrasonicMParam)e).objectDivideColumnCount;
        }

        /// <summary>
        /// The A1 distances are four separate floats; nothing here computes one from the others.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetUltrasonicObjectDividePointA1ToWideVal(object e)
        {
            return ((UltrasonicMParam)e).objectDividePointA1ToWideVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetUltrasonicObjectDividePointA1ToLongVal(object e)
        {
            return ((UltrasonicMParam)e).objectDividePointA1ToLongVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetUltrasonicObjectDividePointA1ToA2Val(object e)
        {
            return ((UltrasonicMParam)e).objectDividePointA1ToA2Val;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetUltrasonicObjectDividePointA1ToB1Val(object e)
        {
            return ((UltrasonicMParam)e).objectDividePointA1ToB1Val;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMaxDistanceInPlate(object e)
        {
            return ((HXDistaneMeasure)e).MaxDistanceInPlate;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText07()
        {
            return Properties.Resources.ufPC87KkdA();
        }

        /// <summary>
        /// Connected comes from the shared ComponentBase, so this helper works for any component
        /// subtype.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsComponentConnected(object e)
        {
            return ((ComponentBase)e).Connected;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText08()
        {
            return Properties.Resources.rcqC7ckm9t();
        }

        /// <summary>
        /// Name is returned typed as object; a caller that builds messages casts it to string, for
        /// example with ConcatStrings.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetComponentName(object e)
        {
            return ((ComponentBase)e).Name;
        }

        /// <summary>
        /// The output name in o is cast to string, so a non-string throws InvalidCastException. The
        /// bool result is whatever AxesComp.SetDO reports.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool SetAxesDO(object e, object o, bool value)
        {
            return ((AxesComp)e).SetDO((string)o, value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText09()
        {
            return Properties.Resources.bn9C3PvuAM();
        }

        /// <summary>
        /// The two ints are passed to SetFFUSpeed in the order given; swapping them changes what
        /// the component receives.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool SetFFUSpeed(object e, int value, int value2)
        {
            return ((SupportsComp)e).SetFFUSpeed(value, value2);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText10()
        {
            return Properties.Resources.zZSTFxuK8Q();
        }

        /// <summary>
        /// Each argument is cast to string, so a non-string throws InvalidCastException.
        /// string.Concat treats null as empty, so the parts "A", null, "B", "C" give "ABC".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object e, object o, object o2, object o3)
        {
            return string.Concat((string)e, (string)o, (string)o2, (string)o3);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText11()
        {
            return Properties.Resources.LpAC44hDM4();
        }

        /// <summary>
        /// Returns the component's own success flag; nothing is retried here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ResetAxisAlarm(object e)
        {
            return ((AxesComp)e).ResetAxisAlarm();
        }

        /// <summary>
        /// StopMoveAll on axes and grippers and Stop on tips are separate helpers; stopping the
        /// whole machine means calling each one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StopMoveAllAxes(object e)
        {
            return ((AxesComp)e).StopMoveAll();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StopMoveAllGrippers(object e)
        {
            return ((GrippersComp)e).StopMoveAll();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StopTips(object e)
        {
            return ((TipsComp)e).Stop();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText12()
        {
            return Properties.Resources.QDYT3LpnaR();
        }

        /// <summary>
        /// o must be a real string[], so a List&lt;string&gt; throws InvalidCastException. With the
        /// separator ", " and the array {"X", "Y"}, the result is "X, Y"; a null separator counts
        /// as empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object JoinStrings(object e, object o)
        {
            return string.Join((string)e, (string[])o);
        }

        /// <summary>
        /// HomeAll returns the tip component's bool result unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool HomeAllTips(object e)
        {
            return ((TipsComp)e).HomeAll();
        }

        /// <summary>
        /// FsLimit and SafePos are read from an HXAxis, which is a different cast target from the
        /// component helpers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetAxisFsLimit(object e)
        {
            return ((HXAxis)e).FsLimit;
        }

        /// <summary>
        /// The gripper's rotate-homing flag is read directly from HXGripper.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsGripperRotateInHoming(object e)
        {
            return ((HXGripper)e).IsRotateInHoming;
        }

        /// <summary>
        /// The gripper name is cast to string and passed together with the int to
        /// GrippersComp.HomeMove.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool HomeMoveGripper(object e, object o, int value)
        {
            return ((GrippersComp)e).HomeMove((string)o, value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText13()
        {
            return Properties.Resources.EQud2mfB2l();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetAxisSafePos(object e)
        {
            return ((HXAxis)e).SafePos;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText14()
        {
            return Properties.Resources.ClLT1wQUPw();
        }

        /// <summary>
        /// The LoadTipsMParamSH helpers cast every argument to that type; arm id is an int, while
        /// channel id comes back as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetLoadTipsArmId(object e)
        {
            return ((LoadTipsMParamSH)e).armId;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLoadTipsChannelId(object e)
        {
            return ((LoadTipsMParamSH)e).channelId;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetLoadTipsBaseZAxisVal(object e)
        {
            return ((LoadTipsMParamSH)e).basezAxisVal;
        }

        /// <summary>
        /// zAxisVal holds an array reference, as SetLoadTipsZAxisVal shows by storing a float[].
        /// The caller gets that same array, so changing its elements changes the parameter.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLoadTipsZAxisVal(object e)
        {
            return ((LoadTipsMParamSH)e).zAxisVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLoadTipsYChannelUnequalGapVal(object e)
        {
            return ((LoadTipsMParamSH)e).yChannelUnequalGapVal;
        }

        /// <summary>
        /// The load model is an int code, and the press-tip power below is a float; neither is
        /// validated.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetLoadTipsLoadModel(object e)
        {
            return ((LoadTipsMParamSH)e).loadModel;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetLoadTipsPressTipPower(object e)
        {
            return ((LoadTipsMParamSH)e).presstippower;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetLoadTipsXAxisVal(object e)
        {
            return ((LoadTipsMParamSH)e).xAxisVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetLoadTipsYAxisVal(object e)
        {
            return ((LoadTipsMParamSH)e).yAxisVal;
        }

        /// <summary>
        /// Assigning through the cast changes the parameter instance itself, so every holder of e
        /// sees the new X value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetLoadTipsXAxisVal(object e, float value)
        {
            ((LoadTipsMParamSH)e).xAxisVal = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetLoadTipsYAxisVal(object e, float value)
        {
            ((LoadTipsMParamSH)e).yAxisVal = value;
        }

        /// <summary>
        /// Only the reference is stored: value must be a float[] or null, and later edits to the
        /// caller's array show through the parameter.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetLoadTipsZAxisVal(object e, object value)
        {
            ((LoadTipsMParamSH)e).zAxisVal = (float[])value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText15()
        {
            return Properties.Resources.DC198KJ6gg();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText16()
        {
            return Properties.Resources.m2YTq1npry();
        }

        /// <summary>
        /// The MixMParamSH helpers mirror the tip-loading ones for arm, channel and axis values,
        /// but they read a different parameter type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetMixArmId(object e)
        {
            return ((MixMParamSH)e).armId;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetMixIsMultiPointMix(object e)
        {
            return ((MixMParamSH)e).isMultiPointMix;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixBaseZAxisVal(object e)
        {
            return ((MixMParamSH)e).basezAxisVal;
        }

        /// <summary>
        /// As with tip loading, the Z values are an array reference, and the setter below stores
        /// whatever float[] it is given.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMixZAxisVal(object e)
        {
            return ((MixMParamSH)e).zAxisVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixVolume(object e)
        {
            return ((MixMParamSH)e).mixvolume;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMixYChannelUnequalGapVal(object e)
        {
            return ((MixMParamSH)e).yChannelUnequalGapVal;
        }

        /// <summary>
        /// isSurvey and the initial and maximum Z values below are read independently; nothing here
        /// requires the initial value to be below the maximum.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetMixIsSurvey(object e)
        {
            return ((MixMParamSH)e).isSurvey;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixSurveyInitZVal(object e)
        {
            return ((MixMParamSH)e).surveyInitzVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixSurveyMaxZVal(object e)
        {
            return ((MixMParamSH)e).surveyMaxzVal;
        }

        /// <summary>
        /// The follow-up flag is separate from the follow-up speed and distance, and those getters
        /// do not check it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetMixIsMixFollowup(object e)
        {
            return ((MixMParamSH)e).isMixFollowup;
        }

        /// <summary>
        /// The aspirate and dispense positions are int codes, read without any range check.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetMixAspiratePositionValue(object e)
        {
            return ((MixMParamSH)e).mixAspiratePositionValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetMixDispensePositionValue(object e)
        {
            return ((MixMParamSH)e).mixDispensePositionValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixXAxisVal(object e)
        {
            return ((MixMParamSH)e).xAxisVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixYAxisVal(object e)
        {
            return ((MixMParamSH)e).yAxisVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMixChannelId(object e)
        {
            return ((MixMParamSH)e).channelId;
        }

        /// <summary>
        /// Like the tip-loading setters, these write into the shared MixMParamSH instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetMixXAxisVal(object e, float value)
        {
            ((MixMParamSH)e).xAxisVal = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetMixYAxisVal(object e, float value)
        {
            ((MixMParamSH)e).yAxisVal = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetMixZAxisVal(object e, object value)
        {
            ((MixMParamSH)e).zAxisVal = (float[])value;
        }

        /// <summary>
        /// The well top and well bottom Z values are separate floats; this code does not check
        /// their order or the depth between them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixWellZAxisVal(object e)
        {
            return ((MixMParamSH)e).wellzAxisVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixWellBottomZAxisVal(object e)
        {
            return ((MixMParamSH)e).wellBottomzAxisVal;
        }

        /// <summary>
        /// The pre-aspirate air value is read raw, in the same units as the other P-axis settings
        /// elsewhere.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixBeforeAirPAxisVal(object e)
        {
            return ((MixMParamSH)e).beforeAirpAxisVal;
        }

        /// <summary>
        /// The mix count is an int, returned with no lower bound.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetMixCount(object e)
        {
            return ((MixMParamSH)e).mixCount;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixAspirateDistance(object e)
        {
            return ((MixMParamSH)e).mixAspirateDistance;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixDispenseDistance(object e)
        {
            return ((MixMParamSH)e).mixDispenseDistance;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixAspirateSpeed(object e)
        {
            return ((MixMParamSH)e).mixAspirateSpeed;
        }

        /// <summary>
        /// A further resource lookup typed as object, placed among the mix getters.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText17()
        {
            return Properties.Resources.BwodP5dp9T();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixSurveySpeed(object e)
        {
            return ((MixMParamSH)e).surveySpeed;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetMixSurveyCoefficient(object e)
        {
            return ((MixMParamSH)e).surveyCoefficient;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetMixSurveyRetryCount(object e)
        {
            return ((MixMParamSH)e).surveyRetryCount;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixSectionalArea(object e)
        {
            return ((MixMParamSH)e).sectionalArea;
        }

        /// <summary>
        /// The fail-handle type is an int code; which values are valid is not defined here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetMixSurveyFailHandleType(object e)
        {
            return ((MixMParamSH)e).surveyFailHandleType;
        }

        /// <summary>
        /// Follow-up speed and distance on the mix parameter are separate from the
        /// dispense-parameter fields of the same names.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixFollowupSpeed(object e)
        {
            return ((MixMParamSH)e).followupSpeed;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixFollowupDistance(object e)
        {
            return ((MixMParamSH)e).followupDistance;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixDispenseSpeed(object e)
        {
            return ((MixMParamSH)e).mixDispenseSpeed;
        }

        /// <summary>
        /// The last resource lookup; as with the others, the caller casts the result to the type it
        /// needs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText18()
        {
            return Properties.Resources.HJhTKg0Ouj();
        }
    }
}
