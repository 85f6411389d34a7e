/*
 * Implements the point-to-point moves and the move to a configured safe position for a multi-arm
 * machine. Each method follows the same sequence: it clears the shared interrupt command, presets
 * the result to Fail and checks the connection, initialization and emergency-stop guards. It then
 * resolves the arm's axis set, range-checks the targets and starts _SetAxisStateActionAsync in the
 * background. Next it issues the axis and tip moves, stopping at the first failure or interrupt.
 * Every exit runs a finally block that cancels the token source, waits for the background task and
 * logs the outcome.
 */
using DataRWDalDrive;
using DriverLibrary;
using DriverManager;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    /// <summary>
    /// 机械手，具备多个机械臂，每个机械臂具备多个轴
    /// </summary>
    public partial class MachinemRNA : MachineBase
    {

        #region 运动指令

        /// <summary>
        /// 单轴点动运动移动到指定位置
        /// <para>默认机械臂1</para>
        /// </summary>
        /// <param name="x">X轴移动到的位置</param>
        /// <param name="y">Y轴移动到的位置</param>
        /// <returns></returns>
        public override HxResult Move(float x, float y)
        {
            // The result object is built first so that every early return, the catch block and the
            // finally-block log all work on the same instance.
            HxResult returnValue = new HxResult();
            Task task = null;
            CancellationTokenSource cancelTokenScanner = new CancellationTokenSource();
            bool moveOk = true;
            bool isPositionError = false;   //坐标错误
            try
            {


                // currentInterruptCammand is a static member of MachineBase, so it is shared by
                // all machines. Resetting it here clears an interrupt left over from an earlier
                // command before this move starts.
                MachineBase.currentInterruptCammand = InterruptCammand.None;
                SetLanguage();
                msg_Debug($"{HxLanguageResource.Get("MoveXY_Start")},[X={x};Y={y}]");
                returnValue.Information = $"{HxLanguageResource.Get("Protocol_ParameterList")},[x={x};y={y}]";
                // The result is preset to Fail, so every early return below reports failure. Only
                // the final assignment before the last return switches it to Success.
                returnValue.Result = ResultType.Fail;
                
               
                // The guards run in a fixed order: connection, then initialization, then emergency
                // stop. The first one that fails decides which AlarmInfo the caller sees.
                if (Connected == false)
                {
                    returnValue.AlarmInfo = GetConnectInfo();
                    return returnValue;
                }


                // 判断初始化是否完成
                if (isInitialize == false)
                {
                    returnValue.AlarmInfo = $"{HxLanguageResource.Get("InitializeIsNotFinished")}";
                    return returnValue;
                }

                // 判断急停请求是否打开
                if (isEMGStop == true)
                {
                    returnValue.AlarmInfo = $"{HxLanguageResource.Get("EmergencyStop")}";
                    return returnValue;
                }


                // 获取轴组信息
                AxisSet axSet = (AxisSet)_axesComp.AxesSets.GetElement(1);
                // This overload always uses the first axis set (arm 1). It does not look up ArmIds
                // and does not check ArmNum.
                if (axSet == null)
                {
                    returnValue.AlarmInfo = $"{HxLanguageResource.Get("TravelAxisNotFound")}";
                    return returnValue;
                }


                //检查X轴坐标是否超出范围
                List<AxisPos> xposList = new List<AxisPos>();
                xposList.Add(new AxisPos(axSet.Name, x));
                // returnValue is passed in and also reassigned through out. After a failed check,
                // the code returns whatever object CheckAxisPosIsInRange handed back.
                if (CheckAxisPosIsInRange(xposList, returnValue, out returnValue) == false)
                    return returnValue;




                List<AxisPos> posList = new List<AxisPos>();
                // y is checked against the tip axis named by OtherParams[0] rather than against an
                // axis of the set, because y drives the tips and not a second travel axis.
                posList.Add(new AxisPos(axSet.OtherParams[0], y));
                //检查z(针架轴坐标是否超出范围
                if (CheckTipPosIsInRange(posList, returnValue, out returnValue) == false)
                    return returnValue;





                // 异步取消操作
                task = Task.Factory.StartNew(_SetAxisStateActionAsync, cancelTokenScanner.Token);

                // isXYMoveAsync only changes the order and waiting. When it is true, X starts
                // first without waiting, the tips move while X may still be travelling, and the
                // code then waits for X to stop. When it is false, the tips move first and X moves
                // second with its own waiting arguments.
                if (isXYMoveAsync)
                {
                    // x移动同信号发送
                    SetCurrentMoveAxisNames(new string[] { axSet.Name }, true);
                    // The moving axis names are recorded before the command is issued, so they are
                    // already set when MoveOne starts.
                    moveOk = _axesComp.MoveOne(axSet.Name, x, 100);
                    if (!moveOk)
                    {
                        returnValue.AlarmInfo = $"{HxLanguageResource.Get("MoveFailure")}"; //执行MoveXYZA指令异常！
                        returnValue.Result = ResultType.Fail;
                        return returnValue;
                    }

                    // All of OtherParams is registered as moving tips, although only
                    // OtherParams[0] was range-checked. The tip move below passes one 9f entry for
                    // each tip in TipsAll.
                    SetCurrentMoveTipNames(axSet.OtherParams, true);
                    //Z同信号发送
                    moveOk = _tipsComp.MoveZOne(y, Enumerable.ToArray(Enumerable.Repeat(9f, _tipsComp.TipsAll.Count())), 100);
                    if (!moveOk)
                    {
                        returnValue.AlarmInfo = HxLanguageResource.Get("TipsMoveFailure");
                        return returnValue;
                    }

                    // An interrupt raised during the tip move ends the command here, before the
                    // wait for X.
                    if (CheckAndResponseInterruptSignal(returnValue, out returnValue) == false)
                        return returnValue;


                    // 待机X轴及z移动到位
                    if (!_axesComp.IsMoveStopOne(axSet.Name, ref isPositionError, 60, 0, true) | isPositionError) //点动时使用IsMoveStopOne,否则超时
                    {
                        // The condition above uses a non-short-circuit |, and IsMoveStopOne runs
                        // first and sets isPositionError by ref. As a result, a stop that reports
                        // a position error still fails even when the stop itself succeeded.
                        returnValue.AlarmInfo = $"{HxLanguageResource.Get("MoveFailure")}"; //执行MoveXYZA指令异常！
                        returnValue.Result = ResultType.Fail;
                        return returnValue;
                    }
                }
                else
                {
                    // In the sequential order the tips move before X. The interrupt check
                    // therefore runs both between the two moves and after them.
                    SetCurrentMoveTipNames(axSet.OtherParams, true);
                    //Z同信号发送
                    moveOk = _tipsComp.MoveZOne(y, Enumerable.ToArray(Enumerable.Repeat(9f, _tipsComp.TipsAll.Count())), 100);
                    if (!moveOk)
                    {
                        returnValue.AlarmInfo = HxLanguageResource.Get("TipsMoveFailure");
                        return returnValue;
                    }

                    if (CheckAndResponseInterruptSignal(returnValue, out returnValue) == false)
                        return returnValue;

                    // x移动同信号发送
                    SetCurrentMoveAxisNames(new string[] { axSet.Name }, true);
                    // Unlike the first branch, this MoveOne call passes two extra arguments, and
                    // no IsMoveStopOne wait follows it.
                    moveOk = _axesComp.MoveOne(axSet.Name, x, 100, true, 60);
                    if (!moveOk)
                    {
                        returnValue.AlarmInfo = $"{HxLanguageResource.Get("MoveFailure")}"; //执行MoveXYZA指令异常！
                        returnValue.Result = ResultType.Fail;
                        return returnValue;
                    }

                    if (CheckAndResponseInterruptSignal(returnValue, out returnValue) == false)
                        return returnValue;
                }

                // This line is reached only after every move and interrupt check has passed.
                returnValue.Result = ResultType.Success;
                return returnValue;
            }
            catch (Exception ex)
            {
                // An exception is reported as the full exception text in AlarmInfo. Result stays
                // at the Fail value set earlier.
                returnValue.AlarmInfo = ex.ToString();
                return returnValue;
            }
            finally
            {
                // Cancellation runs in finally, so the token source is cancelled on success, on an
                // early return and after an exception.
                cancelTokenScanner.Cancel();

                try
                {
                    // task stays null when the method returns before the range checks complete,
                    // and in that case there is nothing to wait for. Exceptions thrown by Wait,
                    // such as those of a cancelled task, are swallowed so that the result is still
                    // logged and returned.
                    if (task != null)
                        task.Wait();
                }
                catch (Exception) { }

                // The result is logged on every path. GetErrorInfo formats whatever AlarmInfo
                // holds at that point.
                msg_Debug($"{HxLanguageResource.Get("MoveXY_Result")},[X={x};Y={y};ErrorInfo={GetErrorInfo(returnValue.AlarmInfo)}]");
            }
        }

        /// <summary>
        /// 单轴点动运动移动到指定位置
        /// </summary>
        /// <param name="x">X轴移动到的位置</param>
        /// <param name="y">Y轴移动到的位置</param>
        /// <param name="armId">指定机械臂Id</param>
        /// <returns></returns>
        public override HxResult Move(float x, float y, int armId)
        {
            // This overload selects the axis set from armId and uses two different motion schemes:
            // tips plus travel axis for the first set, and two axes moved together for any other
            // set.
            HxResult returnValue = new HxResult();
            Task task = null;
            CancellationTokenSource cancelTokenScanner = new CancellationTokenSource();
            bool moveOk = true;
            bool isPositionError = false;   //坐标错误
            try
            {
                MachineBase.currentInterruptCammand = InterruptCammand.None;
                SetLanguage();
                msg_Debug($"{HxLanguageResource.Get("MoveXY_Start")},[X={x};Y={y};ArmId={armId}]");
                returnValue.Information = $"{HxLanguageResource.Get("Protocol_ParameterList")},[x={x};y={y}]";
                returnValue.Result = ResultType.Fail;


                if (Connected == false)
                {
                    returnValue.AlarmInfo = GetConnectInfo();
                    return returnValue;
                }


                // 判断初始化是否完成
                if (isInitialize == false)
                {
                    returnValue.AlarmInfo = $"{HxLanguageResource.Get("InitializeIsNotFinished")}";
                    return returnValue;
                }

                // 判断急停请求是否打开
                if (isEMGStop == true)
                {
                    returnValue.AlarmInfo = $"{HxLanguageResource.Get("EmergencyStop")}";
                    return returnValue;
                }


                // 获取指定轴组信息
                int index = ArmIds.FindIndex(id => id == armId) + 1;
                // index is the 1-based position of armId in ArmIds. For example, with ArmIds = [3,
                // 5] and armId 5, FindIndex gives 1, index becomes 2 and GetElement(2) is used. An
                // armId missing from ArmIds makes FindIndex return -1, so index becomes 0.
                AxisSet axSet = (AxisSet)_axesComp.AxesSets.GetElement(index);
                // The set is rejected when it is null or when index exceeds ArmNum, the number of
                // arms. A set list longer than ArmNum therefore cannot be reached.
                if (axSet == null || index > ArmNum)
                {
                    returnValue.AlarmInfo = $"{HxLanguageResource.Get("TravelAxisNotFound")}";
                    return returnValue;
                }


                // The first arm uses the travel-axis-plus-tips scheme, which matches the
                // two-argument Move. Every other arm takes the two-axis branch.
                if (index == 1)
                {
                    //检查X轴坐标是否超出范围
                    List<AxisPos> xposList = new List<AxisPos>();
                    xposList.Add(new AxisPos(axSet.Name, x));
                    if (CheckAxisPosIsInRange(xposList, returnValue, out returnValue) == false)
                        return returnValue;




                    List<AxisPos> posList = new List<AxisPos>();
                    // As in the arm-1 overload, y is a tip position checked against
                    // OtherParams[0].
                    posList.Add(new AxisPos(axSet.OtherParams[0], y));
                    //检查z(针架轴坐标是否超出范围
                    if (CheckTipPosIsInRange(posList, returnValue, out returnValue) == false)
                        return returnValue;

                    // 异步取消操作
                    task = Task.Factory.StartNew(_SetAxisStateActionAsync, cancelTokenScanner.Token);

                    // The isXYMoveAsync branches here mirror those of Move(x, y): overlapped X and
                    // tip moves followed by a stop wait, or tips first and X second.
                    if (isXYMoveAsync)
                    {
                        // x移动同信号发送
                        SetCurrentMoveAxisNames(new string[] { axSet.Name }, true);
                        moveOk = _axesComp.MoveOne(axSet.Name, x, 100);
                        if (!moveOk)
                        {
                            returnValue.AlarmInfo = $"{HxLanguageResource.Get("MoveFailure")}"; //执行MoveXYZA指令异常！
                            returnValue.Result = ResultType.Fail;
                            return returnValue;
                        }

                        // The tips are registered as moving just before the tip command is sent.
                        SetCurrentMoveTipNames(axSet.OtherParams, true);
                        //Z同信号发送
                        moveOk = _tipsComp.MoveZOne(y, Enumerable.ToArray(Enumerable.Repeat(9f, _tipsComp.TipsAll.Count())), 100);
                        if (!moveOk)
                        {
                            returnValue.AlarmInfo = HxLanguageResource.Get("TipsMoveFailure");
                            return returnValue;
                        }

                        // An interrupt that arrives after both commands have been issued stops the
                        // method before the X stop wait.
                        if (CheckAndResponseInterruptSignal(returnValue, out returnValue) == false)
                            return returnValue;


                        // 待机X轴及z移动到位
                        if (!_axesComp.IsMoveStopOne(axSet.Name, ref isPositionError, 60, 0, true) | isPositionError) //点动时使用IsMoveStopOne,否则超时
                        {
                            returnValue.AlarmInfo = $"{HxLanguageResource.Get("MoveFailure")}"; //执行MoveXYZA指令异常！
                            returnValue.Result = ResultType.Fail;
                            return returnValue;
                        }
                    }
                    else
                    {
                        // The tips go first in this order, and the interrupt is checked before X
                        // is commanded.
                        SetCurrentMoveTipNames(axSet.OtherParams, true);
                        //Z同信号发送
                        moveOk = _tipsComp.MoveZOne(y, Enumerable.ToArray(Enumerable.Repeat(9f, _tipsComp.TipsAll.Count())), 100);
                        if (!moveOk)
                        {
                            returnValue.AlarmInfo = HxLanguageResource.Get("TipsMoveFailure");
                            return returnValue;
                        }

                        if (CheckAndResponseInterruptSignal(returnValue, out returnValue) == false)
                            return returnValue;

                        // x移动同信号发送
                        SetCurrentMoveAxisNames(new string[] { axSet.Name }, true);
                        // This call passes the same extra arguments as the sequential branch of
                        // Move(x, y).
                        moveOk = _axesComp.MoveOne(axSet.Name, x, 100, true, 60);
                        if (!moveOk)
                        {
                            returnValue.AlarmInfo = $"{HxLanguageResource.Get("MoveFailure")}"; //执行MoveXYZA指令异常！
                            returnValue.Result = ResultType.Fail;
                            return returnValue;
                        }

                        if (CheckAndResponseInterruptSignal(returnValue, out returnValue) == false)
                            return returnValue;
                    }
                }
                else
                {
                    //检查X轴坐标是否超出范围
                    List<AxisPos> xposList = new List<AxisPos>();
                    // For arms other than the first, x and y are both axis positions: x on the
                    // set's main axis and y on GripperAxisName. Both are checked in one call, and
                    // a failure of either rejects the whole move.
                    xposList.Add(new AxisPos(axSet.Name, x));
                    xposList.Add(new AxisPos(axSet.GripperAxisName, y));
                    if (CheckAxisPosIsInRange(xposList, returnValue, out returnValue) == false)
                        return returnValue;



                    // 异步取消操作
                    task = Task.Factory.StartNew(_SetAxisStateActionAsync, cancelTokenScanner.Token);

                    // x移动同信号发送
                    SetCurrentMoveAxisNames(new string[] { axSet.Name, axSet.GripperAxisName }, true);
                    // Both axes are registered as moving and commanded together. Unlike the arm-1
                    // path, success here depends on MoveTwo's return alone.
                    moveOk = _axesComp.MoveTwo(axSet.Name, axSet.GripperAxisName, x, y, 100, true);
                    if (!moveOk)
                    {
                        returnValue.AlarmInfo = $"{HxLanguageResource.Get("MoveFailure")}"; //执行MoveXYZA指令异常！
                        return returnValue;
                    }

                }


                // Success is set only after the branch chosen for this arm has completed without
                // an early return.
                returnValue.Result = ResultType.Success;
                return returnValue;
            }
            catch (Exception ex)
            {
                // Exception text replaces any AlarmInfo set earlier, and the preset Fail result is
                // kept.
                returnValue.AlarmInfo = ex.ToString();
                return returnValue;
            }
            finally
            {
                // The cleanup matches the other overload: cancel the token source, wait for the
                // background task if it was started, ignore exceptions from the wait, then log.
                cancelTokenScanner.Cancel();

                try
                {
                    if (task != null)
                        task.Wait();
                }
                catch (Exception) { }

                // armId is logged together with the coordinates, so failures can be traced to a
                // specific arm.
                msg_Debug($"{HxLanguageResource.Get("MoveXY_Result")},[X={x};Y={y};ArmId={armId};ErrorInfo={GetErrorInfo(returnValue.AlarmInfo)}]");
            }
        }

        /// <summary>
        /// 移动到安全位置
        /// </summary>
        /// <param name="armId">指定机械臂Id，1、2</param>
        /// <param name="inPositionCheckEnable">到位检查(可选)</param>
        /// <returns>结果</returns>
        public override HxResult MoveSafetyPosition(int armId, bool inPositionCheckEnable = false, float x = 0.0f, float y = 0.0f)
        {
            // This method drives the selected arm to its configured safe point. It falls back to
            // the x and y arguments when no point is configured, and can optionally confirm
            // arrival through a digital input.
            HxResult returnValue = new HxResult();
            Task task = null;
            CancellationTokenSource cancelTokenScanner = new CancellationTokenSource();
            bool ismove = true;
            bool isPositionError = false;   //坐标错误
            bool positionValue = false;
            try
            {
                MachineBase.currentInterruptCammand = InterruptCammand.None;
                SetLanguage();
                msg_Debug($"{HxLanguageResource.Get("MoveSafetyPosition_Start")},[ArmNum={armId};InPositionCheckEnable={inPositionCheckEnable};X={x};Y={y}]");
                // Information records the caller's x and y before they can be replaced by the
                // configured safe point. The finally-block log shows the coordinates that were
                // actually used.
                returnValue.Information = $"{HxLanguageResource.Get("Protocol_ParameterList")},[x={x};y={y},ArmNum={armId},InPositionCheckEnable={inPositionCheckEnable}]";
                returnValue.Result = ResultType.Fail;

                if (Connected == false)
                {
                    returnValue.AlarmInfo = GetConnectInfo();
                    return returnValue;
                }

                // 判断初始化是否完成
                if (isInitialize == false)
                {
                    returnValue.AlarmInfo = $"{HxLanguageResource.Get("InitializeIsNotFinished")}";
                    return returnValue;
                }

                // 判断急停请求是否打开
                if (isEMGStop == true)
                {
                    returnValue.AlarmInfo = $"{HxLanguageResource.Get("EmergencyStop")}";
                    return returnValue;
                }

                // 获取指定轴组信息
                int index = ArmIds.FindIndex(id => id == armId) + 1;
                // The index lookup works as in Move(x, y, armId): the 1-based position of armId in
                // ArmIds, checked against ArmNum.
                AxisSet axSet = (AxisSet)_axesComp.AxesSets.GetElement(index);
                if (axSet == null || index > ArmNum)
                {
                    returnValue.AlarmInfo = $"{HxLanguageResource.Get("TravelAxisNotFound")}";
                    return returnValue;
                }

                // A configured point is used only when the array holds an entry for this index.
                // For example, index 2 needs Length of at least 2 and reads element [1]. A shorter
                // array leaves the caller's x and y, which default to 0.
                if (ArmMoveSafetyPositions != null && ArmMoveSafetyPositions.Length >= index)
                {
                    Point point = ArmMoveSafetyPositions[index - 1];
                    // A null entry keeps the caller's values, so safe points can be configured for
                    // only some arms.
                    if (point != null)
                    {
                        x = point.X;
                        y = point.Y;
                    }

                    // The coordinates are logged whenever the configured array covers this index,
                    // including when the entry was null and the caller's values are kept.
                    msg_Debug($"{HxLanguageResource.Get("SafetyPositionIndex")},[X={x},Y={y}]");

                }


                // The motion branches from here on are the same as in Move(x, y, armId). Only the
                // coordinates and the in-position check that follows differ.
                if (index == 1)
                {

                    //检查X轴坐标是否超出范围
                    List<AxisPos> xposList = new List<AxisPos>();
                    xposList.Add(new AxisPos(axSet.Name, x));
                    if (CheckAxisPosIsInRange(xposList, returnValue, out returnValue) == false)
                        return returnValue;




                    List<AxisPos> posList = new List<AxisPos>();
                    // The y value, whether configured or passed in, is range-checked as the first
                    // tip's position, just like a normal move.
                    posList.Add(new AxisPos(axSet.OtherParams[0], y));
                    //检查z(针架轴坐标是否超出范围
                    if (CheckTipPosIsInRange(posList, returnValue, out returnValue) == false)
                        return returnValue;

                    // 异步取消操作
                    task = Task.Factory.StartNew(_SetAxisStateActionAsync, cancelTokenScanner.Token);

                    // The choice of order works as in Move: the overlapped order ends with an
                    // explicit X stop wait, and the sequential order waits inside MoveOne.
                    if (isXYMoveAsync)
                    {
                        // x移动同信号发送
                        SetCurrentMoveAxisNames(new string[] { axSet.Name }, true);
                        ismove = _axesComp.MoveOne(axSet.Name, x, 100);
                        if (!ismove)
                        {
                            returnValue.AlarmInfo = $"{HxLanguageResource.Get("MoveFailure")}"; //执行MoveXYZA指令异常！
                            returnValue.Result = ResultType.Fail;
                            return returnValue;
                        }

                        SetCurrentMoveTipNames(axSet.OtherParams, true);
                        //Z同信号发送
                        ismove = _tipsComp.MoveZOne(y, Enumerable.ToArray(Enumerable.Repeat(9f, _tipsComp.TipsAll.Count())), 100);
                        if (!ismove)
                        {
                            returnValue.AlarmInfo = HxLanguageResource.Get("TipsMoveFailure");
                            return returnValue;
                        }



                        // When an interrupt is raised here, the method returns before the X stop
                        // wait and before the in-position input is read.
                        if (CheckAndResponseInterruptSignal(returnValue, out returnValue) == false)
                            return returnValue;


                        // 待机X轴及z移动到位
                        if (!_axesComp.IsMoveStopOne(axSet.Name, ref isPositionError, 60, 0, true) | isPositionError) //点动时使用IsMoveStopOne,否则超时
                        {
                            returnValue.AlarmInfo = $"{HxLanguageResource.Get("MoveFailure")}"; //执行MoveXYZA指令异常！
                            returnValue.Result = ResultType.Fail;
                            return returnValue;
                        }
                    }
                    else
                    {
                        // In the sequential order the tips reach their position before X starts
                        // moving.
                        SetCurrentMoveTipNames(axSet.OtherParams, true);
                        //Z同信号发送
                        ismove = _tipsComp.MoveZOne(y, Enumerable.ToArray(Enumerable.Repeat(9f, _tipsComp.TipsAll.Count())), 100);
                        if (!ismove)
                        {
                            returnValue.AlarmInfo = HxLanguageResource.Get("TipsMoveFailure");
                            return returnValue;
                        }

                        if (CheckAndResponseInterruptSignal(returnValue, out returnValue) == false)
                            return returnValue;

                        // x移动同信号发送
                        SetCurrentMoveAxisNames(new string[] { axSet.Name }, true);
                        // X is commanded last, and the interrupt is checked once more after it.
                        ismove = _axesComp.MoveOne(axSet.Name, x, 100, true, 60);
                        if (!ismove)
                        {
                            returnValue.AlarmInfo = $"{HxLanguageResource.Get("MoveFailure")}"; //执行MoveXYZA指令异常！
                            returnValue.Result = ResultType.Fail;
                            return returnValue;
                        }

                        if (CheckAndResponseInterruptSignal(returnValue, out returnValue) == false)
                            return returnValue;
                    }
                }
                else
                {

                    //检查X轴坐标是否超出范围
                    List<AxisPos> xposList = new List<AxisPos>();
                    // For other arms, the safe y position is range-checked on the gripper axis
                    // rather than on a tip.
                    xposList.Add(new AxisPos(axSet.Name, x));
                    xposList.Add(new AxisPos(axSet.GripperAxisName, y));
                    if (CheckAxisPosIsInRange(xposList, returnValue, out returnValue) == false)
                        return returnValue;


                    // 异步取消操作
                    task = Task.Factory.StartNew(_SetAxisStateActionAsync, cancelTokenScanner.Token);

                    // x移动同信号发送
                    SetCurrentMoveAxisNames(new string[] { axSet.Name, axSet.GripperAxisName }, true);
                    // The main axis and the gripper axis move to the safe point together.
                    ismove = _axesComp.MoveTwo(axSet.Name, axSet.GripperAxisName, x, y, 100, true);
                    if (!ismove)
                    {
                        returnValue.AlarmInfo = $"{HxLanguageResource.Get("MoveFailure")}"; //执行MoveXYZA指令异常！
                        return returnValue;
                    }
                }

                // The optional check runs only after the branch has finished, and it reads the
                // input once without retrying.
                if (inPositionCheckEnable)
                {
                    // The input name is the configured prefix followed by the arm's 1-based index.
                    // For example, index 2 appends "2" to PublicConfig.INPOS_DI.
                    string input = PublicConfig.INPOS_DI + index.ToString();
                    ismove = _axesComp.GetDI(input, ref positionValue);
                    // The check fails if the input could not be read or if it reads false. Both
                    // cases produce the same InPositionCheckFailure alarm.
                    if (!ismove || !positionValue)
                    {
                        returnValue.AlarmInfo = $"{HxLanguageResource.Get("InPositionCheckFailure")}";
                        return returnValue;
                    }
                }

                // When the check is disabled, reaching this line depends only on the move commands
                // having been accepted.
                returnValue.Result = ResultType.Success;
                return returnValue;
            }
            catch (Exception ex)
            {
                returnValue.AlarmInfo = ex.ToString();
                return returnValue;
            }
            finally
            {
                // The token source is cancelled and the background task awaited before logging, so
                // the task has finished when the method returns.
                cancelTokenScanner.Cancel();

                try
                {
                    if (task != null)
                        task.Wait();
                }
                catch (Exception) { }

                // x and y here may hold the configured safe point rather than the arguments. The
                // log therefore shows the coordinates that were actually commanded.
                msg_Debug($"{HxLanguageResource.Get("MoveSafetyPosition_Result")},[ArmNum={armId};X={x};Y={y};InPositionCheckEnable={inPositionCheckEnable};ErrorInfo={GetErrorInfo(returnValue.AlarmInfo)}]");
            }
        }

        #endregion 

    }
}
