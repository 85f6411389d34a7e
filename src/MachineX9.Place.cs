/*
 * Runs one place cycle on MachineX9. It validates machine state and the requested positions,
 * starts an emergency-stop monitor, confirms the gripper holds an object, then drives the tips,
 * the drive set's Z, Y and X axes and the gripper through an approach, a placement and a retreat.
 * The approach is one of four sequences, chosen by comparing the hand axis's current value and the
 * requested ThicknessMaterialSource against the gripper's ReferencePitch33. Every motion step
 * follows one pattern: record the moving axis or tip names, issue the move, return Fail with a
 * step-specific alarm if it fails, then run the interrupt check. The finally block cancels the
 * monitor, waits for it if it was started, and traces the result, and a successful cycle clears
 * the shared isGriped flag.
 */
using DriverLibrary;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachineX9 : MachineBase
    {
        /// <summary>
        /// Returns an HxResult whose Result is Success only when every step below completes;
        /// otherwise Result stays Fail and AlarmInfo names the failed step or holds the exception
        /// text.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override HxResult Place(GripTransportMParam param)
        {
            SetLanguage(); // 根据机台设置 的 语言信息，设置 当前机台对应的语言

            // Starts as Fail so that every early return, including each validation failure,
            // reports failure with only AlarmInfo filled in; Success is set in a single place,
            // after the last retreat move.
            HxResult result = new HxResult() { Information = Properties.Resources.InfoPlace, Result = ResultType.Fail };
            // stepOk is reused for the return value of every motion call, and nExist receives the
            // object-presence result of both CheckObjectInHand calls by ref.
            bool stepOk = false;
            bool nExist = false;
            Task eStopTask = null;

            // Its token goes to the emergency-stop monitor, and the finally block cancels it on
            // every exit path so the monitor stops when this call ends.
            CancellationTokenSource cts = new CancellationTokenSource();

            // Resets the interrupt command to None before any motion; it is assigned through the
            // MachineBase type name rather than through this instance.
            MachineBase.currentInterruptCammand = InterruptCammand.None;

            // Logs the full request as JSON before any check, so rejected calls are traced too.
            Trace.WriteLine("Place: " + JsonConvert.SerializeObject(param));

            // X 轴预先靠近的距离
            float approachDis = 20f;

            // Any exception thrown inside ends up in the catch, which returns Fail with the
            // exception text. This includes the InvalidOperationException that First throws when
            // no axis matches.
            try
            {
                // State checks run in this order: connection, initialization, homing, emergency
                // stop. The first one that fails decides the alarm, and none of them moves
                // hardware.
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = Properties.Resources.InfoNotInitFail;
                    return result;
                }
                if (!isHome)
                {
                    result.AlarmInfo = Properties.Resources.InfoHomeFail;
                    return result;
                }

                // A latched emergency stop rejects the call before any motion; the monitor started
                // below runs only while the motion steps execute.
                if (isEMGStop)
                {
                    result.AlarmInfo = Properties.Resources.EMGStop_CmdFail;
                    return result;
                }

                // Axis sets 1 and 2 must both exist. Set 1 supplies the gripper names and the
                // drive axes. Throughout this method, AllUseAxis index 0 is driven with Z targets,
                // 1 with Y targets and 2 with X targets, so every move depends on these fixed
                // indices.
                AxisSet axisDrive = _axesComp.GetAxisSet(1);
                if (axisDrive == null)
                {
                    result.AlarmInfo = Properties.Resources.InfoGetAxisFail;
                    return result;
                }
                AxisSet axisCup = _axesComp.GetAxisSet(2);
                if (axisCup == null)
                {
                    result.AlarmInfo = Properties.Resources.InfoGetAxisFail;
                    return result;
                }

                //获取 当前抓手
                HXGripper gripper = _grippersComp.GetGripper(axisDrive.GripperNames[0]);
                // Picks the gripper-component axis whose AxisId, turned into a string, equals the
                // drive set's GripperId text. Its EncUnitsPerUser is the upper bound for destZ.
                HXAxis gripAxis = _grippersComp.Axes.First(x => x.AxisId.ToString() == axisDrive.GripperId);
                //判断输入值是否合理
                //玻璃/EVA ：  放置位置  = 入料位厚度 - 抓手厚度 + 放置入料片数 * 硅片间距
                //TPT:     放置位置  = 入料位厚度 - 抓手厚度 + 放置入料片数 * 硅片间距
                float destZ = param.MaterialType < 3 ? gripper.vacutpl - gripper.cup.Pitch + param.MaterialNum * 2f : gripper.lmoffset - gripper.cup.Pitch + param.MaterialNum * 2f;
                // destZ is the gripper target for placement. For MaterialType below 3 it starts
                // from vacutpl, otherwise from lmoffset; it then subtracts cup.Pitch and adds 2
                // per MaterialNum. Example: vacutpl 50, Pitch 10 and MaterialNum 5 give 50 - 10 +
                // 10 = 50, which passes when 0 ≤ 50 ≤ EncUnitsPerUser. Out-of-range values stop
                // the call before any motion.
                if (destZ < 0 || destZ > gripAxis.EncUnitsPerUser)
                {
                    result.AlarmInfo = Properties.Resources.InfoFeedingPositionOutRange;
                    return result;
                }
                // SafePosx, the X position every retreat below returns to, must not exceed Posx.
                if (param.SafePosx > param.Posx)
                {
                    result.AlarmInfo = Properties.Resources.PretreatmentMap_MaterialNum_NeedLess_TotalFlakeNum;
                    return result;
                }

                //检测夹爪位置是否在限位范围内
                List<AxisPos> gripperAxisPosInfo = new List<AxisPos>();
                // A position is added only for a reversed gripper, so for any other gripper this
                // range check receives an empty list.
                if (gripper.IsReversed) gripperAxisPosInfo.Add(new AxisPos(gripAxis.Name, param.ThicknessMaterialSource));
                // The check helpers take result and hand it back through the out parameter with
                // any alarm filled in; a false return ends the call.
                if (!CheckGripperPosIsInRange(gripperAxisPosInfo, result, out result)) return result;

                //检测Z轴 和 Y 轴 X 位置 是否在限位范围内
                List<AxisPos> axisPosInfo = new List<AxisPos>();
                // The Z, Y and both X targets (Posx and SafePosx on the same X axis) are
                // range-checked together before anything moves, so a bad target fails without
                // partial motion.
                axisPosInfo.Add(new AxisPos(axisDrive.AllUseAxis[0], param.PosZ));
                axisPosInfo.Add(new AxisPos(axisDrive.AllUseAxis[1], param.Posy));
                axisPosInfo.Add(new AxisPos(axisDrive.AllUseAxis[2], param.Posx));
                axisPosInfo.Add(new AxisPos(axisDrive.AllUseAxis[2], param.SafePosx));
                if (!CheckAxisPosIsInRange(axisPosInfo, result, out result)) return result;

                #region 运动之前的安全检查：急停

                //开启急停监控任务（异步编程）
                eStopTask = Task.Factory.StartNew(() => EStopMonitor(cts.Token), cts.Token);

                #endregion

                #region 抓手上是否存在物体

                // Before anything moves, the gripper must report an object: the call must succeed
                // and set nExist to true, otherwise the cycle fails with the no-object alarm.
                stepOk = _grippersComp.CheckObjectInHand(axisDrive.GripperNames[0], true, ref nExist, true);
                if (!stepOk || !nExist)
                {
                    result.AlarmInfo = Properties.Resources.MachineX11_NoObject;
                    return result;
                }

                #endregion

                #region 检测校准值

                // Resolves each name in the drive set's AllUseAxis to its axis object and casts it
                // to HXAxis. The list is then searched for HAND_LX axes.
                var tipAxisList = axisDrive.AllUseAxis.Select(name => (HXAxis)_axesComp.GetAxisReal(name)).ToList();

                #endregion


                //是否存在 吸夹爪
                List<HXAxis> tipLX = tipAxisList.FindAll(u => u.AxisType == AxisType.HAND_LX);

                // When the drive set contains a HAND_LX axis, every tip of the drive set is driven
                // to Z 0 at speed 100 before anything else moves. The zero array has one entry per
                // tip name.
                if (tipLX.Count > 0)
                {
                    // Like every motion in this method, the tip move is preceded by recording the
                    // names of what is about to move.
                    SetCurrentMoveTipNames(_tipsComp.GetTipNames(axisDrive));

                    stepOk = _tipsComp.MoveAbsZ(_tipsComp.GetTipNames(axisDrive),
                        Enumerable.Repeat((float)0, _tipsComp.GetTipNames(axisDrive).Length).ToArray(), 100);
                    if (!stepOk)
                    {
                        result.AlarmInfo = Properties.Resources.Machine_X6_Down;
                        return result;
                    }
                    // This interrupt check runs after every successful move. When it returns
                    // false, the method returns the result handed back through out, ending the
                    // cycle at that step.
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                // The target is a gap of 9 between each neighbouring pair of tips, so 4 tips give
                // [9, 9, 9]. This same array is passed to every MoveAbsPitch call in the method.
                float[] wantedPitches = Enumerable.Repeat((float)9, _tipsComp.TipsAll.Count() - 1).ToArray();
                float[] nowPitch = _tipsComp.tips.SeparationDistance;
                //Are_Parameters_Needing_Adjustment_Nearly_Equal
                float newPitch = (float)_tipsComp.GetTip(_tipsComp.GetTipNames(axisDrive)[0]);
                // isWantedPitch becomes true when any current gap differs from 9 by more than 0.1,
                // and true is what triggers the spacing move. Example: gaps [9, 8.85] give 0.15 >
                // 0.1, so the tips are re-spaced, while [9, 9.05] leaves them alone. nowPitch is
                // indexed up to wantedPitches' length, so it needs at least TipsAll.Count() - 1
                // entries.
                bool isWantedPitch = false;
                for (int i = 0; i < wantedPitches.Length; i++)
                {
                    if (Math.Abs(wantedPitches[i] - nowPitch[i]) > 0.1)
                    {
                        isWantedPitch = true;
                        break;
                    }
                }
                if (isWantedPitch)
                {
                    SetCurrentMoveTipNames(_tipsComp.GetTipNames(axisDrive));

                    stepOk = _tipsComp.MoveAbsPitch(newPitch, wantedPitches, 100);
                    if (!stepOk)
                    {
                        result.AlarmInfo = Properties.Resources.MachineX8_ChangePitch;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                // handAxis is the gripper-component axis with AxisId 2. It is cast to float and
                // compared with ReferencePitch33 here and with SafePos later. Each comparison
                // casts it again rather than reusing a stored number.
                HXAxis handAxis = _grippersComp.Axes.First(x => x.AxisId == 2);
                // is15s compares the hand axis's current value with ReferencePitch33, and isCut
                // compares the requested ThicknessMaterialSource with it; Direction 3 turns both
                // greater-than tests into less-than tests. Example with Direction 1 and
                // ReferencePitch33 50: hand at 40 and target 60 give is15s false and isCut true.
                // The two flags pick one of the four sequences below.
                bool is15s = (gripper.Direction == 3 ? (float)handAxis < gripper.ReferencePitch33 : (float)handAxis > gripper.ReferencePitch33);
                bool isCut = (gripper.Direction == 3 ? param.ThicknessMaterialSource < gripper.ReferencePitch33 : param.ThicknessMaterialSource > gripper.ReferencePitch33);

                if (!is15s && isCut)
                {
                    // First sequence: current value on the near side of ReferencePitch33, target
                    // on the far side. X backs off to SafePosx, and where needed Z/Y are parked
                    // and the hand goes to SafePos. The tips are then re-pitched, and the approach
                    // runs Y, gripper offset, X offset, gripper position and finally the exact Z/Y
                    // pose.
                    HXAxis tipZAxes = _tipsComp.Axes.First(x => x.AxisType == AxisType.TIP_Z);
                    HXAxis xAxes = _axesComp.Axes.First(x => x.SerialNo == 1);

                    //得到里面物料的最大厚度(这里的最大厚度 认为是需要上抬尖的一个极限值)
                    float maxHeight = (IsReverseY ? param.Posy < gripper.ReferenceY1 : param.Posy > gripper.ReferenceY1) ? 0 : tipZAxes.EncUnitsPerUser - 20;
                    float nowX = (float)_axesComp.Axes.First(x => x.AxisType == AxisType.DRIVE_X);

                    // X is pulled back to SafePosx only if it currently sits beyond it by more
                    // than 0.01. An X already at or before SafePosx is left where it is, so this
                    // step never moves X outward.
                    if (nowX > param.SafePosx && Math.Abs(nowX - param.SafePosx) > 0.01)
                    {
                        this.SetCurrentMoveAxisNames(new string[] { axisDrive.AllUseAxis[2] });
                        // Drive-axis moves take AcDcRatio truncated to int, e.g. 12.7 becomes 12.
                        stepOk = _axesComp.MoveAbs(axisDrive.AllUseAxis[2], param.SafePosx, (int)param.AcDcRatio, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Properties.Resources.Machine_X8_lift;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    //检测 Z 和 Y1
                    HXAxis zAxis = (HXAxis)_axesComp.GetAxisReal(axisDrive.AllUseAxis[0]);
                    HXAxis yAxis = (HXAxis)_axesComp.GetAxisReal(axisDrive.AllUseAxis[1]);

                    // Each check is true only when the axis is above its reference
                    // (ReferenceHeight1 for Z, ReferenceDis1 for Y) by more than 0.01. Only an
                    // axis that is above its reference moves to it; the other is commanded to its
                    // own current value. Example: Z at 80 with ReferenceHeight1 50, and Y below
                    // ReferenceDis1, moves Z to 50 and keeps Y. This move uses a fixed 100 instead
                    // of AcDcRatio.
                    bool checkFirstAxis = (float)zAxis - gripper.ReferenceHeight1 > 0.01f;
                    bool checkSecondAxis = (float)yAxis - gripper.ReferenceDis1 > 0.01f;
                    if (checkFirstAxis || checkSecondAxis)
                    {
                        this.SetCurrentMoveAxisNames(new string[] { axisDrive.AllUseAxis[0], axisDrive.AllUseAxis[1] });
                        stepOk = _axesComp.MoveAbs(axisDrive.AllUseAxis[0], axisDrive.AllUseAxis[1],
                                (checkFirstAxis ? gripper.ReferenceHeight1 : (float)zAxis),
                                (checkSecondAxis ? gripper.ReferenceDis1 : (float)yAxis), 100, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Properties.Resources.MachineX7_NG_MOVE;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                        // With Z and Y at the reference pose, the hand returns to SafePos if it is
                        // off by more than 0.1. This happens only inside this block, so only when
                        // Z or Y had to be parked.
                        if (Math.Abs((float)handAxis - handAxis.SafePos) > 0.1)
                        {
                            this.SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.name });
                            stepOk = _grippersComp.MoveAbs(axisDrive.GripperNames[0], handAxis.SafePos, (int)param.AcDcRatio, 0, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = Properties.Resources.F5MMachine_Camera_Move;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }


                    //修改 pitch
                    if (Math.Abs(newPitch - maxHeight) > 1f)
                    {
                        // The tips are re-pitched only when newPitch differs from maxHeight by
                        // more than 1. maxHeight becomes the first argument of MoveAbsPitch, while
                        // the gaps stay at 9.
                        SetCurrentMoveTipNames(_tipsComp.GetTipNames(axisDrive));

                        stepOk = _tipsComp.MoveAbsPitch(maxHeight, wantedPitches, 100);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Properties.Resources.MachineX8_ChangePitch;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    //移动到 主 轴的位置   Y1  
                    if (param.IncreaseY != 0 || param.ExcessY != 0)
                    {
                        // When either Y offset is non-zero, Z and Y move together to PosZ +
                        // IncreaseY and Posy + ExcessY, an offset pose short of the final one;
                        // note that IncreaseY is added to the Z target. With both offsets zero,
                        // only Y moves straight to Posy, and Z waits for the final Z/Y move.
                        this.SetCurrentMoveAxisNames(new string[] { axisDrive.AllUseAxis[0], axisDrive.AllUseAxis[1] });

                        stepOk = _axesComp.MoveAbs(axisDrive.AllUseAxis[0], axisDrive.AllUseAxis[1], param.PosZ + param.IncreaseY, param.Posy + param.ExcessY, (int)param.AcDcRatio, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Properties.Resources.MachineX7_NG_MOVE;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    else
                    {
                        SetCurrentMoveAxisNames(new string[] { axisDrive.AllUseAxis[1] });
                        stepOk = _axesComp.MoveAbs(axisDrive.AllUseAxis[1].ToString(), param.Posy, (int)param.AcDcRatio, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Properties.Resources.Machine_X6_Down;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    //回位 夹爪偏置       R  
                    if (param.PitchD != 0)
                    {
                        // A non-zero PitchD puts the gripper at ThicknessMaterialSource + PitchD
                        // first, and the exact ThicknessMaterialSource position is reached only
                        // after X has moved. With PitchD 0 the gripper goes there in one step.
                        this.SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.name });
                        stepOk = _grippersComp.MoveAbs(axisDrive.GripperNames[0],
                            param.ThicknessMaterialSource + param.PitchD, (int)param.AcDcRatio, 0, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Properties.Resources.MachineX10_setHandBack;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    //移动到 主 轴的位置  X   X2   先高速 
                    if (param.IncreaseX != 0)
                    {
                        // A non-zero IncreaseX sends X to Posx + IncreaseX here. When IncreaseX is
                        // 0, X is left for the approach after the four sequences.
                        this.SetCurrentMoveAxisNames(new string[] { axisDrive.AllUseAxis[2] });
                        stepOk = _axesComp.MoveAbs(axisDrive.AllUseAxis[2].ToString(), param.Posx + param.IncreaseX, (int)param.AcDcRatio, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Properties.Resources.Machine_X6_Down;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    //回X2轴 的偏置                
                    HXAxis gripXAxis = _grippersComp.Axes.First(x => x.AxisType == AxisType.DRIVE_X);
                    // In this sequence the gripper's X axis is found by AxisType DRIVE_X. It moves
                    // to ThicknessMaterialSource only when more than 0.1 away, which also removes
                    // any PitchD offset applied above.
                    if (Math.Abs((float)gripXAxis - param.ThicknessMaterialSource) > 0.1)
                    {
                        this.SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.name });
                        stepOk = _grippersComp.MoveAbs(axisDrive.GripperNames[0], param.ThicknessMaterialSource, (int)param.AcDcRatio, 0, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Properties.Resources.MachineX10_setHandBack;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    // Z and Y go to the exact PosZ and Posy, so any IncreaseY/ExcessY offset is
                    // removed before X makes its final approach.
                    this.SetCurrentMoveAxisNames(new string[] { axisDrive.AllUseAxis[0], axisDrive.AllUseAxis[1] });
                    stepOk = _axesComp.MoveAbs(axisDrive.AllUseAxis[0], axisDrive.AllUseAxis[1], param.PosZ, param.Posy, (int)param.AcDcRatio, true);
                    if (!stepOk)
                    {
                        result.AlarmInfo = Properties.Resources.MachineX7_NG_MOVE;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;


                }
                else if (is15s && !isCut)
                {
                    // Second sequence: the hand's current value is past ReferencePitch33 but the
                    // target is not. X backs off and Z/Y are parked first, then the tips are
                    // re-pitched. Before re-pitching, the hand goes to SafePos if the pitch change
                    // crosses the threshold tested below.
                    HXAxis zAxis = _tipsComp.Axes.First(x => x.AxisType == AxisType.TIP_Z);
                    HXAxis yAxis = _axesComp.Axes.First(x => x.AxisType == AxisType.DRIVE_Y);

                    // Here maxHeight follows the current value of the DRIVE_Y axis instead of the
                    // requested Posy.
                    float maxHeight = (IsReverseY ? (float)yAxis < gripper.ReferenceY1 : (float)yAxis > gripper.ReferenceY1) ? 0 : zAxis.EncUnitsPerUser - 20;
                    float nowX = (float)_axesComp.Axes.First(x => x.AxisType == AxisType.DRIVE_X);
                    if (nowX > param.SafePosx && Math.Abs(nowX - param.SafePosx) > 0.01)
                    {
                        this.SetCurrentMoveAxisNames(new string[] { axisDrive.AllUseAxis[2] });

                        stepOk = _axesComp.MoveAbs(axisDrive.AllUseAxis[2], param.SafePosx, (int)param.AcDcRatio, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Properties.Resources.Machine_X8_lift;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    // Same Z/Y parking rule as in the first sequence, but the hand is not sent to
                    // SafePos here. That happens below only when the pitch change crosses the
                    // threshold.
                    HXAxis driveZAxis = (HXAxis)_axesComp.GetAxisReal(axisDrive.AllUseAxis[0]);
                    HXAxis driveYAxis = (HXAxis)_axesComp.GetAxisReal(axisDrive.AllUseAxis[1]);

                    bool checkZAxis = (float)driveZAxis - gripper.ReferenceHeight1 > 0.01f;
                    bool checkYAxis = (float)driveYAxis - gripper.ReferenceDis1 > 0.01f;
                    if (checkZAxis || checkYAxis)
                    {
                        this.SetCurrentMoveAxisNames(new string[] { axisDrive.AllUseAxis[0], axisDrive.AllUseAxis[1] });

                        stepOk = _axesComp.MoveAbs(axisDrive.AllUseAxis[0], axisDrive.AllUseAxis[1],
                            (checkZAxis ? gripper.ReferenceHeight1 : (float)driveZAxis),
                            (checkYAxis ? gripper.ReferenceDis1 : (float)driveYAxis), 100, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Properties.Resources.MachineX7_NG_MOVE;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    //修改 pitch
                    if (Math.Abs(newPitch - maxHeight) > 1f)
                    {
                        // The hand goes to SafePos first only when newPitch and maxHeight lie on
                        // opposite sides of yAxis.ReferencePos + gripper.SafeDis. Example:
                        // ReferencePos 20 and SafeDis 10 give 30. newPitch 10 and maxHeight 100
                        // straddle it, so the hand moves; newPitch 40 and maxHeight 100 do not. A
                        // value exactly equal to 30 matches neither side.
                        if ((newPitch < yAxis.ReferencePos + gripper.SafeDis && maxHeight > yAxis.ReferencePos + gripper.SafeDis)
                            || (newPitch > yAxis.ReferencePos + gripper.SafeDis && maxHeight < yAxis.ReferencePos + gripper.SafeDis))
                        {
                            this.SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.name });

                            stepOk = _grippersComp.MoveAbs(axisDrive.GripperNames[0],
                                handAxis.SafePos, (int)param.AcDcRatio, 0, 60);

                            if (!stepOk)
                            {
                                result.AlarmInfo = Properties.Resources.MachineX10_setHandSafe;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        this.SetCurrentMoveTipNames(_tipsComp.GetTipNames(axisDrive));

                        stepOk = _tipsComp.MoveAbsPitch(maxHeight, wantedPitches, 100);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Properties.Resources.MachineX8_ChangePitch;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    //第二夹爪回 偏移
                    if (param.PitchD != 0)
                    {
                        // Unlike the first sequence, the gripper offset is applied here before the
                        // Y approach.
                        this.SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.name });
                        stepOk = _grippersComp.MoveAbs(axisDrive.GripperNames[0],
                            param.ThicknessMaterialSource + param.PitchD, (int)param.AcDcRatio, 0, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Properties.Resources.MachineX10_setHandBack;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    //移动到 主 轴的位置            Y1 
                    if (param.IncreaseY != 0 || param.ExcessY != 0)
                    {
                        this.SetCurrentMoveAxisNames(new string[] { axisDrive.AllUseAxis[0], axisDrive.AllUseAxis[1] });

                        stepOk = _axesComp.MoveAbs(axisDrive.AllUseAxis[0], axisDrive.AllUseAxis[1],
                              param.PosZ + param.IncreaseY, param.Posy + param.ExcessY, (int)param.AcDcRatio, true);

                        if (!stepOk)
                        {
                            result.AlarmInfo = Properties.Resources.MachineX7_NG_MOVE;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    if (param.IncreaseX != 0)
                    {
                        this.SetCurrentMoveAxisNames(new string[] { axisDrive.AllUseAxis[2] });
                        stepOk = _axesComp.MoveAbs(axisDrive.AllUseAxis[2].ToString(), param.Posx + param.IncreaseX, (int)param.AcDcRatio, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Properties.Resources.Machine_X6_Down;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    // In this sequence the gripper's X axis is selected by AxisId 3 rather than by
                    // AxisType. It is corrected only when more than 0.1 away from
                    // ThicknessMaterialSource.
                    HXAxis gripXaxis = _grippersComp.Axes.First(x => x.AxisId == 3);
                    if (Math.Abs((float)gripXaxis - param.ThicknessMaterialSource) > 0.1)
                    {
                        this.SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.name });
                        stepOk = _grippersComp.MoveAbs(axisDrive.GripperNames[0], param.ThicknessMaterialSource, (int)param.AcDcRatio, 0, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Properties.Resources.MachineX10_setHandBack;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    // Z and Y end at the exact PosZ and Posy before the X approach that follows
                    // the four sequences.
                    this.SetCurrentMoveAxisNames(new string[] { axisDrive.AllUseAxis[0], axisDrive.AllUseAxis[1] });
                    stepOk = _axesComp.MoveAbs(axisDrive.AllUseAxis[0], axisDrive.AllUseAxis[1],
                        param.PosZ, param.Posy, (int)param.AcDcRatio, true);

                    if (!stepOk)
                    {
                        result.AlarmInfo = Properties.Resources.MachineX7_NG_MOVE;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                else if (is15s && isCut)
                {
                    // Third sequence: both the current value and the target are past
                    // ReferencePitch33. X backs off, and the tips are re-pitched for the current Y
                    // position. Whether Z/Y and the hand are parked and the tips re-pitched again
                    // depends on tipUp.
                    HXAxis zAxis = _tipsComp.Axes.First(x => x.AxisType == AxisType.TIP_Z);
                    HXAxis yAxis = _axesComp.Axes.First(x => x.AxisType == AxisType.DRIVE_Y);
                    float maxHeight = (IsReverseY ? (float)yAxis < gripper.ReferenceY1 : (float)yAxis > gripper.ReferenceY1) ? 0 : zAxis.EncUnitsPerUser - 20;

                    // tipUp is true when the current Y position and the requested Posy fall on
                    // different sides of ReferenceY1. Example without IsReverseY and with
                    // ReferenceY1 200: current Y 250 gives true and Posy 150 gives false, so XOR
                    // makes tipUp true; Y 250 with Posy 300 gives false.
                    bool tipUp = IsReverseY
                        ? ((float)yAxis < gripper.ReferenceY1) ^ (param.Posy < gripper.ReferenceY1)
                        : ((float)yAxis > gripper.ReferenceY1) ^ (param.Posy > gripper.ReferenceY1);

                    float nowX = (float)_axesComp.Axes.First(x => x.AxisType == AxisType.DRIVE_X);
                    if (nowX > param.SafePosx && Math.Abs(nowX - param.SafePosx) > 0.01)
                    {
                        this.SetCurrentMoveAxisNames(new string[] { axisDrive.AllUseAxis[2] });
                        stepOk = _axesComp.MoveAbs(axisDrive.AllUseAxis[2], param.SafePosx, (int)param.AcDcRatio, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Properties.Resources.Machine_X8_lift;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    //修改 pitch
                    if (Math.Abs(newPitch - maxHeight) > 1f)
                    {
                        // Same threshold test as in the second sequence: the hand is made safe
                        // first only if the pitch change crosses ReferencePos + SafeDis.
                        if ((newPitch < yAxis.ReferencePos + gripper.SafeDis && maxHeight > yAxis.ReferencePos + gripper.SafeDis)
                            || (newPitch > yAxis.ReferencePos + gripper.SafeDis && maxHeight < yAxis.ReferencePos + gripper.SafeDis))
                        {
                            this.SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.name });

                            stepOk = _grippersComp.MoveAbs(axisDrive.GripperNames[0],
                                handAxis.SafePos, (int)param.AcDcRatio, 0, 60);

                            if (!stepOk)
                            {
                                result.AlarmInfo = Properties.Resources.MachineX10_setHandSafe;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        this.SetCurrentMoveTipNames(_tipsComp.GetTipNames(axisDrive));

                        stepOk = _tipsComp.MoveAbsPitch(maxHeight, wantedPitches, 100);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Properties.Resources.MachineX8_ChangePitch;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    // When Y must cross ReferenceY1, Z/Y are parked at the reference pose and the
                    // hand goes to SafePos. maxHeight is then recomputed from the target Posy, and
                    // the tips are re-pitched to it if TIP_Z differs by more than 0.01.
                    if (tipUp)
                    {
                        HXAxis driveZAxis = (HXAxis)_axesComp.GetAxisReal(axisDrive.AllUseAxis[0]);
                        HXAxis driveYAxis = (HXAxis)_axesComp.GetAxisReal(axisDrive.AllUseAxis[1]);
                        bool checkZAxis = (float)driveZAxis - gripper.ReferenceHeight1 > 0.01f;
                        bool checkYAxis = (float)driveYAxis - gripper.ReferenceDis1 > 0.01f;

                        if (checkZAxis || checkYAxis)
                        {
                            this.SetCurrentMoveAxisNames(new string[] { axisDrive.AllUseAxis[0], axisDrive.AllUseAxis[1] });

                            stepOk = _axesComp.MoveAbs(axisDrive.AllUseAxis[0], axisDrive.AllUseAxis[1],
                                checkZAxis ? gripper.ReferenceHeight1 : (float)driveZAxis,
                                checkYAxis ? gripper.ReferenceDis1 : (float)driveYAxis, 100, true);
                            if (!stepOk)
                            {
                                result.AlarmInfo = Properties.Resources.MachineX7_NG_MOVE;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        // Unlike the other sequences, this hand move to SafePos is not conditioned
                        // on the hand's current value.
                        this.SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.name });

                        stepOk = _grippersComp.MoveAbs(axisDrive.GripperNames[0], handAxis.SafePos,
                            (int)param.AcDcRatio, 0, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Properties.Resources.MachineX10_setHandBack;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                        // This time maxHeight comes from the requested Posy: with TIP_Z
                        // EncUnitsPerUser 120, a Posy beyond ReferenceY1 gives 0 and any other
                        // Posy gives 100. The tolerance test uses the TIP_Z axis's own cast value,
                        // not newPitch.
                        maxHeight = (IsReverseY ? param.Posy < gripper.ReferenceY1 : param.Posy > gripper.ReferenceY1) ? 0 : zAxis.EncUnitsPerUser - 20;
                        if (Math.Abs((float)zAxis - maxHeight) > 0.01)
                        {
                            this.SetCurrentMoveTipNames(_tipsComp.GetTipNames(axisDrive));

                            stepOk = _tipsComp.MoveAbsPitch(maxHeight, wantedPitches, 100);
                            if (!stepOk)
                            {
                                result.AlarmInfo = Properties.Resources.MachineX8_ChangePitch;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        //移动到 主 轴的位置
                        if (param.IncreaseY != 0 || param.ExcessY != 0)
                        {
                            // Approach order on this path: Y offset pose, gripper offset, X
                            // offset, exact Z/Y pose, and the gripper position last.
                            this.SetCurrentMoveAxisNames(new string[] { axisDrive.AllUseAxis[0], axisDrive.AllUseAxis[1] });
                            stepOk = _axesComp.MoveAbs(axisDrive.AllUseAxis[0], axisDrive.AllUseAxis[1],
                                            param.PosZ + param.IncreaseY, param.Posy + param.ExcessY, (int)param.AcDcRatio, true);

                            if (!stepOk)
                            {
                                result.AlarmInfo = Properties.Resources.MachineX7_NG_MOVE;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        //回位夹具量偏差位置 R
                        if (param.PitchD != 0)
                        {
                            this.SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.name });
                            stepOk = _grippersComp.MoveAbs(axisDrive.GripperNames[0],
                                param.ThicknessMaterialSource + param.PitchD, (int)param.AcDcRatio, 0, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = Properties.Resources.MachineX10_setHandBack;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        if (param.IncreaseX != 0)
                        {
                            this.SetCurrentMoveAxisNames(new string[] { axisDrive.AllUseAxis[2] });
                            stepOk = _axesComp.MoveAbs(axisDrive.AllUseAxis[2].ToString(), param.Posx + param.IncreaseX, (int)param.AcDcRatio, true, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = Properties.Resources.Machine_X6_Down;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        this.SetCurrentMoveAxisNames(new string[] { axisDrive.AllUseAxis[0], axisDrive.AllUseAxis[1] });
                        stepOk = _axesComp.MoveAbs(axisDrive.AllUseAxis[0], axisDrive.AllUseAxis[1],
                            param.PosZ, param.Posy, (int)param.AcDcRatio, true);

                        if (!stepOk)
                        {
                            result.AlarmInfo = Properties.Resources.MachineX7_NG_MOVE;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                        //回位夹爪位置 R                
                        HXAxis gripXaxis = _grippersComp.Axes.First(x => x.AxisId == 3);
                        // On this path the gripper reaches ThicknessMaterialSource only after Z
                        // and Y are at their final pose.
                        if (Math.Abs((float)gripXaxis - param.ThicknessMaterialSource) > 0.1)
                        {
                            this.SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.name });

                            stepOk = _grippersComp.MoveAbs(axisDrive.GripperNames[0], param.ThicknessMaterialSource, (int)param.AcDcRatio, 0, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = Properties.Resources.MachineX10_setHandBack;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }
                    else
                    {
                        //回位夹具量偏差位置 R
                        if (param.PitchD != 0)
                        {
                            // Without a side change, Z/Y and the hand are not parked. The approach
                            // runs gripper offset, Y offset, X offset, gripper position, then the
                            // exact Z/Y pose.
                            this.SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.name });
                            stepOk = _grippersComp.MoveAbs(axisDrive.GripperNames[0],
                                param.ThicknessMaterialSource + param.PitchD, (int)param.AcDcRatio, 0, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = Properties.Resources.MachineX10_setHandBack;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        //移动到 主 轴的位置
                        if (param.IncreaseY != 0 || param.ExcessY != 0)
                        {
                            this.SetCurrentMoveAxisNames(new string[] { axisDrive.AllUseAxis[0], axisDrive.AllUseAxis[1] });
                            stepOk = _axesComp.MoveAbs(axisDrive.AllUseAxis[0], axisDrive.AllUseAxis[1],
                                param.PosZ + param.IncreaseY, param.Posy + param.ExcessY, (int)param.AcDcRatio, true);

                            if (!stepOk)
                            {
                                result.AlarmInfo = Properties.Resources.MachineX7_NG_MOVE;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        if (param.IncreaseX != 0)
                        {
                            this.SetCurrentMoveAxisNames(new string[] { axisDrive.AllUseAxis[2] });
                            stepOk = _axesComp.MoveAbs(axisDrive.AllUseAxis[2].ToString(), param.Posx + param.IncreaseX, (int)param.AcDcRatio, true, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = Properties.Resources.Machine_X6_Down;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        //回位夹爪位置 R
                        HXAxis gripXaxis = _grippersComp.Axes.First(x => x.AxisId == 3);
                        if (Math.Abs((float)gripXaxis - param.ThicknessMaterialSource) > 0.1)
                        {
                            this.SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.name });

                            stepOk = _grippersComp.MoveAbs(axisDrive.GripperNames[0], param.ThicknessMaterialSource, (int)param.AcDcRatio, 0, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = Properties.Resources.MachineX10_setHandBack;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        this.SetCurrentMoveAxisNames(new string[] { axisDrive.AllUseAxis[0], axisDrive.AllUseAxis[1] });
                        stepOk = _axesComp.MoveAbs(axisDrive.AllUseAxis[0], axisDrive.AllUseAxis[1],
                            param.PosZ, param.Posy, (int)param.AcDcRatio, true);

                        if (!stepOk)
                        {
                            result.AlarmInfo = Properties.Resources.MachineX7_NG_MOVE;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                }
                else
                {
                    //只需要检测 X2  轴的位置
                    float nowX = (float)_axesComp.Axes.First(x => x.AxisType == AxisType.DRIVE_X);
                    // Fourth sequence: neither value is past ReferencePitch33, so the tips keep
                    // their pitch and the hand is not sent to SafePos. X backs off to SafePosx
                    // only when beyond it.
                    if (nowX > param.SafePosx && Math.Abs(nowX - param.SafePosx) > 0.01)
                    {
                        this.SetCurrentMoveAxisNames(new string[] { axisDrive.AllUseAxis[2] });

                        stepOk = _axesComp.MoveAbs(axisDrive.AllUseAxis[2], param.SafePosx, (int)param.AcDcRatio, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Properties.Resources.Machine_X8_lift;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    // Same Z/Y parking rule as above, moving only an axis that is above its
                    // reference by more than 0.01, at a fixed 100.
                    HXAxis driveZAxis = (HXAxis)_axesComp.GetAxisReal(axisDrive.AllUseAxis[0]);
                    HXAxis driveYAxis = (HXAxis)_axesComp.GetAxisReal(axisDrive.AllUseAxis[1]);
                    bool checkZAxis = (float)driveZAxis - gripper.ReferenceHeight1 > 0.01f;
                    bool checkYAxis = (float)driveYAxis - gripper.ReferenceDis1 > 0.01f;

                    if (checkZAxis || checkYAxis)
                    {
                        this.SetCurrentMoveAxisNames(new string[] { axisDrive.AllUseAxis[0], axisDrive.AllUseAxis[1] });

                        stepOk = _axesComp.MoveAbs(axisDrive.AllUseAxis[0], axisDrive.AllUseAxis[1],
                            (checkZAxis ? gripper.ReferenceHeight1 : (float)driveZAxis),
                            (checkYAxis ? gripper.ReferenceDis1 : (float)driveYAxis), 100, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Properties.Resources.MachineX7_NG_MOVE;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    //回位夹爪偏置 R
                    if (param.PitchD != 0)
                    {
                        this.SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.name });
                        stepOk = _grippersComp.MoveAbs(axisDrive.GripperNames[0], param.ThicknessMaterialSource + param.PitchD,
                            (int)param.AcDcRatio, 0, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Properties.Resources.MachineX10_setHandBack;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    //移动到 主 轴的位置
                    if (param.IncreaseY != 0 || param.ExcessY != 0)
                    {
                        this.SetCurrentMoveAxisNames(new string[] { axisDrive.AllUseAxis[0], axisDrive.AllUseAxis[1] });
                        stepOk = _axesComp.MoveAbs(axisDrive.AllUseAxis[0], axisDrive.AllUseAxis[1],
                                param.PosZ + param.IncreaseY, param.Posy + param.ExcessY, (int)param.AcDcRatio, true);

                        if (!stepOk)
                        {
                            result.AlarmInfo = Properties.Resources.MachineX7_NG_MOVE;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    if (param.IncreaseX != 0)
                    {
                        this.SetCurrentMoveAxisNames(new string[] { axisDrive.AllUseAxis[2] });
                        stepOk = _axesComp.MoveAbs(axisDrive.AllUseAxis[2].ToString(), param.Posx + param.IncreaseX, (int)param.AcDcRatio, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Properties.Resources.Machine_X6_Down;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    //回位夹爪位置 R
                    HXAxis gripXAxis = _grippersComp.Axes.First(x => x.AxisType == AxisType.DRIVE_X);
                    // Selected by AxisType DRIVE_X as in the first sequence. The gripper returns
                    // to ThicknessMaterialSource when more than 0.1 away, which clears any PitchD
                    // offset.
                    if (Math.Abs((float)gripXAxis - param.ThicknessMaterialSource) > 0.1f)
                    {
                        this.SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.name });

                        stepOk = _grippersComp.MoveAbs(axisDrive.GripperNames[0], param.ThicknessMaterialSource, (int)param.AcDcRatio, 0, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Properties.Resources.MachineX10_setHandBack;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    this.SetCurrentMoveAxisNames(new string[] { axisDrive.AllUseAxis[0], axisDrive.AllUseAxis[1] });
                    stepOk = _axesComp.MoveAbs(axisDrive.AllUseAxis[0], axisDrive.AllUseAxis[1],
                        param.PosZ, param.Posy, (int)param.AcDcRatio, true);

                    if (!stepOk)
                    {
                        result.AlarmInfo = Properties.Resources.MachineX7_NG_MOVE;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                //回位 X（先高速过去）
                if (param.IncreaseX == 0)
                {
                    // With no X offset, X first goes fast to 20 short of Posx, but only when Posx
                    // exceeds 40 (Posx - 20 > 20). Example: Posx 100 moves to 80 at the full
                    // ratio, then to 100 at half the ratio. Posx 35 skips this step and goes
                    // straight to 35 at half the ratio. With IncreaseX set, X already sits at Posx
                    // + IncreaseX.
                    if (param.Posx - approachDis > approachDis)
                    {
                        this.SetCurrentMoveAxisNames(new string[] { axisDrive.AllUseAxis[2] });
                        stepOk = _axesComp.MoveAbs(axisDrive.AllUseAxis[2].ToString(), param.Posx - approachDis,
                            (int)param.AcDcRatio, true, 60);

                        if (!stepOk)
                        {
                            result.AlarmInfo = Properties.Resources.Machine_X6_Down;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                }
                this.SetCurrentMoveAxisNames(new string[] { axisDrive.AllUseAxis[2] });
                // The final approach to Posx uses half of AcDcRatio truncated to int, e.g. 15
                // becomes 7.
                stepOk = _axesComp.MoveAbs(axisDrive.AllUseAxis[2].ToString(), param.Posx, (int)(param.AcDcRatio * 0.5f), true, 60);

                if (!stepOk)
                {
                    result.AlarmInfo = Properties.Resources.Machine_X6_Down;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;


                this.SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.name });

                // With the drive axes at Posx, PosZ and Posy, the gripper places to destZ through
                // MoveAbsPlace, with 100f as its fourth argument.
                stepOk = _grippersComp.MoveAbsPlace(axisDrive.GripperNames[0], destZ, (int)param.AcDcRatio, 100f, 60);

                if (!stepOk)
                {
                    result.AlarmInfo = Properties.Resources.Machine_X6_Down;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                // After placing, CheckObjectInHand is called with false as its second argument. As
                // with the first check, the step fails unless the call succeeds and nExist comes
                // back true.
                stepOk = _grippersComp.CheckObjectInHand(axisDrive.GripperNames[0], false, ref nExist, true);
                if (!stepOk || !nExist)
                {
                    result.AlarmInfo = Properties.Resources.MachineX11_NoObject;
                    return result;
                }

                // The retreat retraces the approach offsets. X goes to Posx + IncreaseX at half
                // the ratio, Z/Y to the offset pose, and the gripper to ThicknessMaterialSource +
                // PitchD, each only when its offset is non-zero.
                if (param.IncreaseX != 0)
                {
                    this.SetCurrentMoveAxisNames(new string[] { axisDrive.AllUseAxis[2] });
                    stepOk = _axesComp.MoveAbs(axisDrive.AllUseAxis[2].ToString(), param.Posx + param.IncreaseX,
                (int)(param.AcDcRatio * 0.5f), true, 60);

                    if (!stepOk)
                    {
                        result.AlarmInfo = Properties.Resources.Machine_X6_Down;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                if (param.IncreaseY != 0 || param.ExcessY != 0)
                {
                    this.SetCurrentMoveAxisNames(new string[] { axisDrive.AllUseAxis[0], axisDrive.AllUseAxis[1] });
                    stepOk = _axesComp.MoveAbs(axisDrive.AllUseAxis[0], axisDrive.AllUseAxis[1],
                        param.PosZ + param.IncreaseY, param.Posy + param.ExcessY, (int)param.AcDcRatio, true);

                    if (!stepOk)
                    {
                        result.AlarmInfo = Properties.Resources.MachineX7_NG_MOVE;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                if (param.PitchD != 0)
                {
                    this.SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.name });
                    stepOk = _grippersComp.MoveAbs(axisDrive.GripperNames[0],
                        param.ThicknessMaterialSource + param.PitchD, (int)param.AcDcRatio, 0, 60);
                    if (!stepOk)
                    {
                        result.AlarmInfo = Properties.Resources.MachineX10_setHandBack;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }


                this.SetCurrentMoveAxisNames(new string[] { axisDrive.AllUseAxis[2] });
                // X always returns to SafePosx, which validation kept at or below Posx.
                stepOk = _axesComp.MoveAbs(axisDrive.AllUseAxis[2].ToString(), param.SafePosx, (int)param.AcDcRatio, true, 60);

                if (!stepOk)
                {
                    result.AlarmInfo = Properties.Resources.Machine_X6_Down;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                // The hand returns to SafePos only if more than 0.1 away; this is the last motion
                // of the cycle.
                if (Math.Abs((float)handAxis - handAxis.SafePos) > 0.1)
                {
                    this.SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.name });
                    stepOk = _grippersComp.MoveAbs(axisDrive.GripperNames[0], handAxis.SafePos, (int)param.AcDcRatio, 0, 60);

                    if (!stepOk)
                    {
                        result.AlarmInfo = Properties.Resources.F5MMachine_Camera_Move;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                // Reached only when every step succeeded. isGriped is cleared only here, so any
                // failure leaves it unchanged.
                result.Result = ResultType.Success;
                isGriped = false;
                return result;
            }
            catch (Exception ex)
            {
                // Result stays Fail, and the full exception text, stack trace included, becomes
                // the alarm.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Cancelling on every exit, including early validation returns and exceptions,
                // stops the emergency-stop monitor once this call ends.
                cts.Cancel();
                try
                {
                    // eStopTask stays null when the method returns before the monitor is started, which
                    // happens on every pre-check failure, so the wait is skipped in that case.
                    Task monitorTask = eStopTask;
                    if (monitorTask != null)
                    {
                        // Wait blocks until the monitor returns. If the task was cancelled before
                        // it started or faulted, Wait throws an AggregateException; the empty
                        // catch absorbs it so the trace below still runs.
                        monitorTask.Wait();
                    }
                }
                catch (Exception)
                {
                }
                // Traces the final result, whichever path ended the call.
                Trace.WriteLine("Place result: " + JsonConvert.SerializeObject(result));
            }
        }
    }
}
