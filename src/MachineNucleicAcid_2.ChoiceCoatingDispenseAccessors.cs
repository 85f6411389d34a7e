/*
 * Static helpers on the partial MachineNucleicAcid_2 class, each taking its target as object,
 * casting it to a concrete type (ChoiceMParamSH, CoatingMParamSH, DispenseMParamSH, HXGripper,
 * HXDistaneMeasure, Point, Point3D, List<Point>) and reading or writing one field, or forwarding
 * to a single Math, string, Array or generated-resource call. Every helper is marked NoInlining,
 * so the JIT keeps it as a separate call instead of folding it into the caller. They keep no state
 * of their own; all state lives in the objects passed in. A wrong argument type makes the cast
 * throw InvalidCastException, and a null target throws NullReferenceException at the field access.
 */
namespace DriverLib.Engine
{
    using System;
    using System.Runtime.CompilerServices;
    using DriverLibrary;
    using DataRWDalDrive;
    using DriverManager;
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using System.Collections.Concurrent;
    using System.Linq;

    public partial class MachineNucleicAcid_2 : MachineBase
    {
        /// <summary>
        /// The choice z value is a float[] (the matching setter casts to float[]), so this returns
        /// the array itself, not a copy; writing into the returned array changes the ChoiceMParamSH
        /// it came from.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetChoiceZAxisVal(object e) => ((ChoiceMParamSH)e).zAxisVal;

        /// <summary>
        /// Returned as object, so callers must cast it back to the field's real type before use.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetChoiceChannelId(object e) => ((ChoiceMParamSH)e).channelId;

        /// <summary>
        /// Assigning a field through the cast only compiles because ChoiceMParamSH is a reference
        /// type, so the new x value is seen by every holder of that object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetChoiceXAxisVal(object e, float value)
        {
            ((ChoiceMParamSH)e).xAxisVal = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetChoiceYAxisVal(object e, float value)
        {
            ((ChoiceMParamSH)e).yAxisVal = value;
        }

        /// <summary>
        /// o must be a float[] or null; any other object throws InvalidCastException. The array is
        /// stored by reference, so later edits to the caller's array also show up in zAxisVal.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetChoiceZAxisVal(object e, object o)
        {
            ((ChoiceMParamSH)e).zAxisVal = (float[])o;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetChoiceBaseZAxisVal(object e) => ((ChoiceMParamSH)e).basezAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetChoiceEnableSupersonic(object e) => ((ChoiceMParamSH)e).enableSupersonic;

        /// <summary>
        /// Reads a float from an HXGripper rather than from a parameter object, so e must be a
        /// gripper instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetGripperYieldAxisYMovetoPos(object e) => ((HXGripper)e).YieldAxisYMovetoPos;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetChoiceLatticeName(object e) => ((ChoiceMParamSH)e).latticeName;

        /// <summary>
        /// Returns whatever the generated Resources member returns, typed as object; callers cast
        /// it to the type they expect.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResource1() => global::DriverLib.Engine.Properties.Resources.amvd9EOs8r();

        /// <summary>
        /// o is cast to string and passed as the type key to
        /// DistaneMeasuresComp.GetDistanceMeasureByType; its result comes back as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDistanceMeasureByType(object e, object o) => ((DistaneMeasuresComp)e).GetDistanceMeasureByType((string)o);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResource2() => global::DriverLib.Engine.Properties.Resources.yMOCuXXaR6();

        /// <summary>
        /// Returns the field's value or reference unchanged, typed as object; callers cast it back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetChoiceCenterPointVal(object e) => ((ChoiceMParamSH)e).centerPointVal;

        /// <summary>
        /// Uses string.Split(char[]), which keeps empty entries: "a,,b" split on ',' gives "a", "",
        /// "b". A null or empty separator array makes Split break on white space instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object SplitString(object e, object o) => ((string)e).Split((char[])o);

        /// <summary>
        /// Together with GetPoint3DZ, reads single coordinates from a Point3D; no Y reader sits
        /// among these helpers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetPoint3DX(object e) => ((Point3D)e).X;

        /// <summary>
        /// Writing X through the cast only compiles because Point is a class, so the change is made
        /// on the caller's instance, not on a copy.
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
        internal static float GetPointX(object e) => ((Point)e).X;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double Power(double e, double o)
        {
            // Math.Pow on doubles, e.g. Power(2, 3) = 8 and Power(9, 0.5) = 3; results too large
            // to represent come back as positive infinity rather than throwing.
            return global::System.Math.Pow(e, o);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetPointY(object e) => ((Point)e).Y;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double SquareRoot(double e)
        {
            // Math.Sqrt returns NaN for a negative input instead of throwing, so a bad distance
            // calculation shows up as NaN downstream.
            return global::System.Math.Sqrt(e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double RoundValue(double e, int o)
        {
            // Math.Round with the default MidpointRounding.ToEven, so halves go to the even
            // neighbour: Round(2.5, 0) = 2, Round(3.5, 0) = 4. o must lie in 0..15, or
            // ArgumentOutOfRangeException is thrown.
            return global::System.Math.Round(e, o);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float ParseFloat(object e)
        {
            // float.Parse uses the current culture, so "1.5" parses only where '.' is the decimal
            // separator. Text that is not a number throws FormatException, and null throws
            // ArgumentNullException.
            return float.Parse((string)e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FormatArgs(object e, object o)
        {
            // o is cast to object[] and each placeholder indexes into it: FormatArgs("{0}-{1}",
            // new object[] { 1, 2 }) gives "1-2". A placeholder index past the array's end throws
            // FormatException.
            return string.Format((string)e, (object[])o);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FormatOne(object e, object o)
        {
            // Because o has static type object, the single-argument Format overload is chosen; an
            // object[] passed here fills {0} with its type name and is not spread over {0}, {1}
            // and so on.
            return string.Format((string)e, o);
        }

        /// <summary>
        /// One of three channel offsets (X, Y, Z) read from an HXDistaneMeasure; the X and Y
        /// readers sit further down.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMeasureChannelPosOffsetZ(object e) => ((HXDistaneMeasure)e).ChannelPosOffsetZ;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResource3() => global::DriverLib.Engine.Properties.Resources.YFN9cFYOB7();

        /// <summary>
        /// Returns the delay as a plain int; the unit is whatever ChoiceMParamSH stores.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetChoiceAfterDelay(object e) => ((ChoiceMParamSH)e).choiceAfterDelay;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetChoiceXAxisOffsetVal(object e) => ((ChoiceMParamSH)e).xAxisOffsetVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetChoiceYAxisOffsetVal(object e) => ((ChoiceMParamSH)e).yAxisOffsetVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResource4() => global::DriverLib.Engine.Properties.Resources.l4iCv7Uda4();

        /// <summary>
        /// The coating helpers below mirror the choice helpers above, but cast to CoatingMParamSH,
        /// so passing a choice parameter object here throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetCoatingArmId(object e) => ((CoatingMParamSH)e).armId;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetCoatingShape(object e) => ((CoatingMParamSH)e).coatingShape;

        /// <summary>
        /// Returned as object; callers cast it back to the field's real type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCoatingChannelId(object e) => ((CoatingMParamSH)e).channelId;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetCoatingTipsOutWidth(object e) => ((CoatingMParamSH)e).coatingTipsOutWidth;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetCoatingTipsInWidth(object e) => ((CoatingMParamSH)e).coatingTipsInWidth;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetCoatingRangeVal(object e) => ((CoatingMParamSH)e).rangeVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResource5() => global::DriverLib.Engine.Properties.Resources.Cr4d1GgohL();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetCoatingCurrentLengthOfTip(object e) => ((CoatingMParamSH)e).currentLengthOfTip;

        /// <summary>
        /// Returned as object, so callers cast it back; if the field holds an array or other
        /// reference type, they get the stored instance itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCoatingYChannelUnequalGapVal(object e) => ((CoatingMParamSH)e).yChannelUnequalGapVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetCoatingXAxisVal(object e) => ((CoatingMParamSH)e).xAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetCoatingYAxisVal(object e) => ((CoatingMParamSH)e).yAxisVal;

        /// <summary>
        /// Returns the coating z array by reference, the counterpart of SetCoatingZAxisVal below.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCoatingZAxisVal(object e) => ((CoatingMParamSH)e).zAxisVal;

        /// <summary>
        /// CoatingMParamSH is a reference type (assignment through the cast compiles), so these
        /// setters change the caller's instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetCoatingXAxisVal(object e, float value)
        {
            ((CoatingMParamSH)e).xAxisVal = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetCoatingYAxisVal(object e, float value)
        {
            ((CoatingMParamSH)e).yAxisVal = value;
        }

        /// <summary>
        /// o must be float[] or null; the array is stored as given, not copied.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetCoatingZAxisVal(object e, object o)
        {
            ((CoatingMParamSH)e).zAxisVal = (float[])o;
        }

        /// <summary>
        /// Count of the list as passed; a null list throws NullReferenceException and any other
        /// collection type throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetPointListCount(object e) => ((List<Point>)e).Count;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetCoatingBaseZAxisVal(object e) => ((CoatingMParamSH)e).basezAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetCoatingEnableSupersonic(object e) => ((CoatingMParamSH)e).enableSupersonic;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCoatingLatticeName(object e) => ((CoatingMParamSH)e).latticeName;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCoatingCenterPointVal(object e) => ((CoatingMParamSH)e).centerPointVal;

        /// <summary>
        /// With GetMeasureChannelPosOffsetY and the Z reader above, gives the three per-channel
        /// offsets stored on an HXDistaneMeasure.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMeasureChannelPosOffsetX(object e) => ((HXDistaneMeasure)e).ChannelPosOffsetX;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMeasureChannelPosOffsetY(object e) => ((HXDistaneMeasure)e).ChannelPosOffsetY;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetCoatingYChannelGapVal(object e) => ((CoatingMParamSH)e).yChannelGapVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetPoint3DZ(object e) => ((Point3D)e).Z;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResource6() => global::DriverLib.Engine.Properties.Resources.CMb9ncO7Av();

        /// <summary>
        /// Returns the stored int unchanged; no range is checked here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetCoatingZAxisOffsetCount(object e) => ((CoatingMParamSH)e).zAxisOffsetCount;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResource7() => global::DriverLib.Engine.Properties.Resources.wQF9TPoHFQ();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetCoatingSpeed(object e) => ((CoatingMParamSH)e).coatingSpeed;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResource8() => global::DriverLib.Engine.Properties.Resources.P1eCnFoTwm();

        /// <summary>
        /// The dispense helpers cast to DispenseMParamSH; the getters only read, and the setters
        /// below write straight into the caller's instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDispenseArmId(object e) => ((DispenseMParamSH)e).armId;

        /// <summary>
        /// Stores the int as given; no range or allowed-value check happens here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDispenseFollowupType(object e, int value)
        {
            ((DispenseMParamSH)e).followupType = value;
        }

        /// <summary>
        /// Returned as object, so callers must cast it back to the field's real type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDispensePAxisVal(object e) => ((DispenseMParamSH)e).pAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseBeforeAirPAxisVal(object e) => ((DispenseMParamSH)e).beforeAirpAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseAfterAirPAxisVal(object e) => ((DispenseMParamSH)e).afterAirpAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseMixVolume(object e) => ((DispenseMParamSH)e).mixvolume;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDispenseChannelCount(object e) => ((DispenseMParamSH)e).channelCount;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDispenseChannelId(object e) => ((DispenseMParamSH)e).channelId;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetDispenseEnableVolumeToNull(object e) => ((DispenseMParamSH)e).enableVolumeToNull;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CopyArray(object e, object o, int t)
        {
            // Array.Copy copies the first t elements from index 0 of e into index 0 of o. It
            // throws ArgumentException if t exceeds either array's length or the element types are
            // incompatible, and ArgumentOutOfRangeException if t is negative.
            global::System.Array.Copy((Array)e, (Array)o, t);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetDispenseIsBeforeAir(object e) => ((DispenseMParamSH)e).isBeforeAir;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetDispenseIsAfterAir(object e) => ((DispenseMParamSH)e).isAfterAir;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResource9() => global::DriverLib.Engine.Properties.Resources.Gt3TogtGdx();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatFour(object e, object o, object t, object u)
        {
            // string.Concat treats a null part as empty: ConcatFour("a", null, "b", "c") gives
            // "abc". A part that is not a string throws InvalidCastException.
            return string.Concat((string)e, (string)o, (string)t, (string)u);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseBaseZAxisVal(object e) => ((DispenseMParamSH)e).basezAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDispenseZAxisVal(object e) => ((DispenseMParamSH)e).zAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDispenseYChannelUnequalGapVal(object e) => ((DispenseMParamSH)e).yChannelUnequalGapVal;

        /// <summary>
        /// Overwrites channelCount without changing any per-channel arrays, so arrays such as the z
        /// values are not resized to match.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDispenseChannelCount(object e, int value)
        {
            ((DispenseMParamSH)e).channelCount = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetDispenseIsSurvey(object e) => ((DispenseMParamSH)e).isSurvey;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseSurveyInitZVal(object e) => ((DispenseMParamSH)e).surveyInitzVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseSurveyMaxZVal(object e) => ((DispenseMParamSH)e).surveyMaxzVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetDispenseIsMix(object e) => ((DispenseMParamSH)e).isMix;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetDispenseIsMixFollowup(object e) => ((DispenseMParamSH)e).isMixFollowup;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDispenseMixAspiratePositionValue(object e) => ((DispenseMParamSH)e).mixAspiratePositionValue;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDispenseMixDispensePositionValue(object e) => ((DispenseMParamSH)e).mixDispensePositionValue;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseSpeed(object e) => ((DispenseMParamSH)e).dispenseSpeed;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseAcceleration(object e) => ((DispenseMParamSH)e).dispenseAcceleration;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseDeceleration(object e) => ((DispenseMParamSH)e).dispenseDeceleration;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseEnterSpeed(object e) => ((DispenseMParamSH)e).dispenseEnterSpeed;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseOutSpeed(object e) => ((DispenseMParamSH)e).dispenseOutSpeed;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetDispenseIsKnockWall(object e) => ((DispenseMParamSH)e).isKnockWall;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseKnockSpeed(object e) => ((DispenseMParamSH)e).knockSpeed;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetDispenseIsCheckDispense(object e) => ((DispenseMParamSH)e).isCheckDispense;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetDispenseIsCheckDispenseEmpty(object e) => ((DispenseMParamSH)e).isCheckDispenseEmpty;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetDispenseIsCheckDispenseBlock(object e) => ((DispenseMParamSH)e).isCheckDispenseBlock;

        /// <summary>
        /// Both thresholds are returned as object and must be cast back by callers; if the field
        /// holds an array or other reference type, it is the stored instance, not a copy.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDispenseEmptyThreshhold(object e) => ((DispenseMParamSH)e).dispenseEmptyThreshhold;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDispenseBlockThreshhold(object e) => ((DispenseMParamSH)e).dispenseBlockThreshhold;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseXAxisVal(object e) => ((DispenseMParamSH)e).xAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseYAxisVal(object e) => ((DispenseMParamSH)e).yAxisVal;

        /// <summary>
        /// These setters change the caller's DispenseMParamSH directly, like the choice and coating
        /// setters.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDispenseXAxisVal(object e, float value)
        {
            ((DispenseMParamSH)e).xAxisVal = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDispenseYAxisVal(object e, float value)
        {
            ((DispenseMParamSH)e).yAxisVal = value;
        }

        /// <summary>
        /// o must be float[] or null; the array is kept by reference, so the caller and the
        /// parameter object share it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDispenseZAxisVal(object e, object o)
        {
            ((DispenseMParamSH)e).zAxisVal = (float[])o;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseWellZAxisVal(object e) => ((DispenseMParamSH)e).wellzAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseMixZAxisVal(object e) => ((DispenseMParamSH)e).mixzAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseWellBottomZAxisVal(object e) => ((DispenseMParamSH)e).wellBottomzAxisVal;

        /// <summary>
        /// Returns the stored int unchanged; how each value is interpreted is left to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDispenseKnockDirection(object e) => ((DispenseMParamSH)e).knockDirection;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseWellDiameter(object e) => ((DispenseMParamSH)e).wellDiameter;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseXAxisKnockOffsetVal(object e) => ((DispenseMParamSH)e).xAxisKnockOffsetVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseYAxisKnockOffsetVal(object e) => ((DispenseMParamSH)e).yAxisKnockOffsetVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseKnockWellXOrYAxisVal(object e) => ((DispenseMParamSH)e).knockWellxOryAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDispenseMixCount(object e) => ((DispenseMParamSH)e).mixCount;

        /// <summary>
        /// The four multi-point mix values come back as object; callers cast them to the field
        /// types they hold.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDispenseMultiPointMixAspiratePositionValue(object e) => ((DispenseMParamSH)e).multiPointMixAspiratePositionValue;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDispenseMultiPointMixAspirateDistance(object e) => ((DispenseMParamSH)e).multiPointMixAspirateDistance;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDispenseMultiPointMixDispensePositionValue(object e) => ((DispenseMParamSH)e).multiPointMixDispensePositionValue;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDispenseMultiPointMixDispenseDistance(object e) => ((DispenseMParamSH)e).multiPointMixDispenseDistance;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDispenseMultiPointMixCount(object e) => ((DispenseMParamSH)e).multiPointMixCount;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseSurveySpeed(object e) => ((DispenseMParamSH)e).surveySpeed;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDispenseSurveyCoefficient(object e) => ((DispenseMParamSH)e).surveyCoefficient;

        /// <summary>
        /// Returns the stored retry count as is; a zero or negative value is not rejected here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDispenseSurveyRetryCount(object e) => ((DispenseMParamSH)e).surveyRetryCount;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseSectionalArea(object e) => ((DispenseMParamSH)e).sectionalArea;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDispenseSurveyFailHandleType(object e) => ((DispenseMParamSH)e).surveyFailHandleType;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDispenseBeforeDispenseDelay(object e) => ((DispenseMParamSH)e).beforeDispenseDelay;

        /// <summary>
        /// Returns the flag unchanged; it is read by the caller and never set by these helpers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetDispenseIsMultiPointDispense(object e) => ((DispenseMParamSH)e).isMultiPointDispense;
    }
}
