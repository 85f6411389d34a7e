/*
 * Unloads the chosen tips of one arm. First it validates the request and checks the target
 * positions against the axis ranges. Then it raises the tips to a safe Z, retracts the arm axis,
 * parks the gripper if needed, sets the work Z axis, moves R/X to the drop point, lowers the tips
 * and drops them. It can then run an offset and lift pass, raises the tips again and checks their
 * mount state. After every motion step CheckAndResponseInterruptSignal may end the call early. A
 * light-flicker task runs from the range checks until the finally block cancels it and waits for
 * it. ret starts as Fail and becomes Success only after the last check passes, so every early
 * return reports failure with an alarm text.
 */
using DriverLib;
using DriverLibrary;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachineX3 : MachineBase
    {
        /// <summary>
        /// NoInlining keeps this method as its own frame in stack traces, so an exception logged by
        /// the catch block names UnloadTip.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult UnloadTip(UnloadTipsMParamSH param)
        {
            this.SetLanguage();
            // ret stays Fail on every path except the final one, so each guard only has to fill
            // AlarmInfo before it returns.
            HxResult ret = new HxResult
            {
                Result = ResultType.Fail,
                Information = "UnloadTip" + param.ArmId.ToString()
            };
            bool stateMatched = false;
            Task task = null;
            // The token is shared with the light-flicker task started later; the finally block
            // cancels it on every exit path, including early returns and exceptions.
            CancellationTokenSource cts = new CancellationTokenSource();
            // The shared static interrupt command is reset to None at the start of each call,
            // before any motion begins.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            // The JSON round trip logs the request and replaces param with a fresh deserialized
            // object, so the TipPosZ/TipPosX/TipPosY values written below go into that copy and
            // not into the caller's instance.
            string paramJson = JsonConvert.SerializeObject(param);
            this.WriteLineToLog("UnloadTip param: " + paramJson);
            param = JsonConvert.DeserializeObject<UnloadTipsMParamSH>(paramJson);

            // These are the ref holders for CheckSafeMoveZ. The same variables are reused by all
            // three checks, and each call overwrites them, so only the most recent check's results
            // are read.
            bool canMove = false;
            List<int> blockedIndexes = null;
            bool canMoveAll = false;
            float[] allTipsZ = null;
            List<string> fault_info = null;
            bool moveError = false;
            bool ok;
            try
            {
                // The guards run in order (connection, then initialization, then emergency stop),
                // and each returns the failed result at once.
                if (!this.Connected)
                {
                    ret.AlarmInfo = this.GetConnectInfo();
                    return ret;
                }
                if (!this.isInitialize)
                {
                    ret.AlarmInfo = "设备未初始化！";
                    return ret;
                }
                if (this.isEMGStop)
                {
                    ret.AlarmInfo = "设备处于急停状态！";
                    return ret;
                }
                // FindIndex gives -1 when ArmId is unknown, so armIndex is 1-based and 0 means
                // not found; GetAxisSet(0) is then expected to return null.
                int armIndex = this.ArmIds.FindIndex((int i) => i == param.ArmId) + 1;
                AxisSet axisSet = (AxisSet)this._axesComp.GetAxisSet(armIndex);
                // armIndex above ArmNum is rejected even when GetAxisSet returns a set, so only
                // configured arms can be driven.
                if (axisSet == null || armIndex > this.ArmNum)
                {
                    ret.AlarmInfo = "未找到对应的枪头轴";
                    return ret;
                }
                // TipIndex must be non-empty, hold only values ≥ 1 and have no duplicates. For
                // example, [1,3,3] fails on the duplicate and [0,2] fails on the 0. The values are
                // 1-based, since Axes[TipIndex[0] - 1] relies on that.
                if (param.TipIndex.Length == 0 || Enumerable.Any<int>(param.TipIndex, (int o) => o < 1) || Enumerable.Count<int>(Enumerable.Distinct<int>(param.TipIndex)) != param.TipIndex.Length)
                {
                    ret.AlarmInfo = "枪头位置列表为空或列表中含有小于1的值或重复值，请重新检查参数！";
                    return ret;
                }
                // TipSafezPos may not exceed TipZPos[0]. An empty TipZPos throws here, and the
                // catch block turns that into an alarm.
                if (param.TipSafezPos > param.TipZPos[0])
                {
                    ret.AlarmInfo = "枪头位置索引大于当前取枪头位置索引，请重新检查参数！";
                    return ret;
                }
                // WorkAxisZ values below 9 are refused before anything moves.
                if (param.WorkAxisZ < 9f)
                {
                    ret.AlarmInfo = "UnloadTip: " + "WorkAxisZ值小于9，请重新检查参数！";
                    return ret;
                }
                // The start point takes R and X from the request and Z from the first tip's
                // target. GetPosByIndex then derives each selected tip's position from it.
                Point3D start = new Point3D(param.InitPosR, param.InitPosX, param.TipZPos[0], 0f);
                Point3D[] all_tip_positions = Enumerable.ToArray<Point3D>(Enumerable.Select<int, Point3D>(param.TipIndex, (int i) => this.GetPosByIndex(axisSet, start, i)));
                // TipPosZ is the mean Z of the selected tips; for example, Z values 10 and 12 give
                // 11. TipPosX comes from the first tip, and TipPosY keeps one Y per tip in
                // TipIndex order. The log line below records these values.
                param.TipPosZ = Enumerable.Average(Enumerable.Select<Point3D, float>(all_tip_positions, (Point3D m) => m.Z));
                param.TipPosX = all_tip_positions[0].X;
                param.TipPosY = Enumerable.ToArray<float>(Enumerable.Select<Point3D, float>(all_tip_positions, (Point3D o) => o.Y));
                this.WriteLineToLog("UnloadTip tips: " + JsonConvert.SerializeObject(param));
                List<AxisPos> check_axis_pos = new List<AxisPos>();
                check_axis_pos.Add(new AxisPos(axisSet.RAxis, param.InitPosR));
                check_axis_pos.Add(new AxisPos(axisSet.XAxis, param.InitPosX));
                // The check hands back ret through out, so on failure the alarm set by the check
                // is what the caller receives.
                if (!this.CheckAxisPosIsInRange(check_axis_pos, ret, out ret))
                {
                    return ret;
                }
                check_axis_pos.Clear();
                // Only the axis of the first selected tip is range-checked, against both the
                // largest requested Z and the safe Z.
                check_axis_pos.Add(new AxisPos(axisSet.Axes[param.TipIndex[0] - 1], Enumerable.Max(param.TipZPos)));
                check_axis_pos.Add(new AxisPos(axisSet.Axes[param.TipIndex[0] - 1], param.TipSafezPos));
                if (!this.CheckTipPosIsInRange(check_axis_pos, ret, out ret))
                {
                    return ret;
                }
                // The flicker loop runs with a tick value of 20 and SignalNames.MoveStop until cts
                // is cancelled in the finally block.
                task = Task.Factory.StartNew(delegate ()
                {
                    this.FlickerLightsByTick(20, SignalNames.MoveStop, cts.Token);
                }, cts.Token);
                IEnumerable<string> tip_names = Enumerable.Select<int, string>(param.TipIndex, (int i) => axisSet.GetTipName(i));
                // Every axis name in the set is resolved, and only the axes whose AxisControlType
                // is "tip" are kept for the opening safe-Z raise.
                List<HXAxis> z_axes = Enumerable.ToList<HXAxis>(Enumerable.Select<string, HXAxis>(axisSet.Axes, (string i) => this._axesComp.ItemByName(i)));
                List<HXAxis> tip_axes = z_axes.FindAll((HXAxis i) => i.AxisControlType == "tip");
                IEnumerable<string> tip_axis_names = Enumerable.Select<HXAxis, string>(tip_axes, (HXAxis x) => x.AxisName);
                // Before any horizontal motion, the tip-type axes go up to TipSafezPos. If
                // CheckSafeMoveZ says they cannot move as that group, the call falls back to
                // moving every tip in axisSet.TipNames to the same height.
                if (tip_axes.Count > 0)
                {
                    this._tipsComp.CheckSafeMoveZ(tip_axis_names, Enumerable.ToArray<float>(Enumerable.Repeat<float>(param.TipSafezPos, Enumerable.Count<HXAxis>(tip_axes))), ref canMove, ref blockedIndexes, ref canMoveAll, ref allTipsZ);
                    if (canMove)
                    {
                        this.SetCurrentMoveTipNames(tip_axis_names, true);
                        ok = this._tipsComp.MoveAbsZ(tip_axis_names, Enumerable.ToArray<float>(Enumerable.Repeat<float>(param.TipSafezPos, Enumerable.Count<HXAxis>(tip_axes))), 100);
                    }
                    else
                    {
                        this.SetCurrentMoveTipNames(axisSet.TipNames, true);
                        ok = this._tipsComp.MoveAbsZ(axisSet.TipNames, Enumerable.ToArray<float>(Enumerable.Repeat<float>(param.TipSafezPos, Enumerable.Count<string>(axisSet.TipNames))), 100);
                    }
                    if (!ok)
                    {
                        ret.AlarmInfo = "移动枪头Z轴安全位置失败！";
                        return ret;
                    }
                    if (!this.CheckAndResponseInterruptSignal(ret, out ret))
                    {
                        return ret;
                    }
                }
                // The gripper R position is sampled here, before any gripper move. The X position
                // is sampled once just below, and these readings decide which parking moves are
                // needed.
                HXAxis gripperRAxis = Enumerable.First<HXAxis>(this._grippersComp.Axes, (HXAxis i) => i.AxisName == axisSet.GripperRAxis);
                float workAxisR = (float)gripperRAxis.PosActual;
                float armAxisPos = (float)Enumerable.First<HXAxis>(this._axesComp.Axes, (HXAxis i) => i.AxisName == axisSet.ArmAxis).PosActual;
                // A positive arm axis position (beyond 0.01) is driven back to 0 before R/X
                // travel; zero or negative readings leave it where it is.
                if (armAxisPos > 0f && Math.Abs(armAxisPos) > 0.01)
                {
                    this.SetCurrentMoveAxisNames(new string[]
                    {
                        axisSet.ArmAxis
                    }, true);
                    ok = this._axesComp.MoveAbsSCurve(axisSet.ArmAxis, 0f, 100, true, 60);
                    if (!ok)
                    {
                        ret.AlarmInfo = "收Arm电机失败！";
                        return ret;
                    }
                    if (!this.CheckAndResponseInterruptSignal(ret, out ret))
                    {
                        return ret;
                    }
                }
                float workAxisX = (float)Enumerable.First<HXAxis>(this._axesComp.Axes, (HXAxis i) => i.AxisName == axisSet.GripperXAxis).PosActual;
                HXGripper gripper = (HXGripper)this._grippersComp.ItemByName(axisSet.GripperName);
                // The gripper is parked only when the requested R lies beyond the gripper's
                // WorkAreaR. Otherwise the Y, X and R resets are all skipped.
                if (param.InitPosR > gripper.WorkAreaR)
                {
                    // The Y reset runs only when isGriped is false and the hand check succeeds
                    // with a matching state. Y then goes to 0 if it sits more than 0.1 away.
                    if (!this.isGriped)
                    {
                        ok = this._grippersComp.CheckObjectInHand(axisSet.GripperName, false, ref stateMatched, true);
                        if (ok & stateMatched)
                        {
                            HXAxis gripperYAxis = Enumerable.First<HXAxis>(this._grippersComp.Axes, (HXAxis i) => i.AxisName == axisSet.GripperYAxis);
                            if (Math.Abs((float)gripperYAxis.PosActual) > 0.1)
                            {
                                this.SetCurrentMoveAxisNamesOfGripper(new string[]
                                {
                                    axisSet.GripperYAxis
                                }, true);
                                ok = this._grippersComp.MoveAbsAccDccSimple(axisSet.GripperName, 0f, 100, 30f, 10);
                                if (!ok)
                                {
                                    ret.AlarmInfo = "Y轴复位失败！";
                                    return ret;
                                }
                                if (!this.CheckAndResponseInterruptSignal(ret, out ret))
                                {
                                    return ret;
                                }
                            }
                        }
                    }
                    // X returns to SafePosX when it is off by more than 0.01, and R returns to
                    // SafePosR when it is off by more than 0.1. Both compare against the readings
                    // taken before the parking sequence.
                    if (Math.Abs(workAxisX - gripper.SafePosX) > 0.01)
                    {
                        this.SetCurrentMoveAxisNames(new string[]
                        {
                            axisSet.GripperXAxis
                        }, true);
                        ok = this._axesComp.MoveAbsSCurve(axisSet.GripperXAxis, gripper.SafePosX, 100, true, 60);
                        if (!ok)
                        {
                            ret.AlarmInfo = "X轴复位失败！";
                            return ret;
                        }
                        if (!this.CheckAndResponseInterruptSignal(ret, out ret))
                        {
                            return ret;
                        }
                    }
                    if (Math.Abs(workAxisR - gripper.SafePosR) > 0.1)
                    {
                        this.SetCurrentMoveAxisNamesOfGripper(new string[]
                        {
                            axisSet.GripperRAxis
                        }, true);
                        ok = this._grippersComp.MoveAbsAccDccSimple(axisSet.GripperName, gripper.SafePosR, 100, 0f, 60);
                        if (!ok)
                        {
                            ret.AlarmInfo = "R轴复位失败！";
                            return ret;
                        }
                        if (!this.CheckAndResponseInterruptSignal(ret, out ret))
                        {
                            return ret;
                        }
                    }
                }
                float workAxisTipZ = param.WorkAxisZ;
                float axisTipPosZ = (float)this._tipsComp.ItemByName(axisSet.WorkAxisZ).PosActual;
                // The work Z axis moves to the requested WorkAxisZ only when its actual position
                // differs by more than 0.01.
                if (Math.Abs(axisTipPosZ - workAxisTipZ) > 0.01)
                {
                    ok = this._tipsComp.MoveWorkAxisZ(workAxisTipZ, 100);
                    if (!ok)
                    {
                        ret.AlarmInfo = "枪头集合移动失败！";
                        return ret;
                    }
                    if (!this.CheckAndResponseInterruptSignal(ret, out ret))
                    {
                        return ret;
                    }
                }
                this.SetCurrentMoveAxisNames(new string[]
                {
                    axisSet.RAxis,
                    axisSet.XAxis
                }, true);
                // R and X move to the drop position together in one call, at speed 100.
                ok = this._axesComp.MoveAbsSCurve(axisSet.RAxis, axisSet.XAxis, param.InitPosR, param.InitPosX, 100, true);
                if (!ok)
                {
                    ret.AlarmInfo = "Arm电机移动到取枪头位置失败！";
                    return ret;
                }
                if (!this.CheckAndResponseInterruptSignal(ret, out ret))
                {
                    return ret;
                }
                // Lowering has three outcomes. If the selected tips can move alone, they go to
                // TipZPos. If only the full set can move, every tip goes to the allTipsZ heights
                // that CheckSafeMoveZ returned. Otherwise the call fails without moving Z.
                this._tipsComp.CheckSafeMoveZ(tip_names, param.TipZPos, ref canMove, ref blockedIndexes, ref canMoveAll, ref allTipsZ);
                if (canMove)
                {
                    this.SetCurrentMoveTipNames(tip_names, true);
                    ok = this._tipsComp.MoveAbsZ(tip_names, param.TipZPos, 100);
                }
                else if (canMoveAll)
                {
                    this.SetCurrentMoveTipNames(axisSet.TipNames, true);
                    ok = this._tipsComp.MoveAbsZ(axisSet.TipNames, allTipsZ, 100);
                }
                else
                {
                    ret.AlarmInfo = string.Format("Select 索引:{0}，Value:{1}，为系统错误!", "68", "UnloadTip: ");
                    return ret;
                }
                if (!ok)
                {
                    ret.AlarmInfo = "Select 索引:{0}，Value:{1}，为系统错误!";
                    return ret;
                }
                if (!this.CheckAndResponseInterruptSignal(ret, out ret))
                {
                    return ret;
                }
                // The drop acts only on the selected tips, mapped from TipIndex to names the same
                // way as tip_names.
                ok = this._tipsComp.DropTip(Enumerable.Select<int, string>(param.TipIndex, (int i) => axisSet.GetTipName(i)));
                if (!ok)
                {
                    ret.AlarmInfo = "卸枪头失败！";
                    return ret;
                }
                if (!this.CheckAndResponseInterruptSignal(ret, out ret))
                {
                    return ret;
                }
                // With CheckTipStatus set, R/X shift by OffsetR/OffsetX at the slower speed 30,
                // while the tips are still at the drop height.
                if (param.CheckTipStatus)
                {
                    this.SetCurrentMoveAxisNames(new string[]
                    {
                        axisSet.RAxis,
                        axisSet.XAxis
                    }, true);
                    ok = this._axesComp.MoveAbsSCurve(axisSet.RAxis, axisSet.XAxis, param.InitPosR + param.OffsetR, param.InitPosX + param.OffsetX, 30, true);
                    if (!ok)
                    {
                        ret.AlarmInfo = "取枪头失败！";
                        ret.Result = ResultType.Fail;
                        return ret;
                    }
                    if (!this.CheckAndResponseInterruptSignal(ret, out ret))
                    {
                        return ret;
                    }
                    // A LiftHeight of 0 skips the lift. Otherwise each target becomes TipZPos
                    // minus LiftHeight, so a target of 50 with a lift of 5 gives 45.
                    if (param.LiftHeight != 0f)
                    {
                        this.SetCurrentMoveTipNames(tip_names, true);
                        ok = this._tipsComp.MoveAbsZ(tip_names, Enumerable.ToArray<float>(Enumerable.Select<float, float>(param.TipZPos, (float i) => i - param.LiftHeight)), 30);
                        if (!ok)
                        {
                            ret.AlarmInfo = "枪头Z轴安全移动失败！";
                            return ret;
                        }
                    }
                    HXAxis[] axis_tmp = new HXAxis[]
                    {
                        (HXAxis)this._axesComp.ItemByName(axisSet.RAxis),
                        (HXAxis)this._axesComp.ItemByName(axisSet.XAxis)
                    };
                    // R and X must report stopped within the timeout argument 60 with no move
                    // error. Either failure ends the call.
                    if (!this._axesComp.IsMoveStop(axis_tmp, ref moveError, 60, 0, true) | moveError)
                    {
                        ret.AlarmInfo = "取枪头失败！";
                        ret.Result = ResultType.Fail;
                        return ret;
                    }
                    if (!this.CheckAndResponseInterruptSignal(ret, out ret))
                    {
                        return ret;
                    }
                }
                // After the drop, the selected tips go back to TipSafezPos, using the same
                // fallback to the full tip set as the lowering step. If neither move is allowed,
                // the call fails.
                this._tipsComp.CheckSafeMoveZ(tip_names, Enumerable.ToArray<float>(Enumerable.Repeat<float>(param.TipSafezPos, Enumerable.Count<string>(tip_names))), ref canMove, ref blockedIndexes, ref canMoveAll, ref allTipsZ);
                if (canMove)
                {
                    this.SetCurrentMoveTipNames(tip_names, true);
                    ok = this._tipsComp.MoveAbsZ(tip_names, Enumerable.ToArray<float>(Enumerable.Repeat<float>(param.TipSafezPos, Enumerable.Count<string>(tip_names))), 100);
                }
                else if (canMoveAll)
                {
                    this.SetCurrentMoveTipNames(axisSet.TipNames, true);
                    ok = this._tipsComp.MoveAbsZ(axisSet.TipNames, Enumerable.ToArray<float>(Enumerable.Repeat<float>(param.TipSafezPos, axisSet.TipNames.Length)), 100);
                }
                else
                {
                    ret.AlarmInfo = "移动枪头Z轴安全位置失败！";
                    return ret;
                }
                if (!ok)
                {
                    ret.AlarmInfo = "移动枪头Z轴安全位置失败！";
                    return ret;
                }
                if (!this.CheckAndResponseInterruptSignal(ret, out ret))
                {
                    return ret;
                }
                // The moving-tip list is cleared before the final check, because no more Z motion
                // follows.
                this.SetCurrentMoveTipNames(null, true);
                // With false passed in, stateMatched being true is what counts as success here.
                // fault_info lists the tips that failed the check and goes into the alarm.
                ok = this._tipsComp.CheckTipMound(Enumerable.Select<int, string>(param.TipIndex, (int i) => axisSet.GetTipName(i)), false, ref stateMatched, ref fault_info);
                if (!ok || !stateMatched)
                {
                    // The names in fault_info are joined with "、" into the alarm text.
                    ret.AlarmInfo = string.Format("Select 索引:{0}，Value:{1}，为系统错误!", "796", string.Join("、", fault_info));
                    return ret;
                }
                ret.Result = ResultType.Success;
                return ret;
            }
            catch (Exception ex)
            {
                // Any exception becomes the alarm text in full, including its stack trace, and ret
                // is still Fail at this point.
                ret.AlarmInfo = ex.ToString();
                return ret;
            }
            finally
            {
                // Cancelling first stops the flicker loop. Waiting then makes sure the task has
                // finished before the method returns. A task cancelled before it started makes
                // Wait throw, which is why the wait is wrapped and its exception is ignored.
                cts.Cancel();
                try
                {
                    if (task != null)
                    {
                        task.Wait();
                    }
                }
                catch (Exception)
                {
                }
                // The final result is logged on every exit path, including early returns and
                // caught exceptions.
                this.WriteLineToLog("UnloadTip result: " + JsonConvert.SerializeObject(ret));
            }
        }
    }
}
