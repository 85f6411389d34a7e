/*
 * Single-member reads and writes on mix, gripper-transport and tip-unload parameter objects, on
 * gripper, axis, tip and point objects, plus resource-message lookups and two string helpers, all
 * as static methods that take and return plain object or primitive values. Each member accessor
 * casts its object argument to one concrete type and touches one member, so a wrong-typed argument
 * fails with InvalidCastException and a null one with NullReferenceException at the call.
 * Non-primitive results come back as object, and the caller must cast them again or pass them into
 * another accessor here. These methods keep no state of their own, and the setters write straight
 * into the object passed in. Every method is marked NoInlining, so the JIT keeps each one as a
 * separate call instead of folding it into its caller.
 */
using DataRWDalDrive;
using System.Collections.Generic;
using System.IO.Ports;
using DriverLib.Engine.Properties;
using DriverLibrary;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DriverLib.Engine
{
    public partial class MachinemRNA : MachineBase
    {
        /// <summary>
        /// Reads surveySpeed from a MixMParamSH; it and the other MixMParamSH readers through
        /// GetFollowupDistance differ only in the field read, and none of them checks or converts
        /// the stored value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetSurveySpeed(object param)
        {
            return ((MixMParamSH)param).surveySpeed;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetTipVolume(object param)
        {
            return ((MixMParamSH)param).tipVolume;
        }

        /// <summary>
        /// The survey coefficient and retry count are returned as stored, so a zero or negative
        /// count reaches the caller unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetSurveyCoefficient(object param)
        {
            return ((MixMParamSH)param).surveyCoefficient;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetSurveyRetryCount(object param)
        {
            return ((MixMParamSH)param).surveyRetryCount;
        }

        /// <summary>
        /// Reads the flag for emptying volume after a survey; it is only read here and never set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsEmptyVolumeAfterSurvey(object param)
        {
            return ((MixMParamSH)param).isEmptyVolumeAfterSurvey;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetSectionalArea(object param)
        {
            return ((MixMParamSH)param).sectionalArea;
        }

        /// <summary>
        /// The survey-failure handling type is a plain int, and this reader does not test it
        /// against any set of allowed values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetSurveyFailHandleType(object param)
        {
            return ((MixMParamSH)param).surveyFailHandleType;
        }

        /// <summary>
        /// The multi-point mix offsets and speeds come back as object rather than float, so the
        /// caller must cast them to the field's own type; for a reference-type field the same
        /// instance is returned, not a copy.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMultiPointMixAspirateXAxisOffsetVal(object param)
        {
            return ((MixMParamSH)param).multiPointMixAspirateXAxisOffsetVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMultiPointMixDispenseXAxisOffsetVal(object param)
        {
            return ((MixMParamSH)param).multiPointMixDispenseXAxisOffsetVal;
        }

        /// <summary>
        /// The well diameter and sectional area are separate fields, and neither is derived from
        /// the other in this code.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetWellDiameter(object param)
        {
            return ((MixMParamSH)param).wellDiameter;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMultiPointMixAspirateYAxisOffsetVal(object param)
        {
            return ((MixMParamSH)param).multiPointMixAspirateYAxisOffsetVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMultiPointMixDispenseYAxisOffsetVal(object param)
        {
            return ((MixMParamSH)param).multiPointMixDispenseYAxisOffsetVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMultiPointMixAspirateSpeed(object param)
        {
            return ((MixMParamSH)param).multiPointMixAspirateSpeed;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMultiPointMixDispenseSpeed(object param)
        {
            return ((MixMParamSH)param).multiPointMixDispenseSpeed;
        }

        /// <summary>
        /// Followup speed and distance are read independently of each other, so a caller that needs
        /// both makes two calls on the same parameter object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetFollowupSpeed(object param)
        {
            return ((MixMParamSH)param).followupSpeed;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetFollowupDistance(object param)
        {
            return ((MixMParamSH)param).followupDistance;
        }

        /// <summary>
        /// Calls Resources.Message01 on every use and boxes its result as object; nothing is cached
        /// here, and the same holds for each later GetMessage accessor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMessage01()
        {
            return Resources.Message01();
        }

        /// <summary>
        /// Casts format to string, so a non-string format throws InvalidCastException and a null
        /// one reaches string.Format, which throws ArgumentNullException. Exactly three arguments
        /// are supplied: a placeholder above {2} throws FormatException, and unused arguments are
        /// ignored, e.g. "{0}/{1}" with 3, 8, 9 gives "3/8".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FormatText(
            object format,
            object arg0,
            object arg1,
            object arg2
        )
        {
            return string.Format((string)format, arg0, arg1, arg2);
        }

        /// <summary>
        /// Returns the AxisY member of an AxisSet as object; it can be fed to GetAxisFsLimit or
        /// GetAxisCurForce only if it is an HXAxis, otherwise their cast throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAxisY(object axisSet)
        {
            return ((AxisSet)axisSet).AxisY;
        }

        /// <summary>
        /// The argument list must be an object array; a string array also passes the cast through
        /// array covariance. For example "{0}:{1}" with {"X", 5} gives "X:5", while a placeholder
        /// index past the array's end throws FormatException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FormatTextArgs(object format, object args)
        {
            return string.Format((string)format, (object[])args);
        }

        /// <summary>
        /// The argument must be a List&lt;Point&gt; or a subclass of it; a Point array fails the
        /// cast. An empty list gives 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetPointCount(object points)
        {
            return ((List<Point>)points).Count;
        }

        /// <summary>
        /// Reads the X coordinate of one Point; GetPointY below is the matching read for Y.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetPointX(object point)
        {
            return ((Point)point).X;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetPointY(object point)
        {
            return ((Point)point).Y;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMessage02()
        {
            return Resources.Message02();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMessage03()
        {
            return Resources.Message03();
        }

        /// <summary>
        /// GripTransportMParam readers start here; the base Z value and Z value are separate
        /// fields, and no offset between them is computed in this code.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetGripBaseZAxisVal(object param)
        {
            return ((GripTransportMParam)param).basezAxisVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetGripZAxisVal(object param)
        {
            return ((GripTransportMParam)param).zAxisVal;
        }

        /// <summary>
        /// Returns gripModel as a float, so a caller comparing models compares float values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetGripModel(object param)
        {
            return ((GripTransportMParam)param).gripModel;
        }

        /// <summary>
        /// HXGripper readers return the reference panel length and width and the base width as
        /// stored, with no unit conversion applied here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetReferencePanelLength(object gripper)
        {
            return ((HXGripper)gripper).ReferencePanelLength;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetGripperBaseWidth(object gripper)
        {
            return ((HXGripper)gripper).BaseWidth;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetSqueezeVal(object param)
        {
            return ((GripTransportMParam)param).squeezeVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetReferencePanelWidth(object gripper)
        {
            return ((HXGripper)gripper).ReferencePanelWidth;
        }

        /// <summary>
        /// Reports whether rotation is enabled on the gripper itself, as opposed to the
        /// per-transport settings read from GripTransportMParam.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetRotateEnable(object gripper)
        {
            return ((HXGripper)gripper).RotateEnable;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetGripAngleVal(object param)
        {
            return ((GripTransportMParam)param).angleVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetGripXAxisVal(object param)
        {
            return ((GripTransportMParam)param).xAxisVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetGripYAxisVal(object param)
        {
            return ((GripTransportMParam)param).yAxisVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetGripperPowerVal(object param)
        {
            return ((GripTransportMParam)param).gripperpowerVal;
        }

        /// <summary>
        /// The existence-check flag is a bool read straight from the transport parameter object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetExistCheck(object param)
        {
            return ((GripTransportMParam)param).existCheck;
        }

        /// <summary>
        /// The lattice name comes back as object; it can go through IsNullOrEmptyText or
        /// SubstringFrom only if it is a string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLatticeName(object param)
        {
            return ((GripTransportMParam)param).latticeName;
        }

        /// <summary>
        /// True for null and for "", false for " " because only null and length are tested; null
        /// passes the string cast, but a non-string object throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsNullOrEmptyText(object text)
        {
            return string.IsNullOrEmpty((string)text);
        }

        /// <summary>
        /// Returns a new string from startIndex to the end, e.g. "A12" with 1 gives "12";
        /// startIndex equal to the length gives "", a negative or larger index throws
        /// ArgumentOutOfRangeException, and null text throws NullReferenceException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object SubstringFrom(object text, int startIndex)
        {
            return ((string)text).Substring(startIndex);
        }

        /// <summary>
        /// Returns the plate's IsExistSignNames member as object, so the caller casts it to its
        /// real type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetIsExistSignNames(object plate)
        {
            return ((PlateInfo)plate).IsExistSignNames;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMessage04()
        {
            return Resources.Message04();
        }

        /// <summary>
        /// The yield positions on HXGripper are read as stored; this reader and the YieldEndAxis X
        /// and Y readers below do not combine or offset them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetYieldTipCenterGrabFBPos(object gripper)
        {
            return ((HXGripper)gripper).YieldTipCenterGrabFBPos;
        }

        /// <summary>
        /// Reads the FsLimit of one axis; GetAxisCurForce reads that axis's CurForce, and each call
        /// reads the member afresh, holding nothing here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetAxisFsLimit(object axis)
        {
            return ((HXAxis)axis).FsLimit;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetSpreadVal(object param)
        {
            return ((GripTransportMParam)param).spreadVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetGripSpeed(object param)
        {
            return ((GripTransportMParam)param).gripSpeed;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetYieldEndAxisXPos(object gripper)
        {
            return ((HXGripper)gripper).YieldEndAxisxPos;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetYieldEndAxisYPos(object gripper)
        {
            return ((HXGripper)gripper).YieldEndAxisyPos;
        }

        /// <summary>
        /// Returns whether rotation is ordered before the other moves for this transport, as the
        /// isRotationFirst flag states.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsRotationFirst(object param)
        {
            return ((GripTransportMParam)param).isRotationFirst;
        }

        /// <summary>
        /// The avoid offsets for angle, X, Y and Z are four separate fields under the names as they
        /// stand, each fetched by its own call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetAvoidOffsetAngle(object param)
        {
            return ((GripTransportMParam)param).aviod_offset_angle;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMessage05()
        {
            return Resources.Message05();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetAvoidOffsetX(object param)
        {
            return ((GripTransportMParam)param).aviod_offset_x;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetAvoidOffsetY(object param)
        {
            return ((GripTransportMParam)param).aviod_offset_y;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetAvoidOffsetZ(object param)
        {
            return ((GripTransportMParam)param).aviod_offset_z;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMessage06()
        {
            return Resources.Message06();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetAxisCurForce(object axis)
        {
            return ((HXAxis)axis).CurForce;
        }

        /// <summary>
        /// Reads the reference tip Y offset from the gripper object, not from a transport
        /// parameter.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetReferenceTipOffsetY(object gripper)
        {
            return ((HXGripper)gripper).ReferenceTipOffsetY;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMessage07()
        {
            return Resources.Message07();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMessage08()
        {
            return Resources.Message08();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMessage09()
        {
            return Resources.Message09();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMessage10()
        {
            return Resources.Message10();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMessage11()
        {
            return Resources.Message11();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMessage12()
        {
            return Resources.Message12();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMessage13()
        {
            return Resources.Message13();
        }

        /// <summary>
        /// UnloadTipsMParamSH accessors start here; armId is an int returned as stored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetUnloadArmId(object param)
        {
            return ((UnloadTipsMParamSH)param).armId;
        }

        /// <summary>
        /// Returns the stored unequal-gap array itself; writes through it change the parameter
        /// object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetUnloadYChannelUnequalGapVal(object param)
        {
            return ((UnloadTipsMParamSH)param).yChannelUnequalGapVal;
        }

        /// <summary>
        /// Casts value to float[], so a null value is stored as null, and a value of another type
        /// throws InvalidCastException before assignment, leaving the old array in place.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetUnloadYChannelUnequalGapVal(object param, object value)
        {
            ((UnloadTipsMParamSH)param).yChannelUnequalGapVal = (float[])value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetUnloadChannelId(object param)
        {
            return ((UnloadTipsMParamSH)param).channelId;
        }

        /// <summary>
        /// Same rule as the gap setter but with int[]: a float[] or other type throws, and null is
        /// stored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetUnloadChannelId(object param, object value)
        {
            ((UnloadTipsMParamSH)param).channelId = (int[])value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetUnloadZAxisVal(object param)
        {
            return ((UnloadTipsMParamSH)param).zAxisVal;
        }

        /// <summary>
        /// The base Z value is a single float, whereas the unload Z value handled by
        /// GetUnloadZAxisVal and SetUnloadZAxisVal is an array.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetUnloadBaseZAxisVal(object param)
        {
            return ((UnloadTipsMParamSH)param).basezAxisVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetUnloadYAxisVal(object param)
        {
            return ((UnloadTipsMParamSH)param).yAxisVal;
        }

        /// <summary>
        /// Takes the new value as a float with no cast or range check, so only the cast of param
        /// can fail; SetUnloadXAxisVal works the same way.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetUnloadYAxisVal(object param, float value)
        {
            ((UnloadTipsMParamSH)param).yAxisVal = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetUnloadXAxisVal(object param)
        {
            return ((UnloadTipsMParamSH)param).xAxisVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetUnloadXAxisVal(object param, float value)
        {
            ((UnloadTipsMParamSH)param).xAxisVal = value;
        }

        /// <summary>
        /// Replaces the whole Z array reference rather than copying into the existing array, so a
        /// holder of the old array no longer sees later changes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetUnloadZAxisVal(object param, object value)
        {
            ((UnloadTipsMParamSH)param).zAxisVal = (float[])value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMessage14()
        {
            return Resources.Message14();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMessage15()
        {
            return Resources.Message15();
        }

        /// <summary>
        /// The pull-tip flag and pull_offset_x are separate fields; this code does not apply the
        /// offset only when the flag is set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsPullTip(object param)
        {
            return ((UnloadTipsMParamSH)param).isPullTip;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetPullOffsetX(object param)
        {
            return ((UnloadTipsMParamSH)param).pull_offset_x;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMessage16()
        {
            return Resources.Message16();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMessage17()
        {
            return Resources.Message17();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMessage18()
        {
            return Resources.Message18();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMessage19()
        {
            return Resources.Message19();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMessage20()
        {
            return Resources.Message20();
        }

        /// <summary>
        /// Returns the tip's TipState as object; it can be passed to GetVolumePosTheoretical only
        /// if it is an HXTipState, otherwise that cast throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTipState(object tip)
        {
            return ((HXTip)tip).TipState;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetVolumePosTheoretical(object tipState)
        {
            return ((HXTipState)tipState).VolumePosTheoretical;
        }
    }
}
