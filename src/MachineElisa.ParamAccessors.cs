/*
 * Static helpers on MachineElisa that take a target typed as object, cast it to a concrete type,
 * and then read one member, write one member or make one call on it. The targets are
 * LoadTipsMParamSH, MixMParamSH, UnloadTipsMParamSH, GripTransportMParam, HXGripper, HXAxis,
 * TipsComp, GrippersComp or Task. The helpers keep no state of their own, so all state lives in
 * the passed object: a setter such as SetMixXAxisVal changes what a later MixXAxisVal call on that
 * same object returns. Every method carries MethodImplOptions.NoInlining, so the JIT keeps each
 * one as a real call instead of folding its body into the caller. The GetResourceText methods and
 * the two Initialize methods take no argument and only forward to the static members named in
 * their bodies.
 */
using System;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using DriverLib.Engine.Properties;
using DriverLibrary;
using DriverManager;
namespace DriverLib.Engine
{
	public partial class MachineElisa : MachineBase
	{
		/// <summary>
		/// Casts e to TipsComp and returns the bool from HomeSeparationDistance unchanged. A null e
		/// throws NullReferenceException at the call, and an e of any other type throws
		/// InvalidCastException, so callers must pass the component itself.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool TipsHomeSeparationDistance(object e)
		{
			return ((TipsComp)e).HomeSeparationDistance();
		}

		/// <summary>
		/// Reads IsRotateInHoming from an HXGripper at the moment of the call; nothing is cached
		/// here, so callers that need a fresh value call again.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool GripperIsRotateInHoming(object e)
		{
			return ((HXGripper)e).IsRotateInHoming;
		}

		/// <summary>
		/// Forwards o, cast to String, and t to GrippersComp.HomeMove and returns its bool. A null
		/// o passes the cast as null, so null handling is up to HomeMove. A non-string o throws
		/// InvalidCastException before HomeMove runs.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool GrippersHomeMove(object e, object o, int t)
		{
			return ((GrippersComp)e).HomeMove((String)o, t);
		}

		/// <summary>
		/// Uses the same casts and argument shape as GrippersHomeMove but calls HomeMoveSingleAxis
		/// instead. A caller can switch between the two without changing how o and t are built.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool GrippersHomeMoveSingleAxis(object e, object o, int t)
		{
			return ((GrippersComp)e).HomeMoveSingleAxis((String)o, t);
		}

		/// <summary>
		/// Returns the result of Resources.EQud2mfB2l typed as object, so callers cast it back
		/// before using it. Like every GetResourceText method here, it adds no caching, so each
		/// call reaches the Resources member again.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText01()
		{
			return Resources.EQud2mfB2l();
		}

		/// <summary>
		/// Forwards to Resources.ClLT1wQUPw and hands its result back as object.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText02()
		{
			return Resources.ClLT1wQUPw();
		}

		/// <summary>
		/// Reads armId from a LoadTipsMParamSH. The Mix and UnloadTips groups below have getters of
		/// the same shape for their own armId, so the caller must pick the one matching the type e
		/// holds; a mismatch throws InvalidCastException.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static int LoadTipsArmId(object e)
		{
			return ((LoadTipsMParamSH)e).armId;
		}

		/// <summary>
		/// Returns channelId typed as object without checking or converting it, so the caller casts
		/// it to the member's real type.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static object LoadTipsChannelId(object e)
		{
			return ((LoadTipsMParamSH)e).channelId;
		}

		/// <summary>
		/// Forwards to Resources.utRTtTE6rd.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText03()
		{
			return Resources.utRTtTE6rd();
		}

		/// <summary>
		/// Reads basezAxisVal; this getter and LoadTipsZAxisVal return two separate members, a
		/// single float and an object, and are not derived from each other here.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float LoadTipsBaseZAxisVal(object e)
		{
			return ((LoadTipsMParamSH)e).basezAxisVal;
		}

		/// <summary>
		/// Returns zAxisVal as object. SetLoadTipsZAxisVal stores a float[], so casting the result
		/// to float[] matches what that setter writes.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static object LoadTipsZAxisVal(object e)
		{
			return ((LoadTipsMParamSH)e).zAxisVal;
		}

		/// <summary>
		/// Reads yChannelGapVal as a float straight from the parameter object; no scaling or unit
		/// conversion is applied here.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float LoadTipsYChannelGapVal(object e)
		{
			return ((LoadTipsMParamSH)e).yChannelGapVal;
		}

		/// <summary>
		/// Reads loadModel as an int; its values are not checked or mapped in this method.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static int LoadTipsLoadModel(object e)
		{
			return ((LoadTipsMParamSH)e).loadModel;
		}

		/// <summary>
		/// Reads presstippower exactly as stored.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float LoadTipsPressTipPower(object e)
		{
			return ((LoadTipsMParamSH)e).presstippower;
		}

		/// <summary>
		/// Reads xAxisVal. SetLoadTipsXAxisVal writes the same member, so a value set there is what
		/// this returns afterwards on the same object.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float LoadTipsXAxisVal(object e)
		{
			return ((LoadTipsMParamSH)e).xAxisVal;
		}

		/// <summary>
		/// Reads yAxisVal, the member that SetLoadTipsYAxisVal writes.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float LoadTipsYAxisVal(object e)
		{
			return ((LoadTipsMParamSH)e).yAxisVal;
		}

		/// <summary>
		/// Writes xAxisVal on the passed object. Assigning a member through the cast result only
		/// compiles when LoadTipsMParamSH is a class, so the change lands on the caller's own
		/// object rather than on an unboxed copy.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetLoadTipsXAxisVal(object e, float value)
		{
			((LoadTipsMParamSH)e).xAxisVal = value;
		}

		/// <summary>
		/// Writes yAxisVal on the caller's LoadTipsMParamSH, by the same class reasoning as
		/// SetLoadTipsXAxisVal.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetLoadTipsYAxisVal(object e, float value)
		{
			((LoadTipsMParamSH)e).yAxisVal = value;
		}

		/// <summary>
		/// Casts o to float[] before storing it, so a wrongly typed o fails here with
		/// InvalidCastException and zAxisVal is left unchanged. A null o passes the cast and is
		/// assigned as null.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetLoadTipsZAxisVal(object e, object o)
		{
			((LoadTipsMParamSH)e).zAxisVal = (float[])o;
		}

		/// <summary>
		/// Calls Task.Start. That throws InvalidOperationException if the task has already started
		/// or was not created in the unstarted state, so this fits tasks built with the Task
		/// constructor. WaitTask on the same task comes afterwards.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static void StartTask(object e)
		{
			((Task)e).Start();
		}

		/// <summary>
		/// Forwards to Resources.OIv9PuhtxA.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText04()
		{
			return Resources.OIv9PuhtxA();
		}

		/// <summary>
		/// Blocks the calling thread until the Task completes. A faulted or cancelled task makes
		/// Wait throw an AggregateException. On a task that was never started, Wait keeps blocking,
		/// so StartTask has to run first.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static void WaitTask(object e)
		{
			((Task)e).Wait();
		}

		/// <summary>
		/// Forwards to Resources.DC198KJ6gg.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText05()
		{
			return Resources.DC198KJ6gg();
		}

		/// <summary>
		/// Forwards to Resources.m2YTq1npry.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText06()
		{
			return Resources.m2YTq1npry();
		}

		/// <summary>
		/// Reads armId from a MixMParamSH. This is a separate member from the LoadTips and
		/// UnloadTips armId, even though the getters look alike.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static int MixArmId(object e)
		{
			return ((MixMParamSH)e).armId;
		}

		/// <summary>
		/// Reads isMultiPointMix. Nothing in this file reads other members differently because of
		/// this flag.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool MixIsMultiPointMix(object e)
		{
			return ((MixMParamSH)e).isMultiPointMix;
		}

		/// <summary>
		/// Reads basezAxisVal of the mix parameters as a float.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float MixBaseZAxisVal(object e)
		{
			return ((MixMParamSH)e).basezAxisVal;
		}

		/// <summary>
		/// Returns zAxisVal as object. SetMixZAxisVal writes a float[], so callers cast the result
		/// to float[].
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static object MixZAxisVal(object e)
		{
			return ((MixMParamSH)e).zAxisVal;
		}

		/// <summary>
		/// Reads mixvolume as stored.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float MixVolume(object e)
		{
			return ((MixMParamSH)e).mixvolume;
		}

		/// <summary>
		/// Returns channelId typed as object for the caller to cast.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static object MixChannelId(object e)
		{
			return ((MixMParamSH)e).channelId;
		}

		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float MixYChannelGapVal(object e)
		{
			return ((MixMParamSH)e).yChannelGapVal;
		}

		/// <summary>
		/// Reads isSurvey. The survey getters below (initial and maximum Z, speed, coefficient,
		/// retry count, fail handling type) read their members regardless of this flag, so gating
		/// them on it is the caller's job.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool MixIsSurvey(object e)
		{
			return ((MixMParamSH)e).isSurvey;
		}

		/// <summary>
		/// Reads surveyInitzVal; this file does not check it against surveyMaxzVal.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float MixSurveyInitZVal(object e)
		{
			return ((MixMParamSH)e).surveyInitzVal;
		}

		/// <summary>
		/// Reads surveyMaxzVal as stored.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float MixSurveyMaxZVal(object e)
		{
			return ((MixMParamSH)e).surveyMaxzVal;
		}

		/// <summary>
		/// Reads isMixFollowup. MixFollowupSpeed and MixFollowupDistance read their values whether
		/// or not this flag is set.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool MixIsFollowup(object e)
		{
			return ((MixMParamSH)e).isMixFollowup;
		}

		/// <summary>
		/// Reads mixAspiratePositionValue as an int. The aspirate distance and speed values are
		/// floats held in separate members.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static int MixAspiratePositionValue(object e)
		{
			return ((MixMParamSH)e).mixAspiratePositionValue;
		}

		/// <summary>
		/// Reads mixDispensePositionValue as an int, the dispense counterpart of
		/// MixAspiratePositionValue.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static int MixDispensePositionValue(object e)
		{
			return ((MixMParamSH)e).mixDispensePositionValue;
		}

		/// <summary>
		/// Reads mixCount as an int. Zero or negative values pass through unchanged.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static int MixCount(object e)
		{
			return ((MixMParamSH)e).mixCount;
		}

		/// <summary>
		/// Reads tipVolume as stored.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float MixTipVolume(object e)
		{
			return ((MixMParamSH)e).tipVolume;
		}

		/// <summary>
		/// Reads xAxisVal, the member SetMixXAxisVal writes.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float MixXAxisVal(object e)
		{
			return ((MixMParamSH)e).xAxisVal;
		}

		/// <summary>
		/// Reads yAxisVal, the member SetMixYAxisVal writes.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float MixYAxisVal(object e)
		{
			return ((MixMParamSH)e).yAxisVal;
		}

		/// <summary>
		/// Writes xAxisVal on the caller's MixMParamSH. The assignment through the cast only
		/// compiles for a class, so the change is visible to later MixXAxisVal calls on that
		/// object.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetMixXAxisVal(object e, float value)
		{
			((MixMParamSH)e).xAxisVal = value;
		}

		/// <summary>
		/// Writes yAxisVal on the caller's MixMParamSH.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetMixYAxisVal(object e, float value)
		{
			((MixMParamSH)e).yAxisVal = value;
		}

		/// <summary>
		/// Casts o to float[] before assigning it to zAxisVal, so a wrong type fails here. A null o
		/// passes the cast and is assigned as null.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetMixZAxisVal(object e, object o)
		{
			((MixMParamSH)e).zAxisVal = (float[])o;
		}

		/// <summary>
		/// Reads wellzAxisVal; it and wellBottomzAxisVal are separate members with no relation
		/// enforced here.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float MixWellZAxisVal(object e)
		{
			return ((MixMParamSH)e).wellzAxisVal;
		}

		/// <summary>
		/// Reads wellBottomzAxisVal as stored.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float MixWellBottomZAxisVal(object e)
		{
			return ((MixMParamSH)e).wellBottomzAxisVal;
		}

		/// <summary>
		/// Reads beforeAirpAxisVal as stored.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float MixBeforeAirAxisVal(object e)
		{
			return ((MixMParamSH)e).beforeAirpAxisVal;
		}

		/// <summary>
		/// Reads mixAspirateDistance; it is paired with MixDispenseDistance, and neither is checked
		/// against the other here.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float MixAspirateDistance(object e)
		{
			return ((MixMParamSH)e).mixAspirateDistance;
		}

		/// <summary>
		/// Reads mixDispenseDistance as stored.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float MixDispenseDistance(object e)
		{
			return ((MixMParamSH)e).mixDispenseDistance;
		}

		/// <summary>
		/// Reads mixAspirateSpeed; MixDispenseSpeed reads the dispense counterpart.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float MixAspirateSpeed(object e)
		{
			return ((MixMParamSH)e).mixAspirateSpeed;
		}

		/// <summary>
		/// Forwards to Resources.BwodP5dp9T.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText07()
		{
			return Resources.BwodP5dp9T();
		}

		/// <summary>
		/// Reads surveySpeed as stored.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float MixSurveySpeed(object e)
		{
			return ((MixMParamSH)e).surveySpeed;
		}

		/// <summary>
		/// Reads surveyCoefficient as an int.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static int MixSurveyCoefficient(object e)
		{
			return ((MixMParamSH)e).surveyCoefficient;
		}

		/// <summary>
		/// Reads surveyRetryCount. No retry loop runs here; the count is only handed back.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static int MixSurveyRetryCount(object e)
		{
			return ((MixMParamSH)e).surveyRetryCount;
		}

		/// <summary>
		/// Reads sectionalArea with no check for zero, so any caller that divides by it must handle
		/// zero itself.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float MixSectionalArea(object e)
		{
			return ((MixMParamSH)e).sectionalArea;
		}

		/// <summary>
		/// Reads surveyFailHandleType as an int; its values are not mapped in this method.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static int MixSurveyFailHandleType(object e)
		{
			return ((MixMParamSH)e).surveyFailHandleType;
		}

		/// <summary>
		/// Reads followupSpeed as stored.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float MixFollowupSpeed(object e)
		{
			return ((MixMParamSH)e).followupSpeed;
		}

		/// <summary>
		/// Reads followupDistance as stored.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float MixFollowupDistance(object e)
		{
			return ((MixMParamSH)e).followupDistance;
		}

		/// <summary>
		/// Reads mixDispenseSpeed as stored.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float MixDispenseSpeed(object e)
		{
			return ((MixMParamSH)e).mixDispenseSpeed;
		}

		/// <summary>
		/// Forwards to Resources.IHPTTrhSLw.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText08()
		{
			return Resources.IHPTTrhSLw();
		}

		/// <summary>
		/// Reads basezAxisVal from a GripTransportMParam. This file has no setters for
		/// GripTransportMParam, so its values are only read from here.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GripBaseZAxisVal(object e)
		{
			return ((GripTransportMParam)e).basezAxisVal;
		}

		/// <summary>
		/// Reads zAxisVal of the grip parameters. Unlike the LoadTips, Mix and UnloadTips zAxisVal
		/// getters, this one returns a float rather than an object.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GripZAxisVal(object e)
		{
			return ((GripTransportMParam)e).zAxisVal;
		}

		/// <summary>
		/// Reads gripModel and returns it as a float.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GripModel(object e)
		{
			return ((GripTransportMParam)e).gripModel;
		}

		/// <summary>
		/// Reads ReferencePanelLength from an HXGripper. These HXGripper getters take the gripper
		/// object itself, not a GripTransportMParam, so passing the wrong one throws
		/// InvalidCastException.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GripperReferencePanelLength(object e)
		{
			return ((HXGripper)e).ReferencePanelLength;
		}

		/// <summary>
		/// Reads BaseWidth from the HXGripper.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GripperBaseWidth(object e)
		{
			return ((HXGripper)e).BaseWidth;
		}

		/// <summary>
		/// Reads squeezeVal; GripSpreadVal reads spreadVal from the same parameter object.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GripSqueezeVal(object e)
		{
			return ((GripTransportMParam)e).squeezeVal;
		}

		/// <summary>
		/// Reads ReferencePanelWidth from the HXGripper.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GripperReferencePanelWidth(object e)
		{
			return ((HXGripper)e).ReferencePanelWidth;
		}

		/// <summary>
		/// Reads RotateEnable from the HXGripper.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool GripperRotateEnable(object e)
		{
			return ((HXGripper)e).RotateEnable;
		}

		/// <summary>
		/// Reads angleVal from the grip parameters.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GripAngleVal(object e)
		{
			return ((GripTransportMParam)e).angleVal;
		}

		/// <summary>
		/// Reads xAxisVal from the grip parameters.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GripXAxisVal(object e)
		{
			return ((GripTransportMParam)e).xAxisVal;
		}

		/// <summary>
		/// Reads yAxisVal from the grip parameters.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GripYAxisVal(object e)
		{
			return ((GripTransportMParam)e).yAxisVal;
		}

		/// <summary>
		/// Reads gripperpowerVal as stored.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GripPowerVal(object e)
		{
			return ((GripTransportMParam)e).gripperpowerVal;
		}

		/// <summary>
		/// Forwards to Resources.XsM9tgh2Qv.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText09()
		{
			return Resources.XsM9tgh2Qv();
		}

		/// <summary>
		/// Reads YieldTipCenterGrabFBPos from the HXGripper.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GripperYieldTipCenterGrabFBPos(object e)
		{
			return ((HXGripper)e).YieldTipCenterGrabFBPos;
		}

		/// <summary>
		/// Reads FsLimit from an HXAxis. AxisCurForce reads CurForce from the same type, so passing
		/// one HXAxis to both gives the limit and the current force from a single object.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float AxisFsLimit(object e)
		{
			return ((HXAxis)e).FsLimit;
		}

		/// <summary>
		/// Reads spreadVal as stored.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GripSpreadVal(object e)
		{
			return ((GripTransportMParam)e).spreadVal;
		}

		/// <summary>
		/// Reads gripSpeed as stored.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GripSpeed(object e)
		{
			return ((GripTransportMParam)e).gripSpeed;
		}

		/// <summary>
		/// Forwards to Resources.EFZg4NJMcr.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText10()
		{
			return Resources.EFZg4NJMcr();
		}

		/// <summary>
		/// Reads isRotationFirst; this flag does not change how the other grip getters read their
		/// values.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool GripIsRotationFirst(object e)
		{
			return ((GripTransportMParam)e).isRotationFirst;
		}

		/// <summary>
		/// Reads aviod_offset_angle. The X, Y and Z offsets follow as separate getters on the same
		/// parameter object.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GripAvoidOffsetAngle(object e)
		{
			return ((GripTransportMParam)e).aviod_offset_angle;
		}

		/// <summary>
		/// Forwards to Resources.hIRgX7b69A.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText11()
		{
			return Resources.hIRgX7b69A();
		}

		/// <summary>
		/// Reads aviod_offset_x as stored.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GripAvoidOffsetX(object e)
		{
			return ((GripTransportMParam)e).aviod_offset_x;
		}

		/// <summary>
		/// Reads aviod_offset_y as stored.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GripAvoidOffsetY(object e)
		{
			return ((GripTransportMParam)e).aviod_offset_y;
		}

		/// <summary>
		/// Reads aviod_offset_z as stored.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GripAvoidOffsetZ(object e)
		{
			return ((GripTransportMParam)e).aviod_offset_z;
		}

		/// <summary>
		/// Reads CurForce from the HXAxis at the moment of the call; it is not cached or compared
		/// with FsLimit here.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float AxisCurForce(object e)
		{
			return ((HXAxis)e).CurForce;
		}

		/// <summary>
		/// Reads ReferenceTipOffsetY from the HXGripper.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GripperReferenceTipOffsetY(object e)
		{
			return ((HXGripper)e).ReferenceTipOffsetY;
		}

		/// <summary>
		/// Forwards to Resources.jkWg8xtiLk.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText12()
		{
			return Resources.jkWg8xtiLk();
		}

		/// <summary>
		/// Forwards to Resources.vwW976INvW.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText13()
		{
			return Resources.vwW976INvW();
		}

		/// <summary>
		/// Forwards to Resources.vmnTG5iB8B.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText14()
		{
			return Resources.vmnTG5iB8B();
		}

		/// <summary>
		/// Forwards to Resources.PWUTIO3lOh.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText15()
		{
			return Resources.PWUTIO3lOh();
		}

		/// <summary>
		/// Forwards to Resources.C9j9xVibE0.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText16()
		{
			return Resources.C9j9xVibE0();
		}

		/// <summary>
		/// Forwards to Resources.vmmgtecntK.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText17()
		{
			return Resources.vmmgtecntK();
		}

		/// <summary>
		/// Forwards to Resources.JTeTEQ2DuQ.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText18()
		{
			return Resources.JTeTEQ2DuQ();
		}

		/// <summary>
		/// Reads armId from an UnloadTipsMParamSH. Passing a LoadTipsMParamSH here throws
		/// InvalidCastException even though the member name is the same.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static int UnloadTipsArmId(object e)
		{
			return ((UnloadTipsMParamSH)e).armId;
		}

		/// <summary>
		/// Returns channelId typed as object for the caller to cast.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static object UnloadTipsChannelId(object e)
		{
			return ((UnloadTipsMParamSH)e).channelId;
		}

		/// <summary>
		/// Reads basezAxisVal of the unload parameters.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float UnloadTipsBaseZAxisVal(object e)
		{
			return ((UnloadTipsMParamSH)e).basezAxisVal;
		}

		/// <summary>
		/// Returns zAxisVal as object; SetUnloadTipsZAxisVal writes a float[] into it.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static object UnloadTipsZAxisVal(object e)
		{
			return ((UnloadTipsMParamSH)e).zAxisVal;
		}

		/// <summary>
		/// Reads yChannelGapVal as stored.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float UnloadTipsYChannelGapVal(object e)
		{
			return ((UnloadTipsMParamSH)e).yChannelGapVal;
		}

		/// <summary>
		/// Reads xAxisVal, the member SetUnloadTipsXAxisVal writes.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float UnloadTipsXAxisVal(object e)
		{
			return ((UnloadTipsMParamSH)e).xAxisVal;
		}

		/// <summary>
		/// Reads yAxisVal, the member SetUnloadTipsYAxisVal writes.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float UnloadTipsYAxisVal(object e)
		{
			return ((UnloadTipsMParamSH)e).yAxisVal;
		}

		/// <summary>
		/// Writes xAxisVal on the caller's UnloadTipsMParamSH. The assignment through the cast only
		/// compiles for a class, so the change is not lost on a copy.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetUnloadTipsXAxisVal(object e, float value)
		{
			((UnloadTipsMParamSH)e).xAxisVal = value;
		}

		/// <summary>
		/// Writes yAxisVal on the caller's UnloadTipsMParamSH.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetUnloadTipsYAxisVal(object e, float value)
		{
			((UnloadTipsMParamSH)e).yAxisVal = value;
		}

		/// <summary>
		/// Casts o to float[] before assigning it, so a wrong type throws here. A null o passes the
		/// cast and is assigned as null.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetUnloadTipsZAxisVal(object e, object o)
		{
			((UnloadTipsMParamSH)e).zAxisVal = (float[])o;
		}

		/// <summary>
		/// Forwards to Resources.m0u9sLW9eZ.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText19()
		{
			return Resources.m0u9sLW9eZ();
		}

		/// <summary>
		/// Forwards to Resources.guY9fk0ZfJ.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText20()
		{
			return Resources.guY9fk0ZfJ();
		}

		/// <summary>
		/// Reads isPullTip. The pull_offset getters below read their members whether or not this
		/// flag is set.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool UnloadTipsIsPullTip(object e)
		{
			return ((UnloadTipsMParamSH)e).isPullTip;
		}

		/// <summary>
		/// Reads pull_offset_x as stored.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float UnloadTipsPullOffsetX(object e)
		{
			return ((UnloadTipsMParamSH)e).pull_offset_x;
		}

		/// <summary>
		/// Reads pull_offset_y as stored.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float UnloadTipsPullOffsetY(object e)
		{
			return ((UnloadTipsMParamSH)e).pull_offset_y;
		}

		/// <summary>
		/// Forwards to Resources.t3A9GPcxZG.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText21()
		{
			return Resources.t3A9GPcxZG();
		}

		/// <summary>
		/// Reads pull_offset_z as stored.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static float UnloadTipsPullOffsetZ(object e)
		{
			return ((UnloadTipsMParamSH)e).pull_offset_z;
		}

		/// <summary>
		/// Forwards to Resources.A6l9VvAKX6.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText22()
		{
			return Resources.A6l9VvAKX6();
		}

		/// <summary>
		/// Forwards to Resources.bTmCTuURgG.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText23()
		{
			return Resources.bTmCTuURgG();
		}

		/// <summary>
		/// Forwards to Resources.IAgCyVaOWD.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText24()
		{
			return Resources.IAgCyVaOWD();
		}

		/// <summary>
		/// Forwards to Resources.issC9CCsoO.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText25()
		{
			return Resources.issC9CCsoO();
		}

		/// <summary>
		/// Calls vkeisfLXpQ6Qy9ug83k.T67xShLq0RrOCOe8kh1.g2YyIMRzSIsZ0 with no arguments and
		/// returns nothing, so any effect or exception comes from that call alone.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitializeRuntime()
		{
			vkeisfLXpQ6Qy9ug83k.T67xShLq0RrOCOe8kh1.g2YyIMRzSIsZ0();
		}

		/// <summary>
		/// Calls iFTEDLLAFIqmf5XUN4N.OE06XILiEvNBeyT2ScC.kLjw4iIsCLsZtxc4lksN0j with no arguments.
		/// Like InitializeRuntime, it passes nothing in and returns nothing.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitializeRuntimeHelper()
		{
			iFTEDLLAFIqmf5XUN4N.OE06XILiEvNBeyT2ScC.kLjw4iIsCLsZtxc4lksN0j();
		}
	}
}
