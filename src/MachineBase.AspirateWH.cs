/*
 * Runs one aspiration cycle for the Choice model, driven by an AspirateMParamWH parameter set.
 * Aspirate first rejects the call on machine state or parameter errors and range-checks every
 * target position. It then starts MonitorSignal in the background and moves the arm, the gripper
 * and the selected tip axes through a fixed sequence of moves with tip Aspirate and Dispense
 * calls. After each hardware step it checks stepOk and calls CheckAndResponseInterruptSignal, and
 * any failure returns early with a translated alarm. The finally block cancels and waits for the
 * monitor task and logs the final result on every return path.
 */
using DriverLibrary;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;


namespace DriverLib.Engine
{
    public partial class MachineBase : DriverLibrary.Singleton<MachineBase>, IDisposable
    {
        #region Function: move

        /// <summary>
        /// The returned HxResult stays Fail with a translated AlarmInfo on every early return, and
        /// only the end of the sequence sets Success. Selected tips come from PosTip as one-based
        /// indexes into arm.Tips and arm.Axes. Per-tip arrays (AxisZTipMax, Volume) are read by
        /// position in PosTip.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult Aspirate(AspirateMParamWH param)
        {
            // Runs before the first Translate call, so that call and every later one use the
            // language it sets.
            SetLanguage();
            // The default Information is the default alarm code followed by the function code.
            // Result starts as Fail, so an early return needs to set only AlarmInfo.
            HxResult result = new HxResult { Information = Convert.ToString(DriverLibrary.AlarmCodeType.ERROR_DEFAULT) + param.FunctionCode.ToString(), Result = ResultType.Fail };
            bool taked = false;
            bool stepOk = false;
            Task task = null;
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
            // Resets the shared interrupt field at the start of each call, before any step reaches
            // CheckAndResponseInterruptSignal.
            currentInterruptCammand = InterruptCammand.None;
            // The input is logged as received, and the JSON round trip gives a separate copy. The
            // PreAsp fields written further down therefore change only that copy, not the caller's
            // object.
            string json = JsonConvert.SerializeObject(param);
            writeLog(Translate(20715) + json);
            param = JsonConvert.DeserializeObject<AspirateMParamWH>(json);

            try
            {
                // Only ModelType.Choice gets past this gate, which also decides the later model
                // check around the gripper block.
                if (Model != ModelType.Choice)
                {
                    result.AlarmInfo = Translate(ErrorCodeTableConst.DoNotSupportThisCode);
                    return result;
                }
                // The state checks run in a fixed order (connected, initialized, homed, not in
                // emergency stop), so only the first failing condition is reported.
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = Translate(ErrorCodeTableConst.MachineUnInitialize);
                    return result;
                }
                if (!isHome)
                {
                    result.AlarmInfo = Translate(ErrorCodeTableConst.MachineUnReset);
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = Translate(ErrorCodeTableConst.MachineEMGStopEV);
                    return result;
                }
                // Arms are numbered from one. FindIndex gives -1 for an unknown ArmId, which makes
                // index 0. Example: ArmIds = [A, B] and ArmId B gives index 2, which must not
                // exceed ArmNum.
                int index = ArmIds.FindIndex(p => p == param.ArmId) + 1;
                DriverLibrary.AxisSet arm = (DriverLibrary.AxisSet)_axesComp.GetAxisSet(index);
                if (arm == null || index > this.ArmNum)
                {
                    result.AlarmInfo = Translate(ErrorCodeTableConst.AlarmArmToMTToolPickFail);
                    return result;
                }
                // Only the first entry of AxisZTipMax is compared with the safe height Zp. For
                // example, Zp 120 with AxisZTipMax[0] 100 is rejected.
                if (param.Zp > (param.AxisZTipMax[0]))
                {
                    result.AlarmInfo = Translate(ErrorCodeTableConst.TipMoveOutOfRangeZHX);
                    return result;
                }
                // Rejects negative values. Only Volume[0] is checked here, and the other Volume
                // entries are read later per tip.
                if (param.Volume[0] < 0 || param.PreAspZ1 < 0 || param.PreAspZ2 < 0 || param.DetectionZ < 0)
                {
                    result.AlarmInfo = Translate(ErrorCodeTableConst.SetGripParamError);
                    return result;
                }
                // Each flag adds its own volume to the tip load further down. SLLd or SLLld cannot
                // be combined with SLLds or PSLLds: for example, SLLd and PSLLds both true are
                // rejected.
                if ((param.SLLd || param.SLLld) && (param.SLLds || param.PSLLds))
                {
                    result.AlarmInfo = Translate(ErrorCodeTableConst.SetMixMethodError);
                    return result;
                }
                // At least one tip must be selected, because the code below reads PosTip[0]
                // directly.
                if (param.PosTip == null || param.PosTip.Length == 0)
                {
                    result.AlarmInfo = Translate(ErrorCodeTableConst.MachineActionError) + Translate(21011);//21011 Tip位不存在
                    return result;
                }
                // The SL velocity set is applied to the tips before the first descent and restored
                // after detection, so every part of it must be positive.
                if (param.SLSpeed <= 0 || param.SLAcc <= 0 || param.SLDec <= 0)
                {
                    result.AlarmInfo = Translate(ErrorCodeTableConst.MachineActionError) + Translate(21009);
                    return result;
                }
                // && binds tighter than ||, so PreAspTime3 has to be positive only when PreAsp3 is
                // set. SLTime and SLDetect are always required.
                if (param.SLTime <= 0 || param.SLDetect <= 0 || param.PreAsp3 && param.PreAspTime3 <= 0)
                {
                    result.AlarmInfo = Translate(ErrorCodeTableConst.MachineActionError) + Translate(21010);
                    return result;
                }
                Point3D tipHolder = new Point3D(param.Xt, param.Yt, param.AxisZTipMax[0], 0f);
                // Each PosTip entry is a one-based tip number. Its AxisZTipMax entry follows its
                // position in PosTip, so the second selected tip uses AxisZTipMax[1].
                DriverLibrary.Point3D[] posTip = param.PosTip.Select((i, k) => new Point3D(param.Xt, param.Yt, param.AxisZTipMax[k], 0f)).ToArray();
                // The copy's PreAsp position fields are overwritten with the tip-holder X and Y
                // and each selected tip's AxisZTipMax before the copy is logged.
                param.PreAspX1 = posTip[0].X;
                param.PreAspY1 = posTip[0].Y;
                param.PreAspZ = posTip.Select(p => p.Z).ToArray();
                writeLog(Translate(20227) + JsonConvert.SerializeObject(param));
                Point3D tipHolderFront = new Point3D(param.Xt, param.Yt, param.PreAspNum, 0f);
                // preAspZ1 holds AxisFixZ for each selected tip number. It is the base height for
                // detection type 1, where the offset is added.
                Point3D[] posTipFront = param.PosTip.Select(i => new Point3D(param.Xt, param.Yt, AxisFixZ(i), 0f)).ToArray();
                float[] preAspZ1 = posTipFront.Select(p => p.Z).ToArray();
                Point3D mixHolder = new Point3D(param.Xt, param.Yt, param.PreMix, 0f);
                // Every entry of preMixZ equals PreMix. It is the base height for detection type
                // 2, where the offset is subtracted: PreMix 50 with Detection 5 gives 45.
                Point3D[] posMixTip = param.PosTip.Select(i => new Point3D(param.Xt, param.Yt, param.PreMix, 0f)).ToArray(); 
                float[] preMixZ = posMixTip.Select(p => p.Z).ToArray();                
                // Adds up the total volume the first tip would hold and compares it with that
                // tip's MinZ. Example: Volume[0] 100 plus PreAspZ1 20 with SLLd gives 120, which a
                // MinZ of 110 rejects, and the message carries the tip name and the 120.
                float tipLength = param.Volume[0];
                if (param.SLLd) tipLength += param.PreAspZ1;
                if (param.SLLld) tipLength += param.PreAspZ2;
                if (param.SLLds) tipLength += param.PreAspZ3;
                if (param.PSLLds) tipLength += param.PreAspZ4;
                // PosTip is one-based, so tip number 1 maps to arm.Tips[0].
                HXTip tip = (HXTip)_tipsComp.GetTip(arm.Tips[param.PosTip[0] - 1]);
                //校验移动高度是否超出吸头尖端上限
                if (tipLength > tip.MinZ)
                {
                    result.AlarmInfo = $"{tip.Name}:{tipLength},【tipLength】" + Translate(ErrorCodeTableConst.ParameterError);
                    return result;
                }
                // A second limit applies to the detection volume, together with the SLLd volume
                // when that is enabled. Example: DetectionZ 30 plus PreAspZ1 20 gives 50, checked
                // against the same MinZ.
                tipLength = param.SLLd ? (param.PreAspZ1 + param.DetectionZ) : param.DetectionZ;
                if (tipLength > tip.MinZ)
                {
                    result.AlarmInfo = $"{tip.Name}:{param.DetectionZ},【PreAspZ】" + Translate(ErrorCodeTableConst.ParameterError);
                    return result;
                }
                
                // Collects every position the run can reach so that CheckAxisPosIsInRange can
                // refuse the call before anything moves. The list holds the XY target, the first
                // tip's axis at Zp, each tip at AxisZTipMax, and the detection heights when
                // detection is enabled.
                var posArm = new List<AxisPos>();
                posArm.Add(new AxisPos(arm.AxisX, param.Xt));
                posArm.Add(new AxisPos(arm.AxisY, param.Yt));
                posArm.Add(new AxisPos(arm.Axes[param.PosTip[0] - 1], param.Zp));
                for (int i = 0; i < param.PosTip.Length; i++)
                {
                    posArm.Add(new AxisPos(arm.Axes[param.PosTip[i] - 1], param.AxisZTipMax[i]));
                    // This is the same condition that later enables the detection descent and
                    // loop, so only heights that will be used are checked.
                    if (param.PreAsp && param.DetectionZ > 0 && param.DetectionTime > 0)
                    {
                        if (param.DetectionType == 1) posArm.Add(new AxisPos(arm.Axes[param.PosTip[i] - 1], preAspZ1[i] + param.Detection));
                        else if (param.DetectionType == 2) posArm.Add(new AxisPos(arm.Axes[param.PosTip[i] - 1], preMixZ[i] - param.Detection));
                        if (param.PreAspDetectionType == 1) posArm.Add(new AxisPos(arm.Axes[param.PosTip[i] - 1], preAspZ1[i] + param.PreAspDetection));
                        else if (param.PreAspDetectionType == 2) posArm.Add(new AxisPos(arm.Axes[param.PosTip[i] - 1], preMixZ[i] - param.PreAspDetection));
                    }
                }
                // The touch target is Xt or Yt shifted by GripPos in the direction GripPosType
                // selects. Any value outside 1–4 adds nothing here, and the touch move is skipped
                // later too.
                if (param.PreAsp3)
                {
                    float touchPos = 0f;
                    switch (param.GripPosType)
                    {
                        case 1:
                            touchPos = param.Xt + param.GripPos;
                            posArm.Add(new AxisPos(arm.AxisX, touchPos));
                            break;
                        case 2:
                            touchPos = param.Xt - param.GripPos;
                            posArm.Add(new AxisPos(arm.AxisX, touchPos));
                            break;
                        case 3:
                            touchPos = param.Yt + param.GripPos;
                            posArm.Add(new AxisPos(arm.AxisY, touchPos));
                            break;
                        case 4:
                            touchPos = param.Yt - param.GripPos;
                            posArm.Add(new AxisPos(arm.AxisY, touchPos));
                            break;
                    }
                }
                // On failure CheckAxisPosIsInRange hands back the result to return through the out
                // parameter.
                if (!CheckAxisPosIsInRange(posArm, result, out result)) return result;
                // Every selected tip must report a mounted tip. Both a false return and taked ==
                // false fail, and the names from the check are joined into the message.
                if (!(_tipsComp.CheckTipMound(param.PosTip.Select(p => arm.Tips[p - 1]), true, out taked, out List<string> names)) || !taked)
                {
                    result.AlarmInfo = Translate(ErrorCodeTableConst.TipEpmpty) + ":" + string.Join(";,", names);
                    return result;
                }
                // The monitor starts only after every check has passed, so earlier returns leave
                // task null and the finally block skips the wait. The token passed to StartNew
                // only keeps the task from starting if it is cancelled first.
                task = Task.Factory.StartNew(() => MonitorSignal(), cancellationTokenSource.Token);

                #region 振动到上为起始位置
                // This LINQ query is lazy and runs again at each use. It yields the Z axis name of
                // each selected tip in PosTip order, so the height arrays passed with it line up
                // by index.
                IEnumerable<string> axisNames = param.PosTip.Select(i => (HXAxis)_axesComp.GetAxis(arm.Axes[i - 1])).Select(p => p.Name);                
                // Covers all Z axes of the arm, not just the selected ones. Each axis whose move
                // sensor reads Off is raised to Zp before X and Y move.
                List<HXAxis> axisAll = arm.Axes.Select(i => (HXAxis)_axesComp.GetAxis(i)).ToList(); 
                List<HXAxis> axisMove = axisAll.FindAll(p => p.MoveSensorPinState == PinState.State.Off);
                if (axisMove.Count > 0)
                {
                    SetCurrentMoveAxisNames(axisMove.Select(i => i.Name), true);
                    stepOk = _axesComp.MoveAbsSingleSync(axisMove.Select(i => i.Name), Enumerable.Repeat(param.Zp, axisMove.Count).ToArray(), 100, true, 60);
                    if (!stepOk)
                    {
                        result.AlarmInfo = Translate(ErrorCodeTableConst.TipMoveToMTHomeFail);
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                
                // With the model gate at the top, this gripper block runs for Choice.
                if (this.Model == ModelType.X1 || this.Model == ModelType.Choice)
                {
                    // gripYHomePos comes from the gripper component's axis and is read before any
                    // move. The later GripperHomePos comparison uses this early value.
                    HXAxis gripYHomeSensor = _grippersComp.Axes.First(p => p.Name == arm.GripperAxisY);
                    float gripYHomePos = gripYHomeSensor.Position;
                    float gripYAlarmPos = _axesComp.Axes.First(p => p.Name == arm.AxisGripY).Position;
                    // The arm's gripper Y axis is moved to 0 only when it sits at a positive
                    // position beyond 0.01. At 0.5 it moves, and at -0.5 it stays.
                    if (gripYAlarmPos > 0 && Math.Abs(gripYAlarmPos) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { arm.AxisGripY }, true);
                        stepOk = _axesComp.MoveAbsSingleSync(arm.AxisGripY, 0f, 100, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Translate(ErrorCodeTableConst.YAxisAlarm);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    //gripper axis posion check
                    float gripXHomePos = _axesComp.Axes.First(p => p.Name == arm.AxisGripX).Position;
                    DriverLibrary.HXGripper gripper = (HXGripper)_grippersComp.GetGripper(arm.Gripper);
                    // The gripper is brought back to its home positions only when the target X
                    // lies beyond the gripper's installed home position.
                    if (param.Xt > gripper.InstallHomePos)
                    {
                        // When isGriped is not set but the hand check still reports an object, the
                        // gripper's own X axis is returned to 0 if it is more than 0.1 away.
                        if (!isGriped)
                        {
                            stepOk = _grippersComp.CheckObjectInHand(arm.Gripper, false, out taked, true);
                            if (stepOk && taked)
                            {
                                HXAxis gripXHomeSensor = _grippersComp.Axes.First(p => p.Name == arm.GripperAxisX);
                                float gripXHomeSensorPos = gripXHomeSensor.Position;
                                if (Math.Abs(gripXHomeSensorPos) > 0.1)
                                {
                                    SetCurrentMoveAxisNamesOfGripper(new string[] { arm.GripperAxisX }, true);
                                    stepOk = _grippersComp.MoveAbsSingle(arm.Gripper, 0, 100, 30f, 10);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = Translate(ErrorCodeTableConst.GripXAlarm);
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }
                            }
                        }

                        // The arm's gripper X axis is moved to HomePos when it is off by more than
                        // 0.01.
                        if (Math.Abs(gripXHomePos - gripper.HomePos) > 0.01)
                        {
                            SetCurrentMoveAxisNames(new string[] { arm.AxisGripX }, true);
                            stepOk = _axesComp.MoveAbsSingleSync(arm.AxisGripX, gripper.HomePos, 100, true, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = Translate(ErrorCodeTableConst.XAxisAlarm);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        // The gripper's own Y axis is moved to GripperHomePos when the earlier
                        // reading differs by more than 0.1.
                        if (Math.Abs(gripYHomePos - gripper.GripperHomePos) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { arm.GripperAxisY }, true);
                            stepOk = _grippersComp.MoveAbsSingle(arm.Gripper, gripper.GripperHomePos, 100, 0f, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = Translate(ErrorCodeTableConst.GripYAlarm);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }
                }

                #endregion
                // X and Y move together to the tip-holder position while all Z axes are at Zp.
                SetCurrentMoveAxisNames(new string[] { arm.AxisX, arm.AxisY }, true);
                stepOk = _axesComp.MoveAbsParallel(arm.AxisX, arm.AxisY, param.Xt, param.Yt, 100, true);
                if (!stepOk)
                {
                    result.AlarmInfo = Translate(ErrorCodeTableConst.MoveToTipFail);
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                // tipNames is also lazy: one tip name per selected tip, in PosTip order.
                var tipNames = param.PosTip.Select(p => arm.Tips[p - 1]);
                // The plunger velocity is set to the SL values for the first aspirations. The
                // detection loop may change it, and it is restored afterwards.
                stepOk = _tipsComp.SetVelocity(tipNames, param.SLSpeed, param.SLAcc, param.SLDec);
                if (!stepOk)
                {
                    result.AlarmInfo = Translate(ErrorCodeTableConst.MTToolSetFail);
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                // With SLLd, every selected tip aspirates PreAspZ1 while still at the raised
                // height, followed by a pause of SLLdDelay.
                if (param.SLLd && param.PreAspZ1 > 0)
                {
                    SetCurrentMoveAxisNames(null, true);
                    stepOk = _tipsComp.Aspirate(out _, tipNames, Enumerable.Repeat<float>(param.PreAspZ1, axisNames.Count()).ToArray(), false, true);
                    if (!stepOk)
                    {
                        result.AlarmInfo = Translate(ErrorCodeTableConst.GripFail);
                        return result;
                    }
                    Thread.Sleep(param.SLLdDelay);
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                // IsKill is refused only here, after the XY move and any SLLd aspiration have
                // already run.
                if (param.IsKill)
                {
                    result.AlarmInfo = Translate(ErrorCodeTableConst.DoNotSupportThisCode);
                    return result;
                }
                // Lowers the selected tips. With detection enabled they go to the first detection
                // height for their type, otherwise to AxisZTipMax. The SLTime value is passed as
                // the int argument of the move.
                SetCurrentMoveAxisNames(axisNames, true);
                if (param.DetectionType == 1)
                {

                    stepOk = _axesComp.MoveAbsSingleSync(axisNames, param.PreAsp && param.DetectionZ > 0 && param.DetectionTime > 0
                        ? preAspZ1.Select(p => p + param.Detection).ToArray()
                        : param.AxisZTipMax, (int)param.SLTime, true, 60);
                }
                else if (param.DetectionType == 2)
                {
                    stepOk = _axesComp.MoveAbsSingleSync(axisNames, param.PreAsp && param.DetectionZ > 0 && param.DetectionTime > 0
                        ? preMixZ.Select(p => p - param.Detection).ToArray()
                        : param.AxisZTipMax, (int)param.SLTime, true, 60);
                }
                else
                {
                    // An unknown DetectionType is only an error when detection would run.
                    // Otherwise no descent happens here and stepOk keeps its last value.
                    if (param.PreAsp && param.DetectionZ > 0 && param.DetectionTime > 0)
                    {
                        result.AlarmInfo = Translate(ErrorCodeTableConst.DoNotSupportThisCode);
                        return result;
                    }
                }
                if (!stepOk)
                {
                    result.AlarmInfo = Translate(ErrorCodeTableConst.MTToolMoveFail);
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                // Holds the tip velocity last set inside the loop, so SetVelocity runs only when
                // the target speed changes. If DetectionSpeed and PreAspDetectionSpeed are both 5,
                // the velocity is set once for the whole loop; with 5 and 8 it is set twice per
                // pass.
                float detectionSpeed = 0;
                if (param.PreAsp && param.DetectionZ > 0 && param.DetectionTime > 0)
                {
                    // Each pass aspirates DetectionZ at the detection height and dispenses the
                    // same amount at the pre-aspiration detection height, DetectionTime times in
                    // all.
                    for (int i = 0; i < param.DetectionTime; i++)
                    {
                        // The first pass skips this move because the descent already reached this
                        // height. Later passes skip it when Detection is 0 or both heights are the
                        // same. Example: type 1 with Detection 3 and PreAspDetectionType 1 with
                        // PreAspDetection 3 means no moves inside the loop.
                        if (param.Detection != 0 && (param.DetectionType != param.PreAspDetectionType || param.Detection != param.PreAspDetection) && i != 0)
                        {
                            SetCurrentMoveAxisNames(axisNames, true);
                            if (param.DetectionType == 1)
                            {
                                stepOk = _axesComp.MoveAbsSingleSync(axisNames, preAspZ1.Select(p => p + param.Detection).ToArray(), (int)param.SLTime, true, 60);
                            }
                            else if (param.DetectionType == 2)
                            {
                                stepOk = _axesComp.MoveAbsSingleSync(axisNames, preMixZ.Select(p => p - param.Detection).ToArray(), (int)param.SLTime, true, 60);
                            }
                            if (!stepOk)
                            {
                                result.AlarmInfo = Translate(ErrorCodeTableConst.MTToolMoveFail);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        if (detectionSpeed != param.DetectionSpeed)
                        {
                            SetCurrentMoveAxisNames(null, true);
                            stepOk = _tipsComp.SetVelocity(tipNames, param.DetectionSpeed, param.SLAcc, param.SLDec);
                            if (!stepOk)
                            {
                                result.AlarmInfo = Translate(ErrorCodeTableConst.MTToolSetVelocityFail);
                                return result;
                            }
                            detectionSpeed = param.DetectionSpeed;
                        }
                        SetCurrentMoveAxisNames(null, true);
                        stepOk = _tipsComp.Aspirate(out _, tipNames, Enumerable.Repeat<float>(param.DetectionZ, axisNames.Count()).ToArray(), false, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Translate(ErrorCodeTableConst.MTToolDetectAspirateFail);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        // Moves to the second height only when PreAspDetection is nonzero and the
                        // two heights differ. A PreAspDetectionType other than 1 or 2 moves
                        // nothing, and stepOk keeps the aspirate result.
                        if (param.PreAspDetection != 0 && (param.DetectionType != param.PreAspDetectionType || param.Detection != param.PreAspDetection))
                        {
                            SetCurrentMoveAxisNames(axisNames, true);
                            if (param.PreAspDetectionType == 1)
                            {
                                stepOk = _axesComp.MoveAbsSingleSync(axisNames, preAspZ1.Select(p => p + param.PreAspDetection).ToArray(), (int)param.SLTime, true, 60);
                            }
                            else if (param.PreAspDetectionType == 2)
                            {
                                stepOk = _axesComp.MoveAbsSingleSync(axisNames, preMixZ.Select(p => p - param.PreAspDetection).ToArray(), (int)param.SLTime, true, 60);
                            }
                            if (!stepOk)
                            {
                                result.AlarmInfo = Translate(ErrorCodeTableConst.MTToolMoveFail);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        if (detectionSpeed != param.PreAspDetectionSpeed)
                        {
                            SetCurrentMoveAxisNames(null, true);
                            stepOk = _tipsComp.SetVelocity(tipNames, param.PreAspDetectionSpeed, param.SLAcc, param.SLDec);
                            if (!stepOk)
                            {
                                result.AlarmInfo = Translate(ErrorCodeTableConst.MTToolSetVelocityFail);
                                return result;
                            }
                            detectionSpeed = param.PreAspDetectionSpeed;
                        }
                        SetCurrentMoveAxisNames(null, true);
                        stepOk = _tipsComp.Dispense(out _, tipNames, Enumerable.Repeat<float>(param.DetectionZ, axisNames.Count()).ToArray(), (float[])null, false);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Translate(ErrorCodeTableConst.MTToolGiveUpFail);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    // Restores the SL velocity after detection so the main aspiration runs at the
                    // SL settings.
                    SetCurrentMoveAxisNames(null, true);
                    stepOk = _tipsComp.SetVelocity(tipNames, param.SLSpeed, param.SLAcc, param.SLDec);
                    if (!stepOk)
                    {
                        result.AlarmInfo = Translate(ErrorCodeTableConst.MTToolSetFail);
                        return result;
                    }
                }
                // Builds the main aspiration per selected tip: Volume[i] plus the enabled SLLds
                // and PSLLds volumes. Tips whose total is not positive are left out. Example:
                // Volume [100, 0] with SLLds and PreAspZ3 10 gives 110 and 10. Volume needs one
                // entry per selected tip, and a shorter array throws into the catch.
                List<string> axisPreName = new List<string>();
                List<float> preasMix = new List<float>();
                float mixDelay = 0;
                if (param.SLLds && param.PreAspZ3 > 0) mixDelay += param.PreAspZ3;
                if (param.PSLLds && param.PreAspZ4 > 0) mixDelay += param.PreAspZ4;
                for (int i = 0; i < param.PosTip.Length; i++)
                {
                    if (param.Volume[i] + mixDelay > 0)
                    {
                        axisPreName.Add(arm.Tips[param.PosTip[i] - 1]);
                        preasMix.Add(param.Volume[i] + mixDelay);
                    }
                }
                // When no tip has a positive total, the move back to AxisZTipMax, the aspiration
                // and the PreMixDelay pause are all skipped.
                if (axisPreName != null && axisPreName.Count > 0)
                {
                    SetCurrentMoveAxisNames(axisNames, true);
                    stepOk = _axesComp.MoveAbsSingleSync(axisNames, param.AxisZTipMax, (int)param.SLTime, true, 60);
                    if (!stepOk)
                    {
                        result.AlarmInfo = Translate(ErrorCodeTableConst.MTToolMoveFail);
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    SetCurrentMoveAxisNames(null, true);
                    stepOk = _tipsComp.Aspirate(out _, axisPreName, preasMix.ToArray(), false, true);
                    if (!stepOk)
                    {
                        result.AlarmInfo = Translate(ErrorCodeTableConst.MTToolAspirateFail);
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    SetCurrentMoveAxisNames(null, true);
                    Thread.Sleep(param.PreMixDelay);
                }
                // With PSLLds, the tips move to AxisZTipMax plus PreAspZ2 over PreAspTime3 and
                // dispense PreAspZ4. Example: AxisZTipMax 80 and PreAspZ2 5 give 85.
                if (param.PSLLds && param.PreAspZ4 > 0)
                {
                    SetCurrentMoveAxisNames(axisNames, true);
                    stepOk = _axesComp.MoveAbsSingleSync(axisNames, param.AxisZTipMax.Select(p => p + param.PreAspZ2).ToArray(), (int)param.PreAspTime3, true, 60);
                    if (!stepOk)
                    {
                        result.AlarmInfo = Translate(ErrorCodeTableConst.TipMoveFail);
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    SetCurrentMoveAxisNames(null, true);
                    stepOk = _tipsComp.Dispense(out _, tipNames, Enumerable.Repeat<float>(param.PreAspZ4, axisNames.Count()).ToArray(), (float[])null, false);
                    if (!stepOk)
                    {
                        result.AlarmInfo = Translate(ErrorCodeTableConst.MTToolGiveUpFail);
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                // With PreAsp3, the tips move to AxisZTipMax plus PreAspZ3, then touch sideways
                // along the axis chosen by GripPosType.
                if (param.PreAsp3)
                {
                    SetCurrentMoveAxisNames(axisNames, true);
                    stepOk = _axesComp.MoveAbsSingleSync(axisNames, param.AxisZTipMax.Select(p => p + param.PreAspZ3).ToArray(), (int)param.PreAspTime3, true, 60);
                    if (!stepOk)
                    {
                        result.AlarmInfo = Translate(ErrorCodeTableConst.TipMoveFail);
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    string touchAxis = null;
                    float touchDistance = 0f;
                    string touchFail = null;
                    string backFail = null;
                    switch (param.GripPosType)
                    {
                        case 1:
                            touchAxis = arm.AxisX;
                            touchDistance = param.GripPos;
                            touchFail = Translate(ErrorCodeTableConst.XAxisTouchFail);
                            backFail = Translate(ErrorCodeTableConst.XAxisBackFail);
                            break;
                        case 2:
                            touchAxis = arm.AxisX;
                            touchDistance = -param.GripPos;
                            touchFail = Translate(ErrorCodeTableConst.XAxisTouchFail);
                            backFail = Translate(ErrorCodeTableConst.XAxisBackFail);
                            break;
                        case 3:
                            touchAxis = arm.AxisY;
                            touchDistance = param.GripPos;
                            touchFail = Translate(ErrorCodeTableConst.YAxisTouchFail);
                            backFail = Translate(ErrorCodeTableConst.YAxisBackFail);
                            break;
                        case 4:
                            touchAxis = arm.AxisY;
                            touchDistance = -param.GripPos;
                            touchFail = Translate(ErrorCodeTableConst.YAxisTouchFail);
                            backFail = Translate(ErrorCodeTableConst.YAxisBackFail);
                            break;
                    }
                    // The touch is a relative move by touchDistance, a pause of PreAsp3Delay, and
                    // the opposite relative move, so X and Y end where they started. With
                    // GripPosType outside 1–4, touchAxis stays null and only the Z move above has
                    // run.
                    if (touchAxis != null)
                    {
                        SetCurrentMoveAxisNames(new string[] { touchAxis }, true);
                        stepOk = _axesComp.MoveRelSingleSync(touchAxis, touchDistance, (int)param.PreAspTime3, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = touchFail;
                            return result;
                        }
                        Thread.Sleep(param.PreAsp3Delay);
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        SetCurrentMoveAxisNames(new string[] { touchAxis }, true);
                        stepOk = _axesComp.MoveRelSingleSync(touchAxis, -touchDistance, (int)param.PreAspTime3, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = backFail;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                }

                // Raises all selected tips back to Zp, using SLDetect as the move's int argument.
                SetCurrentMoveAxisNames(axisNames, true);

                stepOk = _axesComp.MoveAbsSingleSync(axisNames, Enumerable.Repeat<float>(param.Zp, axisNames.Count()).ToArray(), (int)param.SLDetect, true, 60);
                if (!stepOk)
                {
                    result.AlarmInfo = Translate(ErrorCodeTableConst.TipMoveToMTHomeFail);
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                // With SLLld, PreAspZ2 is aspirated after the tips leave the liquid, followed by a
                // pause of SLLldDelay.
                if (param.SLLld && param.PreAspZ2 > 0)
                {
                    SetCurrentMoveAxisNames(null, true);
                    stepOk = _tipsComp.Aspirate(out _, tipNames, Enumerable.Repeat<float>(param.PreAspZ2, axisNames.Count()).ToArray(), false, true);
                    if (!stepOk)
                    {
                        result.AlarmInfo = Translate(ErrorCodeTableConst.MTToolAspirateLiquidFail);
                        return result;
                    }
                    Thread.Sleep(param.SLLldDelay);
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                // Every failed step has already returned, so at this point stepOk is true, Result
                // becomes Success and AlarmCode is cleared to NONE.
                result.Result = (stepOk) ? ResultType.Success : ResultType.Fail;
                if (stepOk) result.AlarmCode = DriverLibrary.AlarmCodeType.NONE;
                return result;
            }
            catch (Exception e)
            {
                // The exception text replaces AlarmInfo and Result stays Fail. The finally block
                // still runs.
                result.AlarmInfo = e.ToString();
                return result;
            }
            finally
            {
                // The finally block runs on every return path, early checks included. Cancelling
                // before waiting lets Wait return. A task cancelled before it started makes Wait
                // throw, and the empty catch swallows that.
                cancellationTokenSource.Cancel();
                try
                {
                    if (task != null) task.Wait();
                }
                catch (Exception)
                {
                }
                // Logs the final result of every call, success or failure.
                writeLog(Translate(20719) + JsonConvert.SerializeObject(result));

            }
        }
        #endregion
    }
}
