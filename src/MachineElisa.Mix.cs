/*
 * Runs one mixing operation on a single pipetting arm. It checks machine state and parameters,
 * turns the selected columns into per-channel Z heights and range-checks every planned position.
 * It then confirms tips are mounted, raises low channels, parks the arm Z and the gripper, and
 * moves the plate axis and the arm XY. Next it optionally aspirates an air gap and, with partial
 * pipetting, detects the liquid level with retries and a chosen error-handling mode. It then runs
 * MixingTimes aspirate/dispense cycles, returns the air gap and lifts the channels to SafeHeight.
 * A background watcher task runs alongside and is cancelled in the finally block, and
 * CheckAndResponseInterruptSignal is polled after most motions so an interrupt ends the run early.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DriverLibrary;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class MachineElisa : MachineBase
    {
        /// <summary>
        /// MethodImplOptions.NoInlining keeps the JIT from inlining this method into its callers.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override HxResult Mix(MixMParamSH param)
        {
            bool ret = false;
            bool isAllTipUp = false;
            AlarmCodeType[] errorCodes = null;
            // Caches the last speed sent through SetVelocity so the speed is only re-sent when
            // aspirate and dispense speeds alternate. Starting at 0 forces the first SetVelocity
            // call unless the requested speed is itself 0.
            float currentVelocity = 0f;
            Task task = null;
            bool bMove;
            List<int> indexes;
            bool bNeedGripperSafe;
            List<string> fails;
            // Passed by ref to every CheckSafeMoveZ call. Its content is later used as Z targets
            // when a check reports bNeedGripperSafe instead of bMove.
            float[] safeMoveHighestPositions = null;

            SetLanguage();
            // Starts as a failure carrying the arm in its text, so any return before the end
            // reports failure without further setup.
            HxResult result = new HxResult() { Information = _P("HAMILTON启动混匀失败,原因:") + param.arm.ToString(), Result = ResultType.Fail };
            // Token for the watcher task started after the tip checks; it is cancelled in the
            // finally block on every exit path.
            System.Threading.CancellationTokenSource cancelTokenSource = new System.Threading.CancellationTokenSource();
            // Clears the shared static interrupt command before this run begins polling it through
            // CheckAndResponseInterruptSignal.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            // The serialized text is logged and then deserialized back into param at the next
            // step. That round-trip makes param a new instance, so the writes below
            // (AverageSpacing, RMinimumY, LiquidLevels) do not touch the caller's object. Members
            // that Json.NET does not serialize come back with default values.
            string paramJson = JsonConvert.SerializeObject(param);
            AddInfo(_P("HAMILTON启动混匀,参数:") + paramJson);
            param = JsonConvert.DeserializeObject<MixMParamSH>(paramJson);
            try
            {
                // The machine-state checks run in a fixed order: connection, initialization,
                // homing, then emergency stop. The first one that fails decides the alarm text.
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = _P("HAMILTON启动失败，原因:仪器还未初始化!");
                    return result;
                }
                if (!isHome)
                {
                    result.AlarmInfo = _P("HAMILTON启动失败，原因:仪器还未回零!");
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = _P("HAMILTON启动失败，原因:HAMILTON处于急停状态!");
                    return result;
                }
                // Microplate requests are refused outright before any motion.
                if (param.IsMicroplate)
                {
                    result.AlarmInfo = _P("HAMILTON启动失败，原因:") + _P("禁止混匀微孔板!");
                    return result;
                }
                // Arm slots in _axesComp are offset by one from ArmIds. For example, an arm at
                // position 0 of ArmIds maps to index 1. An arm missing from ArmIds gives FindIndex
                // -1 and so index 0.
                int index = ArmIds.FindIndex(it => it == param.arm) + 1;
                AxisSet setMix = _axesComp[index] as AxisSet;
                // Rejects the request when the slot is not an AxisSet or lies beyond ArmNum.
                if (setMix == null || index > ArmNum)
                {
                    result.AlarmInfo = _P("HAMILTON启动失败，原因:") + _P("输入通道超出范围!");
                    return result;
                }

                // Rows[0] is read before Columns is checked, so an empty Rows array throws here
                // and ends in the catch block. Later code indexes Rows once per column, so Rows
                // needs at least as many entries as Columns.
                if (param.SafeHeight > param.Rows[0])
                {
                    result.AlarmInfo = _P("HAMILTON启动失败，原因:") + _P("取液体积大于枪头有效容量!");
                    return result;
                }
                // A non-positive MixVolume stops the run here. Past this point MixVolume is
                // positive, so the later "MixVolume > 0 && MixingTimes > 0" tests turn only on
                // MixingTimes.
                if (param.MixVolume <= 0)
                {
                    result.AlarmInfo = _P("HAMILTON启动失败，原因:") + _P("混匀次数值设置不正确,必须大于0!");
                    return result;
                }
                if (param.Columns == null || param.Columns.Length == 0)
                {
                    result.AlarmInfo = _P("HAMILTON启动失败，原因:") + _P("所选取的样本不正确!");
                    return result;
                }
                // The plate start height must be at least 9; it is later used as the target for
                // the plate Z move.
                if (param.InitialPosZ < 9)
                {
                    result.AlarmInfo = _P("HAMILTON启动失败，原因:") + _P("微孔板初始高度不正确,最低要抬起9mm!");
                    return result;
                }

                // With partial pipetting, AbsorbPos must lie above RetractDistance by at most 22.
                // For example, Retract 10 and Absorb 30 give a gap of 20, which passes; Absorb 35
                // gives 25 and fails; Absorb 10 fails because the two are equal.
                if (param.EnablePartialPipetting && (param.RetractDistance >= param.AbsorbPos || param.AbsorbPos - param.RetractDistance > 22))
                {
                    result.AlarmInfo = _P("HAMILTON启动失败，原因:") + _P("Absorb Position值比Retract Distance值大!");
                    return result;
                }
                // Together with the next check, this means SOP aliquot is only accepted when
                // partial pipetting is on and both DispenseMode and MixDispenseMode are 0.
                if (param.EnablePartialPipetting && param.EnableSOPAliquot && (param.DispenseMode != 0 || param.MixDispenseMode != 0))
                {
                    result.AlarmInfo = _P("HAMILTON启动失败，原因:") + _P("启用SOP时,液尾和引导气体积不能设置!");
                    return result;
                }
                if (!param.EnablePartialPipetting && param.EnableSOPAliquot)
                {
                    result.AlarmInfo = _P("HAMILTON启动失败，原因:") + _P("需要先启用部分吸液才能激活SOP分液探测方式!");
                    return result;
                }
                // A MaxMixVolume of 0 means no cap; otherwise MixVolume may not exceed it. The
                // extra Format arguments only appear if the looked-up text contains placeholders.
                if (param.MixVolume > 0 && param.MixingTimes > 0 && param.MaxMixVolume != 0 && param.MixVolume > param.MaxMixVolume)
                {
                    result.AlarmInfo = _P("HAMILTON启动失败，原因:") + string.Format(_P("单次加液体积大于第一步加液体积!"), param.MixVolume, param.MaxMixVolume);
                    return result;
                }

                // Each column number is mapped through CalcTipPoint with the XY offsets and
                // Rows[0] as Z. The mean Y, the first point's R and the per-column Z values are
                // written into the copied param and logged. LiquidLevels is replaced later by
                // detected heights when partial pipetting runs.
                Point3D offsetPoint = new Point3D(param.X_OffSet, param.Y_OffSet, param.Rows[0], 0.0F);
                Point3D[] mixingPoints = param.Columns.Select(it => CalcTipPoint(setMix, it, offsetPoint)).ToArray();
                param.AverageSpacing = mixingPoints.Select(o => o.Y).Average();
                param.RMinimumY = mixingPoints[0].R;
                param.LiquidLevels = mixingPoints.Select(o => o.Z).ToArray();

                AddInfo(_P("计算加液位置完成，通道:") + JsonConvert.SerializeObject(param));

                // Three per-column height arrays follow, all in Columns order: aspHeightArray from
                // AspirateZ, mixHeightArray from Rows[0] and heightElseArray from OtherZParam. The
                // dispense modes, the detection depth check and the error-handling substitutes
                // read from these.
                Point3D aspiratePosition = new Point3D(param.X_OffSet, param.Y_OffSet, param.AspirateZ, 0.0F);
                Point3D[] aspirateArray = param.Columns.Select(it => CalcTipPoint(setMix, it, aspiratePosition)).ToArray();
                float[] aspHeightArray = aspirateArray.Select(o => o.Z).ToArray();

                Point3D mixingPosition = new Point3D(param.X_OffSet, param.Y_OffSet, param.Rows[0], 0.0F);
                Point3D[] mixingArray = param.Columns.Select(it => CalcTipPoint(setMix, it, mixingPosition)).ToArray();
                float[] mixHeightArray = mixingArray.Select(o => o.Z).ToArray();

                Point3D otherPosition = new Point3D(param.X_OffSet, param.Y_OffSet, param.OtherZParam, 0.0F);
                Point3D[] pointElseArray = param.Columns.Select(it => CalcTipPoint(setMix, it, otherPosition)).ToArray();
                float[] heightElseArray = pointElseArray.Select(o => o.Z).ToArray();

                float[] detectedHeights = null;
                // Column numbers are 1-based, so column c uses TipNames[c - 1]. Only the first
                // selected channel's tip is used for the capacity check.
                HXTip firstTip = (HXTip)_tipsComp[setMix.TipNames[param.Columns[0] - 1]];
                // The mix volume plus the air gap must fit in the first tip. For example,
                // MixVolume 200 and AirVolume 20 give 220, which passes with a MaxVolume of 300.
                // The same total later picks the flag passed to SOPALiqDet (below 500 or not).
                float totalVolume = param.MixVolume + param.AirVolume;
                if (totalVolume > firstTip.MaxVolume)
                {
                    result.AlarmInfo = string.Format(_P("HAMILTON启动失败,First Z Step值超出设备极限!"), firstTip.Name, totalVolume);
                    return result;
                }

                // The same result variable is passed in and received back as out, so a range
                // failure returns with whatever alarm the check filled in.
                List<AxisPos> apos = new List<AxisPos>();
                apos.Add(new AxisPos(setMix.XAxisName, param.X_OffSet));
                apos.Add(new AxisPos(setMix.YAxisName, param.Y_OffSet));
                if (!CheckAxisPosIsInRange(apos, result, out result))
                    return result;
                apos.Clear();
                // Collects every Z target this run may use so that all of them are range-checked
                // before anything moves. The list holds SafeHeight for the first channel,
                // Rows[col] for each column, the offset heights for dispense modes 1 and 2, and
                // AbsorbPos when partial pipetting is on. Mode 0 targets depend on detected
                // heights, so they are checked after detection instead.
                apos.Add(new AxisPos(setMix.TipAxisNames[param.Columns[0] - 1], param.SafeHeight));
                for (int col = 0; col < param.Columns.Length; col++)
                {
                    apos.Add(new AxisPos(setMix.TipAxisNames[param.Columns[col] - 1], param.Rows[col]));
                    if (param.MixVolume > 0 && param.MixingTimes > 0)
                    {
                        // Mode 1 puts the target FirstSecondVolume above the AspirateZ-derived
                        // height, and mode 2 puts it FirstSecondVolume below Rows[col]. For
                        // example, Rows[col] 100 with 3 gives 97 in mode 2.
                        if (param.DispenseMode == 1)
                            apos.Add(new AxisPos(setMix.TipAxisNames[param.Columns[col] - 1], aspHeightArray[col] + param.FirstSecondVolume));
                        else if (param.DispenseMode == 2)
                            apos.Add(new AxisPos(setMix.TipAxisNames[param.Columns[col] - 1], param.Rows[col] - param.FirstSecondVolume));

                        // The same two modes apply to the mixing dispense position, using
                        // MixFirstSecondVolume.
                        if (param.MixDispenseMode == 1)
                            apos.Add(new AxisPos(setMix.TipAxisNames[param.Columns[col] - 1], aspHeightArray[col] + param.MixFirstSecondVolume));
                        else if (param.MixDispenseMode == 2)
                            apos.Add(new AxisPos(setMix.TipAxisNames[param.Columns[col] - 1], param.Rows[col] - param.MixFirstSecondVolume));
                    }
                }
                // Only the first channel's axis is checked for AbsorbPos; the value is the same
                // for all channels.
                if (param.EnablePartialPipetting)
                {
                    apos.Add(new AxisPos(setMix.TipAxisNames[param.Columns[0] - 1], param.AbsorbPos));
                }
                if (!CheckTipPosIsInRange(apos, result, out result))
                    return result;

                // Tip names in Columns order; every later per-channel array and every errorCodes
                // array is read in this same order.
                string[] tipnames = param.Columns.Select(it => setMix.TipNames[it - 1]).ToArray();

                // The run needs both a successful check and every selected tip reported as
                // mounted; fails lists the tips that are not.
                ret = _tipsComp.CheckTipMound(tipnames, true, out isAllTipUp, out fails);
                if (!ret || !isAllTipUp)
                {
                    result.AlarmInfo = GetResourceStr("CheckTipMound") + " " + string.Join(",", fails);
                    return result;
                }

                // The watcher runs in parallel for the rest of the operation and is stopped only
                // by the cancellation in finally.
                task = Task.Factory.StartNew(() => WatchMixProcess(cancelTokenSource.Token), cancelTokenSource.Token);
                // The sequence is lazy and is only ever counted, so each Count() re-runs the
                // lookups and yields Columns.Length.
                var selectedAxisNames = param.Columns.Select(it => (HXAxis)_tipsComp[setMix.TipAxisNames[it - 1]]).Select(it => it.Name);
                var tipAxises = setMix.TipAxisNames.Select(it => (HXAxis)_tipsComp[it]).ToList();
                // Finds every channel of the arm, selected or not, whose current Z is below
                // SafeHeight. The channels are then mapped back to tip names by position, which
                // relies on TipAxisNames and TipNames being parallel arrays.
                var curTipAxises = tipAxises.FindAll(it => it.CurPosition < param.SafeHeight);
                var curTipAxisNames = curTipAxises.Select(it => setMix.TipNames[Array.IndexOf(setMix.TipAxisNames, it.Name)]);
                if (curTipAxises.Count > 0)
                {
                    // When the check allows it, only the low channels are lifted. Otherwise every
                    // channel of the arm is sent to SafeHeight.
                    _tipsComp.CheckSafeMoveZ(curTipAxisNames, Enumerable.Repeat(param.SafeHeight, curTipAxises.Count()).ToArray(), out bMove, out indexes, out bNeedGripperSafe, ref safeMoveHighestPositions);
                    if (bMove)
                    {
                        SetCurrentMoveTipNames(curTipAxisNames, true);
                        ret = _tipsComp.MoveAbsZ(curTipAxisNames, Enumerable.Repeat(param.SafeHeight, curTipAxises.Count()).ToArray(), 100);
                    }
                    else
                    {
                        SetCurrentMoveTipNames(setMix.TipNames, true);
                        ret = _tipsComp.MoveAbsZ(setMix.TipNames, Enumerable.Repeat(param.SafeHeight, setMix.TipNames.Count()).ToArray(), 100);
                    }

                    if (!ret)
                    {
                        result.AlarmInfo = _P("混匀移动Z轴失败");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                HXAxis gripperXAxis = _grippersComp.Axes.First(it => it.Name == setMix.GripperXAxisName);
                // The gripper X position is captured before any gripper motion and is compared
                // with StagingPos further down.
                float gripperXPosition = gripperXAxis.CurPosition;
                float armZPosition = _axesComp.Axes.First(it => it.Name == setMix.ZAxisName).CurPosition;
                // Drives the arm Z axis to 0 only when it sits more than 0.01 above 0; zero and
                // negative positions are left as they are.
                if (armZPosition > 0 && Math.Abs(armZPosition) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { setMix.ZAxisName }, true);
                    ret = _axesComp.Move(setMix.ZAxisName, 0.0F, 100, true, 60);
                    if (!ret)
                    {
                        result.AlarmInfo = _P("载入第一个通道导针丢失!");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                HXGripper grip = (HXGripper)_grippersComp[setMix.GripperName];
                HXAxis gripperTAxis = _grippersComp.Axes.First(it => it.Name == setMix.GripperTAxisName);
                // Decides from the gripper T axis against TipsEuphonPos whether the gripper is in
                // the holding-tip position. With CloseMethod 3 this means below that position;
                // with any other method it means above it.
                bool isWaste = grip.CloseMethod == 3 ? (gripperTAxis.CurPosition < grip.TipsEuphonPos) : (gripperTAxis.CurPosition > grip.TipsEuphonPos);
                HXAxis axisPosX = (HXAxis)_axesComp[setMix.XAxisName];
                HXAxis axisPosY = (HXAxis)_axesComp[setMix.SecondYAxisName];

                // Each flag is true when the value exceeds its reference by more than 0.01. For
                // example, a current X of 120 against an XLeftGripServoOffset of 100 sets
                // tipXMoveDis. posAxisX compares the requested X instead of the current one.
                var posAxisX = param.X_OffSet - grip.XLeftGripServoOffset > 0.01f;
                var tipXMoveDis = axisPosX.CurPosition - grip.XLeftGripServoOffset > 0.01f;
                var tipYMoveDis = axisPosY.CurPosition - grip.HorizontalDistance > 0.01f;

                // These flags are true when the value is below its reference or within 0.01 above
                // it. An exact match with EuphonPosX therefore also sets them.
                var posAxisXEuphon = param.X_OffSet - grip.EuphonPosX < 0.01f;
                var tipXMoveDis2 = axisPosX.CurPosition - grip.EuphonPosX < 0.01f;
                var tipYMoveDis2 = axisPosY.CurPosition - grip.EuphonPosY < 0.01f;

                // The gripper clearance block runs only when the gripper holds the tip position or
                // the arm is, or will be, right of the gripper offset in X or Y.
                if (isWaste || posAxisX || tipXMoveDis || tipYMoveDis)
                {
                    // When isGriped is false and the hand check reports an object, the gripper's
                    // inner Y axis is homed if it sits more than 0.1 from 0.
                    if (!isGriped)
                    {
                        ret = _grippersComp.CheckObjectInHand(setMix.GripperName, false, out bool isWasteTipGrip, true);
                        if (ret && isWasteTipGrip)
                        {
                            var gripperYAxis = _grippersComp.Axes.First(it => it.Name == setMix.GripperYAxisName);
                            if (Math.Abs(gripperYAxis.CurPosition) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new string[] { setMix.GripperYAxisName }, true);
                                ret = _grippersComp.Home(setMix.GripperName, 0.0F, 100, 30.0F, 10);
                                if (!ret)
                                {
                                    result.AlarmInfo = _P("复位Grip内部Y轴失败!");
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;
                            }
                        }
                    }
                    // Moves X and the second Y together. Each axis goes to the gripper offset if
                    // it is beyond it, else to the Euphon position if it is at or below that, else
                    // stays at its current position. For example, a current X of 120 with an
                    // offset of 100 moves X to 100.
                    if (tipXMoveDis || tipYMoveDis || tipXMoveDis2 || tipYMoveDis2)
                    {
                        SetCurrentMoveAxisNames(new string[] { setMix.XAxisName, setMix.SecondYAxisName }, true);
                        ret = _axesComp.Move(setMix.XAxisName, setMix.SecondYAxisName, tipXMoveDis ? grip.XLeftGripServoOffset : tipXMoveDis2 ? grip.EuphonPosX : axisPosX.CurPosition, tipYMoveDis ? grip.HorizontalDistance : tipYMoveDis2 ? grip.EuphonPosY : axisPosY.CurPosition, 100, true);
                        if (!ret)
                        {
                            result.AlarmInfo = _P("载入到Grip下方失败!");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    // Sends the gripper X to StagingPos, but only if the X position captured
                    // earlier is more than 0.1 away from it.
                    if (isWaste || posAxisX || posAxisXEuphon)
                    {
                        if (Math.Abs(gripperXPosition - grip.StagingPos) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { setMix.GripperXAxisName }, true);
                            ret = _grippersComp.Move(setMix.GripperName, grip.StagingPos, 100, 0.0F, 60);
                            if (!ret)
                            {
                                result.AlarmInfo = _P("载入移动Grip到达准备位置");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                    }
                }

                float plateZ = param.InitialPosZ;
                float curPlateZ = _tipsComp.GetAxis(setMix.PlateAxisName).CurPosition;
                // The plate move is skipped when the axis already sits within 0.01 of InitialPosZ.
                if (Math.Abs(curPlateZ - plateZ) > 0.01)
                {
                    ret = _tipsComp.Move(plateZ, 100);
                    if (!ret)
                    {
                        result.AlarmInfo = _P("移动DG3不受力Z到集液盘Y轴失败!");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                // Uses YAxisName here, while the gripper clearance move above drives
                // SecondYAxisName.
                SetCurrentMoveAxisNames(new string[] { setMix.XAxisName, setMix.YAxisName }, true);
                ret = _axesComp.Move(setMix.XAxisName, setMix.YAxisName, param.X_OffSet, param.Y_OffSet, 100, true);
                if (!ret)
                {
                    result.AlarmInfo = _P("混匀操作移动机械手Y轴失败!");
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;

                // The air gap is drawn before any liquid handling and dispensed again after the
                // mixing cycles, at the speed then in effect.
                if (param.AirVolume > 0.0F)
                {
                    if (currentVelocity != param.AspirateSpeed)
                    {
                        SetCurrentMoveAxisNames(null, true);
                        ret = _tipsComp.SetVelocity(tipnames, param.AspirateSpeed, 0, 0);
                        if (!ret)
                        {
                            result.AlarmInfo = _P("SetVelocity failed");
                            return result;
                        }
                        currentVelocity = param.AspirateSpeed;
                    }
                    SetCurrentMoveAxisNames(tipnames, true);
                    ret = _tipsComp.Aspirate(out errorCodes, tipnames, Enumerable.Repeat<float>(param.AirVolume, selectedAxisNames.Count()).ToArray(), true, true);
                    if (!ret)
                    {
                        result.AlarmInfo = _P("混匀第一步吸液失败!");
                        result.Details = new List<string>();
                        // errorCodes is in tipnames order. Only the TipIndex of channels whose
                        // code is not Success is reported in Details.
                        for (int i = 0; i < errorCodes.Length; i++)
                        {
                            if (errorCodes[i] != AlarmCodeType.Success)
                                result.Details.Add(((HXTip)_tipsComp[tipnames.ElementAt(i)]).TipIndex.ToString());
                        }
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                // The good/failed lists split the selected channels after liquid detection. The
                // column-number lists and the name lists are kept index-aligned.
                bool isPierceAction = false;//是否启动了刺破动作
                List<string> doDspTipsNames = new List<string>();//液面识别正常的通道名称
                List<int> doDspTipsIndexs = new List<int>();//液面识别正常的通道号
                List<string> doAspTipsNames = new List<string>();//错管通道名称
                List<int> doAspTipsIndexs = new List<int>();//错管通道号
                // These arrays stay empty unless detection fails and an error-handling mode lets
                // the run continue.
                float[] goodTipHeights = new float[0];
                float[] errorTipHeights = new float[0];
                float[] goodTipVolumes = new float[0];

                //部分吸液时的液面探测
                if (param.EnablePartialPipetting)
                {
                    // Lifts or lowers the selected channels to RetractDistance before detection.
                    // If that is refused but bNeedGripperSafe is set, every channel of the arm
                    // goes to safeMoveHighestPositions instead. If neither holds, the run fails.
                    _tipsComp.CheckSafeMoveZ(tipnames, Enumerable.Repeat(param.RetractDistance, tipnames.Count()).ToArray(), out bMove, out indexes, out bNeedGripperSafe, ref safeMoveHighestPositions);
                    if (bMove)
                    {
                        SetCurrentMoveTipNames(tipnames, true);
                        ret = _tipsComp.MoveAbsZ(tipnames, Enumerable.Repeat(param.RetractDistance, tipnames.Count()).ToArray(), 100);
                    }
                    else if (bNeedGripperSafe)
                    {
                        SetCurrentMoveTipNames(setMix.TipNames, true);
                        ret = _tipsComp.MoveAbsZ(setMix.TipNames, safeMoveHighestPositions, 100);
                    }
                    else
                    {
                        result.AlarmInfo = _P("双吸第一步,穿刺运动失败!") + "," + _P("HAMILTON启动失败，原因:");
                        return result;
                    }
                    if (!ret)
                    {
                        result.AlarmInfo = _P("双吸第一步,穿刺运动失败!");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;

                    // Liquid-level detection runs from RetractDistance down toward AbsorbPos on
                    // all selected channels. Its success is kept in isPierceAction, which later
                    // picks between the detected-heights path and the error-handling path.
                    isPierceAction = ret = _tipsComp.SOPALiqDet(out errorCodes, tipnames, param.AspirateSpeed, param.AirLiquidConductivityLimit, Enumerable.Repeat(param.RetractDistance, tipnames.Count()).ToArray(),
                                                Enumerable.Repeat(param.AbsorbPos, tipnames.Count()).ToArray(), totalVolume < 500f, 200, param.PipetteSpeed, false, null);
                    if (!ret)
                    {
                        // On failure, the columns and tip names whose code is not Success become
                        // the failed set, in the order of errorCodes.
                        for (int i = 0; i < errorCodes.Length; i++)
                        {
                            if (errorCodes[i] != AlarmCodeType.Success)
                            {
                                doAspTipsIndexs.Add(param.Columns[i]);
                                doAspTipsNames.Add(tipnames.ElementAt(i));
                            }
                        }
                        // The interrupt check comes before Details is overwritten with the failed
                        // column numbers.
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                        result.Details = new List<string>(doAspTipsIndexs.Select(aa => aa.ToString()));
                        // Up to ErrorHandlingCount retries follow, and each retry reruns detection
                        // only on the still-failing channels. A count of 0 skips retrying, so the
                        // failed set stays as found.
                        AddInfo(_P("错管通道排序：") + string.Join(",", doAspTipsIndexs));
                        //进入循环重试处理
                        for (int retryIndex = 0; retryIndex < param.ErrorHandlingCount; retryIndex++)
                        {
                            SetCurrentMoveTipNames(doAspTipsNames, true);
                            ret = _tipsComp.MoveAbsZ(doAspTipsNames, Enumerable.Repeat(param.RetractDistance, doAspTipsNames.Count()).ToArray(), 100);
                            if (!ret)
                            {
                                result.AlarmInfo = _P("双吸第一步,穿刺运动失败!");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;

                            //进行重试动作,如果成功直接退出重试循环即可
                            isPierceAction = ret = _tipsComp.SOPALiqDet(out errorCodes, doAspTipsNames, param.AspirateSpeed, param.AirLiquidConductivityLimit, Enumerable.Repeat(param.RetractDistance, doAspTipsNames.Count()).ToArray(),
                                               Enumerable.Repeat(param.AbsorbPos, doAspTipsNames.Count()).ToArray(), totalVolume < 500f, 200, param.PipetteSpeed, false, null);
                            // A successful retry empties the failed set and clears the alarm
                            // state, so the run continues as if detection had passed, with
                            // isPierceAction true.
                            if (ret)
                            {
                                //更新结果:将目前的错管列表清空
                                doAspTipsIndexs.Clear();
                                doAspTipsNames.Clear();
                                result.AlarmInfo = String.Empty;
                                result.AlarmCode = AlarmCodeType.None;
                                result.Details.Clear();
                                result.AlarmCollection.Clear();
                                break;
                            }
                            //更新剩余的错管列表
                            List<int> tempTipNumbers = new List<int>();//暂时保存值
                            // After a failed retry, errorCodes is in the order of the current
                            // failed set, not Columns. For example, failed columns 2,5,7 with
                            // retry codes Success,Fail,Success leave only column 5.
                            List<string> tempTipNames = new List<string>();//暂时保存值
                            for (int i = 0; i < errorCodes.Length; i++)
                            {
                                if (errorCodes[i] != AlarmCodeType.Success)
                                {
                                    tempTipNumbers.Add(doAspTipsIndexs.ElementAt(i));
                                    tempTipNames.Add(doAspTipsNames.ElementAt(i));
                                }
                            }
                            doAspTipsIndexs = tempTipNumbers;
                            doAspTipsNames = tempTipNames;
                            result.AlarmInfo = _P("双吸第一步穿刺AspSop1重试错管!");
                            // The code of the first retried channel becomes the result code, and
                            // the alarm collection is replaced by a single summary. The final
                            // check at the end reads that summary.
                            result.AlarmCode = errorCodes[0];
                            result.Details = new List<string>(doAspTipsIndexs.Select(aa => aa.ToString()));
                            result.AlarmCollection = new List<AlarmSummarize>() { new AlarmSummarize() { AlarmCode = result.AlarmCode, AlarmInfo = result.AlarmInfo, Details = new List<string>(result.Details) } };
                            AddInfo(string.Format(_P("第{1}次重试检测错管通道：{0}"), string.Join(",", doAspTipsIndexs), retryIndex + 1));
                            // The interrupt check is skipped after the last retry because one
                            // follows right after the loop.
                            if (retryIndex < param.ErrorHandlingCount - 1)
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;
                        }

                        // The good set is every selected column not in the failed set. Except
                        // returns distinct values, so a repeated column number appears only once.
                        // When detection passes on the first try these lists stay empty.
                        doDspTipsIndexs = param.Columns.Except(doAspTipsIndexs).ToList();
                        doDspTipsNames = tipnames.Except(doAspTipsNames).ToList();
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;

                    // Reads back each selected channel's current Z after detection and uses it as
                    // the detected liquid height, in tipnames order.
                    detectedHeights = tipnames.Select(it => ((HXAxis)_tipsComp[setMix.TipAxisNames[Array.IndexOf(setMix.TipNames, it)]]).CurPosition).ToArray();
                    float[] diffPos = new float[param.Columns.Length];
                    float[] orTraValue = new float[param.Columns.Length];
                    for (int columnIndex = 0; columnIndex < param.Columns.Length; columnIndex++)
                    {
                        // The gap between the OtherZParam height and the detected height is scaled
                        // by TraceFactor into a volume. For example, 120 - 100 = 20 and 20 × 10 =
                        // 200. The run fails if that volume is below MixVolume (200 against 250
                        // fails).
                        diffPos[columnIndex] = heightElseArray[columnIndex] - detectedHeights[columnIndex];
                        orTraValue[columnIndex] = diffPos[columnIndex] * param.TraceFactor;
                    }

                    AddInfo(string.Concat(new string[] { _P("SOP双吸识别测试:") + "\r\n" + _P("识别的液面高度:"), string.Join(",", detectedHeights), "\r\n" + _P("对应值差值 :"), string.Join(",", diffPos), "\r\n" + _P("跟踪因子值 :"), string.Join(",", orTraValue) }));

                    // True only when the last detection call succeeded, either the first try or a
                    // retry.
                    if (isPierceAction)
                    {
                        List<int> oError = new List<int>();
                        //错管通道处理
                        if (param.MixVolume > 0 && param.MixingTimes > 0)
                        {
                            // Lists every column whose scaled depth cannot cover MixVolume; any
                            // such column stops the run.
                            for (int i = 0; i < param.Columns.Length; i++)
                                if (orTraValue[i] < param.MixVolume)
                                    oError.Add(param.Columns[i]); //记录错管通道序号
                            if (oError.Count > 0)
                            {
                                result.AlarmInfo = _P("SOP双吸") + _P(" AspSop Error,Detail:") + string.Join(",", oError);
                                return result;
                            }
                        }
                        // When SOP aliquot is off and either dispense mode is 0, the detected
                        // height plus an offset becomes a real target, so it is range-checked now.
                        // With both modes 0 the larger offset is used: offsets 2 and 5 give 5.
                        if (param.MixVolume > 0 && param.MixingTimes > 0 && !param.EnableSOPAliquot && (param.DispenseMode == 0 || param.MixDispenseMode == 0))
                        {
                            float xDis = 0f;
                            if (param.DispenseMode == 0 && param.MixDispenseMode == 0)
                                xDis = Math.Max(param.FirstSecondVolume, param.MixFirstSecondVolume);
                            else if (param.DispenseMode == 0)
                                xDis = param.FirstSecondVolume;
                            else
                                xDis = param.MixFirstSecondVolume;
                            apos.Clear();
                            for (int columnIndex = 0; columnIndex < param.Columns.Length; columnIndex++)
                                apos.Add(new AxisPos(setMix.TipAxisNames[param.Columns[columnIndex] - 1], detectedHeights[columnIndex] + xDis));
                            if (!CheckTipPosIsInRange(apos, result, out result))
                                return result;
                        }
                        // From here on the liquid levels reported in param are the detected
                        // heights, not the values from CalcTipPoint.
                        param.LiquidLevels = detectedHeights;
                    }
                    else
                    {
                        // The mode decides what happens to channels that still failed detection.
                        // Modes 0 and 3 lift the selected channels and fail. Mode 1 substitutes
                        // the OtherZParam height minus 1 and mode 2 the AspirateZ height, and both
                        // clear the alarm. Mode 4 fails when no channel succeeded, otherwise it
                        // substitutes AbsorbPos; mode 5 always substitutes AbsorbPos. Modes 4 and
                        // 5 keep the alarm for the final check.
                        switch (param.ErrorHandlingMode)
                        {
                            case 0:
                                SetCurrentMoveTipNames(tipnames, true);
                                ret = _tipsComp.MoveAbsZ(tipnames, Enumerable.Repeat(param.SafeHeight, tipnames.Count()).ToArray(), 100);
                                result.AlarmInfo = _P("双吸第一步穿刺AspSop1重试错管!");
                                return result;
                            case 1:
                                result.AlarmCode = AlarmCodeType.None;
                                result.Details.Clear();
                                result.AlarmCollection.Clear();
                                for (int i = 0; i < param.Columns.Length; i++)
                                    if (doAspTipsIndexs.Contains(param.Columns[i]))
                                        detectedHeights[i] = heightElseArray[i] - 1f;
                                break;
                            case 2:
                                result.AlarmCode = AlarmCodeType.None;
                                result.Details.Clear();
                                result.AlarmCollection.Clear();
                                for (int i = 0; i < param.Columns.Length; i++)
                                    if (doAspTipsIndexs.Contains(param.Columns[i]))
                                        detectedHeights[i] = aspHeightArray[i];
                                break;
                            case 3:
                                SetCurrentMoveTipNames(tipnames, true);
                                ret = _tipsComp.MoveAbsZ(tipnames, Enumerable.Repeat(param.SafeHeight, tipnames.Count()).ToArray(), 100);
                                result.AlarmInfo = _P("SOPALiqDet 2 - Current Column Missing Tip!");
                                return result;
                            case 4:
                                if (doDspTipsIndexs.Count == 0)
                                {
                                    SetCurrentMoveTipNames(tipnames, true);
                                    ret = _tipsComp.MoveAbsZ(tipnames, Enumerable.Repeat(param.SafeHeight, tipnames.Count()).ToArray(), 100);
                                    result.AlarmInfo = _P("双吸第一步穿刺AspSop1重试错管!");
                                    return result;
                                }
                                for (int i = 0; i < param.Columns.Length; i++)
                                    if (doAspTipsIndexs.Contains(param.Columns[i]))
                                        detectedHeights[i] = param.AbsorbPos;
                                break;
                            case 5:
                                for (int i = 0; i < param.Columns.Length; i++)
                                    if (doAspTipsIndexs.Contains(param.Columns[i]))
                                        detectedHeights[i] = param.AbsorbPos;
                                break;
                            default:
                                result.AlarmInfo = _P("SOPALiqDet 2 - Current Column Missing Tip!");
                                return result;
                        }

                        // Splits the possibly substituted heights into good and failed channels.
                        // Each good channel gets MixVolume as its volume for the mode 1 aspirate.
                        List<float> goodHeights = new List<float>();
                        List<float> errorHeights = new List<float>();
                        List<float> goodVolumes = new List<float>();
                        for (int i = 0; i < param.Columns.Length; i++)
                        {
                            if (doAspTipsIndexs.Contains(param.Columns[i]))
                            {
                                errorHeights.Add(detectedHeights[i]);
                            }
                            else
                            {
                                goodHeights.Add(detectedHeights[i]);
                                goodVolumes.Add(param.MixVolume);
                            }
                        }
                        goodTipHeights = goodHeights.ToArray();
                        errorTipHeights = errorHeights.ToArray();
                        goodTipVolumes = goodVolumes.ToArray();

                        // The depth check is repeated here but skips the failed columns, whose
                        // heights were substituted.
                        List<int> oError = new List<int>();
                        if (param.MixVolume > 0 && param.MixingTimes > 0)
                        {
                            for (int i = 0; i < param.Columns.Length; i++)
                                if (orTraValue[i] < param.MixVolume && !doAspTipsIndexs.Contains(param.Columns[i]))
                                    oError.Add(param.Columns[i]);
                            if (oError.Count > 0)
                            {
                                result.AlarmInfo = _P("SOP双吸") + _P(" AspSop Error,Detail:") + string.Join(",", oError);
                                return result;
                            }
                        }
                        if (param.MixVolume > 0 && param.MixingTimes > 0 && !param.EnableSOPAliquot && (param.DispenseMode == 0 || param.MixDispenseMode == 0))
                        {
                            float xDis = 0f;
                            if (param.DispenseMode == 0 && param.MixDispenseMode == 0)
                                xDis = Math.Max(param.FirstSecondVolume, param.MixFirstSecondVolume);
                            else if (param.DispenseMode == 0)
                                xDis = param.FirstSecondVolume;
                            else
                                xDis = param.MixFirstSecondVolume;
                            apos.Clear();
                            for (int columnIndex = 0; columnIndex < param.Columns.Length; columnIndex++)
                                apos.Add(new AxisPos(setMix.TipAxisNames[param.Columns[columnIndex] - 1], detectedHeights[columnIndex] + xDis));
                            if (!CheckTipPosIsInRange(apos, result, out result))
                                return result;
                        }
                        param.LiquidLevels = detectedHeights;
                    }
                }

                //混匀循环
                if (param.MixVolume > 0 && param.MixingTimes > 0)
                {
                    // Each cycle aspirates and dispenses MixVolume on the selected channels. The
                    // SOP branch uses tracking parameters, while the other branch positions the
                    // tips explicitly.
                    for (int number = 0; number < param.MixingTimes; number++)
                    {
                        // SOP aliquot can only be on together with partial pipetting, so detection
                        // has run whenever this branch is taken.
                        if (param.EnableSOPAliquot)
                        {
                            if (isPierceAction)
                            {
                                // Converts the volume into a height with TraceFactor, the inverse
                                // of the depth scaling above. For example, 200 / 10 = 20. With a
                                // TraceFactor of 0 the float division gives infinity rather than
                                // throwing.
                                float mixHeight = param.MixVolume / param.TraceFactor;
                                float[] mixTargets = param.Rows.Select(o => o + mixHeight).ToArray();
                                _tipsComp.CheckSafeMoveZ(tipnames, mixTargets, out bMove, out indexes, out bNeedGripperSafe, ref safeMoveHighestPositions);
                                // The selected channels are not moved here. The check only decides
                                // whether the non-selected channels must be raised first, or
                                // whether the run fails.
                                if (!bMove)
                                {
                                    if (bNeedGripperSafe)
                                    {
                                        var otherTipNames = setMix.TipNames.Except(tipnames);
                                        if (otherTipNames != null && otherTipNames.Count() > 0)
                                        {
                                            SetCurrentMoveTipNames(otherTipNames, true);
                                            ret = _tipsComp.MoveAbsZ(otherTipNames, safeMoveHighestPositions, 100);
                                            if (!ret)
                                            {
                                                result.AlarmInfo = _P("双吸第一步,穿刺运动失败!");
                                                return result;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        result.AlarmInfo = _P("混匀移动失败!") + "," + _P("HAMILTON启动失败，原因:") + _P("安全高度不足!");
                                        return result;
                                    }
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;
                                // Speeds are switched only when they differ from the cached one.
                                // Within a cycle this normally means one switch to AspirateSpeed
                                // and one to DispenseSpeed.
                                if (currentVelocity != param.AspirateSpeed)
                                {
                                    SetCurrentMoveAxisNames(null, true);
                                    ret = _tipsComp.SetVelocity(tipnames, param.AspirateSpeed, 0, 0);
                                    if (!ret)
                                    {
                                        result.AlarmInfo = _P("SetVelocity failed");
                                        return result;
                                    }
                                    currentVelocity = param.AspirateSpeed;
                                }
                                SetCurrentMoveTipNames(tipnames, true);
                                ret = _tipsComp.Aspirate(out errorCodes, tipnames, Enumerable.Repeat<float>(param.MixVolume, selectedAxisNames.Count()).ToArray(), true, param.TrackMode, param.TrackLimit, param.TraceFactor, false, false);
                                if (!ret)
                                {
                                    result.AlarmInfo = _P("混匀吸液失败!");
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;
                                if (currentVelocity != param.DispenseSpeed)
                                {
                                    SetCurrentMoveAxisNames(null, true);
                                    ret = _tipsComp.SetVelocity(tipnames, param.DispenseSpeed, 0, 0);
                                    if (!ret)
                                    {
                                        result.AlarmInfo = _P("SetVelocity failed");
                                        return result;
                                    }
                                    currentVelocity = param.DispenseSpeed;
                                }
                                SetCurrentMoveAxisNames(null, true);
                                ret = _tipsComp.Dispense(out errorCodes, tipnames, Enumerable.Repeat<float>(param.MixVolume, selectedAxisNames.Count()).ToArray(), param.EnableSOPAliquot, param.TrackMode, param.TrackLimit, param.TraceFactor, (float[])null, false);
                                if (!ret)
                                {
                                    result.AlarmInfo = _P("混匀第N次排液失败!");
                                    result.Details = new List<string>();
                                    for (int i = 0; i < errorCodes.Length; i++)
                                    {
                                        if (errorCodes[i] != AlarmCodeType.Success)
                                            result.Details.Add(((HXTip)_tipsComp[tipnames.ElementAt(i)]).TipIndex.ToString());
                                    }
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;
                            }
                            else
                            {
                                // With failed channels present, good channels are checked against
                                // their own detected height plus mixHeight. goodTipHeights and
                                // doDspTipsNames share the same order.
                                float mixHeight = param.MixVolume / param.TraceFactor;
                                float[] goodTipMixHeights = goodTipHeights.Select(o => o + mixHeight).ToArray();
                                _tipsComp.CheckSafeMoveZ(doDspTipsNames, goodTipMixHeights, out bMove, out indexes, out bNeedGripperSafe, ref safeMoveHighestPositions);
                                if (!bMove)
                                {
                                    if (bNeedGripperSafe)
                                    {
                                        var otherTipNames = setMix.TipNames.Except(tipnames);
                                        if (otherTipNames != null && otherTipNames.Count() > 0)
                                        {
                                            SetCurrentMoveTipNames(otherTipNames, true);
                                            // All non-selected channels go to the single highest
                                            // value of safeMoveHighestPositions.
                                            ret = _tipsComp.MoveAbsZ(otherTipNames, Enumerable.Repeat(safeMoveHighestPositions.Max(), otherTipNames.Count()).ToArray(), 100);
                                            if (!ret)
                                            {
                                                result.AlarmInfo = _P("双吸第一步,穿刺运动失败!");
                                                return result;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        result.AlarmInfo = _P("混匀移动失败!") + "," + _P("HAMILTON启动失败，原因:") + _P("安全高度不足!");
                                        return result;
                                    }
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;
                                if (currentVelocity != param.AspirateSpeed)
                                {
                                    SetCurrentMoveAxisNames(null, true);
                                    ret = _tipsComp.SetVelocity(tipnames, param.AspirateSpeed, 0, 0);
                                    if (!ret)
                                    {
                                        result.AlarmInfo = _P("SetVelocity failed");
                                        return result;
                                    }
                                    currentVelocity = param.AspirateSpeed;
                                }
                                // Mode 1 handles good and failed channels separately. The good
                                // ones aspirate at their tracked height; the failed ones are moved
                                // to their substitute heights and aspirate there.
                                if (param.ErrorHandlingMode == 1)
                                {
                                    if (doDspTipsNames != null && doDspTipsNames.Count > 0)
                                    {
                                        SetCurrentMoveAxisNames(doDspTipsNames, true);
                                        ret = _tipsComp.Aspirate(out errorCodes, doDspTipsNames, goodTipVolumes, true, param.TrackMode, param.TrackLimit, param.TraceFactor, false, false);
                                        if (!ret)
                                        {
                                            result.AlarmInfo = _P("混匀吸液失败!");
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result))
                                            return result;
                                        _tipsComp.CheckSafeMoveZ(doAspTipsNames, errorTipHeights, out bMove, out indexes, out bNeedGripperSafe, ref safeMoveHighestPositions);
                                        if (!bMove)
                                        {
                                            // If the failed channels cannot reach their heights,
                                            // the non-selected channels are brought down to the
                                            // lowest current good-channel Z and the check is
                                            // repeated.
                                            float minGoodHeight = doDspTipsNames.Select(it => ((HXAxis)_tipsComp[setMix.TipAxisNames[Array.IndexOf(setMix.TipNames, it)]]).CurPosition).Min();
                                            var otherTipNames = setMix.TipNames.Except(tipnames);
                                            if (otherTipNames != null && otherTipNames.Count() > 0)
                                            {
                                                SetCurrentMoveTipNames(otherTipNames, true);
                                                ret = _tipsComp.MoveAbsZ(otherTipNames, Enumerable.Repeat(minGoodHeight, otherTipNames.Count()).ToArray(), 100);
                                                if (!ret)
                                                {
                                                    result.AlarmInfo = _P("双吸第一步,穿刺运动失败!");
                                                    return result;
                                                }
                                            }
                                            _tipsComp.CheckSafeMoveZ(doAspTipsNames, errorTipHeights, out bMove, out indexes, out bNeedGripperSafe, ref safeMoveHighestPositions);
                                            if (!bMove)
                                            {
                                                // If the check still refuses, every failed channel
                                                // is set 22 above the lowest good height. This
                                                // replacement persists into later cycles and into
                                                // the dispense move.
                                                errorTipHeights = Enumerable.Repeat(minGoodHeight + 22f, doAspTipsNames.Count).ToArray();
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // With no good channels and a plate start height of 16 or
                                        // less, the non-selected channels are first sent to
                                        // AbsorbPos.
                                        if (param.InitialPosZ <= 16f)
                                        {
                                            var otherTipNames = setMix.TipNames.Except(tipnames);
                                            if (otherTipNames != null && otherTipNames.Count() > 0)
                                            {
                                                SetCurrentMoveTipNames(otherTipNames, true);
                                                ret = _tipsComp.MoveAbsZ(otherTipNames, Enumerable.Repeat(param.AbsorbPos, otherTipNames.Count()).ToArray(), 100);
                                                if (!ret)
                                                {
                                                    result.AlarmInfo = _P("双吸第一步,穿刺运动失败!");
                                                    return result;
                                                }
                                            }
                                        }
                                    }
                                    SetCurrentMoveTipNames(doAspTipsNames, true);
                                    ret = _tipsComp.MoveAbsZ(doAspTipsNames, errorTipHeights, 100);
                                    if (!ret)
                                    {
                                        result.AlarmInfo = _P("双吸第一步,穿刺运动失败!");
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result))
                                        return result;
                                    SetCurrentMoveAxisNames(doAspTipsNames, true);
                                    // The failed channels aspirate MixVolume after being
                                    // positioned at errorTipHeights.
                                    ret = _tipsComp.Aspirate(out errorCodes, doAspTipsNames, Enumerable.Repeat<float>(param.MixVolume, doAspTipsNames.Count()).ToArray(), false, param.TrackMode, param.TrackLimit, param.TraceFactor, false, false);
                                    if (!ret)
                                    {
                                        result.AlarmInfo = _P("混匀吸液失败!");
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result))
                                        return result;
                                }
                                else if (param.ErrorHandlingMode == 2)
                                {
                                    // If all selected channels cannot reach their detected
                                    // heights, each failed channel is set to the highest good mix
                                    // height minus 22. For example, 120 - 22 = 98. If every
                                    // channel failed, goodTipMixHeights is empty and Max throws,
                                    // which ends in the catch block.
                                    _tipsComp.CheckSafeMoveZ(tipnames, detectedHeights, out bMove, out indexes, out bNeedGripperSafe, ref safeMoveHighestPositions);
                                    if (!bMove)
                                    {
                                        float lowestHeight = goodTipMixHeights.Max() - 22f;
                                        errorTipHeights = Enumerable.Repeat(lowestHeight, doAspTipsNames.Count).ToArray();
                                        for (int i = 0; i < param.Columns.Length; i++)
                                            if (doAspTipsIndexs.Contains(param.Columns[i]))
                                                detectedHeights[i] = lowestHeight;
                                    }
                                    SetCurrentMoveTipNames(doAspTipsNames, true);
                                    ret = _tipsComp.MoveAbsZ(doAspTipsNames, errorTipHeights, 100);
                                    if (!ret)
                                    {
                                        result.AlarmInfo = _P("双吸第一步,穿刺运动失败!");
                                        return result;
                                    }
                                    SetCurrentMoveAxisNames(tipnames, true);
                                    ret = _tipsComp.Aspirate(out errorCodes, tipnames, Enumerable.Repeat<float>(param.MixVolume, selectedAxisNames.Count()).ToArray(), true, param.TrackMode, param.TrackLimit, param.TraceFactor, false, false);
                                    if (!ret)
                                    {
                                        result.AlarmInfo = _P("混匀吸液失败!");
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result))
                                        return result;
                                }
                                else
                                {
                                    // Modes 4 and 5 aspirate all selected channels together at
                                    // their current positions.
                                    SetCurrentMoveAxisNames(tipnames, true);
                                    ret = _tipsComp.Aspirate(out errorCodes, tipnames, Enumerable.Repeat<float>(param.MixVolume, selectedAxisNames.Count()).ToArray(), true, param.TrackMode, param.TrackLimit, param.TraceFactor, false, false);
                                    if (!ret)
                                    {
                                        result.AlarmInfo = _P("混匀吸液失败!");
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result))
                                        return result;
                                }
                                if (currentVelocity != param.DispenseSpeed)
                                {
                                    SetCurrentMoveAxisNames(null, true);
                                    ret = _tipsComp.SetVelocity(tipnames, param.DispenseSpeed, 0, 0);
                                    if (!ret)
                                    {
                                        result.AlarmInfo = _P("SetVelocity failed");
                                        return result;
                                    }
                                    currentVelocity = param.DispenseSpeed;
                                }
                                if (param.ErrorHandlingMode == 1)
                                {
                                    if (doDspTipsNames != null && doDspTipsNames.Count > 0)
                                    {
                                        SetCurrentMoveAxisNames(null, true);
                                        // In mode 1 the good channels dispense first. The failed
                                        // channels are then raised by mixHeight above their
                                        // aspirate height and dispense there; for example, 80 + 20
                                        // gives 100.
                                        ret = _tipsComp.Dispense(out errorCodes, doDspTipsNames, Enumerable.Repeat<float>(param.MixVolume, doDspTipsNames.Count()).ToArray(), param.EnableSOPAliquot, param.TrackMode, param.TrackLimit, param.TraceFactor, (float[])null, false);
                                        if (!ret)
                                        {
                                            result.AlarmInfo = _P("混匀第N次排液失败!");
                                            result.Details = new List<string>();
                                            for (int i = 0; i < errorCodes.Length; i++)
                                            {
                                                if (errorCodes[i] != AlarmCodeType.Success)
                                                    result.Details.Add(((HXTip)_tipsComp[doDspTipsNames.ElementAt(i)]).TipIndex.ToString());
                                            }
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result))
                                            return result;
                                    }
                                    SetCurrentMoveTipNames(doAspTipsNames, true);
                                    ret = _tipsComp.MoveAbsZ(doAspTipsNames, errorTipHeights.Select(o => o + mixHeight).ToArray(), 100);
                                    if (!ret)
                                    {
                                        result.AlarmInfo = _P("双吸第一步,穿刺运动失败!");
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result))
                                        return result;
                                    SetCurrentMoveAxisNames(doAspTipsNames, true);
                                    ret = _tipsComp.Dispense(out errorCodes, doAspTipsNames, Enumerable.Repeat<float>(param.MixVolume, doAspTipsNames.Count()).ToArray(), false, param.TrackMode, param.TrackLimit, param.TraceFactor, (float[])null, false);
                                    if (!ret)
                                    {
                                        result.AlarmInfo = _P("混匀第N次排液失败!");
                                        result.Details = new List<string>();
                                        for (int i = 0; i < errorCodes.Length; i++)
                                        {
                                            if (errorCodes[i] != AlarmCodeType.Success)
                                                result.Details.Add(((HXTip)_tipsComp[doAspTipsNames.ElementAt(i)]).TipIndex.ToString());
                                        }
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result))
                                        return result;
                                }
                                else
                                {
                                    // In the other modes every selected channel dispenses
                                    // together, passing EnableSOPAliquot through.
                                    SetCurrentMoveAxisNames(null, true);
                                    ret = _tipsComp.Dispense(out errorCodes, tipnames, Enumerable.Repeat<float>(param.MixVolume, selectedAxisNames.Count()).ToArray(), param.EnableSOPAliquot, param.TrackMode, param.TrackLimit, param.TraceFactor, (float[])null, false);
                                    if (!ret)
                                    {
                                        result.AlarmInfo = _P("混匀第N次排液失败!");
                                        result.Details = new List<string>();
                                        for (int i = 0; i < errorCodes.Length; i++)
                                        {
                                            if (errorCodes[i] != AlarmCodeType.Success)
                                                result.Details.Add(((HXTip)_tipsComp[tipnames.ElementAt(i)]).TipIndex.ToString());
                                        }
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result))
                                        return result;
                                }
                            }
                        }
                        else
                        {
                            // Tips are repositioned before aspirating on the first cycle only when
                            // aspirate and dispense use the same mode and offset, because the tips
                            // stay where the dispense left them. If the two differ, the tips are
                            // repositioned on every cycle; for example, offsets 2 and 3 do.
                            if (!(param.DispenseMode == param.MixDispenseMode && param.FirstSecondVolume == param.MixFirstSecondVolume) || number == 0)
                            {
                                // Target priority: mode 1 and mode 2 offsets first, then detected
                                // heights if detection ran, else Rows. A detected height gets
                                // FirstSecondVolume added only when detection succeeded;
                                // substituted heights are used as they are.
                                float[] aspirateTargets = param.Rows;
                                if (param.DispenseMode == 1)
                                    aspirateTargets = aspHeightArray.Select(o => o + param.FirstSecondVolume).ToArray();
                                else if (param.DispenseMode == 2)
                                    aspirateTargets = mixHeightArray.Select(o => o - param.FirstSecondVolume).ToArray();
                                else if (detectedHeights != null)
                                    aspirateTargets = !isPierceAction ? detectedHeights : detectedHeights.Select(o => o + param.FirstSecondVolume).ToArray();

                                // Same move pattern as the detection approach: move the selected
                                // channels, otherwise raise all arm channels to
                                // safeMoveHighestPositions, otherwise fail.
                                _tipsComp.CheckSafeMoveZ(tipnames, aspirateTargets, out bMove, out indexes, out bNeedGripperSafe, ref safeMoveHighestPositions);
                                if (bMove)
                                {
                                    SetCurrentMoveTipNames(tipnames, true);
                                    ret = _tipsComp.MoveAbsZ(tipnames, aspirateTargets, 100);
                                }
                                else if (bNeedGripperSafe)
                                {
                                    SetCurrentMoveTipNames(setMix.TipNames, true);
                                    ret = _tipsComp.MoveAbsZ(setMix.TipNames, safeMoveHighestPositions, 100);
                                }
                                else
                                {
                                    result.AlarmInfo = _P("双吸第一步,穿刺运动失败!") + "," + _P("HAMILTON启动失败，原因:");
                                    return result;
                                }
                                if (!ret)
                                {
                                    result.AlarmInfo = _P("双吸第一步,穿刺运动失败!");
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;
                            }
                            if (currentVelocity != param.AspirateSpeed)
                            {
                                SetCurrentMoveAxisNames(null, true);
                                ret = _tipsComp.SetVelocity(tipnames, param.AspirateSpeed, 0, 0);
                                if (!ret)
                                {
                                    result.AlarmInfo = _P("SetVelocity failed");
                                    return result;
                                }
                                currentVelocity = param.AspirateSpeed;
                            }
                            SetCurrentMoveAxisNames(tipnames, true);
                            // Aspirates MixVolume on all selected channels at the positioned
                            // height, without the tracking parameters the SOP branch passes.
                            ret = _tipsComp.Aspirate(out errorCodes, tipnames, Enumerable.Repeat<float>(param.MixVolume, selectedAxisNames.Count()).ToArray(), false, true);
                            if (!ret)
                            {
                                result.AlarmInfo = _P("混匀吸液失败!");
                                result.Details = new List<string>();
                                for (int i = 0; i < errorCodes.Length; i++)
                                {
                                    if (errorCodes[i] != AlarmCodeType.Success)
                                        result.Details.Add(((HXTip)_tipsComp[tipnames.ElementAt(i)]).TipIndex.ToString());
                                }
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;

                            // The dispense position is computed and reached only when it differs
                            // from the aspirate position. It uses MixDispenseMode and
                            // MixFirstSecondVolume with the same priority rules as the aspirate
                            // targets.
                            if (param.DispenseMode != param.MixDispenseMode || param.FirstSecondVolume != param.MixFirstSecondVolume)
                            {
                                float[] dispenseTargets = param.Rows;
                                if (param.MixDispenseMode == 1)
                                    dispenseTargets = aspHeightArray.Select(o => o + param.MixFirstSecondVolume).ToArray();
                                else if (param.MixDispenseMode == 2)
                                    dispenseTargets = mixHeightArray.Select(o => o - param.MixFirstSecondVolume).ToArray();
                                else if (detectedHeights != null)
                                    dispenseTargets = !isPierceAction ? detectedHeights : detectedHeights.Select(o => o + param.MixFirstSecondVolume).ToArray();

                                _tipsComp.CheckSafeMoveZ(tipnames, dispenseTargets, out bMove, out indexes, out bNeedGripperSafe, ref safeMoveHighestPositions);
                                if (bMove)
                                {
                                    SetCurrentMoveTipNames(tipnames, true);
                                    ret = _tipsComp.MoveAbsZ(tipnames, dispenseTargets, 100);
                                }
                                else if (bNeedGripperSafe)
                                {
                                    SetCurrentMoveTipNames(setMix.TipNames, true);
                                    ret = _tipsComp.MoveAbsZ(setMix.TipNames, safeMoveHighestPositions, 100);
                                }
                                else
                                {
                                    result.AlarmInfo = _P("双吸第一步,穿刺运动失败!") + "," + _P("HAMILTON启动失败，原因:");
                                    return result;
                                }
                                if (!ret)
                                {
                                    result.AlarmInfo = _P("吸液后移动失败!");
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;
                            }
                            if (currentVelocity != param.DispenseSpeed)
                            {
                                SetCurrentMoveAxisNames(null, true);
                                ret = _tipsComp.SetVelocity(tipnames, param.DispenseSpeed, 0, 0);
                                if (!ret)
                                {
                                    result.AlarmInfo = _P("SetVelocity failed");
                                    return result;
                                }
                                currentVelocity = param.DispenseSpeed;
                            }
                            SetCurrentMoveAxisNames(null, true);
                            // Dispenses the mixed volume back; failing channels are reported by
                            // TipIndex in Details.
                            ret = _tipsComp.Dispense(out errorCodes, tipnames, Enumerable.Repeat<float>(param.MixVolume, selectedAxisNames.Count()).ToArray(), (float[])null, false);
                            if (!ret)
                            {
                                result.AlarmInfo = _P("混匀第N次排液失败!");
                                result.Details = new List<string>();
                                for (int i = 0; i < errorCodes.Length; i++)
                                {
                                    if (errorCodes[i] != AlarmCodeType.Success)
                                        result.Details.Add(((HXTip)_tipsComp[tipnames.ElementAt(i)]).TipIndex.ToString());
                                }
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                    }
                }

                // Returns the air gap drawn before mixing.
                if (param.AirVolume > 0.0F)
                {
                    SetCurrentMoveAxisNames(null, true);
                    ret = _tipsComp.Dispense(out errorCodes, tipnames, Enumerable.Repeat<float>(param.AirVolume, selectedAxisNames.Count()).ToArray(), (float[])null, false);
                    if (!ret)
                    {
                        result.AlarmInfo = _P("混匀第N次排液失败!");
                        result.Details = new List<string>();
                        for (int i = 0; i < errorCodes.Length; i++)
                        {
                            if (errorCodes[i] != AlarmCodeType.Success)
                                result.Details.Add(((HXTip)_tipsComp[tipnames.ElementAt(i)]).TipIndex.ToString());
                        }
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                // Final lift: the selected channels go to SafeHeight if allowed, otherwise every
                // channel of the arm does. No interrupt check follows, so the lift runs even when
                // an interrupt is pending.
                _tipsComp.CheckSafeMoveZ(tipnames, Enumerable.Repeat(param.SafeHeight, tipnames.Count()).ToArray(), out bMove, out indexes, out bNeedGripperSafe, ref safeMoveHighestPositions);
                if (bMove)
                {
                    SetCurrentMoveTipNames(tipnames, true);
                    ret = _tipsComp.MoveAbsZ(tipnames, Enumerable.Repeat(param.SafeHeight, tipnames.Count()).ToArray(), 100);
                }
                else if (bNeedGripperSafe)
                {
                    SetCurrentMoveTipNames(setMix.TipNames, true);
                    ret = _tipsComp.MoveAbsZ(setMix.TipNames, Enumerable.Repeat(param.SafeHeight, setMix.TipNames.Length).ToArray(), 100);
                }
                else
                {
                    result.AlarmInfo = _P("混匀移动Z轴失败");
                    return result;
                }
                if (!ret)
                {
                    result.AlarmInfo = _P("混匀移动Z轴失败");
                    return result;
                }

                if (result.AlarmCollection != null && result.AlarmCollection.Count() > 0)
                {
                    bool isFail;
                    // With partial pipetting, mode 4 and an AspSop1 entry present, the run fails
                    // even though the good channels were mixed. Otherwise it fails only when some
                    // entry carries a code other than AspSop1, so mode 5 with only AspSop1 entries
                    // ends as Success.
                    if (!param.EnablePartialPipetting || param.ErrorHandlingMode != 4 || !result.AlarmCollection.Exists(it => it.AlarmCode == AlarmCodeType.AspSop1))
                        isFail = result.AlarmCollection.Exists(it => it.AlarmCode != AlarmCodeType.AspSop1);
                    else
                        isFail = true;

                    if (isFail)
                    {
                        result.Result = ResultType.Fail;
                        return result;
                    }
                }

                // ret is true here because a failed final lift already returned above.
                result.Result = ret ? ResultType.Success : ResultType.Fail;
                if (ret)
                    result.AlarmCode = AlarmCodeType.Success;
                return result;
            }
            catch (Exception ex)
            {
                // Any exception, including index or lookup errors, becomes the alarm text while
                // Result stays Fail.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Cancels the watcher on every exit path. Task.Dispose throws when the task has
                // not yet finished, so that error is swallowed.
                cancelTokenSource.Cancel();
                try
                {
                    if (task != null)
                        task.Dispose();
                }
                catch (Exception) { }
                // The final result is logged on every exit path, including early returns and
                // exceptions.
                AddInfo(_P("HAMILTON启动混匀结果:") + JsonConvert.SerializeObject(result));
            }
        }
    }
}
