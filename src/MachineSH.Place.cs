/*
 * Places a held object for a machine made of a two-axis arm with a gripper, a platform Z axis and
 * a set of tip axes. It checks machine state and all target positions, confirms an object is in
 * the gripper, brings every axis into the approach pose, raises the platform to the place height,
 * drives the gripper to its computed end position and lowers the platform again. Arm and platform
 * axes move through _axesComp, the gripper through _grippersComp and the tips through _tipsComp.
 * After each motion, CheckAndResponseInterruptSignal may end the sequence early and replace result
 * through its out parameter. A background KeepJawOpen task runs for the whole call and is
 * cancelled and awaited in the finally block.
 */
using DriverLibrary;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachineSH : MachineBase
    {
        /// <summary>
        /// Runs the whole place sequence synchronously and returns an HxResult whose Result becomes
        /// Success only after the platform is back at BiaxialYInterrupt. Every early exit leaves a
        /// localized AlarmInfo. The path to the grip pose depends on whether the gripper axis is
        /// now past gripper.SafetyPos and whether the target GripGap is. Those two flags give four
        /// branches that differ in whether the arm Z moves, whether X/Y first go to the gripper
        /// safety point, and whether the gripper moves before or after X/Y.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Place(GripTransportMParam param)
        {
            // The result starts as Fail, so every return before the end reports failure with only
            // AlarmInfo filled in.
            SetLanguage();
            HxResult result = new HxResult();
            result.Information = GetLanguageInfo(Language.Info_Place);
            result.Result = ResultType.Fail;

            // The token source and jawTask are declared outside the try so the finally block can
            // cancel and await the jaw task on every exit path, including exceptions. The
            // interrupt command is reset so an interrupt left over from an earlier operation does
            // not stop this one.
            CancellationTokenSource source = new CancellationTokenSource();
            Task jawTask = null;
            currentInterruptCammand = InterruptCammand.None;
            Trace.WriteLine("Place: " + param.ToString());

            try
            {
                bool ret = false;
                bool hasObject = false;
                float platformZMax = 20; // 平台 Z 轴最大上升高度
                // Machine-state preconditions are checked in a fixed order (connected,
                // initialized, homed, not in emergency stop). Only the first one that fails is
                // reported.
                if (Connected == false)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }


                if (isInitialize == false)
                {
                    result.AlarmInfo = GetLanguageInfo(Language.AlarmTip_7031);
                    return result;
                }

                if (isHome == false)
                {
                    result.AlarmInfo = GetLanguageInfo(Language.AlarmTip_7032);
                    return result;
                }

                if (isEMGStop == true)
                {
                    result.AlarmInfo = GetLanguageInfo(Language.AlarmTip_7033);
                    return result;
                }

                // Axis sets are taken by position: index 1 holds the arm and platform axes used
                // for the rest of the method. A null entry at either index aborts with the same
                // alarm.
                AxisSet biaxialAxes = (AxisSet)_axesComp[1];//双轴模组
                if (biaxialAxes == null)
                {
                    result.AlarmInfo = GetLanguageInfo(Language.AlarmTip_7035);
                    return result;
                }
                AxisSet platformAxes = (AxisSet)_axesComp[2];//堆垛机模组
                if (platformAxes == null)
                {
                    result.AlarmInfo = GetLanguageInfo(Language.AlarmTip_7035);
                    return result;
                }
                // First throws when no gripper axis has the configured name. That exception is not
                // handled here, so it reaches the catch block and becomes the AlarmInfo text.
                HXGripper gripper = (HXGripper)_grippersComp[biaxialAxes.GripperName];
                HXAxis gripperXAxis = _grippersComp.Axes.First(a => a.Name == biaxialAxes.GripperAxisName);
                // The gripper end position for placing is an opening span plus twice ObjectHeight.
                // Objects narrower than 3 use OpenMaxPos as the span, others use GripPos. Example
                // with ObjectWidth 2, OpenMaxPos 30, CloseMinPos 5 and ObjectHeight 1.5: 30 - 5 +
                // 3 = 28. The value must lie in 0..PosMax of the gripper axis.
                float gripExtrude = param.ObjectWidth < 3f ? gripper.OpenMaxPos - gripper.CloseMinPos + param.ObjectHeight * 2f : gripper.GripPos - gripper.CloseMinPos + param.ObjectHeight * 2f;
                if (gripExtrude < 0 || gripExtrude > gripperXAxis.PosMax)
                {
                    result.AlarmInfo = GetLanguageInfo(Language.AlarmTip_7048);
                    return result;
                }
                // The platform Z axis travels from BiaxialYInterrupt up to BiaxialYGrip and back,
                // so the interrupt height may equal the grip height but must not exceed it.
                if (param.BiaxialYInterrupt > param.BiaxialYGrip)
                {
                    result.AlarmInfo = GetLanguageInfo(Language.AlarmTip_7058);//要求取货时抓手模组Y轴位置大于放料的位置
                    return result;
                }

                // When the gripper has no axis the list stays empty and the range check has
                // nothing to reject.
                List<AxisPos> gripperpos = new List<AxisPos>();
                if (gripper.HasAxis)
                    gripperpos.Add(new AxisPos(biaxialAxes.GripperAxisName, param.GripGap));
                if (!CheckGripperPosIsInRange(gripperpos, result, out result))
                    return result;



                // Both platform Z targets are listed under the same axis name so that the grip
                // height and the interrupt height are each range-checked before any motion starts.
                List<AxisPos> pos = new List<AxisPos>();
                pos.Add(new AxisPos(biaxialAxes.XAxisName, param.BiaxialXGrip));
                pos.Add(new AxisPos(biaxialAxes.YAxisName, param.PlatformY));
                pos.Add(new AxisPos(biaxialAxes.PlatformZAxisName, param.BiaxialYGrip));
                pos.Add(new AxisPos(biaxialAxes.PlatformZAxisName, param.BiaxialYInterrupt));
                if (!CheckAxisPosIsInRange(pos, result, out result))
                    return result;

                // The jaw-holding loop starts before the first motion and keeps running on a pool
                // thread until source is cancelled in finally.
                jawTask = Task.Factory.StartNew(() => KeepJawOpen(source.Token), source.Token);
                // Motion only begins when the query succeeds and reports an object in the gripper.
                // Either a failed query or an empty gripper aborts with alarm 7101.
                ret = _grippersComp.CheckObjectInHand(biaxialAxes.GripperName, true, ref hasObject, true);
                if (!ret || !hasObject)
                {
                    result.AlarmInfo = GetLanguageInfo(Language.AlarmTip_7101);
                    return result;
                }

                // Each tip name is resolved to its axis. If any tip is of type Up, every tip is
                // driven to Z 0 at speed 100 before the arm moves.
                List<HXAxis> tips = biaxialAxes.TipNames.Select(tip => (HXAxis)_tipsComp[tip]).ToList();
                var upTips = tips.FindAll(t => t.Type == AxisType.Up);
                if (upTips.Count() > 0)
                {
                    SetCurrentMoveTipNames(biaxialAxes.Tips, true);
                    ret = _tipsComp.MoveAbsZ(biaxialAxes.Tips, Enumerable.Repeat(0f, biaxialAxes.Tips.Length).ToArray(), 100);
                    if (!ret)
                    {
                        result.AlarmInfo = GetLanguageInfo(Language.AlarmTip_7049);
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                //回到安全的上位置
                float safetyZHeight = 9;
                // The tip Z height read from biaxialAxes.TipName decides whether all tips move to
                // 9. A move happens only when the reading differs from 9 by more than 0.01.
                float platZPos = (float)((HXAxis)_tipsComp[biaxialAxes.TipName]).GetRawPos();
                if (Math.Abs(platZPos - safetyZHeight) > 0.01)
                {
                    ret = _tipsComp.MoveAbsZ(safetyZHeight, 100);
                    if (!ret)
                    {
                        result.AlarmInfo = GetLanguageInfo(Language.AlarmTip_7049);
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                // gripperXChange means the gripper axis is now beyond SafetyPos, and gripChange
                // means the target GripGap is. Example with SafetyPos 40: current 20 and GripGap
                // 60 take the first branch (only the target is beyond); current 60 and GripGap 20
                // take the second; both beyond take the third; neither takes the last.
                HXAxis aXAxis = _grippersComp.Axes.First(a => a.Name == biaxialAxes.GripperAxisName);
                var gripperXGripPos = (float)aXAxis.GetRawPos();
                var gripExtrudeGripPos = param.GripGap;
                bool gripperXChange = gripperXGripPos > gripper.SafetyPos;
                bool gripChange = gripExtrudeGripPos > gripper.SafetyPos;

                // The gripper is inside SafetyPos now but must open past it, so X/Y reach the
                // target first and the gripper opens only at the grip pose.
                if (!gripperXChange && gripChange)
                {
                    HXAxis armZAxis = _axesComp.Axes.First(a => a.Name == biaxialAxes.ZAxisName);
                    HXAxis armYAxis = _axesComp.Axes.First(a => a.Name == biaxialAxes.YAxisName);
                    // The arm Z target depends on the target PlatformY. It is 0 when PlatformY is
                    // above SafetyOffset, otherwise 20 below the Z axis PosMax. Example with
                    // SafetyOffset 50 and PosMax 150: PlatformY 80 gives 0, PlatformY 30 gives
                    // 130.
                    float gripperZ = param.PlatformY > gripper.SafetyOffset ? 0f : (float)(armZAxis.PosMax - 20);

                    if (Math.Abs((float)armZAxis.GetRawPos() - gripperZ) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new[] { biaxialAxes.ZAxisName }, true);
                        ret = _axesComp.MoveAbs(biaxialAxes.ZAxisName.ToString(), gripperZ, (int)param.Speed, true, 60);
                        if (!ret)
                        {
                            result.AlarmInfo = GetLanguageInfo(Language.AlarmTip_7051);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // The platform is only brought down. It moves to BiaxialYInterrupt when it is
                    // above that height by more than 0.01, and is left alone when at or below it.
                    var platMaxZRawPos = (float)_axesComp.Axes.First(a => a.Name == biaxialAxes.PlatformZAxisName).GetRawPos();
                    if (platMaxZRawPos > param.BiaxialYInterrupt && Math.Abs(platMaxZRawPos - param.BiaxialYInterrupt) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new[] { biaxialAxes.PlatformZAxisName }, true);
                        ret = _axesComp.MoveAbs(biaxialAxes.PlatformZAxisName, param.BiaxialYInterrupt, (int)param.Speed, true, 60);
                        if (!ret)
                        {
                            result.AlarmInfo = GetLanguageInfo(Language.AlarmTip_7052);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // X and Y are moved together in one call to the grip position at the caller's
                    // speed.
                    SetCurrentMoveAxisNames(new[] { biaxialAxes.XAxisName, biaxialAxes.YAxisName }, true);
                    ret = _axesComp.MoveAbs(biaxialAxes.XAxisName, biaxialAxes.YAxisName, param.BiaxialXGrip, param.PlatformY, (int)param.Speed, true);
                    if (!ret)
                    {
                        result.AlarmInfo = GetLanguageInfo(Language.AlarmTip_7053);
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;

                    // The gripper uses a 0.1 tolerance, looser than the 0.01 used for the arm
                    // axes, before it is driven to GripGap.
                    if (Math.Abs((float)gripperXAxis.GetRawPos() - param.GripGap) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new[] { biaxialAxes.GripperAxisName }, true);
                        ret = _grippersComp.MoveAbs(biaxialAxes.GripperName, param.GripGap, (int)param.Speed, 0f, 60);
                        if (!ret)
                        {
                            result.AlarmInfo = GetLanguageInfo(Language.AlarmTip_7054);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }   
                }
                else if (gripperXChange && !gripChange)
                {
                    // The gripper is beyond SafetyPos now but the target is not. In this branch
                    // the arm Z target is chosen from the current reading of the Y axis, here held
                    // in the variable named gripperZ, rather than from the target PlatformY.
                    HXAxis gripperZ = _axesComp.Axes.First(a => a.Name == biaxialAxes.YAxisName);
                    HXAxis armZAxis = _axesComp.Axes.First(a => a.Name == biaxialAxes.ZAxisName);
                    float gripperZPos = (float)gripperZ.GetRawPos() > gripper.SafetyOffset ? 0f : (float)(armZAxis.PosMax - 20);
                    if (Math.Abs((float)armZAxis.GetRawPos() - gripperZPos) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new[] { biaxialAxes.ZAxisName }, true);
                        ret = _axesComp.MoveAbs(biaxialAxes.ZAxisName.ToString(), gripperZPos, (int)param.Speed, true, 60);
                        if (!ret)
                        {
                            result.AlarmInfo = GetLanguageInfo(Language.AlarmTip_7051);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // As in the other branches, the platform Z axis is only lowered to
                    // BiaxialYInterrupt before X/Y travel.
                    var platMaxZRawPos = (float)_axesComp.Axes.First(a => a.Name == biaxialAxes.PlatformZAxisName).GetRawPos();
                    if (platMaxZRawPos > param.BiaxialYInterrupt && Math.Abs(platMaxZRawPos - param.BiaxialYInterrupt) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new[] { biaxialAxes.PlatformZAxisName }, true);
                        ret = _axesComp.MoveAbs(biaxialAxes.PlatformZAxisName, param.BiaxialYInterrupt, (int)param.Speed, true, 60);
                        if (!ret)
                        {
                            result.AlarmInfo = GetLanguageInfo(Language.AlarmTip_7052);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    HXAxis yzAxis = (HXAxis)_axesComp.GetAxis(biaxialAxes.XAxisName);
                    HXAxis zzAxis = (HXAxis)_axesComp.GetAxis(biaxialAxes.YAxisName);

                    // The test is one-sided. An axis goes to its safety value only when it is more
                    // than 0.01 above it. Example with SafetyX 100: X at 120 moves to 100, X at 80
                    // stays. The axis that needs no move is commanded to its own current reading.
                    bool yAxisChanged = (float)yzAxis.GetRawPos() - gripper.SafetyX > 0.01f;
                    bool zAxisChanged = (float)zzAxis.GetRawPos() - gripper.SafetyY > 0.01f;
                    if ((yAxisChanged || zAxisChanged))
                    {
                        SetCurrentMoveAxisNames(new[] { biaxialAxes.XAxisName, biaxialAxes.YAxisName }, true);
                        ret = _axesComp.MoveAbs(biaxialAxes.XAxisName, biaxialAxes.YAxisName, yAxisChanged ? gripper.SafetyX : (float)yzAxis.GetRawPos(), zAxisChanged ? gripper.SafetyY : (float)zzAxis.GetRawPos(), 100, true);
                        if (!ret)
                        {
                            result.AlarmInfo = GetLanguageInfo(Language.AlarmTip_7053);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    //只控制抓手到自己的位置
                    HXAxis gripperzAxis = _grippersComp.Axes.First(a => a.Name == biaxialAxes.GripperAxisName);
                    // The gripper is brought to GripGap while the arm is at the safety point,
                    // before X/Y travel to the grip position.
                    if (Math.Abs((float)gripperzAxis.GetRawPos() - param.GripGap) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new[] { biaxialAxes.GripperAxisName }, true);
                        ret = _grippersComp.MoveAbs(biaxialAxes.GripperName, param.GripGap, (int)param.Speed, 0f, 60);
                        if (!ret)
                        {
                            result.AlarmInfo = GetLanguageInfo(Language.AlarmTip_7054);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // X/Y travel to the grip position last, with the gripper already at GripGap.
                    SetCurrentMoveAxisNames(new[] { biaxialAxes.XAxisName, biaxialAxes.YAxisName }, true);
                    ret = _axesComp.MoveAbs(biaxialAxes.XAxisName, biaxialAxes.YAxisName, param.BiaxialXGrip, param.PlatformY, (int)param.Speed, true);
                    if (!ret)
                    {
                        result.AlarmInfo = GetLanguageInfo(Language.AlarmTip_7053);
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                else if (gripperXChange && gripChange)
                {
                    // Both the current gripper position and the target are beyond SafetyPos.
                    // crossesSafetyOffset is an exclusive or: it is true when the current Y
                    // reading and the target PlatformY lie on opposite sides of SafetyOffset.
                    // Example with SafetyOffset 50: Y 80 and PlatformY 30 give true, Y 80 and
                    // PlatformY 60 give false.
                    HXAxis gripperZ = _axesComp.Axes.First(a => a.Name == biaxialAxes.YAxisName);
                    HXAxis armZAxis = _axesComp.Axes.First(a => a.Name == biaxialAxes.ZAxisName);
                    float gripperZPos = (float)gripperZ.GetRawPos() > gripper.SafetyOffset ? 0f : (float)(armZAxis.PosMax - 20);
                    bool crossesSafetyOffset = (float)gripperZ.GetRawPos() > gripper.SafetyOffset ^ param.PlatformY > gripper.SafetyOffset;
                    if (Math.Abs((float)armZAxis.GetRawPos() - gripperZPos) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new[] { biaxialAxes.ZAxisName }, true);
                        ret = _axesComp.MoveAbs(biaxialAxes.ZAxisName.ToString(), gripperZPos, (int)param.Speed, true, 60);
                        if (!ret)
                        {
                            result.AlarmInfo = GetLanguageInfo(Language.AlarmTip_7051);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    var platMaxZRawPos = (float)_axesComp.Axes.First(a => a.Name == biaxialAxes.PlatformZAxisName).GetRawPos();
                    if (platMaxZRawPos > param.BiaxialYInterrupt && Math.Abs(platMaxZRawPos - param.BiaxialYInterrupt) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new[] { biaxialAxes.PlatformZAxisName }, true);
                        ret = _axesComp.MoveAbs(biaxialAxes.PlatformZAxisName, param.BiaxialYInterrupt, (int)param.Speed, true, 60);
                        if (!ret)
                        {
                            result.AlarmInfo = GetLanguageInfo(Language.AlarmTip_7052);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // When Y crosses SafetyOffset, the arm goes to the safety point, the gripper
                    // retracts to the PosMin of its axis, and X/Y travel to the target. The arm Z
                    // is then re-chosen for the new side, and the gripper finally opens to
                    // GripGap.
                    if (crossesSafetyOffset)
                    {
                        HXAxis armXAxis = (HXAxis)_axesComp.GetAxis(biaxialAxes.XAxisName);
                        HXAxis armYAxis = (HXAxis)_axesComp.GetAxis(biaxialAxes.YAxisName);

                        var moveX = (float)armXAxis.GetRawPos() - gripper.SafetyX > 0.01f;
                        var moveY = (float)armYAxis.GetRawPos() - gripper.SafetyY > 0.01f;

                        if (moveX || moveY)
                        {
                            SetCurrentMoveAxisNames(new[] { biaxialAxes.XAxisName, biaxialAxes.YAxisName }, true);
                            ret = _axesComp.MoveAbs(biaxialAxes.XAxisName, biaxialAxes.YAxisName,
                                moveX ? gripper.SafetyX : (float)armXAxis.GetRawPos(), moveY ? gripper.SafetyY : (float)armYAxis.GetRawPos(), 100, true);
                            if (!ret)
                            {
                                result.AlarmInfo = GetLanguageInfo(Language.AlarmTip_7053);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        SetCurrentMoveAxisNamesOfGripper(new[] { biaxialAxes.GripperAxisName }, true);
                        // Retraction uses aXAxis.PosMin, the lower limit of the gripper axis, and
                        // reports alarm 7056 if it fails.
                        ret = _grippersComp.MoveAbs(biaxialAxes.GripperName, aXAxis.PosMin, (int)param.Speed, 0f, 60);
                        if (!ret)
                        {
                            result.AlarmInfo = GetLanguageInfo(Language.AlarmTip_7056);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;

                        SetCurrentMoveAxisNames(new[] { biaxialAxes.XAxisName, biaxialAxes.YAxisName }, true);
                        ret = _axesComp.MoveAbs(biaxialAxes.XAxisName, biaxialAxes.YAxisName, param.BiaxialXGrip, param.PlatformY, (int)param.Speed, true);
                        if (!ret)
                        {
                            result.AlarmInfo = GetLanguageInfo(Language.AlarmTip_7053);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;

                        // The arm Z target is recomputed from the target PlatformY now that Y is
                        // on the other side of SafetyOffset. The earlier Z move used the starting
                        // Y reading.
                        gripperZPos = param.PlatformY > gripper.SafetyOffset ? 0f : (float)(armZAxis.PosMax - 20);
                        if (Math.Abs((float)armZAxis.GetRawPos() - gripperZPos) > 0.01)
                        {
                            SetCurrentMoveAxisNames(new[] { biaxialAxes.ZAxisName }, true);
                            ret = _axesComp.MoveAbs(biaxialAxes.ZAxisName.ToString(), gripperZPos, (int)param.Speed, true, 60);
                            if (!ret)
                            {
                                result.AlarmInfo = GetLanguageInfo(Language.AlarmTip_7051);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        HXAxis gripperGripPosZ1 = _grippersComp.Axes.First(a => a.Name == biaxialAxes.GripperAxisName);
                        if (Math.Abs((float)gripperGripPosZ1.GetRawPos() - param.GripGap) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { biaxialAxes.GripperAxisName }, true);
                            ret = _grippersComp.MoveAbs(biaxialAxes.GripperName, (float)param.GripGap, (int)param.Speed, 0f, 60);
                            if (!ret)
                            {
                                result.AlarmInfo = GetLanguageInfo(Language.AlarmTip_7054);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                    }
                    else
                    {
                        // Without a crossing, the gripper stays beyond SafetyPos and goes straight
                        // to GripGap, then X/Y travel directly to the target without visiting the
                        // safety point.
                        HXAxis gripperGripPosZ1 = _grippersComp.Axes.First(a => a.Name == biaxialAxes.GripperAxisName);
                        if (Math.Abs((float)gripperGripPosZ1.GetRawPos() - param.GripGap) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { biaxialAxes.GripperAxisName }, true);
                            ret = _grippersComp.MoveAbs(biaxialAxes.GripperName, (float)param.GripGap, (int)param.Speed, 0f, 60);
                            if (!ret)
                            {
                                result.AlarmInfo = GetLanguageInfo(Language.AlarmTip_7054);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        SetCurrentMoveAxisNames(new[] { biaxialAxes.XAxisName, biaxialAxes.YAxisName }, true);
                        ret = _axesComp.MoveAbs(biaxialAxes.XAxisName, biaxialAxes.YAxisName, param.BiaxialXGrip, param.PlatformY, (int)param.Speed, true);
                        if (!ret)
                        {
                            result.AlarmInfo = GetLanguageInfo(Language.AlarmTip_7053);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                }
                else//同时不变的情况
                {
                    // Neither the current nor the target gripper position is beyond SafetyPos.
                    // This is the only branch that never moves the arm Z axis. It lowers the
                    // platform if needed, sends X/Y to the safety point when above it, sets the
                    // gripper and then moves X/Y to the target.
                    var platMaxZRawPos = (float)_axesComp.Axes.First(a => a.Name == biaxialAxes.PlatformZAxisName).GetRawPos();
                    if (platMaxZRawPos > param.BiaxialYInterrupt && Math.Abs(platMaxZRawPos - param.BiaxialYInterrupt) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new[] { biaxialAxes.PlatformZAxisName }, true);
                        ret = _axesComp.MoveAbs(biaxialAxes.PlatformZAxisName, param.BiaxialYInterrupt, (int)param.Speed, true, 60);
                        if (!ret)
                        {
                            result.AlarmInfo = GetLanguageInfo(Language.AlarmTip_7052);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    HXAxis yzAxis = (HXAxis)_axesComp.GetAxis(biaxialAxes.XAxisName);
                    HXAxis zzAxis = (HXAxis)_axesComp.GetAxis(biaxialAxes.YAxisName);

                    bool yAxisChanged = (float)yzAxis.GetRawPos() - gripper.SafetyX > 0.01f;
                    bool zAxisChanged = (float)zzAxis.GetRawPos() - gripper.SafetyY > 0.01f;
                    if ((yAxisChanged || zAxisChanged))
                    {
                        SetCurrentMoveAxisNames(new[] { biaxialAxes.XAxisName, biaxialAxes.YAxisName }, true);
                        ret = _axesComp.MoveAbs(biaxialAxes.XAxisName, biaxialAxes.YAxisName, yAxisChanged ? gripper.SafetyX : (float)yzAxis.GetRawPos(), zAxisChanged ? gripper.SafetyY : (float)zzAxis.GetRawPos(), 100, true);
                        if (!ret)
                        {
                            result.AlarmInfo = GetLanguageInfo(Language.AlarmTip_7053);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    HXAxis gripperGripPosZ2 = _grippersComp.Axes.First(a => a.Name == biaxialAxes.GripperAxisName);
                    if (Math.Abs((float)gripperGripPosZ2.GetRawPos() - param.GripGap) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new[] { biaxialAxes.GripperAxisName }, true);
                        ret = _grippersComp.MoveAbs(biaxialAxes.GripperName, (float)param.GripGap, (int)param.Speed, 0f, 60);
                        if (!ret)
                        {
                            result.AlarmInfo = GetLanguageInfo(Language.AlarmTip_7054);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    SetCurrentMoveAxisNames(new[] { biaxialAxes.XAxisName, biaxialAxes.YAxisName }, true);
                    ret = _axesComp.MoveAbs(biaxialAxes.XAxisName, biaxialAxes.YAxisName, param.BiaxialXGrip, param.PlatformY, (int)param.Speed, true);
                    if (!ret)
                    {
                        result.AlarmInfo = GetLanguageInfo(Language.AlarmTip_7053);
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                // The platform Z approach is split only when BiaxialYGrip is greater than 40,
                // twice platformZMax. Example with BiaxialYGrip 55: a full-speed move to 35, then
                // a half-speed move to 55. BiaxialYGrip 40 or less goes there in one half-speed
                // move.
                if ((param.BiaxialYGrip - platformZMax) > platformZMax)
                {
                    SetCurrentMoveAxisNames(new[] { biaxialAxes.PlatformZAxisName }, true);
                    ret = _axesComp.MoveAbs(biaxialAxes.PlatformZAxisName.ToString(), param.BiaxialYGrip - platformZMax, (int)param.Speed, true, 60);
                    if (!ret)
                    {
                        result.AlarmInfo = GetLanguageInfo(Language.AlarmTip_7057);
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;

                    // The half speed is truncated to an int. For example, Speed 25 gives 12.
                    ret = _axesComp.MoveAbs(biaxialAxes.PlatformZAxisName.ToString(), param.BiaxialYGrip, (int)(param.Speed * 0.5f), true, 60);
                    if (!ret)
                    {
                        result.AlarmInfo = GetLanguageInfo(Language.AlarmTip_7057);
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                else
                {
                    ret = _axesComp.MoveAbs(biaxialAxes.PlatformZAxisName.ToString(), param.BiaxialYGrip, (int)(param.Speed * 0.5f), true, 60);
                    if (!ret)
                    {
                        result.AlarmInfo = GetLanguageInfo(Language.AlarmTip_7057);
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                // With the platform at the grip height, the gripper is driven to the gripExtrude
                // value computed and range-checked at the start.
                SetCurrentMoveAxisNamesOfGripper(new[] { biaxialAxes.CloseJawAxisName }, true);
                ret = _grippersComp.MoveAbs(biaxialAxes.GripperName, gripExtrude, (int)param.Speed, 100f, 60);
                if (!ret)
                {
                    result.AlarmInfo = GetLanguageInfo(Language.AlarmTip_7057);
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;

                // The object check is repeated after the gripper move and must again report
                // success with an object present. Failure aborts with alarm 7101 before the
                // platform is lowered.
                ret = _grippersComp.CheckObjectInHand(biaxialAxes.GripperName, false, ref hasObject, true);
                if (!ret || !hasObject)
                {
                    result.AlarmInfo = GetLanguageInfo(Language.AlarmTip_7101);
                    return result;
                }

                // The platform returns to BiaxialYInterrupt at full speed. This is the last
                // motion, and a failure reuses alarm 7057.
                SetCurrentMoveAxisNames(new[] { biaxialAxes.PlatformZAxisName }, true);
                ret = _axesComp.MoveAbs(biaxialAxes.PlatformZAxisName.ToString(), param.BiaxialYInterrupt, (int)param.Speed, true, 60);
                if (!ret)
                {
                    result.AlarmInfo = GetLanguageInfo(Language.AlarmTip_7057);
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;

                // Success is set only after every step and interrupt check has passed, and the
                // isGriped flag is cleared.
                result.Result = ResultType.Success;
                this.isGriped = false;

                return result;

            }
            catch (Exception exp)
            {
                // Any exception, such as a missing axis name in First or a failed cast, ends the
                // call with the full exception text as the alarm. Result keeps whatever value it
                // had at that point.
                result.AlarmInfo = exp.ToString();

                return result;
            }
            finally
            {
                // Cancelling signals KeepJawOpen to stop, and Wait blocks until the task ends.
                // Exceptions from Wait, including the one a cancelled task raises, are discarded
                // so that the final trace line is always written.
                source.Cancel();
                try
                {
                    if (jawTask != null)
                        jawTask.Wait();
                }
                catch (Exception)
                { }
                Trace.WriteLine(GetLanguageInfo(Language.Log_1006) + result.ToString());
            }
        }
    }
}
