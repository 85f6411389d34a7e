/*
 * Exposes single fields of motion-parameter objects, and single properties of gripper, axis and
 * tip objects, as internal static methods on MachineX5, and forwards two calls to a TipsComp
 * instance. Each method reads or writes one member, or makes one call, and does nothing else: no
 * checking, clamping or conversion beyond what C# applies to the declared return type. Several
 * names are overloaded across GripTransportMParam and UnloadTipsMParamSH, so the argument's type
 * picks which field is read. No state is kept between calls and no call order is required.
 */
using DriverLibrary;
using DriverLib.Engine;
using DriverLib.Engine.Properties;

namespace DriverLib.Engine
{
    public partial class MachineX5 : MachineBase
    {
        /// <summary>
        /// The return type is object, so callers must cast the result to whatever
        /// TipsComp.GetCorrectedChannelPos produces. Channel, position and offset are passed
        /// through unchanged.
        /// </summary>
        internal static object GetCorrectedChannelPos(DriverManager.TipsComp tips, int channel, Point3D pos, float offset)
        {
            return tips.GetCorrectedChannelPos(channel, pos, offset);
        }

        /// <summary>
        /// Each ChoiceByArrayMParamSH getter below returns one field as it stands, with no unit
        /// conversion or default substitution.
        /// </summary>
        internal static float GetZPressDownVal(ChoiceByArrayMParamSH param)
        {
            return param.zPressDownVal;
        }

        internal static int GetChoiceActionMode(ChoiceByArrayMParamSH param)
        {
            return param.choiceActionMode;
        }

        /// <summary>
        /// Hands back the boolean from TipsComp.MoveAbsZ without acting on it, so the caller
        /// decides what a false result means and whether to stop.
        /// </summary>
        internal static bool MoveAbsZ(DriverManager.TipsComp tips, string axisName, float pos, int speed)
        {
            return tips.MoveAbsZ(axisName, pos, speed);
        }

        internal static int GetChoiceAfterDelay(ChoiceByArrayMParamSH param)
        {
            return param.choiceAfterDelay;
        }

        internal static float GetXAxisOffsetVal(ChoiceByArrayMParamSH param)
        {
            return param.xAxisOffsetVal;
        }

        internal static float GetYAxisOffsetVal(ChoiceByArrayMParamSH param)
        {
            return param.yAxisOffsetVal;
        }

        internal static float GetBaseZAxisVal(GripTransportMParam param)
        {
            return param.basezAxisVal;
        }

        internal static float GetZAxisVal(GripTransportMParam param)
        {
            return param.zAxisVal;
        }

        /// <summary>
        /// Declared as float, so callers comparing the grip model against fixed mode numbers work
        /// with a float value.
        /// </summary>
        internal static float GetGripModel(GripTransportMParam param)
        {
            return param.gripModel;
        }

        internal static float GetReferencePanelLength(HXGripper gripper)
        {
            return gripper.ReferencePanelLength;
        }

        internal static float GetBaseWidth(HXGripper gripper)
        {
            return gripper.BaseWidth;
        }

        internal static float GetSqueezeVal(GripTransportMParam param)
        {
            return param.squeezeVal;
        }

        internal static float GetReferencePanelWidth(HXGripper gripper)
        {
            return gripper.ReferencePanelWidth;
        }

        internal static bool GetRotateEnable(HXGripper gripper)
        {
            return gripper.RotateEnable;
        }

        internal static float GetAngleVal(GripTransportMParam param)
        {
            return param.angleVal;
        }

        internal static float GetXAxisVal(GripTransportMParam param)
        {
            return param.xAxisVal;
        }

        internal static float GetYAxisVal(GripTransportMParam param)
        {
            return param.yAxisVal;
        }

        internal static float GetGripperPowerVal(GripTransportMParam param)
        {
            return param.gripperpowerVal;
        }

        internal static float GetYieldTipCenterGrabFBPos(HXGripper gripper)
        {
            return gripper.YieldTipCenterGrabFBPos;
        }

        /// <summary>
        /// The value is read from the axis on each call, never cached here, so two calls can return
        /// different values if the axis updates in between.
        /// </summary>
        internal static float GetFsLimit(HXAxis axis)
        {
            return axis.FsLimit;
        }

        internal static float GetSpreadVal(GripTransportMParam param)
        {
            return param.spreadVal;
        }

        internal static float GetGripSpeed(GripTransportMParam param)
        {
            return param.gripSpeed;
        }

        /// <summary>
        /// The X, Y, angle and Z avoid offsets are four separate fields, each returned by its own
        /// getter.
        /// </summary>
        internal static float GetAvoidOffsetX(GripTransportMParam param)
        {
            return param.aviod_offset_x;
        }

        internal static float GetAvoidOffsetY(GripTransportMParam param)
        {
            return param.aviod_offset_y;
        }

        internal static float GetAvoidOffsetAngle(GripTransportMParam param)
        {
            return param.aviod_offset_angle;
        }

        internal static float GetAvoidOffsetZ(GripTransportMParam param)
        {
            return param.aviod_offset_z;
        }

        internal static float GetCurForce(HXAxis axis)
        {
            return axis.CurForce;
        }

        internal static float GetReferenceTipOffsetY(HXGripper gripper)
        {
            return gripper.ReferenceTipOffsetY;
        }

        internal static int GetArmId(UnloadTipsMParamSH param)
        {
            return param.armId;
        }

        /// <summary>
        /// Returns the array reference held by param, not a copy. Element writes made by the caller
        /// therefore change the values that param itself holds.
        /// </summary>
        internal static float[] GetYChannelUnequalGapVal(UnloadTipsMParamSH param)
        {
            return param.yChannelUnequalGapVal;
        }

        /// <summary>
        /// Assigns the given array to the field of the passed param. No length check is made
        /// against channelId or zAxisVal.
        /// </summary>
        internal static void SetYChannelUnequalGapVal(UnloadTipsMParamSH param, float[] value)
        {
            param.yChannelUnequalGapVal = value;
        }

        /// <summary>
        /// The same reference rule as GetYChannelUnequalGapVal applies. Editing elements of the
        /// returned array edits param's channel list.
        /// </summary>
        internal static int[] GetChannelId(UnloadTipsMParamSH param)
        {
            return param.channelId;
        }

        internal static void SetChannelId(UnloadTipsMParamSH param, int[] value)
        {
            param.channelId = value;
        }

        /// <summary>
        /// Unlike the GripTransportMParam overload, which returns one float, this overload returns
        /// the Z array. The argument's type selects between the two.
        /// </summary>
        internal static float[] GetZAxisVal(UnloadTipsMParamSH param)
        {
            return param.zAxisVal;
        }

        /// <summary>
        /// A single base Z value, kept apart from the Z array returned by GetZAxisVal for the same
        /// type.
        /// </summary>
        internal static float GetBaseZAxisVal(UnloadTipsMParamSH param)
        {
            return param.basezAxisVal;
        }

        internal static float GetYAxisVal(UnloadTipsMParamSH param)
        {
            return param.yAxisVal;
        }

        internal static void SetYAxisVal(UnloadTipsMParamSH param, float value)
        {
            param.yAxisVal = value;
        }

        internal static float GetXAxisVal(UnloadTipsMParamSH param)
        {
            return param.xAxisVal;
        }

        internal static void SetXAxisVal(UnloadTipsMParamSH param, float value)
        {
            param.xAxisVal = value;
        }

        internal static void SetZAxisVal(UnloadTipsMParamSH param, float[] value)
        {
            param.zAxisVal = value;
        }

        internal static bool GetIsPullTip(UnloadTipsMParamSH param)
        {
            return param.isPullTip;
        }

        internal static float GetPullOffsetX(UnloadTipsMParamSH param)
        {
            return param.pull_offset_x;
        }

        /// <summary>
        /// GetVolumePosTheoretical takes an HXTipState, so the object returned here must be cast
        /// before it can be passed there.
        /// </summary>
        internal static object GetTipState(HXTip tip)
        {
            return tip.TipState;
        }

        internal static float GetVolumePosTheoretical(HXTipState tipState)
        {
            return tipState.VolumePosTheoretical;
        }
    }
}
