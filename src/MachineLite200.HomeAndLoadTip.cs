/*
 * Runs three motion routines on the machine driver: a full homing sequence, homing of one arm
 * selected by id, and loading a tip with a chosen arm. All three follow the same pattern. Each
 * clears the pending interrupt command, builds a Fail result and rejects the call if the machine
 * is disconnected, uninitialized or emergency-stopped. It then resolves the axes it needs and runs
 * motion steps in a fixed order, returning on the first step that fails. After most steps,
 * CheckAndResponseInterruptSignal decides whether to go on and may replace the result. Home and
 * LoadTip also run StartInterruptListening on a background task, which they cancel and wait for in
 * finally, and every exception becomes AlarmInfo on a Fail result.
 */
using DriverLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine;

public partial class MachineLite200 : MachineBase
{
    /// <summary>
    /// Home clears the homing flags and the culture distance caches, then homes Arm1, lifts the
    /// gripper Z, homes Swiz, waits for the gripper, homes Swiz with ProberAxis and checks the tip;
    /// isHome is set from the final result in finally.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override HxResult Home(HomeMParam param)
    {
        // Clearing the command first means the interrupt checks later in this call start from None
        // rather than from a value left by an earlier call.
        currentInterruptCammand = InterruptCammand.None;

        // The null-conditional call lets a null param be logged without throwing.
        logger.Info($"[INPUT] Home: {param?.ToJson()}");

        SetLanguage();

        // These flags are cleared before the precondition checks, so even an early return leaves
        // the machine marked as not homed.
        isGriped = false;
        isHome = false;
        ResetInterruptSignal();

        // The fresh three-element sampling arrays, the empty map and the zeroed distances drop
        // every measurement taken before this homing, even if homing then fails.
        globalCultureDishDistanceSampling = new float[3];
        globalCulturePlateDistanceSampling = new float[3];
        globalCultureDistanceMap = new Dictionary<string, Dictionary<Point, float>>();

        localCultureDishDistance = 0f;
        globalCultureDishDistance = 0f;
        localCulturePlateDistance = 0f;
        globalCulturePlateDistance = 0f;

        // Every early return hands back this Fail result with only AlarmInfo set; Success is
        // assigned only after the last step passes.
        var hxResult = new HxResult()
        {
            Information = "Machine not executed.",
            Result = ResultType.Fail
        };
        // The token source and task live outside try so that finally can cancel and wait on the
        // listener on any exit; task stays null when the method returns before the listener
        // starts, and the wait is then skipped.
        var cancellationTokenSource = new CancellationTokenSource();
        Task task = null;
        try
        {
            bool stepOk = false;
            // The preconditions are checked in order (connection, initialization, emergency stop),
            // and the first one that fails decides AlarmInfo.
            if (!Connected)
            {
                hxResult.AlarmInfo = GetConnectInfo();
                return hxResult;
            }

            if (!isInitialize)
            {
                hxResult.AlarmInfo = GetI("InitNotCorrectWarnInfo");
                return hxResult;
            }

            if (isEMGStop)
            {
                hxResult.AlarmInfo = GetE("EMGStopInfo");
                return hxResult;
            }

            // Both axes are looked up by fixed names, and a missing one ends the call before any
            // motion.
            var armAxis = _axesComp.GetAxis($"Arm1");
            if (armAxis == null)
            {
                hxResult.AlarmInfo = GetE("AxisNotFoundInfo");
                return hxResult;
            }
            var swizAxis = _axesComp.GetAxis($"Swiz");
            if (swizAxis == null)
            {
                hxResult.AlarmInfo = GetE("AxisNotFoundInfo");
                return hxResult;
            }

            // The token given to StartNew only stops the task if it is canceled before the task
            // starts; after that, the Cancel and Wait in finally end the listening.
            task = Task.Factory.StartNew(
                () => StartInterruptListening(),
                cancellationTokenSource.Token);

            Interrupt(3, true, 30);
            // The interrupt signal is reset again after Interrupt, so the alarm clearing,
            // unblocking, gripper homing and tip homing that follow, and step 1, start from a
            // cleared signal.
            ResetInterruptSignal();
            AxisClearAlarm(_axesComp);
            string[] axisNames = new string[] { };
            MoveAxesToUnblock(_axesComp);
            HomeGripper(_grippersComp);
            HomeTips(_tipsComp);


            //step1. Move Arm1.
            axisNames = new string[] { armAxis.Name };
            stepOk = _axesComp.HomeMove(axisNames);
            if (!stepOk)
            {
                // On a failed home move, AlarmInfo is the message text followed by the joined axis
                // names.
                hxResult.AlarmInfo = GetI("MoveFailInfo") + axisNames.ToJoinString();
                return hxResult;
            }
            else
            {
                // This may replace hxResult through the out argument, and false means the caller must
                // return that result as it is.
                var canContinue = CheckAndResponseInterruptSignal(hxResult, out hxResult);
                if (canContinue == false)
                    return hxResult;
            }

            //step2. Lift gripper z.
            var gripper = this._grippersComp.GetHXGripper(armAxis.Name);
            // The gripper on the Arm1 name must finish closing, with 60 passed as the wait limit,
            // before its Z axis is lifted.
            stepOk = WaitCloseFinished(_grippersComp, armAxis.Name, 60);
            if (!stepOk)
            {
                hxResult.AlarmInfo = GetI("MoveFailInfo") + armAxis.Name;
                return hxResult;
            }

            // First throws if no gripper axis has IsSpan, and the catch turns that into AlarmInfo.
            // For example, HomePos 10 with SafeMaxPos 15 gives 18, which is capped to 15, while
            // HomePos 5 gives 13.
            var zAxis = _grippersComp.Axes.First(p => p.IsSpan);
            float high = zAxis.HomePos + 8;
            if (high > zAxis.SafeMaxPos)
                high = zAxis.SafeMaxPos;
            // The arm name is registered as the current gripper move axis just before the Z move
            // that uses it.
            SetCurrentMoveAxisNamesOfGripper(new string[] { armAxis.Name });
            stepOk = MoveTransporterGripperZ(_grippersComp, armAxis.Name, high, 100, 100);
            if (!stepOk)
            {
                hxResult.AlarmInfo = GetE("MoveBlockInfo");
                return hxResult;
            }
            else
            {
                var canContinue = CheckAndResponseInterruptSignal(hxResult, out hxResult);
                if (canContinue == false)
                    return hxResult;
            }

            //step3. Move arm.
            axisNames = new string[] { swizAxis.Name };
            // Swiz is homed only after the gripper Z has been lifted and the interrupt check has
            // passed.
            stepOk = _axesComp.HomeMove(axisNames);
            if (!stepOk)
            {
                hxResult.AlarmInfo = GetI("MoveFailInfo") + axisNames.ToJoinString();
                return hxResult;
            }
            else
            {
                var canContinue = CheckAndResponseInterruptSignal(hxResult, out hxResult);
                if (canContinue == false)
                    return hxResult;
            }

            //step4. Wait for the gripper to close.
            gripper = this._grippersComp.GetHXGripper(armAxis.Name);
            // The same close wait runs again after Swiz has moved, before the remaining axes are
            // homed.
            stepOk = WaitCloseFinished(_grippersComp, armAxis.Name, 60);
            if (!stepOk)
            {
                hxResult.AlarmInfo = GetI("MoveFailInfo") + armAxis.Name;
                return hxResult;
            }
            else
            {
                var canContinue = CheckAndResponseInterruptSignal(hxResult, out hxResult);
                if (canContinue == false)
                    return hxResult;
            }

            //step5. Home the remaining axes.
            axisNames = new string[] { swizAxis.Name, ProberAxis.Name };
            // Swiz is homed again here together with ProberAxis, and no interrupt check follows
            // this step or the tip check.
            stepOk = _axesComp.HomeMove(axisNames);
            if (!stepOk)
            {
                hxResult.AlarmInfo = GetI("MoveFailInfo") + axisNames.ToJoinString();
                return hxResult;
            }

            //Check the tip delicately.
            stepOk = this._tipsComp.CheckTipMoundDelicate(swizAxis.Name);
            if (!stepOk)
            {
                hxResult.AlarmInfo = GetI("MoveFailInfo") + swizAxis.Name;
                return hxResult;
            }

            hxResult.Result = ResultType.Success;
            return hxResult;
        }
        catch (Exception ex)
        {
            // ToString records the exception type, message and stack trace, and Result stays Fail.
            hxResult.AlarmInfo = ex.ToString();
            return hxResult;
        }
        finally
        {
            // Any exception from Wait, including one caused by cancellation, is swallowed so the
            // flag updates and the output log always run.
            cancellationTokenSource.Cancel();
            try
            {
                if (task != null)
                    task.Wait();
            }
            catch (Exception) { }

            // isFirstRun is cleared on every exit path, including early returns and exceptions.
            isFirstRun = false;
            isHome = hxResult.Result == ResultType.Success;

            logger.Info($"[OUTPUT] Home(No return value): {hxResult.ToJson()}");
        }
    }

    /// <summary>
    /// HomeZ maps the external arm id to its 1-based position in ArmIds. Position 1 only unblocks
    /// and homes its arm axis; any other arm also homes the gripper, waits for it to close, lifts Z
    /// and then homes the arm axis. No listener task is started and no homing flags change.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override HxResult HomeZ(int armId)
    {
        SetLanguage();

        var hxResult = new HxResult()
        {
            Information = "Machine not executed.",
            Result = ResultType.Fail
        };

        bool stepOk = false;

        currentInterruptCammand = InterruptCammand.None;

        logger.Info($"[INPUT] HomeZ №{armId}.");

        try
        {
            if (!Connected)
            {
                hxResult.AlarmInfo = GetConnectInfo();
                return hxResult;
            }

            if (!isInitialize)
            {
                hxResult.AlarmInfo = GetI("InitNotCorrectWarnInfo");
                return hxResult;
            }

            if (isEMGStop)
            {
                hxResult.AlarmInfo = GetE("EMGStopInfo");
                return hxResult;
            }

            // FindIndex returns -1 for an unknown id, which becomes 0. For example, ArmIds [5, 7]
            // with armId 7 gives index 1, position 2 and the axis "Arm2"; positions above ArmNum
            // are rejected.
            armId = ArmIds.FindIndex(p => p == armId) + 1;
            var armAxis = _axesComp.GetAxis($"Arm{armId}");
            if (armAxis == null || armId > ArmNum)
            {
                hxResult.AlarmInfo = GetE("AxisNotFoundInfo");
                hxResult.Result = ResultType.Fail;
                return hxResult;
            }

            Interrupt(3, true, 30);
            ResetInterruptSignal();
            AxisClearAlarm(_axesComp);
            string[] axisNames = new string[] { };
            // Position 1 takes the short path, with no gripper homing or Z lift.
            if (armId == 1)
            {
                MoveAxesToUnblock(_axesComp);
                stepOk = _axesComp.HomeMove(new string[] { armAxis.Name });
                if (!stepOk)
                {
                    hxResult.AlarmInfo = GetE("HomeFailInfo");
                    hxResult.Result = ResultType.Fail;
                    return hxResult;
                }
                hxResult.Result = ResultType.Success;
            }
            else
            {
                MoveAxesToUnblock(_axesComp);
                HomeGripper(_grippersComp);

                var gripper = this._grippersComp.GetHXGripper(armAxis.Name);
                // The wait has to succeed before the Z lift, and the failure message appends the
                // arm axis name.
                stepOk = WaitCloseFinished(_grippersComp, armAxis.Name, 60);
                if (!stepOk)
                {
                    hxResult.AlarmInfo = GetI("MoveFailInfo") + armAxis.Name;
                    return hxResult;
                }

                var zAxis = this._grippersComp.Axes.First(p => p.IsSpan);
                // The lift target is 8 above the span axis home position, capped at the safe maximum.
                float high = zAxis.HomePos + 8;
                if (high > zAxis.SafeMaxPos)
                    high = zAxis.SafeMaxPos;
                SetCurrentMoveAxisNamesOfGripper(new string[] { armAxis.Name });
                stepOk = MoveTransporterGripperZ(_grippersComp, armAxis.Name, high, 100, 100);
                if (!stepOk)
                {
                    hxResult.AlarmInfo = GetE("MoveBlockInfo");
                    hxResult.Result = ResultType.Fail;
                    return hxResult;
                }
                else
                {
                    // This is the only interrupt check in HomeZ, and it comes between the Z lift
                    // and the final home move.
                    var canContinue = CheckAndResponseInterruptSignal(hxResult, out hxResult);
                    if (canContinue == false)
                        return hxResult;
                }

                // The final home of the arm axis runs only after the Z lift, and its failure
                // message carries no axis name.
                stepOk = _axesComp.HomeMove(new string[] { armAxis.Name });
                if (!stepOk)
                {
                    hxResult.AlarmInfo = GetI("MoveFailInfo");
                    hxResult.Result = ResultType.Fail;
                    return hxResult;
                }
            }
            hxResult.Result = ResultType.Success;
            return hxResult;
        }
        catch (Exception e)
        {
            // Exceptions leave Result as Fail, with the full exception text in AlarmInfo.
            hxResult.AlarmInfo = e.ToString();
            return hxResult;
        }
        finally
        {
            // HomeZ logs the result but leaves isHome and isFirstRun untouched.
            logger.Info($"[OUTPUT] HomeZ: {hxResult.ToJson()}");
        }
    }

    /// <summary>
    /// LoadTip validates the arm and the five target positions and requires a passing tip check. It
    /// then moves to safeMinPosOfTip, to the stock dish position, down to safeMaxPosOfTip - 10,
    /// slowly to safeMaxPosOfTip, and back to safeMinPosOfTip, before checking the tip again.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override HxResult LoadTip(LoadTipsMParam param)
    {
        logger.Info($"[INPUT] LoadTip: {param?.ToJson()}");

        currentInterruptCammand = InterruptCammand.None;
        var cancellationTokenSource = new CancellationTokenSource();

        SetLanguage();

        bool isCheckTip = false;
        Task task = null;
        // Information holds the ArmNumErrorInfo text with the requested id and stays in the result
        // on every exit, success included.
        var hxResult = new HxResult()
        {
            Information = GetW("ArmNumErrorInfo") + param.armId,
            Result = ResultType.Fail
        };

        try
        {
            if (!Connected)
            {
                hxResult.AlarmInfo = GetConnectInfo();
                return hxResult;
            }

            if (!isInitialize)
            {
                hxResult.AlarmInfo = GetI("InitNotCorrectWarnInfo");
                return hxResult;
            }

            if (isEMGStop)
            {
                hxResult.AlarmInfo = GetE("EMGStopInfo");
                return hxResult;
            }

            // The same id-to-position mapping as in HomeZ applies, but the axis set is fetched by
            // position with GetAxisSet.
            var armId = ArmIds.FindIndex(p => p == param.armId) + 1;
            var armAxis = _axesComp.GetAxisSet(armId);
            if (armAxis == null || armId > ArmNum)
            {
                hxResult.AlarmInfo = GetE("AxisNotFoundInfo");
                return hxResult;
            }

            // The descent below relies on this ordering, so reversed bounds are refused before any
            // range check or motion.
            if (param.safeMinPosOfTip > param.safeMaxPosOfTip)
            {
                hxResult.AlarmInfo = "safeMinPosOfTip > safeMaxPosOfTip";
                return hxResult;
            }

            // All five targets are range-checked before anything moves. With safeMaxPosOfTip 50,
            // the staged target is 40, and CheckTipPosIsInRange may replace hxResult when it
            // fails.
            var axisList = new List<AxisPos>{
                new AxisPos(armAxis.Name,param.yPosForStockDish),
            new AxisPos(ProberAxis.Name, param.zPosForStockDish),
            new AxisPos(ProberAxis.Name,param.safeMaxPosOfTip),
            new AxisPos(ProberAxis.Name,param.safeMaxPosOfTip-10),
            new AxisPos(ProberAxis.Name,param.safeMinPosOfTip),
            };
            if (!CheckTipPosIsInRange(axisList, hxResult, out hxResult))
                return hxResult;

            // The first tip check passes false; both the call result and the isCheckTip flag it
            // sets must be true.
            var stepOk = _tipsComp.CheckTipMound(armAxis.Name, false, ref isCheckTip);
            if (!stepOk || !isCheckTip)
            {
                hxResult.AlarmInfo = GetW("CheckInputTipWarnInfo");
                return hxResult;
            }

            // The listener starts only after validation and the first tip check, so returns before
            // this point leave task null.
            task = Task.Factory.StartNew(
                () => StartInterruptListening(),
                cancellationTokenSource.Token);

            // First throws if the tip component has no axis with this name, and the catch reports
            // it.
            var localTip = _tipsComp.Axes.First(p => p.Name == armAxis.Name);
            var localZ = (float)localTip.Pos;
            //使枪头在排枪最顶层，防止上次排枪中断导致移动不到当前函数的其他位置。
            if (localZ > param.safeMinPosOfTip && Math.Abs(localZ - param.safeMinPosOfTip) > 0.01)
            {
                SetCurrentMoveTipNames(new string[] { armAxis.Name });
                stepOk = _tipsComp.MoveTransporterTip(armAxis.Name, param.safeMinPosOfTip, 100);
                if (!stepOk)
                {
                    hxResult.AlarmInfo = GetE("MakeTipFailInfo");
                    return hxResult;
                }
                else
                {
                    var result = CheckAndResponseInterruptSignal(hxResult, out hxResult);
                    if (result == false)
                        return hxResult;
                }
            }
            //机械手在枪头架正上方
            SetCurrentMoveTipNames(new string[] { armAxis.Name });
            // This overload moves the arm to the stock dish y and z together.
            stepOk = _tipsComp.MoveTransporterTip(armAxis.Name, param.yPosForStockDish, param.zPosForStockDish, 100);
            if (!stepOk)
            {
                hxResult.AlarmInfo = GetE("MakeTipFailInfo");
                return hxResult;
            }
            else
            {
                var result = CheckAndResponseInterruptSignal(hxResult, out hxResult);
                if (result == false)
                    return hxResult;
            }

            //机械手安全下降
            stepOk = _tipsComp.MoveTransporterTip(armAxis.Name, param.safeMaxPosOfTip - 10, 100);
            if (!stepOk)
            {
                hxResult.AlarmInfo = GetE("MakeTipFailInfo");
                return hxResult;
            }
            else
            {
                var result = CheckAndResponseInterruptSignal(hxResult, out hxResult);
                if (result == false)
                    return hxResult;
            }

            //枪枪头安全下降，目的减速排枪，提高成功率。
            stepOk = _tipsComp.MoveTransporterTip(armAxis.Name, param.safeMaxPosOfTip, 20);
            if (!stepOk)
            {
                hxResult.AlarmInfo = GetE("MakeTipFailInfo");
                return hxResult;
            }
            else
            {
                var result = CheckAndResponseInterruptSignal(hxResult, out hxResult);
                if (result == false)
                    return hxResult;
            }

            //机械手排枪到盒子里
            stepOk = _tipsComp.MoveTransporterTip(armAxis.Name, param.safeMinPosOfTip, 100);
            if (!stepOk)
            {
                hxResult.AlarmInfo = GetE("MakeTipFailInfo");
                return hxResult;
            }
            else
            {
                var result = CheckAndResponseInterruptSignal(hxResult, out hxResult);
                if (result == false)
                    return hxResult;
            }

            // The second check passes true and must again report both success and isCheckTip
            // before the call can succeed.
            stepOk = _tipsComp.CheckTipMound(armAxis.Name, true, ref isCheckTip);
            if (!stepOk || !isCheckTip)
            {
                hxResult.AlarmInfo = GetW("CheckInputTipWarnInfo");
                return hxResult;
            }

            hxResult.Result = ResultType.Success;
            return hxResult;
        }
        catch (Exception e)
        {
            hxResult.AlarmInfo = e.ToString();
            return hxResult;
        }
        finally
        {
            // Cleanup matches Home: cancel, wait with errors swallowed, then log; LoadTip changes
            // no homing flags.
            cancellationTokenSource.Cancel();
            try
            {
                if (task != null)
                {
                    task.Wait();
                }

            }
            catch (Exception) { }
            logger.Info($"[OUTPUT] LoadTip: {hxResult.ToJson()}");
        }
    }
}
