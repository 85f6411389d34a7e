/*
 * Gives the rest of MachineX3 one-line static entry points. Each takes its arguments as plain
 * object and casts them to a concrete driver, parameter or Task type, then reads one field or
 * property, writes one field, calls one method, or fetches one item from the generated
 * Properties.Resources class. No state is kept here: every value lives on the object the caller
 * passes in, so a setter changes that same object for anyone else holding it. Each member is
 * marked MethodImplOptions.NoInlining, which keeps it a real call rather than letting the JIT copy
 * its body into the caller. A wrong runtime type throws InvalidCastException at the cast, and a
 * null object throws NullReferenceException at the member access.
 */
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
public partial class MachineX3 : MachineBase
{
/// <summary>
/// Casts to DriverManager.TipsComp and returns the bool that HomeSeparationDistance produces; any
/// motion or other effect of that call happens inside the component, not here.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
internal static bool TipsHomeSeparationDistance(object tipsComp)
{
return ((DriverManager.TipsComp)tipsComp).HomeSeparationDistance();
}
/// <summary>
/// Reads a property, so HXGripper's getter runs on each call; nothing is cached between calls.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
internal static bool GripperIsRotateInHoming(object gripper)
{
return ((DriverLibrary.HXGripper)gripper).IsRotateInHoming;
}
/// <summary>
/// axisName must be a string or null, since any other type throws InvalidCastException before
/// HomeMove runs; timeout is passed through unchanged and HomeMove's bool is returned as is.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
internal static bool GrippersHomeMove(object grippersComp, object axisName, int timeout)
{
return ((DriverManager.GrippersComp)grippersComp).HomeMove((string)axisName, timeout);
}
/// <summary>
/// Same cast rules as GrippersHomeMove but forwards to HomeMoveSingleAxis; choosing between the two
/// is left to the caller.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
internal static bool GrippersHomeMoveSingleAxis(object grippersComp, object axisName, int timeout)
{
return ((DriverManager.GrippersComp)grippersComp).HomeMoveSingleAxis((string)axisName, timeout);
}
/// <summary>
/// Returns whatever the generated Resources member yields, typed as object, so the caller must cast
/// it to the type it expects; every GetResource method below follows this pattern with a different
/// member.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetResource01()
{
return DriverLib.Engine.Properties.Resources.EQud2mfB2l();
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetResource02()
{
return DriverLib.Engine.Properties.Resources.ClLT1wQUPw();
}
/// <summary>
/// The LoadTipsMParamSH accessors each read or write one field of the passed object. The setters
/// further down assign through the cast, which C# only allows on a class, so reads here see any
/// earlier Set call made on the same instance.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
internal static int LoadTipsArmId(object param)
{
return ((LoadTipsMParamSH)param).armId;
}
/// <summary>
/// channelId comes back as object, so its concrete type is left for the caller to cast; if the
/// field is a value type it is boxed on each call.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object LoadTipsChannelId(object param)
{
return ((LoadTipsMParamSH)param).channelId;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetResource03()
{
return DriverLib.Engine.Properties.Resources.utRTtTE6rd();
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float LoadTipsBasezAxisVal(object param)
{
return ((LoadTipsMParamSH)param).basezAxisVal;
}
/// <summary>
/// zAxisVal is returned untyped; the matching setter stores a float[] into it, and an array
/// returned here is the parameter's own array, so element writes by the caller change the
/// parameter.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object LoadTipsZAxisVal(object param)
{
return ((LoadTipsMParamSH)param).zAxisVal;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float LoadTipsYChannelGapVal(object param)
{
return ((LoadTipsMParamSH)param).yChannelGapVal;
}
/// <summary>
/// loadModel is returned as a raw int with no range check; interpreting its value is up to the
/// caller.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
internal static int LoadTipsLoadModel(object param)
{
return ((LoadTipsMParamSH)param).loadModel;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float LoadTipsPressTipPower(object param)
{
return ((LoadTipsMParamSH)param).presstippower;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float LoadTipsXAxisVal(object param)
{
return ((LoadTipsMParamSH)param).xAxisVal;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float LoadTipsYAxisVal(object param)
{
return ((LoadTipsMParamSH)param).yAxisVal;
}
/// <summary>
/// Writes straight into the caller's object, not into a copy; a later LoadTipsXAxisVal on the same
/// object returns this value.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
internal static void SetLoadTipsXAxisVal(object param, float value)
{
((LoadTipsMParamSH)param).xAxisVal = value;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static void SetLoadTipsYAxisVal(object param, float value)
{
((LoadTipsMParamSH)param).yAxisVal = value;
}
/// <summary>
/// value is cast to float[]: null is stored as null, and any other non-array type throws
/// InvalidCastException before the field changes. The array reference itself is stored, so later
/// element writes by the caller also show through zAxisVal.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
internal static void SetLoadTipsZAxisVal(object param, object value)
{
((LoadTipsMParamSH)param).zAxisVal = (float[])value;
}
/// <summary>
/// axisType must be a string or null; the axis object GetAxisByType finds is returned untyped for
/// the caller to cast.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object AxesGetAxisByType(object axesComp, object axisType)
{
return ((DriverManager.AxesComp)axesComp).GetAxisByType((string)axisType);
}
/// <summary>
/// Task.Start throws InvalidOperationException if the task was already started, so a Task instance
/// can pass through here only once. For a task built with its constructor this must come before
/// WaitTask; otherwise the wait blocks until something else starts it.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
internal static void StartTask(object task)
{
((Task)task).Start();
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetResource04()
{
return DriverLib.Engine.Properties.Resources.OIv9PuhtxA();
}
/// <summary>
/// Blocks the calling thread until the task ends; a fault or cancellation inside the task surfaces
/// here as an AggregateException rather than at StartTask.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
internal static void WaitTask(object task)
{
((Task)task).Wait();
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetResource05()
{
return DriverLib.Engine.Properties.Resources.DC198KJ6gg();
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetResource06()
{
return DriverLib.Engine.Properties.Resources.m2YTq1npry();
}
/// <summary>
/// The MixMParamSH accessors follow the same pattern as the LoadTips ones. The setters below also
/// assign through the cast, so this type is a class too and writes land on the caller's object.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
internal static int MixArmId(object param)
{
return ((MixMParamSH)param).armId;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static bool MixIsMultiPointMix(object param)
{
return ((MixMParamSH)param).isMultiPointMix;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float MixBasezAxisVal(object param)
{
return ((MixMParamSH)param).basezAxisVal;
}
/// <summary>
/// Returned untyped like LoadTipsZAxisVal; SetMixZAxisVal stores a float[] here, and the array is
/// shared with the parameter, not copied.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object MixZAxisVal(object param)
{
return ((MixMParamSH)param).zAxisVal;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float MixVolume(object param)
{
return ((MixMParamSH)param).mixvolume;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object MixChannelId(object param)
{
return ((MixMParamSH)param).channelId;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float MixYChannelGapVal(object param)
{
return ((MixMParamSH)param).yChannelGapVal;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static bool MixIsSurvey(object param)
{
return ((MixMParamSH)param).isSurvey;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float MixSurveyInitzVal(object param)
{
return ((MixMParamSH)param).surveyInitzVal;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float MixSurveyMaxzVal(object param)
{
return ((MixMParamSH)param).surveyMaxzVal;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static bool MixIsMixFollowup(object param)
{
return ((MixMParamSH)param).isMixFollowup;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static int MixAspiratePositionValue(object param)
{
return ((MixMParamSH)param).mixAspiratePositionValue;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static int MixDispensePositionValue(object param)
{
return ((MixMParamSH)param).mixDispensePositionValue;
}
/// <summary>
/// mixCount is passed on with no bound check, so a zero or negative count reaches the caller
/// unchanged.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
internal static int MixCount(object param)
{
return ((MixMParamSH)param).mixCount;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float MixTipVolume(object param)
{
return ((MixMParamSH)param).tipVolume;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float MixXAxisVal(object param)
{
return ((MixMParamSH)param).xAxisVal;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float MixYAxisVal(object param)
{
return ((MixMParamSH)param).yAxisVal;
}
/// <summary>
/// Overwrites xAxisVal on the shared parameter object; MixXAxisVal on the same object reads it
/// back.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
internal static void SetMixXAxisVal(object param, float value)
{
((MixMParamSH)param).xAxisVal = value;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static void SetMixYAxisVal(object param, float value)
{
((MixMParamSH)param).yAxisVal = value;
}
/// <summary>
/// Casts to float[] with the same rules as SetLoadTipsZAxisVal: null is stored as null, and a wrong
/// type throws before the assignment.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
internal static void SetMixZAxisVal(object param, object value)
{
((MixMParamSH)param).zAxisVal = (float[])value;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float MixWellzAxisVal(object param)
{
return ((MixMParamSH)param).wellzAxisVal;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float MixWellBottomzAxisVal(object param)
{
return ((MixMParamSH)param).wellBottomzAxisVal;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float MixBeforeAirpAxisVal(object param)
{
return ((MixMParamSH)param).beforeAirpAxisVal;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float MixAspirateDistance(object param)
{
return ((MixMParamSH)param).mixAspirateDistance;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float MixDispenseDistance(object param)
{
return ((MixMParamSH)param).mixDispenseDistance;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float MixAspirateSpeed(object param)
{
return ((MixMParamSH)param).mixAspirateSpeed;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetResource07()
{
return DriverLib.Engine.Properties.Resources.BwodP5dp9T();
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float MixSurveySpeed(object param)
{
return ((MixMParamSH)param).surveySpeed;
}
/// <summary>
/// surveyCoefficient and the retry count below are plain ints read without validation; a retry
/// count of zero or less is returned as is.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
internal static int MixSurveyCoefficient(object param)
{
return ((MixMParamSH)param).surveyCoefficient;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static int MixSurveyRetryCount(object param)
{
return ((MixMParamSH)param).surveyRetryCount;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float MixSectionalArea(object param)
{
return ((MixMParamSH)param).sectionalArea;
}
/// <summary>
/// surveyFailHandleType is a raw int code; this accessor does not map it to any named case.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
internal static int MixSurveyFailHandleType(object param)
{
return ((MixMParamSH)param).surveyFailHandleType;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float MixFollowupSpeed(object param)
{
return ((MixMParamSH)param).followupSpeed;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float MixFollowupDistance(object param)
{
return ((MixMParamSH)param).followupDistance;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float MixDispenseSpeed(object param)
{
return ((MixMParamSH)param).mixDispenseSpeed;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetResource08()
{
return DriverLib.Engine.Properties.Resources.IHPTTrhSLw();
}
/// <summary>
/// Only getters exist for GripTransportMParam, so its values stay as the caller built them.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float GripTransportBasezAxisVal(object param)
{
return ((GripTransportMParam)param).basezAxisVal;
}
/// <summary>
/// Unlike the tip and mix parameters, zAxisVal here is returned as a single float, not as an
/// untyped object.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float GripTransportZAxisVal(object param)
{
return ((GripTransportMParam)param).zAxisVal;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float GripTransportGripModel(object param)
{
return ((GripTransportMParam)param).gripModel;
}
/// <summary>
/// The HXGripper reads in this group, interleaved with the GripTransport ones, are property
/// getters, so each call runs the gripper's getter again.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float GripperReferencePanelLength(object gripper)
{
return ((DriverLibrary.HXGripper)gripper).ReferencePanelLength;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float GripperBaseWidth(object gripper)
{
return ((DriverLibrary.HXGripper)gripper).BaseWidth;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float GripTransportSqueezeVal(object param)
{
return ((GripTransportMParam)param).squeezeVal;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float GripperReferencePanelWidth(object gripper)
{
return ((DriverLibrary.HXGripper)gripper).ReferencePanelWidth;
}
/// <summary>
/// Returns the gripper's RotateEnable flag; the angle below is returned whether or not rotation is
/// enabled.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
internal static bool GripperRotateEnable(object gripper)
{
return ((DriverLibrary.HXGripper)gripper).RotateEnable;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float GripTransportAngleVal(object param)
{
return ((GripTransportMParam)param).angleVal;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float GripTransportXAxisVal(object param)
{
return ((GripTransportMParam)param).xAxisVal;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float GripTransportYAxisVal(object param)
{
return ((GripTransportMParam)param).yAxisVal;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float GripTransportGripperPowerVal(object param)
{
return ((GripTransportMParam)param).gripperpowerVal;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetResource09()
{
return DriverLib.Engine.Properties.Resources.XsM9tgh2Qv();
}
/// <summary>
/// Like the other HXGripper reads, this is a property getter on the gripper object, not a field of
/// GripTransportMParam.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float GripperYieldTipStartGrabRotatePos(object gripper)
{
return ((DriverLibrary.HXGripper)gripper).YieldTipStartGrabRotatePos;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float GripperYieldTipCenterGrabFBPos(object gripper)
{
return ((DriverLibrary.HXGripper)gripper).YieldTipCenterGrabFBPos;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float GripTransportGripSpeed(object param)
{
return ((GripTransportMParam)param).gripSpeed;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetResource10()
{
return DriverLib.Engine.Properties.Resources.EFZg4NJMcr();
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float GripTransportSpreadVal(object param)
{
return ((GripTransportMParam)param).spreadVal;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float GripperYieldStartAxisyPos(object gripper)
{
return ((DriverLibrary.HXGripper)gripper).YieldStartAxisyPos;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetResource11()
{
return DriverLib.Engine.Properties.Resources.hIRgX7b69A();
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetResource12()
{
return DriverLib.Engine.Properties.Resources.jkWg8xtiLk();
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetResource13()
{
return DriverLib.Engine.Properties.Resources.vmnTG5iB8B();
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetResource14()
{
return DriverLib.Engine.Properties.Resources.PWUTIO3lOh();
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetResource15()
{
return DriverLib.Engine.Properties.Resources.C9j9xVibE0();
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetResource16()
{
return DriverLib.Engine.Properties.Resources.vmmgtecntK();
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetResource17()
{
return DriverLib.Engine.Properties.Resources.vwW976INvW();
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetResource18()
{
return DriverLib.Engine.Properties.Resources.JTeTEQ2DuQ();
}
/// <summary>
/// The UnloadTipsMParamSH accessors mirror the LoadTips ones. The setters below write through the
/// cast, so this is a class and changes are visible to every holder of the same object.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
internal static int UnloadTipsArmId(object param)
{
return ((UnloadTipsMParamSH)param).armId;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object UnloadTipsChannelId(object param)
{
return ((UnloadTipsMParamSH)param).channelId;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float UnloadTipsBasezAxisVal(object param)
{
return ((UnloadTipsMParamSH)param).basezAxisVal;
}
/// <summary>
/// Returned untyped; SetUnloadTipsZAxisVal stores a float[] here, and the caller receives the same
/// array rather than a copy.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object UnloadTipsZAxisVal(object param)
{
return ((UnloadTipsMParamSH)param).zAxisVal;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float UnloadTipsYChannelGapVal(object param)
{
return ((UnloadTipsMParamSH)param).yChannelGapVal;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float UnloadTipsXAxisVal(object param)
{
return ((UnloadTipsMParamSH)param).xAxisVal;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float UnloadTipsYAxisVal(object param)
{
return ((UnloadTipsMParamSH)param).yAxisVal;
}
/// <summary>
/// Writes xAxisVal on the caller's object; UnloadTipsXAxisVal on the same object returns it.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
internal static void SetUnloadTipsXAxisVal(object param, float value)
{
((UnloadTipsMParamSH)param).xAxisVal = value;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static void SetUnloadTipsYAxisVal(object param, float value)
{
((UnloadTipsMParamSH)param).yAxisVal = value;
}
/// <summary>
/// value must be a float[] or null; any other type throws InvalidCastException and leaves zAxisVal
/// unchanged.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
internal static void SetUnloadTipsZAxisVal(object param, object value)
{
((UnloadTipsMParamSH)param).zAxisVal = (float[])value;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetResource19()
{
return DriverLib.Engine.Properties.Resources.m0u9sLW9eZ();
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetResource20()
{
return DriverLib.Engine.Properties.Resources.guY9fk0ZfJ();
}
/// <summary>
/// isPullTip and the three pull offsets that follow are separate reads; the offsets are returned
/// whatever isPullTip holds.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
internal static bool UnloadTipsIsPullTip(object param)
{
return ((UnloadTipsMParamSH)param).isPullTip;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float UnloadTipsPullOffsetX(object param)
{
return ((UnloadTipsMParamSH)param).pull_offset_x;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float UnloadTipsPullOffsetY(object param)
{
return ((UnloadTipsMParamSH)param).pull_offset_y;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetResource21()
{
return DriverLib.Engine.Properties.Resources.t3A9GPcxZG();
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static float UnloadTipsPullOffsetZ(object param)
{
return ((UnloadTipsMParamSH)param).pull_offset_z;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetResource22()
{
return DriverLib.Engine.Properties.Resources.A6l9VvAKX6();
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetResource23()
{
return DriverLib.Engine.Properties.Resources.bTmCTuURgG();
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetResource24()
{
return DriverLib.Engine.Properties.Resources.IAgCyVaOWD();
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetResource25()
{
return DriverLib.Engine.Properties.Resources.issC9CCsoO();
}
/// <summary>
/// Calls a single static method with no arguments and no result. Whatever it does happens as a side
/// effect, and any exception it throws passes straight to the caller.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
internal static void RunRuntimeInit1()
{
vkeisfLXpQ6Qy9ug83k.T67xShLq0RrOCOe8kh1.g2YyIMRzSIsZ0();
}
/// <summary>
/// Same shape as RunRuntimeInit1 but calls a different static method; nothing is returned, and an
/// exception from the callee reaches the caller unchanged.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
internal static void RunRuntimeInit2()
{
iFTEDLLAFIqmf5XUN4N.OE06XILiEvNBeyT2ScC.kLjw4iIsCLsZtxc4lksN0j();
}
}
}
