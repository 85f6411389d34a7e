/*
 * Loads pipette tips on one arm of the machine: it checks the device state and the request, moves
 * every axis in the way to a safe position, brings the arm and tip channels over the tip position,
 * then lowers and raises the selected tip Z axes as the chosen mount mode requires. Every failure
 * returns the same result object, which starts as a failure, with an alarm text set. A background
 * watcher runs during the motion phase, and after each move the interrupt check may end the call
 * early. The finally block stops that watcher and logs the result on every exit path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Diagnostics;

using DriverLibrary;
using System.Threading;
using DriverLib.Engine.Machine.X9.CombinedFunction;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class MachineX9
    {
        /// <summary>
        /// Runs the load in a fixed order: connection, initialization, homing and emergency-stop
        /// checks, then parameter checks, range checks and the pre-load mount check, then clearing
        /// moves, positioning and the mount-mode moves; any failing step returns at once.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override HxResult LoadTip(LoadTipsMParamSH param)
        {
            // The result starts as Fail, so every early return below only needs to set AlarmInfo;
            // only the end of a completed sequence sets Success.
            LoadTipsMParamSH pam = param;
            SetLanguage();
            HxResult result = new HxResult();
            result.Information = Msgs.x9_msg.Task_Num + pam.TaskNum.ToString();
            result.Result = ResultType.Fail;
            bool bRst_CheckTipMount = true, rltTipAllMount = false;
            bool isMoveAlarm = false;
            Task mTask = null;
            List<string> tipMountNames = null;
            var cts = new CancellationTokenSource();
            // The interrupt command is cleared before the watcher starts, so the interrupt checks
            // in this call start from None.
            currentInterruptCammand = InterruptCammand.None;
            string paramJson = pam.ToJSONString();
            LogHelperHxNovaX9.Trace("LoadTip Param: " + paramJson);
            // Deserializing the logged JSON gives a new object, so the channel and spacing
            // translations below are written to that copy and not to the caller's param.
            pam = JsonConvert.DeserializeObject<LoadTipsMParamSH>(paramJson);
            pam.ChannelIndex = ChannelTranslation.ChannelTrans(pam.ChannelIndex);
            pam.TipSpacing = ChannelTranslation.SpacingTrans(pam.TipSpacing);
            ChannelTranslation.VolumeTrans(pam.Volume);
            LogHelperHxNovaX9.Trace("LoadTip Param Trans: " + pam.ToJSONString());
            float zSafePos = 0f;
            try
            {
                //------Check
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = Msgs.x9_msg.Device_Not_Init;
                    return result;
                }
                if (!isHome)
                {
                    result.AlarmInfo = Msgs.x9_msg.Device_Not_Home;
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = Msgs.x9_msg.Error_Device_EMGStop;
                    return result;
                }

                // ArmIds is searched for the requested arm and the index is made one-based, e.g.
                // ArmIds ["A","B"] with ArmId "B" gives 2; an unknown arm gives 0, which the check
                // below rejects only if ArmXYAxisSetInfo returns null for it.
                int axesCompInd = ArmIds.FindIndex(_s => _s == pam.ArmId) + 1;
                var axisSet = _axesComp.ArmXYAxisSetInfo(axesCompInd);
                if (axisSet == null || axesCompInd > ArmNum)
                {
                    result.AlarmInfo = Msgs.x9_msg.Error_Tip_Arm_Index_OutOfRange;
                    return result;
                }
                // The channel list must be non-empty, every entry must pass InRange(0, 8), and no
                // entry may repeat, e.g. [1,1] is rejected.
                if ((pam.ChannelIndex.Length == 0 || pam.ChannelIndex.Any(_s => !_s.InRange(0, 8))) ||
                    (pam.ChannelIndex.Distinct().Count() != pam.ChannelIndex.Length))
                {
                    result.AlarmInfo = Msgs.x9_msg.Exp_Index;
                    return result;
                }
                // The values in Volume are used as Z targets further down, so the standard
                // tip-down height may not be larger than the smallest of them.
                if (pam.TipDownStandardMM > pam.Volume.Min())
                {
                    result.AlarmInfo = Msgs.x9_msg.Value_Beyond;
                    return result;
                }
                // Every spacing entry must be at least MinLoadTipVolumeLimit, or the call fails
                // before any motion.
                if (pam.TipSpacing.Any(_ => _ < MinLoadTipVolumeLimit))
                {
                    result.AlarmInfo = Msgs.x9_msg.Value_Insufficient + " ul!";
                    return result;
                }
                // Mount mode 1 also needs a non-zero TaskWorkVolume to get past this check.
                if (pam.MountTipModule == 1 && pam.TaskWorkVolume == 0f)
                {
                    result.AlarmInfo = Msgs.x9_msg.Value_Insufficient + "ul";
                    return result;
                }
                pam.TipsMaxZT0 = pam.TipsMaxZT0 - 63f + X9DLLInvoker.__txd(pam.ChannelIndex, pam.TipSpacing);
                var ptTemp = new Point3D(pam.DeviceHousingLevel, pam.TipsMaxZT0, pam.Volume[0], 0f);
                // Holds one point per selected channel, in channel order; the first point supplies
                // the Y-axis targets and the reference used for the spacing checks below.
                var ptTips = pam.ChannelIndex.Select(_ => _.Pt3dTip()).ToArray();
                // TipsMaxLenHt is the mean Z of those points, e.g. Z values 10 and 12 give 11, and
                // TipsCurLenHt keeps each channel's own Z.
                pam.TipsMaxLenHt = ptTips.Average(_ => _.Z);
                pam.TipsMaxZT0 = ptTips[0].Z;
                pam.TipsCurLenHt = ptTips.Select(_ => _.Z).ToArray();

                LogHelperHxNovaX9.Trace("Load Point: " + pam.ToJSONString());
                //------Move
                //1: TransRail
                var plist = new List<AxisPos>();
                plist.Add(new AxisPos(axisSet.ArmXAxisName, pam.DeviceHousingLevel));
                // The range helpers write their alarm into result through the out parameter, so
                // returning it as it comes back keeps their message.
                if (!CheckAxisPosIsInRange(plist, result, out result))
                    return result;
                plist.Clear();

                //2: TIP
                plist.Add(new AxisPos(axisSet.TipYAxisNames[0], ptTips[0].X));
                // The second Y target is checked on the Y axis at the last tip index, the count of
                // TipsAll minus one.
                plist.Add(new AxisPos(axisSet.TipYAxisNames[_tipsComp.TipsAll.Count() - 1], ptTips[0].Y));
                // Channel numbers are one-based here: channel 1 selects Z axis index 0. Both the
                // deepest Volume value and the tip-down height are range-checked on that first
                // channel's axis.
                plist.Add(new AxisPos(
                    axisSet.TipZAxisNames
                    [(from _ in pam.ChannelIndex select _ - 1).First()], pam.Volume.Max()));
                plist.Add(new AxisPos(
                    axisSet.TipZAxisNames
                    [(from _ in pam.ChannelIndex select _ - 1).First()], pam.TipDownStandardMM));
                if (!CheckTipPosIsInRange(plist, result, out result))
                    return result;

                //------BASE和TRAN
                //==================
                var tipNames = pam.ChannelIndex.Select(_ => _.TipName());
                // Before loading, both the call result and rltTipAllMount must be true; otherwise
                // tipMountNames, filled by the call, is shown in channel form in the alarm.
                bRst_CheckTipMount = _tipsComp.CheckTipMound(tipNames, false, ref rltTipAllMount, ref tipMountNames);

                if (!bRst_CheckTipMount || !rltTipAllMount)
                {
                    result.AlarmInfo = Msgs.x9_msg.Misfit + ": " + string.Join(",", tipMountNames.ChannelTransStringForm());
                    return result;
                }

                // The watcher starts only after all checks pass, so the early returns above never
                // leave it running; the finally block cancels its token.
                mTask = Task.Factory.StartNew(WatchInterruptSignal, cts.Token);

                var znames = axisSet.TipZAxisNames.Select(_ =>
                        (HXAxis)_tipsComp.FetchDevice(_)
                        ).ToList();

                // Every tip Z axis whose feedback is above zSafePos (0) is raised to 0 at speed
                // 100 before any horizontal move, e.g. Z axes at 5 and 0 move only the first.
                var taskzjIndex = znames.FindAll(_ => (float)_.FdbkPosInCoord > zSafePos);
                var taskZNameJIndex = taskzjIndex.Select(_ => _.Name);
                if (taskzjIndex.Count() > 0)
                {
                    SetCurrentMoveTipNames(taskZNameJIndex, true);
                    bRst_CheckTipMount = _tipsComp.MoveAbsZ(taskZNameJIndex
                        , Enumerable.Repeat(zSafePos
                        , taskzjIndex.Count()).ToArray(), 100);
                    if (!bRst_CheckTipMount)
                    {
                        result.AlarmInfo = Msgs.x9_msg.Execute_Task_Fail;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                //move axes contain ready change 2  but may moving yet
                HXAxis mGripper = _grippersComp.Axes.First(_ => _.Name == axisSet.GripperGAxisName);
                float gx = (float)mGripper.FdbkPosInCoord;
                float ax = (float)_axesComp.Axes.First(_ => _.Name == axisSet.TipXAxisName).FdbkPosInCoord;
                // The tip X axis is driven back to 0 only when it sits more than 0.01 on the
                // positive side; zero or negative positions are left as they are.
                if (ax > 0 && Math.Abs(ax) > 0.01)
                {
                    SetCurrentMoveAxisNames(new[] { axisSet.TipXAxisName }, true);
                    bRst_CheckTipMount = _axesComp.MoveAbsolute(axisSet.TipXAxisName, 0f, 100, true, 60);
                    if (!bRst_CheckTipMount)
                    {
                        result.AlarmInfo = Msgs.x9_msg.Move_Fail;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                HXGripper gH1 = (HXGripper)_grippersComp.FetchDevice(axisSet.GripperName);
                HXAxis gXAxis = _grippersComp.Axes.First(_ => _.Name == axisSet.GripperXAxisName);
                // What counts as the gripper being out of its holding zone depends on HoldingMode:
                // in mode 3 the gripper X axis must be below HholdingLv, in every other mode above
                // it.
                var isG = gH1.HoldingMode == 3 ? (float)gXAxis.FdbkPosInCoord < gH1.HholdingLv : (float)gXAxis.FdbkPosInCoord > gH1.HholdingLv;
                HXAxis axX = (HXAxis)_axesComp.FetchDevice(axisSet.ArmXAxisName);
                HXAxis axY = (HXAxis)_axesComp.FetchDevice(axisSet.ArmYAxisName);

                // isZ compares the target arm X position (DeviceHousingLevel) with TipLen, while
                // isX and isY compare the arm's current X and Y feedback with TipLen and TipLine;
                // each flag needs a margin above 0.01.
                var isZ = pam.DeviceHousingLevel - gH1.TipLen > 0.01f;
                var isX = (float)axX.FdbkPosInCoord - gH1.TipLen > 0.01f;
                var isY = (float)axY.FdbkPosInCoord - (float)gH1.TipLine > 0.01f;

                if (isG || isX || isY || isZ)
                {
                    // The gripper rotation is returned to 0 only when nothing is marked as
                    // gripped, the in-hand check succeeds, and the R axis is more than 0.1 away
                    // from 0.
                    if (!isGriped)
                    {
                        bRst_CheckTipMount = _grippersComp.CheckObjectInHand(axisSet.GripperName, false, ref rltTipAllMount, true);
                        if (bRst_CheckTipMount && rltTipAllMount)
                        {
                            //Axes
                            var gAar = _grippersComp.Axes.First(_ => _.Name == axisSet.GripperRAxisName);
                            if (Math.Abs((float)gAar.FdbkPosInCoord) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new[] { axisSet.GripperRAxisName }, true);
                                bRst_CheckTipMount = _grippersComp.RotateGripperOut(axisSet.GripperName, 0f, 100, 30f, 10);
                                if (!bRst_CheckTipMount)
                                {
                                    result.AlarmInfo = Msgs.x9_msg.Move_Fail;
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;
                            }
                        }
                    }
                    // The arm X/Y move needs all three conditions, and only flagged axes go to
                    // TipLen or TipLine; an unflagged axis is sent to its own current feedback, so
                    // it stays in place.
                    if ((isX || isY) && isZ && Math.Abs(gx - (float)gH1.GrpprperInitPos) > 0.1)
                    {
                        SetCurrentMoveAxisNames(new[] { axisSet.ArmXAxisName, axisSet.ArmYAxisName }, true);
                        bRst_CheckTipMount = _axesComp.MoveAbsolute(axisSet.ArmXAxisName, axisSet.ArmYAxisName
                            , isX ? (float)gH1.TipLen : (float)axX.FdbkPosInCoord, isY ? (float)gH1.TipLine : (float)axY.FdbkPosInCoord
                            , 100, true);
                        if (!bRst_CheckTipMount)
                        {
                            result.AlarmInfo = Msgs.x9_msg.Move_Fail;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    // The gripper is sent back to its initial position when isG or isZ is set, but
                    // only if gx, read before these moves, is more than 0.1 away from it.
                    if (isG || isZ)
                    {
                        if (Math.Abs(gx - (float)gH1.GrpprperInitPos) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { axisSet.GripperGAxisName }, true);
                            bRst_CheckTipMount = _grippersComp.MoveAbsolute(axisSet.GripperName, (float)gH1.GrpprperInitPos, 100, 0f, 60);
                            if (!bRst_CheckTipMount)
                            {
                                result.AlarmInfo = Msgs.x9_msg.Move_Fail;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                    }

                }

                // In this mode the arm X move is started without waiting, so the tip respacing
                // below runs while X travels, and IsMoveStop later waits for X to finish.
                if (isXYMoveAsync)
                {
                    SetCurrentMoveAxisNames(new[] { axisSet.ArmXAxisName }, false);
                    bRst_CheckTipMount = _axesComp.MoveAbsolute(axisSet.ArmXAxisName, pam.DeviceHousingLevel, 100);
                    if (!bRst_CheckTipMount)
                    {
                        result.AlarmInfo = Msgs.x9_msg.Move_Fail;
                        return result;
                    }

                    float[] targetSpacing = pam.TipSpacing;
                    float[] currentSpacing = _tipsComp.tips.SeparationDistance;
                    float firstTipPos = (float)((HXAxis)_tipsComp.FetchDevice(axisSet.TipYAxisNames[pam.ChannelIndex[0] - 1])).FdbkPosInCoord;
                    bool spacingDiffers = false;
                    // Only the first targetSpacing.Length entries are compared, so currentSpacing
                    // needs at least that many; e.g. target [9,9] against current [9,9.2] differs
                    // by 0.2 and forces a respace.
                    for (int i = 0; i < targetSpacing.Length; i++)
                    {
                        if (Math.Abs(targetSpacing[i] - currentSpacing[i]) > 0.1)
                        {
                            spacingDiffers = true;
                            break;
                        }
                    }
                    // The Y axes are moved when the first channel's Y feedback is more than 0.1
                    // from ptTips[0].X or any spacing differs; the move itself targets
                    // ptTips[0].Y.
                    if (Math.Abs(firstTipPos - ptTips[0].X) > 0.1 || spacingDiffers)
                    {
                        SetCurrentMoveTipNames(axisSet.TipYAxisNames, true);
                        bRst_CheckTipMount = _tipsComp.MoveAbsY(ptTips[0].Y, targetSpacing, 100);
                        if (!bRst_CheckTipMount)
                        {
                            result.AlarmInfo = Msgs.x9_msg.Move_Fail;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // A timeout, or a motion alarm reported through isMoveAlarm, ends the call as
                    // a move failure.
                    if (!_axesComp.IsMoveStop(new[] { (HXAxis)_axesComp.FetchDevice(axisSet.ArmXAxisName) }, ref isMoveAlarm, 60, 0, true) || isMoveAlarm)
                    {
                        result.AlarmInfo = Msgs.x9_msg.Move_Fail;
                        result.Result = ResultType.Fail;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                    // An empty name array clears the list of axes recorded as currently moving.
                    SetCurrentMoveAxisNames(new string[0], true);
                }
                else
                {
                    // Without the asynchronous mode, the same spacing and position check runs
                    // first, and the arm X move starts only after the Y axes are placed.
                    float[] wantedSpacing = pam.TipSpacing;
                    float[] nowSpacing = _tipsComp.tips.SeparationDistance;
                    float leadTipPos = (float)((HXAxis)_tipsComp.FetchDevice(axisSet.TipYAxisNames[pam.ChannelIndex[0] - 1])).FdbkPosInCoord;
                    bool mustRespace = false;
                    for (int k = 0; k < wantedSpacing.Length; k++)
                    {
                        if (Math.Abs(wantedSpacing[k] - nowSpacing[k]) > 0.1)
                        {
                            mustRespace = true;
                            break;
                        }
                    }
                    if (Math.Abs(leadTipPos - ptTips[0].X) > 0.1 || mustRespace)
                    {
                        SetCurrentMoveTipNames(axisSet.TipYAxisNames, true);
                        bRst_CheckTipMount = _tipsComp.MoveAbsY(ptTips[0].Y, wantedSpacing, 100);
                        if (!bRst_CheckTipMount)
                        {
                            result.AlarmInfo = Msgs.x9_msg.Move_Fail;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    SetCurrentMoveAxisNames(new string[0], true);

                    SetCurrentMoveAxisNames(new[] { axisSet.ArmXAxisName }, false);
                    // This call passes true and 60, the same arguments that the asynchronous
                    // branch instead hands to IsMoveStop, so here the X move is awaited before
                    // continuing.
                    bRst_CheckTipMount = _axesComp.MoveAbsolute(axisSet.ArmXAxisName, pam.DeviceHousingLevel, 100, true, 60);
                    if (!bRst_CheckTipMount)
                    {
                        result.AlarmInfo = Msgs.x9_msg.Move_Fail;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                // Mount modes 0 and 1 still run all the positioning above, then return with the
                // module alarm, so their result stays Fail.
                if (pam.MountTipModule == 0)
                {
                    result.AlarmInfo = Msgs.x9_msg.Pdn_No_Found_Module;
                    return result;
                }
                else if (pam.MountTipModule == 1)
                {
                    result.AlarmInfo = Msgs.x9_msg.Pdn_No_Found_Module;
                    return result;
                }
                else if (pam.MountTipModule == 2)
                {
                    // Mode 2 lowers each selected tip to its own Volume value, holds for three
                    // seconds, then raises all of them to the tip-down height.
                    SetCurrentMoveTipNames(tipNames, true);
                    bRst_CheckTipMount = _tipsComp.MoveAbsZ(tipNames, pam.Volume, 100);
                    if (!bRst_CheckTipMount)
                    {
                        result.AlarmInfo = Msgs.x9_msg.Move_Fail;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                    Thread.Sleep(3 * 1000);
                    SetCurrentMoveTipNames(tipNames, true);
                    bRst_CheckTipMount = _tipsComp.MoveAbsZ(tipNames,
                        Enumerable.Repeat(pam.TipDownStandardMM, tipNames.Count()).ToArray(), 100);
                    if (!bRst_CheckTipMount)
                    {
                        result.AlarmInfo = Msgs.x9_msg.Execute_Task_Fail;
                        return result;
                    }
                }
                else if (pam.MountTipModule == 3)
                {
                    // Mode 3 first lowers each tip to 15 short of its Volume value, e.g. 120
                    // becomes 105, then runs the tip load down to Volume.
                    float lcpul = 15f;

                    SetCurrentMoveTipNames(tipNames, true);
                    bRst_CheckTipMount = _tipsComp.MoveAbsZ(tipNames, pam.Volume.Select(_ => _ - lcpul).ToArray(), 100);
                    if (!bRst_CheckTipMount)
                    {
                        result.AlarmInfo = Msgs.x9_msg.Move_Fail;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                    lcpul = 40f;
                    SetCurrentMoveTipNames(tipNames, true);
                    // The last argument is 40 below the first channel's Volume only, e.g.
                    // Volume[0] 120 gives 80 for every channel.
                    bRst_CheckTipMount = _tipsComp.LoadTip(tipNames
                        , pam.Volume
                        , 0
                        , 0
                        , pam.Volume[0] - lcpul);
                    if (!bRst_CheckTipMount)
                    {
                        result.AlarmInfo = Msgs.x9_msg.Move_Fail;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                    SetCurrentMoveTipNames(tipNames, true);
                    bRst_CheckTipMount = _tipsComp.MoveAbsZ(tipNames,
                        Enumerable.Repeat(pam.TipDownStandardMM, tipNames.Count()).ToArray(), 100);
                    if (!bRst_CheckTipMount)
                    {
                        result.AlarmInfo = Msgs.x9_msg.Execute_Task_Fail;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                    SetCurrentMoveTipNames(null, true);
                    // After the raise, the mount check runs again with true; if it fails, the
                    // unmounted names are translated through NameStringTransZ and reported with
                    // the TipMountFail code.
                    bRst_CheckTipMount = _tipsComp.CheckTipMound(tipNames, true, ref rltTipAllMount, ref tipMountNames);

                    if (!bRst_CheckTipMount || !rltTipAllMount)
                    {
                        tipMountNames = tipMountNames.Select(_ => _tipsComp.NameStringTransZ(_, 0)).ToList();
                        result.AlarmInfo = Msgs.x9_msg.Misfit + ": " + string.Join(",", tipMountNames.ChannelTransStringForm());
                        result.AlarmCode = AlarmCodeType.TipMountFail;
                        result.Details = tipMountNames.ChannelTransStringForm();
                        // Details gets its own list copy in the summary, so later changes to
                        // result.Details do not change the recorded alarm.
                        result.AlarmCollection.Add(
                            new AlarmSummarize()
                            {
                                AlarmCode = result.AlarmCode,
                                AlarmInfo = result.AlarmInfo,
                                Details = new List<string>(result.Details),
                            });
                        return result;
                    }
                }

                // Any mount mode other than 0 to 3 skips all branches and still reaches Success
                // after the positioning moves.
                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception ex)
            {
                // An exception keeps the result as Fail and puts the full exception text in
                // AlarmInfo.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                cts.Cancel();
                // Task.Dispose throws if the task has not completed, which can happen right after
                // Cancel, so that error is swallowed here.
                try
                {
                    if (mTask != null)
                        mTask.Dispose();
                }
                catch (Exception)
                {
                }
                // Runs on every exit, including the early returns, so each call logs its final
                // result.
                LogHelperHxNovaX9.Trace("Rst: " + result.ToJSONString());
            }
        }

    }




}
