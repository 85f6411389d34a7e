/*
 * Runs one "Choice" cycle for an arm: it checks device state and parameters, works out per-tip
 * target heights, then drives the tip, arm, lift and gripper axes through a fixed sequence and
 * reports the outcome in an HxResult. The sequence is: validate, compute find positions,
 * range-check, confirm tips are mounted, start a monitor task, retract everything to safe heights,
 * optionally open the gripper, optionally re-derive heights from a distance sensor, space the
 * tips, move X, lower, dwell, apply offsets, raise and re-check the tips. After each motion,
 * CheckAndResponseInterruptSignal can end the run early. The monitor task shares a
 * CancellationTokenSource with the main flow, and the finally block cancels it and waits for it.
 */
using DriverLibrary;
using DriverManager;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Threading;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

namespace DriverLib.Engine
{
    public partial class MachineX9 : MachineBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Choice(ChoiceMParamSH param)
        {
            SetLanguage();
            // Result starts as Fail and is set to Success only at the very end, so every early
            // return reports failure.
            HxResult tm = new HxResult() { Information = "Choice:" + param.ArmId.ToString(), Result = ResultType.Fail };
            bool bRes = false;
            bool tipFinished = false;
            List<string> ngTipAxis = null;
            Task task = null;
            var cts = new CancellationTokenSource();
            // Clears any interrupt left from an earlier command so the
            // CheckAndResponseInterruptSignal calls below see only interrupts raised during this
            // run.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            string paramJson = JsonConvert.SerializeObject(param);
            LogHelper.logHelper.Info("Choice param: " + paramJson);
            // The JSON round trip yields a new ChoiceMParamSH built from the logged text, so the
            // writes to AverageZ, FindPosY and PosZ below go to that instance.
            param = JsonConvert.DeserializeObject<ChoiceMParamSH>(paramJson);
            try
            {
                if (!Connected)
                {
                    tm.AlarmInfo = GetConnectInfo();
                    return tm;
                }
                if (!isInitialize)
                {
                    tm.AlarmInfo = "设备未初始化!";
                    return tm;
                }
                if (!isHome)
                {
                    tm.AlarmInfo = "设备未回原!";
                    return tm;
                }
                if (isEMGStop)
                {
                    tm.AlarmInfo = "急停已触发!";
                    return tm;
                }
                // FindIndex gives a zero-based position or -1, so iArmId is 1-based and 0 for an
                // unknown arm; for example ArmIds [A, B] with ArmId B gives 2.
                int iArmId = ArmIds.FindIndex(c => c == param.ArmId) + 1;
                var tAxis = _axesComp[iArmId];
                if (tAxis == null || iArmId > ArmNum)
                {
                    tm.AlarmInfo = "轴选择不正确！";
                    return tm;
                }
                if (param.BoardCount == 0)
                {
                    tm.AlarmInfo = $"基片导板数量不能为0！";
                    return tm;
                }
                // A zero spacing between stations is rejected before any motion.
                if (param.StationSpacings.Any(c => c == 0)) //工位数
                {
                    tm.AlarmInfo = $"基板工位排列不能含有0！";
                    return tm;
                }
                // PosZ[0] is read here, before PosZ is replaced with the computed find heights two
                // lines below.
                var findOffset = new Point3D(
                    param.StartX,
                    param.StartY,
                    param.PosZ[0],
                    0);
                var findPList = param.TipIds.Select(id => GetFindPosition(tAxis, id, findOffset)).ToArray();
                // AverageZ is the mean of the per-tip find Z values, FindPosY comes from the first
                // tip, and PosZ becomes one Z per tip in TipIds order.
                param.AverageZ = findPList.Select(c => c.Z).Average();
                param.FindPosY = findPList[0].Y;
                param.PosZ = findPList.Select(c => c.Z).ToArray();
                LogHelper.logHelper.Info("获取识别位置完成." +
                    JsonConvert.SerializeObject(param));

                List<AxisPos> axisPos = new List<AxisPos>();
                axisPos.Add(new AxisPos(tAxis.XAxisName, param.StartX));
                if (!CheckAxisPosIsInRange(axisPos, tm, out tm)) return tm;
                axisPos.Clear();
                // The first find point's Z and R values are the targets for the first and last tip
                // Y axes, matching how they are used for spacing further down.
                axisPos.Add(new AxisPos(tAxis.TipYAxes[0], findPList[0].Z));
                axisPos.Add(new AxisPos(tAxis.TipYAxes[_tipsComp.TipsAll.Count() - 1], findPList[0].R));
                axisPos.Add(new AxisPos(tAxis.TipZAxes[param.TipIds[0] - 1], param.SafeZ));
                // With distance measuring on, the working height is recomputed later, so PosZ[0]
                // is range-checked only when the sensor is not used.
                if (!param.UseDistanceMeasure)
                    axisPos.Add(new AxisPos(tAxis.TipZAxes[param.TipIds[0] - 1], param.PosZ[0]));

                if (!CheckTipPosIsInRange(axisPos, tm, out tm)) return tm;

                IEnumerable<string> tipZAxisNames = param.TipIds.Select(id => tAxis.TipZAxes[id - 1]);
                // CheckTipMound reports through the ref arguments: tipFinished tells whether all
                // tips are seated, and ngTipAxis names the ones that are not.
                bRes = _tipsComp.CheckTipMound(tipZAxisNames, true, ref tipFinished, ref ngTipAxis);
                if (!bRes || !tipFinished)
                {
                    tm.AlarmInfo = $"吸头{string.Join(",", ngTipAxis)}未安装到位！";
                    return tm;
                }

                // The monitor runs alongside the motion sequence until the finally block cancels
                // cts and waits for it.
                task = Task.Factory.StartNew(() => MonitorChoice(param, cts),
                    cts.Token);
                var tipAxes = tAxis.TipZAxes.Select(name => _tipsComp[name]).ToList();
                // Only tips more than 0.01 away from SafeZ are raised; for example, with SafeZ 10
                // a tip at 9.995 is left in place.
                var tv = tipAxes.FindAll(a => Math.Abs(a.ownAxis.GetPosMmM() - param.SafeZ) > 0.01);
                var tAxesName = tv.Select(a => a.Name).ToList();
                if (tv.Count() > 0)
                {
                    SetCurrentMoveTipNames(tAxesName, true);
                    bRes = _tipsComp.MoveAbsZ(tAxesName, Enumerable.Repeat(param.SafeZ, tv.Count()).ToArray(), 100);
                    if (!bRes)
                    {
                        tm.AlarmInfo = WaitMotStopped();
                        return tm;
                    }
                    // A false return ends the run with tm as CheckAndResponseInterruptSignal
                    // filled it.
                    if (!CheckAndResponseInterruptSignal(tm, out tm)) return tm;
                }

                var aFinger = _grippersComp.Axes.First(a => a.Name == tAxis.FingerAxisName);
                float grLZero = aFinger.ownAxis.GetPosMmM();
                float armZPosNow = _axesComp.Axes.First(a => a.Name == tAxis.ZAxisName).ownAxis.GetPosMmM();
                // The arm Z axis is homed to 0 only when it sits above 0 by more than 0.01;
                // negative positions are left alone.
                if (armZPosNow > 0 && Math.Abs(armZPosNow) > 0.01)
                {
                    SetCurrentMoveAxisNames(new[] { tAxis.ZAxisName }, true);
                    bRes = _axesComp.Move(tAxis.ZAxisName, 0, 100, true, 60);
                    if (!bRes)
                    {
                        tm.AlarmInfo = WaitMotStopped();
                        return tm;
                    }
                    if (!CheckAndResponseInterruptSignal(tm, out tm)) return tm;
                }

                float z = _axesComp.Axes.First(a => a.Name == tAxis.LiftAxisName).ownAxis.GetPosMmM();

                var gripper = (HXGripper)_grippersComp[tAxis.GripperName];

                // Gripper preparation happens only when the start X lies beyond the gripper's
                // SafePosX.
                if (param.StartX > gripper.SafePosX)
                {
                    if (!isGriped)
                    {
                        bool bHas = false;
                        // If nothing is held by the machine's record but the sensor reports an
                        // object in hand, the gripper axis is driven back to 0 before the lift
                        // moves.
                        bRes = _grippersComp.CheckObjectInHand(tAxis.GripperName, false, ref bHas, true);
                        if (bRes && bHas)
                        {
                            var fingerAxis = _grippersComp.Axes.First(a => a.Name == tAxis.GripperAxisName);
                            var fingerPos = fingerAxis.ownAxis.GetPosMmM();
                            if (Math.Abs(fingerPos) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new[] { tAxis.GripperAxisName }, true);
                                bRes = _grippersComp.MoveAbs(tAxis.GripperName, 0, 100, 30, 10);
                                if (!bRes)
                                {
                                    tm.AlarmInfo = WaitMotStopped();
                                    return tm;
                                }
                                if (!CheckAndResponseInterruptSignal(tm, out tm)) return tm;

                            }
                        }
                    }
                    if (Math.Abs(z - gripper.LiftPos) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new[] { tAxis.LiftAxisName }, true);
                        bRes = _axesComp.Move(tAxis.LiftAxisName, gripper.LiftPos, 100, true, 60);
                        if (!bRes)
                        {
                            tm.AlarmInfo = WaitMotStopped();
                            return tm;
                        }
                        if (!CheckAndResponseInterruptSignal(tm, out tm)) return tm;
                    }
                    // The finger position is read again because the gripper and lift moves above
                    // may have changed it since the first read.
                    grLZero = aFinger.ownAxis.GetPosMmM();
                    if (Math.Abs(grLZero - gripper.OpenPos) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new[] { tAxis.FingerAxisName }, true);

                        bRes = _grippersComp.MoveAbs(tAxis.GripperName, gripper.OpenPos, 100, 0, 60);
                        if (!bRes)
                        {
                            // A failed opening move answers with ResetGripper rather than
                            // WaitMotStopped.
                            tm.AlarmInfo = ResetGripper();
                            return tm;
                        }
                        if (!CheckAndResponseInterruptSignal(tm, out tm)) return tm;
                    }
                }

                if (param.UseDistanceMeasure)
                {
                    // Both distances are zeroed before the lookup, so a failed lookup leaves them
                    // at 0.
                    globalCultureDishDistance = 0;
                    localCultureDishDistance = 0;
                    if (!globalCultureDistanceMap.ContainsKey(param.PlateType))
                    {
                        tm.AlarmInfo = $"配置文件中未找到类型为({param.PlateType})的孔板Z距离！";
                        return tm;
                    }
                    string d1Name = "distance1";
                    var distance1 = (HXDistaneMeasure)_distaneMeasuresComp.GetDistance(d1Name);
                    if (distance1 == null)
                    {
                        tm.AlarmInfo = "初始化测距仪失败！";
                        return tm;
                    }
                    // The largest stored distance for the plate type is used; for example, a
                    // maximum of 52.0 with a sensor Offset of 2.0 gives a Z offset of 50.0 for
                    // GetMeasurePosition.
                    globalCultureDishDistance = globalCultureDistanceMap[param.PlateType].Values.Max();
                    localCultureDishDistance = globalCultureDishDistance;
                    LogHelper.logHelper.Info($"获取距离集合最大值为:{globalCultureDishDistance}");
                    findOffset = new Point3D(0, 0, (localCultureDishDistance - distance1.Offset), 0);
                    findPList = param.TipIds.Select(id => GetMeasurePosition(tAxis, id, findOffset)).ToArray();
                    param.PosZ = findPList.Select(p => GetTipHeight(p)).ToArray();
                    LogHelper.logHelper.Info($"重新赋值识别到的孔板安装位置Z高度为:{string.Join("，", param.PosZ)}");
                }
                // AdjustTipHeight is applied in both modes, on top of either the find heights or
                // the sensor-derived heights.
                param.PosZ = param.PosZ.Select(h => AdjustTipHeight(h)).ToArray();
                LogHelper.logHelper.Info($"计算最终后识别到的孔板安装位置Z高度为:{string.Join("，", param.PosZ)}");

                axisPos = new List<AxisPos>();
                // Only the highest target is checked, and it is checked against the first tip Z
                // axis.
                axisPos.Add(new AxisPos(tAxis.TipZAxes[0],
                    param.PosZ.Max()));
                if (!CheckTipPosIsInRange(axisPos, tm, out tm)) return tm;
                var higths = param.StationSpacings;
                var dist = _tipsComp.tips.SeparationDistance;
                var tipPos = _tipsComp.FindAxis(tAxis.TipYAxes[param.TipIds[0] - 1]).ownAxis.GetPosMmM();
                bool isNeedAdjustTip = false;
                // Each configured station spacing is compared with the current tip separation at
                // the same index; for example, [9, 9, 9] against [9, 9, 9.2] differs by 0.2, which
                // is over 0.1, so the tips are re-spaced.
                for (int i = 0; i < higths.Length; i++)
                {
                    if (Math.Abs(higths[i] - dist[i]) > 0.1)
                    {
                        isNeedAdjustTip = true;
                        break;
                    }
                }
                // Re-spacing also happens when the first selected tip's Y axis is more than 0.1
                // away from the first find point's Z value.
                if (Math.Abs(tipPos - findPList[0].Z) > 0.1 || isNeedAdjustTip)
                {
                    SetCurrentMoveTipNames(tAxis.TipYAxes, true);
                    bRes = _tipsComp.MoveSeperationTips(findPList[0].R, higths, 100);
                    if (!bRes)
                    {
                        tm.AlarmInfo = WaitTipMotStopped();
                        return tm;
                    }
                    if (!CheckAndResponseInterruptSignal(tm, out tm)) return tm;
                }
                SetCurrentMoveAxisNames(new[] { tAxis.XAxisName }, true);
                bRes = _axesComp.Move(tAxis.XAxisName, param.StartX, 100, true, 60);
                if (!bRes)
                {
                    tm.AlarmInfo = WaitMotStopped();
                    return tm;
                }
                if (!CheckAndResponseInterruptSignal(tm, out tm)) return tm;
                SetCurrentMoveTipNames(tipZAxisNames, true);
                // Each selected tip descends to its own PosZ entry, paired by position in TipIds.
                bRes = _tipsComp.MoveAbsZ(tipZAxisNames, param.PosZ, 100);
                if (!bRes)
                {
                    tm.AlarmInfo = WaitTipMotStopped();
                    return tm;
                }

                if (!CheckAndResponseInterruptSignal(tm, out tm)) return tm;

                // DelayTime is a blocking pause in milliseconds while the tips are at working
                // height.
                Thread.Sleep(param.DelayTime);
                if (param.OffsetX != 0)
                {
                    SetCurrentMoveAxisNames(new[] { tAxis.XAxisName }, true);
                    // The X offset move runs at speed 30, slower than the approach moves at 100.
                    bRes = _axesComp.Move(tAxis.XAxisName, param.StartX + param.OffsetX, 30, true, 60);
                    if (!bRes)
                    {
                        tm.AlarmInfo = WaitMotStopped();
                        return tm;
                    }
                    if (!CheckAndResponseInterruptSignal(tm, out tm)) return tm;
                }
                if (param.OffsetY != 0)
                {
                    SetCurrentMoveTipNames(tAxis.TipYAxes, true);
                    // IsReverseY flips the sign of the Y offset; for example, R 100 with OffsetY 2
                    // gives 98 when reversed and 102 otherwise.
                    bRes = _tipsComp.MoveSeperationTips(findPList[0].R + (IsReverseY ? -1 : 1) * param.OffsetY, higths, 30);
                    if (!bRes)
                    {
                        tm.AlarmInfo = WaitTipMotStopped();
                        return tm;
                    }
                    if (!CheckAndResponseInterruptSignal(tm, out tm)) return tm;
                }
                SetCurrentMoveTipNames(tipZAxisNames, true);
                bRes = _tipsComp.MoveAbsZ(tipZAxisNames, Enumerable.Repeat(param.SafeZ, tipZAxisNames.Count()).ToArray(), 100);
                if (!bRes)
                {
                    tm.AlarmInfo = WaitMotStopped();
                    return tm;
                }
                if (!CheckAndResponseInterruptSignal(tm, out tm)) return tm;

                // Mounting is checked again after the tips rise, so a tip that came loose during
                // the cycle turns the result into a failure.
                bRes = _tipsComp.CheckTipMound(tipZAxisNames, true, ref tipFinished, ref ngTipAxis);
                if (!bRes || !tipFinished)
                {
                    tm.AlarmInfo = $"吸头{string.Join(",", ngTipAxis)}未安装到位！";
                    return tm;
                }

                tm.Result = ResultType.Success;
                return tm;
            }
            catch (Exception ex)
            {
                // The exception text becomes the alarm, and Result stays Fail.
                tm.AlarmInfo = ex.ToString();
                return tm;
            }
            finally
            {
                // Cancelling before waiting lets MonitorChoice observe the token and finish, so
                // Wait does not block on a task that is still running.
                cts.Cancel();
                try
                {
                    // Any exception from the monitor task is discarded here, so the log line below
                    // still runs.
                    if (task != null)
                        task.Wait();
                }
                catch (Exception)
                {
                }
                // The final result is logged on every path, including early returns and
                // exceptions.
                LogHelper.logHelper.Info("结果：" + JsonConvert.SerializeObject(tm));
            }
        }
    }
}
