/*
 * Runs one complete aspirate cycle for a single arm. It first checks machine state and the
 * request, then maps the request's X, Y and Z onto each selected tip, and prepares the hardware.
 * Preparation raises tips that sit below SafeZ, parks the arm Z axis, positions the gripper when X
 * is beyond its reject position, sets tip spacing and moves XY. It then runs the enabled liquid
 * steps in a fixed order: premium aspirate, mix cycles, main aspirate, excess dispense, touch-off,
 * lift to SafeZ and entering-liquid aspirate. A background KeepUpOrDownTip task runs during the
 * cycle and is cancelled in finally. Most motion steps are followed by
 * CheckAndResponseInterruptSignal, which can end the method early with its own result.
 */
using DriverLibrary;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachineSH : MachineBase
    {
        /// <summary>
        /// NoInlining keeps this method as its own stack frame, so MethodBase.GetCurrentMethod() at
        /// the start of the body reports "Aspirate" and not the name of a caller it was inlined
        /// into.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Aspirate(AspirateMParamSH param)
        {
            // SetLanguage is called before any alarm text is built through TextManager in the
            // checks below.
            SetLanguage();
            // The result starts as Fail, so every early return below reports failure unless it is
            // changed. Information is the method name joined directly to the full type name of the
            // parameter object.
            HxResult hxResult = new HxResult(){Information = MethodBase.GetCurrentMethod().Name + param.GetType().ToString(), Result = ResultType.Fail};
            bool result = false;
            // The task stays null until every check has passed and it is started. The finally
            // block disposes it with ?., so returns that happen before it starts are handled.
            Task keepUpOrDownTipTask = null;
            // This token is passed to the KeepUpOrDownTip task and cancelled in finally, so the
            // background work is told to stop on every exit path.
            var cancelToken = new CancellationTokenSource();
            //no abort
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            // The parameters are logged as JSON and then deserialized into a new object. Later
            // lines overwrite PositionX, PositionY, AspirateZList and TipCount, and those changes
            // land on this copy, not on the caller's instance.
            string paramJson = JsonConvert.SerializeObject(param);
            DriverLibrary.Logger.Log("Aspirate param: " + paramJson);
            param = JsonConvert.DeserializeObject<AspirateMParamSH>(paramJson);
            try
            {
                // These out variables are shared by every CheckSafeMoveZ call below. Each call
                // overwrites them, so they are read only right after the call that filled them.
                AlarmCodeType[] tipErrors;
                bool isSafe;
                List<int> unsafeTipIndexes;
                bool canMoveSafe;
                float[] safeZ;

                // The state checks run in this order: connection, initialization, homing,
                // emergency stop. The first one that fails sets AlarmInfo and returns.
                if (!Connected)
                {
                    hxResult.AlarmInfo = GetConnectInfo();
                    return hxResult; 
                }
                if (isInitialize != true)
                {
                    hxResult.AlarmInfo = "仪器没有初始化";
                    return hxResult;
                }

                if (isHome != true)
                {
                    hxResult.AlarmInfo = "仪器没有运动到起始点";
                    return hxResult;
                }

                if (isEMGStop == true)
                {
                    hxResult.AlarmInfo = TextManager.GetAlarmTypeString(AlarmCodeType.EMG);
                    return hxResult;
                }
                // ArmIds is searched for the requested arm and the position is made 1-based. An
                // unknown ArmId gives FindIndex -1, which becomes axis set index 0.
                int axisIndex = ArmIds.FindIndex(o => o == param.ArmId) + 1;
                AxisSet axisSet = (AxisSet)_axesComp.GetAxisSet(axisIndex);
                // The request is rejected when no axis set comes back or when the 1-based index is
                // larger than ArmNum.
                if (axisSet == null || axisIndex > ArmNum)
                {
                    hxResult.AlarmInfo = "枪头Id不存在";
                    return hxResult;
                }
                // SafeZ must not be greater than the first aspirate Z. For example, SafeZ 50 with
                // AspirateZList[0] 40 is rejected, while SafeZ 30 passes.
                if (param.SafeZ > param.AspirateZList[0])
                {
                    hxResult.AlarmInfo = "吸取速度超出了最大范围";
                    return hxResult;
                }
                // Only the first entry of Volumes is tested for a negative value here, along with
                // the premium, entering-liquid and mix volumes.
                if (param.Volumes[0] < 0 || param.PremiumVolume < 0 ||
                    param.EnteringLiquidVolume < 0 || param.MixVolume < 0)
                {
                    hxResult.AlarmInfo = "出针参数小于零";
                    return hxResult;
                }
                // Premium or entering-liquid aspiration cannot be combined with jet or excess
                // volume in the same request. Any such pairing is refused.
                if ((param.StartAspirateLiquidVolume || param.IsEnteringLiquid) &&
                    (param.IsJet || param.IsExcess))
                {
                    hxResult.AlarmInfo = "出针位置设置错误";
                    return hxResult;
                }
                // A null or empty TipIds is refused. This must come before the length comparison
                // and the TipCount assignment, which read TipIds.Length.
                if (param.TipIds == null || param.TipIds.Length == 0)
                {
                    hxResult.AlarmInfo = TextManager.GetAlarmTypeString(AlarmCodeType.Tip) + "参数无效";
                    return hxResult;
                }
                // Well spacing below 9 is refused. For example, 8.5 fails and 9.0 passes.
                if (param.WellSpacing < 9)
                {
                    hxResult.AlarmInfo = TextManager.GetAlarmTypeString(AlarmCodeType.Tip) + "孔间距小于9MM";
                    return hxResult;
                }
                // TipIds, Volumes and AspirateZList must have the same length. The main-aspirate
                // loop later indexes them in parallel with the same j.
                if (param.TipIds.Length != param.Volumes.Length ||
                    !(param.TipIds.Length == param.AspirateZList.Length))
                {
                    hxResult.AlarmInfo = TextManager.GetAlarmTypeString(AlarmCodeType.Tip) + "参数中TipIds组，Volumes组，SingleTipSpeedList组数量不对应";
                    return hxResult;
                }
                // TipCount is set from the validated tip list on the working copy.
                param.TipCount = param.TipIds.Length;

                // The start point uses the request X and Y and the first aspirate Z. TipIds are
                // 1-based, so o - 1 selects the tip name, and each tip gets its own position from
                // GetTipPosition.
                Point3D startPoint = new Point3D(param.PositionX, param.PositionY, param.AspirateZList[0], 0);
                Point3D[] comeOutPoints = param.TipIds.Select(o => _tipsComp.GetTipPosition(axisSet.TipNames[o - 1], startPoint)).ToArray();
                // The arm target is rebuilt from the per-tip positions: X comes from the first tip
                // and Y is the mean of all tip Ys. For example, tip Ys of 10, 19 and 28 give
                // PositionY 19.
                param.PositionY = comeOutPoints.Select(o => o.Y).Average();
                param.PositionX = comeOutPoints[0].X;
                // AspirateZList is replaced by the per-tip Z values worked out from
                // AspirateZList[0]. Any other entries the caller supplied are dropped, and from
                // here on each tip has its own aspirate height.
                param.AspirateZList = comeOutPoints.Select(o => o.Z).ToArray();
                DriverLibrary.Logger.Log("Aspirate position: " + JsonConvert.SerializeObject(param));

                // Per-tip bottom heights are built from the already updated PositionX and
                // PositionY. The mix loop uses them when MixAspiratePosMode or MixDispensePosMode
                // is 1.
                Point3D bottomPoint = new Point3D(param.PositionX, param.PositionY, param.BottomZ, 0);
                Point3D[] bottomPoints = param.TipIds.Select(o => _tipsComp.GetTipPosition(axisSet.TipNames[o - 1], bottomPoint)).ToArray();
                float[] bottomZs = bottomPoints.Select(o => o.Z).ToArray();

                // Per-tip top heights are built the same way. They are used when a mix position
                // mode is 2.
                Point3D topPoint = new Point3D(param.PositionX, param.PositionY, param.TopZ, 0);
                Point3D[] topPoints = param.TipIds.Select(o => _tipsComp.GetTipPosition(axisSet.TipNames[o - 1], topPoint)).ToArray();
                float[] topZs = topPoints.Select(o => o.Z).ToArray();

                // The capacity check starts from the largest requested volume and adds each
                // enabled extra. For example, Volumes {50, 80} with premium 10 and jet 5 gives 80
                // + 10 + 5 = 95.
                float totalVolume = param.Volumes.Max();
                if (param.StartAspirateLiquidVolume)
                    totalVolume += param.PremiumVolume;
                if (param.IsEnteringLiquid)
                    totalVolume += param.EnteringLiquidVolume;
                if (param.IsJet)
                    totalVolume += param.JetLiquidVolume;
                if (param.IsExcess)
                    totalVolume += param.ExcessVolume;

                // Capacity is read only from the first selected tip. Every selected tip is checked
                // against that one MaxVolume.
                HXTip tip = (HXTip)_tipsComp.GetTip(axisSet.TipNames[param.TipIds[0] - 1]);
                if (totalVolume > tip.MaxVolume)
                {
                    hxResult.AlarmInfo = string.Format("{0}参数无效：{1}", tip.Name, totalVolume) + AlarmDescriptionManager.XMLDesc;
                    return hxResult;
                }

                // The mix check counts the mix volume, plus the premium volume when premium
                // aspiration is on. For example, premium 10 and mix 150 give 160, which passes a
                // tip with MaxVolume 200.
                totalVolume = param.StartAspirateLiquidVolume ? param.PremiumVolume + param.MixVolume : param.MixVolume;
                if (totalVolume > tip.MaxVolume)
                {
                    hxResult.AlarmInfo = string.Format("{0}混合参数无效：{1}", tip.Name, param.MixVolume) + AlarmDescriptionManager.XMLDesc;
                    return hxResult;
                }
                // This list first collects the XY targets, including any touch-off offset, so they
                // can be range-checked before anything moves.
                List<AxisPos> posList = new List<AxisPos>();

                posList.Add(new AxisPos(axisSet.XName, param.PositionX));
                posList.Add(new AxisPos(axisSet.YName, param.PositionY));

                // Touch-off positions 1 to 4 mean +X, -X, +Y and -Y by TouchOffOffset. For
                // example, PositionX 100, offset 2 and position 1 add X 102. Any other value adds
                // no extra target.
                if (param.IsTouchOff)
                {
                    float touchPos = 0;
                    switch (param.TouchOffPosition)
                    {
                        case 1:
                            touchPos = param.PositionX + param.TouchOffOffset;
                            posList.Add(new AxisPos(axisSet.XName, touchPos));
                            break;
                        case 2:
                            touchPos = param.PositionX - param.TouchOffOffset;
                            posList.Add(new AxisPos(axisSet.XName, touchPos));
                            break;
                        case 3:
                            touchPos = param.PositionY + param.TouchOffOffset;
                            posList.Add(new AxisPos(axisSet.YName, touchPos));
                            break;
                        case 4:
                            touchPos = param.PositionY - param.TouchOffOffset;
                            posList.Add(new AxisPos(axisSet.YName, touchPos));
                            break;
                    }
                }

                // CheckAxisPosIsInRange returns false when a target is out of range and replaces
                // hxResult through its out argument, so that result is returned as it is.
                if (!CheckAxisPosIsInRange(posList, hxResult, out hxResult))
                    return hxResult;

                // The list is reused for Z targets. All of them are checked on the first selected
                // tip's axis: SafeZ, its aspirate Z and any mix heights.
                posList.Clear();
                posList.Add(new AxisPos(axisSet.Tips[param.TipIds[0] - 1], param.SafeZ));
                posList.Add(new AxisPos(axisSet.Tips[param.TipIds[0] - 1], param.AspirateZList[0]));

                // Mix heights here come from the scalar BottomZ and TopZ, not the per-tip arrays.
                // Mode 1 is BottomZ + offset (80 + 3 = 83) and mode 2 is TopZ - offset.
                if (param.MixAspiratePosMode == 1)
                    posList.Add(new AxisPos(axisSet.Tips[param.TipIds[0] - 1],
                        param.BottomZ + param.MixAspirateOffset));
                else if (param.MixAspiratePosMode == 2)
                    posList.Add(new AxisPos(axisSet.Tips[param.TipIds[0] - 1],
                        param.TopZ - param.MixAspirateOffset));

                if (param.MixDispensePosMode == 1)
                    posList.Add(new AxisPos(axisSet.Tips[param.TipIds[0] - 1],
                        param.BottomZ + param.MixDispenseOffset));
                else if (param.MixDispensePosMode == 2)
                    posList.Add(new AxisPos(axisSet.Tips[param.TipIds[0] - 1],
                        param.TopZ - param.MixDispenseOffset));

                // A failed tip range check returns the result built by CheckTipPosIsInRange.
                if (!CheckTipPosIsInRange(posList, hxResult, out hxResult))
                    return hxResult;

                // tipNames is a deferred LINQ query over the selected tips. It is evaluated again
                // at each later use, including each Count() call.
                IEnumerable<string> tipNames = param.TipIds.Select(o => axisSet.TipNames[o - 1]);
                // The call must succeed and report isMount true. Otherwise the names in
                // noMountTips are added to the alarm text.
                result = _tipsComp.CheckTipMound(tipNames, true, out bool isMount, out List<string> noMountTips);

                if (!result || !isMount)
                {
                    hxResult.AlarmInfo = TextManager.GetAlarmTypeString(AlarmCodeType.Tip) + "吸取或者和吐液过程中有掉枪头" + string.Join(",", noMountTips);
                    return hxResult;
                }

                //Task KeepUpOrDownTip
                keepUpOrDownTipTask = Task.Factory.StartNew(() => KeepUpOrDownTip(param, cancelToken), cancelToken.Token);

                // Every tip axis in the set is read, not just the selected ones. Tips whose
                // position is greater than SafeZ are collected.
                List<HXAxis> tipAxes = axisSet.Tips.Select(o => _tipsComp.GetAxis(o)).ToList();
                List<HXAxis> lowTipAxes = tipAxes.FindAll(o => o.GetPosition() > param.SafeZ);
                // Each collected axis is mapped back to its tip name by its index in axisSet.Tips.
                // This relies on Tips and TipNames being parallel arrays.
                IEnumerable<string> lowTipNames = lowTipAxes.Select(o => axisSet.TipNames[Array.IndexOf(axisSet.Tips, o.Name)]);
                if (lowTipAxes.Count > 0)
                {
                    // If raising only those tips to SafeZ is reported safe, only they move.
                    // Otherwise every tip in the set is driven to SafeZ at speed 100.
                    _tipsComp.CheckSafeMoveZ(lowTipNames, Enumerable.Repeat(param.SafeZ, lowTipAxes.Count()).ToArray(),
                        out isSafe, out unsafeTipIndexes, out canMoveSafe, out safeZ);
                    if (isSafe)
                    {
                        SetCurrentMoveTipNames(lowTipNames, true);
                        result = _tipsComp.MoveAbsZ(lowTipNames, Enumerable.Repeat(param.SafeZ, lowTipAxes.Count()).ToArray(), 100);
                    }
                    else
                    {
                        SetCurrentMoveTipNames(axisSet.TipNames, true);
                        result = _tipsComp.MoveAbsZ(axisSet.TipNames, Enumerable.Repeat(param.SafeZ, axisSet.TipNames.Count()).ToArray(), 100);
                    }
                    if (!result)
                    {
                        hxResult.AlarmInfo = TextManager.GetAlarmTypeString(CommonAlarmType.Movement) + AlarmDescriptionManager.XMLDesc;
                        return hxResult;
                    }
                    // Each completed movement is followed by an interrupt check. A false return
                    // ends the method with the result that check supplies.
                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                        return hxResult;
                }

                // This gripper reading is replaced at the re-read inside the gripper block before
                // it is used for any decision.
                HXAxis gripperAxis = _grippersComp.Axes.First(o => o.Name == axisSet.GripperAxisName);
                float gripperPosition = gripperAxis.GetPosition();
                //判断Z轴是不是在安全高度
                float zPosition = _axesComp.Axes.First(o => o.Name == axisSet.ZName).GetPosition();
                if (zPosition > 0 && Math.Abs(zPosition) > 0.01)
                {
                    SetCurrentMoveAxisNames(new[] { axisSet.ZName }, true);
                    result = _axesComp.MoveTo(axisSet.ZName, 0, 100, true, 60);
                    if (!result)
                    {
                        hxResult.AlarmInfo = TextManager.GetAlarmTypeString(MotionAlarmType.Busy) + AlarmDescriptionManager.XMLDesc;
                        return hxResult;
                    }
                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                        return hxResult;
                }

                float gripperZPosition = _axesComp.Axes.First(o => o.Name == axisSet.GripperZName).GetPosition();
                HXGripper gripper = (HXGripper)_grippersComp.GetGripper(axisSet.Gripper);

                // Gripper preparation happens only when the target X is beyond the gripper's
                // RejectPosition. Below that, the gripper is left untouched.
                if (param.PositionX > gripper.RejectPosition)
                {
                    // When isGriped is false but the gripper reports an object in hand, the
                    // gripper axis is driven to 0 if it is more than 0.1 away from 0.
                    if (isGriped == false)
                    {
                        result = _grippersComp.CheckObjectInHand(axisSet.Gripper, false, out bool isHaveObj, true);
                        if (result && isHaveObj)
                        {
                            HXAxis axis = _grippersComp.Axes.First(o => o.Name == axisSet.GripperAxisName);
                            if (Math.Abs(axis.GetPosition()) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new[] { axisSet.GripperAxisName }, true);
                                result = _grippersComp.Move(axisSet.Gripper, 0, 100, 30, 10);
                                if (!result)
                                {
                                    hxResult.AlarmInfo = TextManager.GetAlarmTypeString(GripperAlarmType.OpenParkMountGripperError) + AlarmDescriptionManager.XMLDesc;
                                    return hxResult;
                                }
                                if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                                    return hxResult;
                            }
                        }
                    }

                    // The gripper Z axis is moved to the gripper's configured ZPosition when it
                    // differs by more than 0.01.
                    if (Math.Abs(gripperZPosition - gripper.ZPosition) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new[] { axisSet.GripperZName }, true);
                        result = _axesComp.MoveTo(axisSet.GripperZName, gripper.ZPosition, 100, true, 60);
                        if (!result)
                        {
                            hxResult.AlarmInfo = TextManager.GetAlarmTypeString(MotionAlarmType.Busy) + AlarmDescriptionManager.XMLDesc;
                            return hxResult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                            return hxResult;
                    }

                    // The gripper position is read again because the move to 0 above may have
                    // changed it since the first reading.
                    gripperPosition = gripperAxis.GetPosition();
                    // The gripper is moved to ObjectPosition only when it is more than 0.1 away.
                    // For example, 10.05 against 10.0 is left alone.
                    if (Math.Abs(gripperPosition - gripper.ObjectPosition) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new[] { axisSet.GripperAxisName }, true);
                        result = _grippersComp.MoveAbsolute(axisSet.Gripper, gripper.ObjectPosition, 100, 0, 60);
                        if (!result)
                        {
                            hxResult.AlarmInfo = TextManager.GetAlarmTypeString(GripperAlarmType.Busy) +
                                                 AlarmDescriptionManager.XMLDesc;
                            return hxResult;
                        }

                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                            return hxResult;
                    }
                }

                // Tip spacing is driven to WellSpacing only when the spacing axis differs by more
                // than 0.01. For example, 9.0 against 9.005 causes no move.
                float wellSpacing = param.WellSpacing;
                float spacingNowPos = _tipsComp.GetAxis(axisSet.SpacingAxisName).GetPosition();

                if (Math.Abs(spacingNowPos - wellSpacing) > 0.01)
                {
                    result = _tipsComp.MoveSpacing(wellSpacing, 100);
                    if (!result)
                    {
                        hxResult.AlarmInfo = TextManager.GetAlarmTypeString(MotionAlarmType.Busy) + AlarmDescriptionManager.XMLDesc;
                        return hxResult;
                    }
                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                        return hxResult;
                }

                // The XY move goes to the per-tip-derived X and mean Y calculated earlier, not the
                // raw request coordinates.
                SetCurrentMoveAxisNames(new[] { axisSet.XName, axisSet.YName }, true);
                result = _axesComp.MoveXYTo(axisSet.XName, axisSet.YName, param.PositionX,
                    param.PositionY, 100, true);
                if (!result)
                {
                    hxResult.AlarmInfo = TextManager.GetAlarmTypeString(MotionAlarmType.Busy) + AlarmDescriptionManager.XMLDesc;
                    return hxResult;
                }
                if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                    return hxResult;

                SetCurrentMoveAxisNames(null, true);
                // These speeds stay in effect for the premium and main aspirate steps. The mix
                // loop changes the tip velocity and restores these values when it finishes.
                result = _tipsComp.SetVelocity(tipNames, param.RoundSpeed, param.SpeedX, param.SpeedY);
                if (!result)
                {
                    hxResult.AlarmInfo = TextManager.GetAlarmTypeString(HxCpAlarmType.CommunicationFailed) + "速度设置失败";
                    return hxResult;
                }
                if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                    return hxResult;

                //aspirate  
                if (param.StartAspirateLiquidVolume && param.PremiumVolume > 0)
                {
                    SetCurrentMoveAxisNames(null, true);
                    result = _tipsComp.Aspirate(out tipErrors, tipNames, Enumerable.Repeat(param.PremiumVolume, tipNames.Count()).Select(o => o).ToArray(),
                        isShareTravelProcess: false, isEnabledPlunger: true);
                    if (!result)
                    {
                        hxResult.AlarmInfo = TextManager.GetAlarmTypeString(TipAlarmType.AspirateError) + AlarmDescriptionManager.XMLDesc;
                        return hxResult;
                    }
                    // The wait happens before the interrupt check, so an interrupt raised during
                    // PremiumDelay is noticed only after it ends.
                    Thread.Sleep(param.PremiumDelay);
                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                        return hxResult;
                }

                // liftOffset is used only on the canMoveSafe path of the first descent. It sets
                // how far above the safe heights all tips are parked.
                float liftOffset = 20f;
                // HasInvalidValue is checked here, after the XY move and any premium aspiration
                // have already run.
                if (param.HasInvalidValue)
                {
                    hxResult.AlarmInfo = TextManager.GetAlarmTypeString(TipAlarmType.ParameterError) + AlarmDescriptionManager.XMLDesc;
                    return hxResult;
                }

                // The first descent goes to the mix aspirate height when mixing is active,
                // otherwise to the per-tip aspirate heights. Active mixing with a mode other than
                // 1 or 2 is refused.
                float[] enterZs = param.AspirateZList;
                if (param.MixAspiratePosMode == 1)
                {
                    // The mix entry height is one scalar value repeated for every tip, taken from
                    // BottomZ or TopZ. The mix loop uses the per-tip bottomZs and topZs instead.
                    enterZs = param.IsMix && param.MixVolume > 0 && param.MixCount > 0
                        ? Enumerable.Repeat(param.BottomZ + param.MixAspirateOffset, tipNames.Count()).ToArray()
                        : param.AspirateZList;
                }
                else if (param.MixAspiratePosMode == 2)
                {
                    enterZs = param.IsMix && param.MixVolume > 0 && param.MixCount > 0
                        ? Enumerable.Repeat(param.TopZ - param.MixAspirateOffset, tipNames.Count()).ToArray()
                        : param.AspirateZList;
                }
                else if (param.IsMix && param.MixVolume > 0 && param.MixCount > 0)
                {
                    hxResult.AlarmInfo = TextManager.GetAlarmTypeString(TipAlarmType.ParameterError) + AlarmDescriptionManager.XMLDesc;
                    return hxResult;
                }

                // There are three outcomes. If safe, the selected tips go straight to enterZs at
                // OffsetComeSpeed. If canMoveSafe, all tips first go to safeZ - 20 at speed 100,
                // for example 60 becomes 40, and the selected tips then go to safeZ. Otherwise the
                // call fails.
                _tipsComp.CheckSafeMoveZ(tipNames, enterZs, out isSafe, out unsafeTipIndexes, out canMoveSafe, out safeZ);
                if (isSafe)
                {
                    SetCurrentMoveTipNames(tipNames, true);
                    result = _tipsComp.MoveAbsZ(tipNames, enterZs, (int)param.OffsetComeSpeed);
                }
                else if (canMoveSafe)
                {
                    SetCurrentMoveTipNames(axisSet.TipNames, true);
                    result = _tipsComp.MoveAbsZ(axisSet.TipNames, safeZ.Select(o => o - liftOffset).ToArray(), 100);
                    if (!result)
                    {
                        hxResult.AlarmInfo = TextManager.GetAlarmTypeString(CommonAlarmType.Movement) + AlarmDescriptionManager.XMLDesc;
                        return hxResult;
                    }
                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                        return hxResult;
                    SetCurrentMoveTipNames(tipNames, true);
                    // On this path the selected tips finish at the safe heights CheckSafeMoveZ
                    // returned, not at enterZs.
                    result = _tipsComp.MoveAbsZ(tipNames, safeZ, (int)param.OffsetComeSpeed);
                }
                else
                {
                    hxResult.AlarmInfo = TextManager.GetAlarmTypeString(CommonAlarmType.Movement) + AlarmDescriptionManager.XMLDesc + "," + TextManager.GetAlarmTypeString(AlarmCodeType.Tip);
                    return hxResult;
                }

                if (!result)
                {
                    hxResult.AlarmInfo = TextManager.GetAlarmTypeString(CommonAlarmType.Movement) + AlarmDescriptionManager.XMLDesc;
                    return hxResult;
                }

                if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                    return hxResult;

                #region 多混
                // velocityNow remembers the last mix speed sent so SetVelocity is skipped when the
                // speed is unchanged. Starting at 0 means the first cycle always sets a nonzero
                // speed.
                float velocityNow = 0;
                // Mixing runs only when it is enabled and both the volume and the cycle count are
                // positive. A count of 0 skips the whole block.
                if (param.IsMix && param.MixVolume > 0 && param.MixCount > 0)
                {
                    // Each cycle may move to the mix aspirate height, sets the aspirate speed,
                    // aspirates MixVolume, may move to the mix dispense height, sets the dispense
                    // speed and dispenses MixVolume.
                    for (int i = 0; i < param.MixCount; i++)
                    {
                        //skip interval on first time
                        if (param.MixAspirateOffset != 0 &&
                            (param.MixAspiratePosMode != param.MixDispensePosMode || param.MixAspirateOffset != param.MixDispenseOffset) && i != 0)
                        {
                            // Aspirate heights are per tip. With bottomZs {80.2, 80.5} and offset
                            // 3 they become {83.2, 83.5}. When MixAspirateOffset is 0 no move
                            // happens, so later cycles aspirate wherever the previous dispense
                            // left the tips.
                            float[] mixAspirateZs = param.AspirateZList;
                            if (param.MixAspiratePosMode == 1)
                            {
                                mixAspirateZs = bottomZs.Select(o => o + param.MixAspirateOffset).ToArray();
                            }
                            else if (param.MixAspiratePosMode == 2)
                            {
                                mixAspirateZs = topZs.Select(o => o - param.MixAspirateOffset).ToArray();
                            }
                            else
                            {
                                hxResult.AlarmInfo = TextManager.GetAlarmTypeString(TipAlarmType.ParameterError) + AlarmDescriptionManager.XMLDesc;
                                return hxResult;
                            }

                            // Unlike the first descent, this canMoveSafe path sends all tips
                            // straight to the returned safe heights without the 20 lift step.
                            _tipsComp.CheckSafeMoveZ(tipNames, mixAspirateZs, out isSafe, out unsafeTipIndexes, out canMoveSafe, out safeZ);
                            if (isSafe)
                            {
                                SetCurrentMoveTipNames(tipNames, true);
                                result = _tipsComp.MoveAbsZ(tipNames, mixAspirateZs, 100);
                            }
                            else if (canMoveSafe)
                            {
                                SetCurrentMoveTipNames(axisSet.TipNames, true);
                                result = _tipsComp.MoveAbsZ(axisSet.TipNames, safeZ, 100);
                            }
                            else
                            {
                                hxResult.AlarmInfo = TextManager.GetAlarmTypeString(CommonAlarmType.Movement) + AlarmDescriptionManager.XMLDesc + "," + TextManager.GetAlarmTypeString(AlarmCodeType.Tip);
                                return hxResult;
                            }

                            if (!result)
                            {
                                hxResult.AlarmInfo = TextManager.GetAlarmTypeString(CommonAlarmType.Movement) + AlarmDescriptionManager.XMLDesc;
                                return hxResult;
                            }

                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                                return hxResult;
                        }
                        // The aspirate speed is sent with zero X and Y speeds. A failure is
                        // reported as an over-range parameter.
                        if (velocityNow != param.mixAspirateSpeed)
                        {
                            SetCurrentMoveAxisNames(null, true);
                            result = _tipsComp.SetVelocity(tipNames, param.mixAspirateSpeed, 0, 0);
                            if (!result)
                            {
                                hxResult.AlarmInfo = TextManager.GetAlarmTypeString(HxCpAlarmType.OverRangeParameter) + "速度设置失败";
                                return hxResult;
                            }

                            velocityNow = param.mixAspirateSpeed;
                        }
                        SetCurrentMoveAxisNames(tipNames, true);
                        // MixVolume is drawn by every selected tip, and only this aspirate is
                        // given the tip names for move tracking.
                        result = _tipsComp.Aspirate(out tipErrors, tipNames,
                        Enumerable.Repeat(param.MixVolume, tipNames.Count()).ToArray(),
                        isShareTravelProcess: false, isEnabledPlunger: true);

                        if (!result)
                        {
                            hxResult.AlarmInfo = TextManager.GetAlarmTypeString(TipAlarmType.AspirateError) + AlarmDescriptionManager.XMLDesc;
                            return hxResult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                            return hxResult;

                        // The move to the dispense height has no first-cycle skip. It runs in
                        // every cycle when MixDispenseOffset is nonzero and the two mix heights
                        // differ.
                        if (param.MixDispenseOffset != 0 &&
                            (param.MixAspiratePosMode != param.MixDispensePosMode || !(param.MixAspirateOffset == param.MixDispenseOffset)))
                        {
                            float[] mixDispenseZs = param.AspirateZList;
                            if (param.MixDispensePosMode == 1)
                            {
                                mixDispenseZs = bottomZs.Select(o => o + param.MixDispenseOffset).ToArray();
                            }
                            else if (param.MixDispensePosMode == 2)
                            {
                                mixDispenseZs = topZs.Select(o => o - param.MixDispenseOffset).ToArray();
                            }
                            else
                            {
                                hxResult.AlarmInfo = TextManager.GetAlarmTypeString(TipAlarmType.ParameterError) + AlarmDescriptionManager.XMLDesc;
                                return hxResult;
                            }
                            _tipsComp.CheckSafeMoveZ(tipNames, mixDispenseZs, out isSafe, out unsafeTipIndexes, out canMoveSafe, out safeZ);
                            if (isSafe)
                            {
                                SetCurrentMoveTipNames(tipNames, true);
                                result = _tipsComp.MoveAbsZ(tipNames, mixDispenseZs, 100);
                            }
                            else if (canMoveSafe)
                            {
                                SetCurrentMoveTipNames(axisSet.TipNames, true);
                                result = _tipsComp.MoveAbsZ(axisSet.TipNames, safeZ, 100);
                            }
                            else
                            {
                                hxResult.AlarmInfo = TextManager.GetAlarmTypeString(CommonAlarmType.Movement) + AlarmDescriptionManager.XMLDesc + "," + TextManager.GetAlarmTypeString(AlarmCodeType.Tip);
                                return hxResult;
                            }

                            if (!result)
                            {
                                hxResult.AlarmInfo = TextManager.GetAlarmTypeString(CommonAlarmType.Movement) + AlarmDescriptionManager.XMLDesc;
                                return hxResult;
                            }

                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                                return hxResult;
                        }

                        // Switching between aspirate and dispense speeds each cycle means
                        // SetVelocity is sent twice per cycle whenever the two speeds differ.
                        if (velocityNow != param.mixDispenseSpeed)
                        {
                            SetCurrentMoveAxisNames(null, true);
                            result = _tipsComp.SetVelocity(tipNames, param.mixDispenseSpeed, 0, 0);
                            if (!result)
                            {
                                hxResult.AlarmInfo = TextManager.GetAlarmTypeString(HxCpAlarmType.OverRangeParameter) + "速度设置失败";
                                return hxResult;
                            }

                            velocityNow = param.mixDispenseSpeed;
                        }
                        SetCurrentMoveAxisNames(null, true);
                        // The same MixVolume is returned, so each cycle leaves the tip volume
                        // where it was before the cycle.
                        result = _tipsComp.Dispense(out tipErrors, tipNames,
                            Enumerable.Repeat(param.MixVolume, tipNames.Count()).ToArray(), null, false);
                        if (!result)
                        {
                            hxResult.AlarmInfo = TextManager.GetAlarmTypeString(TipAlarmType.DispenseError) + AlarmDescriptionManager.XMLDesc;
                            return hxResult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                            return hxResult;
                    }
                    // The round and XY speeds set before aspiration are restored so the main
                    // aspirate does not run at a mix speed.
                    SetCurrentMoveAxisNames(null, true);
                    result = _tipsComp.SetVelocity(tipNames, param.RoundSpeed, param.SpeedX, param.SpeedY);
                    if (!result)
                    {
                        hxResult.AlarmInfo = TextManager.GetAlarmTypeString(HxCpAlarmType.CommunicationFailed) + "速度设置失败";
                        return hxResult;
                    }
                }
                #endregion

                // Main-aspirate volumes are built per tip from its volume plus any positive jet
                // and excess volumes. Tips with a total of 0 are left out.
                List<string> noMixedTipNames = new List<string>();
                List<float> noMixedLiquids = new List<float>();
                float clearFloatVolumeNoMixed = 0;
                if (param.IsJet && param.JetLiquidVolume > 0)
                    clearFloatVolumeNoMixed += param.JetLiquidVolume;
                if (param.IsExcess && param.ExcessVolume > 0)
                    clearFloatVolumeNoMixed += param.ExcessVolume;
                for (int j = 0; j < param.TipIds.Length; j++)
                {
                    // For example, Volumes {50, 0} with jet 5 gives {55, 5} for both tips. With no
                    // extras only the first tip is listed, with 50.
                    if (param.Volumes[j] + clearFloatVolumeNoMixed > 0)
                    {
                        noMixedTipNames.Add(axisSet.TipNames[param.TipIds[j] - 1]);
                        noMixedLiquids.Add(param.Volumes[j] + clearFloatVolumeNoMixed);
                    }
                }

                // The block runs only when at least one tip has a positive main volume to draw.
                if (noMixedTipNames != null && noMixedTipNames.Count > 0)
                {
                    // Every selected tip is moved to its aspirate height, including tips with
                    // nothing to draw. This move uses OffsetComeSpeed on both paths.
                    _tipsComp.CheckSafeMoveZ(tipNames, param.AspirateZList, out isSafe, out unsafeTipIndexes,
                        out canMoveSafe, out safeZ);
                    if (isSafe)
                    {
                        SetCurrentMoveTipNames(tipNames, true);
                        result = _tipsComp.MoveAbsZ(tipNames, param.AspirateZList, (int)param.OffsetComeSpeed);
                    }
                    else if (canMoveSafe)
                    {
                        SetCurrentMoveTipNames(axisSet.TipNames, true);
                        result = _tipsComp.MoveAbsZ(axisSet.TipNames, safeZ, (int)param.OffsetComeSpeed);
                    }
                    else
                    {
                        hxResult.AlarmInfo = TextManager.GetAlarmTypeString(CommonAlarmType.Movement) + AlarmDescriptionManager.XMLDesc + "," + TextManager.GetAlarmTypeString(AlarmCodeType.Tip);
                        return hxResult;
                    }

                    if (!result)
                    {
                        hxResult.AlarmInfo = TextManager.GetAlarmTypeString(CommonAlarmType.Movement) + AlarmDescriptionManager.XMLDesc;
                        return hxResult;
                    }

                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                        return hxResult;

                    SetCurrentMoveAxisNames(null, true);
                    // Only the tips with a positive total aspirate, each by its own amount.
                    result = _tipsComp.Aspirate(out tipErrors, noMixedTipNames, noMixedLiquids.Select(o => o).ToArray()
                        , isShareTravelProcess: false, isEnabledPlunger: true);

                    if (!result)
                    {
                        hxResult.AlarmInfo = TextManager.GetAlarmTypeString(TipAlarmType.AspirateError) + AlarmDescriptionManager.XMLDesc;
                        return hxResult;
                    }
                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                        return hxResult;
                    // AspirateDelay is waited after the interrupt check, while the tips are still
                    // at the aspirate height.
                    Thread.Sleep(param.AspirateDelay);
                }

                // When excess volume is set, tips rise by ExcessZOffset, for example Z 90 with
                // offset 5 goes to 85, and then every selected tip dispenses ExcessVolume.
                // Failures here are reported as RemoveError.
                if (param.IsExcess && param.ExcessVolume > 0)
                {
                    _tipsComp.CheckSafeMoveZ(tipNames, param.AspirateZList.Select(o => o - param.ExcessZOffset).ToArray(), out isSafe, out unsafeTipIndexes,
                        out canMoveSafe, out safeZ);
                    if (isSafe)
                    {
                        SetCurrentMoveTipNames(tipNames, true);
                        result = _tipsComp.MoveAbsZ(tipNames, param.AspirateZList.Select(o => o - param.ExcessZOffset).ToArray(), param.OffsetSpeed);
                    }
                    else if (canMoveSafe)
                    {
                        SetCurrentMoveTipNames(axisSet.TipNames, true);
                        result = _tipsComp.MoveAbsZ(axisSet.TipNames, safeZ, param.OffsetSpeed);
                    }
                    else
                    {
                        hxResult.AlarmInfo = TextManager.GetAlarmTypeString(TipAlarmType.RemoveError) + AlarmDescriptionManager.XMLDesc + "," + TextManager.GetAlarmTypeString(AlarmCodeType.Tip);
                        return hxResult;
                    }

                    if (!result)
                    {
                        hxResult.AlarmInfo = TextManager.GetAlarmTypeString(TipAlarmType.RemoveError) + AlarmDescriptionManager.XMLDesc;
                        return hxResult;
                    }

                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                        return hxResult;

                    SetCurrentMoveAxisNames(null, true);
                    result = _tipsComp.Dispense(out tipErrors, tipNames,
                        Enumerable.Repeat(param.ExcessVolume, tipNames.Count()).ToArray(), null, false);
                    if (!result)
                    {
                        hxResult.AlarmInfo = TextManager.GetAlarmTypeString(TipAlarmType.DispenseError) + AlarmDescriptionManager.XMLDesc;
                        return hxResult;
                    }
                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                        return hxResult;
                }

                // Touch-off moves the tips to aspirate Z minus TouchOffZOffset, then pushes the
                // arm by TouchOffOffset in the chosen direction, waits TouchOffDelay, and moves
                // back by the same amount.
                if (param.IsTouchOff)
                {
                    _tipsComp.CheckSafeMoveZ(tipNames, param.AspirateZList.Select(o => o - param.TouchOffZOffset).ToArray(), out isSafe, out unsafeTipIndexes, out canMoveSafe, out safeZ);
                    if (isSafe)
                    {
                        SetCurrentMoveTipNames(tipNames, true);
                        result = _tipsComp.MoveAbsZ(tipNames, param.AspirateZList.Select(o => o - param.TouchOffZOffset).ToArray(), param.OffsetSpeed);
                    }
                    else if (canMoveSafe)
                    {
                        SetCurrentMoveTipNames(axisSet.TipNames, true);
                        result = _tipsComp.MoveAbsZ(axisSet.TipNames, safeZ, param.OffsetSpeed);
                    }
                    else
                    {
                        hxResult.AlarmInfo = TextManager.GetAlarmTypeString(TipAlarmType.RemoveError) + AlarmDescriptionManager.XMLDesc + "," + TextManager.GetAlarmTypeString(AlarmCodeType.Tip);
                        return hxResult;
                    }

                    if (!result)
                    {
                        hxResult.AlarmInfo = TextManager.GetAlarmTypeString(TipAlarmType.RemoveError) + AlarmDescriptionManager.XMLDesc;
                        return hxResult;
                    }

                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                        return hxResult;

                    // These are relative moves, so each case returns the arm to where it started.
                    // A position outside 1 to 4 does only the Z move.
                    switch (param.TouchOffPosition)
                    {
                        // Position 1 goes +X and then back.
                        case 1:
                            SetCurrentMoveAxisNames(new[] { axisSet.XName }, true);
                            result = _axesComp.Move(axisSet.XName, param.TouchOffOffset,
                                   param.OffsetSpeed, true);
                            if (!result)
                            {
                                hxResult.AlarmInfo = TextManager.GetAlarmTypeString(MotionAlarmType.Busy) + AlarmDescriptionManager.XMLDesc;
                                return hxResult;
                            }
                            Thread.Sleep(param.TouchOffDelay);
                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                                return hxResult;
                            SetCurrentMoveAxisNames(new[] { axisSet.XName }, true);
                            result = _axesComp.Move(axisSet.XName, -param.TouchOffOffset,
                                   param.OffsetSpeed, true);
                            if (!result)
                            {
                                hxResult.AlarmInfo = TextManager.GetAlarmTypeString(MotionAlarmType.Busy) + AlarmDescriptionManager.XMLDesc;
                                return hxResult;
                            }

                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                                return hxResult;
                            break;
                        // Position 2 goes -X and then back.
                        case 2:
                            SetCurrentMoveAxisNames(new[] { axisSet.XName }, true);
                            result = _axesComp.Move(axisSet.XName, -param.TouchOffOffset,
                                   param.OffsetSpeed, true);
                            if (!result)
                            {
                                hxResult.AlarmInfo = TextManager.GetAlarmTypeString(MotionAlarmType.Busy) + AlarmDescriptionManager.XMLDesc;
                                return hxResult;
                            }
                            Thread.Sleep(param.TouchOffDelay);
                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                                return hxResult;
                            SetCurrentMoveAxisNames(new[] { axisSet.XName }, true);
                            result = _axesComp.Move(axisSet.XName, param.TouchOffOffset,
                                   param.OffsetSpeed, true);
                            if (!result)
                            {
                                hxResult.AlarmInfo = TextManager.GetAlarmTypeString(MotionAlarmType.Busy) + AlarmDescriptionManager.XMLDesc;
                                return hxResult;
                            }

                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                                return hxResult;
                            break;
                        // Position 3 goes +Y and then back.
                        case 3:
                            SetCurrentMoveAxisNames(new[] { axisSet.YName }, true);
                            result = _axesComp.Move(axisSet.YName, param.TouchOffOffset,
                                   param.OffsetSpeed, true);
                            if (!result)
                            {
                                hxResult.AlarmInfo = TextManager.GetAlarmTypeString(MotionAlarmType.Busy) + AlarmDescriptionManager.XMLDesc;
                                return hxResult;
                            }
                            Thread.Sleep(param.TouchOffDelay);
                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                                return hxResult;
                            SetCurrentMoveAxisNames(new[] { axisSet.YName }, true);
                            result = _axesComp.Move(axisSet.YName, -param.TouchOffOffset,
                                   param.OffsetSpeed, true);
                            if (!result)
                            {
                                hxResult.AlarmInfo = TextManager.GetAlarmTypeString(MotionAlarmType.Busy) + AlarmDescriptionManager.XMLDesc;
                                return hxResult;
                            }

                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                                return hxResult;
                            break;
                        // Position 4 goes -Y and then back.
                        case 4:
                            SetCurrentMoveAxisNames(new[] { axisSet.YName }, true);
                            result = _axesComp.Move(axisSet.YName, -param.TouchOffOffset,
                                   param.OffsetSpeed, true);
                            if (!result)
                            {
                                hxResult.AlarmInfo = TextManager.GetAlarmTypeString(MotionAlarmType.Busy) + AlarmDescriptionManager.XMLDesc;
                                return hxResult;
                            }
                            Thread.Sleep(param.TouchOffDelay);
                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                                return hxResult;
                            SetCurrentMoveAxisNames(new[] { axisSet.YName }, true);
                            result = _axesComp.Move(axisSet.YName, param.TouchOffOffset,
                                   param.OffsetSpeed, true);
                            if (!result)
                            {
                                hxResult.AlarmInfo = TextManager.GetAlarmTypeString(MotionAlarmType.Busy) + AlarmDescriptionManager.XMLDesc;
                                return hxResult;
                            }

                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                                return hxResult;
                            break;
                    }
                }

                // The final lift returns the tips to SafeZ. When only a whole-set move is allowed,
                // every tip in the set is raised to SafeZ rather than to the safeZ values
                // returned.
                _tipsComp.CheckSafeMoveZ(tipNames, Enumerable.Repeat(param.SafeZ, tipNames.Count()).ToArray(), out isSafe, out unsafeTipIndexes, out canMoveSafe, out safeZ);
                if (isSafe)
                {
                    SetCurrentMoveTipNames(tipNames, true);
                    result = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.SafeZ, tipNames.Count()).ToArray(), 100);
                }
                else if (canMoveSafe)
                {
                    SetCurrentMoveTipNames(axisSet.TipNames, true);
                    result = _tipsComp.MoveAbsZ(axisSet.TipNames, Enumerable.Repeat(param.SafeZ, axisSet.TipNames.Length).ToArray(), 100);
                }
                else
                {
                    hxResult.AlarmInfo = TextManager.GetAlarmTypeString(CommonAlarmType.Movement) + AlarmDescriptionManager.XMLDesc;
                    return hxResult;
                }

                if (!result)
                {
                    hxResult.AlarmInfo = TextManager.GetAlarmTypeString(CommonAlarmType.Movement) + AlarmDescriptionManager.XMLDesc;
                    return hxResult;
                }

                if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                    return hxResult;

                /*后混+空气*/
                if (param.IsEnteringLiquid && param.EnteringLiquidVolume > 0)
                {
                    SetCurrentMoveAxisNames(null, true);
                    // The entering-liquid volume is drawn after the lift, with the tips at SafeZ,
                    // and is followed by EnteringLiquidDelay.
                    result = _tipsComp.Aspirate(out tipErrors, tipNames, Enumerable.Repeat(param.EnteringLiquidVolume, tipNames.Count()).Select(o => o).ToArray(), isShareTravelProcess: false, isEnabledPlunger: true);
                    if (!result)
                    {
                        hxResult.AlarmInfo = TextManager.GetAlarmTypeString(TipAlarmType.AspirateError) + AlarmDescriptionManager.XMLDesc;
                        return hxResult;
                    }

                    Thread.Sleep(param.EnteringLiquidDelay);
                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                        return hxResult;
                }

                //Finished
                hxResult.Result = result ? ResultType.Success : ResultType.Fail;
                // Every failure has already returned, so result is true here. AlarmCode is cleared
                // only on success.
                if(result)
                    hxResult.AlarmCode = AlarmCodeType.None;
                return hxResult;
            }
            catch (Exception e)
            {
                // Any exception becomes a failed result whose AlarmInfo holds the exception text.
                // Result stays Fail from the initializer.
                hxResult.AlarmInfo = e.ToString();
                return hxResult;
            }
            finally
            {
                // Cancelling first signals KeepUpOrDownTip to stop. Task.Dispose throws
                // InvalidOperationException when the task has not finished, and the empty catch
                // absorbs that.
                cancelToken.Cancel();
                try
                {
                    keepUpOrDownTipTask?.Dispose();
                }
                catch (Exception)
                {
                }
                // The final result is logged on every exit, including early returns and caught
                // exceptions.
                DriverLibrary.Logger.Log("Aspirate result: " + JsonConvert.SerializeObject(hxResult));
            }
        }
    }
}
