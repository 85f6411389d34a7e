/*
 * Gives the rest of MachineT400 typed access to values passed around as object. Static methods
 * cast their argument to ChoiceByArrayMParamSH, GripTransportMParam, UnloadTipsMParamSH,
 * HXGripper, AxisSet, TipsComp or AxesComp, then read a field, write a field or forward a call,
 * boxing any result whose declared return type is object. Every method is marked NoInlining, so
 * the JIT keeps each one as its own call. The nested CachedDelegates class holds one shared
 * instance, small instance methods and static delegate fields whose types match those methods. Its
 * static constructor finishes its helper calls before it builds that instance.
 */
#pragma warning disable IDE1006
#pragma warning disable IDE0017
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using DriverLibrary;
using DriverLib.Engine;
using DriverLib.Engine.Properties;
using DriverManager;
using System.Runtime.CompilerServices;
namespace DriverLib.Engine
{
	public partial class MachineT400 : MachineBase
	{
		/// <summary>
		/// Reads armId from a ChoiceByArrayMParamSH. Any other argument type throws
		/// InvalidCastException, and null throws NullReferenceException at the field access. The
		/// Choice getters below follow the same pattern.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetChoiceArmId(object e) => ((ChoiceByArrayMParamSH)e).armId;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetChoiceCurrentLengthOfTip(object e) => ((ChoiceByArrayMParamSH)e).currentLengthOfTip;

		/// <summary>
		/// Returns xAxisVal typed as object, so the caller must cast it back to the field's own
		/// type before using it; the y, z and channelId getters do the same.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetChoiceXAxisVal(object e) => ((ChoiceByArrayMParamSH)e).xAxisVal;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetChoiceYAxisVal(object e) => ((ChoiceByArrayMParamSH)e).yAxisVal;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetChoiceZAxisVal(object e) => ((ChoiceByArrayMParamSH)e).zAxisVal;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetChoiceChannelId(object e) => ((ChoiceByArrayMParamSH)e).channelId;

		/// <summary>
		/// The assignment goes through a cast, which only compiles if ChoiceByArrayMParamSH is a
		/// reference type. So the new count is written into the caller's own object, and a later
		/// GetChoiceChannelCount on that object returns this value.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetChoiceChannelCount(object e, int value) => ((ChoiceByArrayMParamSH)e).channelCount = value;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetChoiceYChannelUnequalGapVal(object e) => ((ChoiceByArrayMParamSH)e).yChannelUnequalGapVal;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetChoiceChannelCount(object e) => ((ChoiceByArrayMParamSH)e).channelCount;

		/// <summary>
		/// Copies every element of array e into array o, starting at index t of o, through
		/// Array.CopyTo. For example, a 3-element source fits an 8-element destination at t = 5
		/// (filling 5 to 7), but t = 6 throws ArgumentException. A null destination throws
		/// ArgumentNullException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CopyArray(object e, object o, int t) => ((Array)e).CopyTo((Array)o, t);

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetChoiceBaseZAxisVal(object e) => ((ChoiceByArrayMParamSH)e).basezAxisVal;

		/// <summary>
		/// Returns the flag unchanged; unlike the object-typed getters, the bool needs no cast by
		/// the caller.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool GetChoiceEnableSupersonic(object e) => ((ChoiceByArrayMParamSH)e).enableSupersonic;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetChoiceLatticeName(object e) => ((ChoiceByArrayMParamSH)e).latticeName;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetChoiceCenterPointVal(object e) => ((ChoiceByArrayMParamSH)e).centerPointVal;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetChoiceYChannelGapVal(object e) => ((ChoiceByArrayMParamSH)e).yChannelGapVal;

		/// <summary>
		/// Casts t to Point3D and passes o and u through unchanged. A t holding any other type
		/// fails before TipsComp is called, and the corrected position comes back as object.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetCorrectedChannelPos(object e, int o, object t, float u) => ((TipsComp)e).GetCorrectedChannelPos(o, (Point3D)t, u);

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetChoiceZPressDownVal(object e) => ((ChoiceByArrayMParamSH)e).zPressDownVal;

		/// <summary>
		/// Returns the value of Resources.hqE99Mgs34 as object. Each numbered GetResourceText
		/// method forwards to a different Resources member in the same way, nine in all.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText1() => Resources.hqE99Mgs34();

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetChoiceActionMode(object e) => ((ChoiceByArrayMParamSH)e).choiceActionMode;

		/// <summary>
		/// Casts o to string, so a null name reaches TipsComp.MoveAbsZ unchanged. The bool result
		/// is exactly what MoveAbsZ returns.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool MoveTipsAbsZ(object e, object o, float t, int u) => ((TipsComp)e).MoveAbsZ((string)o, t, u);

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetChoiceAfterDelay(object e) => ((ChoiceByArrayMParamSH)e).choiceAfterDelay;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetChoiceXAxisOffsetVal(object e) => ((ChoiceByArrayMParamSH)e).xAxisOffsetVal;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetChoiceYAxisOffsetVal(object e) => ((ChoiceByArrayMParamSH)e).yAxisOffsetVal;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText2() => Resources.IHPTTrhSLw();

		/// <summary>
		/// Every grip getter reads a float field of GripTransportMParam, so no boxing happens and
		/// the caller needs no cast. The gripper getters further down read members of HXGripper
		/// instead.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetGripBaseZAxisVal(object e) => ((GripTransportMParam)e).basezAxisVal;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetGripZAxisVal(object e) => ((GripTransportMParam)e).zAxisVal;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetGripModel(object e) => ((GripTransportMParam)e).gripModel;

		/// <summary>
		/// Reads from the HXGripper object passed in, not from a parameter object, so the value
		/// reflects that gripper's current state.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetGripperReferencePanelLength(object e) => ((HXGripper)e).ReferencePanelLength;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetGripperBaseWidth(object e) => ((HXGripper)e).BaseWidth;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetGripSqueezeVal(object e) => ((GripTransportMParam)e).squeezeVal;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetGripperReferencePanelWidth(object e) => ((HXGripper)e).ReferencePanelWidth;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool GetGripperRotateEnable(object e) => ((HXGripper)e).RotateEnable;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetGripAngleVal(object e) => ((GripTransportMParam)e).angleVal;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetGripXAxisVal(object e) => ((GripTransportMParam)e).xAxisVal;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetGripYAxisVal(object e) => ((GripTransportMParam)e).yAxisVal;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetGripperPowerVal(object e) => ((GripTransportMParam)e).gripperpowerVal;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText3() => Resources.XsM9tgh2Qv();

		/// <summary>
		/// Returns AxisSet.AxisSD typed as object.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetAxisSD(object e) => ((AxisSet)e).AxisSD;

		/// <summary>
		/// Forwards o and t unchanged to TipsComp.MoveSeparationDistance and returns its bool
		/// result.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool MoveTipsSeparationDistance(object e, float o, int t) => ((TipsComp)e).MoveSeparationDistance(o, t);

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetGripperYieldTipStartGrabRotatePos(object e) => ((HXGripper)e).YieldTipStartGrabRotatePos;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetGripperYieldTipCenterGrabFBPos(object e) => ((HXGripper)e).YieldTipCenterGrabFBPos;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetGripSpeed(object e) => ((GripTransportMParam)e).gripSpeed;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText4() => Resources.EFZg4NJMcr();

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetGripSpreadVal(object e) => ((GripTransportMParam)e).spreadVal;

		/// <summary>
		/// Looks up an axis by the string key o through AxesComp.GetAxisByType. If o is not a
		/// string, the cast throws InvalidCastException before the lookup runs.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetAxisByType(object e, object o) => ((AxesComp)e).GetAxisByType((string)o);

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetGripperYieldStartAxisYPos(object e) => ((HXGripper)e).YieldStartAxisyPos;

		/// <summary>
		/// Forwards all six arguments, in order, to AxesComp.MoveToXY: o and t cast to string, then
		/// u, v, w and x. Returns its bool result.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool MoveAxesToXY(object e, object o, object t, float u, float v, int w, bool x) => ((AxesComp)e).MoveToXY((string)o, (string)t, u, v, w, x);

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText5() => Resources.hIRgX7b69A();

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText6() => Resources.jkWg8xtiLk();

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText7() => Resources.vmnTG5iB8B();

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText8() => Resources.PWUTIO3lOh();

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText9() => Resources.C9j9xVibE0();

		/// <summary>
		/// The Unload accessors mirror the Choice ones for UnloadTipsMParamSH. Here xAxisVal and
		/// yAxisVal are read as plain floats, while zAxisVal is returned as object.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetUnloadArmId(object e) => ((UnloadTipsMParamSH)e).armId;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetUnloadChannelId(object e) => ((UnloadTipsMParamSH)e).channelId;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetUnloadBaseZAxisVal(object e) => ((UnloadTipsMParamSH)e).basezAxisVal;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetUnloadZAxisVal(object e) => ((UnloadTipsMParamSH)e).zAxisVal;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetUnloadYChannelUnequalGapVal(object e) => ((UnloadTipsMParamSH)e).yChannelUnequalGapVal;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetUnloadXAxisVal(object e) => ((UnloadTipsMParamSH)e).xAxisVal;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetUnloadYAxisVal(object e) => ((UnloadTipsMParamSH)e).yAxisVal;

		/// <summary>
		/// Writes straight into the caller's object. Assigning through a cast only compiles for a
		/// reference type, so no copy of UnloadTipsMParamSH is involved.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetUnloadXAxisVal(object e, float value) => ((UnloadTipsMParamSH)e).xAxisVal = value;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetUnloadYAxisVal(object e, float value) => ((UnloadTipsMParamSH)e).yAxisVal = value;

		/// <summary>
		/// o must be a float[] or null. A null sets the field to null. An array is stored by
		/// reference, so later changes to the caller's array also show through zAxisVal.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetUnloadZAxisVal(object e, object o) => ((UnloadTipsMParamSH)e).zAxisVal = (float[])o;

		/// <summary>
		/// Forwards the call with no arguments and no result; any effect belongs to the called
		/// method.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CallRuntimeInitializer() => vkeisfLXpQ6Qy9ug83k.T67xShLq0RrOCOe8kh1.g2YyIMRzSIsZ0();

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CallBaseRuntimeInitializer() => iFTEDLLAFIqmf5XUN4N.OE06XILiEvNBeyT2ScC.kLjw4iIsCLsZtxc4lksN0j();

		[Serializable]
		private sealed partial class CachedDelegates
		{
			/// <summary>
			/// Runs once, before CachedDelegates is first used. It calls Pf6lAqrOYHXXSQAWWZNL, runs
			/// BwkTRcrO6OcxaschOxcg only when GAyuprrOrUd6S35QvlUy returns true, and calls
			/// w3d1GYrOBgwbjrxrGfKj. Only then does it build Instance. If any of these calls
			/// throws, every later use of the type throws TypeInitializationException.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			static CachedDelegates()
            {
				var A = CachedDelegates.Pf6lAqrOYHXXSQAWWZNL();
				if(CachedDelegates.GAyuprrOrUd6S35QvlUy())
                {
					CachedDelegates.BwkTRcrO6OcxaschOxcg();
				}
				CachedDelegates.w3d1GYrOBgwbjrxrGfKj();
				// Instance is static readonly, so this is the only place it can be assigned, and
				// that happens only after the steps above.
				MachineT400.CachedDelegates.Instance = new MachineT400.CachedDelegates();
            }

			/// <summary>
			/// Calls w3d1GYrOBgwbjrxrGfKj again, then passes the new object to
			/// KDKQ2HrOAbfxbj3bboWH. Both run for Instance and for any other instance created.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public CachedDelegates()
            {
				CachedDelegates.w3d1GYrOBgwbjrxrGfKj();
				KDKQ2HrOAbfxbj3bboWH(this);
			}

			/// <summary>
			/// Strict comparison: 8.9 gives true, while 9 and NaN give false. IsBelowLimit2 to
			/// IsBelowLimit4 use the same test.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool IsBelowLimit1(float e) => e < 9f;

			/// <summary>
			/// Delegates to KQ7Sp4rOe4qbnbIe6VgQ. GetZ2, GetZ3 and GetZ4 share this body, so all
			/// four return the same value for the same point.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal float GetZ1(Point3D e) => KQ7Sp4rOe4qbnbIe6VgQ(e);

			/// <summary>
			/// GetX1 through GetX7 all delegate to D9TsOArOn0txUTlvETa0 and return identical
			/// results for the same point.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal float GetX1(Point3D e) => D9TsOArOn0txUTlvETa0(e);

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal float GetX2(Point3D e) => D9TsOArOn0txUTlvETa0(e);

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal float GetX3(Point3D e) => D9TsOArOn0txUTlvETa0(e);

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal float GetX4(Point3D e) => D9TsOArOn0txUTlvETa0(e);

			/// <summary>
			/// Returns name directly; a null HXAxis throws NullReferenceException. GetAxisName2 has
			/// the same body.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal string GetAxisName1(HXAxis e) => e.name;

			/// <summary>
			/// Int32.ToString with no format string uses the current culture, so 42 gives "42" and
			/// -7 gives the culture's negative sign followed by 7. FormatInt2 is identical.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal string FormatInt1(int e) => e.ToString();

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal string FormatInt2(int e) => e.ToString();

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool IsBelowLimit2(float e) => e < 9f;

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal float GetZ2(Point3D e) => KQ7Sp4rOe4qbnbIe6VgQ(e);

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal float GetX5(Point3D e) => D9TsOArOn0txUTlvETa0(e);

			/// <summary>
			/// The parsed value, and any failure on bad input, come from TsNkF6rOGuSwfI6y3l31.
			/// ParseFloat2 calls the same helper.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal float ParseFloat1(string e) => TsNkF6rOGuSwfI6y3l31(e);

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool IsBelowLimit3(float e) => e < 9f;

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal float GetZ3(Point3D e) => KQ7Sp4rOe4qbnbIe6VgQ(e);

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal float GetX6(Point3D e) => D9TsOArOn0txUTlvETa0(e);

			/// <summary>
			/// These take a Point rather than a Point3D. The two X methods share
			/// OuNKmhrOUYtOskP8cyNe, and the two Y methods share gTiVtlrOiKYJUl3mVrUc.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal float GetPointX1(Point e) => OuNKmhrOUYtOskP8cyNe(e);

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal float GetPointX2(Point e) => OuNKmhrOUYtOskP8cyNe(e);

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal float GetPointY1(Point e) => gTiVtlrOiKYJUl3mVrUc(e);

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal float GetPointY2(Point e) => gTiVtlrOiKYJUl3mVrUc(e);

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal string GetAxisName2(HXAxis e) => e.name;

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal float ParseFloat2(string e) => TsNkF6rOGuSwfI6y3l31(e);

			/// <summary>
			/// Subtracts 10 in float arithmetic without clamping: 25.5 gives 15.5, and 3 gives -7.
			/// SubtractTen2 behaves the same.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal float SubtractTen1(float e) => e - 10f;

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal float SubtractTen2(float e) => e - 10f;

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool IsBelowLimit4(float e) => e < 9f;

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal float GetZ4(Point3D e) => KQ7Sp4rOe4qbnbIe6VgQ(e);

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal float GetX7(Point3D e) => D9TsOArOn0txUTlvETa0(e);

			/// <summary>
			/// The instance methods above need an object to run on, and this is the one the static
			/// constructor builds.
			/// </summary>
			public static readonly MachineT400.CachedDelegates Instance;

			/// <summary>
			/// The fields from here on are static, so every user of CachedDelegates shares them,
			/// and each starts null until something assigns it. This first group carries the names
			/// of the methods above plus a Cache suffix, and each field's delegate type matches
			/// that method's signature.
			/// </summary>
			public static Func<float, bool> IsBelowLimit1Cache;

			public static Func<Point3D, float> GetZ1Cache;

			public static Func<Point3D, float> GetX1Cache;

			public static Func<Point3D, float> GetX2Cache;

			public static Func<Point3D, float> GetX3Cache;

			public static Func<Point3D, float> GetX4Cache;

			public static Func<HXAxis, string> GetAxisName1Cache;

			public static Func<int, string> FormatInt1Cache;

			public static Func<int, string> FormatInt2Cache;

			public static Func<float, bool> IsBelowLimit2Cache;

			public static Func<Point3D, float> GetZ2Cache;

			public static Func<Point3D, float> GetX5Cache;

			public static Func<string, float> ParseFloat1Cache;

			public static Func<float, bool> IsBelowLimit3Cache;

			public static Func<Point3D, float> GetZ3Cache;

			public static Func<Point3D, float> GetX6Cache;

			public static Func<Point, float> GetPointX1Cache;

			public static Func<Point, float> GetPointX2Cache;

			public static Func<Point, float> GetPointY1Cache;

			public static Func<Point, float> GetPointY2Cache;

			public static Func<HXAxis, string> GetAxisName2Cache;

			public static Func<string, float> ParseFloat2Cache;

			public static Func<float, float> SubtractTen1Cache;

			public static Func<float, float> SubtractTen2Cache;

			public static Func<float, bool> IsBelowLimit4Cache;

			public static Func<Point3D, float> GetZ4Cache;

			public static Func<Point3D, float> GetX7Cache;

			/// <summary>
			/// From here the fields are grouped by delegate shape: Point3D selectors, axis name
			/// selectors, float conditions, and int and float formatters. None shares a name with a
			/// method in this class.
			/// </summary>
			public static Func<Point3D, float> Point3DSelectorCache1;

			public static Func<Point3D, float> Point3DSelectorCache2;

			public static Func<Point3D, float> Point3DSelectorCache3;

			public static Func<HXAxis, string> AxisNameSelectorCache1;

			public static Func<float, bool> FloatConditionCache1;

			public static Func<int, string> IntFormatterCache1;

			public static Func<int, string> IntFormatterCache2;

			/// <summary>
			/// Func&lt;float, string&gt;: no method above has this signature.
			/// </summary>
			public static Func<float, string> FloatFormatterCache1;

			public static Func<float, string> FloatFormatterCache2;

			public static Func<float, bool> FloatConditionCache2;

			public static Func<Point3D, float> Point3DSelectorCache4;

			public static Func<Point3D, float> Point3DSelectorCache5;

			public static Func<HXAxis, string> AxisNameSelectorCache2;

			public static Func<float, bool> FloatConditionCache3;

			public static Func<Point3D, float> Point3DSelectorCache6;

			public static Func<Point3D, float> Point3DSelectorCache7;

			public static Func<Point3D, float> Point3DSelectorCache8;

			public static Func<Point3D, float> Point3DSelectorCache9;

			public static Func<Point3D, float> Point3DSelectorCache10;

			public static Func<HXAxis, string> AxisNameSelectorCache3;

			public static Func<float, bool> FloatConditionCache4;

			public static Func<string, float> FloatParserCache1;

			/// <summary>
			/// Declared as Predicate&lt;HXAxis&gt; rather than Func&lt;HXAxis, bool&gt;. The two
			/// types do not convert to each other, so only a Predicate can be stored here, such as
			/// one passed to List&lt;HXAxis&gt;.Find.
			/// </summary>
			public static Predicate<HXAxis> AxisMatchCache1;

			public static Predicate<HXAxis> AxisMatchCache2;

			public static Func<float, bool> FloatConditionCache5;

			public static Func<Point3D, float> Point3DSelectorCache11;

			public static Func<Point3D, float> Point3DSelectorCache12;

			public static Func<HXAxis, string> AxisNameSelectorCache4;

			/// <summary>
			/// The only field taking an HXTip; it maps the tip to a string.
			/// </summary>
			public static Func<HXTip, string> TipNameSelectorCache1;
		}
	}
}
