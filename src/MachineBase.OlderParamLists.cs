/*
 * Builds positional argument lists of boxed values for the pick, tip-unload and needle-choice
 * template actions, and computes a reverse-blow position from gripper tip configuration,
 * compensation data and an inspection coordinate conversion. Each list builder returns a new list
 * and reads fields in a fixed order, so the index of every value depends on the order of the Add
 * calls. Most builders put the parameter or template object itself at index 0, followed by the
 * same data unpacked into separate entries. The reverse-blow calculation only produces a position
 * on a single-arm machine and reports failure through its bool result.
 */
using DriverLibrary;
using DriverManager;
using System;
using System.Collections.Generic;

namespace DriverLib.Engine
{
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {
        #region misc methods

        #region parameter list

        /// <summary>
        /// 得到挑取枪头动作执行参数列表
        /// </summary>
        private List<object> GetPickParamList(object objTemplate, DriverLibrary.Point3D[] testResult,double speed, int timeOut)
        {
            // The capacity of 20 only pre-sizes the list; this overload adds 15 entries. Index 0
            // is the template, index 1 is the whole testResult array, indexes 2 to 12 come from
            // mParam, and the caller's speed and timeOut sit at indexes 13 and 14.
            List<object> paramList = new List<object>(20);
            paramList.Add(objTemplate);
            paramList.Add(testResult);
            paramList.Add(mParam.forceDetctionMinVal);
            paramList.Add(mParam.unloadTipDistance);
            paramList.Add(mParam.unloadTipTimeLimit);
            paramList.Add(mParam.quickchangeONDistance);
            paramList.Add(mParam.quickchangeOFFDistance);
            paramList.Add(mParam.quickchangeONSpeed);
            paramList.Add(mParam.quickchangeOFFSpeed);
            paramList.Add(mParam.needToUseTipType);
            paramList.Add(mParam.pressTimeLimt);
            paramList.Add(mParam.pressUpDistance);
            // Both mParam.currentSpeed at index 12 and the speed argument at index 13 are added,
            // so the list carries two separate speed values.
            paramList.Add(mParam.currentSpeed);
            paramList.Add(speed);
            paramList.Add(timeOut);

            return paramList;
        }

        /// <summary>
        /// 得到挑取枪头动作执行参数列表
        /// </summary>
        private List<object> GetPickParamList(object objTemplate, int armId, int channelId ,DriverLibrary.Point3D testResult)
        {
            // This overload adds 18 entries: the template, armId and channelId first, then
            // testResult split into x, y and z at indexes 3 to 5, then mParam values from
            // basezAxisVal at index 6 to currentSpeed at index 17. It has no speed or timeout
            // arguments.
            List<object> paramList = new List<object>(20);
            paramList.Add(objTemplate);
            paramList.Add(armId);
            paramList.Add(channelId);
            // The single point is split into three scalar entries, while the array overload passes
            // its points as one entry.
            paramList.Add(testResult.x);
            paramList.Add(testResult.y);
            paramList.Add(testResult.z);
            paramList.Add(mParam.basezAxisVal);
            paramList.Add(mParam.forceDetctionMinVal);
            paramList.Add(mParam.unloadTipDistance);
            paramList.Add(mParam.unloadTipTimeLimit);
            paramList.Add(mParam.quickchangeONDistance);
            paramList.Add(mParam.quickchangeOFFDistance);
            paramList.Add(mParam.quickchangeONSpeed);
            paramList.Add(mParam.quickchangeOFFSpeed);
            paramList.Add(mParam.needToUseTipType);
            paramList.Add(mParam.pressTimeLimt);
            paramList.Add(mParam.pressUpDistance);
            paramList.Add(mParam.currentSpeed);

            return paramList;
        }

        /// <summary>
        /// 获取枪头卸载模板动作
        /// </summary>
        private List<object> GetUnloadTipParamList(UnloadTipsMParam p)
        {
            // This overload adds 17 entries, with p at index 0 and its fields after it. The order
            // is armId, basezAxisVal, then zAxisVal before xAxisVal and yAxisVal, so Z is at index
            // 3, X at 4 and Y at 5.
            List<object> paramList = new List<object>(20);
            paramList.Add(p);
            paramList.Add(p.armId);
            paramList.Add(p.basezAxisVal);
            paramList.Add(p.zAxisVal);
            paramList.Add(p.xAxisVal);
            paramList.Add(p.yAxisVal);
            paramList.Add(p.prefetchTipType);
            paramList.Add(p.needToUseTipType);
            paramList.Add(p.isUnloadProtectAxisY);
            paramList.Add(p.unloadProtectAxisYOffset);
            paramList.Add(p.isEjectTip);
            paramList.Add(p.accTimeSecond);
            paramList.Add(p.unloadTipSpeed);
            paramList.Add(p.unloadTipFIO);
            paramList.Add(p.unloadAccSecond);
            paramList.Add(p.unloadDefaultSpeed);
            paramList.Add(p.unloadTipDistance);

            return paramList;
        }

        /// <summary>
        /// 获取枪头卸载模板动作
        /// </summary>
        private List<object> GetUnloadTipParamList(UnloadTipsMParamWH p)
        {
            // The layout matches the UnloadTipsMParam overload except that channelId is inserted
            // at index 2. Every later field moves up by one index, which gives 18 entries, with
            // unloadTipDistance at index 17 instead of 16.
            List<object> paramList = new List<object>(20);
            paramList.Add(p);
            paramList.Add(p.armId);
            paramList.Add(p.channelId);
            paramList.Add(p.basezAxisVal);
            paramList.Add(p.zAxisVal);
            paramList.Add(p.xAxisVal);
            paramList.Add(p.yAxisVal);
            paramList.Add(p.prefetchTipType);
            paramList.Add(p.needToUseTipType);
            paramList.Add(p.isUnloadProtectAxisY);
            paramList.Add(p.unloadProtectAxisYOffset);
            paramList.Add(p.isEjectTip);
            paramList.Add(p.accTimeSecond);
            paramList.Add(p.unloadTipSpeed);
            paramList.Add(p.unloadTipFIO);
            paramList.Add(p.unloadAccSecond);
            paramList.Add(p.unloadDefaultSpeed);
            paramList.Add(p.unloadTipDistance);

            return paramList;
        }

        /// <summary>
        /// 获取枪头卸载模板动作
        /// </summary>
        private List<object> GetUnloadTipParamList(UnloadTipsMParamSH p)
        {
            // This layout is the same as the UnloadTipsMParamWH list, field for field and index
            // for index, with 18 entries.
            List<object> paramList = new List<object>(20);
            paramList.Add(p);
            paramList.Add(p.armId);
            paramList.Add(p.channelId);
            paramList.Add(p.basezAxisVal);
            paramList.Add(p.zAxisVal);
            paramList.Add(p.xAxisVal);
            paramList.Add(p.yAxisVal);
            paramList.Add(p.prefetchTipType);
            paramList.Add(p.needToUseTipType);
            paramList.Add(p.isUnloadProtectAxisY);
            paramList.Add(p.unloadProtectAxisYOffset);
            paramList.Add(p.isEjectTip);
            paramList.Add(p.accTimeSecond);
            paramList.Add(p.unloadTipSpeed);
            paramList.Add(p.unloadTipFIO);
            paramList.Add(p.unloadAccSecond);
            paramList.Add(p.unloadDefaultSpeed);
            paramList.Add(p.unloadTipDistance);

            return paramList;
        }

        /// <summary>
        /// 获取选针
        /// </summary>
        private List<object> GetChoiceNeedleParamList(ChoiceMParam p)
        {
            // This overload adds 17 entries: p, armId, channelId, basezAxisVal, then Z, X and Y at
            // indexes 4 to 6, the X and Y offsets at 7 and 8, the X and Y channel gaps at 9 and
            // 10, and centerPointVal last at index 16.
            List<object> paramList = new List<object>(20);
            paramList.Add(p);
            paramList.Add(p.armId);
            paramList.Add(p.channelId);
            paramList.Add(p.basezAxisVal);
            paramList.Add(p.zAxisVal);
            paramList.Add(p.xAxisVal);
            paramList.Add(p.yAxisVal);
            paramList.Add(p.xAxisOffsetVal);
            paramList.Add(p.yAxisOffsetVal);
            paramList.Add(p.xAxisChannelGapVal);
            paramList.Add(p.yAxisChannelGapVal);
            paramList.Add(p.needToUseTipType);
            paramList.Add(p.currentLengthOfTip);
            paramList.Add(p.enableSupersonic);
            paramList.Add(p.choiceAfterDelay);
            paramList.Add(p.latticeName);
            paramList.Add(p.centerPointVal);

            return paramList;
        }

        /// <summary>
        /// 获取选针
        /// </summary>
        private List<object> GetChoiceNeedleParamList(ChoiceMParamWH p)
        {
            // This layout is identical to the ChoiceMParam overload, with 17 entries in the same
            // order.
            List<object> paramList = new List<object>(20);
            paramList.Add(p);
            paramList.Add(p.armId);
            paramList.Add(p.channelId);
            paramList.Add(p.basezAxisVal);
            paramList.Add(p.zAxisVal);
            paramList.Add(p.xAxisVal);
            paramList.Add(p.yAxisVal);
            paramList.Add(p.xAxisOffsetVal);
            paramList.Add(p.yAxisOffsetVal);
            paramList.Add(p.xAxisChannelGapVal);
            paramList.Add(p.yAxisChannelGapVal);
            paramList.Add(p.needToUseTipType);
            paramList.Add(p.currentLengthOfTip);
            paramList.Add(p.enableSupersonic);
            paramList.Add(p.choiceAfterDelay);
            paramList.Add(p.latticeName);
            paramList.Add(p.centerPointVal);

            return paramList;
        }

        /// <summary>
        /// 获取选针
        /// </summary>
        private List<object> GetChoiceNeedleParamList(ChoiceMParamSH p)
        {
            // This type supplies one yChannelGapVal at index 9 instead of separate X and Y channel
            // gaps. The list therefore has 16 entries, and every value after the gap sits one
            // index lower than in the other two choice overloads.
            List<object> paramList = new List<object>(20);
            paramList.Add(p);
            paramList.Add(p.armId);
            paramList.Add(p.channelId);
            paramList.Add(p.basezAxisVal);
            paramList.Add(p.zAxisVal);
            paramList.Add(p.xAxisVal);
            paramList.Add(p.yAxisVal);
            paramList.Add(p.xAxisOffsetVal);
            paramList.Add(p.yAxisOffsetVal);
            paramList.Add(p.yChannelGapVal);
            paramList.Add(p.needToUseTipType);
            paramList.Add(p.currentLengthOfTip);
            paramList.Add(p.enableSupersonic);
            paramList.Add(p.choiceAfterDelay);
            paramList.Add(p.latticeName);
            paramList.Add(p.centerPointVal);

            return paramList;
        }
        #endregion

        #region 湿式反吹

        /// <summary>
        /// 计算反吹位置
        /// </summary>
        private bool Compute_ReverseBlowPos(ChoiceMParam p, int channelId, out DriverLibrary.Point3D reverseBlowPos)
        {
            // The out value is assigned first, so each early false return still leaves the caller
            // a default Point3D.
            reverseBlowPos = new DriverLibrary.Point3D();

            // On a machine that is not single-arm, no position is calculated and the default point
            // is returned with false.
            if (!IsSingleArm)
            {
                return false;
            }

            // The gripper is looked up by the parameter's armId, not by the channelId argument. A
            // missing gripper ends the calculation with false.
            DriverLibrary.HXGripper HXGripper = DriverLib.DevicesMgr.GetInstance().GetHXGripper(p.armId);
            if (null == HXGripper) { return false; }

            var tipsConfigInfo = HXGripper.GetTipConfigInfo(p.needToUseTipType);
            var comInfo = DriverLib.DevicesMgr.GetInstance().Compensator.GetComInfo(p.armId);
            // The channel position comes from the tip type's configuration, corrected for
            // channelId using the compensator's main rotation axis position for the same arm.
            var channelPos = tipsConfigInfo.ChannelPos.GetCorrectedChannelPos(channelId, comInfo.MainRotAxisPos);
            // The compensation value is captured before yAxisChannelGapVal is overwritten below,
            // because both branches need the original gap and the compensation separately.
            var yAxisCompensateVal = channelPos.compensatePosVal;
            if (p.enableSupersonic)
            {
                // 超声需要吸液体，所以往大数口移动
                channelPos.yAxisChannelGapVal = HXGripper.InstallDirection * (channelPos.yAxisChannelGapVal - yAxisCompensateVal);
                // In both branches bigNumGapVal is only multiplied by the install direction, with
                // no compensation added.
                channelPos.bigNumGapVal = HXGripper.InstallDirection * channelPos.bigNumGapVal;
            }
            else
            {
                // 非超声需要吐液体，所以往小数口移动
                channelPos.yAxisChannelGapVal = HXGripper.InstallDirection * (channelPos.yAxisChannelGapVal + yAxisCompensateVal);
                channelPos.bigNumGapVal = HXGripper.InstallDirection * channelPos.bigNumGapVal;
            }

            // 将工具坐标转换成x，y点位
            Inspect inspect = DriverLib.ETCManager.GetInstance().Inspect;
            // If no inspection service is available, the calculation fails with false and the
            // default position is kept.
            if (null == inspect) { return false; }
            // The configured inspection template is reloaded before every conversion, so any
            // change to the configuration is used by the next call.
            inspect.LoadTemplate(Config.GetInstance().configureInfo.InspectTemplate);
            // The front point is converted from the adjusted Y gap and the back point from
            // bigNumGapVal. Both conversions use the same X channel gap.
            DriverLibrary.Point3D movePointFront = inspect.RotaryToShiftBackByTip(channelPos.yAxisChannelGapVal, channelPos.xAxisChannelGapVal);
            DriverLibrary.Point3D movePointBack = inspect.RotaryToShiftBackByTip(channelPos.bigNumGapVal, channelPos.xAxisChannelGapVal);

            // Only the front point's coordinates are copied into the result, and its Z is taken as
            // returned by the conversion.
            reverseBlowPos.x = movePointFront.x;
            reverseBlowPos.y = movePointFront.y;
            reverseBlowPos.z = movePointFront.z;

            return true;
        }

        #endregion

        #endregion

        #region 工具模板集合 (public void Func())

        #region 轴控系列
        /// <summary>
        /// 夹爪X轴相对移动
        /// </summary>
        public eEtcCode XMoveRelative(int armId, float distance)
        {
            return eEtcCode.NormalOver;
        }

        /// <summary>
        /// 夹爪ADPY轴相对移动
        /// </summary>
        public eEtcCode ADPYMoveRelative(int armId, float distance)
        {
            return eEtcCode.NormalOver;
        }

        /// <summary>
        /// 对单轴置回零点
        /// </summary>
        public eEtcCode AxisHome(string axisName)
        {
            return eEtcCode.NormalOver;
        }

        /// <summary>
        /// 清除报警状态
        /// </summary>
        public eEtcCode AxisAlarmReset(string axisName)
        {
            return eEtcCode.NormalOver;
        }

        /// <summary>
        /// 夹爪延x轴正方向移动指定距离
        /// </summary>
        public eEtcCode XMoveLeft(int armId, float distance)
        {
            return eEtcCode.NormalOver;
        }

        /// <summary>
        /// 夹爪延x轴负方向移动指定距离
        /// </summary>
        public eEtcCode XMoveRight(int armId, float distance)
        {
            return eEtcCode.NormalOver;
        }

        /// <summary>
        /// 指定轴执行相应的回零动作
        /// </summary>
        public eEtcCode HomeMoveSingleAxis(string AxisName, int direction)
        {
            return eEtcCode.NormalOver;
        }
        #endregion
        #endregion
    }
}
