/*
 * Runs one pull-and-press sequence on a selected arm and its tip axes, returning an HxResult that
 * stays Fail unless every step completes. It checks machine state and the parameters first, then
 * derives tip positions from the MachineCoordins.Tips table and range-checks every target. Next it
 * starts protocol.PWMControl in the background and brings the tip Z axes, arm Z and gripper to
 * clear positions before moving X and the tips to the tray. The press then lowers the selected
 * tips, pulls X by PullLength, lifts by PullToTendSpace and parks the tips at
 * TipsDeviceLocationZbySH. The protocol object carries the shared state (param copy, axis set,
 * positions, cancellation source), and the finally block stops the PWM task on every exit path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DriverLibrary;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class MachineNucleicAcid_2 : MachineBase
    {

        /// <summary>
        /// Keeps the JIT from inlining this method, so it always runs as its own call frame.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override HxResult PullAndPress(PullAndPressMParamSH param)
        {
            // Starts as a failure carrying the error text plus the parameters; early returns only
            // add AlarmInfo, and Result becomes Success only after the last move.
            HxResult ret = new HxResult()
            {
                Information = (this.GetLanguageInfo_Error() + param.ToString()),
                Result = ResultType.Fail,
            };
            IProtocol protocol = new PullAndPressProtocol(this, param);
            protocol.driver = this;
            SetLanguage();
            string json = "";
            bool isDriverSelected = true;
            bool isInHand = false;
            bool isSucceed = false;
            Task PWMTask = null;
            //初始化运行参数-----------------------------
            protocol.cts = new System.Threading.CancellationTokenSource();
            // Clears any leftover interrupt command before motion, because
            // CheckAndResponseInterruptSignal is consulted after most moves below.
            currentInterruptCammand = InterruptCammand.None;
            json = JsonConvert.SerializeObject(param);
            WriteLog("PullAndPress param: " + json);
            // The JSON round trip gives the protocol its own copy of the parameters, separate from
            // the caller's object; the same JSON is also what gets logged.
            protocol.param = Newtonsoft.Json.JsonConvert.DeserializeObject<PullAndPressMParamSH>(json);
            // Target for retracting tip Z axes; positions within 0.01 of it count as already
            // retracted.
            float tipsZOriginPos = 0.0F;
            try
            {
                // Preconditions are tested in order: connection, initialization, homing, then
                // emergency stop; the first one that fails is the one reported.
                if (!Connected) { ret.AlarmInfo = GetConnectInfo(); return ret; };
                if (!isInitialize) { ret.AlarmInfo = GetInitializeInfo(); return ret; };
                if (!isHome) { ret.AlarmInfo = GetHomeInfo(); return ret; };
                if (isEMGStop) { ret.AlarmInfo = GetIsEMGStopInfo(); return ret; };
                //XYZ轴槽位置输入判断
                int axisGroupNum = ArmIds.FindIndex(arm => arm == protocol.param.TaskDeviceSH) + 1;
                protocol.currAxisSet = _axesComp.GetByName("Arm" + axisGroupNum);
                // FindIndex gives -1 for an unknown TaskDeviceSH, so axisGroupNum becomes 0 and
                // "Arm0" is looked up; a matching device at index 1 gives "Arm2".
                if (protocol.currAxisSet == null || axisGroupNum > ArmNum)
                {
                    ret.AlarmInfo = GetPosAlarmInfo();
                    return ret;
                }
                //检查platenumber是否可用 传入的tips数量是否与要求的一致
                if (protocol.param.Preparation1ListSH.Length == 0 || Array.Exists(protocol.param.Preparation1ListSH, pos => pos == 0) || protocol.param.Preparation1ListSH.Distinct().Count() != protocol.param.Preparation1ListSH.Length)
                {
                    // Reached when Preparation1ListSH is empty, contains 0 or has duplicates;
                    // entries are 1-based plate numbers used as Tips[plate - 1], so 0 would index
                    // -1.
                    ret.AlarmInfo = GetPlateNumberAlarmInfo();
                    return ret;
                }
                //检查压力头是否可用
                if (protocol.param.TipsDeviceLocationZbySH > protocol.param.Preparation4ListSH.Min())
                {
                    // The device Z must not exceed the lowest press height; for
                    // TipsDeviceLocationZbySH 40 and heights [45, 50], 40 > 45 is false, so the
                    // check passes.
                    ret.AlarmInfo = GetTipLengthAlarmInfo();
                    return ret;
                }
                //判断param输入的高度是否正常
                if (protocol.param.Preparation4ListSH.Any(high => high > MachineCoordins.Tips[0].tipTrayLocationZ))
                {
                    // Every press height is checked only against the first tray's
                    // tipTrayLocationZ, not against each selected tray.
                    ret.AlarmInfo = this.GetLanguageInfo_T13_37_Moveinfo() + this.GetLanguageInfo_HeightOutOfRange();
                    return ret;
                }
                //获取Tips位置
                protocol.tipPos = new Point3D(protocol.param.Preparation3ListSH[0], protocol.param.Preparation2ListSH, protocol.param.Preparation4ListSH[0], 0);
                // One coordinate entry per selected plate, in parameter order: plates [2, 5] give
                // Tips[1] and Tips[4].
                protocol.tipPos2 = protocol.param.Preparation1ListSH.Select(plate => MachineCoordins.Tips[plate - 1]).ToArray();
                // The X offset uses the mean hole spacing of the selected trays, e.g. spacings 9
                // and 10 give 9.5, while the X distance uses only the first tray's spacing.
                TipsXOffset.Init(protocol.param.Preparation1ListSH, protocol.param.Preparation1ListSH.Select(plate => MachineCoordins.Tips[plate - 1].tipTrayHoleSpacing.X).Average());
                TipsXDistance.Init(protocol.param.Preparation1ListSH, MachineCoordins.Tips[protocol.param.Preparation1ListSH[0] - 1].tipTrayHoleSpacing.X);
                TipsTrayZ.Init(protocol.param.Preparation1ListSH, protocol.tipPos2.Select(tip => tip.tipTrayLocationZ).ToArray());
                WriteLog("Get tips list: " + JsonConvert.SerializeObject(protocol.param));
                //运动前位置信息
                List<AxisPos> moveAbsAxisPosList = new List<AxisPos>();
                // The arm X axis travels from tipPos.X to tipPos.X + PullLength during the pull,
                // so both ends are range-checked before anything moves.
                moveAbsAxisPosList.Add(new AxisPos(protocol.currAxisSet.X.Name, protocol.tipPos.X));
                moveAbsAxisPosList.Add(new AxisPos(protocol.currAxisSet.X.Name, protocol.tipPos.X + protocol.param.PullLength));
                if (!CheckAxisPosIsInRange(moveAbsAxisPosList, ret, out ret)) return ret;
                moveAbsAxisPosList.Clear();
                // The first and last tip X axes are checked at both pull ends; only the first
                // selected tip's Z axis is checked, at the highest press height, that height plus
                // PullToTendSpace, and the device Z.
                moveAbsAxisPosList.Add(new AxisPos(_tipsComp.TipsX[0].Name, protocol.tipPos2[0].tipTrayLocationX));
                moveAbsAxisPosList.Add(new AxisPos(_tipsComp.TipsX[0].Name, protocol.tipPos2[0].tipTrayLocationX + protocol.param.PullLength));
                moveAbsAxisPosList.Add(new AxisPos(_tipsComp.TipsX[_tipsComp.TipsAll - 1].Name, protocol.tipPos2[0].tipTrayLocationX));
                moveAbsAxisPosList.Add(new AxisPos(_tipsComp.TipsX[_tipsComp.TipsAll - 1].Name, protocol.tipPos2[0].tipTrayLocationX + protocol.param.PullLength));
                moveAbsAxisPosList.Add(new AxisPos(_tipsComp.TipsZ[protocol.param.Preparation1ListSH[0] - 1].Name, protocol.param.Preparation4ListSH.Max()));
                moveAbsAxisPosList.Add(new AxisPos(_tipsComp.TipsZ[protocol.param.Preparation1ListSH[0] - 1].Name, protocol.param.Preparation4ListSH.Max() + protocol.param.PullToTendSpace));
                moveAbsAxisPosList.Add(new AxisPos(_tipsComp.TipsZ[protocol.param.Preparation1ListSH[0] - 1].Name, protocol.param.TipsDeviceLocationZbySH));
                if (!CheckTipPosIsInRange(moveAbsAxisPosList, ret, out ret)) return ret;
                // A deferred LINQ query mapping plate numbers to tip Z axis names; it is
                // re-enumerated at each use, including the Count at the final move.
                var moveTipsNameArray = protocol.param.Preparation1ListSH.Select(p => _tipsComp.TipsZ[p - 1].Name); ;
                //开启抓手压力异步控制
                PWMTask = Task.Factory.StartNew(protocol.PWMControl, protocol.cts.Token);
                //获取Z轴总成序列
                var ZAxis = _tipsComp.TipsZ.Select(p => p).ToList();
                //获取Z轴总成序列的初始坐标  占不到Z在忽略该部分
                var ZAxisIDResetList = ZAxis.FindAll(z => Math.Abs(_tipsComp.CurrPos(z) - tipsZOriginPos) > 0.01);
                //获取归0后的坐标序列 角标从1开始
                var ZAxisIDResetName = ZAxisIDResetList.Select(temp => temp.Name);
                // The background PWM task started above runs until the finally block cancels
                // protocol.cts; here only the tip Z axes more than 0.01 away from 0 are driven to
                // 0, so an already-retracted set skips the move.
                if (ZAxisIDResetList.Count() > 0)
                {
                    SetCurrentMoveTipNames(ZAxisIDResetName, true);
                    isDriverSelected = _tipsComp.MoveAbsZ(ZAxisIDResetName, Enumerable.Repeat<float>(tipsZOriginPos, ZAxisIDResetList.Count()).ToArray(), 100);
                    if (!isDriverSelected)
                    {
                        ret.AlarmInfo = GetMoveAlarmBDRobotInfo();
                        return ret;
                    }
                    if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                }
                // drv1's position is read once, before any gripper move, and the later SX
                // comparisons use this snapshot even after the gripper is driven to 0 below.
                HXAxis drv1 = _grippersComp.Axes.First(p => p.Name.Length <= 4);
                float drv1Pos = drv1.CurrPos;
                HXAxis zAxis = (HXAxis)_axesComp.GetByName(protocol.currAxisSet.Z.Name);
                // The arm Z axis is returned to its OriginalPosition before any X or Y travel
                // whenever it is off by more than 0.01.
                if (Math.Abs(zAxis.CurrPos - zAxis.OriginalPosition) > 0.01)
                {
                    SetCurrentMoveAxisNames(new[] { protocol.currAxisSet.Z.Name }, true);
                    isDriverSelected = _axesComp.MoveAbs(protocol.currAxisSet.Z.Name, zAxis.OriginalPosition, 100, true, 60);
                    if (!isDriverSelected)
                    {
                        ret.AlarmInfo = GetMoveZAlarmInfo();
                        return ret;
                    }
                    if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                }
                // The gripper and its drive axis are found by the arm Z name, case-insensitively;
                // First throws if no axis matches, which ends in the catch below.
                HXGripper gripper = (HXGripper)_grippersComp.GetByName(protocol.currAxisSet.Z.Name);
                HXAxis drv = _grippersComp.Axes.First(p =>
                    p.Name.StartsWith(protocol.currAxisSet.Z.Name, StringComparison.OrdinalIgnoreCase));
                // Status 3 reverses the test: with ZHome 10 and the drive at 12, a move is needed
                // only when Status is not 3.
                bool isNeedMoveGripper = gripper.Status == 3 ? drv.CurrPos < gripper.ZHome : drv.CurrPos > gripper.ZHome;
                HXAxis axisX = (HXAxis)_axesComp.GetByName(protocol.currAxisSet.X.Name);
                HXAxis axisY = (HXAxis)_axesComp.GetByName(protocol.currAxisSet.Y.Name);
                // These tests are one-sided: a value counts as needing a move only when it exceeds
                // the reference by more than 0.01, not when it falls below it.
                bool isNeedXMoveUp = (protocol.tipPos.X - gripper.ZHome) > 0.01f;
                bool isNeedXMove = (axisX.CurrPos - gripper.ZHome) > 0.01f;
                bool isNeedYMove = (axisY.CurrPos - gripper.PlateHigh) > 0.01f;
                if (isNeedMoveGripper || isNeedXMove || isNeedYMove || isNeedXMoveUp)
                {
                    // If nothing is recorded as gripped but the hand check finds an object, the
                    // gripper axis is first returned to 0 when it is more than 0.1 away.
                    if (!this.isGriped)
                    {
                        isDriverSelected = _grippersComp.CheckObjectInHand(protocol.currAxisSet.Z.Name, false, ref isInHand, true);
                        if (isDriverSelected && isInHand)
                        {
                            var gripperLHSSX = _grippersComp.Axes.First(p => p == drv1);
                            if (Math.Abs(gripperLHSSX.CurrPos) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new[] { drv1.Name }, true);
                                isDriverSelected = _grippersComp.MoveAbs(protocol.currAxisSet.Z.Name, 0f, 100, 30.0f, 10);
                                if (!isDriverSelected)
                                {
                                    ret.AlarmInfo = this.GetMoveAlarmYCCetInfo();
                                    return ret;
                                }
                                if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                            }
                        }
                    }
                    // X goes to ZHome and Y to PlateHigh only when needed; an axis that doesn't
                    // need it is sent to its current position, so only the other one moves.
                    if ((isNeedXMove || isNeedYMove) && isNeedXMoveUp)
                    {
                        if (Math.Abs(drv1Pos - gripper.SX) > 0.1)
                        {
                            SetCurrentMoveAxisNames(new[] { protocol.currAxisSet.X.Name, protocol.currAxisSet.Y.Name }, true);
                            isDriverSelected = _axesComp.MoveAbs(protocol.currAxisSet.X.Name, protocol.currAxisSet.Y.Name, isNeedXMove ? gripper.ZHome : axisX.CurrPos, isNeedYMove ? gripper.PlateHigh : axisY.CurrPos, 100, true);
                            if (!isDriverSelected)
                            {
                                ret.AlarmInfo = GetMoveAlarmXYInfo();
                                return ret;
                            }
                            if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                        }
                    }
                    // The gripper is driven to SX under the same snapshot condition as the XY
                    // move, so a drv1Pos already within 0.1 of SX skips both.
                    if (isNeedMoveGripper || isNeedXMoveUp)
                    {
                        if (Math.Abs(drv1Pos - gripper.SX) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { drv.Name }, true);
                            isDriverSelected = _grippersComp.MoveAbs(protocol.currAxisSet.Z.Name, gripper.SX,
                                100, 0.0f, 60);
                            if (!isDriverSelected)
                            {
                                ret.AlarmInfo = this.GetMoveAlarmYCSInfo();
                                return ret;
                            }
                            if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                        }
                    }
                }
                // In this branch the X move is started without waiting, the tips are prepared
                // while it travels, and only then does the code wait for X to stop.
                if (isXYMoveAsync)
                {
                    SetCurrentMoveAxisNames(new[] { protocol.currAxisSet.X.Name }, false);
                    isDriverSelected = _axesComp.MoveAbs(protocol.currAxisSet.X.Name, protocol.tipPos.X, 100);
                    if (!isDriverSelected)
                    {
                        ret.AlarmInfo = GetMoveXAlarmInfo();
                        return ret;
                    }
                    // Plate numbers are compared element by element with SeparationDistance, which
                    // must have at least as many entries as Preparation1ListSH or the indexing
                    // throws.
                    var CurrTipDistance = protocol.param.Preparation1ListSH;
                    var tipFixedDistanceList = _tipsComp.tips.SeparationDistance;
                    var CurrZHeight = _tipsComp.CurrPos(_tipsComp.TipsX[(int)(protocol.param.Preparation1ListSH[0]) - 1]);
                    bool m_isdistancechanged = false;
                    for (int i = 0; i < CurrTipDistance.Length; i++)
                    {
                        if (Math.Abs(CurrTipDistance[i] - tipFixedDistanceList[i]) > 0.1)
                        {
                            m_isdistancechanged = true;
                            break;
                        }
                    }
                    // Tips are re-seated at the first tray's Z when the first tip's current
                    // position is off by more than 0.1 or any compared entry differs.
                    if ((Math.Abs(CurrZHeight - protocol.tipPos2[0].tipTrayLocationZ) > 0.1) || m_isdistancechanged)
                    {
                        SetCurrentMoveTipNames(_tipsComp.TipsX.Select(p => p.Name), true);
                        isDriverSelected = _tipsComp.MoveAbsZ(protocol.tipPos2[0].tipTrayLocationZ, protocol.param.Preparation1ListSH, 100);
                        if (!isDriverSelected)
                        {
                            ret.AlarmInfo = GetMoveTipAlarmInfo();
                            return ret;
                        }
                        if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                    }

                    //等待X轴运动结束
                    if (!_axesComp.IsMoveStop(new[] { (HXAxis)_axesComp.GetByName(protocol.currAxisSet.X.Name) }, ref isSucceed, 60, 0, true) || isSucceed)
                    {
                        ret.AlarmInfo = GetMoveAlarmXAxisInfo();
                        ret.Result = ResultType.Fail;
                        return ret;
                    }
                    if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                    // Clears the current-move axis list once X has stopped.
                    SetCurrentMoveAxisNames(new string[0], true);
                }
                else
                {
                    // Without async XY the tip preparation runs first, and X then moves in a
                    // blocking call, so the two never overlap.
                    var CurrTipDistance = protocol.param.Preparation1ListSH;
                    var tipFixedDistanceList = _tipsComp.tips.SeparationDistance;
                    var CurrZHeight = _tipsComp.CurrPos(_tipsComp.TipsX[(int)(protocol.param.Preparation1ListSH[0]) - 1]);
                    bool m_isdistancechanged = false;
                    for (int i = 0; i < CurrTipDistance.Length; i++)
                    {
                        if (Math.Abs(CurrTipDistance[i] - tipFixedDistanceList[i]) > 0.1)
                        {
                            m_isdistancechanged = true;
                            break;
                        }
                    }
                    if ((Math.Abs(CurrZHeight - protocol.tipPos2[0].tipTrayLocationZ) > 0.1) || m_isdistancechanged)
                    {
                        SetCurrentMoveTipNames(_tipsComp.TipsX.Select(p => p.Name), true);
                        isDriverSelected = _tipsComp.MoveAbsZ(protocol.tipPos2[0].tipTrayLocationZ, protocol.param.Preparation1ListSH, 100);
                        if (!isDriverSelected)
                        {
                            ret.AlarmInfo = GetMoveTipAlarmInfo();
                            return ret;
                        }
                        if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                    }
                    SetCurrentMoveAxisNames(new string[0], true);
                    SetCurrentMoveAxisNames(new[] { protocol.currAxisSet.X.Name }, false);
                    isDriverSelected = _axesComp.MoveAbs(protocol.currAxisSet.X.Name, protocol.tipPos.X, 100, true, 60);
                    if (!isDriverSelected)
                    {
                        ret.AlarmInfo = GetMoveXAlarmInfo();
                        return ret;
                    }
                    if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                }
                // Press step: each selected tip goes to its own Preparation4ListSH height, matched
                // by position in the list.
                SetCurrentMoveTipNames(moveTipsNameArray, true);
                isDriverSelected = _tipsComp.MoveAbsZ(moveTipsNameArray, protocol.param.Preparation4ListSH, 100);
                if (!isDriverSelected)
                {
                    ret.AlarmInfo = GetMoveTipAlarmInfo();
                    return ret;
                }
                if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                SetCurrentMoveAxisNames(new[] { protocol.currAxisSet.X.Name }, true);
                // The pull: X starts toward tipPos.X + PullLength at speed 30 (tipPos.X 100 and
                // PullLength 20 give 120), and the call does not wait for X to finish.
                isDriverSelected = _axesComp.MoveAbs(protocol.currAxisSet.X.Name, protocol.tipPos.X + protocol.param.PullLength, 30);
                if (!isDriverSelected)
                {
                    ret.AlarmInfo = GetMoveAlarmInfo();
                    ret.Result = ResultType.Fail;
                    return ret;
                }
                if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                SetCurrentMoveTipNames(_tipsComp.TipsX.Select(p => p.Name), true);
                // Runs while X is still moving; the wait below joins the two before the lift.
                isDriverSelected = _tipsComp.MoveAbsZ(protocol.tipPos2[0].tipTrayLocationZ, protocol.param.Preparation4ListSH, 30);//吸取
                if (!isDriverSelected)
                {
                    ret.AlarmInfo = GetMoveTipAlarmInfo();
                    return ret;
                }
                if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                //等待X轴运动结束
                if (!_axesComp.IsMoveStop(new[] { (HXAxis)_axesComp.GetByName(protocol.currAxisSet.X.Name) }, ref isSucceed, 60, 0, true) || isSucceed)
                {
                    ret.AlarmInfo = GetMoveAlarmXAxisInfo();
                    ret.Result = ResultType.Fail;
                    return ret;
                }
                SetCurrentMoveTipNames(moveTipsNameArray, true);
                // Lifts each selected tip by PullToTendSpace from its press height: heights [50,
                // 52] with a space of 5 become [55, 57].
                isDriverSelected = _tipsComp.MoveAbsZ(moveTipsNameArray, protocol.param.Preparation4ListSH.Select(p => p + protocol.param.PullToTendSpace).ToArray(), 30);
                if (!isDriverSelected)
                {
                    ret.AlarmInfo = GetMoveAlarmBDRobotInfo();
                    return ret;
                }
                if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                SetCurrentMoveTipNames(moveTipsNameArray, true);
                // All selected tips finish at the same device Z; the repeat count comes from
                // re-enumerating moveTipsNameArray.
                isDriverSelected = _tipsComp.MoveAbsZ(moveTipsNameArray, Enumerable.Repeat(protocol.param.TipsDeviceLocationZbySH, moveTipsNameArray.Count()).ToArray(), 100);
                if (!isDriverSelected)
                {
                    ret.AlarmInfo = GetMoveAlarmBDRobotInfo();
                    return ret;
                }
                if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                // The only place Result becomes Success.
                ret.Result = ResultType.Success;
            }
            catch (Exception e)
            {
                // Any exception thrown above (Min on an empty list, a bad index, First with no
                // match) is reported as AlarmInfo, and Result stays Fail.
                ret.AlarmInfo = e.ToString();

            }
            finally
            {
                // Runs on every exit, early returns included; cancelling stops the PWM loop, and
                // Wait then blocks until that task has ended.
                protocol.cts.Cancel();
                try
                {
                    if (PWMTask != null)
                    {
                        // Exceptions raised by Wait, such as those from a cancelled task, are
                        // swallowed so the log line and the return still happen.
                        PWMTask.Wait();
                    }
                }
                catch (Exception)
                {
                }
                // Logs the final result on every path, including failures and exceptions.
                WriteLog("PullAndPress task - Done! " + JsonConvert.SerializeObject(ret));
            }
            return ret;
        }
    }
}
