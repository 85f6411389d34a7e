/*
 * Gives MachineLite200 a set of static helpers. Each one takes loosely typed object arguments,
 * casts them to one concrete parameter or component type, and then either reads a single member or
 * passes its arguments on, in the same order, to one method. The getters read from the dispense,
 * ultrasonic, load-tips, mix and unload-tips parameter types and from the distance-measure
 * settings, while the other helpers drive axes, grippers and tips, start a task or build strings.
 * None of the helpers keeps state, checks its input or catches exceptions. A wrong argument type
 * fails with InvalidCastException, and a null parameter or component object fails with
 * NullReferenceException. Every method is marked NoInlining, so the JIT keeps each one as its own
 * call frame.
 */
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using DriverLibrary;
using AxisSet = DriverLibrary.AxisSet;
using DriverManager;

namespace DriverLib.Engine
{
	public partial class MachineLite200 : MachineBase
	{
		/// <summary>
		/// The dispense getters from here down to GetDispenseKnockWallDelay all cast their argument
		/// to DispenseMParam. They need an object of that type, while the mix getters further down,
		/// which read fields with the same names, cast to MixMParam instead.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetDispenseBlockThreshold(object e)
		{
			return ((DispenseMParam)e).dispenseBlockThreshhold;
		}

		/// <summary>
		/// Casts o to string and passes it, with t, u, v and w in the order received, to
		/// TipsComp.SetDispenseCheckParam. The component's boolean result comes back unchanged and
		/// is not checked here, and a non-string o throws before the component is called.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool SetTipsDispenseCheckParam(object e, object o, bool t, bool u, int v, int w)
		{
			return ((TipsComp)e).SetDispenseCheckParam((string)o, t, u, v, w);
		}

		/// <summary>
		/// Returns the stored int exactly as it is, with no clamping or unit conversion, so a
		/// negative or zero delay reaches the caller unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetBeforeDispenseDelay(object e)
		{
			return ((DispenseMParam)e).beforeDispenseDelay;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetDispenseDelay(object e)
		{
			return ((DispenseMParam)e).dispenseDelay;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool GetDispenseIsMultiPointMix(object e)
		{
			return ((DispenseMParam)e).isMultiPointMix;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetDispenseWellDiameter(object e)
		{
			return ((DispenseMParam)e).wellDiameter;
		}

		/// <summary>
		/// The multi-point getters return their field typed as object, so the caller has to cast it
		/// back to the field's real type. A cast to the wrong type fails at that later cast, not
		/// inside this helper.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDispenseMultiPointAspirateXOffsets(object e)
		{
			return ((DispenseMParam)e).multiPointMixAspirateXAxisOffsetVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDispenseMultiPointAspirateYOffsets(object e)
		{
			return ((DispenseMParam)e).multiPointMixAspirateYAxisOffsetVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDispenseMultiPointAspiratePositions(object e)
		{
			return ((DispenseMParam)e).multiPointMixAspiratePositionValue;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDispenseMultiPointDispensePositions(object e)
		{
			return ((DispenseMParam)e).multiPointMixDispensePositionValue;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDispenseMultiPointAspirateDistances(object e)
		{
			return ((DispenseMParam)e).multiPointMixAspirateDistance;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDispenseMultiPointDispenseDistances(object e)
		{
			return ((DispenseMParam)e).multiPointMixDispenseDistance;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDispenseMultiPointAspirateSpeeds(object e)
		{
			return ((DispenseMParam)e).multiPointMixAspirateSpeed;
		}

		/// <summary>
		/// Reads the single mixAspirateSpeed value, which is a separate member from the
		/// multiPointMixAspirateSpeed read by GetDispenseMultiPointAspirateSpeeds.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetDispenseMixAspirateSpeed(object e)
		{
			return ((DispenseMParam)e).mixAspirateSpeed;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDispenseMultiPointDispenseXOffsets(object e)
		{
			return ((DispenseMParam)e).multiPointMixDispenseXAxisOffsetVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDispenseMultiPointDispenseYOffsets(object e)
		{
			return ((DispenseMParam)e).multiPointMixDispenseYAxisOffsetVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDispenseMultiPointDispenseSpeeds(object e)
		{
			return ((DispenseMParam)e).multiPointMixDispenseSpeed;
		}

		/// <summary>
		/// Reads the single mixDispenseSpeed value, which is separate from the
		/// multiPointMixDispenseSpeed returned by GetDispenseMultiPointDispenseSpeeds.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetDispenseMixDispenseSpeed(object e)
		{
			return ((DispenseMParam)e).mixDispenseSpeed;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetDispenseMultiPointMixCount(object e)
		{
			return ((DispenseMParam)e).multiPointMixCount;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetDispenseKnockWellZ(object e)
		{
			return ((DispenseMParam)e).knockWellzAxisVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetDispenseKnockWallDelay(object e)
		{
			return ((DispenseMParam)e).knockWallDelay;
		}


		/// <summary>
		/// The ultrasonic getters cast their argument to UltrasonicMParam, and each one reads a
		/// single member and returns it without any change.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetUltrasonicCenterX(object e)
		{
			return ((UltrasonicMParam)e).objectCenterXVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetUltrasonicCenterY(object e)
		{
			return ((UltrasonicMParam)e).objectCenterYVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetUltrasonicObjectType(object e)
		{
			return ((UltrasonicMParam)e).ultrasonicObjectType;
		}

		/// <summary>
		/// The divide-point X and Y members are returned as object, so a caller that pairs them has
		/// to cast both back to their declared types itself.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetUltrasonicDividePointsX(object e)
		{
			return ((UltrasonicMParam)e).objectDividePointXVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetUltrasonicDividePointsY(object e)
		{
			return ((UltrasonicMParam)e).objectDividePointYVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetUltrasonicLatticeName(object e)
		{
			return ((UltrasonicMParam)e).latticeName;
		}

		/// <summary>
		/// Task.Start queues the task on the current TaskScheduler. It throws
		/// InvalidOperationException if the task has already been started or has completed, or if
		/// it was created already running, for example by Task.Run, so each Task object can be
		/// passed here only once.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void StartTask(object e)
		{
			((Task)e).Start();
		}

		/// <summary>
		/// The distance-measure getters cast their argument to HXDistaneMeasure. This one returns
		/// the int delay setting as stored.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetMeasureDelayAfterMove(object e)
		{
			return ((HXDistaneMeasure)e).DelayTimeToMeasureAfterMove;
		}


		/// <summary>
		/// Returns MaxDistanceInVision as a float. It is a separate setting from
		/// MaxDistanceInPlate, which GetMaxDistanceInPlate reads.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMaxDistanceInVision(object e)
		{
			return ((HXDistaneMeasure)e).MaxDistanceInVision;
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetHeightTolerance(object e)
		{
			return ((HXDistaneMeasure)e).HeightTolerance;
		}


		/// <summary>
		/// The count is always returned as float whatever its stored type, so a caller using it as
		/// a loop bound or an index must convert it back, for example a stored 8 comes back as 8f.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetUltrasonicDivideRowCount(object e)
		{
			return ((UltrasonicMParam)e).objectDivideRowCount;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetUltrasonicDivideColumnCount(object e)
		{
			return ((UltrasonicMParam)e).objectDivideColumnCount;
		}

		/// <summary>
		/// The A1 distance getters each read one UltrasonicMParam member and return it as float
		/// without any change.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetUltrasonicA1ToWide(object e)
		{
			return ((UltrasonicMParam)e).objectDividePointA1ToWideVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetUltrasonicA1ToLong(object e)
		{
			return ((UltrasonicMParam)e).objectDividePointA1ToLongVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetUltrasonicA1ToA2(object e)
		{
			return ((UltrasonicMParam)e).objectDividePointA1ToA2Val;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetUltrasonicA1ToB1(object e)
		{
			return ((UltrasonicMParam)e).objectDividePointA1ToB1Val;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMaxDistanceInPlate(object e)
		{
			return ((HXDistaneMeasure)e).MaxDistanceInPlate;
		}


		/// <summary>
		/// Reads Connected once, at the moment of the call, with no waiting or retry, so the result
		/// can already be out of date when the caller acts on it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsComponentConnected(object e)
		{
			return ((ComponentBase)e).Connected;
		}


		/// <summary>
		/// Returns Name typed as object, and Concat3, Concat4 and JoinStrings cast it back to
		/// string.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetComponentName(object e)
		{
			return ((ComponentBase)e).Name;
		}

		/// <summary>
		/// Casts each argument to string and joins the three. A null piece counts as empty, so
		/// "Axis", null, " failed" gives "Axis failed". An argument that is not a string throws
		/// InvalidCastException, even though it has a ToString method.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object Concat3(object e, object o, object t)
		{
			return (string)e + (string)o + (string)t;
		}

		/// <summary>
		/// Casts o to the output's string identifier and passes it with the level t to
		/// AxesComp.SetDO, returning that call's boolean.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool SetAxesDigitalOutput(object e, object o, bool t)
		{
			return ((AxesComp)e).SetDO((string)o, t);
		}



		/// <summary>
		/// Works like Concat3 with four pieces, so null pieces again count as empty strings.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object Concat4(object e, object o, object t, object u)
		{
			return (string)e + (string)o + (string)t + (string)u;
		}


		/// <summary>
		/// The reset and stop helpers below each make one component call and return its boolean.
		/// Any order between resetting alarms and stopping motion is left to the caller.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool ResetAxesAlarm(object e)
		{
			return ((AxesComp)e).ResetAxisAlarm();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool StopAllAxes(object e)
		{
			return ((AxesComp)e).StopMoveAll();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool StopAllGrippers(object e)
		{
			return ((GrippersComp)e).StopMoveAll();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool StopTips(object e)
		{
			return ((TipsComp)e).Stop();
		}


		/// <summary>
		/// Treats e as the separator and o as the array of parts. For example ", " with {"X","Y"}
		/// gives "X, Y", an empty array gives "", a null separator counts as empty, and a null
		/// array throws ArgumentNullException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object JoinStrings(object e, object o)
		{
			return string.Join((string)e, (string[])o);
		}

		/// <summary>
		/// Returns the Gripper member of the DriverLibrary AxisSet, typed as object.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetGripperAxis(object e)
		{
			return ((AxisSet)e).Gripper;
		}

		/// <summary>
		/// Casts o to the type key string and returns the result of GrippersComp.GetGripperByType
		/// as object, with no check for a missing entry.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetGripperByType(object e, object o)
		{
			return ((GrippersComp)e).GetGripperByType((string)o);
		}

		/// <summary>
		/// Passes the gripper name and the int argument on to GrippersComp.HomeMove in the order
		/// received.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool HomeGripper(object e, object o, int t)
		{
			return ((GrippersComp)e).HomeMove((string)o, t);
		}

		/// <summary>
		/// Returns the axis's forward soft limit, FsLimit, which callers can compare against a
		/// target before they call a move helper.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetAxisForwardSoftLimit(object e)
		{
			return ((HXAxis)e).FsLimit;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetGrabAxis(object e)
		{
			return ((AxisSet)e).AxisGrab;
		}

		/// <summary>
		/// Passes the name, two float values and two int values to GrippersComp.Grip in exactly the
		/// order received, so a caller has to keep that order to match Grip's parameter list.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool GripWithGripper(object e, object o, float t, int u, float v, int w)
		{
			return ((GrippersComp)e).Grip((string)o, t, u, v, w);
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool HomeTip(object e, object o)
		{
			return ((TipsComp)e).HomeMove((string)o);
		}



		/// <summary>
		/// The load-tips getters cast their argument to LoadTipsMParam, and each one returns a
		/// single member exactly as it is stored.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetLoadTipsArmId(object e)
		{
			return ((LoadTipsMParam)e).armId;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetLoadTipsBaseZ(object e)
		{
			return ((LoadTipsMParam)e).basezAxisVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetLoadTipsZ(object e)
		{
			return ((LoadTipsMParam)e).zAxisVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetLoadTipsX(object e)
		{
			return ((LoadTipsMParam)e).xAxisVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetLoadTipsY(object e)
		{
			return ((LoadTipsMParam)e).yAxisVal;
		}

		/// <summary>
		/// The move happens only on Z. An XY move is a separate call through MoveTipAbsXY, so the
		/// caller decides whether Z or XY moves first.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool MoveTipAbsZ(object e, object o, float t, int u)
		{
			return ((TipsComp)e).MoveAbsZ((string)o, t, u);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool MoveTipAbsXY(object e, object o, float t, float u, int v)
		{
			return ((TipsComp)e).MoveAbsXY((string)o, t, u, v);
		}



		/// <summary>
		/// The mix getters cast their argument to MixMParam and read members that mostly share
		/// names with DispenseMParam's.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetMixArmId(object e)
		{
			return ((MixMParam)e).armId;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMixBaseZ(object e)
		{
			return ((MixMParam)e).basezAxisVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMixZ(object e)
		{
			return ((MixMParam)e).zAxisVal;
		}



		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMixTipVolume(object e)
		{
			return ((MixMParam)e).tipVolume;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMixX(object e)
		{
			return ((MixMParam)e).xAxisVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMixY(object e)
		{
			return ((MixMParam)e).yAxisVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMixBeforeAirAxisVal(object e)
		{
			return ((MixMParam)e).beforeAirpAxisVal;
		}

		/// <summary>
		/// The aspirate and dispense positions are returned as int here, while the multi-point
		/// position getters return their values as object.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetMixAspiratePosition(object e)
		{
			return ((MixMParam)e).mixAspiratePositionValue;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMixWellZ(object e)
		{
			return ((MixMParam)e).wellzAxisVal;
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetMixDispensePosition(object e)
		{
			return ((MixMParam)e).mixDispensePositionValue;
		}



		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool GetMixIsSurvey(object e)
		{
			return ((MixMParam)e).isSurvey;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool GetMixIsMultiPointMix(object e)
		{
			return ((MixMParam)e).isMultiPointMix;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMixWellDiameter(object e)
		{
			return ((MixMParam)e).wellDiameter;
		}

		/// <summary>
		/// The mix multi-point getters return their fields as object, in the same way as the
		/// dispense versions above.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetMixMultiPointAspirateXOffsets(object e)
		{
			return ((MixMParam)e).multiPointMixAspirateXAxisOffsetVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetMixMultiPointAspirateYOffsets(object e)
		{
			return ((MixMParam)e).multiPointMixAspirateYAxisOffsetVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetMixMultiPointAspiratePositions(object e)
		{
			return ((MixMParam)e).multiPointMixAspiratePositionValue;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetMixMultiPointDispensePositions(object e)
		{
			return ((MixMParam)e).multiPointMixDispensePositionValue;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetMixMultiPointAspirateDistances(object e)
		{
			return ((MixMParam)e).multiPointMixAspirateDistance;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetMixMultiPointDispenseDistances(object e)
		{
			return ((MixMParam)e).multiPointMixDispenseDistance;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetMixMultiPointAspirateSpeeds(object e)
		{
			return ((MixMParam)e).multiPointMixAspirateSpeed;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetMixMultiPointDispenseXOffsets(object e)
		{
			return ((MixMParam)e).multiPointMixDispenseXAxisOffsetVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetMixMultiPointDispenseYOffsets(object e)
		{
			return ((MixMParam)e).multiPointMixDispenseYAxisOffsetVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetMixMultiPointDispenseSpeeds(object e)
		{
			return ((MixMParam)e).multiPointMixDispenseSpeed;
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetMixMultiPointMixCount(object e)
		{
			return ((MixMParam)e).multiPointMixCount;
		}


		/// <summary>
		/// The unload-tips getters cast their argument to UnloadTipsMParam and return each member
		/// exactly as stored.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetUnloadTipsArmId(object e)
		{
			return ((UnloadTipsMParam)e).armId;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetUnloadTipsBaseZ(object e)
		{
			return ((UnloadTipsMParam)e).basezAxisVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetUnloadTipsZ(object e)
		{
			return ((UnloadTipsMParam)e).zAxisVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetUnloadTipsX(object e)
		{
			return ((UnloadTipsMParam)e).xAxisVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetUnloadTipsY(object e)
		{
			return ((UnloadTipsMParam)e).yAxisVal;
		}


		/// <summary>
		/// Casts o to the tip's string identifier, returns TipsComp.DropTip's boolean, and does not
		/// retry.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool DropTip(object e, object o)
		{
			return ((TipsComp)e).DropTip((string)o);
		}


		/// <summary>
		/// The pull flag and the two pull offsets come from the same UnloadTipsMParam object.
		/// Nothing here links the offsets to the flag, so they are returned even when isPullTip is
		/// false.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool GetUnloadTipsIsPullTip(object e)
		{
			return ((UnloadTipsMParam)e).isPullTip;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetUnloadTipsPullOffsetX(object e)
		{
			return ((UnloadTipsMParam)e).pull_offset_x;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetUnloadTipsPullOffsetY(object e)
		{
			return ((UnloadTipsMParam)e).pull_offset_y;
		}


	}
}
