/*
 * Moves a transfer arm through a checked sequence that carries a plate into a slot, and switches
 * the output named "uvcontrol" on or off. Place first rejects the call if the machine is
 * disconnected, uninitialised, not homed or emergency-stopped, and checks every target position
 * against its range. It then opens the rack branch on a background task while the arm clears its
 * approach, and waits for that task before pushing in. Which of two motion sequences runs depends
 * on whether any offset is set. Each step is followed by an interrupt check and an in-hand sensor
 * check, and the first failure returns a result marked Fail.
 */
using DriverLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachineNucleicAcid_1 : MachineBase
    {
        /// <summary>
        /// Returns an HxResult that stays Fail unless the whole sequence finishes. The grip and
        /// extend axes are taken by position from the axis sets, so their order there sets which
        /// physical axes move.
        /// </summary>
        public override HxResult Place(GripTransportMParam param)
        {
            // Called before any Translate call so that every message built below uses the current
            // language setting.
            SetLanguage();
            // Every early return hands back this object with Result still Fail and AlarmInfo set.
            // Only the success line near the end changes Result.
            var res = new HxResult()
            {
                Information = Translate("移载机械手开始放板。参数 板类型：{0} {1} {2} 位 {3} 平台", param.PlatType, param.LeftOrRight, param.MorS, param.Num),
                Result = ResultType.Fail
            };
            Task openRacBeanchTask = null;
            // Serves twice: as the distance short of YPos where a pre-move stops, and as the
            // threshold YPos must clear before that pre-move is made.
            float sucessFlagCheckLen = 20.0f;
            // Its token is passed to the rack-branch task and cancelled in finally. Cancelling
            // only keeps a task that has not yet started from running.
            CancellationTokenSource cs = new CancellationTokenSource();
            bool ret = false;
            // Clears the shared interrupt command at the start of each place. The
            // CheckAndResponseInterruptSignal calls after each motion are the points where the
            // sequence can stop early.
            currentInterruptCammand = InterruptCammand.None;
            Log(Translate("移载机械手开始放板。参数 {0}"), param);
            try
            {
                #region 初始判断
                // Connection, initialisation, homing and emergency stop are checked in this order,
                // and only the first failing check is reported.
                if (!this.Connected)
                {
                    res.AlarmInfo = base.GetConnectInfo();
                    return res;
                }
                if (!this.isInitialize)
                {
                    res.AlarmInfo = Translate("机械手未初始化！");
                    return res;
                }
                if (!this.isHome)
                {
                    res.AlarmInfo = Translate("机械手未回零！");
                    return res;
                }
                if (this.isEMGStop)
                {
                    res.AlarmInfo = Translate("当前设备已急停，请复位后继续操作！");
                    return res;
                }
                // ElementAt throws if AxisSets holds fewer items than the index needs. That
                // exception reaches the catch below, so the null check covers only a null entry.
                var gripAxis = this._axesComp.AxisSets.ElementAt(1);
                if (gripAxis == null)
                {
                    res.AlarmInfo = Translate("参数未配置！");
                    return res;
                }
                var extendAxis = this._axesComp.AxisSets.ElementAt(2);
                if (extendAxis == null)
                {
                    res.AlarmInfo = Translate("参数未配置！");
                    return res;
                }
                this._axesComp.StopAsix(2);
                this._axesComp.SetAxisloadOn(7, true);
                // First throws when no gripper axis has the same name as the grip axis set, and
                // that exception also ends in the catch block.
                var gripConfig = this._grippersComp.Axes.First(t => t.Name == gripAxis.name);
                //计算夹爪抓紧轴的位置
                var griperAxisPos = param.YPos - this._grippersComp.GetThickness(gripAxis.name) + param.GripBoardThinckness * 2;
                // Checks the grip target computed as YPos minus the configured thickness plus
                // twice the board thickness. For example, YPos 50, thickness 10 and board
                // thickness 3 give 46, which must lie between 0 and AxisRange inclusive.
                if (griperAxisPos < 0 || griperAxisPos > gripConfig.AxisRange)
                {
                    res.AlarmInfo = Translate("计算的夹爪轴位置超出范围！");
                    return res;
                }

                //判断抓取高度是否比接近高度高。
                if (param.GripPos > param.NearPos)
                {
                    // Only a GripPos strictly greater than NearPos is rejected. Equal values pass.
                    res.AlarmInfo = Translate("当前抓取设定的抓取高度位置比接近高度小！");
                    return res;
                }

                //夹爪轴位置只需检查一次
                List<AxisPos> gripperCheckPos = new List<AxisPos>();
                // ZPos is checked against the gripper range only when CheckGripperPitch returns
                // true. Otherwise an empty list is passed.
                if (_grippersComp.CheckGripperPitch()) gripperCheckPos.Add(new AxisPos(gripConfig.Name, param.ZPos));
                // The out parameter replaces res, so any alarm text set by the check is what gets
                // returned.
                if (!CheckGripperPosIsInRange(gripperCheckPos, res, out res))
                {
                    return res;
                }

                // Both extend targets and both grip-axis heights are checked here, before anything
                // moves. ZPos and the offset-adjusted targets are not part of this list.
                List<AxisPos> axisCheckPos = new List<AxisPos>();
                axisCheckPos.Add(new AxisPos(extendAxis.name, param.YNearPos));
                axisCheckPos.Add(new AxisPos(extendAxis.name, param.YPos));
                axisCheckPos.Add(new AxisPos(gripAxis.name, param.NearPos));
                axisCheckPos.Add(new AxisPos(gripAxis.name, param.GripPos));
                if (!CheckAxisPosIsInRange(axisCheckPos, res, out res))
                {
                    return res;
                }
                #endregion

                // Opening the rack branch runs alongside the first arm motions and is awaited before the plate is pushed in.
                // It is started only after every precondition has passed, so an early rejection
                // never touches the rack.
                openRacBeanchTask = Task.Factory.StartNew(() =>
                {
                    // Any exception thrown here stays inside the task until Wait is called further
                    // down.
                    OpenRackBranch();
                }, cs.Token);

                #region 动作开始
                //尝试取板，判断夹爪上是否已有板，如已取板不允许报错退出
                bool checkOk = _grippersComp.CheckObjectInHand(gripAxis.name, true, ref ret, true);

                // Both must hold: checkOk for the sensor read itself and ret for the state it reports.
                // Either being false aborts the place.
                if (!checkOk || !ret)
                {
                    res.AlarmInfo = Translate("CheckObjectInHand操作失败！");
                    return res;
                }

                // gripHxAxis is kept so that its live ActualPosition can be read again at the
                // GrabPlate step.
                var gripHxAxis = this._axesComp.Axes.First(t => t.Name == gripAxis.name);
                var gripActualPos = gripHxAxis.AxisStatus.ActualPosition;
                // The axis is driven back to 0 only when its position is positive and more than
                // 0.01 from zero. For example, 0.005 or any negative reading skips the move.
                if (gripActualPos > 0 && Math.Abs(gripActualPos) > 0.01)
                {
                    // The moving axis names are recorded before each motion call, and each new
                    // call replaces the previous list.
                    this.SetCurrentMoveAxisNames(new string[] { gripConfig.Name });
                    ret = this._axesComp.MoveAsixPos(gripAxis.name, 0, param.Speed, true);
                    if (!ret)
                    {
                        res.AlarmInfo = Translate("移载机械手夹爪轴移动出错！");
                        return res;
                    }
                    // Runs after each completed motion. Returning here keeps the failed or
                    // interrupted result that the check wrote.
                    if (!CheckAndResponseInterruptSignal(res, out res))
                    {
                        return res;
                    }
                }

                var extendHxAxis = this._axesComp.Axes.First(t => t.Name == extendAxis.name);
                var extendActualPos = extendHxAxis.AxisStatus.ActualPosition;
                // The extend axis is pulled back to YNearPos only if it is more than 0.01 beyond
                // it. A reading at or before YNearPos is left as it is.
                if (extendActualPos > param.YNearPos && Math.Abs(extendActualPos - param.YNearPos) > 0.01)
                {
                    this.SetCurrentMoveAxisNames(new string[] { extendAxis.name });
                    ret = this._axesComp.MoveAsixPos(extendAxis.name, param.YNearPos, param.Speed, true);
                    if (!ret)
                    {
                        res.AlarmInfo = Translate("移载机械手移动轴移动出错！");
                        return res;
                    }

                    if (!CheckAndResponseInterruptSignal(res, out res))
                    {
                        return res;
                    }

                    //检测夹爪上是否已有板、
                    checkOk = _grippersComp.CheckObjectInHand(gripAxis.name, true, ref ret, true);
                    if (!checkOk || !ret)
                    {
                        res.AlarmInfo = Translate("CheckObjectInHand操作失败！");
                        return res;
                    }
                }

                // Blocks until the rack branch has opened, so the plate is never pushed in before
                // then. If the task faulted, Wait throws an AggregateException, which the catch
                // turns into alarm text.
                openRacBeanchTask.Wait();

                // A single nonzero offset selects the offset sequence. For example, OffsetY 0.5
                // with all other offsets at 0 still takes this branch.
                if (!(param.OffsetZ == 0 && param.OffsetY == 0 && param.OffsetGrip == 0 && param.OffsetTailFrameGrip == 0))
                {
                    this.SetCurrentMoveAxisNames(new string[] { extendAxis.name, gripAxis.name });
                    // The axis names and the target positions are paired by order: extend goes to
                    // YPos+OffsetY and the grip axis goes to ZPos+OffsetZ.
                    ret = this._axesComp.MoveAsixPos(extendAxis.name, gripAxis.name,
                        param.YPos + param.OffsetY, param.ZPos + param.OffsetZ, param.Speed, true);
                    if (!ret)
                    {
                        res.AlarmInfo = Translate("移载机械手移动轴移动出错！");
                        return res;
                    }
                    if (!CheckAndResponseInterruptSignal(res, out res))
                    {
                        return res;
                    }

                    //检测夹爪上是否已有板、
                    checkOk = _grippersComp.CheckObjectInHand(gripAxis.name, true, ref ret, true);
                    if (!checkOk || !ret)
                    {
                        res.AlarmInfo = Translate("CheckObjectInHand操作失败！");
                        return res;
                    }

                    this.SetCurrentMoveAxisNames(new string[] { gripAxis.name });
                    // Drives the grip axis to YPos plus OffsetGrip. This target is built from
                    // YPos, not ZPos.
                    ret = this._axesComp.MoveAsixPos(gripAxis.name, param.YPos + param.OffsetGrip, param.Speed, true);
                    if (!ret)
                    {
                        res.AlarmInfo = Translate("移载机械手移动轴移动出错！");
                        return res;
                    }

                    if (!CheckAndResponseInterruptSignal(res, out res))
                    {
                        return res;
                    }

                    //检测夹爪上是否已有板、
                    checkOk = _grippersComp.CheckObjectInHand(gripAxis.name, true, ref ret, true);
                    if (!checkOk || !ret)
                    {
                        res.AlarmInfo = Translate("CheckObjectInHand操作失败！");
                        return res;
                    }
                    //抓取 并检查是否抓紧上
                    this.SetCurrentMoveAxisNamesOfGripper(new string[] { gripConfig.Name });
                    // The gripper closes to the griperAxisPos computed and range-checked during
                    // the precondition stage.
                    ret = this._grippersComp.GrabBoard(gripAxis.name, griperAxisPos, param.Speed, 100, 60);
                    if (!ret)
                    {
                        res.AlarmInfo = Translate("移载机械手夹取旧板出错！");
                        return res;
                    }

                    if (!CheckAndResponseInterruptSignal(res, out res))
                    {
                        return res;
                    }

                    // From here on, after each grab, the in-hand check is called with false as its
                    // second argument instead of true.
                    checkOk = _grippersComp.CheckObjectInHand(gripAxis.name, false, ref ret, true);
                    if (!checkOk || !ret)
                    {
                        res.AlarmInfo = Translate("CheckObjectInHand操作失败！");
                        return res;
                    }
                    //抓取后退
                    this.SetCurrentMoveAxisNames(new string[] { extendAxis.name });
                    // Moves the extend axis to YPos+OffsetGrip before the arm returns to the
                    // offset Y/Z pose.
                    ret = this._axesComp.MoveAsixPos(extendAxis.name, param.YPos + param.OffsetGrip, param.Speed, true);
                    if (!ret)
                    {
                        res.AlarmInfo = Translate("移载机械手移动轴移动出错！");
                        return res;
                    }

                    if (!CheckAndResponseInterruptSignal(res, out res))
                    {
                        return res;
                    }
                    //推入皮筋齿条
                    this.SetCurrentMoveAxisNames(new string[] { gripAxis.name, extendAxis.name });
                    // The names here list the grip axis first, so the positions follow the same
                    // order: ZPos+OffsetZ, then YPos+OffsetY.
                    ret = this._axesComp.MoveAsixPos(gripAxis.name, extendAxis.name,
                        param.ZPos + param.OffsetZ, param.YPos + param.OffsetY, param.Speed, true);
                    if (!ret)
                    {
                        res.AlarmInfo = Translate("移载机械手移动轴移动出错！");
                        return res;
                    }

                    if (!CheckAndResponseInterruptSignal(res, out res))
                    {
                        return res;
                    }

                    //夹爪靠向板子
                    if (param.YPos - sucessFlagCheckLen > sucessFlagCheckLen)
                    {
                        // The full-speed approach is made only when YPos is greater than 40, which
                        // is twice the check length. For example, YPos 100 stops at 80, while YPos
                        // 40 skips it and the whole push is slow. No interrupt check follows this
                        // move.
                        this.SetCurrentMoveAxisNames(new string[] { extendAxis.name });
                        ret = this._axesComp.MoveAsixPos(extendAxis.name, param.YPos - sucessFlagCheckLen, param.Speed, true);
                        if (!ret)
                        {
                            res.AlarmInfo = Translate("移载机械手移动轴移动出错！");
                            return res;
                        }
                    }
                    //慢速推入
                    ret = this._axesComp.MoveAsixPos(extendAxis.name, param.YPos, (int)(param.Speed * 0.5), true);
                    // The slow push used the speed halved and truncated by the int cast, so 25
                    // becomes 12. A failure here is reported like any other axis move.
                    if (!ret)
                    {
                        res.AlarmInfo = Translate("移载机械手移动轴移动出错！");
                        return res;
                    }
                    if (!CheckAndResponseInterruptSignal(res, out res))
                    {
                        return res;
                    }

                    //检测夹爪上是否已有板、
                    checkOk = _grippersComp.CheckObjectInHand(gripAxis.name, true, ref ret, true);
                    if (!checkOk || !ret)
                    {
                        res.AlarmInfo = Translate("CheckObjectInHand操作失败！");
                        return res;
                    }
                    //夹板
                    this.SetCurrentMoveAxisNamesOfGripper(new string[] { gripConfig.Name });
                    // The position passed is the grip axis reading cached in gripHxAxis, taken now, not
                    // griperAxisPos.
                    ret = this._grippersComp.GrabPlate(gripAxis.name, gripHxAxis.AxisStatus.ActualPosition, param.Speed, 100, 60);
                    if (!ret)
                    {
                        res.AlarmInfo = Translate("移载机械手移动轴移动出错！");
                        return res;
                    }
                    if (!CheckAndResponseInterruptSignal(res, out res))
                    {
                        return res;
                    }
                    // Confirms the sensor state after GrabPlate, using the same false argument as
                    // after GrabBoard.
                    checkOk = _grippersComp.CheckObjectInHand(gripAxis.name, false, ref ret, true);
                    if (!checkOk || !ret)
                    {
                        res.AlarmInfo = Translate("CheckObjectInHand操作失败！");
                        return res;
                    }
                    //夹板补动
                    this.SetCurrentMoveAxisNames(new string[] { extendAxis.name });
                    // Extends again to YPos+OffsetGrip once the plate is clamped.
                    ret = this._axesComp.MoveAsixPos(extendAxis.name, param.YPos + param.OffsetGrip, param.Speed, true);
                    if (!ret)
                    {
                        res.AlarmInfo = Translate("移载机械手移动轴移动出错！");
                        return res;
                    }
                    if (!CheckAndResponseInterruptSignal(res, out res))
                    {
                        return res;
                    }

                    //夹爪后退
                    this.SetCurrentMoveAxisNames(new string[] { gripAxis.name, extendAxis.name });
                    // Returns both axes to the offset-adjusted Y/Z pose before rising.
                    ret = this._axesComp.MoveAsixPos(gripAxis.name, extendAxis.name,
                        param.ZPos + param.OffsetZ, param.YPos + param.OffsetY, param.Speed, true);
                    if (!ret)
                    {
                        res.AlarmInfo = Translate("移载机械手移动轴移动出错！");
                        return res;
                    }
                    if (!CheckAndResponseInterruptSignal(res, out res))
                    {
                        return res;
                    }

                    //移载上升
                    this.SetCurrentMoveAxisNames(new string[] { gripAxis.name });
                    // Only the offset sequence ends by raising the grip axis to NearPos. The other
                    // sequence finishes at YNearPos without this move.
                    ret = this._axesComp.MoveAsixPos(gripAxis.name, param.NearPos, param.Speed, true);
                    if (!ret)
                    {
                        res.AlarmInfo = Translate("移载机械手移动轴移动出错！");
                        return res;
                    }
                    if (!CheckAndResponseInterruptSignal(res, out res))
                    {
                        return res;
                    }
                }
                else
                {
                    // Used when every offset is exactly 0. It moves straight to YPos/ZPos with no
                    // offset compensation.
                    this.SetCurrentMoveAxisNames(new string[] { extendAxis.name, gripAxis.name });
                    ret = this._axesComp.MoveAsixPos(extendAxis.name, gripAxis.name,
                        param.YPos, param.ZPos, param.Speed, true);
                    if (!ret)
                    {
                        res.AlarmInfo = Translate("移载机械手移动轴移动出错！");
                        return res;
                    }
                    if (!CheckAndResponseInterruptSignal(res, out res))
                    {
                        return res;
                    }

                    //检测夹爪上是否已有板、
                    checkOk = _grippersComp.CheckObjectInHand(gripAxis.name, true, ref ret, true);
                    if (!checkOk || !ret)
                    {
                        res.AlarmInfo = Translate("CheckObjectInHand操作失败！");
                        return res;
                    }

                    // When YPos is greater than 40, both legs run at full speed, first to YPos-20
                    // and then to YPos, each followed by an interrupt check. Otherwise one
                    // half-speed move goes straight to YPos.
                    if (param.YPos - sucessFlagCheckLen > sucessFlagCheckLen)
                    {
                        //模组轴先去针对性测长报感应位置
                        this.SetCurrentMoveAxisNames(new string[] { extendAxis.name });
                        ret = this._axesComp.MoveAsixPos(extendAxis.name, param.YPos - sucessFlagCheckLen, param.Speed, true);
                        if (!ret)
                        {
                            res.AlarmInfo = Translate("移载机械手移动轴移动出错！");
                            return res;
                        }
                        if (!CheckAndResponseInterruptSignal(res, out res))
                        {
                            return res;
                        }

                        ret = this._axesComp.MoveAsixPos(extendAxis.name, param.YPos, param.Speed, true);
                        if (!ret)
                        {
                            res.AlarmInfo = Translate("移载机械手移动轴移动出错！");
                            return res;
                        }
                        if (!CheckAndResponseInterruptSignal(res, out res))
                        {
                            return res;
                        }

                    }
                    else
                    {
                        //推入皮筋齿条 慢速推入
                        ret = this._axesComp.MoveAsixPos(extendAxis.name, param.YPos, (int)(param.Speed * 0.5), true);
                        if (!ret)
                        {
                            res.AlarmInfo = Translate("移载机械手移动轴移动出错！");
                            return res;
                        }
                        if (!CheckAndResponseInterruptSignal(res, out res))
                        {
                            return res;
                        }
                    }

                    //检测夹爪上是否已有板、
                    checkOk = _grippersComp.CheckObjectInHand(gripAxis.name, true, ref ret, true);
                    if (!checkOk || !ret)
                    {
                        res.AlarmInfo = Translate("CheckObjectInHand操作失败！");
                        return res;
                    }

                    this.SetCurrentMoveAxisNamesOfGripper(new string[] { gripConfig.Name });
                    // Uses the same precomputed griperAxisPos as the offset sequence.
                    ret = this._grippersComp.GrabBoard(gripAxis.name, griperAxisPos, param.Speed, 100, 60);
                    if (!ret)
                    {
                        res.AlarmInfo = Translate("移载机械手夹取旧板出错！");
                        return res;
                    }
                    if (!CheckAndResponseInterruptSignal(res, out res))
                    {
                        return res;
                    }

                    checkOk = _grippersComp.CheckObjectInHand(gripAxis.name, false, ref ret, true);
                    if (!checkOk || !ret)
                    {
                        res.AlarmInfo = Translate("CheckObjectInHand操作失败！");
                        return res;
                    }

                    this.SetCurrentMoveAxisNames(new string[] { extendAxis.name });
                    // Finishes by retracting the extend axis to YNearPos. The grip axis is left at
                    // ZPos.
                    ret = this._axesComp.MoveAsixPos(extendAxis.name, param.YNearPos, param.Speed, true);
                    if (!ret)
                    {
                        res.AlarmInfo = Translate("移载机械手移动轴移动出错！");
                        return res;
                    }
                    if (!CheckAndResponseInterruptSignal(res, out res))
                    {
                        return res;
                    }
                }
                // Reached only after every motion, grab and sensor check in the chosen sequence
                // has passed.
                res.Result = ResultType.Success;
                // Cleared only on success. Every failed return leaves isGriped as it was.
                this.isGriped = false;
                #endregion
                return res;
            }
            catch (Exception e)
            {
                // Catches failures raised anywhere in the sequence, including ElementAt, First and
                // the AggregateException from Wait. The full exception text becomes the alarm, and
                // Result stays Fail.
                res.AlarmInfo = e.ToString();
                return res;
            }
            finally
            {
                // Runs on every return path. A rack-branch task that is already running is not
                // stopped by this.
                cs.Cancel();
                try
                {
                    // Task.Dispose throws when the task has not completed, which can happen after
                    // an early return that came before Wait. The empty catch keeps that from
                    // replacing the result.
                    if (openRacBeanchTask != null) openRacBeanchTask.Dispose();
                }
                catch (Exception) { }
                // Logs the final res for success, rejection and exception alike.
                Log(Translate("移载机械手结束放板。参数 {0}"), res);
            }
        }

        /// <summary>
        /// status 0 switches the output off and any other value, negatives included, switches it
        /// on. id appears only in the information text.
        /// </summary>
        public override HxResult SterilizingLamp(int status, int id = 1)
        {
            HxResult ret = new HxResult();
            SetLanguage();

            ret.Information = Translate("设置杀毒灯开关操作{0}紫外线灯{1}", status.ToString(), id.ToString());
            ret.Result = ResultType.Fail;


            bool lampSetOk = true;
            // This log line passes its format string untranslated, unlike the closing log.
            Log("设置杀毒灯{0}", status);
            try
            {
                // Checking for null first keeps the IsConnected and GetComCardNames calls below
                // from running on a null reference.
                if (this._axesComp == null)
                {
                    ret.AlarmInfo = Translate("设备未初始化");
                    return ret;
                }
                if (this._axesComp == null || !this._axesComp.IsConnected)
                {
                    ret.AlarmInfo = Translate("设备未连接{0}", this._axesComp.GetComCardNames());
                    return ret;
                }
                 // The result of SetAxisloadOn decides success. lampSetOk starts as true but is
                 // always overwritten on this line.
                 if (status == 0) lampSetOk = this._axesComp.SetAxisloadOn("uvcontrol", false);
                 else lampSetOk = this._axesComp.SetAxisloadOn("uvcontrol", true);

                // The same alarm text is used whether the lamp was being switched on or off.
                if (!lampSetOk)
                {
                    ret.AlarmInfo = Translate("设置点灯控制开灯失败");
                    return ret;
                }
                // Success is set only after the output call returned true.
                ret.Result = ResultType.Success;

                 
                return ret;
            }
            catch (Exception e)
            {
                // Any exception is returned as alarm text, with Result left as Fail.
                ret.AlarmInfo = e.ToString();
                return ret;
            }
            finally
            {
                // Runs on every exit, including the early returns, and logs the final result.
                Log(Translate("设置杀毒灯操作结束。。参数 {0}"),  ret);
            }
        }

    }
}
