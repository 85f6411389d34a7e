/*
 * Holds small helper objects and static one-line accessors for the machine's motion routines. The
 * closure classes carry captured state into predicates and callbacks: a parameter object, the
 * machine instance, a cancellation source or an axis set. Their fields must be assigned before any
 * of their delegates run. The static methods take `object` arguments, cast them to a known
 * parameter or component type, and either return one field or forward one call. A wrong runtime
 * type throws InvalidCastException at the cast, and a null argument fails when its member is read.
 */
using DriverLib.Engine.Properties;
using DriverLibrary;
using DriverManager;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Threading;

namespace DriverLib.Engine
{
	public partial class MachineNucleicAcid_1 : MachineBase
	{
		/// <summary>
		/// The static constructor creates the shared Instance before the class is first used. The
		/// delegate fields start null, and nothing in this class assigns them.
		/// </summary>
		[Serializable]
		private sealed class LambdaCache
		{
			public static readonly LambdaCache Instance;

			public static Func<string, float> ParseFloatFunc;

			public static Func<Point, float> PointSelector1;

			public static Func<Point, float> PointSelector2;

			public static Func<Point, float> PointSelector3;

			public static Func<Point, float> PointSelector4;

			public static Func<string, float> ParseFloatFunc2;

			public static Func<float, string> FormatFloatFunc;

			public static Func<float, string> FormatFloatFunc2;

			static LambdaCache()
			{
				LambdaCache.Instance = new LambdaCache();
			}

			public LambdaCache()
			{
			}

			/// <summary>
			/// float.Parse follows the current culture, so under a comma-decimal culture "1,5"
			/// gives 1.5f. A null string throws ArgumentNullException, and text that is not a
			/// number throws FormatException.
			/// </summary>
			internal float ParseFloat(string e)
			{
				return float.Parse(e);
			}

			/// <summary>
			/// Returns X, matching the Func&lt;Point, float&gt; shape of the PointSelector fields.
			/// </summary>
			internal float GetX(Point e)
			{
				return e.X;
			}

			internal float GetX2(Point e)
			{
				return e.X;
			}

			/// <summary>
			/// Returns Y, with the same delegate shape as GetX.
			/// </summary>
			internal float GetY(Point e)
			{
				return e.Y;
			}

			internal float GetY2(Point e)
			{
				return e.Y;
			}

			internal float ParseFloat2(string e)
			{
				return float.Parse(e);
			}

			/// <summary>
			/// The text follows the current culture, so 1.5f becomes "1.5" or "1,5" depending on
			/// the thread's culture.
			/// </summary>
			internal string FormatFloat(float e)
			{
				return e.ToString();
			}

			internal string FormatFloat2(float e)
			{
				return e.ToString();
			}
		}

		/// <summary>
		/// Pairs the pull-and-press parameters with the machine and a cancellation source, so its
		/// predicate and its interrupt callback see the same captured values.
		/// </summary>
		private sealed class PullAndPressClosure
		{
			public PullAndPressMParam param;

			public MachineNucleicAcid_1 machine;

			public CancellationTokenSource cancellationSource;

			public PullAndPressClosure()
			{
			}

			/// <summary>
			/// The check reads param.armId at call time, so any change to param after the closure's
			/// fields are set is still observed. For example, with armId 2, an input of 2 returns
			/// true and 1 returns false.
			/// </summary>
			internal bool IsArm(int e)
			{
				return e == param.armId;
			}

			/// <summary>
			/// Passes the token of the captured source, so cancelling that source is visible to
			/// HandleInterruptCammand. A null cancellationSource or machine throws
			/// NullReferenceException here.
			/// </summary>
			internal void HandleInterrupt()
			{
				machine.HandleInterruptCammand(cancellationSource.Token);
			}
		}

		private sealed class AxisSetClosure
		{
			public AxisSet axisSet;

			public AxisSetClosure()
			{
			}

			/// <summary>
			/// Axis names are compared with string ==, which is ordinal and case-sensitive.
			/// </summary>
			internal bool IsAxisZ(HXAxis e)
			{
				return e.Name == axisSet.AxisZ;
			}

			internal bool IsAxisGrabUD(HXAxis e)
			{
				return e.Name == axisSet.AxisGrabUD;
			}
		}

		/// <summary>
		/// Same shape as PullAndPressClosure, but keyed on DispenseMParam.armId.
		/// </summary>
		private sealed class DispenseClosure
		{
			public DispenseMParam param;

			public MachineNucleicAcid_1 machine;

			public CancellationTokenSource cancellationSource;

			public DispenseClosure()
			{
			}

			internal bool IsArm(int e)
			{
				return e == param.armId;
			}

			internal void HandleInterrupt()
			{
				machine.HandleInterruptCammand(cancellationSource.Token);
			}
		}

		private sealed class TipAxisClosure
		{
			public AxisSet axisSet;

			public TipAxisClosure()
			{
			}

			/// <summary>
			/// Matches a tip whose Name equals the set's AxisS value.
			/// </summary>
			internal bool IsTipS(HXTip e)
			{
				return e.Name == axisSet.AxisS;
			}

			internal bool IsAxisZ(HXAxis e)
			{
				return e.Name == axisSet.AxisZ;
			}

			internal bool IsAxisGrabUD(HXAxis e)
			{
				return e.Name == axisSet.AxisGrabUD;
			}
		}

		private sealed partial class UltrasonicClosure
		{
			public MachineNucleicAcid_1 machine;

			public CancellationTokenSource cancellationSource;

			public UltrasonicMParam param;

			public bool flag;

			public HxResult result;

			public UltrasonicClosure()
			{
			}

			internal void HandleInterrupt()
			{
				machine.HandleInterruptCammand(cancellationSource.Token);
			}

			/// <summary>
			/// Adds the point as a key with an initial value of 0f to the collection kept for
			/// param.RackType. The rack type's entry must already exist in globalCultureDistanceMap
			/// before this runs.
			/// </summary>
			internal void AddDistancePoint(Point e)
			{
				machine.globalCultureDistanceMap[param.RackType].Add(e, 0f);
			}
		}

		/// <summary>
		/// NoInlining keeps each accessor as its own call frame. Casting a null e succeeds, but
		/// reading the field then throws NullReferenceException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetGripXAxisVal(object e) => ((GripTransportMParam)e).xAxisVal;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetAxisGrabFB(object e) => ((AxisSet)e).AxisGrabFB;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetGripYAxisVal(object e) => ((GripTransportMParam)e).yAxisVal;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetGripperPowerVal(object e) => ((GripTransportMParam)e).gripperpowerVal;

		/// <summary>
		/// Returns the Resources member's result unchanged, typed as object.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText1()
		{
			return Resources.XsM9tgh2Qv();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetGripSpeed(object e) => ((GripTransportMParam)e).gripSpeed;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetSpreadVal(object e) => ((GripTransportMParam)e).spreadVal;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetAvoidOffsetX(object e) => ((GripTransportMParam)e).aviod_offset_x;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetAvoidOffsetY(object e) => ((GripTransportMParam)e).aviod_offset_y;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetAvoidOffsetZ(object e) => ((GripTransportMParam)e).aviod_offset_z;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetAvoidOffsetAngle(object e) => ((GripTransportMParam)e).aviod_offset_angle;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText2()
		{
			return Resources.olh91oPceP();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText3()
		{
			return Resources.EFZg4NJMcr();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText4()
		{
			return Resources.jkWg8xtiLk();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText5()
		{
			return Resources.vmnTG5iB8B();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText6()
		{
			return Resources.PWUTIO3lOh();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText7()
		{
			return Resources.gK6gVjCwWk();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText8()
		{
			return Resources.vwW976INvW();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText9()
		{
			return Resources.C9j9xVibE0();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText10()
		{
			return Resources.JTeTEQ2DuQ();
		}

		/// <summary>
		/// The unload accessors read single fields of UnloadTipsMParam, like the grip accessors
		/// above.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetUnloadArmId(object e) => ((UnloadTipsMParam)e).armId;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetUnloadBaseZAxisVal(object e) => ((UnloadTipsMParam)e).basezAxisVal;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetUnloadZAxisVal(object e) => ((UnloadTipsMParam)e).zAxisVal;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetUnloadXAxisVal(object e) => ((UnloadTipsMParam)e).xAxisVal;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetUnloadYAxisVal(object e) => ((UnloadTipsMParam)e).yAxisVal;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText11()
		{
			return Resources.m0u9sLW9eZ();
		}

		/// <summary>
		/// A null o casts to a null string without error; what DropTip does with it depends on
		/// TipsComp. The bool result is DropTip's own.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool InvokeDropTip(object e, object o) => ((TipsComp)e).DropTip((string)o);

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText12()
		{
			return Resources.EQud2mfB2l();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool GetIsPullTip(object e) => ((UnloadTipsMParam)e).isPullTip;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetPullOffsetX(object e) => ((UnloadTipsMParam)e).pull_offset_x;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetPullOffsetY(object e) => ((UnloadTipsMParam)e).pull_offset_y;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetPullOffsetZ(object e) => ((UnloadTipsMParam)e).pull_offset_z;

		/// <summary>
		/// The arguments keep their order: the three names are cast to string, and the three
		/// floats, the int and the bool pass through unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool InvokeMoveToXYZConcurrently(object e, object o, object t, object u, float v, float w, float x, int y, bool z) => ((AxesComp)e).MoveToXYZConcurrently((string)o, (string)t, (string)u, v, w, x, y, z);

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText13()
		{
			return Resources.bTmCTuURgG();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText14()
		{
			return Resources.IAgCyVaOWD();
		}

		/// <summary>
		/// The axis object comes back typed as object, so the caller must cast it again.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object InvokeGetAxisByType(object e, object o) => ((AxesComp)e).GetAxisByType((string)o);

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText15()
		{
			return Resources.issC9CCsoO();
		}

		/// <summary>
		/// Forwards the call with no arguments and no result.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitializeRuntime()
		{
			vkeisfLXpQ6Qy9ug83k.T67xShLq0RrOCOe8kh1.g2YyIMRzSIsZ0();
		}

		/// <summary>
		/// Forwards the call with no arguments and no result, in the same way as InitializeRuntime.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CheckRuntime()
		{
			iFTEDLLAFIqmf5XUN4N.OE06XILiEvNBeyT2ScC.kLjw4iIsCLsZtxc4lksN0j();
		}
	}
}
