/*
 * Runs one aspirate cycle on one pipetting arm. It validates the machine state and every
 * parameter, range-checks each target position before anything moves, and confirms a tip is
 * mounted. It then clears the arm's path and travels to the container. After that it can draw
 * leading air, mix by repeated aspirate and dispense, and draw the main volume with an optional
 * trailing air gap or extra liquid. An optional sideways touch can follow before it withdraws.
 * Each motion is preceded by SetCurrentMoveAxisNames and followed by an interrupt check, and the
 * first failure returns at once with a Fail result and a localized AlarmInfo.
 */
using System; 
 using System.Collections.Generic; 
 using System.Linq; 
 using System.Threading; 
 using System.Threading.Tasks; 
 using System.Runtime.CompilerServices; 
  
 using DriverLibrary; 
 using DriverManager; 
  
 namespace DriverLib.Engine 
 { 
     public partial class MachineBase : Singleton<MachineBase>, IDisposable 
     { 
         
         /// <summary> 
         /// 吸取 
         /// </summary> 
         /// <param name="param"></param> 
         /// <returns></returns> 
         [MethodImpl(MethodImplOptions.NoInlining)] 
         virtual public HxResult Aspirate(AspirateMParam param) 
         { 
             // The result starts as Fail with the operation text. Every early return below hands
             // back this Fail object with only AlarmInfo filled in, and only the last step of the
             // try block can turn it into Success.
             SetLanguage(); 
             HxResult hxResult = new HxResult() 
             { 
                 Information = $"{GetLanguageInfo(5706)}.{param.ToString()}", 
                 Result = ResultType.Fail, 
             }; 
  
             // stepOk and found are reused by every device call in turn. Each call overwrites
             // them, so a value is only meaningful straight after the call that set it.
             bool stepOk = false; 
             bool found = false; 
             AlarmCodeType alarmCode = AlarmCodeType.NONE; 
             Task task = null; 
             // The token source exists only so the finally block can cancel the background light
             // command started further down.
             CancellationTokenSource cts = new CancellationTokenSource(); 
             // The shared currentInterruptCammand is reset to None at the start of every call,
             // before any check or motion runs.
             currentInterruptCammand = InterruptCammand.None; 
             LogHelper.LogInfo($"{GetLanguageInfo(5706)}.{param.ToString()}"); 
             try 
             { 
                 // The guards run in a fixed order: model, connection, initialization, homing,
                 // then emergency stop. The first one that fails decides the AlarmInfo.
                 if (Model != ModelType.Choice && Model != ModelType.X1 && Model != ModelType.Lite_Choice && Model != ModelType.T200) { hxResult.AlarmInfo = GetLanguageInfo(2108); return hxResult; } 
                 if (!Connected) { hxResult.AlarmInfo = GetConnectInfo(); return hxResult; } 
                 if (!isInitialize) { hxResult.AlarmInfo = GetLanguageInfo(2101); return hxResult; } 
                 if (!isHome) { hxResult.AlarmInfo = GetLanguageInfo(2102); return hxResult; } 
                 if (isEMGStop) { hxResult.AlarmInfo = GetLanguageInfo(2103); return hxResult; } 
                 // FindIndex gives a zero-based position, so adding one makes it one-based. For
                 // example, ArmIds [A, B] with ArmId B gives 2, and an id that is not in ArmIds
                 // gives 0. The guard that follows rejects a null entry or an index above ArmNum.
                 int armIndex = ArmIds.FindIndex(e => e == param.ArmId) + 1; 
                 AxisSet Arm = _axesComp[armIndex] as AxisSet; 
                 if (Arm == null || armIndex > ArmNum) { hxResult.AlarmInfo = GetLanguageInfo(2104); return hxResult; } 
                 // On Z a smaller value is higher up, so the travel height must not lie below the
                 // liquid height. Empty 20 with liquid 50 passes, and empty 60 with liquid 50 is
                 // rejected.
                 if (param.EmptyLiquidHeigth > param.LiquidHeigth) { hxResult.AlarmInfo = GetLanguageInfo(2105); return hxResult; } 
                 // Only negative amounts are rejected, so zero volumes pass and just skip their
                 // pump steps later.
                 if (param.AspirateVolume < 0 || param.AspirateBeforeAirHeigth < 0 || param.AspirateBeforeLiquidHeigth < 0 || param.JiuGujiaVolume < 0) { hxResult.AlarmInfo = GetLanguageInfo(2106); return hxResult; } 
                 // Leading extras (before air or before liquid) and trailing extras (after air or
                 // after liquid) cannot be combined. Any flag from the first pair together with
                 // any flag from the second pair fails here.
                 if ((param.IsAspirateBeforeAir || param.IsAspirateBeforeLiquid) && (param.IsAspirateAfterAir || param.IsAspirateAfterLiquid)) { hxResult.AlarmInfo = GetLanguageInfo(2107); return hxResult; } 
                 float armXinitial = GetAxisCurrentStatus(_axesComp.Axes.First(x => x.Axis == Arm.XName)).Position; 
                 // The arm's current X is read live, and a reading below -10 stops the call before
                 // any motion.
                 if (armXinitial < -10) { hxResult.AlarmInfo = GetLanguageInfo(2112); return hxResult; } 
                 if (param.TransportSpeed <= 0 || param.ZMoveSpeed <= 0 || param.EndSpeed <= 0) { hxResult.AlarmInfo = GetLanguageInfo(5748); return hxResult; } 
                 // HorizontalSpeed must be positive only when a step that uses it will run, namely
                 // the horizontal touch or the lift for extra trailing liquid.
                 if (param.AspirateSpeed <= 0 || param.ZMoveSpeedAfterPumpingLiquid <= 0 || ((param.IsHorizontal || (param.IsAspirateAfterLiquid && param.AspirateAfterLiquidHeigth != 0)) && param.HorizontalSpeed <= 0)) { hxResult.AlarmInfo = GetLanguageInfo(5428); return hxResult; } 

                 // Every position this call may command is collected here and range-checked in one
                 // go, so an out-of-range target fails before the first axis moves.
                 List<AxisPos> axisPosList = new List<AxisPos>(); 
                 axisPosList.Add(new AxisPos(Arm.XName, param.ContainerX)); 
                 axisPosList.Add(new AxisPos(Arm.YName, param.ContainerY)); 
                 axisPosList.Add(new AxisPos(Arm.ZName, param.EmptyLiquidHeigth)); 

                 axisPosList.Add(new AxisPos(Arm.ZName, param.LiquidHeigth)); 

                 // The plunger entries are pump amounts. This first one covers the mixing volume
                 // drawn by each mixing aspirate.
                 axisPosList.Add(new AxisPos(Arm.PName, param.JiuGujiaVolume)); 

                 // The same three-part mixing test (JiuGujia on, positive volume, positive count)
                 // recurs at every mixing step below. When it is false, no mixing height is
                 // checked or visited.
                 if (param.JiuGujia && param.JiuGujiaVolume > 0 && param.JiuGujiaNum > 0) 
                 { 
                     if (param.Direction==1) 
                         axisPosList.Add(new AxisPos(Arm.ZName, param.JiuGujiaUpHeigth + param.EveryMove)); 
                     else if (param.Direction==2) 
                         axisPosList.Add(new AxisPos(Arm.ZName, param.JiuGujiaDownHeigth - param.EveryMove)); 
                     if (param.Direction2 == 1) 
                         axisPosList.Add(new AxisPos(Arm.ZName, param.JiuGujiaUpHeigth + param.EveryMove2)); 
                     else if (param.Direction2 == 2) 
                         axisPosList.Add(new AxisPos(Arm.ZName, param.JiuGujiaDownHeigth - param.EveryMove2)); 
                 } 


                 // The plunger total is the sum of the main volume and every enabled extra. For
                 // example, a volume of 100 with 5 of leading air gives 105. Trailing extras are
                 // added the same way, but leading and trailing can never both be present.
                 float axisZ = param.AspirateVolume; 
                 if (param.IsAspirateBeforeAir) axisZ += param.AspirateBeforeAirHeigth; 
                 if (param.IsAspirateBeforeLiquid) axisZ += param.AspirateBeforeLiquidHeigth; 
                 if (param.IsAspirateAfterAir) axisZ += param.AspirateAfterAirHeigth; 
                 if (param.IsAspirateAfterLiquid) axisZ += param.AspirateAfterLiquidHeigth; 
                 axisPosList.Add(new AxisPos(Arm.PName, axisZ)); 

                 // The horizontal touch's far point is checked as an absolute coordinate on the
                 // axis it will move. Directions 1 and 2 use X, 3 and 4 use Y, and any other value
                 // adds nothing.
                 if (param.IsHorizontal) 
                 { 
                     float axisGx = 0; 
                     switch (param.HorizontalDirection) 
                     { 
                         case 1: 
                             axisGx = param.ContainerX + param.HorizontalDistance; 
                             axisPosList.Add(new AxisPos(Arm.XName, axisGx)); 
                             break; 
                         case 2: 
                             axisGx = param.ContainerX - param.HorizontalDistance; 
                             axisPosList.Add(new AxisPos(Arm.XName, axisGx)); 
                             break; 
                         case 3: 
                             axisGx = param.ContainerY + param.HorizontalDistance; 
                             axisPosList.Add(new AxisPos(Arm.YName, axisGx)); 
                             break; 
                         case 4: 
                             axisGx = param.ContainerY - param.HorizontalDistance; 
                             axisPosList.Add(new AxisPos(Arm.YName, axisGx)); 
                             break; 
                     } 
                 } 

                 // This last plunger entry is the mixing volume plus the leading air when that air
                 // is enabled.
                 axisPosList.Add(new AxisPos(Arm.PName, param.IsAspirateBeforeAir ? param.AspirateBeforeAirHeigth + param.JiuGujiaVolume : param.JiuGujiaVolume)); 

                 // The helper writes its own result through the out argument. When it returns
                 // false, that result, with its alarm, is returned unchanged.
                 if (!CheckAxisPosIsInRange(axisPosList, hxResult, out hxResult)) return hxResult; 

                 // The pipetting axis must report a mounted tip. Both a failed query and a query
                 // that finds no tip abort with the same message.
                 stepOk = _tipsComp.CheckTipMound(Arm.PName, true, ref found); 
                 if (!stepOk || !found) 
                 { 
                     hxResult.AlarmInfo = GetLanguageInfo(2111); 
                     return hxResult; 
                 } 


                 // The light command runs alongside the motions and is never awaited. The token
                 // passed here only stops it from starting if cancellation comes first, and a
                 // missing or disconnected liquid system makes it do nothing.
                 task = Task.Factory.StartNew(() => 
                 { 
                     if (_liquidSystemComp != null && _liquidSystemComp.Connected) 
                         _liquidSystemComp.LightChartOperationCmd4IO(param.IOJugState, "count0"); 
                 }, cts.Token); 

                 SetCurrentMoveAxisNames(new string[] { Arm.ZName }, true); 
                 // If Z sits lower than the travel height by more than 0.01, it is raised first.
                 // That way the later X and Y moves start with the tip no lower than
                 // EmptyLiquidHeigth.
                 float axisZnow = GetAxisCurrentStatus(_axesComp.Axes.First(x => x.Axis == Arm.ZName)).Position; 
                 if (axisZnow > param.EmptyLiquidHeigth && Math.Abs(axisZnow - param.EmptyLiquidHeigth) > 0.01) 
                 { 
                     SetCurrentMoveAxisNames(new string[] { Arm.ZName }, true); 
                     stepOk = _axesComp.MoveAbs(Arm.ZName, param.EmptyLiquidHeigth, 100, true, 60); 
                     if (!stepOk) 
                     { 
                         hxResult.AlarmInfo = GetLanguageInfo(2113); 
                         return hxResult; 
                     } 
                     if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult; 
                 } 

                 // Choice and X1 also position the gripper, while Lite_Choice and T200 only park
                 // X.
                 if (Model == ModelType.X1 || Model == ModelType.Choice) 
                 { 
                     var gripperMoveAxis = _grippersComp.Axes.First(x => x.Axis == Arm.GripperName); 
                     var gripperAxisPosBeforeFetchTip = GetAxisCurrentStatus(gripperMoveAxis).Position; 


                     var yAxis = _axesComp.Axes.First(x => x.Axis == Arm.YName); 
                     float axisYinitial = GetAxisCurrentStatus(yAxis).Position; 
                     // A live Y reading above 0.01 makes this branch drive X back to 0 before the
                     // combined X and Y travel.
                     if (axisYinitial > 0 && Math.Abs(axisYinitial) > 0.01) 
                     { 
                         SetCurrentMoveAxisNames(new string[] { Arm.XName }, true); 
                         stepOk = _axesComp.MoveAbs(Arm.XName, 0, 100, true, 60); 
                         if (!stepOk) { hxResult.AlarmInfo = GetLanguageInfo(2114); return hxResult; } 
                         if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult; 
                     } 

                     // This gripper position is read from the axes component using the gripper's
                     // axis name, and the tip-position comparison below is based on it.
                     var gripperAxisPosForFetchTip = GetAxisCurrentStatus(_axesComp.Axes.First(x => x.Axis == gripperMoveAxis.Axis)).Position; 
                     var gripperOne = (HXGripper)_grippersComp[Arm.GripperName]; 
                     // The gripper is prepared only when the container's X lies beyond
                     // holderGripperPos. For nearer containers the gripper is left where it is.
                     if (param.ContainerX > gripperOne.holderGripperPos) 
                     { 
                         // When isGriped is false and the hand check finds an object, a gripper
                         // that is off 0 by more than 0.1 is driven back to 0. A failed check or
                         // no object skips that move.
                         if (!isGriped) 
                         { 
                             stepOk = _grippersComp.CheckObjectInHand(Arm.GripperName, false, ref found, true); 
                             if (stepOk && found) 
                             { 
                                 var gripperAxisPosInit = GetAxisCurrentStatus(_grippersComp.Axes.First(x => x.Axis == gripperMoveAxis.Axis)).Position; 
                                 if (Math.Abs(gripperAxisPosInit) > 0.1) 
                                 { 
                                     SetCurrentMoveAxisNamesOfGripper(new string[] { Arm.GripperName }, true); 
                                     stepOk = _grippersComp.MoveAbs(Arm.GripperName, 0, 100, 30, 10); 
                                     if (!stepOk) { hxResult.AlarmInfo = GetLanguageInfo(2115); return hxResult; } 
                                     if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult; 
                                 } 
                             } 
                         } 

                         // The gripper axis is moved to holderGripperTipPos only when it differs
                         // by more than 0.01, so a gripper already in place causes no motion.
                         if (Math.Abs(gripperAxisPosForFetchTip - gripperOne.holderGripperTipPos) > 0.01) 
                         { 
                             SetCurrentMoveAxisNames(new string[] { gripperMoveAxis.Axis }, true); 
                             stepOk = _axesComp.MoveAbs(gripperMoveAxis.Axis, gripperOne.holderGripperTipPos, 100, true, 60); 
                             if (!stepOk) { hxResult.AlarmInfo = GetLanguageInfo(2116); return hxResult; } 
                             if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult; 
                         } 
                         // The jaw check compares against the gripper position read now, after
                         // any gripper move made earlier in this call.
                         if (Math.Abs(GetAxisCurrentStatus(gripperMoveAxis).Position - gripperOne.holderGripperOpenMaxPos) > 0.1) 
                         { 
                             SetCurrentMoveAxisNamesOfGripper(new string[] { Arm.GripperName }, true); 
                             stepOk = _grippersComp.MoveAbs(Arm.GripperName, gripperOne.holderGripperOpenMaxPos, 100, 0, 60); 
                             if (!stepOk) { hxResult.AlarmInfo = GetLanguageInfo(2117); return hxResult; } 
                             if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult; 
                         } 
                     } 
                 } 
                 else if (Model == ModelType.Lite_Choice || Model == ModelType.T200) 
                 { 
                     // On these models X is parked at 0 whenever its live reading is above 0.01,
                     // before heading to the container.
                     var xAxisInitial = GetAxisCurrentStatus(_axesComp.Axes.First(x => x.Axis == Arm.XName)).Position; 
                     if (xAxisInitial > 0 && Math.Abs(xAxisInitial) > 0.01) 
                     { 
                         SetCurrentMoveAxisNames(new string[] { Arm.XName }, true); 
                         stepOk = _axesComp.MoveAbs(Arm.XName, 0, 100, true, 60); 
                         if (!stepOk) { hxResult.AlarmInfo = GetLanguageInfo(2114); return hxResult; } 
                         if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult; 
                     } 
                 } 

                 //走到移动坐标 
                 SetCurrentMoveAxisNames(new string[] { Arm.XName, Arm.YName }, true); 
                 // X and Y travel together in one call to the container coordinates.
                 stepOk = _axesComp.MoveAbs(Arm.XName, Arm.YName, param.ContainerX, param.ContainerY, 100, true); 
                 if (!stepOk) { hxResult.AlarmInfo = GetLanguageInfo(2119); return hxResult; } 
                 if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult; 

                 SetCurrentMoveAxisNames(new string[] { Arm.PName }, true); 
                 // The pipetting axis speeds are set from TransportSpeed, ZMoveSpeed and EndSpeed.
                 // The pump steps that follow use these speeds until mixing changes them.
                 stepOk = _tipsComp.SymbolSpeedAndSpecialBigSpeed(Arm.PName, param.TransportSpeed, param.ZMoveSpeed, param.EndSpeed); 
                 if (!stepOk) { hxResult.AlarmInfo = GetLanguageInfo(2120); return hxResult; } 
                 if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult; 


                 // Leading air is drawn while the tip is still at travel height, above the liquid,
                 // before it descends. It is followed by its own delay.
                 if (param.IsAspirateBeforeAir && param.AspirateBeforeAirHeigth > 0) 
                 { 
                     SetCurrentMoveAxisNames(new string[] { Arm.PName }, true); 
                     stepOk = _tipsComp.Aspirate(ref alarmCode, Arm.PName, param.AspirateBeforeAirHeigth, false, true); 
                     if (!stepOk) { hxResult.AlarmInfo = GetLanguageInfo(2121); return hxResult; } 
                     Thread.Sleep(param.AspirateBeforeAirDelay); 
                     if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult; 
                 } 

                 // IsStop is read once, at this point. Leading air, if enabled, has already been
                 // drawn, and the tip has not yet entered the liquid. It reports the same message
                 // as an unsupported model.
                 if (param.IsStop) 
                 { 
                     hxResult.AlarmInfo = GetLanguageInfo(2108); 
                     return hxResult; 
                 } 

                 SetCurrentMoveAxisNames(new string[] { Arm.ZName }, true); 
                 // Direction 1 or 2 chooses the first mixing height, measured up from
                 // JiuGujiaUpHeigth or down from JiuGujiaDownHeigth by EveryMove. Without mixing
                 // it goes straight to LiquidHeigth. Any other Direction skips this move. That is
                 // allowed only when mixing is off, and then stepOk is still true from the speed
                 // setup.
                 if (param.Direction == 1) stepOk = _axesComp.MoveAbs(Arm.ZName, param.JiuGujia && param.JiuGujiaVolume > 0 && param.JiuGujiaNum > 0 ? param.JiuGujiaUpHeigth + param.EveryMove : param.LiquidHeigth, (int)param.AspirateSpeed, true, 60); 
                 else if (param.Direction == 2) stepOk = _axesComp.MoveAbs(Arm.ZName, param.JiuGujia && param.JiuGujiaVolume > 0 && param.JiuGujiaNum > 0 ? param.JiuGujiaDownHeigth - param.EveryMove : param.LiquidHeigth, (int)param.AspirateSpeed, true, 60); 
                 else 
                 { 
                     if (param.JiuGujia && param.JiuGujiaVolume > 0 && param.JiuGujiaNum > 0) { hxResult.AlarmInfo = GetLanguageInfo(2108); return hxResult; } 
                 } 
                 // When Direction is neither 1 nor 2 and mixing is off, no Z move ran. The tip
                 // then first reaches the liquid at the later move to LiquidHeigth.
                 if (!stepOk) 
                 { 
                     hxResult.AlarmInfo = GetLanguageInfo(2122); 
                     return hxResult; 
                 } 
                 if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult; 

                 // airSum holds the last pump speed sent during mixing. It starts at 0, so a
                 // mixing speed of 0 compares equal and its set call is skipped.
                 float airSum = 0; 
                 if (param.JiuGujia && param.JiuGujiaVolume > 0 && param.JiuGujiaNum > 0) 
                 { 
                     // Each mixing cycle draws JiuGujiaVolume at the first height and dispenses it
                     // at the second. For example, UpHeigth 10 with Direction 1, EveryMove 2,
                     // Direction2 1 and EveryMove2 5 aspirates at 12 and dispenses at 15, then
                     // returns to 12.
                     for (int i = 0; i < param.JiuGujiaNum; i++) 
                     { 
                         // The first cycle skips this move because the tip already reached the
                         // first height before the loop. It is also skipped when both heights are
                         // the same, or when EveryMove is 0.
                         if (param.EveryMove != 0 && !(param.Direction == param.Direction2 && param.EveryMove == param.EveryMove2) && (i != 0)) 
                         { 
                             SetCurrentMoveAxisNames(new string[] { Arm.ZName }, true); 
                             if (param.Direction == 1) stepOk = _axesComp.MoveAbs(Arm.ZName, param.JiuGujiaUpHeigth + param.EveryMove, (int)param.AspirateSpeed, true, 60); 
                             else if (param.Direction == 2) stepOk = _axesComp.MoveAbs(Arm.ZName, param.JiuGujiaDownHeigth - param.EveryMove, (int)param.AspirateSpeed, true, 60); 
                             if (!stepOk) { hxResult.AlarmInfo = GetLanguageInfo(2122); return hxResult; } 
                             if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult; 
                         } 

                         // A speed change is sent only when it differs from the last one. With
                         // equal aspirate and dispense speeds, one set call serves every cycle.
                         if (airSum != param.JiuGujiaAspirateSpeed) 
                         { 
                             stepOk = _tipsComp.SymbolSpeedAndSpecialBigSpeed(Arm.PName, param.JiuGujiaAspirateSpeed, param.ZMoveSpeed, param.EndSpeed); 
                             if (!stepOk) { hxResult.AlarmInfo = GetLanguageInfo(2123); return hxResult; } 
                             airSum = param.JiuGujiaAspirateSpeed; 
                         } 
                         SetCurrentMoveAxisNames(new string[] { Arm.PName }, true); 
                         stepOk = _tipsComp.Aspirate(ref alarmCode, Arm.PName, param.JiuGujiaVolume, false, true); 
                         if (!stepOk) { hxResult.AlarmInfo = GetLanguageInfo(2124); return hxResult; } 
                         if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult; 

                         // This move is skipped when EveryMove2 is 0 or when both mixing heights
                         // coincide, and then the dispense happens where the aspirate did.
                         if (param.EveryMove2 != 0 && !(param.Direction == param.Direction2 && param.EveryMove == param.EveryMove2)) 
                         { 
                             SetCurrentMoveAxisNames(new string[] { Arm.ZName }, true); 
                             if (param.Direction2 == 1) stepOk = _axesComp.MoveAbs(Arm.ZName, param.JiuGujiaUpHeigth + param.EveryMove2, (int)param.AspirateSpeed, true, 60); 
                             else if (param.Direction2 == 2) stepOk = _axesComp.MoveAbs(Arm.ZName, param.JiuGujiaDownHeigth - param.EveryMove2, (int)param.AspirateSpeed, true, 60); 
                             if (!stepOk) { hxResult.AlarmInfo = GetLanguageInfo(2122); return hxResult; } 
                             if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult; 
                         } 

                         if (airSum != param.JiuGujiaDispenseSpeed) 
                         { 
                             stepOk = _tipsComp.SymbolSpeedAndSpecialBigSpeed(Arm.PName, param.JiuGujiaDispenseSpeed, param.ZMoveSpeed, param.EndSpeed); 
                             if (!stepOk) { hxResult.AlarmInfo = GetLanguageInfo(2123); return hxResult; } 
                             airSum = param.JiuGujiaDispenseSpeed; 
                         } 
                         SetCurrentMoveAxisNames(new string[] { Arm.PName }, true); 
                         // The dispense returns the same volume the mixing aspirate drew, so each
                         // cycle leaves the tip's net amount unchanged.
                         stepOk = _tipsComp.Dispense(ref alarmCode, Arm.PName, param.JiuGujiaVolume, 0, false); 
                         if (!stepOk) { hxResult.AlarmInfo = GetLanguageInfo(2125); return hxResult; } 
                         if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult; 
                     } 

                     // The transport speeds are restored after mixing, so the main aspirate runs
                     // with the same pump speeds as when no mixing happens.
                     stepOk = _tipsComp.SymbolSpeedAndSpecialBigSpeed(Arm.PName, param.TransportSpeed, param.ZMoveSpeed, param.EndSpeed); 
                     if (!stepOk) { hxResult.AlarmInfo = GetLanguageInfo(2120); return hxResult; } 
                 } 

                 SetCurrentMoveAxisNames(new string[] { Arm.ZName }, true); 
                 // This descent always ends at LiquidHeigth, whatever height mixing left the tip
                 // at, and it is where the main volume is drawn.
                 stepOk = _axesComp.MoveAbs(Arm.ZName, param.LiquidHeigth, (int)param.AspirateSpeed, true, 60); 
                 if (!stepOk) 
                 { 
                     hxResult.AlarmInfo = GetLanguageInfo(2122); 
                     return hxResult; 
                 } 
                 if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult; 

                 // The main stroke draws the trailing air, the trailing extra liquid and the
                 // volume in one aspirate. For example, air 5, extra 10 and volume 100 draw 115.
                 float zLiquid = 0; 
                 if (param.IsAspirateAfterAir) zLiquid += param.AspirateAfterAirHeigth; 
                 if (param.IsAspirateAfterLiquid) zLiquid += param.AspirateAfterLiquidHeigth; 
                 zLiquid += param.AspirateVolume; 
                 // When everything sums to 0, no pump call is made and the delay below still runs.
                 if (zLiquid != 0) 
                 { 
                     SetCurrentMoveAxisNames(new string[] { Arm.PName }, true); 
                     stepOk = _tipsComp.Aspirate(ref alarmCode, Arm.PName, zLiquid, false, true); 
                     if (!stepOk) { hxResult.AlarmInfo = GetLanguageInfo(2126); return hxResult; } 
                     if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult; 
                 } 

                 Thread.Sleep(param.AspirateDelay); 
                 // The extra trailing liquid is pushed back out with the tip lifted
                 // TipUpDistanceAfterSuck above the liquid height. Only the trailing air and the
                 // aspirate volume stay in the tip. This lift uses HorizontalSpeed, which is
                 // checked to be positive whenever this lift or the tip touch runs.
                 if (param.IsAspirateAfterLiquid && param.AspirateAfterLiquidHeigth != 0) 
                 { 
                     SetCurrentMoveAxisNames(new string[] { Arm.ZName }, true); 
                     // Continuing the example above, returning 10 leaves 105 in the tip.
                     stepOk = _axesComp.MoveAbs(Arm.ZName, param.LiquidHeigth - param.TipUpDistanceAfterSuck, (int)param.HorizontalSpeed, true, 60); 
                     if (!stepOk) 
                     { 
                         hxResult.AlarmInfo = GetLanguageInfo(2127); 
                         return hxResult; 
                     } 
                     if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult; 
                     SetCurrentMoveAxisNames(new string[] { Arm.PName }, true); 
                     stepOk = _tipsComp.Dispense(ref alarmCode, Arm.PName, param.AspirateAfterLiquidHeigth, 0, false); 
                     if (!stepOk) 
                     { 
                         hxResult.AlarmInfo = GetLanguageInfo(2128); 
                         return hxResult; 
                     } 
                     if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult; 
                 } 

                 // The horizontal touch first lifts to the same height as the trailing-liquid
                 // step. If that step already ran, this lift targets where Z already is.
                 if (param.IsHorizontal) 
                 { 
                     SetCurrentMoveAxisNames(new string[] { Arm.ZName }, true); 
                     stepOk = _axesComp.MoveAbs(Arm.ZName, param.LiquidHeigth - param.TipUpDistanceAfterSuck, (int)param.HorizontalSpeed, true, 60); 
                     if (!stepOk) 
                     { 
                         hxResult.AlarmInfo = GetLanguageInfo(2127); 
                         return hxResult; 
                     } 
                     if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult; 

                     // Each case steps out by HorizontalDistance, waits HorizontalDelay, then
                     // steps back by the same amount, so X or Y ends where it started. Directions
                     // 1 and 2 step along +X and -X, 3 and 4 along +Y and -Y. Any other value
                     // moves nothing.
                     switch (param.HorizontalDirection) 
                     { 
                         case 1: 
                             SetCurrentMoveAxisNames(new string[] { Arm.XName }, true); 
                             stepOk = _axesComp.OneStepAction(Arm.XName, param.HorizontalDistance, (int)param.HorizontalSpeed, true); 
                             if (!stepOk) 
                             { 
                                 hxResult.AlarmInfo = GetLanguageInfo(2131); 
                                 return hxResult; 
                             } 
                             Thread.Sleep(param.HorizontalDelay); 
                             if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult; 
                             SetCurrentMoveAxisNames(new string[] { Arm.XName }, true); 
                             stepOk = _axesComp.OneStepAction(Arm.XName, -param.HorizontalDistance, (int)param.HorizontalSpeed, true); 
                             if (!stepOk) 
                             { 
                                 hxResult.AlarmInfo = GetLanguageInfo(2132); 
                                 return hxResult; 
                             } 
                             if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult; 
                             break; 
                         case 2: 
                             SetCurrentMoveAxisNames(new string[] { Arm.XName }, true); 
                             stepOk = _axesComp.OneStepAction(Arm.XName, -param.HorizontalDistance, (int)param.HorizontalSpeed, true); 
                             if (!stepOk) 
                             { 
                                 hxResult.AlarmInfo = GetLanguageInfo(2131); 
                                 return hxResult; 
                             } 
                             Thread.Sleep(param.HorizontalDelay); 
                             if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult; 
                             SetCurrentMoveAxisNames(new string[] { Arm.XName }, true); 
                             stepOk = _axesComp.OneStepAction(Arm.XName, param.HorizontalDistance, (int)param.HorizontalSpeed, true); 
                             if (!stepOk) 
                             { 
                                 hxResult.AlarmInfo = GetLanguageInfo(2132); 
                                 return hxResult; 
                             } 
                             if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult; 

                             break; 
                         case 3: 
                             SetCurrentMoveAxisNames(new string[] { Arm.YName }, true); 
                             stepOk = _axesComp.OneStepAction(Arm.YName, param.HorizontalDistance, (int)param.HorizontalSpeed, true); 
                             if (!stepOk) 
                             { 
                                 hxResult.AlarmInfo = GetLanguageInfo(2133); 
                                 return hxResult; 
                             } 
                             Thread.Sleep(param.HorizontalDelay); 
                             if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult; 
                             SetCurrentMoveAxisNames(new string[] { Arm.YName }, true); 
                             stepOk = _axesComp.OneStepAction(Arm.YName, -param.HorizontalDistance, (int)param.HorizontalSpeed, true); 
                             if (!stepOk) 
                             { 
                                 hxResult.AlarmInfo = GetLanguageInfo(2134); 
                                 return hxResult; 
                             } 
                             if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult; 
                             break; 
                         case 4: 
                             SetCurrentMoveAxisNames(new string[] { Arm.YName }, true); 
                             stepOk = _axesComp.OneStepAction(Arm.YName, -param.HorizontalDistance, (int)param.HorizontalSpeed, true); 
                             if (!stepOk) 
                             { 
                                 hxResult.AlarmInfo = GetLanguageInfo(2133); 
                                 return hxResult; 
                             } 
                             Thread.Sleep(param.HorizontalDelay); 
                             if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult; 
                             SetCurrentMoveAxisNames(new string[] { Arm.YName }, true); 
                             stepOk = _axesComp.OneStepAction(Arm.YName, param.HorizontalDistance, (int)param.HorizontalSpeed, true); 
                             if (!stepOk) 
                             { 
                                 hxResult.AlarmInfo = GetLanguageInfo(2134); 
                                 return hxResult; 
                             } 
                             if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult; 
                             break; 
                     } 
                 } 

                 SetCurrentMoveAxisNames(new string[] { Arm.ZName }, true); 
                 // The withdraw to travel height uses its own speed, ZMoveSpeedAfterPumpingLiquid,
                 // rather than AspirateSpeed.
                 stepOk = _axesComp.MoveAbs(Arm.ZName, param.EmptyLiquidHeigth, (int)param.ZMoveSpeedAfterPumpingLiquid, true, 60); 
                 if (!stepOk) 
                 { 
                     hxResult.AlarmInfo = GetLanguageInfo(2113); 
                     return hxResult; 
                 } 
                 if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult; 

                 // The before-liquid amount is drawn only after the tip is back at travel height.
                 // Its delay comes before the final interrupt check.
                 if (param.IsAspirateBeforeLiquid && param.AspirateBeforeLiquidHeigth > 0) 
                 { 
                     SetCurrentMoveAxisNames(new string[] { Arm.PName }, true); 
                     stepOk = _tipsComp.Aspirate(ref alarmCode, Arm.PName, param.AspirateBeforeLiquidHeigth, false, true); 
                     if (!stepOk) 
                     { 
                         hxResult.AlarmInfo = GetLanguageInfo(2135); 
                         return hxResult; 
                     } 
                     Thread.Sleep(param.AspirateBeforeLiquidDelay); 
                     if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult; 
                 } 

                 // Every failing path has already returned, so stepOk is true when execution
                 // reaches this point.
                 hxResult.Result = stepOk ? ResultType.Success : ResultType.Fail; 
                 // AlarmCode is cleared only on success, and every earlier return leaves it as the
                 // result object carried it.
                 if (stepOk) hxResult.AlarmCode = AlarmCodeType.NONE; 
                 return hxResult; 
             } 
             catch (Exception ex) 
             { 
                 // Any exception ends the call with its full text as AlarmInfo. Result is still
                 // Fail because only the success path changes it.
                 hxResult.AlarmInfo = ex.ToString(); 
                 return hxResult; 
             } 
             finally 
             { 
                 // Cancelling here runs on every exit path, including early returns and
                 // exceptions.
                 cts.Cancel(); 
                 // Task.Dispose throws when the task has not yet completed, so that exception is
                 // caught and dropped, and the log line below still runs.
                 try { if (task != null) task.Dispose(); } catch (Exception) { } 

                 // The logged result is whichever object hxResult refers to at exit, including one
                 // replaced through an out argument.
                 LogHelper.LogInfo($"{GetLanguageInfo(5864)}.{hxResult.ToString()}"); 
             } 
         } 
     } 
 } 
