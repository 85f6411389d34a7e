/*
 * Runs one tip-loading sequence on a chosen arm. It checks machine state and the request, then
 * computes focus heights for each requested channel. It parks the Z axes and, when the target lies
 * beyond the gripper's vacuum-on X, brings the gripper and its Z axes to their working positions.
 * It then moves XY to the target and lowers, loads and lifts the requested tip channels in the
 * pattern chosen by Index1_6Type. Each step follows the same pattern: record which axes are
 * moving, issue the motion, turn a false return into an alarm, then let
 * CheckAndResponseInterruptSignal stop the run. A working copy of the request and a cancellation
 * source live on a RobotPickupBTParam shared with a background monitor task, and the finally block
 * frees that source, waits for the monitor and logs the result on every exit path.
 */
using DriverLibrary;
using DriverManager;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachineX3 : MachineBase
    {
        /// <summary>
        /// Returns a result that stays Fail unless the whole sequence completes. Validation
        /// failures, motion failures, interrupts and exceptions all return early with AlarmInfo
        /// set, and the finally block still runs for each of them.
        /// </summary>
        public override HxResult LoadTip(LoadTipsMParamSH param)
        {
            // The holder carries the request, this machine, the cancellation source and the step
            // heights (ToCatchH, Z12, H10, H12) used below. The monitor task started later runs
            // one of its methods, so it works on this same object.
            var robotPickupBTParam = new RobotPickupBTParam();
            robotPickupBTParam.Param = param;
            robotPickupBTParam.MachineS = this;

            SetLanguage();
            // Starts as Fail so that each early return reports failure without touching Result;
            // only the last step of the try block sets Success.
            var result = new HxResult() { Information = AlarmHelper.Instance.CurrentLanguageAlarms.milia040535767189470 + param.Info(), Result = ResultType.Fail };
            bool isOk = true;
            bool stateMatched = false;
            Task monitor = null;
            string paramJson = null;
            bool allSafe;
            List<int> unsafeIndexes = null;
            bool liftSafe;
            float[] liftHeights = null;
            List<string> alarmingTips = null;

            // A new cancellation source is made on each call because the finally block frees it at
            // the end of every run.
            robotPickupBTParam.Ct = new CancellationTokenSource();
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            // The JSON round trip logs the request and then replaces Param with a newly built
            // object. The values written into Param further down (PositionsFC, Hs, Focuses)
            // therefore land on that copy, not on the caller's object.
            paramJson = JsonConvert.SerializeObject(robotPickupBTParam.Param);
            Log.Monitoring("." + " " + paramJson);
            robotPickupBTParam.Param = JsonConvert.DeserializeObject<LoadTipsMParamSH>(paramJson);
            // ToCatchH, 45, is the Z height that tip axes are raised to before the arm travels in
            // XY.
            robotPickupBTParam.ToCatchH = 45;
            try
            {
                var robotPickupBTParam_ = robotPickupBTParam;

                DriverLibrary.AxisSet axisSet;


                // The state checks run in this order and the first failing one decides the alarm;
                // none of them moves an axis.
                if (!Connected) { result.AlarmInfo = GetConnectInfo(); return result; }
                if (!isInitialize) { result.AlarmInfo = AlarmHelper.Instance.CurrentLanguageAlarms.milia039045701280901; return result;/*设备没有初始化*/ }
                if (!isHome) { result.AlarmInfo = AlarmHelper.Instance.CurrentLanguageAlarms.milia039442812956646; return result;/*设备没有回零*/}

                if (isEMGStop) { result.AlarmInfo = AlarmHelper.Instance.CurrentLanguageAlarms.milia039047635169273/*设备已急停*/; return result; }

                // Maps the caller's ArmId to a 1-based arm number. FindIndex gives -1 for an
                // unknown id, so armId becomes 0; the third entry of ArmIds becomes 3.
                int armId = ArmIds.FindIndex(p => p == robotPickupBTParam_.Param.ArmId) + 1;
                axisSet = _axesComp.GetAxisSet(armId);
                // Refuses an arm that has no axis set or whose number is above ArmNum.
                if (axisSet == null || armId > ArmNum) { result.AlarmInfo = AlarmHelper.Instance.CurrentLanguageAlarms.milia038646877104650/*设备写入配置参数不正确*/; return result; }
                // Index1_6 holds 1-based channel numbers into AxisZNames and must be non-empty,
                // free of 0 and free of repeats: {1,3} passes, {1,1} and {0,2} fail. A number
                // above the channel count is not checked here; indexing with it throws, and the
                // catch block reports that.
                if (robotPickupBTParam_.Param.Index1_6.Length == 0 || robotPickupBTParam_.Param.Index1_6.Any(p => p == 0) || robotPickupBTParam_.Param.Index1_6.Distinct().Count() != robotPickupBTParam_.Param.Index1_6.Length) { result.AlarmInfo = AlarmHelper.Instance.CurrentLanguageAlarms.milia051551768436039/*轴ID写入配置参数不正确*/; return result; }
                // FocusHs must not exceed the smallest entry of Positions: with Positions
                // {120,118}, a FocusHs of 119 fails and 118 passes. An empty Positions makes Min()
                // throw, which ends in the catch block.
                if (robotPickupBTParam_.Param.FocusHs > robotPickupBTParam_.Param.Positions.Min()) { result.AlarmInfo = AlarmHelper.Instance.CurrentLanguageAlarms.milia041758893698940; return result;/*Positions高度低于FocusHs高度，不允许执行*/}
                // ElasticityFL is also the Z target given to the tip axes later, so values below 9
                // are refused here.
                if (robotPickupBTParam_.Param.ElasticityFL < 9) { result.AlarmInfo = $"{AlarmHelper.Instance.CurrentLanguageAlarms.milia038233174165772}:.C050018"; return result;/*写入的ElasticityFL参数非法*/ }
                // Type 1 passes the integer form of Index1_6Qmax into LoadTip, so that type needs
                // a non-zero Qmax.
                if (robotPickupBTParam_.Param.Index1_6Type == 1 && robotPickupBTParam_.Param.Index1_6Qmax == 0) { result.AlarmInfo = $"{AlarmHelper.Instance.CurrentLanguageAlarms.milia038233174165772}:.C050047"; return result;/*The protocol parameter is not correct.*/}
                // Stores the XY target, with the first Positions entry as its height, on the
                // shared holder.
                robotPickupBTParam_.Point3DOfRuning = new Point3D(robotPickupBTParam_.Param.Pos[0], robotPickupBTParam_.Param.Pos[1], robotPickupBTParam_.Param.Positions[0], 0);

                // Calls getFoc once per requested channel. From the Z values, PositionsFC is their
                // mean, Hs is the first channel's Z and Focuses keeps them in Index1_6 order. For
                // Z values 10 and 14, PositionsFC is 12 and Hs is 10.
                Point3D[] point3Ds = robotPickupBTParam_.Param.Index1_6.Select(p => getFoc(p,armId,robotPickupBTParam_)).ToArray();
               
                robotPickupBTParam_.Param.PositionsFC = point3Ds.Average(p => p.Z);
                robotPickupBTParam_.Param.Hs = point3Ds[0].Z;
                robotPickupBTParam_.Param.Focuses = point3Ds.Select(p => p.Z).ToArray();
                Log.Monitoring($"{AlarmHelper.Instance.CurrentLanguageAlarms.milia040641786472193}：{AlarmHelper.Instance.CurrentLanguageAlarms.milia042377587968389} " + JsonConvert.SerializeObject(robotPickupBTParam_.Param));
                List<AxisPos> axisPoses = new List<AxisPos>();
                axisPoses.Add(new AxisPos(axisSet.AxisXName, robotPickupBTParam_.Param.Pos[0]));
                axisPoses.Add(new AxisPos(axisSet.AxisYName, robotPickupBTParam_.Param.Pos[1]));
                // The range check hands back result through its out parameter, so a false return
                // carries the alarm it filled in.
                if (!CheckAxisPosIsInRange(axisPoses, result, out result)) return result;

                axisPoses.Clear();

                // Only the first requested channel's Z axis is range-checked, against both the
                // highest Positions entry and FocusHs.
                axisPoses.Add(new AxisPos(axisSet.AxisZNames[robotPickupBTParam_.Param.Index1_6[0]-1], robotPickupBTParam_.Param.Positions.Max()));
                axisPoses.Add(new AxisPos(axisSet.AxisZNames[robotPickupBTParam_.Param.Index1_6[0] - 1], robotPickupBTParam_.Param.FocusHs));
                if (!CheckTipPosIsInRange(axisPoses, result, out result)) return result;

                // Maps each channel number to its Z axis name. This is a deferred LINQ query, so
                // each later use walks Index1_6 again instead of reading a stored list.
                var locationIndexes = robotPickupBTParam_.Param.Index1_6.Select(p => axisSet.AxisZNames[p - 1]);

                // Called with false, this expects no tip on any requested channel. On a mismatch
                // the alarm lists the names returned in alarmingTips.
                isOk = _tipsComp.CheckTipMound(locationIndexes, false, out stateMatched, out alarmingTips);
                if (!isOk || !stateMatched)
                {
                    result.AlarmInfo = string.Format(AlarmHelper.Instance.CurrentLanguageAlarms.milia036711816668798 /*位置[{0}]上有枪头 [{0}]{1}*/, AlarmHelper.Instance.CurrentLanguageAlarms.milia051672557680475, string.Join(",", alarmingTips));


                    return result;
                }

                // The monitor starts only after all validation has passed. Runs that return
                // earlier leave monitor null, and the finally block then skips the wait.
                monitor = Task.Factory.StartNew(robotPickupBTParam_.X10, robotPickupBTParam_.Ct.Token);

                // Looks up every Z axis of this arm in the tip component; only those whose Usable
                // flag is set take part in the safety check.
                var allAvoidanceAxis = axisSet.AxisZNames.Select(p => _tipsComp[p]).ToList();
                var usableAvoidanceAxes = allAvoidanceAxis.FindAll(p => p.Usable);
                var usableAvoidanceNames= usableAvoidanceAxes.Select(p => p.Name);

                if (usableAvoidanceAxes.Count()>0)
                {
                    // Only allSafe is used at this step. If the usable axes can all reach ToCatchH
                    // safely, only they move; otherwise every tip axis of the arm is sent to
                    // ToCatchH, and liftSafe and liftHeights are ignored.
                    _tipsComp.CheckSafeMoveZ(usableAvoidanceNames, Enumerable.Repeat(robotPickupBTParam_.ToCatchH, usableAvoidanceAxes.Count()).ToArray(), out allSafe, out unsafeIndexes, out liftSafe, out liftHeights);
                    if (allSafe)
                    {
                        SetCurrentMoveTipNames(usableAvoidanceNames, true);
                        isOk = _tipsComp.MoveAbsZ(usableAvoidanceNames, Enumerable.Repeat(robotPickupBTParam_.ToCatchH, usableAvoidanceAxes.Count()).ToArray(), 100); 
                    }
                    else
                    {
                        SetCurrentMoveTipNames(axisSet.TipNames, true);
                        isOk = _tipsComp.MoveAbsZ(axisSet.TipNames, Enumerable.Repeat(robotPickupBTParam_.ToCatchH, axisSet.TipNames.Count()).ToArray(), 100);
                    }

                    if (!isOk) { result.AlarmInfo = AlarmHelper.Instance.CurrentLanguageAlarms.milia044959622627263/*无枪头位置抓手z轴运动失败*/; return result; }

                    // CheckAndResponseInterruptSignal also hands back result; a false return ends
                    // the run with that result.
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                // First() throws when the arm's gripper axis is not found. The catch block turns
                // that into the alarm text.
                var gripper = _grippersComp.Axes.First(p => p.Name == axisSet.GripperAxisName);

                var gripperPos = gripper.GetPositionWithDirection();
                var armPos = _axesComp.Axes.First(p => p.Name == axisSet.AxisZName).GetPositionWithDirection();
                // Only a positive reading above 0.01 resets the arm Z to 0; a negative position is
                // left as it is.
                if (armPos > 0 && Math.Abs(armPos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { axisSet.AxisZName }, true);
                    isOk = _axesComp.ResetAxisZ(axisSet.AxisZName, 0, 100, true, 60);
                    if (!isOk) { result.AlarmInfo = AlarmHelper.Instance.CurrentLanguageAlarms.milia038124260057335; return result; }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                // Read before any of the gripper moves below; the later comparison with
                // AxisZPosOnWork uses this value.
                var gripperArmZPos = _axesComp.Axes.First(p => p.Name == axisSet.GripperAxisZName).GetPositionWithDirection();
                DriverLibrary.HXGripper gripperInfo = _grippersComp.GetGripper(axisSet.GripperName);
                // The gripper preparation below runs only when the target X lies beyond the
                // gripper's vacuum-on X; otherwise the gripper axes are not moved.
                if (robotPickupBTParam_.Param.Pos[0] > gripperInfo.GetVacuumOnDoWithDirection())  //目标点到X0的距离
                {
                    // When isGriped is false, the hand is checked to be empty. Only a successful
                    // check that matches that empty state leads to resetting the gripper Z, and
                    // only when it is more than 0.1 from 0.
                    if (!isGriped)
                    {
                        isOk = _grippersComp.CheckObjectInHand(axisSet.GripperName, false, out stateMatched, true);
                        if (isOk & stateMatched)
                        {
                            var gripperZ = _grippersComp.Axes.First(p => p.Name == axisSet.GripperZName);
                            var gripperZPos = gripperZ.GetPositionWithDirection();
                            if (Math.Abs(gripperZPos) > 0.1)                    //Z0判断
                            {
                                SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.GripperZName }, true);
                                isOk = _grippersComp.ResetGripperZ(axisSet.GripperName, 0, 100, 30, 10);  //Z0不是复位位置,Z轴复位    
                                if (!isOk) { result.AlarmInfo = AlarmHelper.Instance.CurrentLanguageAlarms.milia047711388399008; return result; }

                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                            }
                        }
                    }

                    // Uses the arm-Z reading taken before this branch and drives it to
                    // AxisZPosOnWork only when it is more than 0.01 away.
                    if (Math.Abs(gripperArmZPos - gripperInfo.AxisZPosOnWork) > 0.01)                    //Z0判断
                    {
                        SetCurrentMoveAxisNames(new string[] { axisSet.GripperAxisZName }, true);
                        isOk = _axesComp.ResetAxisZ(axisSet.GripperAxisZName, gripperInfo.AxisZPosOnWork, 100, true, 60);  //Z0不是复位位置,Z轴复位                                    
                        if (!isOk) { result.AlarmInfo = AlarmHelper.Instance.CurrentLanguageAlarms.milia047711388399008; return result; }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    // The gripper is read again here because the earlier reading came before the
                    // moves above.
                    gripperPos = gripper.GetPositionWithDirection();
                    if (Math.Abs(gripperPos - gripperInfo.GripperZOnWork) > 0.1)                    //Z0判断
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.GripperAxisName }, true);
                        isOk = _grippersComp.MoveToPosWithDirection(axisSet.GripperName, gripperInfo.GripperZOnWork, 100, 0, 60);   //X0 不是复位位置,复位到Z轴参考点
                        if (!isOk) { result.AlarmInfo = AlarmHelper.Instance.CurrentLanguageAlarms.milia042233775482238; return result; }//复位Z到参考点失败
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                }

                var tipsZpos = _tipsComp[axisSet.TipName].GetPositionWithDirection();
                // If the tip axis is more than 0.01 from ElasticityFL, the tips are driven to that
                // value first; within 0.01 no move is issued.
                if (Math.Abs(tipsZpos - robotPickupBTParam_.Param.ElasticityFL) > 0.01)
                {
                    isOk = _tipsComp.MoveAbsZ(robotPickupBTParam_.Param.ElasticityFL, 100);
                    if (!isOk) { result.AlarmInfo = AlarmHelper.Instance.CurrentLanguageAlarms.milia041644007401372; return result; }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                // An empty list records that no axis is marked as moving before the XY step
                // starts.
                SetCurrentMoveAxisNames(new string[0], true);

                Task<bool> task = null;
                // The Usable filter is applied again, so this decision uses the flags as they read
                // now.
                usableAvoidanceAxes = allAvoidanceAxis.FindAll(p => p.Usable);
                if (usableAvoidanceAxes.Count() > 0)
                {
                    var xAbsPos0 = _axesComp[axisSet.AxisXName].GetPositionWithDirection();
                    var yAbsPos0 = _axesComp[axisSet.AxisYName].GetPositionWithDirection();
                    // Only a long travel, more than 100 on X or on Y from the current position,
                    // raises all tip axes to ToCatchH. That raise runs on a separate task, created
                    // with the run's cancellation token, alongside the XY move.
                    if (Math.Abs(xAbsPos0 - robotPickupBTParam_.Param.Pos[0]) > 100 || Math.Abs(yAbsPos0 - robotPickupBTParam_.Param.Pos[1]) > 100)
                    {
                        SetCurrentMoveTipNames(axisSet.TipNames, false);
                        task = new Task<bool>(() => _tipsComp.MoveAbsZ(axisSet.TipNames, Enumerable.Repeat(robotPickupBTParam_.ToCatchH, axisSet.TipNames.Length).ToArray(), 100), robotPickupBTParam_.Ct.Token);
                        task.Start();
                    }
                }

                SetCurrentMoveAxisNames(new string[] { axisSet.AxisXName, axisSet.AxisYName }, false);
                isOk = _axesComp.MoveAbsXY(axisSet.AxisXName, axisSet.AxisYName, robotPickupBTParam_.Param.Pos[0], robotPickupBTParam_.Param.Pos[1], 100, true);  //XY到达指定位置
                if (!isOk) { result.AlarmInfo = AlarmHelper.Instance.CurrentLanguageAlarms.milia047646892446848; return result; }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                // The parallel Z raise must finish before any channel is lowered; a false result
                // from the task ends the run with the Z alarm.
                if (task != null)
                {
                    task.Wait();
                    if (!task.Result) { result.AlarmInfo = AlarmHelper.Instance.CurrentLanguageAlarms.milia044959622627263; return result; }
                }

                // Index1_6Type picks the sequence: 0 is refused, and 1, 2 and 3 each run their own
                // lower and lift pattern. Any other value runs no branch and reaches Success with
                // no further Z motion.
                if (robotPickupBTParam_.Param.Index1_6Type == 0) { result.AlarmInfo = AlarmHelper.Instance.CurrentLanguageAlarms.milia037618978860407/*未指明有无枪头操作类型*/; return result;/*未指明卸载或安装枪头操作类型*/}
                if (robotPickupBTParam_.Param.Index1_6Type == 1)
                {
                    // Type 1 first lowers the channels to 10 above their Positions: a position of
                    // 120 gives an approach height of 130.
                    robotPickupBTParam_.Z12 = 10;
                    // CheckSafeMoveZ decides how to move. When allSafe is set, only the requested
                    // channels move. When liftSafe is set, every tip axis goes to the heights it
                    // returns in liftHeights. If neither is set, the run fails with no Z motion.
                    _tipsComp.CheckSafeMoveZ(locationIndexes, robotPickupBTParam_.Param.Positions.Select(p => p + robotPickupBTParam_.Z12).ToArray(), out allSafe, out unsafeIndexes, out liftSafe, out liftHeights);
                    if (allSafe)
                    {
                        SetCurrentMoveTipNames(locationIndexes, true);
                        isOk = _tipsComp.MoveAbsZ(locationIndexes, robotPickupBTParam_.Param.Positions.Select(p => p + robotPickupBTParam_.Z12).ToArray(), 100);
                    }
                    else if (liftSafe)
                    {
                        SetCurrentMoveTipNames(axisSet.TipNames, true);
                        isOk = _tipsComp.MoveAbsZ(axisSet.TipNames, liftHeights, 100);
                    }
                    else { result.AlarmInfo = string.Format(AlarmHelper.Instance.CurrentLanguageAlarms.milia035624846788799, ",", AlarmHelper.Instance.CurrentLanguageAlarms.milia038233174165772); return result; }/*Z参数非法*/
                    if (!isOk) { result.AlarmInfo = AlarmHelper.Instance.CurrentLanguageAlarms.milia035624846788799; return result; }/*Z轴运动失败*/
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    // LoadTip gets the integer form of Index1_6Qmax and, as its last argument,
                    // Positions[0] minus 20: with Positions[0] at 120 that value is 100.
                    robotPickupBTParam_.Z12 = 20;
                    SetCurrentMoveTipNames(locationIndexes, true);
                    isOk = _tipsComp.LoadTip(locationIndexes, 0, 0, (int)robotPickupBTParam_.Param.Index1_6Qmax, robotPickupBTParam_.Param.Positions[0] - robotPickupBTParam_.Z12);
                    if (!isOk) { result.AlarmInfo = AlarmHelper.Instance.CurrentLanguageAlarms.milia035624846788799; return result; }/*Z轴运动失败*/
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;


                    // After loading, the channels return to FocusHs. If only the lift is safe,
                    // every tip axis of the arm goes to FocusHs rather than to liftHeights.
                    _tipsComp.CheckSafeMoveZ(locationIndexes, Enumerable.Repeat(robotPickupBTParam_.Param.FocusHs, locationIndexes.Count()).ToArray(), out allSafe, out unsafeIndexes, out liftSafe, out liftHeights);
                    if (allSafe)
                    {
                        SetCurrentMoveTipNames(locationIndexes, true);
                        isOk = _tipsComp.MoveAbsZ(locationIndexes, Enumerable.Repeat(robotPickupBTParam_.Param.FocusHs, locationIndexes.Count()).ToArray(), 100);
                    }
                    else if (liftSafe)
                    {
                        SetCurrentMoveTipNames(axisSet.TipNames, true);
                        isOk = _tipsComp.MoveAbsZ(axisSet.TipNames, Enumerable.Repeat(robotPickupBTParam_.Param.FocusHs, axisSet.TipNames.Length).ToArray(), 100);
                    }
                    else { result.AlarmInfo = AlarmHelper.Instance.CurrentLanguageAlarms.milia044959622627263; return result; }
                    if (!isOk) { result.AlarmInfo = AlarmHelper.Instance.CurrentLanguageAlarms.milia044959622627263; return result; }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;


                    // Clears the moving-tip record. Called with true, the mound check now expects
                    // a tip on every requested channel.
                    SetCurrentMoveTipNames(null, true);
                    isOk = _tipsComp.CheckTipMound(locationIndexes, true, out stateMatched, out alarmingTips);
                    if (!isOk || !stateMatched) { result.AlarmInfo = string.Format(AlarmHelper.Instance.CurrentLanguageAlarms.milia036711816668798/*位置[{0}]上有枪头 [{0}]{1}*/, AlarmHelper.Instance.CurrentLanguageAlarms.milia051672557680475, string.Join(",", alarmingTips)); return result; }
                }
                else if (robotPickupBTParam_.Param.Index1_6Type == 2)
                {
                    // Type 2 lowers the channels to their Positions with no offset, since H10 is
                    // 0, and issues no LoadTip call.
                    robotPickupBTParam_.H10 = 0;
                    _tipsComp.CheckSafeMoveZ(locationIndexes, robotPickupBTParam_.Param.Positions.Select(p => p + robotPickupBTParam_.H10).ToArray(), out allSafe, out unsafeIndexes, out liftSafe, out liftHeights);
                    if (allSafe)
                    {
                        SetCurrentMoveTipNames(locationIndexes, true);
                        isOk = _tipsComp.MoveAbsZ(locationIndexes, robotPickupBTParam_.Param.Positions.Select(p => p + robotPickupBTParam_.H10).ToArray(), 100);
                    }
                    else if (liftSafe)
                    {
                        SetCurrentMoveTipNames(axisSet.TipNames, true);
                        isOk = _tipsComp.MoveAbsZ(axisSet.TipNames, liftHeights, 100);
                    }
                    else { result.AlarmInfo = string.Format(AlarmHelper.Instance.CurrentLanguageAlarms.milia035624846788799, ",", AlarmHelper.Instance.CurrentLanguageAlarms.milia038233174165772); return result; }/*Z参数非法*/
                    if (!isOk) { result.AlarmInfo = AlarmHelper.Instance.CurrentLanguageAlarms.milia035624846788799; return result; }/*Z轴运动失败*/
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    // Holds the channels at Positions for three seconds before lifting them.
                    Thread.Sleep(3000);

                    _tipsComp.CheckSafeMoveZ(locationIndexes, Enumerable.Repeat(robotPickupBTParam_.Param.FocusHs, locationIndexes.Count()).ToArray(), out allSafe, out unsafeIndexes, out liftSafe, out liftHeights);
                    if (allSafe)
                    {
                        SetCurrentMoveTipNames(locationIndexes, true);
                        isOk = _tipsComp.MoveAbsZ(locationIndexes, Enumerable.Repeat(robotPickupBTParam_.Param.FocusHs, locationIndexes.Count()).ToArray(), 100);
                    }
                    else if (liftSafe)
                    {
                        SetCurrentMoveTipNames(axisSet.TipNames, true);
                        isOk = _tipsComp.MoveAbsZ(axisSet.TipNames, Enumerable.Repeat(robotPickupBTParam_.Param.FocusHs, axisSet.TipNames.Length).ToArray(), 100);
                    }
                    else { result.AlarmInfo = AlarmHelper.Instance.CurrentLanguageAlarms.milia044959622627263; return result; }
                    // Type 2 ends after this lift with no interrupt check and no mount check, then
                    // reaches Success.
                    if (!isOk) { result.AlarmInfo = AlarmHelper.Instance.CurrentLanguageAlarms.milia044959622627263; return result; }
                }
                else if (robotPickupBTParam_.Param.Index1_6Type == 3)
                {
                    // Type 3 approaches 15 above Positions: a position of 120 gives 135.
                    robotPickupBTParam_.H12 = 15;
                    _tipsComp.CheckSafeMoveZ(locationIndexes, robotPickupBTParam_.Param.Positions.Select(p => p + robotPickupBTParam_.H12).ToArray(), out allSafe, out unsafeIndexes, out liftSafe, out liftHeights);
                    if (allSafe)
                    {
                        SetCurrentMoveTipNames(locationIndexes, true);
                        isOk = _tipsComp.MoveAbsZ(locationIndexes, robotPickupBTParam_.Param.Positions.Select(p => p + robotPickupBTParam_.H12).ToArray(), 100);
                    }
                    else if (liftSafe)
                    {
                        SetCurrentMoveTipNames(axisSet.TipNames, true);
                        isOk = _tipsComp.MoveAbsZ(axisSet.TipNames, liftHeights, 100);
                    }
                    else { result.AlarmInfo = string.Format(AlarmHelper.Instance.CurrentLanguageAlarms.milia035624846788799, ",", AlarmHelper.Instance.CurrentLanguageAlarms.milia038233174165772); return result; }/*Z参数非法*/
                    if (!isOk) { result.AlarmInfo = AlarmHelper.Instance.CurrentLanguageAlarms.milia035624846788799; return result; }/*Z轴运动失败*/
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    robotPickupBTParam_.H12 = 20;
                    SetCurrentMoveTipNames(locationIndexes, true);
                    // Unlike type 1, this LoadTip call passes the Positions array and zeros in
                    // place of Qmax; its last argument is again Positions[0] minus 20.
                    isOk = _tipsComp.LoadTip(locationIndexes, robotPickupBTParam_.Param.Positions, 0, 0, robotPickupBTParam_.Param.Positions[0] - robotPickupBTParam_.H12);
                    if (!isOk) { result.AlarmInfo = AlarmHelper.Instance.CurrentLanguageAlarms.milia035624846788799; return result; }/*Z轴运动失败*/
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;


                    _tipsComp.CheckSafeMoveZ(locationIndexes, Enumerable.Repeat(robotPickupBTParam_.Param.FocusHs, locationIndexes.Count()).ToArray(), out allSafe, out unsafeIndexes, out liftSafe, out liftHeights);
                    if (allSafe)
                    {
                        SetCurrentMoveTipNames(locationIndexes, true);
                        isOk = _tipsComp.MoveAbsZ(locationIndexes, Enumerable.Repeat(robotPickupBTParam_.Param.FocusHs, locationIndexes.Count()).ToArray(), 100);
                    }
                    else if (liftSafe)
                    {
                        SetCurrentMoveTipNames(axisSet.TipNames, true);
                        isOk = _tipsComp.MoveAbsZ(axisSet.TipNames, Enumerable.Repeat(robotPickupBTParam_.Param.FocusHs, axisSet.TipNames.Length).ToArray(), 100);
                    }
                    else { result.AlarmInfo = AlarmHelper.Instance.CurrentLanguageAlarms.milia044959622627263; return result; }
                    if (!isOk) { result.AlarmInfo = AlarmHelper.Instance.CurrentLanguageAlarms.milia044959622627263; return result; }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;


                    SetCurrentMoveTipNames(null, true);
                    // As in type 1, a tip must now be present on each requested channel.
                    isOk = _tipsComp.CheckTipMound(locationIndexes, true, out stateMatched, out alarmingTips);
                    if (!isOk || !stateMatched) { result.AlarmInfo = string.Format(AlarmHelper.Instance.CurrentLanguageAlarms.milia036711816668798/*位置[{0}]上有枪头 [{0}]{1}*/, AlarmHelper.Instance.CurrentLanguageAlarms.milia051672557680475, string.Join(",", alarmingTips)); return result; }
                }

                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception ex)
            {
                // Any exception ends here with its full text as AlarmInfo while Result stays Fail;
                // this includes a gripper or axis name that First() cannot find.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Runs on every exit, including the early returns made before the monitor starts.
                // The cancellation source is freed before the monitor is awaited.
                LogHelper.FreeCancellationTokenSource(robotPickupBTParam.Ct);
                // Waits for the monitor and discards any exception it ends with, so a faulting
                // monitor cannot replace the result being returned.
                try { if (monitor != null) { Task.WaitAll(monitor); } } catch (Exception) { }
                // Logs the final result, whether success or failure, after the monitor has
                // finished.
                Log.Monitoring("." + " " + JsonConvert.SerializeObject(result));
            }
        }
    }
}
