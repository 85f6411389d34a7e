/*
 * Static helpers let the rest of MachineT200 reach the device components and step parameter
 * objects through plain method calls. The device calls forward straight to AxesComp, GrippersComp
 * and TipsComp and hand back their bool or object result unchanged. The parameter regions each
 * read a single field from LoadTipsMParam, MixMParam, GripTransportMParam, UnloadTipsMParam or
 * HXGripper. No helper keeps state, checks its arguments or catches exceptions, so a null
 * component or parameter object raises a NullReferenceException inside the helper.
 */
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using DriverManager;
using DriverLibrary;
using DataRWDalDrive;

namespace DriverLib.Engine
{
    public partial class MachineT200 : MachineBase
    {

        #region 设备调用

        /// <summary>
        /// 清除轴报警
        /// </summary>
        internal static bool ResetAxesAlarm(AxesComp axes) => axes.ResetAxisAlarm();

        /// <summary>
        /// 停止所有轴运动
        /// </summary>
        internal static bool StopAllAxes(AxesComp axes) => axes.StopMoveAll();

        /// <summary>
        /// 停止所有载具动作
        /// </summary>
        internal static bool StopAllGrippers(GrippersComp grippers) => grippers.StopMoveAll();

        /// <summary>
        /// 停止所有枪头动作
        /// </summary>
        internal static bool StopTips(TipsComp tips) => tips.Stop();

        /// <summary>
        /// Delegates to string.Join, which places the values in order with the separator only
        /// between them: (",", {"X","Y","Z"}) gives "X,Y,Z", a one-element array gives that element
        /// alone, and an empty array gives an empty string.
        /// </summary>
        internal static string JoinText(string separator, string[] values)
        {
            // A null separator is treated as empty and null elements become empty strings, but a
            // null values array throws ArgumentNullException.
            return string.Join(separator, values);
        }

        /// <summary>
        /// Returns the axis set's member typed as object, so callers must cast it before use; the
        /// same holds for the other object-returning lookups in this region.
        /// </summary>
        internal static object GetGripperAxis(AxisSet axisSet) => axisSet.Gripper;

        internal static object FindGripperByType(GrippersComp grippers, string type) => grippers.GetGripperByType(type);

        /// <summary>
        /// The type and mode values pass through without being interpreted here, and the bool is
        /// the gripper component's own result.
        /// </summary>
        internal static bool HomeGripper(GrippersComp grippers, string type, int mode) => grippers.HomeMove(type, mode);

        internal static object GetAxisGrab(AxisSet axisSet) => axisSet.AxisGrab;

        internal static object GetAxisGrabRotate(AxisSet axisSet) => axisSet.AxisGrabRotate;

        internal static object GetAxisGrabFB(AxisSet axisSet) => axisSet.AxisGrabFB;

        /// <summary>
        /// Reads the property exactly as stored on the axis, with no bounds check or conversion;
        /// GetFsLimit does the same.
        /// </summary>
        internal static float GetSafePos(HXAxis axis) => axis.SafePos;

        internal static float GetFsLimit(HXAxis axis) => axis.FsLimit;

        /// <summary>
        /// 夹爪张开或夹紧
        /// </summary>
        internal static bool GripWith(GrippersComp grippers, string type, float position, int speed, float power, int mode) => grippers.Grip(type, position, speed, power, mode);

        /// <summary>
        /// 安装枪头
        /// </summary>
        internal static bool MountTipOf(TipsComp tips, string tipType) => tips.MountTip(tipType);

        /// <summary>
        /// 卸载枪头
        /// </summary>
        internal static bool DropTipOf(TipsComp tips, string tipType) => tips.DropTip(tipType);

        /// <summary>
        /// XYZ轴同时移动
        /// </summary>
        internal static bool MoveXYZTogether(AxesComp axes, string xAxis, string yAxis, string zAxis, float x, float y, float z, int mode, bool wait) => axes.MoveToXYZConcurrently(xAxis, yAxis, zAxis, x, y, z, mode, wait);

        /// <summary>
        /// As with FindGripperByType, the result is returned as object, and this wrapper does
        /// nothing extra when no axis matches the type.
        /// </summary>
        internal static object FindAxisByType(AxesComp axes, string type) => axes.GetAxisByType(type);

        #endregion

        #region 载具参数

        /// <summary>
        /// These are direct property reads from the gripper, so a null gripper throws here rather
        /// than in the caller.
        /// </summary>
        internal static float GetReferencePanelLength(HXGripper gripper) => gripper.ReferencePanelLength;

        internal static float GetBaseWidth(HXGripper gripper) => gripper.BaseWidth;

        internal static float GetReferencePanelWidth(HXGripper gripper) => gripper.ReferencePanelWidth;

        internal static bool GetRotateEnable(HXGripper gripper) => gripper.RotateEnable;

        #endregion

        #region 取枪头参数

        /// <summary>
        /// Each accessor in this region returns one LoadTipsMParam field as it is, so a field that
        /// was never set comes back as its type's default value.
        /// </summary>
        internal static int LoadTipsArmId(LoadTipsMParam param) => param.armId;

        internal static float LoadTipsBaseZ(LoadTipsMParam param) => param.basezAxisVal;

        internal static float LoadTipsZ(LoadTipsMParam param) => param.zAxisVal;

        internal static float LoadTipsX(LoadTipsMParam param) => param.xAxisVal;

        internal static float LoadTipsY(LoadTipsMParam param) => param.yAxisVal;

        #endregion

        #region 混吸参数

        /// <summary>
        /// Aspirate and dispense each have an int position value and float distance and speed
        /// values, and each is read on its own with no consistency check between them.
        /// </summary>
        internal static int MixArmId(MixMParam param) => param.armId;

        internal static float MixBaseZ(MixMParam param) => param.basezAxisVal;

        internal static float MixZ(MixMParam param) => param.zAxisVal;

        internal static int MixCount(MixMParam param) => param.mixCount;

        internal static float MixVolume(MixMParam param) => param.mixvolume;

        internal static float MixX(MixMParam param) => param.xAxisVal;

        internal static float MixY(MixMParam param) => param.yAxisVal;

        internal static float MixBeforeAir(MixMParam param) => param.beforeAirpAxisVal;

        internal static int MixAspiratePosition(MixMParam param) => param.mixAspiratePositionValue;

        internal static float MixWellZ(MixMParam param) => param.wellzAxisVal;

        internal static float MixAspirateDistance(MixMParam param) => param.mixAspirateDistance;

        internal static int MixDispensePosition(MixMParam param) => param.mixDispensePositionValue;

        internal static float MixDispenseDistance(MixMParam param) => param.mixDispenseDistance;

        internal static float MixAspirateSpeed(MixMParam param) => param.mixAspirateSpeed;

        internal static bool MixIsSurvey(MixMParam param) => param.isSurvey;

        internal static float MixDispenseSpeed(MixMParam param) => param.mixDispenseSpeed;

        #endregion

        #region 夹爪参数

        /// <summary>
        /// GripSpeed, GripModel and GripPower all return float, while GripWith takes speed and mode
        /// as int, so a caller passing these values into GripWith must convert them.
        /// </summary>
        internal static float GripBaseZ(GripTransportMParam param) => param.basezAxisVal;

        internal static float GripZ(GripTransportMParam param) => param.zAxisVal;

        internal static float GripModel(GripTransportMParam param) => param.gripModel;

        internal static float GripSqueeze(GripTransportMParam param) => param.squeezeVal;

        internal static float GripAngle(GripTransportMParam param) => param.angleVal;

        internal static float GripX(GripTransportMParam param) => param.xAxisVal;

        internal static float GripY(GripTransportMParam param) => param.yAxisVal;

        internal static float GripSpeed(GripTransportMParam param) => param.gripSpeed;

        internal static float GripSpread(GripTransportMParam param) => param.spreadVal;

        internal static float GripPower(GripTransportMParam param) => param.gripperpowerVal;

        #endregion

        #region 卸载枪头参数

        /// <summary>
        /// This region repeats the load-tips reads for arm, base Z and X, Y and Z, and adds the
        /// pull flag and three pull offsets.
        /// </summary>
        internal static int UnloadTipsArmId(UnloadTipsMParam param) => param.armId;

        internal static float UnloadTipsBaseZ(UnloadTipsMParam param) => param.basezAxisVal;

        internal static float UnloadTipsZ(UnloadTipsMParam param) => param.zAxisVal;

        internal static float UnloadTipsX(UnloadTipsMParam param) => param.xAxisVal;

        internal static float UnloadTipsY(UnloadTipsMParam param) => param.yAxisVal;

        internal static bool UnloadTipsIsPullTip(UnloadTipsMParam param) => param.isPullTip;

        /// <summary>
        /// The three offsets are separate reads, and nothing here ties them to UnloadTipsIsPullTip,
        /// so callers decide when they apply.
        /// </summary>
        internal static float UnloadTipsPullOffsetX(UnloadTipsMParam param) => param.pull_offset_x;

        internal static float UnloadTipsPullOffsetY(UnloadTipsMParam param) => param.pull_offset_y;

        internal static float UnloadTipsPullOffsetZ(UnloadTipsMParam param) => param.pull_offset_z;

        #endregion
    }
}
