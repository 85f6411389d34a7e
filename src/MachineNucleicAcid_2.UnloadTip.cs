/*
 * Unloads the selected tips from one arm and reports the outcome as an HxResult. UnloadTip first
 * checks the connection, initialisation, emergency stop and the parameters, then converts the
 * request into per-tip coordinates and checks them against axis ranges. It then clears the way:
 * tip Z axes are brought to safeZPos, the arm Z target is realigned, and the gripper is rotated,
 * retreated in XY or raised when it could be in the path. After that it sets X and tip spacing,
 * lowers the tips, drops them, can back away, returns to safeZPos and verifies that the tips are
 * gone. A background MoveAxesCSTask runs from the first motion until the finally block cancels it
 * and waits for it.
 */
using DriverLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using DataRWDalDrive;

namespace DriverLib.Engine
{
    /// <summary>
    /// 核酸模块2代电机
    /// </summary>
    public partial class MachineNucleicAcid_2 : MachineBase
    {

        /// <summary>
        /// 卸吸头
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>HxResult</returns>
        public override HxResult UnloadTip(UnloadTipsMParamSH param)
        {
            SetLanguage();

            HxResult res = new HxResult
            {
                Information = Lang.armIdStr + param.armId.ToString(),
                Result = ResultType.Fail
            };

            bool isMove = true;
            bool isChecked = false;
            bool isMoveErr = false;
            List<string> moundList = null;

            var broadcastMoveAxesCSTask = (Task)null;

            var broadcastMoveAxesCS = new CancellationTokenSource();

            // This is a shared static command flag. It is reset at the start of every call, so a
            // value left over from an earlier command does not carry into this one.
            MachineBase.currentInterruptCammand = InterruptCammand.None;

            // The JSON round trip builds a new UnloadTipsMParamSH. The later rewrites of xPos,
            // yPos and tipAfterPositions therefore change this copy and not the caller's object.
            var paramstr = param.ToJson();

            OutMessage.AddInfoMsg(Lang.stdParamStr + paramstr);
            param = Newtonsoft.Json.JsonConvert.DeserializeObject<UnloadTipsMParamSH>(paramstr);

            try
            {
                #region 有效性检查
                ////机械连接及使能检查
                if (Connected == false)
                {
                    res.AlarmInfo = GetConnectInfo();
                    return res;
                }

                //初始化检查
                if (isInitialize == false)
                {
                    res.AlarmInfo = Lang.machineNotInitialized;
                    return res;
                }

                //急停检查
                if (isEMGStop == true)
                {
                    res.AlarmInfo = Lang.machineEMGStopping;
                    return res;
                }

                ////参数检查
                //臂号
                int armid = ArmIds.FindIndex(v => v == param.armId) + 1;
                var Saxes = (AxisSet)_axesComp.GetAxisSet(armid);
                // An arm with no axis set, or a position beyond ArmNum, is rejected as an invalid
                // parameter before any motion.
                if (Saxes == null || armid > ArmNum)
                {
                    res.AlarmInfo = Lang.invalidParam;
                    return res;
                }

                //运动的吸头编号
                if (param.tipIndexs.Length == 0 ||
                    param.tipIndexs.Any(x => x < 1 || x > _tipsComp.TipsAll) ||
                    param.tipIndexs.Distinct().Count() != param.tipIndexs.Length)
                {
                    res.AlarmInfo = Lang.invalidParam;
                    return res;
                }

                ////卸载后 吸头安全位置
                if (param.safeZPos > param.tipAfterPositions.Min())
                {
                    res.AlarmInfo = Lang.lessSafePosition;
                    return res;
                }

                // Any negative spacing rejects the whole request.
                if (param.tipSpacings.Any(z => z < 0))
                {
                    res.AlarmInfo = Lang.unloadOutSafePosition;
                    return res;
                }
                #endregion

                // The base point uses the first after position as its Z value. GetTipPosition then
                // derives each selected tip's own position from this point.
                var p3d = new Point3D((float)param.xPos,
                    (float)param.yPos,
                    param.tipAfterPositions[0],
                    default(float));

                var tipsPos3ds = param.tipIndexs.Select(tipIndex => Saxes.GetTipPosition(p3d, tipIndex)).ToArray();

                // The arm Y becomes the mean of the selected tips' Y values, for example
                // (100+109+118)/3 = 109. X comes from the first tip, and each tip keeps its own
                // computed Z.
                param.yPos = tipsPos3ds.Average(t => t.Y);
                param.xPos = tipsPos3ds[0].X;
                param.tipAfterPositions = tipsPos3ds.Select(t => t.Z).ToArray();

                OutMessage.AddInfoMsg(Lang.tipsUnloadMoveSH + param.ToJson());

                var axesPoses = new List<AxisPos>();
                axesPoses.Add(new AxisPos(Saxes.XAxisName, param.xPos));

                // X is range-checked on its own before the tip axes are checked.
                if (!CheckAxisPosIsInRange(axesPoses, res, out res))
                    return res;

                // The list is reused for the tip check. It holds the first tip Y axis with the
                // computed Y, the last tip Y axis with the first tip's R component, and the first
                // selected tip's Z axis at both the largest after position and safeZPos.
                axesPoses.Clear();
                axesPoses.Add(new AxisPos(Saxes.TipYAxisNames[0], tipsPos3ds[0].Y));
                axesPoses.Add(new AxisPos(Saxes.TipYAxisNames[_tipsComp.TipsAll - 1], tipsPos3ds[0].R));
                axesPoses.Add(new AxisPos(Saxes.TipZAxisNames[param.tipIndexs[0] - 1], param.tipAfterPositions.Max()));
                axesPoses.Add(new AxisPos(Saxes.TipZAxisNames[param.tipIndexs[0] - 1], param.safeZPos));

                if (!CheckTipPosIsInRange(axesPoses, res, out res))
                    return res;

                // The task gets the same token that the finally block cancels. Any return from
                // here on still ends it.
                broadcastMoveAxesCSTask = Task.Factory.StartNew(() => MoveAxesCSTask(broadcastMoveAxesCS.Token), broadcastMoveAxesCS.Token);

                // This is a deferred query, so each later use re-reads the Z axis names for the
                // selected tip indexes.
                var tipAxes = param.tipIndexs.Select(z => Saxes.TipZAxisNames[z - 1]);

                //先下降到不碰撞枪头的位置
                List<HXAxis> needTempAxes = Saxes.TipZAxisNames.Select(name => (HXAxis)_tipsComp.GetAxis(name)).ToList()
                    .FindAll(a => a.AxisCurTargetPos < param.safeZPos);

                var needTempAxesNames = needTempAxes.Select(z => z.Name);

                if (needTempAxes.Count() > 0)
                {
                    SetCurrentMoveTipNames(needTempAxesNames, true);

                    // All such axes move together to the same safeZPos value at speed 100.
                    isMove = _tipsComp.MoveAbsZ(needTempAxesNames,
                       Enumerable.Repeat(param.safeZPos, needTempAxes.Count()).ToArray(), 100);

                    if (!isMove)
                    {
                        res.AlarmInfo = Lang.tipBoxUnloadPositionTreeBarErr;
                        return res;
                    }

                    if (!CheckAndResponseInterruptSignal(res, out res))
                        return res;
                }

                #region 机械爪避让

                // The gripper Z target is read once, before any of the moves below. Both gripper
                // safe-Z comparisons use this snapshot.
                var gripperZAxis = _grippersComp.Axes.First(z => z.Name == Saxes.GripperZAxisName);

                var gripperZPos = gripperZAxis.AxisCurTargetPos;

                #region 反馈计算坐标与命令发送坐标
                var zAxis = _axesComp.Axes.First(z => z.Name == Saxes.ZAxisName);

                // When the arm Z command target and its measured position differ by more than
                // 0.01, Z is re-commanded to its measured position, so the two agree before the
                // moves that follow.
                if (Math.Abs(zAxis.AxisCurTargetPos - zAxis.AxisCurPos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new[] { Saxes.ZAxisName }, true);

                    isMove = _axesComp.MoveAbs(Saxes.ZAxisName, zAxis.AxisCurPos, 100, true, 60);
                    if (!isMove)
                    {
                        res.AlarmInfo = Lang.sickAxisMoveErr;
                        return res;
                    }

                    if (!CheckAndResponseInterruptSignal(res, out res))
                        return res;
                }

                #endregion

                var grippersGripper = (HXGripper)_grippersComp[Saxes.GripperName];

                var gripperAxis = _grippersComp.Axes.First(z => z.Name == Saxes.GripperClampAxisName);

                // clampOpen means the clamp is open past its hold position; the direction of the
                // comparison depends on the mount direction, with 3 meaning reversed.
                bool clampOpen = grippersGripper.AxisMountDirection == 3 ?
                    gripperAxis.AxisCurTargetPos < grippersGripper.GripperHoldPosition
                    : gripperAxis.AxisCurTargetPos > grippersGripper.GripperHoldPosition;

                var xAxis = (HXAxis)_axesComp[Saxes.XAxisName];
                var yAxis = (HXAxis)_axesComp[Saxes.YAxisName];

                // targetXBeyondSafe means the destination X is beyond the gripper's safe X, xBeyondSafe that X
                // already is, and yBeyondSafe that Y is beyond the safe Y; 0.01 absorbs float noise.
                var targetXBeyondSafe = param.xPos - grippersGripper.SafeXPosition > 0.01f;
                var xBeyondSafe = xAxis.AxisCurTargetPos - grippersGripper.SafeXPosition > 0.01f;
                var yBeyondSafe = yAxis.AxisCurTargetPos - grippersGripper.SafeYPosition > 0.01f;

                // The avoidance steps run only when the clamp is open, or when the current X, the
                // current Y or the destination X is beyond the gripper's safe coordinates.
                if (clampOpen || targetXBeyondSafe || xBeyondSafe || yBeyondSafe)
                {
                    // The isGriped field skips the hand check. Otherwise, when the gripper reports
                    // an object in hand, its rotate axis is returned to 0 if it is more than 0.1
                    // away.
                    if (!isGriped)
                    {
                        isMove = _grippersComp.CheckObjectInHand(Saxes.GripperName, false, ref isChecked, true);
                        if (isMove && isChecked)
                        {
                            var rotateAxis = _grippersComp.Axes.First(z => z.Name == Saxes.GripperRotateAxisName);

                            if (Math.Abs(rotateAxis.AxisCurTargetPos) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new[] { Saxes.GripperRotateAxisName }, true);

                                isMove = _grippersComp.GripperMoveAbsZ(Saxes.GripperName, 0, 100, 30, 10);
                                if (!isMove)
                                {
                                    res.AlarmInfo = Lang.tipRotatingToZero;
                                    return res;
                                }

                                if (!CheckAndResponseInterruptSignal(res, out res))
                                    return res;
                            }
                        }
                    }

                    // The XY retreat needs both conditions: the arm is currently beyond safe in X
                    // or Y, and the destination X is also beyond safe. Only the axes that are
                    // beyond their limit move to their safe value, and the rest keep their current
                    // targets.
                    if ((xBeyondSafe || yBeyondSafe) && targetXBeyondSafe)
                    {
                        // The check uses the snapshot taken before this block. When the gripper Z
                        // was already at SafeZPosition (within 0.1), the XY retreat is skipped.
                        if (Math.Abs(gripperZPos - grippersGripper.SafeZPosition) > 0.1)
                        {
                            SetCurrentMoveAxisNames(new[] { Saxes.XAxisName, Saxes.YAxisName }, true);

                            isMove = _axesComp.MoveAbs(Saxes.XAxisName, Saxes.YAxisName,
                                    (xBeyondSafe ? grippersGripper.SafeXPosition : xAxis.AxisCurTargetPos),
                                        (yBeyondSafe ? grippersGripper.SafeYPosition : yAxis.AxisCurTargetPos),
                                    100, true);

                            if (!isMove)
                            {
                                res.AlarmInfo = Lang.tipRotatingXYInOriginalPos;
                                return res;
                            }

                            if (!CheckAndResponseInterruptSignal(res, out res))
                                return res;
                        }
                    }

                    // The gripper Z is raised to SafeZPosition after any XY retreat, and only when
                    // the clamp is open or the destination X is beyond safe.
                    if (clampOpen || targetXBeyondSafe)
                    {
                        if (Math.Abs(gripperZPos - grippersGripper.SafeZPosition) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { Saxes.GripperZAxisName }, true);

                            isMove = _grippersComp.GripperMove(Saxes.GripperName,
                                grippersGripper.SafeZPosition,
                                100, 0, 60
                                );

                            if (!isMove)
                            {
                                res.AlarmInfo = Lang.gripperMoveInOriginalPos;
                                return res;
                            }

                            if (!CheckAndResponseInterruptSignal(res, out res))
                                return res;
                        }
                    }
                }

                #endregion

                if (isXYMoveAsync)
                {
                    SetCurrentMoveAxisNames(new[] { Saxes.XAxisName }, false);
                    isMove = _axesComp.MoveAbsLog(Saxes.XAxisName,
                    param.xPos,
                    100);

                    if (!isMove)
                    {
                        res.AlarmInfo = Lang.xMoveInitPosErr;
                        return res;
                    }
                    //新算法相邻吸头改进
                    var axisPos = param.tipSpacings;
                    // The loop indexes SeparationDistance by every tipSpacings position. A shorter
                    // SeparationDistance therefore throws, and the catch block returns Fail.
                    var currentSeparationDistance = _tipsComp.tips.SeparationDistance;
                    //获得当前的实际吸头位置
                    var currentTipPos = _tipsComp.GetAxis(Saxes.TipYAxisNames[param.tipIndexs[0] - 1]).AxisCurTargetPos;
                    bool spacingChanged = false;
                    for (int i = 0; i < axisPos.Length; i++)
                    {
                        if (Math.Abs(axisPos[i] - currentSeparationDistance[i]) > 0.1)
                        {
                            spacingChanged = true;
                            break;
                        }
                    }
                    // The spacing move runs when the first selected tip's Y target is off the
                    // computed Y by more than 0.1, or when any requested spacing differs from the
                    // current one by more than 0.1.
                    if (Math.Abs(currentTipPos - tipsPos3ds[0].Y) > 0.1 || spacingChanged)
                    {
                        SetCurrentMoveTipNames(Saxes.TipYAxisNames, true);
                        // All tip Y axes are flagged as moving because the spacing move
                        // repositions the whole row from the R anchor.
                        isMove = _tipsComp.MoveTipsSpacing(tipsPos3ds[0].R, axisPos, 100);
                        if (!isMove)
                        {
                            res.AlarmInfo = Lang.tipBoxUnloadNewTipByPipelineVectorErr;
                            return res;
                        }

                        if (!CheckAndResponseInterruptSignal(res, out res))
                            return res;
                    }
                    // The non-short-circuit | evaluates both sides. The step fails if X does not
                    // stop within the wait, or if the wait reports isMoveErr.
                    if (!_axesComp.IsMoveStop(new HXAxis[] { (HXAxis)_axesComp[Saxes.XAxisName] }, ref isMoveErr, 60, 0, true) | isMoveErr)
                    {
                        res.AlarmInfo = Lang.xMoveWaitErr;
                        res.Result = ResultType.Fail;
                        return res;
                    }

                    if (!CheckAndResponseInterruptSignal(res, out res))
                        return res;
                }
                else
                {
                    //新算法相邻吸头改进
                    var axisPos = param.tipSpacings;
                    var currentSeparationDistance = _tipsComp.tips.SeparationDistance;
                    //获得当前的实际吸头位置
                    var currentTipPos = _tipsComp.GetAxis(Saxes.TipYAxisNames[param.tipIndexs[0] - 1]).AxisCurTargetPos;
                    bool spacingChanged = false;
                    for (int i = 0; i < axisPos.Length; i++)
                    {
                        if (Math.Abs(axisPos[i] - currentSeparationDistance[i]) > 0.1)
                        {
                            spacingChanged = true;
                            break;
                        }
                    }
                    if (Math.Abs(currentTipPos - tipsPos3ds[0].Y) > 0.1 || spacingChanged)
                    {
                        SetCurrentMoveTipNames(Saxes.TipYAxisNames, true);
                        isMove = _tipsComp.MoveTipsSpacing(tipsPos3ds[0].R, axisPos, 100);
                        if (!isMove)
                        {
                            res.AlarmInfo = Lang.tipBoxUnloadNewTipByPipelineVectorErr;
                            return res;
                        }

                        if (!CheckAndResponseInterruptSignal(res, out res))
                            return res;
                    }
                    // In this branch spacing is already set. X then moves with its own wait (true,
                    // 60) before the lowering starts.
                    SetCurrentMoveAxisNames(new[] { Saxes.XAxisName }, false);
                    isMove = _axesComp.MoveAbs(Saxes.XAxisName,
                    param.xPos,
                    100, true, 60);

                    if (!isMove)
                    {
                        res.AlarmInfo = Lang.xMoveInitPosErr;
                        return res;
                    }
                    if (!CheckAndResponseInterruptSignal(res, out res))
                        return res;
                }

                #region 启动卸吸头

                // The selected tips descend to their per-tip after positions at speed 100.
                SetCurrentMoveTipNames(tipAxes, true);
                isMove = _tipsComp.MoveAbsZ(tipAxes, param.tipAfterPositions, 100);
                if (!isMove)
                {
                    res.AlarmInfo = Lang.tipDropZInPosition;
                    return res;
                }

                if (!CheckAndResponseInterruptSignal(res, out res))
                    return res;

                // DropTip acts only on the Z axes of the selected tips.
                isMove = _tipsComp.DropTip(param.tipIndexs.Select(z => Saxes.TipZAxisNames[z - 1]));

                if (!isMove)
                {
                    res.AlarmInfo = Lang.tipDropDrop;
                    return res;
                }

                if (!CheckAndResponseInterruptSignal(res, out res))
                    return res;

                #endregion

                #region 卸吸头后安全位置

                // The optional move-away starts X at xPos + moveAwayXDis at speed 30 and moves the
                // tips to afterPosition - moveAwayZDis. X is awaited only after the Z move. For
                // example, with xPos 200 and dis 5, X goes to 205, and an after position of 80
                // with a Z dis of 3 goes to 77.
                if (param.isMoveAway)
                {
                    SetCurrentMoveAxisNames(new[] { Saxes.XAxisName }, true);
                    isMove = _axesComp.MoveAbsLog(Saxes.XAxisName,
                    param.xPos + param.moveAwayXDis,
                    30);

                    if (!isMove)
                    {
                        res.AlarmInfo = Lang.xMoveWaitErr;
                        res.Result = ResultType.Fail;
                        return res;
                    }

                    if (!CheckAndResponseInterruptSignal(res, out res))
                        return res;

                    SetCurrentMoveTipNames(tipAxes, true);

                    isMove = _tipsComp.MoveAbsZ(tipAxes,
                        param.tipAfterPositions
                        .Select(z => z - param.moveAwayZDis).ToArray(), 30);

                    if (!isMove)
                    {
                        res.AlarmInfo = Lang.tipMoveAwayZErr;
                        return res;
                    }

                    if (!_axesComp.IsMoveStop(new HXAxis[] { (HXAxis)_axesComp[Saxes.XAxisName] }, ref isMoveErr, 60, 0, true) | isMoveErr)
                    {
                        res.AlarmInfo = Lang.xMoveWaitErr;
                        res.Result = ResultType.Fail;
                        return res;
                    }

                    if (!CheckAndResponseInterruptSignal(res, out res))
                        return res;
                }

                SetCurrentMoveTipNames(tipAxes, true);

                // Every selected tip ends at safeZPos, whether or not the move-away ran.
                isMove = _tipsComp.MoveAbsZ(tipAxes,
                    Enumerable.Repeat(param.safeZPos, tipAxes.Count()).ToArray(), 100);

                if (!isMove)
                {
                    res.AlarmInfo = Lang.tipBoxUnloadPositionTreeBarErr;
                    return res;
                }

                if (!CheckAndResponseInterruptSignal(res, out res))
                    return res;

                #endregion

                // The moving-tip marker is cleared before the mound check, because no tip motion
                // follows.
                SetCurrentMoveTipNames(null, true);

                //启动吸头是否移除
                isMove = _tipsComp.CheckTipMound(param.tipIndexs.Select(z => Saxes.TipZAxisNames[z - 1]), false, ref isChecked, ref moundList);
                if (!isMove || !isChecked)
                {
                    // The list is copied so that res.Details and the AlarmSummarize entry each get
                    // their own list. The entry is also appended to AlarmCollection.
                    var latestMounds = moundList.Select(z => z).ToList();
                    res.AlarmInfo = string.Format(Lang.tipBoxUnLoadFail, " ", string.Join(COMMASEPARATE, latestMounds));
                    res.AlarmCode = AlarmCodeType.TipsBPMoudleErr;
                    res.Details = latestMounds;
                    AlarmSummarize item = new AlarmSummarize
                    {
                        AlarmCode = res.AlarmCode,
                        AlarmInfo = res.AlarmInfo,
                        Details = new List<string>(res.Details)
                    };
                    res.AlarmCollection.Add(item);
                    return res;
                }
                else
                {
                    res.Result = ResultType.Success;
                    return res;
                }
            }
            catch (Exception ex)
            {
                // Any exception becomes the full exception text in AlarmInfo while Result stays
                // Fail. The finally block still runs.
                res.AlarmInfo = ex.ToString();
                return res;
            }
            finally
            {
                // Cancellation is requested on every exit path. Waiting for the task keeps it from
                // outliving the call, and the empty catch discards whatever the wait throws, such
                // as a cancellation, so the result log below always runs.
                broadcastMoveAxesCS.Cancel();
                try
                {
                    if (broadcastMoveAxesCSTask != null)
                        broadcastMoveAxesCSTask.Wait();
                }
                catch (Exception)
                {
                }

                // The final result is logged on every path, success, alarm or exception.
                OutMessage.AddInfoMsg(Lang.stdResultStr + res.ToJson());
            }

        }
    }
}
