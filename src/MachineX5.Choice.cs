/*
 * Picks up pipette tips with one arm and returns an HxResult that stays Fail unless every step
 * succeeds. It first checks machine state and the request, then works out one target point per
 * selected tip from the start position. It checks axis ranges and tip-mount state, then runs a
 * fixed sequence of moves: raise the tips, clear the gripper, set the Y spacing, move X, lower the
 * tips, apply the offsets and raise again. A background emergency-stop monitor runs during the
 * moves, and CheckAndResponseInterruptSignal is called after each one. The method writes the
 * shared interrupt command and the culture-dish distance fields, and the finally block stops the
 * monitor and logs the result on every exit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using DriverLibrary;
using System.Threading;

namespace DriverLib.Engine
{
    public partial class MachineX5
    {
        #region Choice 夹取枪头
        /// <summary>
        /// 模块操作 夹取枪头
        /// </summary>
        /// <param name="param">参数 <see cref="ChoiceMParamSH"/></param>
        /// <returns></returns>
        public override HxResult Choice(ChoiceMParamSH param)
        {
            SetLanguage();

            var hxResult = new HxResult
            {
                Information = Multilingual.GetString("Choice") + param.ArmId.ToString(),
                Result = ResultType.Fail
            };

            // Stays null when the method returns before the motion phase, so the finally block
            // waits only for a monitor that was actually started.
            Task task = null;
            var cancellationTokenSource = new CancellationTokenSource();
            // Resets the shared interrupt command to None before this operation begins.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            // The serialize/deserialize round trip logs the input and gives a separate copy, so
            // the later writes to TipPitch, FirstTipY and PositionZs do not change the caller's
            // object.
            var paramJson = JsonConvert.SerializeObject(param);
            Console.WriteLine("Choice input: " + paramJson);
            param = JsonConvert.DeserializeObject<ChoiceMParamSH>(paramJson);
            try
            {
                #region 检查前置条件
                // The checks run in this order, and only the first one that fails is reported.
                if (!this.Connected)
                {
                    hxResult.AlarmInfo = GetConnectInfo();
                    return hxResult;
                }
                if (!this.isInitialize)
                {
                    hxResult.AlarmInfo = Multilingual.GetString("NoInit");
                    return hxResult;
                }
                if (!this.isHome)
                {
                    hxResult.AlarmInfo = Multilingual.GetString("NoHome");
                    return hxResult;
                }
                if (this.isEMGStop)
                {
                    hxResult.AlarmInfo = Multilingual.GetString("Emgstop");
                    return hxResult;
                }
                // Turns the arm id into a 1-based position in ArmIds. For example, ArmIds [7, 9]
                // with ArmId 9 gives index 1 and arm 2; an unknown id gives -1 + 1 = 0.
                int arm = this.ArmIds.FindIndex(id => id == param.ArmId) + 1;
                var axisSet = (AxisSet)this._axesComp.GetAxisSet(arm);
                if (axisSet == null || arm > this.ArmNum)
                {
                    hxResult.AlarmInfo = Multilingual.GetString("InvilidArm");
                    return hxResult;
                }
                // A zero score is rejected as an invalid parameter before any motion.
                if (param.score == 0)
                {
                    hxResult.AlarmInfo = Multilingual.GetString("InvilidParameter") + "-tipsPosarr";
                    return hxResult;
                }
                // Negative spacings are rejected because they are later passed as the Y separation
                // for the tip axes.
                if (param.TipsSeparation.Any(p => p < 0))
                {
                    hxResult.AlarmInfo = Multilingual.GetString("InvilidParameter") + "-tipsPosarr";
                    return hxResult;
                }
                #endregion

                // The first entry of PositionZs is the z of the start point, and GetPoint derives
                // each selected tip's point from it.
                var startTipPos = new DriverLibrary.Point3D(param.PositionX, param.PositionY, param.PositionZs[0], 0f);
                var selectTipPoss = param.tipsPosarr.Select(index => this._tipsComp.tips.GetPoint(index, startTipPos)).ToArray();
                // TipPitch becomes the mean z of the selected points, for example z values 10 and
                // 12 give 11. PositionZs is then replaced by one z per selected tip, in tipsPosarr
                // order.
                param.TipPitch = selectTipPoss.Select(p => p.z).Average();
                param.FirstTipY = selectTipPoss[0].y;
                param.PositionZs = selectTipPoss.Select(p => p.z).ToArray();
                Console.WriteLine(Multilingual.GetString("TipStatus3") + JsonConvert.SerializeObject(param));

                //begin 检查轴移动范围 
                var needMoveAxises = new List<AxisPos>();
                //0. 移动夹手轴
                needMoveAxises.Add(new AxisPos(axisSet.XAxis, param.PositionX));
                // The X axis is checked by itself first, so an out-of-range X is reported before
                // any tip axis is checked.
                if (!CheckAxisPosIsInRange(needMoveAxises, hxResult, out hxResult)) return hxResult;
                //1. 移动枪头移动轴
                needMoveAxises.Clear();
                // The first Y axis is checked against the first point's x and the last Y axis
                // against its y. The entries of tipsPosarr are 1-based, hence the "- 1" when
                // indexing TipZAxes.
                needMoveAxises.Add(new AxisPos(axisSet.TipYAxes[0], selectTipPoss[0].x));
                needMoveAxises.Add(new AxisPos(axisSet.TipYAxes[this._tipsComp.TipsAll.Count() - 1], selectTipPoss[0].y));
                needMoveAxises.Add(new AxisPos(axisSet.TipZAxes[param.tipsPosarr[0] - 1], param.SafeZ));
                if (!param.isCanDowning) needMoveAxises.Add(new AxisPos(axisSet.TipZAxes[param.tipsPosarr[0] - 1], param.PositionZs[0]));
                if (!CheckTipPosIsInRange(needMoveAxises, hxResult, out hxResult)) return hxResult;
                // Maps each 1-based tip index to its Z axis name. This is a deferred query, so it
                // is evaluated again each time it is used.
                var selTipNames = param.tipsPosarr.Select(index => axisSet.TipZAxes[index - 1]);
                bool isChecked = false;
                List<string> moundTips = null;
                // The request fails if the check fails or reports that it did not run; the alarm
                // lists the names returned in moundTips.
                if (!_tipsComp.CheckTipMound(selTipNames, true, ref isChecked, ref moundTips) || !isChecked)
                {
                    hxResult.AlarmInfo = string.Format("{0}:{1}", Multilingual.GetString("ExistGunTipDir"), string.Join(",", moundTips));
                    return hxResult;
                }
                //end 检查轴移动范围 

                #region 开始装枪头

                // 异步监控急停
                task = Task.Factory.StartNew(this.MonitorEMGStop, cancellationTokenSource.Token);

                //0. 开孔板上枪头检查是否安装检查
                var moveTipAllNames = axisSet.TipZAxes.Select(tipAxisName => _tipsComp.Axes.FirstOrDefault(axis => axis.Name == tipAxisName)).ToList();
                // Every enabled tip Z axis of the arm is raised to SafeZ, not just the selected
                // ones, before anything else moves.
                var checkIsInstallTips = moveTipAllNames.FindAll(tip => tip.Enabled);
                var allEnableTips = checkIsInstallTips.Select(tip => tip.Name);
                if (checkIsInstallTips.Count() > 0)
                {
                    SetCurrentMoveTipNames(allEnableTips, true);
                    if (!_tipsComp.MoveAbsZ(allEnableTips, Enumerable.Repeat(param.SafeZ, checkIsInstallTips.Count()).ToArray(), 100))
                    {
                        hxResult.AlarmInfo = Multilingual.GetString("ReturnFail");
                        return hxResult;
                    }
                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                }

                //1. 移动夹手远离
                var gripperTravelPosition = this._grippersComp.Axes.First(axis => axis.Name == axisSet.GripperTravelAxis).Position;
                var awayAxisPosition = this._axesComp.Axes.First(axis => axis.Name == axisSet.GripperAwayAxis).Position;
                // Only a positive away offset larger than 0.01 is driven back to 0; a zero or
                // negative position is left where it is.
                if (awayAxisPosition > 0 && Math.Abs(awayAxisPosition) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { axisSet.GripperAwayAxis }, true);
                    if (!this._axesComp.MoveAbsEx(axisSet.GripperAwayAxis, 0f, 100, true, 60))
                    {
                        hxResult.AlarmInfo = Multilingual.GetString("TipStatus2");
                        return hxResult;
                    }
                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                }

                var powerAxisPosition = this._axesComp.Axes.First(axis => axis.Name == axisSet.PowerZAxis).Position;
                var gripper = (HXGripper)this._grippersComp.GetGripper(axisSet.Gripper);
                // The gripper clearing steps run only when the target X is beyond the gripper's
                // lower limit.
                if (param.PositionX > gripper.LowerLimit)
                {
                    // 有电管时
                    if (!this.isGriped)
                    {
                        // When the gripper is not marked as gripping but an object is detected in
                        // hand, the power axis is stopped back to 0 if it is more than 0.1 from
                        // zero.
                        bool objectInHand = false;
                        var checkOk = this._grippersComp.CheckObjectInHand(axisSet.Gripper, false, ref objectInHand, true);
                        if (checkOk && objectInHand)
                        {
                            var powerAxis = _grippersComp.Axes.First(axis => axis.Name == axisSet.GripperPowerAxis);
                            if (Math.Abs(powerAxis.Position) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.GripperPowerAxis }, true);
                                if (!this._grippersComp.StopMove(axisSet.Gripper, 0f, 100, 30f, 10))
                                {
                                    hxResult.AlarmInfo = Multilingual.GetString("GunTipInTools");
                                    return hxResult;
                                }
                                if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                            }
                        }
                    }

                    // The power Z axis is sent to the gripper's upper limit unless it is already
                    // within 0.01 of it.
                    if (Math.Abs(powerAxisPosition - gripper.UpperLimit) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisSet.PowerZAxis }, true);
                        if (!this._axesComp.MoveAbsEx(axisSet.PowerZAxis, gripper.UpperLimit, 100, true, 60))
                        {
                            hxResult.AlarmInfo = Multilingual.GetString("PowerZInTools");
                            return hxResult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                    }

                    //3. 移动夹手到目标位置
                    if (Math.Abs(gripperTravelPosition - gripper.ReleasePosition) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.GripperTravelAxis }, true);
                        if (!this._grippersComp.MoveAbsEx(axisSet.Gripper, gripper.ReleasePosition, 100, 0f, 60))
                        {
                            hxResult.AlarmInfo = Multilingual.GetString("GripperPostion1FailRetry");
                            return hxResult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                    }
                }

                // 判断抽屉
                this.globalCultureDishDistance = 0;
                this.localCultureDishDistance = 0;
                if (param.isCanDowning)
                {
                    this.globalCultureDishDistance = 0;
                    this.localCultureDishDistance = 0;
                    // The layout must have an entry in the distance map, otherwise the drawer
                    // check fails.
                    if (!this.globalCultureDistanceMap.ContainsKey(param.LayoutName))
                    {
                        hxResult.AlarmInfo = Multilingual.GetString("ExceptionCheckDrawer") + param.LayoutName;
                        return hxResult;
                    }
                    // The measuring device is looked up by the Multilingual string "TipStatus1".
                    var measureAxisName = Multilingual.GetString("TipStatus1");
                    var hxDistaneMeasure = (HXDistaneMeasure)this._distaneMeasuresComp.GetDistaneMeasure(measureAxisName);
                    if (hxDistaneMeasure == null)
                    {
                        hxResult.AlarmInfo = Multilingual.GetString("TipStatus0");
                        return hxResult;
                    }

                    // 使用最低的距离
                    this.globalCultureDishDistance = this.globalCultureDistanceMap[param.LayoutName].Values.Max();
                    this.localCultureDishDistance = this.globalCultureDishDistance;
                    Console.WriteLine(string.Format(Multilingual.GetString("Formatlog13"), this.globalCultureDishDistance));

                    // The start z is the stored distance minus the live measurement. For example,
                    // map values 50 and 52 give 52, and a reading of 30 gives a start z of 22.
                    startTipPos = new DriverLibrary.Point3D(param.PositionX, param.PositionY, this.localCultureDishDistance - (float)hxDistaneMeasure.GetDistance(), 0f);
                    selectTipPoss = param.tipsPosarr.Select(index => this._tipsComp.tips.GetPoint(index, startTipPos)).ToArray();
                    // Because the local and global distances are equal here, their difference is
                    // zero and each z is simply the point's z.
                    param.PositionZs = selectTipPoss.Select(p => p.z + this.localCultureDishDistance - this.globalCultureDishDistance).ToArray();
                    Console.WriteLine(string.Format(Multilingual.GetString("Formatlog14"), param.PositionZs));
                }

                //逐个枪头位置的高度
                param.PositionZs = param.PositionZs.Select(z => z + this.globalCultureDishDistance).ToArray();
                Console.WriteLine(string.Format(Multilingual.GetString("AllTipDistFromCulture"), param.PositionZs));
                needMoveAxises = new List<AxisPos>();
                // Only the deepest target is range-checked, and it is checked against the first
                // tip Z axis.
                needMoveAxises.Add(new AxisPos(axisSet.TipZAxes[0], param.PositionZs.Max()));
                if (!CheckTipPosIsInRange(needMoveAxises, hxResult, out hxResult)) return hxResult;

                // 检查枪头之间距离
                var separation = param.TipsSeparation;
                // The requested spacings are compared index by index with the current ones, and
                // any difference above 0.1 counts as a change.
                var currentSeparation = _tipsComp.tips.SeparationDistance;
                var firstTipYPosition = this._tipsComp.GetAxis(axisSet.TipYAxes[param.tipsPosarr[0] - 1]).Position;
                var hasChange = false;
                for (int i = 0; i < separation.Length; i++)
                {
                    if (Math.Abs(separation[i] - currentSeparation[i]) > 0.1) { hasChange = true; break; }
                }
                #region Y轴移动
                // Y is moved only if the first selected tip's Y is more than 0.1 off target or the
                // spacing changed; both are applied in one call.
                if (Math.Abs(firstTipYPosition - selectTipPoss[0].y) > 0.1 || hasChange)
                {
                    SetCurrentMoveTipNames(axisSet.TipYAxes, true);
                    if (!this._tipsComp.MoveAbsEx(selectTipPoss[0].y, separation, 100))
                    {
                        hxResult.AlarmInfo = Multilingual.GetString("MoveYFail");
                        return hxResult;
                    }
                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                }
                #endregion

                // 移动夹手轴
                SetCurrentMoveAxisNames(new string[] { axisSet.XAxis }, true);
                // X is moved after Y spacing and before lowering, so the tips go down already
                // above their targets.
                if (!this._axesComp.MoveAbsEx(axisSet.XAxis, param.PositionX, 100, true, 60))
                {
                    hxResult.AlarmInfo = Multilingual.GetString("LiquidTipFailGripperAxes");
                    return hxResult;
                }
                if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;

                #region 移动到Z轴底层
                SetCurrentMoveTipNames(selTipNames, true);
                // Each selected tip is lowered to its own z, pairing selTipNames and PositionZs by
                // order.
                if (!this._tipsComp.MoveAbsZ(selTipNames, param.PositionZs, 100))
                {
                    hxResult.AlarmInfo = Multilingual.GetString("BottomFail");
                    return hxResult;
                }
                if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                #endregion

                // Pauses for DelayTime milliseconds with the tips at the bottom.
                Thread.Sleep(param.DelayTime);

                // 安装枪头
                #region 移动夹手移动轴 开始装枪头
                if (param.OffsetX != 0)
                {
                    SetCurrentMoveAxisNames(new string[] { axisSet.XAxis }, true);
                    // The X offset is applied relative to PositionX at the reduced speed of 30.
                    if (!this._axesComp.MoveAbsEx(axisSet.XAxis, param.PositionX + param.OffsetX, 30, true, 60))
                    {
                        hxResult.AlarmInfo = Multilingual.GetString("LiquidTipFailGripperAxes");
                        return hxResult;
                    }
                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                }
                #endregion
                #region 移动Y轴装枪头
                if (param.OffsetY != 0)
                {
                    SetCurrentMoveTipNames(axisSet.TipYAxes, true);
                    // The sign of the Y offset flips with IsReverseY. For example, y 100 with
                    // offset 2 gives 102, or 98 when IsReverseY is set.
                    if (!this._tipsComp.MoveAbsEx(selectTipPoss[0].y + (IsReverseY ? -1f : 1f) * param.OffsetY, separation, 30))
                    {
                        hxResult.AlarmInfo = Multilingual.GetString("MoveYFail");
                        return hxResult;
                    }
                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                }
                #endregion

                #region 恢复Z轴原点
                SetCurrentMoveTipNames(selTipNames, true);
                // Raises only the selected tips back to SafeZ, one value per selected tip.
                if (!this._tipsComp.MoveAbsZ(selTipNames, Enumerable.Repeat(param.SafeZ, selTipNames.Count()).ToArray(), 100))
                {
                    hxResult.AlarmInfo = Multilingual.GetString("ReturnFail");
                    return hxResult;
                }
                if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                #endregion

                // The mount check is repeated after raising, with the same alarm format as before
                // the moves.
                if (!_tipsComp.CheckTipMound(selTipNames, true, ref isChecked, ref moundTips) || !isChecked)
                {
                    hxResult.AlarmInfo = string.Format("{0}:{1}", Multilingual.GetString("ExistGunTipDir"), string.Join(",", moundTips));
                    return hxResult;
                }

                #endregion
                // 完毕
                hxResult.Result = ResultType.Success;
                return hxResult;
            }
            catch (Exception ex)
            {
                // Any exception becomes the alarm text, and Result stays Fail.
                hxResult.AlarmInfo = ex.ToString();
                return hxResult;
            }

            finally
            {
                // Signals the token given to the emergency-stop monitor on every exit path.
                cancellationTokenSource.Cancel();
                try
                {
                    if (task != null)
                    {
                        // Waits for the monitor to finish before returning; any exception from the
                        // wait is discarded so it cannot replace the result.
                        task.Wait();
                    }
                }
                catch (Exception)
                {
                }
                // Logs the final result, including early returns and exceptions.
                Console.WriteLine(Multilingual.GetString("Formatlog10") + JsonConvert.SerializeObject(hxResult));
            }
        }
        #endregion
    }
}
