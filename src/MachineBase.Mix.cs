/*
 * Runs one mixing operation for the Choice_SH model by aspirating and dispensing the same volume
 * repeatedly at a single XY position, using the shared MachineBase components for arms, tips and
 * grippers. Mix first rejects the call if the machine is not connected, initialised, homed or is
 * in emergency stop, or if the parameters, volumes or axis targets are out of range. It then lifts
 * tips to a safe height, parks the gripper and moves the arm. Next it aspirates any reserve,
 * lowers the tips and cycles aspirate and dispense. It finishes by raising the tips to ZMax. Each
 * motion is followed by an interrupt check, and every exit path goes through the finally block,
 * which stops the background Initialize task and logs the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DriverLibrary;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace DriverLib.Engine
{
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {
        /// <summary>
        /// Returns an HxResult rather than throwing: Result starts as Fail, each failed check or
        /// motion fills AlarmInfo and returns at once, and only the end of the sequence sets
        /// Success.
        /// </summary>
        [MethodImpl(methodImplOptions: MethodImplOptions.NoInlining)]  // 防止内联优化
        public virtual HxResult Mix(MixMParamSH param)
        {
            SetLanguage();

            // Information records the begin text plus the parameters as passed in, before they are
            // copied and rewritten below.
            HxResult Result = new HxResult()
            {
                Information = ($"{StringResources.Mix_Action_Begin}{(param).ToString()}"),
                Result = ResultType.Fail
            };

            // These locals receive values through ref and out from the tip and gripper components;
            // CheckSafeMoveZ overwrites pathSafe, conflictAxesIndex, needLiftSafe and
            // liftSafeHeights on every call, so each call's outputs only describe that call.
            bool stepOk = false;
            bool detected = false;
            float lastVelocity = 0;
            Task initTask = null;
            AlarmCodeType[] alarms = null;
            bool pathSafe = false;
            List<int> conflictAxesIndex = null;
            bool needLiftSafe = false;
            float[] liftSafeHeights = null;
            List<string> notSetupTips = null;

            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();

            // Clearing the interrupt state here stops an interrupt left over from an earlier
            // command from aborting this one at the first CheckAndResponseInterruptSignal.
            currentInterruptCammand = InterruptCammand.None;

            string jsonParam = param.ToString();

            LXMsgInfo("Mix param: " + jsonParam);

            // The JSON round trip produces a new MixMParamSH instance, so the later writes to
            // OperationX, OperationY and Altitudes change the copy and not the caller's object.
            param = JsonConvert.DeserializeObject<MixMParamSH>(jsonParam);

            try
            {
                //机型检查
                if (Model != ModelType.Choice_SH)
                {
                    Result.AlarmInfo = StringResources.Param_Error;
                    return Result;
                }

                //准备条件
                if (!Connected)
                {
                    Result.AlarmInfo = GetConnectInfo();
                    return Result;
                }

                if (!isInitialize)
                {
                    Result.AlarmInfo = StringResources.System_Not_Init;
                    return Result;
                }
                if (!isHome)
                {
                    Result.AlarmInfo = StringResources.System_Not_Home;
                    return Result;
                }
                if (isEMGStop)
                {
                    Result.AlarmInfo = StringResources.EmergencyStop_Tip;
                    return Result;
                }

                // armId is the 1-based position of param.ArmID in ArmIds; an ArmID not in the list
                // gives FindIndex -1 and so armId 0.
                var armId = ArmIds.FindIndex((it) => it == param.ArmID) + 1;
                // 获取机械臂、吸头
                AxisSet axes = _axesComp[armId];
                // The range check runs after the indexer lookup, so it only guards the later steps
                // and not the lookup itself.
                if (axes == null || armId > ArmNum)
                {
                    Result.AlarmInfo = StringResources.ArmID_Tip;
                    return Result;
                }
                // 检查参数
                if (param.ZMax > param.Altitudes[0])
                {
                    Result.AlarmInfo = StringResources.Mix_ZmaxMip_Tip;
                    return Result;
                }

                if (param.CirculatedVolume <= 0)
                {
                    Result.AlarmInfo = StringResources.Error_Dilution_Tip;
                    return Result;
                }
                // Speeds below 9 are refused with the LessThan9Stop message.
                if (param.CirculatedSpeed < 9)
                {
                    Result.AlarmInfo = ($"{StringResources.Others_Errors}{StringResources.LessThan9Stop}");
                    return Result;
                }

                // 计算各吸头的位置
                var basePoint = new Point3D(param.OperationX, param.OperationY, param.Altitudes[0], 0);

                // One point per entry in TipOrders, derived by the arm from the base point
                // (OperationX, OperationY, Altitudes[0]), so tips on the same arm get their own
                // offsets.
                var tipPoints = param.TipOrders.Select(it => axes.GetTipPoint(basePoint, it)).ToArray();

                // The parameters are rewritten to real tip coordinates: X and Y become the first
                // tip's, and Altitudes becomes one Z per tip order, so its length now equals
                // TipOrders.Length.
                param.OperationX = tipPoints[0].X;
                param.OperationY = tipPoints[0].Y;
                param.Altitudes = tipPoints.Select(it => it.Z).ToArray();

                LXMsgInfo("Mix params: " + param.ToString());

                // IsInvalid is checked on the rewritten values, not on the parameters as received.
                if (param.IsInvalid)
                {
                    Result.AlarmInfo = StringResources.Param_Error;
                    return Result;
                }

                // Mount heights are the per-tip Z values at OperationZ; height type 1 measures
                // aspirate and dispense offsets upward from these.
                var mountPos = new Point3D(param.OperationX, param.OperationY, param.OperationZ, 0);

                var mountPoints = param.TipOrders.Select(it => axes.GetTipPoint(mountPos, it)).ToArray();

                var mountHeights = mountPoints.Select(it => it.Z).ToArray();

                // Built from the already rewritten OperationX, OperationY and Altitudes[0], so
                // safeZHights is a second offset pass and can differ from the Altitudes computed
                // above; the mixing loop uses it for height type 2.
                var safeMoveZPoint = new Point3D(param.OperationX, param.OperationY, param.Altitudes[0], 0);

                var safeMoveXyPoints = param.TipOrders.Select(it => axes.GetTipPoint(safeMoveZPoint, it)).ToArray();

                var safeZHights = safeMoveXyPoints.Select(it => it.Z).ToArray();

                // TipOrders are 1-based indices into the arm's TipNames and ZNames; the capacity
                // of the first selected tip stands for all of them.
                HXTip tip = _tipsComp[axes.TipNames[param.TipOrders[0] - 1]];

                //检查体积范围
                if ((param.CirculatedVolume + param.Reserve) > tip.Capacity)
                {
                    Result.AlarmInfo = string.Format("{0}({1})>", tip.Name, param.CirculatedVolume + param.Reserve) + StringResources.Mix_Volume_Tip;
                    return Result;
                }

                // 检查XY轴范围
                var axisPositions = new List<AxisPos>();
                axisPositions.Add(new AxisPos(axes.XName, param.OperationX));
                axisPositions.Add(new AxisPos(axes.YName, param.OperationY));

                // The check returns false and an updated Result when a position is out of range;
                // the caller just returns that Result.
                if (!CheckAxisPosIsInRange(axisPositions, Result, out Result))
                    return Result;

                // 检查吸头Z轴范围
                axisPositions.Clear();
                // Every Z target the sequence can reach is range-checked before any motion: ZMax
                // on the first tip's axis, each tip's altitude, and its aspirate and dispense
                // heights.
                axisPositions.Add(new AxisPos(axes.ZNames[param.TipOrders[0] - 1], param.ZMax));

                for (int i = 0; i < param.TipOrders.Length; i++)
                {
                    axisPositions.Add(new AxisPos(axes.ZNames[param.TipOrders[i] - 1], param.Altitudes[i]));

                    // CirculatedVolume is already known to be positive here, so this depends only
                    // on CirculatedCount.
                    if (param.CirculatedVolume > 0 && param.CirculatedCount > 0)
                    {
                        // Type 1 adds the offset to the mount height, type 2 subtracts it from the
                        // altitude; other types add no entry here and are rejected later, when the
                        // aspirate heights are computed.
                        if (param.AspirateHeightType == 1)
                            axisPositions.Add(new AxisPos(axes.ZNames[param.TipOrders[i] - 1], mountHeights[i] + param.AspirateHeightOffset));
                        else if (param.AspirateHeightType == 2)
                            axisPositions.Add(new AxisPos(axes.ZNames[param.TipOrders[i] - 1], param.Altitudes[i] - param.AspirateHeightOffset));

                        if (param.DispenseHeightType == 1)
                            axisPositions.Add(new AxisPos(axes.ZNames[param.TipOrders[i] - 1], mountHeights[i] + param.DispenseHeightOffset));
                        else if (param.DispenseHeightType == 2)
                            axisPositions.Add(new AxisPos(axes.ZNames[param.TipOrders[i] - 1], param.Altitudes[i] - param.DispenseHeightOffset));
                    }
                }

                if (!CheckTipPosIsInRange(axisPositions, Result, out Result))
                    return Result;

                var tipNames = param.TipOrders.Select(it => axes.TipNames[it - 1]);

                // Fails when the check itself fails or when the tips are not detected as mounted;
                // the names in notSetupTips are joined into the alarm text.
                stepOk = _tipsComp.CheckTipMound(tipNames, true, ref detected, ref notSetupTips);

                if (!stepOk || !detected)
                {
                    Result.AlarmInfo = ($"{StringResources.Tip_Miss}!{string.Join(",", notSetupTips)}");

                    return Result;
                }

                // Initialize runs on a background task for the rest of Mix; the finally block
                // cancels the token and waits for it. The token only prevents a start that has not
                // happened yet and does not stop Initialize once it is running.
                initTask = Task.Factory.StartNew(() => Initialize(), cancellationTokenSource.Token);

                // Only the count of this sequence is used, to size the per-tip volume arrays.
                var tipAxisNames = param.TipOrders.Select(it => _tipsComp.GetAxis(axes.ZNames[it - 1])).Select(it => it.Name);

                // 检查吸头Z轴的安全高度
                var tipZAxes = axes.ZNames.Select(it => _tipsComp.GetAxis(it)).ToList();

                // All Z axes of the arm are tested, not just the selected tips, because an
                // unselected tip that is too low would still travel with the arm.
                var unsafeAxes = tipZAxes.FindAll(it => !IsSafeMovingHeight(it, param.ZMax));

                // Maps each unsafe axis back to its tip name through its index in ZNames, which
                // lines up with TipNames.
                var unsafeTipNames = unsafeAxes.Select(it => axes.TipNames[Array.IndexOf(axes.ZNames, it.Name)]);

                if (unsafeAxes.Count > 0)
                {
                    // When the path is safe only the unsafe tips go to ZMax; otherwise every tip
                    // on the arm is sent to ZMax.
                    _tipsComp.CheckSafeMoveZ(unsafeTipNames, Enumerable.Repeat(param.ZMax, unsafeAxes.Count()).ToArray(), ref pathSafe, ref conflictAxesIndex, ref needLiftSafe, ref liftSafeHeights);

                    if (pathSafe)
                    {
                        SetCurrentMoveTipNames(unsafeTipNames, true);

                        stepOk = _tipsComp.MoveAbsZ(unsafeTipNames, Enumerable.Repeat(param.ZMax, unsafeAxes.Count()).ToArray(), 100);
                    }
                    else
                    {
                        // 抬起机械臂上所有吸头
                        SetCurrentMoveTipNames(axes.TipNames, true);
                        stepOk = _tipsComp.MoveAbsZ(axes.TipNames, Enumerable.Repeat(param.ZMax, axes.TipNames.Count()).ToArray(), 100);
                    }

                    if (!stepOk)
                    {
                        Result.AlarmInfo = StringResources.Drug_Tips_Z_Axis_Max_Position_Error;

                        return Result;
                    }

                    // Repeated after each motion; a false return means an interrupt was handled
                    // and Result already describes it.
                    if (!CheckAndResponseInterruptSignal(Result, out Result))
                        return Result;
                }

                // 检查以及将夹爪移动到安全位置
                if (Model == ModelType.X1 || Model == ModelType.Choice || Model == ModelType.Choice_SH)
                {
                    // curZ is the claw position read here, before any gripper move, and is used
                    // later to decide whether the claw must be reopened.
                    var gripperAxis = _grippersComp.Axes.First(it => it.Name == axes.GripperClawName);
                    var curZ = gripperAxis.CurPos;

                    var curY = _axesComp.Axes.First(it => it.Name == axes.ArmYName).CurPos;

                    // The arm Y axis is sent to 0 only when it is positive and more than 0.01
                    // away; for example 0.005 and -3 both leave it where it is.
                    if (curY > 0 && Math.Abs(curY) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { axes.ArmYName }, true);

                        stepOk = _axesComp.MoveAbs(axes.ArmYName, 0, 100, true, 60);

                        if (!stepOk)
                        {
                            Result.AlarmInfo = StringResources.Result_Error1;

                            return Result;
                        }

                        if (!CheckAndResponseInterruptSignal(Result, out Result))
                            return Result;
                    }

                    // curX is read after the possible Y move and before the X move, so the X check
                    // below uses this snapshot.
                    var curX = _axesComp.Axes.First(it => it.Name == axes.ArmXName).CurPos;

                    var gripper = _grippersComp[axes.GripperName];
                    // The gripper is cleared out of the way only when the work position lies
                    // beyond its AvoidBoundaryX.
                    if (param.OperationX > gripper.AvoidBoundaryX)
                    {
                        if (!isGriped)
                        {
                            // 检查夹爪上是否有物体
                            stepOk = _grippersComp.CheckObjectInHand(axes.GripperName, false, ref detected, true);

                            if (stepOk & detected)
                            {
                                var gripperZAxis = _grippersComp.Axes.First(it => it.Name == axes.GripperZName);

                                if (Math.Abs(gripperZAxis.CurPos) > 0.1)
                                {
                                    SetCurrentMoveAxisNamesOfGripper(new string[] { axes.GripperZName }, true);
                                    stepOk = _grippersComp.MoveAbsZ(axes.GripperName, 0, 100, 30f, 10);

                                    if (!stepOk)
                                    {
                                        Result.AlarmInfo = StringResources.Drug_TraInstruments_Miss_Tip;

                                        return Result;
                                    }

                                    if (!CheckAndResponseInterruptSignal(Result, out Result))
                                        return Result;
                                }
                            }
                        }

                        // The arm X is parked at AvoidPositionX unless it is already within 0.01
                        // of it.
                        if (Math.Abs(curX - gripper.AvoidPositionX) > 0.01)
                        {
                            SetCurrentMoveAxisNames(new string[] { axes.ArmXName }, true);
                            stepOk = _axesComp.MoveAbs(axes.ArmXName, gripper.AvoidPositionX, 100, true, 60);

                            if (!stepOk)
                            {
                                Result.AlarmInfo = StringResources.Result_Error2;

                                return Result;
                            }

                            if (!CheckAndResponseInterruptSignal(Result, out Result))
                                return Result;
                        }

                        // The claw is set to DefaultOpened when its earlier reading differs by
                        // more than 0.1.
                        if (Math.Abs(curZ - gripper.DefaultOpened) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { axes.GripperClawName }, true);

                            stepOk = _grippersComp.MoveAbs(axes.GripperName, gripper.DefaultOpened, 100, 0f, 60);

                            if (!stepOk)
                            {
                                Result.AlarmInfo = StringResources.Drug_Tips_GripPlate_Risk;
                                return Result;
                            }

                            if (!CheckAndResponseInterruptSignal(Result, out Result))
                                return Result;
                        }
                    }
                }

                var circulatedSpeed = param.CirculatedSpeed;
                var tipZCurPos = _tipsComp.GetAxis(axes.PumpName).CurPos;

                if (Math.Abs(tipZCurPos - circulatedSpeed) > 0.01)
                {
                    stepOk = _tipsComp.MoveAbsZ(circulatedSpeed, 100);

                    if (!stepOk)
                    {
                        Result.AlarmInfo = StringResources.Tip_Extract_Error;

                        return Result;
                    }

                    if (!CheckAndResponseInterruptSignal(Result, out Result))
                        return Result;
                }

                // 移动XY轴
                SetCurrentMoveAxisNames(new string[] { axes.XName, axes.YName }, true);

                // X and Y move together in one call to the rewritten first-tip coordinates.
                stepOk = _axesComp.MoveAbs(axes.XName, axes.YName, param.OperationX, param.OperationY, 100, true);

                if (!stepOk)
                {
                    Result.AlarmInfo = StringResources.Move_XY_Error;

                    return Result;
                }

                if (!CheckAndResponseInterruptSignal(Result, out Result))
                    return Result;

                // 预留量体积
                if (param.Reserve > 0)
                {
                    // lastVelocity remembers the last velocity sent, starting at 0. SetVelocity is issued
                    // only when the wanted speed differs, here and in the loop.
                    if (lastVelocity != param.AspirateSpeed)
                    {
                        // Setting velocity clears the current moving-axis list by passing null
                        // before the tip speed is sent.
                        SetCurrentMoveAxisNames(null, true);
                        // 设置
                        stepOk = _tipsComp.SetVelocity(tipNames, param.AspirateSpeed, 0f, 0f);

                        if (!stepOk)
                        {
                            Result.AlarmInfo = StringResources.Set_SuckUp_Speed_Error;

                            return Result;
                        }
                        lastVelocity = param.AspirateSpeed;
                    }

                    SetCurrentMoveAxisNames(tipNames, true);
                    // The reserve is aspirated once, before the tips enter the liquid, with one
                    // volume entry per selected tip; it is given back in the last dispense of the
                    // loop.
                    stepOk = _tipsComp.Aspirate(ref alarms, tipNames, Enumerable.Repeat(param.Reserve, tipAxisNames.Count()).ToArray(), false, true);

                    if (!stepOk)
                    {
                        Result.AlarmInfo = StringResources.Tip_Capacity_Miss;

                        return Result;
                    }

                    if (!CheckAndResponseInterruptSignal(Result, out Result))
                        return Result;
                }

                // Used only on the needLiftSafe path, where all tips first go to 20 less than the
                // returned heights before the selected tips go to those heights.
                float liftOffset = 20f;

                // 计算吸液高度
                float[] aspirateHeights;
                // For example Altitudes[i] 50 with offset 5 and type 2 gives 45; with type 1 and
                // mount height 30 it gives 35.
                if (param.AspirateHeightType == 1)
                    aspirateHeights = mountHeights.Select(it => it + param.AspirateHeightOffset).ToArray();
                else if (param.AspirateHeightType == 2)
                    aspirateHeights = param.Altitudes.Select(it => it - param.AspirateHeightOffset).ToArray();
                else
                {
                    Result.AlarmInfo = StringResources.Param_Error;
                    return Result;
                }

                // Three outcomes: pathSafe moves the selected tips straight to the aspirate
                // heights, needLiftSafe moves them in two steps to the heights the check returns,
                // and neither fails.
                _tipsComp.CheckSafeMoveZ(tipNames, aspirateHeights, ref pathSafe, ref conflictAxesIndex, ref needLiftSafe, ref liftSafeHeights);

                if (pathSafe)
                {
                    SetCurrentMoveTipNames(tipNames, true);
                    stepOk = _tipsComp.MoveAbsZ(tipNames, aspirateHeights, 100);
                }
                else if (needLiftSafe)
                {
                    // 先抬吸头至安全高度
                    SetCurrentMoveTipNames(axes.TipNames, true);

                    stepOk = _tipsComp.MoveAbsZ(axes.TipNames, liftSafeHeights.Select(it => it - liftOffset).ToArray(), 100);

                    if (!stepOk)
                    {
                        Result.AlarmInfo = StringResources.Move_Default_Status_Error;

                        return Result;
                    }

                    if (!CheckAndResponseInterruptSignal(Result, out Result))
                        return Result;

                    SetCurrentMoveTipNames(tipNames, true);

                    stepOk = _tipsComp.MoveAbsZ(tipNames, liftSafeHeights, 100);
                }
                else
                {
                    Result.AlarmInfo = $"{StringResources.Move_Default_Status_Error},{StringResources.Others_Errors}";
                    return Result;
                }

                if (!stepOk)
                {
                    Result.AlarmInfo = StringResources.Move_Default_Status_Error;
                    return Result;
                }

                if (!CheckAndResponseInterruptSignal(Result, out Result))
                    return Result;

                // 混吸
                if (param.CirculatedVolume > 0 && param.CirculatedCount > 0)
                {
                    for (int i = 0; i < param.CirculatedCount; i++)
                    {
                        // From the second cycle on, the tips are moved back to the aspirate height
                        // only if the aspirate offset is nonzero and the aspirate and dispense
                        // targets differ; in the first cycle they are already there from the
                        // approach above.
                        if (param.AspirateHeightOffset != 0 && (param.AspirateHeightType != param.DispenseHeightType || param.AspirateHeightOffset != param.DispenseHeightOffset) && i != 0)
                        {
                            float[] zPos;
                            if (param.AspirateHeightType == 1)
                                zPos = mountHeights.Select(it => it + param.AspirateHeightOffset).ToArray();
                            else if (param.AspirateHeightType == 2)
                                zPos = safeZHights.Select(it => it - param.AspirateHeightOffset).ToArray();
                            else
                            {
                                Result.AlarmInfo = StringResources.Param_Error;
                                return Result;
                            }

                            // In the needLiftSafe case every tip on the arm goes to the returned
                            // heights, with no liftOffset step.
                            _tipsComp.CheckSafeMoveZ(tipNames, zPos, ref pathSafe, ref conflictAxesIndex, ref needLiftSafe, ref liftSafeHeights);

                            if (pathSafe)
                            {
                                SetCurrentMoveTipNames(tipNames, true);
                                stepOk = _tipsComp.MoveAbsZ(tipNames, zPos, 100);
                            }
                            else if (needLiftSafe)
                            {
                                SetCurrentMoveTipNames(axes.TipNames, true);

                                stepOk = _tipsComp.MoveAbsZ(axes.TipNames, liftSafeHeights, 100);
                            }
                            else
                            {
                                Result.AlarmInfo = $"{StringResources.Move_Default_Status_Error},{StringResources.Others_Errors}";
                                return Result;
                            }

                            if (!stepOk)
                            {
                                Result.AlarmInfo = StringResources.Move_Default_Status_Error;
                                return Result;
                            }

                            if (!CheckAndResponseInterruptSignal(Result, out Result))
                                return Result;
                        }

                        if (lastVelocity != param.AspirateSpeed)
                        {
                            SetCurrentMoveAxisNames(null, true);

                            // 设置
                            stepOk = _tipsComp.SetVelocity(tipNames, param.AspirateSpeed, 0f, 0f);

                            if (!stepOk)
                            {
                                Result.AlarmInfo = StringResources.Set_SuckUp_Speed_Error;

                                return Result;
                            }

                            lastVelocity = param.AspirateSpeed;
                        }

                        SetCurrentMoveAxisNames(tipNames, true);

                        // Each cycle draws CirculatedVolume into every selected tip.
                        stepOk = _tipsComp.Aspirate(ref alarms, tipNames, Enumerable.Repeat(param.CirculatedVolume, tipAxisNames.Count()).ToArray(), false, true);

                        if (!stepOk)
                        {
                            Result.AlarmInfo = StringResources.Tips_Aspirate;

                            return Result;
                        }

                        if (!CheckAndResponseInterruptSignal(Result, out Result))
                            return Result;

                        // Tips move to a separate dispense height only when the dispense offset is
                        // nonzero and differs from the aspirate setting in type or offset;
                        // otherwise they dispense where they aspirated.
                        if (param.DispenseHeightOffset != 0 && (param.AspirateHeightType != param.DispenseHeightType || param.AspirateHeightOffset != param.DispenseHeightOffset))
                        {
                            float[] dispenseHeights;
                            if (param.DispenseHeightType == 1)
                                dispenseHeights = mountHeights.Select(it => it + param.DispenseHeightOffset).ToArray();
                            else if (param.DispenseHeightType == 2)
                                dispenseHeights = safeZHights.Select(it => it - param.DispenseHeightOffset).ToArray();
                            else
                            {
                                Result.AlarmInfo = StringResources.Param_Error;
                                return Result;
                            }

                            _tipsComp.CheckSafeMoveZ(tipNames, dispenseHeights, ref pathSafe, ref conflictAxesIndex, ref needLiftSafe, ref liftSafeHeights);

                            if (pathSafe)
                            {
                                SetCurrentMoveTipNames(tipNames, true);
                                stepOk = _tipsComp.MoveAbsZ(tipNames, dispenseHeights, 100);
                            }
                            else if (needLiftSafe)
                            {
                                SetCurrentMoveTipNames(axes.TipNames, true);

                                stepOk = _tipsComp.MoveAbsZ(axes.TipNames, liftSafeHeights, 100);
                            }
                            else
                            {
                                Result.AlarmInfo = $"{StringResources.Move_Default_Status_Error},{StringResources.Others_Errors}";
                                return Result;
                            }

                            if (!stepOk)
                            {
                                Result.AlarmInfo = StringResources.Tip_Above_Miss;

                                return Result;
                            }

                            if (!CheckAndResponseInterruptSignal(Result, out Result))
                                return Result;
                        }

                        // Shares lastVelocity with aspirating, so the speed is re-sent whenever aspirate
                        // and dispense speeds differ.
                        if (lastVelocity != param.DispenseSpeed)
                        {
                            // As when aspirating, the moving-axis list is cleared before the tip
                            // speed is sent.
                            SetCurrentMoveAxisNames(null, true);

                            // 设置
                            stepOk = _tipsComp.SetVelocity(tipNames, param.DispenseSpeed, 0f, 0f);

                            if (!stepOk)
                            {
                                Result.AlarmInfo = StringResources.Set_SuckUp_Speed_Error;

                                return Result;
                            }

                            lastVelocity = param.DispenseSpeed;
                        }

                        SetCurrentMoveAxisNames(tipNames, true);

                        // The last cycle also returns the reserve: volume 100, reserve 10 and
                        // count 3 dispense 100, 100 and 110.
                        stepOk = _tipsComp.Dispense(ref alarms, tipNames, Enumerable.Repeat(i < param.CirculatedCount - 1 ? param.CirculatedVolume : param.CirculatedVolume + param.Reserve, tipAxisNames.Count()).ToArray(), null, false);

                        if (!stepOk)
                        {
                            Result.AlarmInfo = StringResources.Dilution_Dispense_Error;

                            return Result;
                        }

                        if (!CheckAndResponseInterruptSignal(Result, out Result))
                            return Result;
                    }
                }

                // 抬升吸头至安全高度
                _tipsComp.CheckSafeMoveZ(tipNames, Enumerable.Repeat(param.ZMax, tipNames.Count()).ToArray(), ref pathSafe, ref conflictAxesIndex, ref needLiftSafe, ref liftSafeHeights);

                if (pathSafe)
                {
                    SetCurrentMoveTipNames(tipNames, true);
                    stepOk = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.ZMax, tipNames.Count()).ToArray(), 100);
                }
                else if (needLiftSafe)
                {
                    SetCurrentMoveTipNames(axes.TipNames, true);

                    stepOk = _tipsComp.MoveAbsZ(axes.TipNames, Enumerable.Repeat(param.ZMax, axes.TipNames.Length).ToArray(), 100);
                }
                else
                {
                    Result.AlarmInfo = StringResources.Drug_Tips_Z_Axis_Max_Position_Error;
                    return Result;
                }
                if (!stepOk)
                {
                    Result.AlarmInfo = StringResources.Drug_Tips_Z_Axis_Max_Position_Error;
                    return Result;
                }

                // stepOk is always true at this point, because every failure above has already
                // returned.
                Result.Result = stepOk ? ResultType.Success : ResultType.Fail;

                // AlarmCode is set to None only on success; failed returns leave it as it was.
                if (stepOk)
                    Result.AlarmCode = AlarmCodeType.None;

                return Result;
            }
            catch (Exception ex)
            {
                // Result.Result remains Fail, and the full exception text becomes the alarm
                // message.
                Result.AlarmInfo = ex.ToString();

                return Result;
            }
            finally
            {
                cancellationTokenSource.Cancel();
                try
                {
                    // Waiting lets Initialize finish before Mix returns; any exception it throws,
                    // including cancellation, is swallowed so the result set above is kept.
                    if (initTask != null)
                        initTask.Wait();
                }
                catch (Exception)
                {
                }

                // Logs the final Result on every path, whether it succeeded or not.
                LXMsgInfo(StringResources.Result_Error3 + Result.ToString());
            }
        }
    }
}
