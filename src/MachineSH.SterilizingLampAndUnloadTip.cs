/*
 * Implements two machine operations: switching the UV lamp output, and dropping tips from selected
 * holders on one arm. Both build an HxResult that starts as Fail, put any failure text in
 * AlarmInfo, and set Success only after the last step passes. UnloadTip runs a fixed sequence:
 * checks, range tests, lifting tips that hold chips, parking main Z and the gripper, setting the
 * step, moving XY, lowering, dropping, raising and a final tip check. A background watcher runs
 * during motion, and an interrupt check after each move can end the sequence. Both methods log the
 * result in finally on every exit path.
 */
using DriverLib.Tools;
using DriverLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using static DriverLib.DataCenter.StationLayoutCommon;

namespace DriverLib.Engine
{
    public partial class MachineSH : MachineBase
    {
        #region 运行设备
        /// <summary>
        /// Status 0 turns the "UVLamp" output off; any other value, such as 1 or -1, turns it on.
        /// The id argument only appears in the Information text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult SterilizingLamp(int status, int id = 1)
        {
            SetLanguage();
            // The answer starts as Fail, so each early return reports failure without setting
            // Result again.
            HxResult answer = new HxResult { Information = "仿真模式" + status + Languagelp.GetValue(4802) + id, Result = ResultType.Fail };
            log.RunInfo($"SterilizingLamp({status})    Begin");
            try
            {
                if (this._axesComp == null)
                {
                    answer.AlarmInfo = "HXAxis hx is null";
                    return answer;
                }
                if (this._axesComp == null || !this._axesComp.isConnected)
                {
                    answer.AlarmInfo = "发生通讯异常（通讯已关闭）:_axesComp = " + this._axesComp.ToString();
                    return answer;
                }
                bool ret = true;
                if (status == 0)
                    ret = this._axesComp.SetOutput("UVLamp", false);
                else
                {
                    ret = this._axesComp.SetOutput("UVLamp", true);
                }
                // A false return from SetOutput leaves Result as Fail, with the lamp alarm as the
                // reason.
                if (!ret)
                {
                    answer.AlarmInfo = "控制紫外灯失败";
                    return answer;
                }
                answer.Result = ResultType.Success;
                return answer;

            }
            catch (Exception ex)
            {
                // The exception is turned into alarm text and not rethrown, so callers must read
                // Result instead of catching.
                answer.AlarmInfo = ex.ToString();
                return answer;
            }
            finally
            {
                // Runs on every exit, including the early returns above, so each call writes one
                // End log line with the final answer.
                log.RunInfo($"SterilizingLamp()    End.    {answer.ToJson()}");

            }
        }

        /// <summary>
        /// Drops the tips named by param.holderMask on the arm that matches param.Trayid. Each
        /// failed check, motion or interrupt ends the run with Result left as Fail.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult UnloadTip(UnloadTipsMParamSH param)
        {
            #region  初始化变量
            SetLanguage();
            HxResult answer = new HxResult { Information = "仿真模式" + param.Trayid, Result = ResultType.Fail };
            bool ret;
            Task task = null;
            // Its token is shared with the watcher task started later, and it is cancelled in
            // finally.
            CancellationTokenSource cts = new CancellationTokenSource();
            // Clears any interrupt state left by an earlier call before the watcher starts.
            currentInterruptCammand = InterruptCammand.None;
            List<int> errIds;
            bool isCalibrationFail;
            bool isSafeZ;
            float[] compensations;
            List<string> bakNames;
            // Reused for the XY range check and the tip range check, and cleared between them.
            List<AxisPos> axisPoss = new List<AxisPos>();
            #endregion
            #region 数据赋值
            string paramJson = param.ToJson();
            log.RunInfo("UnloadTip()     Begin.    " + paramJson);
            // The JSON round trip makes param a new object, so the offset fields written during
            // preprocessing change this copy and not the caller's object.
            param = Newtonsoft.Json.JsonConvert.DeserializeObject<UnloadTipsMParamSH>(paramJson);
            #endregion
            try
            {
                #region 进入循环
                // The loop runs at most once: each failure breaks out, and the success path also
                // ends with break.
                while (true)
                {
                    #region 条件检查
                    if (!this.Connected)
                    {
                        answer.AlarmInfo = GetConnectInfo();
                        break;
                    }
                    if (!this.isInitialize)
                    {
                        answer.AlarmInfo = Inilp.GetValue(7164);
                        break;
                    }
                    if (this.isEMGStop)
                    {
                        answer.AlarmInfo = Emplp.GetValue(7246);
                        break;
                    }
                    // ttNo is the 1-based position of Trayid in ArmIds. For ArmIds [5, 7] and
                    // Trayid 7, ttNo is 2. A Trayid that is not found gives FindIndex -1, so ttNo
                    // is 0.
                    int ttNo = this.ArmIds.FindIndex(trayId => trayId == param.Trayid) + 1;
                    AxisSet axis = this._axesComp.GetTray(ttNo);
                    if (axis == null || ttNo > this.ArmNum)
                    {
                        answer.AlarmInfo = "Tray参数错误";
                        break;
                    }
                    // holderMask must be non-empty, with each value from 1 to the tip count and no value repeated.
                    // Each value m is used below as the 1-based index m - 1 into holderposz and
                    // TipNames.
                    if (param.holderMask.Length == 0 ||
                        param.holderMask.Any(u => u < 1 || u > axis.TipNames.Count()) ||
                        param.holderMask.Distinct().Count() != param.holderMask.Length)
                    {
                        answer.AlarmInfo = "每一只抓吸掩码值不能大于1，不能重复";
                        break;
                    }
                    // Altitude must not be above Altidueinfo[0]. If Altidueinfo is empty, indexing
                    // throws, and the catch block reports the exception.
                    if (param.Altitude > param.Altidueinfo[0])
                    {
                        answer.AlarmInfo = Paralp.GetValue(7238);
                        break;
                    }
                    // The step must be at least 9: 8.5 is rejected and 9 passes.
                    if (param.stepz < 9)
                    {
                        answer.AlarmInfo = Alalp.GetValue(7238) + ",脱吸头步距不能小于9mm";
                        break;
                    }
                    #endregion
                    #region 参数预处理

                    Point3D startPoint = new Point3D(param.StartX, param.StartY, param.Altidueinfo[0], 0);

                    // Gives one point per mask entry at the start XY, with z taken from
                    // holderposz. With mask [2, 4] and holderposz [10, 11, 12, 13], the z values
                    // are 11 and 13, so offsetAVG is 12, offsetzmax is 11 (the first entry) and
                    // offsetz is [11, 13].
                    Point3D[] holderPoints = param.holderMask.Select(m => new Point3D(startPoint.x, startPoint.y, (float)param.holderposz[m - 1], 0)).ToArray();
                    param.offsetAVG = (float)holderPoints.Average(u => u.z);
                    param.offsetzmax = (float)holderPoints[0].z;
                    param.offsetz = holderPoints.Select(u => u.z).ToArray();
                    log.RunInfo($"参数预处理 Param = {param.ToJson()} ");
                    #endregion
                    #region 检查指定抓的目标安全坐标
                    axisPoss.Add(new AxisPos(axis.NameX, param.StartX));
                    axisPoss.Add(new AxisPos(axis.NameY, param.StartY));
                    // The answer is passed in and returned through out, so alarm text set by the
                    // range check reaches this method's result.
                    if (!this.CheckAxisPosIsInRange(axisPoss, answer, out answer)) break;
                    axisPoss.Clear();
                    // Checks the tip of the first mask entry at the highest Altidueinfo value and
                    // at Altitude.
                    axisPoss.Add(new AxisPos(axis.TipNames[param.holderMask[0] - 1], param.Altidueinfo.Max()));
                    axisPoss.Add(new AxisPos(axis.TipNames[param.holderMask[0] - 1], param.Altitude));
                    if (!this.CheckTipPosIsInRange(axisPoss, answer, out answer)) break;
                    #endregion

                    // The watcher starts only after all checks pass. On earlier breaks, task stays
                    // null, and finally skips waiting on it.
                    task = Task.Factory.StartNew(() => WatchInterruptSignal(cts.Token), cts.Token);

                    #region 取本次吸头吸放工作抓名称
                    // Names are built from the mask values; mask [1, 3] gives "Tip1" and "Tip3".
                    // The sequence is lazy and is rebuilt each time it is read.
                    IEnumerable<string> tipNames = param.holderMask.Select(m => "Tip" + ((m)));
                    List<HXAxis> tips = axis.TipNames.Select(k => _tipsComp.FindByName(k)).ToList();
                    // Keeps the tips of this arm that report a chip. Only these are lifted in the
                    // next block.
                    List<HXAxis> tipHasChips = tips.FindAll(m => { return _tipsComp.IfTipHasChip(m.Name); });
                    IEnumerable<string> tipHasChipNames = tipHasChips.Select(k => k.Name);
                    #endregion
                    #region 检测已有抓Z安全坐标
                    // Runs only when a tip holds a chip. If calibration failed, only those tips
                    // are moved to Altitude. Otherwise all arm axes are moved to Altitude
                    // together.
                    if (tipHasChips.Count > 0)
                    {
                        _tipsComp.CheckSafeMoveZ(tipHasChipNames, Enumerable.Repeat(param.Altitude, tipHasChips.Count()).ToArray(),
                             out isCalibrationFail, out errIds, out isSafeZ, out compensations);
                        if (isCalibrationFail)
                        {
                            SetCurrentMoveTipNames(tipHasChipNames, true);
                            ret = _tipsComp.MoveAbsZ(tipHasChipNames, Enumerable.Repeat(param.Altitude, tipHasChips.Count()).ToArray(), 100);
                        }
                        else
                        {
                            SetCurrentMoveTipNames(axis.ArmNames, true);
                            ret = _tipsComp.MoveAbsZ(axis.ArmNames, Enumerable.Repeat(param.Altitude, axis.ArmNames.Count()).ToArray(), 100);
                        }
                        if (!ret)
                        {
                            answer.AlarmInfo = TipIDlp.GetValue(6925);
                            break;
                        }
                        // After each move, a false return from the interrupt check ends the
                        // sequence with the answer it set.
                        if (!CheckAndResponseInterruptSignal(answer, out answer)) break;
                    }
                    #endregion
                    #region 移动指定抓Z至特定脱吸头安全坐标
                    // First throws if no gripper axis has Id 3 and Physics "Z", and the exception
                    // is reported through the catch block.
                    HXAxis gripperAxis = this._grippersComp.Axes.First(m => m.Id == 3 && m.Physics == "Z");
                    // The gripper Z position is read here. The chip-high check further down
                    // reads it again, after any drop move.
                    float axis_pos = gripperAxis.Position;
                    float axisZ_pos = this._axesComp.Axes.First(m => m.Name == "Z").Position;
                    // Only a main Z above 0 by more than 0.01 is driven to 0. For example, 2.0
                    // moves, while 0.005 or any negative position stays put.
                    if (axisZ_pos > 0 && Math.Abs(axisZ_pos) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { axis.NameZ }, true);
                        ret = _axesComp.MoveAbs(axis.NameZ, 0f, 100, true, 60);
                        if (!ret)
                        {
                            answer.AlarmInfo = statelp.GetValue(2923);
                            break;
                        }
                        if (!CheckAndResponseInterruptSignal(answer, out answer)) break;
                    }
                    // Read again after the possible move to 0, then compared with the gripper's
                    // iSafeZ below.
                    float axisZVal = this._axesComp.Axes.First(m => m.Name == "Z").Position;//获取安全快速坐标
                    var gripper = (HXGripper)this._grippersComp.GetGripper(axis.GrippersName);
                    // The gripper steps run only when StartX is beyond the gripper's iSafeX.
                    if (param.StartX > gripper.iSafeX)
                    {
                        #region gripper drop chip
                        // When isGriped is false and the gripper reports an object in hand, a
                        // gripper Z more than 0.1 from 0 is moved to 0 before any other motion.
                        if (!isGriped)
                        {
                            ret = _grippersComp.CheckObjectInHand(axis.GrippersName, false, out bool has, true);
                            // The single & evaluates both flags, and both must be true.
                            if (ret & has)
                            {
                                HXAxis dropAxis = this._grippersComp.Axes.First(m => m.Id == 3 && m.Physics == "Z");
                                if (Math.Abs(dropAxis.Position) > 0.1)
                                {
                                    SetCurrentMoveAxisNamesOfGripper(new string[] { axis.NameOfGripper }, true);
                                    ret = this._grippersComp.MoveAbs(axis.GrippersName, 0f, 100, 30f, 10);
                                    if (!ret)
                                    {
                                        answer.AlarmInfo = "吸嘴脱卸芯片操作失败";
                                        break;
                                    }
                                    if (!CheckAndResponseInterruptSignal(answer, out answer)) break;
                                }
                            }
                        }
                        #endregion
                        #region xyaz axis move

                        // Moves main Z to iSafeZ only when it differs by more than 0.01.
                        if (Math.Abs(axisZVal - gripper.iSafeZ) > 0.01)
                        {
                            SetCurrentMoveAxisNames(new string[] { axis.NameOfZ }, true);
                            ret = this._axesComp.MoveAbs(axis.NameOfZ, gripper.iSafeZ, 100, true, 60);
                            if (!ret)
                            {
                                answer.AlarmInfo = statelp.GetValue(2915);
                                break;
                            }
                            if (!CheckAndResponseInterruptSignal(answer, out answer)) break;
                        }
                        // Moves the gripper to ChipHighPos only when it is more than 0.1 away.
                        if (Math.Abs(gripperAxis.Position - gripper.ChipHighPos) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { axis.NameOfGripperZ }, true);
                            ret = this._grippersComp.MoveAbs(axis.GrippersName, gripper.ChipHighPos, 100, 0f, 60);

                            if (!ret)
                            {
                                answer.AlarmInfo = "gripper chip high pos fail";
                                break;
                            }
                            if (!CheckAndResponseInterruptSignal(answer, out answer)) break;
                        }

                        #endregion
                    }
                    #endregion

                    #region 调整脱吸头步距
                    float stepz = param.stepz;
                    float stepPos = this._tipsComp.FindByName(axis.NameOfStep).Position;
                    // The step axis moves only when its position differs from stepz by more than
                    // 0.01.
                    if (Math.Abs(stepPos - stepz) > 0.01)
                    {
                        ret = this._tipsComp.MoveStep(stepz, 100);
                        if (!ret)
                        {
                            answer.AlarmInfo = "tip step move fail";
                            break;
                        }
                        if (!CheckAndResponseInterruptSignal(answer, out answer)) break;
                    }
                    #endregion

                    #region 移动到目标坐标（脱吸头） - xy move 

                    SetCurrentMoveAxisNames(new string[] { axis.NameX, axis.NameY }, true);
                    // X and Y are moved together in one call to the start point checked earlier.
                    ret = this._axesComp.MoveAbs(axis.NameX, axis.NameY, param.StartX, param.StartY, 100, true);
                    if (!ret)
                    {
                        answer.AlarmInfo = MoveFaillp.GetValue(6862);
                        break;
                    }
                    if (!CheckAndResponseInterruptSignal(answer, out answer)) break;
                    #endregion

                    #region 移动指定抓Z至特定脱吸头目标坐标
                    // Lowers the selected tips to Altidueinfo. If calibration failed, those tips
                    // move directly. If the move is safe, all arm axes move to the compensations
                    // returned by CheckSafeMoveZ. Otherwise the run fails without moving.
                    _tipsComp.CheckSafeMoveZ(tipNames, param.Altidueinfo,
                             out isCalibrationFail, out errIds, out isSafeZ, out compensations);
                    if (isCalibrationFail)
                    {
                        SetCurrentMoveTipNames(tipNames, true);
                        ret = _tipsComp.MoveAbsZ(tipNames, param.Altidueinfo, 100);
                    }
                    else if (isSafeZ)
                    {
                        SetCurrentMoveTipNames(axis.ArmNames, true);
                        ret = _tipsComp.MoveAbsZ(axis.ArmNames, compensations, 100);
                    }
                    else
                    {
                        answer.AlarmInfo = TipIDlp.GetValue(7163) + "," + Alalp.GetValue(7238);
                        break;
                    }
                    if (!ret)
                    {
                        answer.AlarmInfo = TipIDlp.GetValue(7163);
                        break;
                    }
                    if (!CheckAndResponseInterruptSignal(answer, out answer)) break;

                    #endregion
                    #region 本次工作抓脱吸头
                    // Drops tips only on the "Tip" + m names from the mask, at the height just
                    // reached.
                    ret = _tipsComp.DropTip(param.holderMask.Select(m => "Tip" + ((m))));
                    if (!ret)
                    {
                        answer.AlarmInfo = "请抓脱吸头" + " fail";
                        break;
                    }
                    if (!CheckAndResponseInterruptSignal(answer, out answer)) break;
                    #region 全部抓归安全坐标
                    // Raises the tips after the drop with the same three-way choice, using
                    // Altitude as the target for each tip.
                    _tipsComp.CheckSafeMoveZ(tipNames, Enumerable.Repeat(param.Altitude, tipNames.Count()).ToArray(),
                              out isCalibrationFail, out errIds, out isSafeZ, out compensations);
                    if (isCalibrationFail)
                    {
                        SetCurrentMoveTipNames(tipNames, true);
                        ret = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.Altitude, tipNames.Count()).ToArray(), 100);
                    }
                    else if (isSafeZ)
                    {
                        SetCurrentMoveTipNames(axis.ArmNames, true);
                        ret = _tipsComp.MoveAbsZ(axis.ArmNames, Enumerable.Repeat(param.Altitude, axis.ArmNames.Length).ToArray(), 100);
                    }
                    else
                    {
                        answer.AlarmInfo = TipIDlp.GetValue(6925);
                        break;
                    }
                    if (!ret)
                    {
                        answer.AlarmInfo = TipIDlp.GetValue(6925);
                        break;
                    }
                    if (!CheckAndResponseInterruptSignal(answer, out answer)) break;
                    #endregion
                    #endregion
                    #region 取料检查
                    SetCurrentMoveTipNames(null, true);

                    // With false as the second argument, checks the selected tips after the drop.
                    // A failed call or a failed check ends the run, and the alarm lists the names
                    // in bakNames.
                    ret = _tipsComp.CheckTipMound(param.holderMask.Select(m => "Tip" + ((m))), false, out bool passed, out bakNames);
                    if (!ret || !passed)
                    {
                        answer.AlarmInfo = "误差检测不通过," + string.Join(",", bakNames);
                        break;
                    }
                    #endregion
                    // Reached only after every step and interrupt check has passed.
                    answer.Result = ResultType.Success;
                    break;
                }
                #endregion
            }
            catch (Exception ex)
            {
                // The exception text becomes the alarm, and finally still stops the watcher.
                answer.AlarmInfo = ex.ToString();
            }
            #region 最终处理逻辑
            finally
            {
                // Cancels the watcher and waits for it to end before logging. Any exception from
                // Wait, such as one raised by the cancellation, is swallowed so the End log and
                // the return still happen.
                cts.Cancel();
                try
                {
                    if (task != null) task.Wait();
                }
                catch (Exception) { }
                log.RunInfo("UnloadTip()    End.    " + answer.ToJson());
            }
            #endregion
            // Returned after finally, so the logged answer and the returned answer are the same
            // object.
            return answer;
        }
        #endregion
    }
}
