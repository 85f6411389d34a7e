/*
 * Runs one pick cycle on the machine and returns an HxResult that starts as Fail and becomes
 * Success only after every step passes. It first checks the machine state, the two axis sets and
 * the parameters, and checks the target positions against the axis ranges. Only then does it start
 * SetEMG on a background task. It then requires an object-in-hand check to pass and runs one of
 * four pre-positioning branches, chosen from the gripper H gap position and DownL. A shared tail
 * follows: lower, close, lift and check the hand again. Each move is paired with an interrupt
 * check, any failing step returns at once with AlarmInfo set, and the finally block cancels the
 * background task and logs the result.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

using DriverLibrary;

namespace DriverLib.Engine
{
    public partial class MachineSH : MachineBase
    {

        /// <summary>
        /// An exception thrown inside the sequence is caught, and its text becomes the AlarmInfo of
        /// a failing result, so callers read every outcome from the returned HxResult.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Pick(GripTransportMParam param)
        {
            SetLanguage();

            HxResult result = new HxResult() { Information = language_UI.ENGINE_UNKNOWERROR, Result = ResultType.Fail };
            // Stays null until every precondition and range check has passed; the finally block
            // checks for null before touching it.
            Task emgTask = null;

            // The token goes to the background SetEMG task and is cancelled in finally on every
            // exit path, which ends that task's run along with this call.
            var tokenSource = new System.Threading.CancellationTokenSource();
            // Sets the shared interrupt command back to None before any motion, so each
            // CheckAndResponseInterruptSignal call in the sequence starts from that value.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            LOG.Write("Pick: " + JsonConvert.SerializeObject(param));
            float liftStep = 20;

            try
            {
                // Preconditions are checked in order: connection, then initialization, then
                // homing, then emergency stop. The first one that fails returns its message, and
                // no axis has moved yet.
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = language_UI.ENGINE_NOINITIALIZE;
                    return result;
                }
                if (!isHome)
                {
                    result.AlarmInfo = language_UI.ENGINE_NOHOME;
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = language_UI.ENGINE_EMERGENCESTOP;
                    return result;
                }
                // Holds axis set 1 as GGap (gripper gap, vertical gap, horizontal gap and the
                // gripper's Z) and axis set 2 as Trans (transport X, Y and Z), and every later
                // move looks up its axes by these names.
                var comparam = new
                {
                    GGap = (AxisSet)_axesComp.GetAxisSetById(1),
                    Trans = (AxisSet)_axesComp.GetAxisSetById(2)
                };
                // A missing axis set returns the same ENGINE_NOHOME text as an unhomed machine.
                if (comparam.GGap == null)
                {
                    result.AlarmInfo = language_UI.ENGINE_NOHOME;
                    return result;
                }

                if (comparam.Trans == null)
                {
                    result.AlarmInfo = language_UI.ENGINE_NOHOME;
                    return result;
                }
                // DownL must not exceed DownZ; for example, DownL 30 with DownZ 25 is rejected
                // here before any range check.
                if (param.DownL > param.DownZ)
                {
                    result.AlarmInfo = language_UI.ENGINE_ZDOWNBELOWZDOWNTIPWARNING;
                    return result;
                }

                List<AxisPos> gripperPosList = new List<AxisPos>();
                HXGripper gripper = (HXGripper)_grippersComp.GetGripperById(comparam.GGap.Gripper);
                var tempTipGripGapPos = param.GripGap < 3 ? gripper.PartDownZ - gripper.V3024TipLength - param.GripZError * 2 : gripper.PartGripGap - gripper.V3024TipLength - param.GripZError * 2;
                gripperPosList.Add(new AxisPos(comparam.GGap.Z, tempTipGripGapPos));
                // The X standby position is checked against the gripper's X axis only when the
                // gripper requires it.
                if (gripper.IsNeedCheckX)
                    gripperPosList.Add(new AxisPos(comparam.GGap.X, param.XFrontStandbyPos));

                // The out parameter replaces result, so a failed range check returns whatever
                // alarm the check wrote.
                if (!CheckGripperPosIsInRange(gripperPosList, result, out result)) return result;

                List<AxisPos> axisPosList = new List<AxisPos>();
                // The transport X and Y targets checked here are the exact values passed to the XY
                // moves in every branch.
                axisPosList.Add(new AxisPos(comparam.Trans.X, param.XFrontStandbyPos));
                axisPosList.Add(new AxisPos(comparam.Trans.Y, param.YGripLPos));
                axisPosList.Add(new AxisPos(comparam.GGap.VGap, param.DownZ));
                // DownZ and UpZ are both checked against VGap, because the later VGap moves use
                // both values. Transport Z is also moved to UpZ.
                axisPosList.Add(new AxisPos(comparam.Trans.Z, param.UpZ));
                axisPosList.Add(new AxisPos(comparam.GGap.VGap, param.UpZ));

                // All range checks finish before the background task starts and before any axis
                // moves.
                if (!CheckAxisPosIsInRange(axisPosList, result, out result)) return result;


                // Started only after validation and never awaited. It runs in parallel with the
                // whole motion sequence until the token is cancelled in finally.
                emgTask = Task.Factory.StartNew(() => SetEMG(tokenSource.Token), tokenSource.Token);

                if (param.GripL == 0)
                {
                    result.AlarmInfo = System.String.Format(language_UI.MESSAGE_PARAMIS00, language_UI.ENGINE_gripforce);
                    return result;
                }

                bool inHandCheck = false;
                bool stepOk = _grippersComp.CheckObjectInHand(comparam.GGap.Gripper, false, ref inHandCheck);
                if (!stepOk || !inHandCheck)
                {
                    result.AlarmInfo = language_UI.ENGINE_TIPNOTHAND;
                    return result;
                }
                // Maps each axis name of the gripper to its axis in the axis component, then keeps
                // every axis whose name differs from the gripper's Z axis.
                var axisByGGap = gripper.Axes.Select(p => p.Name).ToList().Select(p => _axesComp.GetAxisByName(p)).ToList();
                var noZDown = axisByGGap.FindAll(p => p.Name != comparam.GGap.Z);
                // When the gripper has any axis besides its Z, the tips mapped to that Z axis are
                // first moved to absolute Z 0. The zero array is sized to the number of tip names
                // so that each tip gets one target.
                if (noZDown.Count() > 0)
                {
                    // Each move in the sequence is preceded by a call that records the tip or axis
                    // names about to move and followed by an interrupt check; new steps should
                    // keep that order.
                    SetCurrentMoveTipNames(_tipsComp.GetTipNameByAxisTipNames(comparam.GGap.Z), true);
                    stepOk = _tipsComp.MoveAbsZ(_tipsComp.GetTipNameByAxisTipNames(comparam.GGap.Z), Enumerable.Repeat(0f, _tipsComp.GetTipNameByAxisTipNames(comparam.GGap.Z).Count()).ToArray());
                    if (!stepOk)
                    {
                        result.AlarmInfo = language_UI.ENGINE_MOVENORMAL;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                // The tip Z is moved to 9 only when the gripper tip's part Z position differs from
                // 9 by more than 0.01. Otherwise the move is skipped.
                float zDownWhenPlateTest = 9;
                float zWhenGapIsPartzPos = _tipsComp.GetTipByZName(gripper.ZAxisName).GetPartZPosition;
                if (Math.Abs(zWhenGapIsPartzPos - zDownWhenPlateTest) > 0.01)
                {
                    stepOk = _tipsComp.MoveAbsZ(zDownWhenPlateTest);
                    if (!stepOk)
                    {
                        result.AlarmInfo = language_UI.ENGINE_MOVENORMAL;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                // Branch selection: posLarger20 compares the actual position of the gripper
                // component's H gap axis with TargetPicePos, and smallerThanDDefault compares
                // DownL with it. With TargetPicePos 20, an H gap of 35 and DownL 10 give (true,
                // false), the first branch. An H gap of 15 with DownL 30 gives (false, true), the
                // second. 35 with 30 gives (true, true), the third. 15 with 10 gives (false,
                // false), the last.
                var gGapH = _grippersComp.Axes.First(p => p.Name == comparam.GGap.HGap);
                var posLarger20 = gGapH.GetFactPos() > gripper.TargetPicePos;
                var smallerThanDDefault = param.DownL > gripper.TargetPicePos;

                // Sequence: move the V gap to vTargetR, open the gripper to hTarget, raise
                // transport Z to UpZ, bring the H and V gap to the part grip targets, set the
                // gripper to GripGap, then move transport XY to the standby and grip positions.
                if (posLarger20 && !smallerThanDDefault)
                {
                    var gGapHAxis = _axesComp.Axes.First(p => p.Name == comparam.GGap.HGap);
                    var gGapVAxis = _axesComp.Axes.First(p => p.Name == comparam.GGap.VGap);
                    //为了避免工具夹持器还是Z轴打开状态时候就开始移动XY 则先移动Z轴
                    var vTargetR = gGapVAxis.GetFactPos() > gripper.TargetPicePos ? 0f : gGapHAxis.Pos - 20;
                    // vTargetR is 0 when the V gap's actual position is above TargetPicePos, and
                    // otherwise the H gap's commanded Pos minus 20. With TargetPicePos 20, a V gap
                    // at 30 gives 0, while a V gap at 10 and an H gap Pos of 45 give 25. The move
                    // runs only when the H gap's actual position differs from vTargetR by more
                    // than 0.01.
                    if (Math.Abs(gGapHAxis.GetFactPos() - vTargetR) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { comparam.GGap.VGap });
                        // A failed V gap move returns ENGINE_VMOVEFAIL before the gripper moves.
                        stepOk = _axesComp.Move(comparam.GGap.VGap, vTargetR, (int)param.MoveSpeed, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = language_UI.ENGINE_VMOVEFAIL;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    // The current opening is read from the gripper component's axis named as the
                    // GGap Z axis.
                    var hGripHAxis = _grippersComp.Axes.First(p => p.Name == comparam.GGap.Z);
                    var valueHOfHGrip = hGripHAxis.GetFactPos();
                    //抓手张开
                    var hTarget = param.GripGap < 3 ? gripper.PartDownZ - gripper.V3024TipLength + param.GripZError * 2 : gripper.PartGripGap - gripper.V3024TipLength + param.GripZError * 2;
                    // The gripper uses a 0.1 tolerance against the open target, not the 0.01 used
                    // for the axes. The open move passes 100 and 60, while the GripGap moves pass
                    // 0 in place of 100 and the closing move passes GripL.
                    if (Math.Abs(valueHOfHGrip - hTarget) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { comparam.GGap.Z });
                        stepOk = _grippersComp.Move(comparam.GGap.Gripper, hTarget, (int)param.MoveSpeed, 100, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = language_UI.ENGINE_GRIPFRONTMOVEFAIL;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    var transZPos = _axesComp.Axes.First(p => p.Name == comparam.Trans.Z).GetFactPos();
                    // Transport Z is only ever lowered to UpZ here, never raised. For example, Z
                    // 80 with UpZ 50 moves to 50, while Z 30 is left where it is.
                    if (transZPos > param.UpZ && Math.Abs(transZPos - param.UpZ) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { comparam.Trans.Z });
                        stepOk = _axesComp.Move(comparam.Trans.Z, param.UpZ, (int)param.MoveSpeed, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = language_UI.ENGINE_TRANSYEND;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    var gGapXAxis = (HXAxis)_axesComp.GetAxisByName(comparam.GGap.HGap);
                    var gGapZAxis = (HXAxis)_axesComp.GetAxisByName(comparam.GGap.VGap);

                    // Each flag is one-sided: it is set only when the actual position exceeds the
                    // target by more than 0.01. For example, X 12 against a target of 10 moves,
                    // but X 8 does not. When only one flag is set, the other axis is given its own
                    // current position, so it holds still during the combined move.
                    bool needChangeX = gGapXAxis.GetFactPos() - gripper.PartGripGapTargetX > 0.01f;
                    bool needChangeZ = gGapZAxis.GetFactPos() - gripper.PartGripGapTargetZ > 0.01f;
                    if (needChangeX || needChangeZ)
                    {
                        SetCurrentMoveAxisNames(new string[] { comparam.GGap.HGap, comparam.GGap.VGap });
                        // This combined H and V gap move uses a fixed speed of 100 rather than
                        // param.MoveSpeed.
                        stepOk = _axesComp.Move(comparam.GGap.HGap, comparam.GGap.VGap, needChangeX ? gripper.PartGripGapTargetX : gGapXAxis.GetFactPos(), needChangeZ ? gripper.PartGripGapTargetZ : gGapZAxis.GetFactPos(), 100, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = language_UI.ENGINE_XZNORMAL;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    SetCurrentMoveAxisNamesOfGripper(new string[] { comparam.GGap.Z });
                    // Sets the gripper to the requested GripGap before the transport crosses to
                    // the pick position.
                    stepOk = _grippersComp.Move(comparam.GGap.Gripper, param.GripGap, (int)param.MoveSpeed, 0, 60);
                    if (!stepOk)
                    {
                        result.AlarmInfo = language_UI.ENGINE_GRIPOPENFAIL;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    SetCurrentMoveAxisNames(new string[] { comparam.Trans.X, comparam.Trans.Y });
                    stepOk = _axesComp.Move(comparam.Trans.X, comparam.Trans.Y, param.XFrontStandbyPos, param.YGripLPos, (int)param.MoveSpeed, true);
                    if (!stepOk)
                    {
                        result.AlarmInfo = language_UI.ENGINE_TRANSHZPATIALNORMAL;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                else if (!posLarger20 && smallerThanDDefault)
                {
                    // The steps match the first branch, except that vTargetR is chosen from
                    // YGripLPos rather than from the V gap's actual position.
                    var gGapHAxis = _axesComp.Axes.First(p => p.Name == comparam.GGap.HGap);
                    var gGapVAxis = _axesComp.Axes.First(p => p.Name == comparam.GGap.VGap);
                    // For example, with TargetPicePos 20, a YGripLPos of 25 gives 0, while a
                    // YGripLPos of 15 with an H gap Pos of 45 gives 25.
                    var vTargetR = param.YGripLPos > gripper.TargetPicePos ? 0f : gGapHAxis.Pos - 20;
                    if (Math.Abs(gGapHAxis.GetFactPos() - vTargetR) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { comparam.GGap.VGap });
                        stepOk = _axesComp.Move(comparam.GGap.VGap, vTargetR, (int)param.MoveSpeed, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = language_UI.ENGINE_VMOVEFAIL;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    var hGripHAxis = _grippersComp.Axes.First(p => p.Name == comparam.GGap.Z);
                    var valueHOfHGrip = hGripHAxis.GetFactPos();
                    //抓手张开
                    var hTarget = param.GripGap < 3 ? gripper.PartDownZ - gripper.V3024TipLength + param.GripZError * 2 : gripper.PartGripGap - gripper.V3024TipLength + param.GripZError * 2;
                    if (Math.Abs(valueHOfHGrip - hTarget) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { comparam.GGap.Z });
                        stepOk = _grippersComp.Move(comparam.GGap.Gripper, hTarget, (int)param.MoveSpeed, 100, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = language_UI.ENGINE_GRIPFRONTMOVEFAIL;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    var transZPos = _axesComp.Axes.First(p => p.Name == comparam.Trans.Z).GetFactPos();
                    if (transZPos > param.UpZ && Math.Abs(transZPos - param.UpZ) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { comparam.Trans.Z });
                        stepOk = _axesComp.Move(comparam.Trans.Z, param.UpZ, (int)param.MoveSpeed, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = language_UI.ENGINE_TRANSYEND;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    var gGapXAxis = (HXAxis)_axesComp.GetAxisByName(comparam.GGap.HGap);
                    var gGapZAxis = (HXAxis)_axesComp.GetAxisByName(comparam.GGap.VGap);

                    bool needChangeX = gGapXAxis.GetFactPos() - gripper.PartGripGapTargetX > 0.01f;
                    bool needChangeZ = gGapZAxis.GetFactPos() - gripper.PartGripGapTargetZ > 0.01f;
                    if (needChangeX || needChangeZ)
                    {
                        SetCurrentMoveAxisNames(new string[] { comparam.GGap.HGap, comparam.GGap.VGap });
                        stepOk = _axesComp.Move(comparam.GGap.HGap, comparam.GGap.VGap, needChangeX ? gripper.PartGripGapTargetX : gGapXAxis.GetFactPos(), needChangeZ ? gripper.PartGripGapTargetZ : gGapZAxis.GetFactPos(), 100, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = language_UI.ENGINE_XZNORMAL;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    SetCurrentMoveAxisNamesOfGripper(new string[] { comparam.GGap.Z });
                    stepOk = _grippersComp.Move(comparam.GGap.Gripper, param.GripGap, (int)param.MoveSpeed, 0, 60);
                    if (!stepOk)
                    {
                        result.AlarmInfo = language_UI.ENGINE_GRIPOPENFAIL;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    SetCurrentMoveAxisNames(new string[] { comparam.Trans.X, comparam.Trans.Y });
                    stepOk = _axesComp.Move(comparam.Trans.X, comparam.Trans.Y, param.XFrontStandbyPos, param.YGripLPos, (int)param.MoveSpeed, true);
                    if (!stepOk)
                    {
                        result.AlarmInfo = language_UI.ENGINE_TRANSHZPATIALNORMAL;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                else if (posLarger20 && smallerThanDDefault)
                {
                    // Both flags are set here. The first V gap target follows the first branch's
                    // rule, and a later step may retarget it with the YGripLPos rule.
                    var gGapHAxis = _axesComp.Axes.First(p => p.Name == comparam.GGap.HGap);
                    var gGapVAxis = _axesComp.Axes.First(p => p.Name == comparam.GGap.VGap);
                    var vTargetR = gGapVAxis.GetFactPos() > gripper.TargetPicePos ? 0f : gGapHAxis.Pos - 20;

                    // XOR is true when exactly one of two things holds: the V gap actual is above
                    // TargetPicePos, or YGripLPos is above it. With a target of 20, a V gap at 30
                    // and a Y of 10 give true, while both at 30 give false. Because > binds
                    // tighter than ^, each comparison is evaluated first.
                    var smallThanCap = gGapVAxis.GetFactPos() > gripper.TargetPicePos ^ param.YGripLPos > gripper.TargetPicePos;

                    if (Math.Abs(gGapHAxis.GetFactPos() - vTargetR) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { comparam.GGap.VGap });
                        stepOk = _axesComp.Move(comparam.GGap.VGap, vTargetR, (int)param.MoveSpeed, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = language_UI.ENGINE_VMOVEFAIL;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    var hGripHAxis = _grippersComp.Axes.First(p => p.Name == comparam.GGap.Z);
                    var valueHOfHGrip = hGripHAxis.GetFactPos();
                    //抓手张开
                    var hTarget = param.GripGap < 3 ? gripper.PartDownZ - gripper.V3024TipLength + param.GripZError * 2 : gripper.PartGripGap - gripper.V3024TipLength + param.GripZError * 2;
                    if (Math.Abs(valueHOfHGrip - hTarget) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { comparam.GGap.Z });
                        stepOk = _grippersComp.Move(comparam.GGap.Gripper, hTarget, (int)param.MoveSpeed, 100, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = language_UI.ENGINE_GRIPFRONTMOVEFAIL;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    var transZPos = _axesComp.Axes.First(p => p.Name == comparam.Trans.Z).GetFactPos();
                    if (transZPos > param.UpZ && Math.Abs(transZPos - param.UpZ) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { comparam.Trans.Z });
                        stepOk = _axesComp.Move(comparam.Trans.Z, param.UpZ, (int)param.MoveSpeed, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = language_UI.ENGINE_TRANSYEND;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    // When the two sides differ, the full repositioning runs, followed by a second
                    // V gap move using the YGripLPos rule and a second GripGap move. When they
                    // match, the H and V gap adjustment is skipped.
                    if (smallThanCap)
                    {
                        var gGapXAxis = (HXAxis)_axesComp.GetAxisByName(comparam.GGap.HGap);
                        var gGapZAxis = (HXAxis)_axesComp.GetAxisByName(comparam.GGap.VGap);

                        bool needChangeX = gGapXAxis.GetFactPos() - gripper.PartGripGapTargetX > 0.01f;
                        bool needChangeZ = gGapZAxis.GetFactPos() - gripper.PartGripGapTargetZ > 0.01f;
                        if (needChangeX || needChangeZ)
                        {
                            SetCurrentMoveAxisNames(new string[] { comparam.GGap.HGap, comparam.GGap.VGap });
                            stepOk = _axesComp.Move(comparam.GGap.HGap, comparam.GGap.VGap, needChangeX ? gripper.PartGripGapTargetX : gGapXAxis.GetFactPos(), needChangeZ ? gripper.PartGripGapTargetZ : gGapZAxis.GetFactPos(), 100, true);
                            if (!stepOk)
                            {
                                result.AlarmInfo = language_UI.ENGINE_XZNORMAL;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        SetCurrentMoveAxisNamesOfGripper(new string[] { comparam.GGap.Z });
                        stepOk = _grippersComp.Move(comparam.GGap.Gripper, param.GripGap, (int)param.MoveSpeed, 0, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = language_UI.ENGINE_GRIPOPENFAIL;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                        SetCurrentMoveAxisNames(new string[] { comparam.Trans.X, comparam.Trans.Y });
                        stepOk = _axesComp.Move(comparam.Trans.X, comparam.Trans.Y, param.XFrontStandbyPos, param.YGripLPos, (int)param.MoveSpeed, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = language_UI.ENGINE_TRANSHZPATIALNORMAL;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                        // Recomputed with the second branch's rule, now that the transport sits at
                        // the pick XY. The skip test below still reads the H gap actual position.
                        vTargetR = param.YGripLPos > gripper.TargetPicePos ? 0f : gGapHAxis.Pos - 20;
                        if (Math.Abs(gGapHAxis.GetFactPos() - vTargetR) > 0.01)
                        {
                            SetCurrentMoveAxisNames(new string[] { comparam.GGap.VGap });
                            stepOk = _axesComp.Move(comparam.GGap.VGap, vTargetR, (int)param.MoveSpeed, true);
                            if (!stepOk)
                            {
                                result.AlarmInfo = language_UI.ENGINE_VMOVEFAIL;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        SetCurrentMoveAxisNamesOfGripper(new string[] { comparam.GGap.Z });
                        stepOk = _grippersComp.Move(comparam.GGap.Gripper, param.GripGap, (int)param.MoveSpeed, 0, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = language_UI.ENGINE_GRIPOPENFAIL;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    }
                    else
                    {
                        // When smallThanCap is false, the gripper is set straight to GripGap and
                        // the transport moves to XY; there is no V gap or H gap adjustment.
                        SetCurrentMoveAxisNamesOfGripper(new string[] { comparam.GGap.Z });
                        stepOk = _grippersComp.Move(comparam.GGap.Gripper, param.GripGap, (int)param.MoveSpeed, 0, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = language_UI.ENGINE_GRIPOPENFAIL;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                        SetCurrentMoveAxisNames(new string[] { comparam.Trans.X, comparam.Trans.Y });
                        stepOk = _axesComp.Move(comparam.Trans.X, comparam.Trans.Y, param.XFrontStandbyPos, param.YGripLPos, (int)param.MoveSpeed, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = language_UI.ENGINE_TRANSHZPATIALNORMAL;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                }
                else
                {
                    // In this last branch no V gap pre-move happens, and the value compared with
                    // hTarget is read from the gripper component's H gap axis.
                    var gGapHAxis = _grippersComp.Axes.First(p => p.Name == comparam.GGap.HGap);
                    var valueHOfHGrip = gGapHAxis.GetFactPos();
                    //抓手张开
                    var hTarget = param.GripGap < 3 ? gripper.PartDownZ - gripper.V3024TipLength + param.GripZError * 2 : gripper.PartGripGap - gripper.V3024TipLength + param.GripZError * 2;
                    if (Math.Abs(valueHOfHGrip - hTarget) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { comparam.GGap.Z });
                        stepOk = _grippersComp.Move(comparam.GGap.Gripper, hTarget, (int)param.MoveSpeed, 100, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = language_UI.ENGINE_GRIPFRONTMOVEFAIL;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    var transZPos = _axesComp.Axes.First(p => p.Name == comparam.Trans.Z).GetFactPos();
                    // Same one-sided rule as in the other branches: only a transport Z above UpZ
                    // by more than 0.01 is brought down.
                    if (transZPos > param.UpZ && Math.Abs(transZPos - param.UpZ) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { comparam.Trans.Z });
                        stepOk = _axesComp.Move(comparam.Trans.Z, param.UpZ, (int)param.MoveSpeed, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = language_UI.ENGINE_TRANSYEND;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    var gGapXAxis = (HXAxis)_axesComp.GetAxisByName(comparam.GGap.HGap);
                    var gGapZAxis = (HXAxis)_axesComp.GetAxisByName(comparam.GGap.VGap);

                    bool needChangeX = gGapXAxis.GetFactPos() - gripper.PartGripGapTargetX > 0.01f;
                    bool needChangeZ = gGapZAxis.GetFactPos() - gripper.PartGripGapTargetZ > 0.01f;
                    if (needChangeX || needChangeZ)
                    {
                        SetCurrentMoveAxisNames(new string[] { comparam.GGap.HGap, comparam.GGap.VGap });
                        stepOk = _axesComp.Move(comparam.GGap.HGap, comparam.GGap.VGap, needChangeX ? gripper.PartGripGapTargetX : gGapXAxis.GetFactPos(), needChangeZ ? gripper.PartGripGapTargetZ : gGapZAxis.GetFactPos(), 100, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = language_UI.ENGINE_XZNORMAL;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    SetCurrentMoveAxisNamesOfGripper(new string[] { comparam.GGap.Z });
                    stepOk = _grippersComp.Move(comparam.GGap.Gripper, param.GripGap, (int)param.MoveSpeed, 0, 60);
                    if (!stepOk)
                    {
                        result.AlarmInfo = language_UI.ENGINE_GRIPOPENFAIL;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    SetCurrentMoveAxisNames(new string[] { comparam.Trans.X, comparam.Trans.Y });
                    stepOk = _axesComp.Move(comparam.Trans.X, comparam.Trans.Y, param.XFrontStandbyPos, param.YGripLPos, (int)param.MoveSpeed, true);
                    if (!stepOk)
                    {
                        result.AlarmInfo = language_UI.ENGINE_TRANSHZPATIALNORMAL;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }



                // Shared tail: every branch arrives here. The V gap goes down to DownZ, which was
                // range-checked before motion started.
                SetCurrentMoveAxisNames(new string[] { comparam.GGap.VGap });
                stepOk = _axesComp.Move(comparam.GGap.VGap, param.DownZ, (int)param.MoveSpeed, true);
                if (!stepOk)
                {
                    result.AlarmInfo = language_UI.ENGINE_VMOVEFAIL;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                SetCurrentMoveAxisNamesOfGripper(new string[] { comparam.GGap.Gripper });
                stepOk = _grippersComp.Move(comparam.GGap.Gripper, tempTipGripGapPos, (int)param.MoveSpeed, param.GripL, 60);
                if (!stepOk)
                {
                    result.AlarmInfo = language_UI.ENGINE_GRIPCLOSEFAIL;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                //20190626 save time to move not only z move a little
                if (param.DownZ - liftStep > liftStep)
                {
                    // Two-step lift. With DownZ 50, 50 - 20 = 30 is greater than 20, so the axis
                    // first rises to 30 at half speed, then to UpZ at full speed. With DownZ 35,
                    // 15 is not greater than 20, so the else path lifts straight to UpZ at half
                    // speed. The cast truncates, so MoveSpeed 25 gives 12.
                    SetCurrentMoveAxisNames(new string[] { comparam.GGap.VGap });
                    stepOk = _axesComp.Move(comparam.GGap.VGap, param.DownZ - liftStep, (int)(param.MoveSpeed - param.MoveSpeed * 0.5f), true);
                    if (!stepOk)
                    {
                        result.AlarmInfo = language_UI.ENGINE_TRANSYEND;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    // No new name call is needed here, because the V gap was recorded before the
                    // first lift step.
                    stepOk = _axesComp.Move(comparam.GGap.VGap, param.UpZ, (int)param.MoveSpeed, true);
                    if (!stepOk)
                    {
                        result.AlarmInfo = language_UI.ENGINE_TRANSYEND;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                }
                else
                {
                    // A single half-speed lift, used when DownZ leaves no room above twice
                    // liftStep.
                    stepOk = _axesComp.Move(comparam.GGap.VGap, param.UpZ, (int)(param.MoveSpeed - param.MoveSpeed * 0.5f), true);
                    if (!stepOk)
                    {
                        result.AlarmInfo = language_UI.ENGINE_TRANSYEND;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                inHandCheck = false;
                // Reset to false and checked again with true. A missing object after the lift
                // fails the pick even though every move succeeded.
                stepOk = _grippersComp.CheckObjectInHand(comparam.GGap.Gripper, true, ref inHandCheck);
                if (!stepOk || !inHandCheck)
                {
                    result.AlarmInfo = language_UI.ENGINE_TIPNOTHAND;
                    return result;
                }
                // The only success path. isGriped is set here and only here.
                result.Result = ResultType.Success;
                isGriped = true;
                return result;
            }
            catch (Exception ex)
            {
                // Result stays Fail. The full exception text, including the stack trace, becomes
                // the alarm.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Runs on every exit, including the early returns before the background task
                // starts, where emgTask is still null.
                tokenSource.Cancel();
                // The cancel comes before the dispose, so SetEMG sees the cancelled token before
                // its source is released.
                tokenSource.Dispose();
                try
                {
                    // Task.Dispose throws if the task has not yet completed, and this task is
                    // never awaited, so any such exception is swallowed here rather than replacing
                    // the returned result.
                    if (emgTask != null)
                        emgTask.Dispose();
                }
                catch (Exception)
                {
                }
                // Logs the final result on every exit path, including early returns and
                // exceptions.
                LOG.Write(language_UI.ENGINE_GRIPPER + JsonConvert.SerializeObject(result));
            }
        }
    }
}
