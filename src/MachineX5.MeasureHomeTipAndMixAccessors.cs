/*
 * Gives the rest of MachineX5 a flat set of static one-line helpers. They read or write fields of
 * the UltrasonicMParam, HXDistaneMeasure, LoadTipsMParamSH, MixMParamSH and ChoiceByArrayMParamSH
 * parameter types, call AxesComp, GrippersComp, TipsComp and SupportsComp, fetch values from
 * Resources, and wrap a few framework calls. Each helper only forwards to the member it wraps,
 * with no checks, caching or state of its own, so any failure comes from the wrapped member. Many
 * getters return object rather than the field's own type, so callers must cast the result back
 * before use.
 */
using DataRWDalDrive;
using DriverLib;
using DriverLib.Engine.Properties;
using DriverLibrary;
using DriverManager;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
	public partial class MachineX5 : MachineBase
	{
		internal static float GetObjectCenterXVal(UltrasonicMParam param) => param.objectCenterXVal;

		internal static float GetObjectCenterYVal(UltrasonicMParam param) => param.objectCenterYVal;

		internal static int GetUltrasonicObjectType(UltrasonicMParam param) => param.ultrasonicObjectType;

		/// <summary>
		/// Returned as object, so a value-typed field is boxed on each call; callers must cast or
		/// unbox it to the field's real type and compare by value, not by reference.
		/// </summary>
		internal static object GetObjectDividePointXVal(UltrasonicMParam param) => param.objectDividePointXVal;

		internal static object GetObjectDividePointYVal(UltrasonicMParam param) => param.objectDividePointYVal;

		internal static object GetUltrasonicLatticeName(UltrasonicMParam param) => param.latticeName;

		/// <summary>
		/// Task.Start queues a task built with the Task constructor; it throws
		/// InvalidOperationException if the task was already started or has finished, so call it
		/// once per task.
		/// </summary>
		internal static void StartTask(Task task) => task.Start();

		/// <summary>
		/// The delay is returned as stored; its unit is whatever HXDistaneMeasure uses.
		/// </summary>
		internal static int GetDelayTimeToMeasureAfterMove(HXDistaneMeasure measure) => measure.DelayTimeToMeasureAfterMove;

		/// <summary>
		/// Returns one Resources value as object. GetResourceText1 through GetResourceText14 follow
		/// this same pattern, each bound to a different Resources member.
		/// </summary>
		internal static object GetResourceText1()
		{
			return Resources.Q6DC1NnXi3();
		}

		internal static float GetMaxDistanceInVision(HXDistaneMeasure measure) => measure.MaxDistanceInVision;

		internal static object GetResourceText2()
		{
			return Resources.r8ICxjhk0k();
		}

		/// <summary>
		/// Blocks the calling thread until the task ends, and a faulted task rethrows wrapped in
		/// AggregateException. A task never passed to StartTask or otherwise started is not run by
		/// Wait, so the call keeps blocking; start the task before waiting on it.
		/// </summary>
		internal static void WaitTask(Task task) => task.Wait();

		internal static float GetHeightTolerance(HXDistaneMeasure measure) => measure.HeightTolerance;

		internal static object GetResourceText3()
		{
			return Resources.nFmCqU37OC();
		}

		/// <summary>
		/// Row and column counts come back as float, as the helpers declare, so integer use needs
		/// an explicit conversion.
		/// </summary>
		internal static float GetObjectDivideRowCount(UltrasonicMParam param) => param.objectDivideRowCount;

		internal static float GetObjectDivideColumnCount(UltrasonicMParam param) => param.objectDivideColumnCount;

		internal static float GetObjectDividePointA1ToWideVal(UltrasonicMParam param) => param.objectDividePointA1ToWideVal;

		internal static float GetObjectDividePointA1ToLongVal(UltrasonicMParam param) => param.objectDividePointA1ToLongVal;

		internal static float GetObjectDividePointA1ToA2Val(UltrasonicMParam param) => param.objectDividePointA1ToA2Val;

		internal static float GetObjectDividePointA1ToB1Val(UltrasonicMParam param) => param.objectDividePointA1ToB1Val;

		internal static float GetMaxDistanceInPlate(HXDistaneMeasure measure) => measure.MaxDistanceInPlate;

		internal static object GetResourceText4()
		{
			return Resources.ufPC87KkdA();
		}

		/// <summary>
		/// Reports the component's Connected value at the moment of the call; nothing here caches
		/// or refreshes it.
		/// </summary>
		internal static bool IsComponentConnected(ComponentBase component) => component.Connected;

		internal static object GetResourceText5()
		{
			return Resources.rcqC7ckm9t();
		}

		internal static object GetComponentName(ComponentBase component) => component.Name;

		/// <summary>
		/// Passes name and value straight to AxesComp.SetDO and returns its bool unchanged; what a
		/// false result means is decided by the component.
		/// </summary>
		internal static bool SetAxesDigitalOutput(AxesComp axes, string name, bool value) => axes.SetDO(name, value);

		internal static object GetResourceText6()
		{
			return Resources.bn9C3PvuAM();
		}

		/// <summary>
		/// The FFU index and speed are forwarded unchanged, with no range check here.
		/// </summary>
		internal static bool SetFFUSpeed(SupportsComp supports, int index, int speed) => supports.SetFFUSpeed(index, speed);

		internal static object GetResourceText7()
		{
			return Resources.zZSTFxuK8Q();
		}

		internal static object GetResourceText8()
		{
			return Resources.LpAC44hDM4();
		}

		/// <summary>
		/// ResetAxisAlarm, StopAllAxes, StopAllGrippers and StopTips each act on one component
		/// group only. A full stop therefore needs a separate call for each group, checking each
		/// bool result.
		/// </summary>
		internal static bool ResetAxisAlarm(AxesComp axes) => axes.ResetAxisAlarm();

		internal static bool StopAllAxes(AxesComp axes) => axes.StopMoveAll();

		internal static bool StopAllGrippers(GrippersComp grippers) => grippers.StopMoveAll();

		internal static bool StopTips(TipsComp tips) => tips.Stop();

		internal static object GetResourceText9()
		{
			return Resources.QDYT3LpnaR();
		}

		/// <summary>
		/// Uses string.Join, where a null separator acts as empty and null entries in values become
		/// empty text. Example: separator "," with values {"a", null, "b"} gives "a,,b". The result
		/// is typed object.
		/// </summary>
		internal static object JoinStrings(string separator, string[] values)
		{
			return string.Join(separator, values);
		}

		/// <summary>
		/// Returns TipsComp.HomeAll's result as is; the order in which tips are homed is set by
		/// that component.
		/// </summary>
		internal static bool HomeAllTips(TipsComp tips) => tips.HomeAll();

		internal static float GetAxisSafePos(HXAxis axis) => axis.SafePos;

		internal static bool IsGripperRotateInHoming(HXGripper gripper) => gripper.IsRotateInHoming;

		/// <summary>
		/// HomeGripper forwards to HomeMove and HomeGripperSingleAxis to HomeMoveSingleAxis, both
		/// with the same name and timeout passed through untouched.
		/// </summary>
		internal static bool HomeGripper(GrippersComp grippers, string name, int timeout) => grippers.HomeMove(name, timeout);

		internal static bool HomeGripperSingleAxis(GrippersComp grippers, string name, int timeout) => grippers.HomeMoveSingleAxis(name, timeout);

		internal static object GetResourceText10()
		{
			return Resources.EQud2mfB2l();
		}

		internal static object GetResourceText11()
		{
			return Resources.ClLT1wQUPw();
		}

		/// <summary>
		/// The tip-loading accessors start here. Array fields such as channelId,
		/// yChannelUnequalGapVal and zAxisVal are read as object but written with typed arrays. A
		/// read-modify-write must therefore cast the result to the array type the matching setter
		/// takes.
		/// </summary>
		internal static int GetLoadTipsArmId(LoadTipsMParamSH param) => param.armId;

		internal static object GetLoadTipsChannelId(LoadTipsMParamSH param) => param.channelId;

		/// <summary>
		/// Replaces the whole channel array in one assignment; nothing here checks its length
		/// against the other per-channel arrays.
		/// </summary>
		internal static void SetLoadTipsChannelId(LoadTipsMParamSH param, int[] value) => param.channelId = value;

		internal static object GetLoadTipsYChannelUnequalGapVal(LoadTipsMParamSH param) => param.yChannelUnequalGapVal;

		internal static void SetLoadTipsYChannelUnequalGapVal(LoadTipsMParamSH param, float[] value) => param.yChannelUnequalGapVal = value;

		internal static object GetLoadTipsZAxisVal(LoadTipsMParamSH param) => param.zAxisVal;

		internal static float GetLoadTipsBaseZAxisVal(LoadTipsMParamSH param) => param.basezAxisVal;

		internal static int GetLoadTipsLoadModel(LoadTipsMParamSH param) => param.loadModel;

		internal static float GetLoadTipsPressTipPower(LoadTipsMParamSH param) => param.presstippower;

		internal static float GetLoadTipsYAxisVal(LoadTipsMParamSH param) => param.yAxisVal;

		internal static void SetLoadTipsYAxisVal(LoadTipsMParamSH param, float value) => param.yAxisVal = value;

		internal static float GetLoadTipsXAxisVal(LoadTipsMParamSH param) => param.xAxisVal;

		internal static void SetLoadTipsXAxisVal(LoadTipsMParamSH param, float value) => param.xAxisVal = value;

		/// <summary>
		/// The zAxisVal setter takes a float[] while GetLoadTipsZAxisVal returns object, so
		/// per-channel heights are handled as an array on both sides.
		/// </summary>
		internal static void SetLoadTipsZAxisVal(LoadTipsMParamSH param, float[] value) => param.zAxisVal = value;

		internal static object GetResourceText12()
		{
			return Resources.DC198KJ6gg();
		}

		internal static object GetResourceText13()
		{
			return Resources.m2YTq1npry();
		}

		/// <summary>
		/// The mix accessors follow the same pattern as the tip-loading ones: scalar fields keep
		/// their own types, while channel, per-channel Z and multi-point fields are read as object.
		/// </summary>
		internal static int GetMixArmId(MixMParamSH param) => param.armId;

		internal static object GetMixChannelId(MixMParamSH param) => param.channelId;

		internal static void SetMixChannelId(MixMParamSH param, int[] value) => param.channelId = value;

		internal static object GetMixYChannelUnequalGapVal(MixMParamSH param) => param.yChannelUnequalGapVal;

		internal static void SetMixYChannelUnequalGapVal(MixMParamSH param, float[] value) => param.yChannelUnequalGapVal = value;

		internal static object GetMixZAxisVal(MixMParamSH param) => param.zAxisVal;

		/// <summary>
		/// followupType is written as a raw int; the meaning of each value is defined by code that
		/// reads MixMParamSH.
		/// </summary>
		internal static void SetMixFollowupType(MixMParamSH param, int value) => param.followupType = value;

		internal static float GetMixBaseZAxisVal(MixMParamSH param) => param.basezAxisVal;

		internal static float GetMixBeforeAirAxisVal(MixMParamSH param) => param.beforeAirpAxisVal;

		internal static float GetMixVolume(MixMParamSH param) => param.mixvolume;

		/// <summary>
		/// channelCount is written separately from channelId, and nothing here keeps the two in
		/// step, so callers that change one must set the other to match.
		/// </summary>
		internal static void SetMixChannelCount(MixMParamSH param, int value) => param.channelCount = value;

		internal static bool GetMixIsSurvey(MixMParamSH param) => param.isSurvey;

		internal static float GetMixSurveyInitZVal(MixMParamSH param) => param.surveyInitzVal;

		internal static float GetMixSurveyMaxZVal(MixMParamSH param) => param.surveyMaxzVal;

		internal static bool GetMixIsMixFollowup(MixMParamSH param) => param.isMixFollowup;

		/// <summary>
		/// The multi-point dispense position and the other multi-point values are returned as
		/// object and must be cast before indexing. Their counts are not checked against
		/// GetMultiPointMixCount here.
		/// </summary>
		internal static object GetMultiPointMixDispensePositionValue(MixMParamSH param) => param.multiPointMixDispensePositionValue;

		internal static int GetMultiPointMixCount(MixMParamSH param) => param.multiPointMixCount;

		internal static float GetMixYAxisVal(MixMParamSH param) => param.yAxisVal;

		internal static void SetMixYAxisVal(MixMParamSH param, float value) => param.yAxisVal = value;

		internal static float GetMixXAxisVal(MixMParamSH param) => param.xAxisVal;

		internal static void SetMixXAxisVal(MixMParamSH param, float value) => param.xAxisVal = value;

		/// <summary>
		/// Like the other array setters, the caller's array is assigned directly to zAxisVal.
		/// </summary>
		internal static void SetMixZAxisVal(MixMParamSH param, float[] value) => param.zAxisVal = value;

		internal static float GetMixWellZAxisVal(MixMParamSH param) => param.wellzAxisVal;

		internal static float GetMixWellBottomZAxisVal(MixMParamSH param) => param.wellBottomzAxisVal;

		internal static int GetMixCount(MixMParamSH param) => param.mixCount;

		internal static object GetMultiPointMixAspiratePositionValue(MixMParamSH param) => param.multiPointMixAspiratePositionValue;

		internal static object GetMultiPointMixAspirateDistance(MixMParamSH param) => param.multiPointMixAspirateDistance;

		internal static object GetMultiPointMixDispenseDistance(MixMParamSH param) => param.multiPointMixDispenseDistance;

		/// <summary>
		/// Speeds, survey settings and geometry values are returned as stored, with no unit
		/// conversion or range check.
		/// </summary>
		internal static float GetMixAspirateSpeed(MixMParamSH param) => param.mixAspirateSpeed;

		internal static float GetMixSurveySpeed(MixMParamSH param) => param.surveySpeed;

		internal static float GetMixTipVolume(MixMParamSH param) => param.tipVolume;

		internal static int GetMixSurveyCoefficient(MixMParamSH param) => param.surveyCoefficient;

		internal static int GetMixSurveyRetryCount(MixMParamSH param) => param.surveyRetryCount;

		internal static bool GetMixIsEmptyVolumeAfterSurvey(MixMParamSH param) => param.isEmptyVolumeAfterSurvey;

		internal static float GetMixSectionalArea(MixMParamSH param) => param.sectionalArea;

		/// <summary>
		/// surveyFailHandleType is an int code whose values are interpreted elsewhere.
		/// </summary>
		internal static int GetMixSurveyFailHandleType(MixMParamSH param) => param.surveyFailHandleType;

		internal static object GetMultiPointMixAspirateXAxisOffsetVal(MixMParamSH param) => param.multiPointMixAspirateXAxisOffsetVal;

		internal static object GetMultiPointMixDispenseXAxisOffsetVal(MixMParamSH param) => param.multiPointMixDispenseXAxisOffsetVal;

		internal static float GetMixWellDiameter(MixMParamSH param) => param.wellDiameter;

		internal static object GetMultiPointMixAspirateYAxisOffsetVal(MixMParamSH param) => param.multiPointMixAspirateYAxisOffsetVal;

		internal static object GetMultiPointMixDispenseYAxisOffsetVal(MixMParamSH param) => param.multiPointMixDispenseYAxisOffsetVal;

		internal static object GetMultiPointMixAspirateSpeed(MixMParamSH param) => param.multiPointMixAspirateSpeed;

		internal static object GetMultiPointMixDispenseSpeed(MixMParamSH param) => param.multiPointMixDispenseSpeed;

		internal static float GetMixFollowupSpeed(MixMParamSH param) => param.followupSpeed;

		internal static float GetMixFollowupDistance(MixMParamSH param) => param.followupDistance;

		internal static object GetResourceText14()
		{
			return Resources.HJhTKg0Ouj();
		}

		/// <summary>
		/// The choice-by-array accessors start here. The X, Y and Z values, channelId, the lattice
		/// name and the centre point are returned as object, while the scalar values keep their
		/// types.
		/// </summary>
		internal static int GetChoiceArmId(ChoiceByArrayMParamSH param) => param.armId;

		internal static float GetChoiceCurrentLengthOfTip(ChoiceByArrayMParamSH param) => param.currentLengthOfTip;

		internal static object GetChoiceXAxisVal(ChoiceByArrayMParamSH param) => param.xAxisVal;

		internal static object GetChoiceYAxisVal(ChoiceByArrayMParamSH param) => param.yAxisVal;

		internal static object GetChoiceZAxisVal(ChoiceByArrayMParamSH param) => param.zAxisVal;

		internal static object GetChoiceChannelId(ChoiceByArrayMParamSH param) => param.channelId;

		/// <summary>
		/// channelCount can be set here independently of channelId, so the two must be kept
		/// consistent by the caller.
		/// </summary>
		internal static void SetChoiceChannelCount(ChoiceByArrayMParamSH param, int value) => param.channelCount = value;

		internal static object GetChoiceYChannelUnequalGapVal(ChoiceByArrayMParamSH param) => param.yChannelUnequalGapVal;

		internal static int GetChoiceChannelCount(ChoiceByArrayMParamSH param) => param.channelCount;

		/// <summary>
		/// Copies every element of source into target starting at target position index. The target
		/// must have room for source.Length elements from that point, or Array.CopyTo throws.
		/// Example: a 4-element source copied into an 8-element target at index 2 fills positions 2
		/// through 5.
		/// </summary>
		internal static void CopyArray(Array source, Array target, int index) => source.CopyTo(target, index);

		internal static float GetChoiceBaseZAxisVal(ChoiceByArrayMParamSH param) => param.basezAxisVal;

		internal static bool GetChoiceEnableSupersonic(ChoiceByArrayMParamSH param) => param.enableSupersonic;

		internal static object GetChoiceLatticeName(ChoiceByArrayMParamSH param) => param.latticeName;

		internal static object GetChoiceCenterPointVal(ChoiceByArrayMParamSH param) => param.centerPointVal;

		/// <summary>
		/// The Y channel gap is returned as a float here, while GetChoiceYChannelUnequalGapVal
		/// returns object.
		/// </summary>
		internal static float GetChoiceYChannelGapVal(ChoiceByArrayMParamSH param) => param.yChannelGapVal;
	}
}
