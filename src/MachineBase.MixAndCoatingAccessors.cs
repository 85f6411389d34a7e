/*
 * Static helpers that take untyped object arguments, cast each one to a concrete type, and then do
 * a single action. Most of them read or write one member of a motion parameter object:
 * HXDistaneMeasure, UltrasonicMParam, MixMParam, MixMParamWH, MixMParamSH, CoatingMParam, HXTip,
 * AxisSet or List<Point>. Others forward one call to TipsComp, AxesComp or SupportsComp, return a
 * Resources entry, or wrap string.Concat and string.Format. The helpers share no state and need no
 * call order. The caller must pass the exact runtime type: a wrong type throws
 * InvalidCastException, and a null instance passes the cast but throws NullReferenceException on
 * the member access.
 */
using DriverLib.Engine.Properties;
using DriverLibrary;
using DriverManager;
using Newtonsoft.Json;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;

namespace DriverLib.Engine
{
	public partial class MachineBase : Singleton<MachineBase>, IDisposable
	{
		/// <summary>
		/// MethodImplOptions.NoInlining on this and every helper below stops the JIT from folding
		/// the body into callers, so each call keeps its own stack frame. The int is read through
		/// the HXDistaneMeasure cast, so any other parameter type fails here, not at the caller.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetMeasureDelayAfterMove(object instance)
		{
			return ((HXDistaneMeasure)instance).DelayTimeToMeasureAfterMove;
		}

		/// <summary>
		/// Returns the Resources accessor's result as object, so callers must cast it back. Nothing
		/// is cached here, and each call goes through to Resources again.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText01()
		{
			return Resources.Q6DC1NnXi3();
		}

		/// <summary>
		/// Reads the same HXDistaneMeasure type as GetMeasureDelayAfterMove, GetHeightTolerance and
		/// GetMaxDistanceInPlate, so one measurement object can be handed to all four.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMaxDistanceInVision(object instance)
		{
			return ((HXDistaneMeasure)instance).MaxDistanceInVision;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText02()
		{
			return Resources.r8ICxjhk0k();
		}

		/// <summary>
		/// For an empty list, Count is 0. An array of Point or any other collection fails the cast
		/// even though it holds points, because only List&lt;Point&gt; is accepted.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetPointCount(object instance)
		{
			return ((List<Point>)instance).Count;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetHeightTolerance(object instance)
		{
			return ((HXDistaneMeasure)instance).HeightTolerance;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText03()
		{
			return Resources.nFmCqU37OC();
		}

		/// <summary>
		/// The count is returned as float. A caller that uses it as a loop bound or an index must
		/// convert it, for example 3.0f to 3.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetUltrasonicRowCount(object instance)
		{
			return ((UltrasonicMParam)instance).objectDivideRowCount;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetUltrasonicColumnCount(object instance)
		{
			return ((UltrasonicMParam)instance).objectDivideColumnCount;
		}

		/// <summary>
		/// The four objectDividePointA1… getters all read from the same UltrasonicMParam and return
		/// its stored floats unchanged, with no unit conversion or sign handling here.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetUltrasonicA1ToWide(object instance)
		{
			return ((UltrasonicMParam)instance).objectDividePointA1ToWideVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetUltrasonicA1ToLong(object instance)
		{
			return ((UltrasonicMParam)instance).objectDividePointA1ToLongVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetUltrasonicA1ToA2(object instance)
		{
			return ((UltrasonicMParam)instance).objectDividePointA1ToA2Val;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetUltrasonicA1ToB1(object instance)
		{
			return ((UltrasonicMParam)instance).objectDividePointA1ToB1Val;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMaxDistanceInPlate(object instance)
		{
			return ((HXDistaneMeasure)instance).MaxDistanceInPlate;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText04()
		{
			return Resources.ufPC87KkdA();
		}

		/// <summary>
		/// Forwards both ints unchanged and returns SupportsComp.SetFFUSpeed's bool as is. A false
		/// result is not checked or logged here, so the caller must handle it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool SetFfuSpeed(object supports, int arg1, int arg2)
		{
			return ((SupportsComp)supports).SetFFUSpeed(arg1, arg2);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText05()
		{
			return Resources.WpcTuxR15O();
		}

		/// <summary>
		/// string.Concat treats null elements as empty, so {"a", null, "b"} gives "ab". A null
		/// array throws ArgumentNullException. A List&lt;string&gt; fails the string[] cast.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatStrings(object parts)
		{
			return string.Concat((string[])parts);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText06()
		{
			return Resources.OIv9PuhtxA();
		}

		/// <summary>
		/// Exactly three arguments are supplied, so the format may use only {0} to {2}, and a {3}
		/// throws FormatException. Unused arguments are ignored, so "{1}/{0}" with ("x", "y", "z")
		/// yields "y/x". Null arguments print as empty, and a null format throws
		/// ArgumentNullException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object FormatString(object format, object arg0, object arg1, object arg2)
		{
			return string.Format((string)format, arg0, arg1, arg2);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText07()
		{
			return Resources.t3A9GPcxZG();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText08()
		{
			return Resources.qGn9XZ5R4u();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText09()
		{
			return Resources.m2YTq1npry();
		}

		/// <summary>
		/// The MixMParam getters that start here have parallel sets for MixMParamWH and MixMParamSH
		/// further down, with the same field names. A MixMParamWH passed to these helpers throws
		/// InvalidCastException unless that type can be assigned to MixMParam.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetMixArmId(object instance)
		{
			return ((MixMParam)instance).armId;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMixBaseZ(object instance)
		{
			return ((MixMParam)instance).basezAxisVal;
		}

		/// <summary>
		/// For MixMParam, zAxisVal is a single float. The WH and SH variants store float[] and
		/// return it as object.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMixZ(object instance)
		{
			return ((MixMParam)instance).zAxisVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText10()
		{
			return Resources.q00TfmUHag();
		}

		/// <summary>
		/// mixCount is returned as it is stored, so zero or negative values reach the caller
		/// without any check.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetMixCount(object instance)
		{
			return ((MixMParam)instance).mixCount;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMixVolume(object instance)
		{
			return ((MixMParam)instance).mixvolume;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText11()
		{
			return Resources.DsFT4nb0YR();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText12()
		{
			return Resources.MRhdymVicE();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMixX(object instance)
		{
			return ((MixMParam)instance).xAxisVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMixY(object instance)
		{
			return ((MixMParam)instance).yAxisVal;
		}

		/// <summary>
		/// AxisS comes back typed as object, so the caller must cast it to its declared type before
		/// use.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetAxisS(object instance)
		{
			return ((AxisSet)instance).AxisS;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMixBeforeAirZ(object instance)
		{
			return ((MixMParam)instance).beforeAirpAxisVal;
		}

		/// <summary>
		/// The aspirate position is an int value, while the matching distance just below is a
		/// float. The two are separate fields and are not combined here.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetMixAspiratePosition(object instance)
		{
			return ((MixMParam)instance).mixAspiratePositionValue;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMixWellZ(object instance)
		{
			return ((MixMParam)instance).wellzAxisVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMixAspirateDistance(object instance)
		{
			return ((MixMParam)instance).mixAspirateDistance;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetMixDispensePosition(object instance)
		{
			return ((MixMParam)instance).mixDispensePositionValue;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMixDispenseDistance(object instance)
		{
			return ((MixMParam)instance).mixDispenseDistance;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText13()
		{
			return Resources.rp19yYjLby();
		}

		/// <summary>
		/// The aspirate speed and the dispense speed are read as plain floats. This helper does not
		/// clamp either one to a range.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMixAspirateSpeed(object instance)
		{
			return ((MixMParam)instance).mixAspirateSpeed;
		}

		/// <summary>
		/// The name is cast to string. A non-string throws InvalidCastException, while null passes
		/// through to TipsComp.SetVelocity. The three floats are forwarded in the order given, and
		/// the component's bool is returned.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool SetTipVelocity(object tips, object name, float arg1, float arg2, float arg3)
		{
			return ((TipsComp)tips).SetVelocity((string)name, arg1, arg2, arg3);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText14()
		{
			return Resources.Gx2dtS6QP4();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText15()
		{
			return Resources.BwodP5dp9T();
		}

		/// <summary>
		/// isSurvey is read as a plain bool flag from MixMParam. MixMParamWH and MixMParamSH have
		/// their own GetMix…IsSurvey helpers.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool GetMixIsSurvey(object instance)
		{
			return ((MixMParam)instance).isSurvey;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText16()
		{
			return Resources.LGd9E5l87V();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText17()
		{
			return Resources.z9IdENOYc5();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText18()
		{
			return Resources.I9292Kxtih();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMixDispenseSpeed(object instance)
		{
			return ((MixMParam)instance).mixDispenseSpeed;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText19()
		{
			return Resources.xt4dn2KYyt();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetMixWHArmId(object instance)
		{
			return ((MixMParamWH)instance).armId;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMixWHBaseZ(object instance)
		{
			return ((MixMParamWH)instance).basezAxisVal;
		}

		/// <summary>
		/// For MixMParamWH, zAxisVal is a float[] (see SetMixWHZ). The array reference itself is
		/// returned, so a caller that writes into its elements changes the values stored in the
		/// parameter object.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetMixWHZ(object instance)
		{
			return ((MixMParamWH)instance).zAxisVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMixWHVolume(object instance)
		{
			return ((MixMParamWH)instance).mixvolume;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMixWHX(object instance)
		{
			return ((MixMParamWH)instance).xAxisVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMixWHY(object instance)
		{
			return ((MixMParamWH)instance).yAxisVal;
		}

		/// <summary>
		/// channelId is returned as object. If its declared type is a value type, the result is a
		/// boxed copy, so editing it does not change the parameter object.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetMixWHChannelId(object instance)
		{
			return ((MixMParamWH)instance).channelId;
		}

		/// <summary>
		/// Writes straight into the field without a range check, replacing the previous x value.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetMixWHX(object instance, float value)
		{
			((MixMParamWH)instance).xAxisVal = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetMixWHY(object instance, float value)
		{
			((MixMParamWH)instance).yAxisVal = value;
		}

		/// <summary>
		/// Stores the caller's array reference without copying it, so later edits to that array
		/// show through GetMixWHZ. A double[] or any other type throws InvalidCastException, and
		/// null is stored as null.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetMixWHZ(object instance, object value)
		{
			((MixMParamWH)instance).zAxisVal = (float[])value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMixWHWellZ(object instance)
		{
			return ((MixMParamWH)instance).wellzAxisVal;
		}

		/// <summary>
		/// The tip type is cast to string and the TipsComp result is returned as object. If that
		/// result is null and is then passed to GetTipMaxVolume or GetTipName, those helpers throw
		/// NullReferenceException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetTipByType(object tips, object tipType)
		{
			return ((TipsComp)tips).GetTipByType((string)tipType);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMixWHBeforeAirZ(object instance)
		{
			return ((MixMParamWH)instance).beforeAirpAxisVal;
		}

		/// <summary>
		/// Reads MaxVolume from an HXTip. Any other object, including a TipsComp, fails the cast.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetTipMaxVolume(object instance)
		{
			return ((HXTip)instance).MaxVolume;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetTipName(object instance)
		{
			return ((HXTip)instance).Name;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText20()
		{
			return Resources.q5yd89qCj5();
		}

		/// <summary>
		/// The WH mix count, positions, distances and speeds below mirror the MixMParam getters
		/// field for field. They differ only in the cast target.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetMixWHCount(object instance)
		{
			return ((MixMParamWH)instance).mixCount;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetMixWHAspiratePosition(object instance)
		{
			return ((MixMParamWH)instance).mixAspiratePositionValue;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMixWHAspirateDistance(object instance)
		{
			return ((MixMParamWH)instance).mixAspirateDistance;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetMixWHDispensePosition(object instance)
		{
			return ((MixMParamWH)instance).mixDispensePositionValue;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMixWHDispenseDistance(object instance)
		{
			return ((MixMParamWH)instance).mixDispenseDistance;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMixWHAspirateSpeed(object instance)
		{
			return ((MixMParamWH)instance).mixAspirateSpeed;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool GetMixWHIsSurvey(object instance)
		{
			return ((MixMParamWH)instance).isSurvey;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText21()
		{
			return Resources.nOcdsLquSv();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMixWHDispenseSpeed(object instance)
		{
			return ((MixMParamWH)instance).mixDispenseSpeed;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetMixSHArmId(object instance)
		{
			return ((MixMParamSH)instance).armId;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMixSHBaseZ(object instance)
		{
			return ((MixMParamSH)instance).basezAxisVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetMixSHZ(object instance)
		{
			return ((MixMParamSH)instance).zAxisVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMixSHVolume(object instance)
		{
			return ((MixMParamSH)instance).mixvolume;
		}

		/// <summary>
		/// yChannelGapVal is read only through MixMParamSH. There is no matching getter for
		/// MixMParam or MixMParamWH.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMixSHChannelGapY(object instance)
		{
			return ((MixMParamSH)instance).yChannelGapVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMixSHX(object instance)
		{
			return ((MixMParamSH)instance).xAxisVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMixSHY(object instance)
		{
			return ((MixMParamSH)instance).yAxisVal;
		}

		/// <summary>
		/// As with the WH variant, channelId is returned as object, and a value-typed field would
		/// come back boxed.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetMixSHChannelId(object instance)
		{
			return ((MixMParamSH)instance).channelId;
		}

		/// <summary>
		/// The X and Y setters write floats straight into the SH fields without validation,
		/// replacing earlier values.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetMixSHX(object instance, float value)
		{
			((MixMParamSH)instance).xAxisVal = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetMixSHY(object instance, float value)
		{
			((MixMParamSH)instance).yAxisVal = value;
		}

		/// <summary>
		/// Stores the given float[] reference without copying it, as SetMixWHZ does. A wrong array
		/// type throws, and null is stored as null.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetMixSHZ(object instance, object value)
		{
			((MixMParamSH)instance).zAxisVal = (float[])value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMixSHWellZ(object instance)
		{
			return ((MixMParamSH)instance).wellzAxisVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMixSHBeforeAirZ(object instance)
		{
			return ((MixMParamSH)instance).beforeAirpAxisVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetMixSHCount(object instance)
		{
			return ((MixMParamSH)instance).mixCount;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetMixSHAspiratePosition(object instance)
		{
			return ((MixMParamSH)instance).mixAspiratePositionValue;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMixSHAspirateDistance(object instance)
		{
			return ((MixMParamSH)instance).mixAspirateDistance;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetMixSHDispensePosition(object instance)
		{
			return ((MixMParamSH)instance).mixDispensePositionValue;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMixSHDispenseDistance(object instance)
		{
			return ((MixMParamSH)instance).mixDispenseDistance;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMixSHAspirateSpeed(object instance)
		{
			return ((MixMParamSH)instance).mixAspirateSpeed;
		}

		/// <summary>
		/// The SH getters from mixCount down to mixDispenseSpeed read from one MixMParamSH, so a
		/// single instance can supply a full mix cycle's values.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool GetMixSHIsSurvey(object instance)
		{
			return ((MixMParamSH)instance).isSurvey;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMixSHDispenseSpeed(object instance)
		{
			return ((MixMParamSH)instance).mixDispenseSpeed;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText22()
		{
			return Resources.l4iCv7Uda4();
		}

		/// <summary>
		/// The CoatingMParam getters that start here return stored values unchanged. Z can also be
		/// written back through SetCoatingZ.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetCoatingArmId(object instance)
		{
			return ((CoatingMParam)instance).armId;
		}

		/// <summary>
		/// coatingShape is returned as a raw int. What each value selects is decided by the caller,
		/// not here.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetCoatingShape(object instance)
		{
			return ((CoatingMParam)instance).coatingShape;
		}

		/// <summary>
		/// The outer and inner tip widths are two separate floats. Nothing here checks their
		/// relative size, such as the outer width being larger.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetCoatingTipsOutWidth(object instance)
		{
			return ((CoatingMParam)instance).coatingTipsOutWidth;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetCoatingTipsInWidth(object instance)
		{
			return ((CoatingMParam)instance).coatingTipsInWidth;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetCoatingRange(object instance)
		{
			return ((CoatingMParam)instance).rangeVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText23()
		{
			return Resources.Cr4d1GgohL();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetCoatingBaseZ(object instance)
		{
			return ((CoatingMParam)instance).basezAxisVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetCoatingZ(object instance)
		{
			return ((CoatingMParam)instance).zAxisVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetCoatingX(object instance)
		{
			return ((CoatingMParam)instance).xAxisVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetCoatingY(object instance)
		{
			return ((CoatingMParam)instance).yAxisVal;
		}

		/// <summary>
		/// The three axis names are cast to string, and a non-string throws InvalidCastException.
		/// The coordinates and the trailing int and bool are passed to AxesComp.MoveToXYZ in the
		/// same order, and its bool is returned unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool MoveAxesToXYZ(object axes, object xAxisName, object yAxisName, object zAxisName, float x, float y, float z, int intArg, bool boolArg)
		{
			return ((AxesComp)axes).MoveToXYZ((string)xAxisName, (string)yAxisName, (string)zAxisName, x, y, z, intArg, boolArg);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetCoatingSpeed(object instance)
		{
			return ((CoatingMParam)instance).coatingSpeed;
		}

		/// <summary>
		/// Forwards seven values in order to AxesComp.SetMergeParam. The int-to-float conversion is
		/// implicit, so passing an int into a float slot by mistake still compiles, and swapped
		/// arguments are not caught.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool SetAxesMergeParam(object axes, object name, int arg1, int arg2, float arg3, int arg4, float arg5, float arg6)
		{
			return ((AxesComp)axes).SetMergeParam((string)name, arg1, arg2, arg3, arg4, arg5, arg6);
		}

		/// <summary>
		/// The velocity here is an int, while SetTipVelocity takes floats. A fractional speed must
		/// be rounded or truncated before it is passed.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool SetAxesVelocity(object axes, object name, int velocity)
		{
			return ((AxesComp)axes).SetVelocity((string)name, velocity);
		}

		/// <summary>
		/// Returns AxesComp.MergeMoveToXYAsync's bool directly rather than a Task, so there is
		/// nothing to await at this level.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool MergeMoveAxesToXYAsync(object axes, object xAxisName, object yAxisName, float x, float y)
		{
			return ((AxesComp)axes).MergeMoveToXYAsync((string)xAxisName, (string)yAxisName, x, y);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText24()
		{
			return Resources.wQF9TPoHFQ();
		}

		/// <summary>
		/// currentLengthOfTip is read as stored. This helper does not add it to or subtract it from
		/// any Z value.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetCoatingTipLength(object instance)
		{
			return ((CoatingMParam)instance).currentLengthOfTip;
		}

		/// <summary>
		/// isFirstSupersonic and enableSupersonic are separate flags on CoatingMParam, and each is
		/// read independently of the other.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool GetCoatingIsFirstSupersonic(object instance)
		{
			return ((CoatingMParam)instance).isFirstSupersonic;
		}

		/// <summary>
		/// centerPointVal is returned as object. If it is a value type, the caller receives a boxed
		/// copy, and changes to that copy do not reach the parameter object.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetCoatingCenterPoint(object instance)
		{
			return ((CoatingMParam)instance).centerPointVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool GetCoatingEnableSupersonic(object instance)
		{
			return ((CoatingMParam)instance).enableSupersonic;
		}

		/// <summary>
		/// The X and Y gap lengths come from separate fields. This helper does not check them for
		/// zero or negative values.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetCoatingGapX(object instance)
		{
			return ((CoatingMParam)instance).xLengthOfGap;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetCoatingGapY(object instance)
		{
			return ((CoatingMParam)instance).yLengthOfGap;
		}

		/// <summary>
		/// Unlike the WH and SH setters, this one writes a single float into zAxisVal and replaces
		/// the previous value.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetCoatingZ(object instance, float value)
		{
			((CoatingMParam)instance).zAxisVal = value;
		}

		/// <summary>
		/// latticeName is returned as object, so a caller that needs a string must cast it back.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetCoatingLatticeName(object instance)
		{
			return ((CoatingMParam)instance).latticeName;
		}
	}
}
