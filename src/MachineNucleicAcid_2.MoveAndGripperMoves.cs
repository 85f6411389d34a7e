/*
 * Moves an arm to absolute X/Y coordinates and turns gripper Y and rotate requests into signed
 * relative moves. Both Move overloads run the same sequence. They clear the interrupt command,
 * check the connection, initialisation and emergency-stop state, and validate the target range.
 * Then they start a background Local01_RefreshTrajState task tied to a CancellationTokenSource and
 * issue the motion commands, checking for interrupts between steps. The finally block hands the
 * source to JoinCancelTaskTimeOut, disposes the task and logs the serialized result. The result
 * stays Fail unless every step passes, and exceptions are returned as AlarmInfo text. The gripper
 * methods only set the sign of the distance before delegating.
 */
using DriverLibrary;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachineNucleicAcid_2 : MachineBase
    {


        /// <summary>
        /// Moves arm set 1. X goes to the arm's X axis. Y goes to every tip through MoveTipsAbs,
        /// each tip also getting the value 9f. Y is range-checked against the first entry of
        /// AxisYS.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Move(float x, float y)
        {
            SetLanguage();
            HxResult res = new HxResult();
            // Information is filled before any check, so every return carries the command text and
            // target, e.g. x=10, y=20 gives "..., X:10, Y:20".
            res.Information = string.Concat(GetCurrentCommandText(), ", X:", x.ToString(), ", Y:", y.ToString());
            // Fail is the default so every early return reports failure. Only the final success
            // line changes it.
            res.Result = ResultType.Fail;
            bool isStop = false;
            Task takeTask = null;
            CancellationTokenSource source = new CancellationTokenSource();
            // Reset at the start of each command, before the CheckAndResponseInterruptSignal calls
            // made between motion steps.
            currentInterruptCammand = InterruptCammand.None;
            Local_WriteLog($"[前台]Cmd: Move, X:{x},Y:{y}");
            try
            {
                if (!Connected)
                {
                    res.AlarmInfo = GetConnectInfo();
                    return res;
                }
                if (!isInitialize)
                {
                    res.AlarmInfo = "[前台]轴系未初始化，请进入校准界面初始化后再试！";
                    return res;
                }
                if (isEMGStop)
                {
                    res.AlarmInfo = "[前台]轴系发送急停，请进入校准界面初始化后再试！";
                    return res;
                }

                AxisSet axisSet = _axesComp.GetArmAxisSet(1);//运动执行轴系=第一个
                if (axisSet == null)
                {
                    res.AlarmInfo = "[前台]找不到对应的XY轴系!";
                    return res;
                }
                List<AxisPos> axisPoss = new List<AxisPos>()
                {
                    new AxisPos(axisSet.AxisX.AxisName,x)
                };
                // The check receives res and hands it back through out, so its AlarmInfo reaches
                // the caller on failure. Only the X position is in the list at this point.
                if (!CheckAxisPosIsInRange(axisPoss, res, out res))
                {
                    return res;
                }
                // CompleTipPosWithAreaLimit runs on the X-only list. The tip Y entry is appended
                // after it, so CheckTipPosIsInRange sees X plus the first tip Y axis.
                CompleTipPosWithAreaLimit(axisPoss);
                axisPoss.Add(new AxisPos(axisSet.AxisYS[0], y));
                if (!CheckTipPosIsInRange(axisPoss, res, out res))
                {
                    return res;
                }


                // The refresh task starts only after validation passes. Returns before this line
                // leave takeTask null, which the finally block allows for.
                takeTask = Task.Factory.StartNew(() => Local01_RefreshTrajState(source), source.Token);

                // Async mode issues X without the wait arguments used in the other branch, moves
                // the tips while X travels, and only then waits on the X axis.
                if (isXYMoveAsync)
                {
                    SetCurrentMoveAxisNames(new string[] { axisSet.AxisX.AxisName }, true);
                    //自动设备外部执行的是XY异步，内部再强制改为同步
                    //XY移动
                    bool ok = _axesComp.MoveAbsolute(axisSet.AxisX.AxisName, x, 100);
                    if (!ok)
                    {
                        res.AlarmInfo = "[前台]xy执行出错，运动中断!";
                        res.Result = ResultType.Fail;
                        return res;
                    }
                    SetCurrentMoveTipNames(axisSet.AxisYS, true);
                    //轴系相同
                    ok = _tipsComp.MoveTipsAbs(y, Enumerable.Repeat(9f, _tipsComp.TipsAll.Count()).ToArray(), 100);
                    if (!ok)
                    {
                        res.AlarmInfo = "[前台]z执行出错，运动中断!";
                        return res;
                    }

                    if (!CheckAndResponseInterruptSignal(res, out res))
                    {
                        return res;
                    }
                    // Fails if IsMoveStop returns false or reports isStop through its out
                    // parameter, even when both earlier commands succeeded.
                    if (!_axesComp.IsMoveStop(new DriverLibrary.HXAxis[] { _axesComp.GetAxisHX(axisSet.AxisX.AxisName)
                }, out isStop, 60, 0, stopWhenStatusOkEnable:true)
|| isStop)
                    {
                        res.AlarmInfo = "[前台]xy执行出错，运动中断!";
                        res.Result = ResultType.Fail;
                        return res;
                    }
                }
                else
                {
                    // Sync mode reverses the order. The tips reach Y first, then X moves with the
                    // extra true, 60 arguments. An interrupt is checked after each step.
                    SetCurrentMoveTipNames(axisSet.AxisYS, true);
                    //轴系相同
                    bool ok = _tipsComp.MoveTipsAbs(y, Enumerable.Repeat(9f, _tipsComp.TipsAll.Count()).ToArray(), 100);
                    if (!ok)
                    {
                        res.AlarmInfo = "[前台]z执行出错，运动中断!";
                        return res;
                    }

                    if (!CheckAndResponseInterruptSignal(res, out res))
                    {
                        return res;
                    }

                    SetCurrentMoveAxisNames(new string[] { axisSet.AxisX.AxisName }, true);
                    //XY移动
                    ok = _axesComp.MoveAbsolute(axisSet.AxisX.AxisName, x, 100, true, 60);
                    if (!ok)
                    {
                        res.AlarmInfo = "[前台]xy执行出错，运动中断!";
                        res.Result = ResultType.Fail;
                        return res;
                    }
                    if (!CheckAndResponseInterruptSignal(res, out res))
                    {
                        return res;
                    }
                }
                // Reached only after every move and interrupt check in the chosen branch has
                // passed.
                res.Result = ResultType.Success;
                return res;
            }
            catch (Exception ex)
            {
                // Any exception becomes the alarm text, and Result keeps its Fail default.
                res.AlarmInfo = ex.ToString();
                return res;
            }
            finally
            {
                // Runs on every exit, including the early validation returns. The source is always
                // created, so JoinCancelTaskTimeOut always receives it.
                JoinCancelTaskTimeOut(source);
                try
                {
                    if (takeTask != null)
                    {
                        // Disposal errors are swallowed so the log line still runs and the
                        // already-chosen return value is not replaced by an exception.
                        DisposeTakeTask(takeTask);
                    }
                }
                catch (Exception)
                {
                }
                // Logs the final result object, whichever path produced it.
                Local_WriteLog("[前代]MoveRtn" + JsonConvert.SerializeObject(res));
            }
        }

        /// <summary>
        /// 带arm号移动
        /// </summary>
        /// <param name="x">绝对x坐标</param>
        /// <param name="y">绝对y坐标</param>
        /// <param name="ArmId">由 ArmIds Prop 给出</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Move(float x, float y, int armId)
        {
            SetLanguage();
            HxResult res = new HxResult();
            // As in the two-argument overload, the command text and coordinates are set before any
            // check so failures still carry them.
            res.Information = string.Concat(GetCurrentCommandText(), ", X:", x.ToString(), ", Y:", y.ToString());
            res.Result = ResultType.Fail;
            bool isStop = false;
            Task takeTask = null;
            CancellationTokenSource source = new CancellationTokenSource();
            // Cleared per command, the same as in the single-arm overload.
            currentInterruptCammand = InterruptCammand.None;
            Local_WriteLog($"[前台]Cmd: Move, X:{x},Y:{y}, Arm:{armId}");
            try
            {
                if (!Connected)
                {
                    res.AlarmInfo = GetConnectInfo();
                    return res;
                }
                if (!isInitialize)
                {
                    res.AlarmInfo = "[前台]轴系未初始化，请进入校准界面初始化后再试！";
                    return res;
                }
                if (isEMGStop)
                {
                    res.AlarmInfo = "[前台]轴系发送急停，请进入校准界面初始化后再试！";
                    return res;
                }
                // FindIndex returns -1 when armId is not in ArmIds, so armIndex becomes 0. Otherwise
                // armIndex is the 1-based position, e.g. the second entry gives 2.
                int armIndex = this.ArmIds.FindIndex(pred => pred == armId) + 1;
                AxisSet axisSet = _axesComp.GetArmAxisSet(armIndex);
                // armIndex 0 from an unknown armId, or a position past ArmNum, is rejected here
                // together with a null axis set.
                if (axisSet == null || armIndex > this.ArmNum)
                {
                    res.AlarmInfo = "[前台]找不到对应的XY轴系!";
                    return res;
                }
                // Arm 1 takes the X-plus-tips path, identical to the two-argument overload. Every
                // other arm moves its own X and Y axes through MoveRangeAbs.
                if (armIndex == 1)
                {
                    List<AxisPos> axisPoss = new List<AxisPos>()
                    {
                        new AxisPos(axisSet.AxisX.AxisName,x)
                    };
                    // Only X is range-checked here. The tip Y position is added after
                    // CompleTipPosWithAreaLimit for the tip range check.
                    if (!CheckAxisPosIsInRange(axisPoss, res, out res))
                    {
                        return res;
                    }
                    CompleTipPosWithAreaLimit(axisPoss);
                    axisPoss.Add(new AxisPos(axisSet.AxisYS[0], y));
                    if (!CheckTipPosIsInRange(axisPoss, res, out res))
                    {
                        return res;
                    }

                    takeTask = Task.Factory.StartNew(() => Local01_RefreshTrajState(source), source.Token);

                    // Same ordering as before: async mode overlaps X with the tip move and then
                    // waits on X, while sync mode moves the tips first and X second.
                    if (isXYMoveAsync)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisSet.AxisX.AxisName }, true);
                        //自动设备外部执行的是XY异步，内部再强制改为同步
                        //XY移动
                        bool ok = _axesComp.MoveAbsolute(axisSet.AxisX.AxisName, x, 100);
                        if (!ok)
                        {
                            res.AlarmInfo = "[前台]xy执行出错，运动中断!";
                            res.Result = ResultType.Fail;
                            return res;
                        }
                        SetCurrentMoveTipNames(axisSet.AxisYS, true);
                        ok = _tipsComp.MoveTipsAbs(y, Enumerable.Repeat(9f, _tipsComp.TipsAll.Count()).ToArray(), 100);
                        if (!ok)
                        {
                            res.AlarmInfo = "[前台]z执行出错，运动中断!";
                            return res;
                        }

                        if (!CheckAndResponseInterruptSignal(res, out res))
                        {
                            return res;
                        }
                        // A false return or isStop set to true both end the move as failed.
                        if (!_axesComp.IsMoveStop(new DriverLibrary.HXAxis[] { _axesComp.GetAxisHX(axisSet.AxisX.AxisName)
                            }, out isStop, 60, 0, stopWhenStatusOkEnable:true)
                        || isStop)
                        {
                            res.AlarmInfo = "[前台]xy执行出错，运动中断!";
                            res.Result = ResultType.Fail;
                            return res;
                        }
                    }
                    else
                    {
                        //tip先移动至目标
                        SetCurrentMoveTipNames(axisSet.AxisYS, true);
                        bool ok = _tipsComp.MoveTipsAbs(y, Enumerable.Repeat(9f, _tipsComp.TipsAll.Count()).ToArray(), 100);
                        if (!ok)
                        {
                            res.AlarmInfo = "[前台]z执行出错，运动中断!";
                            return res;
                        }
                        if (!CheckAndResponseInterruptSignal(res, out res))
                        {
                            return res;
                        }
                        //再x移动
                        SetCurrentMoveAxisNames(new string[] { axisSet.AxisX.AxisName }, true);
                        ok = _axesComp.MoveAbsolute(axisSet.AxisX.AxisName, x, 100, true, 60);
                        if (!ok)
                        {
                            res.AlarmInfo = "[前台]xy执行出错，运动中断!";
                            res.Result = ResultType.Fail;
                            return res;
                        }
                        if (!CheckAndResponseInterruptSignal(res, out res))
                        {
                            return res;
                        }
                    }
                }
                else
                {
                    // Non-first arms check both X and AxisY directly with CheckAxisPosIsInRange.
                    // There is no tip completion or tip range check.
                    List<AxisPos> axisPoss = new List<AxisPos>()
                    {
                        new AxisPos(axisSet.AxisX.AxisName,x),
                         new AxisPos(axisSet.AxisY.AxisName,y)
                    };
                    if (!CheckAxisPosIsInRange(axisPoss, res, out res))
                    {
                        return res;
                    }
                    // The refresh task starts only once the range check passes, so the finally
                    // block sees null on the earlier returns.
                    takeTask = Task.Factory.StartNew(() => Local01_RefreshTrajState(source), source.Token);

                    // Both axes are registered as moving before the combined command.
                    SetCurrentMoveAxisNames(new string[] { axisSet.AxisX.AxisName, axisSet.AxisY.AxisName }, true);
                    // X and Y go in a single MoveRangeAbs call. For this arm the outcome rests on
                    // its return value alone.
                    bool ok = _axesComp.MoveRangeAbs(axisSet.AxisX.AxisName, axisSet.AxisY.AxisName, x, y, 100, true);
                    if (!ok)
                    {
                        res.AlarmInfo = "[前台]xy执行出错，运动中断!";
                        return res;
                    }
                }
                res.Result = ResultType.Success;
                return res;
            }
            catch (Exception ex)
            {
                res.AlarmInfo = ex.ToString();
                return res;
            }
            finally
            {
                // Shared cleanup, the same as the two-argument overload: always join the source,
                // dispose the task if one was started, then log.
                JoinCancelTaskTimeOut(source);
                try
                {
                    if (takeTask != null)
                    {
                        DisposeTakeTask(takeTask);
                    }
                }
                catch (Exception)
                {
                }
                Local_WriteLog("[前代]MoveRtn" + JsonConvert.SerializeObject(res));
            }
        }

        /// <summary>
        /// armId转换为指定Gripper手指的相对y方向移动指令
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult GripperYMoveForward(float distance, int armId = 0)
        {
            // IsReverseY2 flips the direction. A distance of 5 is sent as +5, or as -5 when
            // IsReverseY2 is true.
            return GripperYMoveRelative(distance * (IsReverseY2 ? -1 : 1), armId);
        }
        /// <summary>
        /// Backward negates before the same flip: 5 becomes -5, or +5 when IsReverseY2 is true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult GripperYMoveBackward(float distance, int armId = 0)
        {
            return GripperYMoveRelative(-distance * (IsReverseY2 ? -1 : 1), armId);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult GripperRotateForward(float distance, int armId = 0)
        {
            // Rotation ignores IsReverseY2. Forward sends -distance (5 becomes -5) and reverse
            // sends +distance.
            return GripperRotateRelative(-distance, armId);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult GripperRotateReverse(float distance, int armId = 0)
        {
            return GripperRotateRelative(distance, armId);
        }
    }
}
