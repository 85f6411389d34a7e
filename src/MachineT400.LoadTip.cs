/*
 * Runs the tip-loading sequence for one arm. It first rejects the call unless the machine is
 * connected, initialised, homed and not in emergency stop, and the parameters are valid. It then
 * replaces the caller's offsets with per-holder values from tipsOffset and checks that the target
 * positions are in range and that tips are present. Next it moves the axes in a fixed order: tip Z
 * axes to zero, arm and gripper to their reference positions, tip Y/separation axes, the arm to
 * the load X, and finally the press that WorkingMode selects. Most motion steps announce their
 * axes through SetCurrentMove… first and then call CheckAndResponseInterruptSignal, which can end
 * the sequence early.
 */
using DriverLibrary;
using DriverManager.DataObj;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachineT400 : MachineBase
    {
        /// <summary>
        /// 加载吸头
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override HxResult LoadTip(LoadTipsMParamSH param)
        {
            SetLanguage();

            // The result starts as Fail, so every early return reports failure; only the last step
            // of the try block sets Success.
            HxResult result = new HxResult() { Information = $"{ProcName} {param.ToString()}", Result = ResultType.Fail };

            bool bContinue = true;
            bool bExist = false;
            List<string> paraValues = null;
            Task taskBreakGripper = null;
            // This token source belongs to this call and is cancelled in finally, so the
            // background task started later is stopped on every exit path.
            CancellationTokenSource cancellationTokenSourceForBreakGripper = new CancellationTokenSource();

            // Clears the shared interrupt command field before any check or motion of this call
            // runs.
            currentInterruptCammand = InterruptCammand.None;

            // The serialize/deserialize round trip gives param a separate copy, so the fields
            // overwritten below do not change the caller's object.
            string paramJson = JsonConvert.SerializeObject(param);
            Debug.Log($"LoadTips {paramJson}");
            param = JsonConvert.DeserializeObject<LoadTipsMParamSH>(paramJson);

            // offsetZ stays 0 here; it is both the height the tip Z axes are sent to in step d and
            // the threshold that decides which of them move.
            float offsetZ = default(float);

            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo(); return result;
                }

                if (!isInitialize)
                {
                    result.AlarmInfo = $"设备没有初始化"; return result;
                }

                if (!isHome)
                {
                    result.AlarmInfo = $"设备没有复位,{AlarmCodeSH.X84118.ToString()}"; return result;
                }

                if (isEMGStop)
                {
                    result.AlarmInfo = $"设备急停,{AlarmCodeSH.X84119.ToString()}"; return result;
                }

                //a.检查机械手ID是否合规
                AxisSet set = null; int ids = ArmIds.FindIndex(new Predicate<int>(a => a == param.ArmID)) + 1;

                // ids is the 1-based position of ArmID in ArmIds, and an unknown ArmID gives 0;
                // e.g. ArmIds {5,7} with ArmID 7 gives ids 2.
                set = _axesComp.ArmighandsAxesSets[ids] as AxisSet;

                // Rejects a missing axis set or an index beyond the configured ArmNum.
                if (set == null || ids > this.ArmNum)
                {
                    result.AlarmInfo = $"没有指定的机械手ID对应轴  ID={param.ArmID.ToString()}"; return result;
                }

                //b.检查吸头架位置是否合规
                if (!(param.HolderIDs.Length > 0 && !param.HolderIDs.Any(a => a < 1) && param.HolderIDs.Distinct().Count() == param.HolderIDs.Length))
                {
                    // Reached when HolderIDs is empty, holds an id below 1, or repeats an id, e.g.
                    // {1,2,2}.
                    result.AlarmInfo = $"错误的HolderIDs {param.HolderIDs}"; return result;
                }

                // ZSpace is the waiting height and must not exceed the smallest target height;
                // ZSpace 50 with heights {40,60} is rejected because 50 > 40.
                if (param.ZSpace > param.HeadZHeights.Min())
                {
                    result.AlarmInfo = $"等待高度小于吸取高度{param.ZSpace}，{param.HeadZHeights.Min()} { AlarmCodeSH.X84188.ToString()} "; return result;
                }

                // This checks the caller's NewTipsOffsetY; it is overwritten a few lines below.
                if (param.NewTipsOffsetY.Any(a => a < 0))
                {
                    result.AlarmInfo = $"吸取高度小于0 {AlarmCodeSH.X84180.ToString()}"; return result;
                }

                if (param.WorkingMode == 1 && param.XAngle == 0)
                {
                    result.AlarmInfo = $"角度值为0 {AlarmCodeSH.X84183.ToString()}"; return result;
                }

                Point3D outPoint = new Point3D(param.XAngle, param.WorkingMode, param.HeadZHeights[0], 0);

                // Holder ids are 1-based into tipsOffset, so HolderIDs {2,3} picks tipsOffset[1]
                // and tipsOffset[2].
                Point3D[] offsets = param.HolderIDs.Select(a => this.tipsOffset[a - 1]).ToArray();

                // The separation distance is the mean Z of the chosen offsets (Z 10 and 14 give
                // 12), the arm X comes from the first holder only, and one Y value is kept per
                // holder.
                param.SeparationDistance = offsets.Select(a => a.Z).Average();
                param.NewTipsOffset = offsets[0].X;
                param.NewTipsOffsetY = offsets.Select(a => a.Y).ToArray();
                Debug.Log($"LoadTipsureParam {JsonConvert.SerializeObject(param)}");

                List<AxisPos> tagp = new List<AxisPos>();

                // The arm axis must be able to reach ZSpace; the range check writes its failure
                // text into result through the out parameter.
                tagp.Add(new AxisPos(set.Name, param.ZSpace));
                if (!CheckAxisPosIsInRange(tagp, result, out result)) return result;

                tagp.Clear();

                tagp.Add(new AxisPos(LoadTipsOffsetSH, offsets[0].Z));

                // The Y-offset axis name is chosen by the total tip count, TipsAll - 1.
                tagp.Add(new AxisPos(LoadTipsOffsetY_SH[this._tipsComp.TipsAll - 1], offsets[0].Y));

                // Tip axis names are built as the HeadZHeightSH entry plus "_" plus a
                // HolderIds_Info entry. Row 0 is checked against the highest target and row 1
                // against ZSpace, both for the first holder only.
                tagp.Add(new AxisPos($"{HeadZHeightSH[param.HolderIDs[0] - 1]}_{param.HolderIds_Info[0][param.HolderIDs[0] - 1]}", param.HeadZHeights.Max()));

                tagp.Add(new AxisPos($"{HeadZHeightSH[param.HolderIDs[0] - 1]}_{param.HolderIds_Info[1][param.HolderIDs[0] - 1]}", param.ZSpace));

                if (!CheckTipPosIsInRange(tagp, result, out result)) return result;

                //c.检查吸头架上吸头存在
                IEnumerable<string> holderNames = param.HolderIDs.Select(a => $"{HeadZHeightSH[a - 1]}_{param.HolderIds_Info[1][a - 1]}");

                // Fails when the check itself fails or reports no tips present; paraValues
                // supplies the detail joined into the message.
                bContinue = _tipsComp.CheckTipMound(holderNames, false, ref bExist, ref paraValues);

                if (!bContinue || !bExist)
                {
                    result.AlarmInfo = $"{CheckResultSH.X78769.ToString()}: {ProcName} {string.Join("|", paraValues)}";
                    return result;
                }

                // Starts the gripper-watch routine on the thread pool with the token that finally
                // cancels.
                taskBreakGripper = Task.Run(Thread_BreakGripper_Waiting, cancellationTokenSourceForBreakGripper.Token);

                //d.检查手爪没有夹着吸头

                IEnumerable<string> axisNameTips = param.HolderIDs.Select(a => _tipsComp.Axes[a - 1]).Select(a => a.Name);

                // The fourth '_'-separated field of each axis name is parsed as a 1-based index
                // into _tipsComp.Axes, e.g. "3" selects Axes[2]; a name with fewer fields throws
                // and ends in the catch block.
                List<HXAxis> moveAxes = axisNameTips.Select(a => _tipsComp.Axes[int.Parse(a.Split('_')[3]) - 1]).ToList();

                // Only tip axes whose position is above offsetZ (0) are moved down to it, all in
                // one call.
                List<HXAxis> computerAxis = moveAxes.FindAll(a => a.Position > offsetZ);

                IEnumerable<string> computerAxisName = computerAxis.Select(a => a.Name);

                if (computerAxis.Count() > 0)
                {
                    SetCurrentMoveTipNames(computerAxisName, true);

                    bContinue = _tipsComp.MoveAbsZ(computerAxisName, Enumerable.Repeat(offsetZ, computerAxis.Count()).ToArray());

                    if (!bContinue)
                    {
                        result.AlarmInfo = $"{ProcName}"; return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                //e.xyz归原点
                HXAxis gripperRefAxis = _grippersComp.Axes.First(a => a.Name == GrippersOrginNameSH);

                // Both origin positions are read once, before any of the moves below.
                float grippersOrg = gripperRefAxis.Position;

                float xyzOrg = _axesComp.Axes.First(a => a.Name == ArmZOrginNameSH).Position;

                // Only a positive arm Z position larger than 0.01 triggers moving the arm axis set
                // to 0.
                if (xyzOrg > 0 && Math.Abs(xyzOrg) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { set.Name }, true);

                    bContinue = _axesComp.MoveAbsY(set.Name, 0, 100, true);

                    if (!bContinue)
                    {
                        result.AlarmInfo = $"机械手Z轴归原点错误"; return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                // This is read after the possible move to 0, so it reflects the arm's current X.
                float xOrgForTip = _axesComp.Axes.First(a => a.Name == ArmXOrginNameSH).Position;

                HXGripper grp = _grippersComp.GetGripper(set.GripperName) as HXGripper;

                // The gripper clearance steps run only when the first target height exceeds the
                // gripper's current height.
                if (param.HeadZHeights[0] > grp.CurrentHight)
                {
                    if (!isGriped)
                    {
                        // When nothing is held by isGriped but an object is detected in hand and
                        // gripper Z is more than 0.1 from zero, the gripper is moved before the
                        // arm.
                        bContinue = _grippersComp.CheckObjectInHand(set.GripperName, false, ref bExist, true);

                        if (bContinue && bExist)
                        {
                            HXAxis gripZ = _grippersComp.Axes.First(a => a.Name == GrippersZAxisRef);

                            if (Math.Abs(gripZ.Position) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new string[] { gripZ.Name }, true);

                                bContinue = _grippersComp.MoveRelZ(set.GripperName, 0, 100, 30, 10);

                                if (!bContinue)
                                {
                                    result.AlarmInfo = $"app xyz归原点错误"; return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;
                            }
                        }
                    }

                    // Moves the arm to the gripper's RefAxisX when it is more than 0.01 away.
                    if (Math.Abs(xOrgForTip - grp.RefAxisX) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { set.Name }, true);

                        bContinue = _axesComp.MoveAbsY(set.Name, grp.RefAxisX, 100, true);

                        if (!bContinue)
                        {
                            result.AlarmInfo = $"xyz归原点错误"; return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // Returns the gripper reference axis to OrgPos when it is more than 0.1 away.
                    if (Math.Abs(grippersOrg - grp.OrgPos) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { gripperRefAxis.Name }, true);

                        bContinue = _grippersComp.MoveAbsY(set.GripperName, grp.OrgPos, 100, 0, 60);

                        if (!bContinue)
                        {
                            result.AlarmInfo = $"app归原点错误"; return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                }

                //f.吸头偏移和分离量更改
                float[] SeparationDistances = param.NewTipsOffsetY;

                // The loop reads offsetY at every index of SeparationDistances, so it relies on
                // the tips holding at least as many separation values as there are holders.
                float[] offsetY = _tipsComp.tips.SeparationDistance;

                float currentHight = _tipsComp.Axes[param.HolderIDs[0] - 1].Position;

                bool axisCompare = false;

                for (int i = 0; i < SeparationDistances.Length; i++)
                {
                    if (Math.Abs(SeparationDistances[i] - offsetY[i]) > 0.1)
                    {
                        axisCompare = true;
                        break;
                    }
                }

                // Moves the Y/separation axes when the first holder's height is off by more than
                // 0.1 or any separation value differs by more than 0.1. For example, target 2.0
                // against current 2.05 causes no move, but against 2.2 it moves.
                if (Math.Abs(currentHight - offsets[0].Z) > 0.1 || axisCompare)
                {
                    SetCurrentMoveTipNames(LoadTipsOffsetY_SH, true);

                    bContinue = _tipsComp.MoveAbsY(offsets[0].Y, SeparationDistances, 100);

                    if (!bContinue)
                    {
                        result.AlarmInfo = $"LoadTips 参数匹配移动错误"; return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                //g.机械手轴移动
                SetCurrentMoveAxisNames(new string[0], true);

                Task<bool> taskWaitForBreakGripper = null;

                SetCurrentMoveAxisNames(new string[] { set.Name }, false);

                // Moves the arm to NewTipsOffset, the X taken from the first holder's offset.
                bContinue = _axesComp.MoveAbsY(set.Name, param.NewTipsOffset, 100, true);

                if (!bContinue)
                {
                    result.AlarmInfo = "机械手轴移动错误"; return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;

                if (taskWaitForBreakGripper != null)
                {
                    taskWaitForBreakGripper.Wait();

                    if (!taskWaitForBreakGripper.Result)
                    {
                        result.AlarmInfo = $"{AlarmCodeSH.X84257.ToString()},异常，碰到手爪.";
                        return result;
                    }
                }

                // These are the same names checked for tip presence in step c.
                List<string> holderTipNames = param.HolderIDs.Select(a => $"{HeadZHeightSH[a - 1]}_{param.HolderIds_Info[1][a - 1]}").ToList();

                // Modes 0 and 1 return failure with X80914, but only after all the positioning
                // moves above have already run.
                if (param.WorkingMode == 0)
                {
                    result.AlarmInfo = $"自动矫正 没有动作 {AlarmCodeSH.X80914.ToString()}";
                    return result;
                }

                if (param.WorkingMode == 1)
                {
                    result.AlarmInfo = $"预判模式没有实现 {AlarmCodeSH.X80914.ToString()}";
                    return result;
                }

                // Mode 2 lowers the tips to their target heights, waits a fixed 3 seconds, and
                // raises them to ZSpace. No interrupt check follows the raise.
                if (param.WorkingMode == 2)
                {
                    SetCurrentMoveTipNames(holderTipNames, true);

                    bContinue = _tipsComp.MoveAbsZ(holderTipNames, param.HeadZHeights);

                    if (!bContinue)
                    {
                        result.AlarmInfo = $"加载吸头 下移错误"; return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;


                    Thread.Sleep(3000);

                    SetCurrentMoveTipNames(holderTipNames, true);

                    bContinue = _tipsComp.MoveAbsZ(holderTipNames, Enumerable.Repeat(param.ZSpace, holderTipNames.Count()).ToArray());

                    if (!bContinue)
                    {
                        result.AlarmInfo = $"加载吸头 上升错误"; return result;
                    }
                }

                if (param.WorkingMode == 3)
                {
                    // Mode 3 first lowers each tip to its target height minus 15, e.g. 100 becomes
                    // 85.
                    float pause = 15;

                    SetCurrentMoveTipNames(holderTipNames, true);

                    bContinue = _tipsComp.MoveAbsZ(holderTipNames, param.HeadZHeights.Select(a => a - pause).ToArray());

                    if (!bContinue)
                    {
                        result.AlarmInfo = $"加载吸头 下移错误"; return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;

                    pause = 40;

                    SetCurrentMoveTipNames(holderTipNames, true);

                    // pause is reused as 40, so the last argument is the first target height minus
                    // 40, e.g. 100 gives 60.
                    bContinue = _tipsComp.LoadTip(holderTipNames, param.HeadZHeights, 0, 0, param.HeadZHeights[0] - pause);

                    if (!bContinue)
                    {
                        result.AlarmInfo = $"加载吸头 下移错误"; return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;

                    SetCurrentMoveTipNames(holderTipNames, true);

                    bContinue = _tipsComp.MoveAbsZ(holderTipNames, Enumerable.Repeat(param.ZSpace, holderTipNames.Count()).ToArray());

                    if (!bContinue)
                    {
                        result.AlarmInfo = $"加载吸头 上升错误"; return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;

                    SetCurrentMoveTipNames(null, true);

                    // After loading, the presence check runs again with true, and on failure the
                    // details are joined with ",".
                    bContinue = _tipsComp.CheckTipMound(holderTipNames, true, ref bExist, ref paraValues);

                    if (!bContinue || !bExist)
                    {
                        result.AlarmInfo = $"{CheckResultSH.X78769.ToString()}: {ProcName} {string.Join(",", paraValues)}";
                        return result;
                    }
                }

                // Reached after mode 2 or 3 completes, and also for any WorkingMode outside 0–3,
                // since no mode block runs for those values.
                result.Result = ResultType.Success;

                return result;
            }
            catch (Exception ex)
            {
                // Any exception, such as a bad holder index or a failed parse, ends here with its
                // full text as AlarmInfo; Result is not changed here.
                result.AlarmInfo = ex.ToString();

                return result;
            }
            finally
            {
                // Runs on every exit path: the token is cancelled and the task awaited. The empty
                // catch absorbs the exception Wait throws when the task ended cancelled or
                // faulted.
                cancellationTokenSourceForBreakGripper.Cancel();
                try
                {
                    if (taskBreakGripper != null)
                    {
                        taskBreakGripper.Wait();
                    }
                }
                catch { }

                // Logs the final result, including those from early returns.
                Debug.Log($"LoadTips Return {JsonConvert.SerializeObject(result)}");
            }
        }
    }
}
