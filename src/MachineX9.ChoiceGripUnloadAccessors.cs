/*
 * Static accessors take untyped object arguments, cast them to the concrete parameter, tip,
 * gripper or axis types, and then read or write one member or forward one call. The groups serve
 * choice-by-array, grip-transport and unload-tip steps, and each group also has parameterless
 * getters for resource text. Callers must pass objects of the expected runtime type, because a
 * wrong type throws InvalidCastException at the cast. A null argument fails with
 * NullReferenceException when the member is reached. Setters write into the passed parameter
 * object, so every holder of that same object sees the change.
 */
using DriverLibrary;

using Newtonsoft.Json;

using System.Runtime.CompilerServices;

namespace DriverLib.Engine
{
    public partial class MachineX9 : MachineBase
    {
        /// <summary>
        /// The center point comes back as object, so a value-type field is boxed here and callers
        /// must cast it back to its real type.
        /// </summary>
        internal static object GetChoiceCenterPoint(object param) => ((ChoiceByArrayMParamSH)param).centerPointVal;
        internal static float GetChoiceYChannelGap(object param) => ((ChoiceByArrayMParamSH)param).yChannelGapVal;
        /// <summary>
        /// The point argument is cast to Point3D before delegating, so it must hold that type. The
        /// corrected position is returned boxed as object, and the tips object performs the
        /// correction.
        /// </summary>
        internal static object GetCorrectedChannelPos(object tips, int channel, object point, float value) => ((DriverManager.TipsComp)tips).GetCorrectedChannelPos(channel, (Point3D)point, value);
        internal static float GetChoiceZPressDown(object param) => ((ChoiceByArrayMParamSH)param).zPressDownVal;
        internal static object GetChoiceText1() => Properties.Resources.hqE99Mgs34();
        internal static int GetChoiceActionMode(object param) => ((ChoiceByArrayMParamSH)param).choiceActionMode;
        /// <summary>
        /// A non-string name throws at the cast, while a null name passes through as null. The bool
        /// from MoveAbsZ is returned unchanged.
        /// </summary>
        internal static bool MoveTipsAbsZ(object tips, object name, float position, int speed) => ((DriverManager.TipsComp)tips).MoveAbsZ((string)name, position, speed);
        internal static int GetChoiceAfterDelay(object param) => ((ChoiceByArrayMParamSH)param).choiceAfterDelay;
        internal static float GetChoiceXAxisOffset(object param) => ((ChoiceByArrayMParamSH)param).xAxisOffsetVal;
        internal static float GetChoiceYAxisOffset(object param) => ((ChoiceByArrayMParamSH)param).yAxisOffsetVal;
        internal static object GetChoiceText2() => Properties.Resources.IHPTTrhSLw();

        /// <summary>
        /// Grip-transport getters each read one field of a GripTransportMParam and widen it to
        /// float where needed.
        /// </summary>
        internal static float GetGripBaseZAxis(object param) => ((GripTransportMParam)param).basezAxisVal;
        internal static float GetGripZAxis(object param) => ((GripTransportMParam)param).zAxisVal;
        internal static float GetGripModel(object param) => ((GripTransportMParam)param).gripModel;
        /// <summary>
        /// Gripper geometry is read from the HXGripper passed in, not from the step parameters, so
        /// callers need both objects.
        /// </summary>
        internal static float GetGripperReferencePanelLength(object gripper) => ((HXGripper)gripper).ReferencePanelLength;
        internal static float GetGripperBaseWidth(object gripper) => ((HXGripper)gripper).BaseWidth;
        internal static float GetGripSqueeze(object param) => ((GripTransportMParam)param).squeezeVal;
        internal static float GetGripperReferencePanelWidth(object gripper) => ((HXGripper)gripper).ReferencePanelWidth;
        internal static bool GetGripperRotateEnable(object gripper) => ((HXGripper)gripper).RotateEnable;
        internal static float GetGripAngle(object param) => ((GripTransportMParam)param).angleVal;
        internal static float GetGripXAxis(object param) => ((GripTransportMParam)param).xAxisVal;
        internal static float GetGripYAxis(object param) => ((GripTransportMParam)param).yAxisVal;
        internal static float GetGripperPower(object param) => ((GripTransportMParam)param).gripperpowerVal;
        internal static object GetGripText1() => Properties.Resources.XsM9tgh2Qv();
        internal static float GetGripperYieldTipCenterGrabFBPos(object gripper) => ((HXGripper)gripper).YieldTipCenterGrabFBPos;
        /// <summary>
        /// This reads an axis limit rather than a step value, and pairs with GetAxisCurForce for
        /// comparing a live force against that limit.
        /// </summary>
        internal static float GetAxisFsLimit(object axis) => ((HXAxis)axis).FsLimit;
        internal static float GetGripSpread(object param) => ((GripTransportMParam)param).spreadVal;
        internal static float GetGripSpeed(object param) => ((GripTransportMParam)param).gripSpeed;
        internal static float GetGripAvoidOffsetX(object param) => ((GripTransportMParam)param).aviod_offset_x;
        internal static float GetGripAvoidOffsetY(object param) => ((GripTransportMParam)param).aviod_offset_y;
        internal static object GetGripText2() => Properties.Resources.EFZg4NJMcr();
        internal static float GetGripAvoidOffsetAngle(object param) => ((GripTransportMParam)param).aviod_offset_angle;
        internal static object GetGripText3() => Properties.Resources.hIRgX7b69A();
        internal static float GetGripAvoidOffsetZ(object param) => ((GripTransportMParam)param).aviod_offset_z;
        internal static float GetAxisCurForce(object axis) => ((HXAxis)axis).CurForce;
        internal static float GetGripperReferenceTipOffsetY(object gripper) => ((HXGripper)gripper).ReferenceTipOffsetY;

        #region UnloadTip

        /// <summary>
        /// Each text getter calls the resource accessor on every call and keeps no cached copy.
        /// </summary>
        internal static object GetUnloadText1() => Properties.Resources.jkWg8xtiLk();
        internal static object GetUnloadText2() => Properties.Resources.vwW976INvW();
        internal static object GetUnloadText3() => Properties.Resources.vmnTG5iB8B();
        internal static object GetUnloadText4() => Properties.Resources.PWUTIO3lOh();
        internal static object GetUnloadText5() => Properties.Resources.C9j9xVibE0();
        internal static object GetUnloadText6() => Properties.Resources.vmmgtecntK();
        internal static object GetUnloadText7() => Properties.Resources.JTeTEQ2DuQ();
        internal static int GetUnloadArmId(object param) => ((UnloadTipsMParamSH)param).armId;
        /// <summary>
        /// The stored reference itself is returned, not a copy, so writing elements through it
        /// changes the parameter object.
        /// </summary>
        internal static object GetUnloadYChannelUnequalGap(object param) => ((UnloadTipsMParamSH)param).yChannelUnequalGapVal;
        /// <summary>
        /// The value must be a float[] or null, and any other array type throws at the cast.
        /// </summary>
        internal static void SetUnloadYChannelUnequalGap(object param, object gaps) => ((UnloadTipsMParamSH)param).yChannelUnequalGapVal = (float[])gaps;
        internal static object GetUnloadChannelIds(object param) => ((UnloadTipsMParamSH)param).channelId;
        /// <summary>
        /// Channel ids are replaced as a whole int[], so any earlier reference held by a caller
        /// keeps the old array.
        /// </summary>
        internal static void SetUnloadChannelIds(object param, object channels) => ((UnloadTipsMParamSH)param).channelId = (int[])channels;
        /// <summary>
        /// The Z value is an array per channel, unlike the single base Z below. SetUnloadZAxis
        /// accordingly demands a float[].
        /// </summary>
        internal static object GetUnloadZAxis(object param) => ((UnloadTipsMParamSH)param).zAxisVal;
        internal static float GetUnloadBaseZAxis(object param) => ((UnloadTipsMParamSH)param).basezAxisVal;
        internal static float GetUnloadYAxis(object param) => ((UnloadTipsMParamSH)param).yAxisVal;
        /// <summary>
        /// X and Y are single floats, so these setters overwrite one value for the whole unload
        /// step.
        /// </summary>
        internal static void SetUnloadYAxis(object param, float value) => ((UnloadTipsMParamSH)param).yAxisVal = value;
        internal static float GetUnloadXAxis(object param) => ((UnloadTipsMParamSH)param).xAxisVal;
        internal static void SetUnloadXAxis(object param, float value) => ((UnloadTipsMParamSH)param).xAxisVal = value;
        internal static void SetUnloadZAxis(object param, object values) => ((UnloadTipsMParamSH)param).zAxisVal = (float[])values;
        internal static object GetUnloadText8() => Properties.Resources.m0u9sLW9eZ();
        internal static object GetUnloadText9() => Properties.Resources.guY9fk0ZfJ();
        /// <summary>
        /// The pull flag and the pull X offset are read separately, so the caller decides whether
        /// the offset applies.
        /// </summary>
        internal static bool GetUnloadIsPullTip(object param) => ((UnloadTipsMParamSH)param).isPullTip;
        internal static float GetUnloadPullOffsetX(object param) => ((UnloadTipsMParamSH)param).pull_offset_x;
        internal static object GetUnloadText10() => Properties.Resources.A6l9VvAKX6();
        internal static object GetUnloadText11() => Properties.Resources.bTmCTuURgG();
        internal static object GetUnloadText12() => Properties.Resources.dWgCGAwHM4();
        internal static object GetUnloadText13() => Properties.Resources.IAgCyVaOWD();
        internal static object GetUnloadText14() => Properties.Resources.issC9CCsoO();
        /// <summary>
        /// The state comes back as object. GetTipVolumePosTheoretical casts its argument to
        /// HXTipState, so the result feeds it only when TipState holds that type.
        /// </summary>
        internal static object GetTipState(object tip) => ((HXTip)tip).TipState;
        internal static float GetTipVolumePosTheoretical(object state) => ((HXTipState)state).VolumePosTheoretical;
        /// <summary>
        /// Takes no arguments and forwards to one static parameterless method on another type,
        /// returning nothing.
        /// </summary>
        internal static void RuntimeHook1()
        {
            vkeisfLXpQ6Qy9ug83k.T67xShLq0RrOCOe8kh1.g2YyIMRzSIsZ0();
        }
        /// <summary>
        /// Like RuntimeHook1, this forwards to one static parameterless method and returns nothing.
        /// </summary>
        internal static void RuntimeHook2()
        {
            iFTEDLLAFIqmf5XUN4N.OE06XILiEvNBeyT2ScC.kLjw4iIsCLsZtxc4lksN0j();
        }
        #endregion//UnloadTip
    }
}
