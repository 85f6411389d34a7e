/*
 * Static one-line helpers for the MachineX5 partial class. Each one takes loosely typed object
 * arguments, casts them to a concrete driver or parameter type, and forwards to a single member,
 * library call or resource accessor. The types covered are axis sets, axes, grippers, tips,
 * distance measures, aspirate and choice parameter sets, lists and points. The cast is the only
 * type check, so a wrong runtime type raises InvalidCastException, and a null target raises
 * NullReferenceException at the member access. No helper keeps state of its own: setters write
 * into the object passed in, so every other holder of that reference sees the change.
 */
namespace DriverLib.Engine
{
    using DriverLib.Engine.Properties;
    using DriverLibrary;
    using DriverManager;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    public partial class MachineX5 : MachineBase
    {
        internal static float AbsValue(float e) { return Math.Abs(e); }
        
        /// <summary>
        /// The argument must be an AxisSet at run time, and the property value is returned boxed as
        /// object. The same pattern holds for GetAxisGrabFB, GetAxisGrab and GetAxisGrabRotate
        /// below.
        /// </summary>
        internal static object GetAxisGrabUD(object e) => ((AxisSet) e).AxisGrabUD;
        
        /// <summary>
        /// Forwards to the axes component and returns its bool unchanged. The string cast accepts
        /// null, so a null axis name reaches MoveAbsSingleSync as is.
        /// </summary>
        internal static bool MoveAbsSingleSync(object e, object o, float t, int u, bool v, int w) => ((AxesComp) e).MoveAbsSingleSync((string) o, t, u, v, w);
        /// <summary>
        /// Resource accessors in this file return whatever the generated Resources member yields,
        /// typed as object. Callers cast the result back.
        /// </summary>
        internal static object GetResourceText01() { return Resources.mNb9lJM1OV(); }
        
        internal static object GetGripperComp(object e) => ((AxisSet) e).Gripper;
        internal static object GetGripperByType(object e, object o) => ((GrippersComp) e).GetGripperByType((string) o);
        /// <summary>
        /// The argument is not read here; the value comes from the static InstallDirection member
        /// of HXGripper, so any object, including null, gives the same result.
        /// </summary>
        internal static int GetGripperInstallDirection(object e) => HXGripper.InstallDirection;
        
        internal static float GetYieldTipStartGrabRotatePos(object e) => ((HXGripper) e).YieldTipStartGrabRotatePos;
        
        internal static object GetAxisByType(object e, object o) => ((AxesComp) e).GetAxisByType((string) o);
        
        internal static object GetAxisGrabFB(object e) => ((AxisSet) e).AxisGrabFB;
        
        internal static float GetYieldStartAxisxPos(object e) => ((HXGripper) e).YieldStartAxisxPos;
        
        internal static float GetYieldStartAxisyPos(object e) => ((HXGripper) e).YieldStartAxisyPos;
        
        internal static object GetAxisGrab(object e) => ((AxisSet) e).AxisGrab;
        
        /// <summary>
        /// Passes the string-cast gripper key and the numeric arguments through in the same order.
        /// The bool comes straight from GrippersComp.Grip.
        /// </summary>
        internal static bool GripperGrip(object e, object o, float t, int u, float v, int w) => ((GrippersComp) e).Grip((string) o, t, u, v, w);
        internal static object GetResourceText02() { return Resources.IkngNvvAxJ(); }
        
        internal static float GetYieldAxisGrabRotatetoPos(object e) => ((HXGripper) e).YieldAxisGrabRotatetoPos;
        
        /// <summary>
        /// The two string arguments become the two axis names for MoveToXY, in the order given.
        /// Swapping o and t swaps which name receives u and which receives v.
        /// </summary>
        internal static bool MoveToXY(object e, object o, object t, float u, float v, int w, bool x) => ((AxesComp) e).MoveToXY((string) o, (string) t, u, v, w, x);
        internal static object GetResourceText03() { return Resources.olh91oPceP(); }
        
        internal static object GetAxisGrabRotate(object e) => ((AxisSet) e).AxisGrabRotate;
        
        internal static bool GripperRotate(object e, object o, float t, int u, float v, int w) => ((GrippersComp) e).Rotate((string) o, t, u, v, w);
        internal static object GetResourceText04() { return Resources.DnogodNrOa(); }
        
        /// <summary>
        /// The async variant takes no trailing flag arguments, unlike MoveAbsSingleSync. It returns
        /// the component's bool as is.
        /// </summary>
        internal static bool MoveAbsSingleAsync(object e, object o, float t, int u) => ((AxesComp) e).MoveAbsSingleAsync((string) o, t, u);
        internal static object GetResourceText05() { return Resources.rp19yYjLby(); }
        
        internal static object GetTipAxisByType(object e, object o) => ((TipsComp) e).GetAxisByType((string) o);
        
        /// <summary>
        /// The cast to float[] keeps the caller's array reference, so MoveSeparationDistance sees
        /// the same array and any change it makes. A null array passes through uncast-checked.
        /// </summary>
        internal static bool MoveSeparationDistance(object e, float o, object t, int u) => ((TipsComp) e).MoveSeparationDistance(o, (float[]) t, u);
        internal static object GetResourceText06() { return Resources.i9xdN0Bk67(); }
        internal static object GetResourceText07() { return Resources.t3A9GPcxZG(); }
        internal static object GetResourceText08() { return Resources.RtidffGRc5(); }
        internal static object GetResourceText09() { return Resources.NEldoLfROP(); }
        
        internal static bool IsEmptyVolumeAfterSurvey(object e) => ((AspirateMParamSH) e).isEmptyVolumeAfterSurvey;
        
        internal static int GetTipId(object e) => ((HXTip) e).TipId;
        
        /// <summary>
        /// Delegates to UtilityHelper.UnitDigit, so the result depends only on that helper for the
        /// int given.
        /// </summary>
        internal static int GetUnitDigit(int e) => UtilityHelper.UnitDigit(e);
        
        internal static object TransformChannel(object e) => Machine.X5.CombinedFunction.ChannelTranslation.ChannelTransForm((string) e);
        
        internal static int GetBeforeAirDelay(object e) => ((AspirateMParamSH) e).beforeAirDelay;
        
        /// <summary>
        /// Blocks the calling thread. Zero gives up the rest of the time slice, -1 waits forever,
        /// and other negative values make Thread.Sleep throw ArgumentOutOfRangeException.
        /// </summary>
        internal static void SleepMilliseconds(int e) { System.Threading.Thread.Sleep(e); }
        
        internal static bool IsMultiPointAspirate(object e) => ((AspirateMParamSH) e).isMultiPointAspirate;
        
        internal static int GetMultiPointAspirateCount(object e) => ((AspirateMParamSH) e).multiPointAspirateCount;
        
        internal static float GetSurveySpeed(object e) => ((AspirateMParamSH) e).surveySpeed;
        
        internal static int GetSurveyCoefficient(object e) => ((AspirateMParamSH) e).surveyCoefficient;
        
        internal static int GetSurveyRetryCount(object e) => ((AspirateMParamSH) e).surveyRetryCount;
        
        /// <summary>
        /// Clears the list in place, so every holder of the same list reference sees it emptied.
        /// </summary>
        internal static void ClearIntList(object e) => ((List<int>) e).Clear();
        
        internal static void ClearStringList(object e) => ((List<string>) e).Clear();
        
        internal static float GetSectionalArea(object e) => ((AspirateMParamSH) e).sectionalArea;
        
        /// <summary>
        /// string.Concat treats null elements as empty strings but throws ArgumentNullException for
        /// a null array. For example, {"A", null, "B"} gives "AB".
        /// </summary>
        internal static object ConcatStrings(object e) { return string.Concat((string[]) e); }
        
        internal static int GetSurveyFailHandleType(object e) => ((AspirateMParamSH) e).surveyFailHandleType;
        
        internal static int GetIntListCount(object e) => ((List<int>) e).Count;
        
        internal static float GetFollowupDistance(object e) => ((AspirateMParamSH) e).followupDistance;
        
        /// <summary>
        /// If either value is NaN, Math.Max returns NaN.
        /// </summary>
        internal static float MaxValue(float e, float o) { return Math.Max(e, o); }
        
        /// <summary>
        /// Sorts in place in ascending order. For example, {3, 1, 2} becomes {1, 2, 3} in the
        /// caller's list.
        /// </summary>
        internal static void SortIntList(object e) => ((List<int>) e).Sort();
        
        /// <summary>
        /// ToArray returns a new array, so later changes to the list do not reach the returned
        /// array.
        /// </summary>
        internal static object FloatListToArray(object e) => ((List<float>) e).ToArray();
        
        /// <summary>
        /// Offset, speed and Z values read from the parameter sets are returned boxed as object.
        /// The caller must cast them to the field's declared type.
        /// </summary>
        internal static object GetMultiPointMixAspirateXAxisOffsetVal(object e) => ((AspirateMParamSH) e).multiPointMixAspirateXAxisOffsetVal;
        
        internal static object GetMultiPointMixDispenseXAxisOffsetVal(object e) => ((AspirateMParamSH) e).multiPointMixDispenseXAxisOffsetVal;
        internal static object GetResourceText15() { return Resources.r229KiRXRZ(); }
        
        internal static object GetMultiPointMixAspirateYAxisOffsetVal(object e) => ((AspirateMParamSH) e).multiPointMixAspirateYAxisOffsetVal;
        
        internal static object GetMultiPointMixDispenseYAxisOffsetVal(object e) => ((AspirateMParamSH) e).multiPointMixDispenseYAxisOffsetVal;
        
        internal static object GetMultiPointMixAspirateSpeed(object e) => ((AspirateMParamSH) e).multiPointMixAspirateSpeed;
        
        internal static object GetMultiPointMixDispenseSpeed(object e) => ((AspirateMParamSH) e).multiPointMixDispenseSpeed;
        internal static object GetResourceText16() { return Resources.Gx2dtS6QP4(); }
        
        internal static float GetFollowupSpeed(object e) => ((AspirateMParamSH) e).followupSpeed;
        internal static object GetResourceText17() { return Resources.xt4dn2KYyt(); }
        internal static object GetResourceText18() { return Resources.I9292Kxtih(); }
        
        internal static int GetStringListCount(object e) => ((List<string>) e).Count;
        
        internal static int GetBeforeAspirateDelay(object e) => ((AspirateMParamSH) e).beforeAspirateDelay;
        
        internal static object GetXAxisAspirateOffsetVal(object e) => ((AspirateMParamSH) e).xAxisAspirateOffsetVal;
        
        internal static object GetYAxisAspirateOffsetVal(object e) => ((AspirateMParamSH) e).yAxisAspirateOffsetVal;
        
        internal static int GetAspirateDelay(object e) => ((AspirateMParamSH) e).aspirateDelay;
        
        /// <summary>
        /// Returns the same value as GetStringListCount for the same list.
        /// </summary>
        internal static int CountStringList(object e) => ((List<string>) e).Count;
        internal static object GetResourceText19() { return Resources.yMN93PuGM4(); }
        
        internal static int GetKnockWallDelay(object e) => ((AspirateMParamSH) e).knockWallDelay;
        
        /// <summary>
        /// The relative move shifts the named axis by t from wherever it currently stands, not to
        /// an absolute target.
        /// </summary>
        internal static bool MoveRelSingleSync(object e, object o, float t, int u, bool v) => ((AxesComp) e).MoveRelSingleSync((string) o, t, u, v);
        internal static object GetResourceText20() { return Resources.Fy29uBq5xy(); }
        internal static object GetResourceText21() { return Resources.wTp9ehA4Ur(); }
        
        internal static int GetAfterAirDelay(object e) => ((AspirateMParamSH) e).afterAirDelay;
        
        /// <summary>
        /// Counts AlarmSummarize entries; an empty list gives 0.
        /// </summary>
        internal static int GetAlarmListCount(object e) => ((List<AlarmSummarize>) e).Count;
        
        /// <summary>
        /// Requests cancellation on the source. Tokens taken from it observe the request, and
        /// Cancel throws ObjectDisposedException if the source was already disposed.
        /// </summary>
        internal static void CancelTokenSource(object e) => ((System.Threading.CancellationTokenSource) e).Cancel();
        
        /// <summary>
        /// Blocks until the task finishes. A faulted or cancelled task makes Wait throw an
        /// AggregateException that wraps the inner error.
        /// </summary>
        internal static void WaitTask(object e) => ((System.Threading.Tasks.Task) e).Wait();
        
        /// <summary>
        /// Constant results, usable wherever a bool-returning helper is expected.
        /// </summary>
        internal static bool ReturnTrue() => true;
        
        internal static bool ReturnFalse() => false;
        internal static object GetResourceText22() { return Resources.X1DCsIBCpl(); }
        
        internal static int GetArmId(object e) => ((ChoiceMParamSH) e).armId;
        
        internal static float GetCurrentLengthOfTip(object e) => ((ChoiceMParamSH) e).currentLengthOfTip;
        
        internal static object GetYChannelUnequalGapVal(object e) => ((ChoiceMParamSH) e).yChannelUnequalGapVal;
        
        internal static float GetXAxisVal(object e) => ((ChoiceMParamSH) e).xAxisVal;
        
        internal static float GetYAxisVal(object e) => ((ChoiceMParamSH) e).yAxisVal;
        
        internal static object GetZAxisVal(object e) => ((ChoiceMParamSH) e).zAxisVal;
        
        internal static object GetChannelId(object e) => ((ChoiceMParamSH) e).channelId;
        
        /// <summary>
        /// Writes into the shared ChoiceMParamSH instance, so the next GetXAxisVal on that same
        /// object returns the new value. SetYAxisVal behaves the same way.
        /// </summary>
        internal static void SetXAxisVal(object e, float value) => ((ChoiceMParamSH) e).xAxisVal = value;
        
        internal static void SetYAxisVal(object e, float value) => ((ChoiceMParamSH) e).yAxisVal = value;
        
        /// <summary>
        /// Stores the caller's array reference, not a copy. Later edits to that array show up
        /// through GetZAxisVal.
        /// </summary>
        internal static void SetZAxisVal(object e, object o) => ((ChoiceMParamSH) e).zAxisVal = (float[]) o;
        
        internal static void ClearAxisPosList(object e) => ((List<AxisPos>) e).Clear();
        
        internal static float GetBaseZAxisVal(object e) => ((ChoiceMParamSH) e).basezAxisVal;
        
        internal static bool IsSupersonicEnabled(object e) => ((ChoiceMParamSH) e).enableSupersonic;
        
        internal static float GetYieldAxisYMovetoPos(object e) => ((HXGripper) e).YieldAxisYMovetoPos;
        
        internal static object GetLatticeName(object e) => ((ChoiceMParamSH) e).latticeName;
        internal static object GetResourceText23() { return Resources.amvd9EOs8r(); }
        
        internal static object GetDistanceMeasureByType(object e, object o) => ((DistaneMeasuresComp) e).GetDistanceMeasureByType((string) o);
        internal static object GetResourceText24() { return Resources.yMOCuXXaR6(); }
        
        internal static object GetCenterPointVal(object e) => ((ChoiceMParamSH) e).centerPointVal;
        
        /// <summary>
        /// A null or empty separator array makes Split break on white space. With {','}, "1,2,,3"
        /// gives four parts including one empty string.
        /// </summary>
        internal static object SplitString(object e, object o) => ((string) e).Split((char[]) o);
        
        internal static float GetPoint3DX(object e) => ((Point3D) e).X;
        
        internal static void SetPointX(object e, float value) => ((Point) e).X = value;
        
        internal static void SetPointY(object e, float value) => ((Point) e).Y = value;
        
        internal static float GetPointX(object e) => ((Point) e).X;
        
        /// <summary>
        /// Math.Pow and Math.Sqrt work in double. Callers holding float values widen them first,
        /// and a negative input to Sqrt yields NaN.
        /// </summary>
        internal static double PowValue(double e, double o) { return Math.Pow(e, o); }
        
        internal static float GetPointY(object e) => ((Point) e).Y;
        
        internal static double SqrtValue(double e) { return Math.Sqrt(e); }
        
        /// <summary>
        /// Math.Round with a digit count rounds midpoints to even. For example, 0.125 at 2 digits
        /// gives 0.12, not 0.13.
        /// </summary>
        internal static double RoundValue(double e, int o) { return Math.Round(e, o); }
        
        /// <summary>
        /// Parsing follows the current culture's decimal separator. Null throws
        /// ArgumentNullException, and text that is not a number throws FormatException.
        /// </summary>
        internal static float ParseFloat(object e) { return float.Parse((string) e); }
        
        /// <summary>
        /// The array fills placeholders {0}, {1} and so on in order. Too few elements for the
        /// placeholders used throws FormatException.
        /// </summary>
        internal static object FormatArgs(object e, object o) { return string.Format((string) e, (object[]) o); }
        
        /// <summary>
        /// The single-object overload is chosen at compile time, so even an array passed as o fills
        /// only {0}.
        /// </summary>
        internal static object FormatSingle(object e, object o) { return string.Format((string) e, o); }
        
        /// <summary>
        /// Returns the Z offset held by the given distance-measure instance, as a float.
        /// </summary>
        internal static float GetChannelPosOffsetZ(object e) => ((HXDistaneMeasure) e).ChannelPosOffsetZ;
        internal static object GetResourceText25() { return Resources.OIv9PuhtxA(); }
        internal static object GetResourceText26() { return Resources.YFN9cFYOB7(); }
    }
}
