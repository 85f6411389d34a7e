/*
 * Places a held object for the MachineBase singleton. Place first checks the machine state and the
 * parameters, then runs a synchronous sequence of axis and gripper moves chosen by Model, and
 * returns an HxResult. That result starts as Fail. It picks up an AlarmInfo at the first rejected
 * check, failed move, interrupt or exception, and becomes Success only after the chosen model
 * block finishes. A StopMachine task starts once validation passes, and the finally block cancels
 * and awaits it before logging the serialized result. After each move,
 * CheckAndResponseInterruptSignal is consulted, so an interrupt ends the sequence between two
 * steps rather than inside one.
 */
using DriverLibrary;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;

namespace DriverLib.Engine
{
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {
        #region 动作与流程
        /// <summary>
        /// 传递动作
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>结果</returns>
        [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual HxResult Place(GripTransportMParam param)
        {
            SetLanguage();
            // The arguments are serialized into the log before any check runs, so even a call that
            // is rejected at once leaves a record of the parameters it received.
            LogInfo(LangResource.LoadMessage(MessageCode.Base_PlacePlateArg, param.Serialize()));
            // Cleared to None at the start of every call, before any motion. The interrupt checks
            // placed after each step then begin from a fresh state instead of one left by an
            // earlier action.
            currentInterruptCammand = InterruptCammand.None;
            // The result is created as Fail, and every early return below only fills in AlarmInfo.
            // A caller therefore tells failures apart by AlarmInfo, and Result turns to Success in
            // just one place, after the model-specific block completes.
            HxResult result = new HxResult() { Information = LangResource.LoadMessage(MessageCode.Base_PlacePlateFail), Result = ResultType.Fail };
            // Owned by this call and cancelled in the finally block, whichever path leaves the
            // method. Its token is the one handed to the StopMachine task started below.
            CancellationTokenSource cancelToken = new CancellationTokenSource();
            // Stays null while the state and parameter checks run. The finally block tests for
            // null because many of those checks return before the task is started.
            Task stopTask = null;
            // Passed by ref to every CheckObjectInHand call. After each call it is tested together
            // with that call's return value, and the step counts as passed only when both are
            // true.
            bool exit = false;
            // The threshold for the two-stage rise used by every model. With HigherOpenHeight 100,
            // the axis first goes to 80 at full speed and then to 100 at half speed. With
            // HigherOpenHeight 35, 35 - 20 = 15 is not above 20, so one half-speed move is made.
            // The split only happens when HigherOpenHeight is above 40.
            float slowRiseSpan = 20f;
            try
            {
                // The checks run in a fixed order: model, connection, initialization, home, then
                // emergency stop. When several conditions fail together, the first one in this
                // order decides which alarm text is reported.
                if (Model == ModelType.Lite)
                {
                    result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_LiteNotSupport);
                    return result;
                }

                if (!Connected)
                {
                    // For a missing connection the alarm text comes from GetConnectInfo rather
                    // than a fixed message code.
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_MachineIsNotInRoot);
                    return result;
                }
                if (!isHome)
                {
                    result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_MachineIsNotInHome);
                    return result;
                }
                // A machine already in the emergency state is refused here, before any axis is
                // touched or the stop task is started.
                if (isEMGStop)
                {
                    result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_MachineIsGoToEmgSate);
                    return result;
                }

                #region 预处理
                //检查参数合法

                AxisSet P, T;
                // P is the axis group registered under the Motors.PlacePlate name, and T the one
                // under Motors.TransportGrip. Both must exist for every model, even though only
                // the X1, Lite_Choice and T200 blocks use T. Either lookup returning null ends the
                // call with CheckParamFail.
                P = GetAxisGroup(Motors.PlacePlate.ToString());
                if (P == null)
                {
                    result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_CheckParamFail);
                    return result;
                }
                T = GetAxisGroup(Motors.TransportGrip.ToString());
                if (T == null)
                {
                    result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_CheckParamFail);
                    return result;
                }

                // The gripper is looked up by P.GripperName, and its Z axis by the gripper's
                // AxisZName. First throws InvalidOperationException when no axis has that name;
                // the catch block turns that into an AlarmInfo holding the exception text.
                HXGripper gripperClamp = _grippersComp.GetGripper(P.GripperName);
                HXAxis gripperZAxis = _grippersComp.Axes.First(a => a.Name == gripperClamp.AxisZName);

                // Hover types below 3 use GetClampWidth(false), the rest GetClampWidth(true). In
                // both cases GetOpenWidth(false) is subtracted and twice KeepDistance is added.
                // Example: clamp width 80, open width 70 and KeepDistance 3 give 80 - 70 + 6 = 16.
                // This gripWidth is the target for the clamp move near the end of every model
                // block.
                float gripWidth = param.getHoverType() < 3 ? gripperClamp.GetClampWidth(false) - gripperClamp.GetOpenWidth(false) + param.KeepDistance * 2 : gripperClamp.GetClampWidth(true) - gripperClamp.GetOpenWidth(false) + param.KeepDistance * 2;
                // The width must lie between 0 and the gripper Z axis Range, both ends included. A
                // negative result, for example when the open width exceeds the clamp width and
                // KeepDistance is small, is rejected here before any motion.
                if (gripWidth < 0 || gripWidth > gripperZAxis.Range)
                {
                    result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_RequestWidthInvalid);
                    return result;
                }
                // DropHeight may equal HigherOpenHeight but not exceed it. The sequences below
                // raise the P height axis to HigherOpenHeight and later bring it back to
                // DropHeight, so this keeps that last move at or below the raised height.
                if (param.DropHeight > param.HigherOpenHeight)
                {
                    result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_GripHeightHigtherThanDropHeight);
                    return result;
                }

                // Holds the NA width only when the gripper reports IsNA. Otherwise the list is
                // empty and the range check is called with no positions.
                List<AxisPos> naPositions = new List<AxisPos>();
                if (gripperClamp.IsNA)
                    naPositions.Add(new AxisPos(gripperClamp.AxisNAName, param.NAWidth));
                // The same result object goes in and comes back through the out parameter. When
                // the check returns false, the returned object already carries the alarm that the
                // check set.
                if (!CheckGripperPosIsInRange(naPositions, result, out result))
                    return result;

                // X and Y are checked against the object position. The P height axis is listed
                // twice, once with HigherOpenHeight and once with DropHeight, so both heights the
                // sequence will visit are range-checked before anything moves.
                List<AxisPos> axisPositions = new List<AxisPos>();
                axisPositions.Add(new AxisPos(gripperClamp.AxisXName, param.ObjectPositionX));
                axisPositions.Add(new AxisPos(gripperClamp.AxisYName, param.ObjectPositionY));
                axisPositions.Add(new AxisPos(P.HeightAxisName, param.HigherOpenHeight));
                axisPositions.Add(new AxisPos(P.HeightAxisName, param.DropHeight));
                if (!CheckAxisPosIsInRange(axisPositions, result, out result))
                    return result;

                // Started only after every check has passed, so a rejected call never launches it.
                // If the token is cancelled before the scheduler runs the task, the task ends
                // cancelled without running StopMachine, and the finally block allows for that.
                stopTask = Task.Factory.StartNew(() => StopMachine(cancelToken.Token), cancelToken.Token);

                // Reused for the boolean outcome of each move or check in whichever model block
                // runs. Each assignment is tested right away, before the next step.
                bool stepOk;
                //开始运动
                if (Model == ModelType.X1)
                {
                    #region X1
                    // X1 first brings the T height axis back to 0, but only when its reading is
                    // positive and more than 0.01. A reading of 0.005, or any negative reading,
                    // skips the move.
                    var axisT = _axesComp.Axes.First(a => a.Name == T.HeightAxisName);
                    var tXHeight = GetCurrentAxisPosition(axisT);
                    if (tXHeight > 0 && Math.Abs(tXHeight) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { T.HeightAxisName }, true);
                        var moveOk = _axesComp.MoveAbsSingleSync(T.HeightAxisName, 0, (int)param.BaseMoveSpeed);
                        if (!moveOk)
                        {
                            result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_PlacePlateMoveMotorFail);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // The P height axis gets the same treatment as T: it is brought to 0 only when
                    // its current reading is above 0 by more than 0.01.
                    var axisP = _axesComp.Axes.First(a => a.Name == P.HeightAxisName);
                    var pXHeight = GetCurrentAxisPosition(axisP);
                    if (pXHeight > 0 && Math.Abs(pXHeight) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { P.HeightAxisName }, true);
                        var moveOk = _axesComp.MoveAbsSingleSync(P.HeightAxisName, 0, (int)param.BaseMoveSpeed);
                        if (!moveOk)
                        {
                            result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_PlacePlateMoveMotorFail);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // The P height is read again, because the previous step may have moved it. The
                    // axis moves to DropHeight only when it sits above that height by more than
                    // 0.01; if it is at or below DropHeight, nothing moves.
                    var axisPPos = _axesComp.Axes.First(a => a.Name == P.HeightAxisName);
                    var pHeight = GetCurrentAxisPosition(axisPPos);
                    if (pHeight > param.DropHeight && Math.Abs(pHeight - param.DropHeight) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { P.HeightAxisName }, true);
                        var moveOk = _axesComp.MoveAbsSingleSync(P.HeightAxisName, param.DropHeight, (int)param.BaseMoveSpeed);
                        if (!moveOk)
                        {
                            result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_PlateZMoveMotorFail2);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // X and Y are driven together to the object position in a single
                    // MoveAbsDoubleSync call. A false return ends the call with NotMoveToLocation.
                    SetCurrentMoveAxisNames(new string[] { gripperClamp.AxisXName, gripperClamp.AxisYName }, true);
                    stepOk = _axesComp.MoveAbsDoubleSync(gripperClamp.AxisXName, gripperClamp.AxisYName, param.ObjectPositionX, param.ObjectPositionY, (int)param.BaseMoveSpeed);
                    if (!stepOk)
                    {
                        result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_NotMoveToLocation);
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;



                    // The clamp-open axis value is compared with NAWidth at a 0.1 tolerance, wider
                    // than the 0.01 used for the linear axes. Example: 12.05 against 12.0 differs
                    // by 0.05 and skips the move; 12.2 differs by 0.2 and triggers it.
                    var axisClampOpen = _grippersComp.Axes.First(a => a.Name == gripperClamp.ClampOpenAxisName);
                    //换轴吸盘
                    if (Math.Abs(axisClampOpen.GetCurrentValue() - param.NAWidth) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { gripperClamp.AxisNAName }, true);
                        // Moves the gripper's NA axis to NAWidth at the gripper's own axis speed
                        // rather than BaseMoveSpeed. The NA axis name is registered first through
                        // the gripper-specific setter.
                        var _IsGripperClamp_X1 = _grippersComp.MoveAbsDoubleSync(P.GripperName, param.NAWidth, gripperClamp.GetAxisSpeed(), 0, 60);

                        if (!_IsGripperClamp_X1)
                        {
                            result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_GripperClampOpenFail);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // Two-stage rise: fast to within slowRiseSpan of the open height, then half speed for the
                    // last 20 units.
                    if (param.HigherOpenHeight - slowRiseSpan > slowRiseSpan)
                    {
                        SetCurrentMoveAxisNames(new string[] { P.HeightAxisName }, true);
                        stepOk = _axesComp.MoveAbsSingleSync(P.HeightAxisName, param.HigherOpenHeight - slowRiseSpan, (int)param.BaseMoveSpeed);
                        if (!stepOk)
                        {
                            result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_MoveHigherOpenHeightTooHigh1);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;

                        // The second stage runs at half of BaseMoveSpeed, truncated by the int
                        // cast. A BaseMoveSpeed of 25 gives 12.5, which becomes 12.
                        stepOk = _axesComp.MoveAbsSingleSync(P.HeightAxisName, param.HigherOpenHeight, (int)(param.BaseMoveSpeed * 0.5f));
                        if (!stepOk)
                        {
                            result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_MoveHigherOpenHeightTooHigh1);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    else
                    {
                        // This branch makes one half-speed move straight to HigherOpenHeight. It
                        // applies when HigherOpenHeight is 40 or less, for example 35.
                        stepOk = _axesComp.MoveAbsSingleSync(P.HeightAxisName, param.HigherOpenHeight, (int)(param.BaseMoveSpeed * 0.5f));
                        if (!stepOk)
                        {
                            result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_MoveHigherOpenHeightTooHigh1);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // The gripper is driven to the gripWidth computed during validation. This step
                    // comes after the rise to HigherOpenHeight, so it happens at the raised
                    // height.
                    SetCurrentMoveAxisNamesOfGripper(new string[] { gripperClamp.ClampOpenAxisName }, true);
                    var _IsGripperClamp_Y2 = _grippersComp.MoveAbsSingleSync(P.GripperName, gripWidth, (int)param.BaseMoveSpeed, 100, 60);

                    if (!_IsGripperClamp_Y2)
                    {
                        result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_MoveHigherOpenHeightTooHigh1);
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;


                    // The last X1 step brings the P height axis back to DropHeight. Because
                    // DropHeight cannot exceed HigherOpenHeight, this move goes down or stays
                    // level.
                    SetCurrentMoveAxisNames(new string[] { P.HeightAxisName }, true);
                    stepOk = _axesComp.MoveAbsSingleSync(P.HeightAxisName, param.DropHeight, (int)param.BaseMoveSpeed);
                    if (!stepOk)
                    {
                        result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_MoveHigherOpenHeightTooHigh1);
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                    #endregion
                }
                else if (Model == ModelType.Choice)
                {
                    #region 新选配
                    // Only this model refuses a GrapHeight of 0; the other model blocks do not
                    // read GrapHeight at all.
                    if (param.GrapHeight == 0)
                    {
                        result.AlarmInfo = LangResource.LoadMessage(MessageCode.DrugLib_GripperParamErr_GrapHeight_0);
                        return result;
                    }

                    // Before anything moves, the gripper must report an object in hand with the
                    // second argument true. A false return or an exit value of false both end the
                    // call with CanNotFindPlateInGripper.
                    stepOk = _grippersComp.CheckObjectInHand(P.GripperName, true, ref exit, true);

                    if (!stepOk || !exit)
                    {
                        result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_CanNotFindPlateInGripper);
                        return result;
                    }
                    // Each name in P.GetOtherHeightAxisNames is resolved to its axis, and only
                    // axes whose AxisType is not Unlimit are kept. When none remain, this zeroing
                    // step is skipped entirely.
                    var names = P.GetOtherHeightAxisNames.Select(n => _axesComp.GetAxis(n)).ToList();
                    var beginTransit = names.FindAll(name => name.AxisType != AxisType.Unlimit);
                    if (beginTransit.Count > 0)
                    {
                        SetCurrentMoveAxisNames(beginTransit.Select(b => b.Name), true);
                        // The target array holds one zero per axis kept above. For two axes it is
                        // { 0, 0 }, so all of them are sent to 0 in one call at BaseMoveSpeed.
                        stepOk = _axesComp.MoveAbsSingleSync(beginTransit.Select(b => b.Name), new float[beginTransit.Count].Select(c => 0.0f).ToArray(), (int)param.BaseMoveSpeed, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_PlacePlateMoveMotorFail);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    // The deck side is judged from the current position of the gripper axis named
                    // P.GripperName. The comparison with GetDeckHeight is reversed when
                    // GetZGripDirection is 3. Example: with deck height 50 and direction 3, a
                    // reading of 30 gives objToUpDeck true; with any other direction, the same
                    // reading gives false.
                    HXAxis gripperClampWithAxis = _grippersComp.Axes.First(a => a.Name == P.GripperName);
                    bool objToUpDeck = gripperClamp.GetZGripDirection == 3 ? (GetCurrentAxisPosition(gripperClampWithAxis) < gripperClamp.GetDeckHeight) : (GetCurrentAxisPosition(gripperClampWithAxis) > gripperClamp.GetDeckHeight);
                    // The same deck test is applied to the target NAWidth instead of the current
                    // reading. The two flags together choose one of the four branches below.
                    bool objAcrossToUpDeck = gripperClamp.GetZGripDirection == 3 ? (param.NAWidth < gripperClamp.GetDeckHeight) : (param.NAWidth > gripperClamp.GetDeckHeight);

                    // The branches follow the pair (objToUpDeck, objAcrossToUpDeck). (false, true)
                    // is the bottom-to-top case, (true, false) the top-to-bottom case and (true,
                    // true) the top-to-top case; (false, false) falls through to the final else.
                    if ((!objToUpDeck && objAcrossToUpDeck)) //底层至顶层
                    {
                        // A target Y above GetCatchHeight is refused before any motion in this
                        // branch. This comes after the zeroing step above, so those axes may
                        // already have moved.
                        if (param.ObjectPositionY > gripperClamp.GetCatchHeight)
                        {
                            result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_DropHeightTooHigh);
                            return result;
                        }

                        HXAxis axisY = _axesComp.Axes.First(a => a.Name == P.PlateYAxisName);
                        HXAxis axisZ = _axesComp.Axes.First(a => a.Name == P.HeightAxisName);

                        // The plate Y target is picked from the requested ObjectPositionY. A
                        // target above GetBasketHeight sends the axis to 0; otherwise it goes to
                        // its Range minus 20. With a Range of 300, that is 280.
                        var aYcha = param.ObjectPositionY > gripperClamp.GetBasketHeight ? 0 : axisY.Range - 20;

                        // The plate Y axis moves only when it is more than 0.01 away from the
                        // chosen target. A call that starts there already therefore skips the
                        // move.
                        if (Math.Abs(GetCurrentAxisPosition(axisY) - aYcha) > 0.01)
                        {
                            SetCurrentMoveAxisNames(new string[] { P.PlateYAxisName }, true);
                            stepOk = _axesComp.MoveAbsSingleSync(P.PlateYAxisName, aYcha, (int)param.BaseMoveSpeed);
                            if (!stepOk)
                            {
                                result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_PlateY2MoveMotorFail);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        // The P height axis is brought down to DropHeight only when it is above it
                        // by more than 0.01. This runs before X and Y travel to the object
                        // position.
                        float zHeight = GetCurrentAxisPosition(_axesComp.Axes.First(a => a.Name == P.HeightAxisName));
                        if (zHeight > param.DropHeight && Math.Abs(zHeight - param.DropHeight) > 0.01)
                        {
                            SetCurrentMoveAxisNames(new string[] { P.HeightAxisName }, true);
                            stepOk = _axesComp.MoveAbsSingleSync(P.HeightAxisName, param.DropHeight, (int)param.BaseMoveSpeed);
                            if (!stepOk)
                            {
                                result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_PlateZMoveMotorFail2);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        // In this branch X and Y travel straight to the object position, and the
                        // NA width is set only afterwards. The top-to-bottom branch instead goes
                        // through the basket position and sets NA before the final X and Y move.
                        SetCurrentMoveAxisNames(new string[] { gripperClamp.AxisXName, gripperClamp.AxisYName }, true);
                        stepOk = _axesComp.MoveAbsDoubleSync(gripperClamp.AxisXName, gripperClamp.AxisYName, param.ObjectPositionX, param.ObjectPositionY, (int)param.BaseMoveSpeed);
                        if (!stepOk)
                        {
                            result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_NotMoveToLocation);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;

                        // The NA axis is moved to NAWidth only when the gripper axis reading
                        // differs from it by more than 0.1.
                        var gripperClampOU = _grippersComp.Axes.First(a => a.Name == P.GripperName);
                        if (Math.Abs(GetCurrentAxisPosition(gripperClampOU) - param.NAWidth) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { gripperClamp.AxisNAName }, true);
                            stepOk = _grippersComp.MoveAbsDoubleSync(P.GripperName, param.NAWidth, gripperClamp.GetAxisSpeed(), 0, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_GripperClampOpenFail);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                    }
                    else if (objToUpDeck && !objAcrossToUpDeck)//顶层至底层
                    {
                        // The top-to-bottom branch keeps the same GetCatchHeight limit on the
                        // target Y as the bottom-to-top branch.
                        if (param.ObjectPositionY > gripperClamp.GetCatchHeight)
                        {
                            result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_DropHeightTooHigh);
                            return result;
                        }

                        HXAxis axisY = _axesComp.Axes.First(a => a.Name == P.PlateYAxisName);
                        HXAxis axisZ = _axesComp.Axes.First(a => a.Name == P.HeightAxisName);

                        // Unlike the bottom-to-top branch, the plate Y target here depends on the
                        // current P height reading, not on the requested Y. If the reading is
                        // above GetBasketHeight the target is 0; otherwise it is Range minus 20.
                        var aYcha = GetCurrentAxisPosition(axisZ) > gripperClamp.GetBasketHeight ? 0 : axisY.Range - 20;

                        if (Math.Abs(GetCurrentAxisPosition(axisY) - aYcha) > 0.01)
                        {
                            SetCurrentMoveAxisNames(new string[] { P.PlateYAxisName }, true);
                            stepOk = _axesComp.MoveAbsSingleSync(P.PlateYAxisName, aYcha, (int)param.BaseMoveSpeed);
                            if (!stepOk)
                            {
                                result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_PlateY2MoveMotorFail);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        float zHeight = GetCurrentAxisPosition(_axesComp.Axes.First(a => a.Name == P.HeightAxisName));
                        if (zHeight > param.DropHeight && Math.Abs(zHeight - param.DropHeight) > 0.01)
                        {
                            SetCurrentMoveAxisNames(new string[] { P.HeightAxisName }, true);
                            stepOk = _axesComp.MoveAbsSingleSync(P.HeightAxisName, param.DropHeight, (int)param.BaseMoveSpeed);
                            if(!stepOk) 
                            {
                                result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_PlateZMoveMotorFail2);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        // Both axes are fetched through GetAxis and cast to HXAxis. A component
                        // that returns some other axis type would make the cast throw, and the
                        // catch block would report it.
                        HXAxis axisX = (HXAxis)_axesComp.GetAxis(gripperClamp.AxisXName);
                        HXAxis axisYMove = (HXAxis)_axesComp.GetAxis(gripperClamp.AxisYName);
                        // Each flag is set only when the current reading is above the basket value
                        // by more than 0.01; the difference is not taken as an absolute value.
                        // Example: X at 150.5 against GetBasketPosiX 150 sets isChangeX, while X
                        // at 140 does not, and X then keeps its current 140 in the move below.
                        bool isChangeX = (GetCurrentAxisPosition(axisX) - gripperClamp.GetBasketPosiX > 0.01f);
                        bool isChangeY = (GetCurrentAxisPosition(axisYMove) - gripperClamp.GetBasketPosiNA > 0.01f);
                        if (isChangeX || isChangeY)
                        {
                            SetCurrentMoveAxisNames(new string[] { gripperClamp.AxisXName, gripperClamp.AxisYName }, true);
                            // X goes to GetBasketPosiX and Y to GetBasketPosiNA where flagged, and
                            // the other axis is commanded to its own current reading. This
                            // intermediate move uses a fixed speed of 100, not BaseMoveSpeed.
                            stepOk = _axesComp.MoveAbsDoubleSync(gripperClamp.AxisXName, gripperClamp.AxisYName, isChangeX ? gripperClamp.GetBasketPosiX : GetCurrentAxisPosition(axisX), isChangeY ? gripperClamp.GetBasketPosiNA : GetCurrentAxisPosition(axisYMove), 100);
                            if (!stepOk)
                            {
                                result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_NotMoveToLocation);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        // With X and Y at the basket position, the NA axis is set to NAWidth,
                        // again only when it is more than 0.1 away.
                        var gripperClampOU1 = _grippersComp.Axes.First(a => a.Name == P.GripperName);
                        if (Math.Abs(GetCurrentAxisPosition(gripperClampOU1) - param.NAWidth) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { gripperClamp.AxisNAName }, true);
                            stepOk = _grippersComp.MoveAbsDoubleSync(P.GripperName, param.NAWidth, gripperClamp.GetAxisSpeed(), 0, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_GripperClampOpenFail);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        // Only after the basket stop and the NA change do X and Y travel to the
                        // requested object position at BaseMoveSpeed.
                        SetCurrentMoveAxisNames(new string[] { gripperClamp.AxisXName, gripperClamp.AxisYName }, true);
                        stepOk = _axesComp.MoveAbsDoubleSync(gripperClamp.AxisXName, gripperClamp.AxisYName, param.ObjectPositionX, param.ObjectPositionY, (int)param.BaseMoveSpeed);
                        if (!stepOk)
                        {
                            result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_NotMoveToLocation);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    else if (objToUpDeck && objAcrossToUpDeck)//顶层至顶层
                    {
                        HXAxis axisY = _axesComp.Axes.First(a => a.Name == P.PlateYAxisName);
                        HXAxis axisZ = _axesComp.Axes.First(a => a.Name == P.HeightAxisName);

                        // As in top-to-bottom, the first plate Y target comes from the current P
                        // height reading compared with GetBasketHeight.
                        var aYcha = GetCurrentAxisPosition(axisZ) > gripperClamp.GetBasketHeight ? 0 : axisY.Range - 20;
                        // The comparisons bind tighter than ^, so this is the exclusive or of two
                        // tests: whether the current P height is above GetBasketHeight, and
                        // whether the target Y is above it. Example: current height above and
                        // target Y below gives true; both above gives false.
                        var aycha_new = GetCurrentAxisPosition(axisZ) > gripperClamp.GetBasketHeight ^ param.ObjectPositionY > gripperClamp.GetBasketHeight;
                        //没有达到初始位置
                        if (Math.Abs(GetCurrentAxisPosition(axisY) - aYcha) > 0.01)
                        {
                            SetCurrentMoveAxisNames(new string[] { P.PlateYAxisName }, true);
                            stepOk = _axesComp.MoveAbsSingleSync(P.PlateYAxisName, aYcha, (int)param.BaseMoveSpeed);
                            if (!stepOk)
                            {
                                result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_PlateY2MoveMotorFail);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        float zHeight = GetCurrentAxisPosition(_axesComp.Axes.First(a => a.Name == P.HeightAxisName));
                        if (zHeight > param.DropHeight && Math.Abs(zHeight - param.DropHeight) > 0.01)
                        {
                            SetCurrentMoveAxisNames(new string[] { P.HeightAxisName }, true);
                            stepOk = _axesComp.MoveAbsSingleSync(P.HeightAxisName, param.DropHeight, (int)param.BaseMoveSpeed);
                            if (!stepOk)
                            {
                                result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_PlateZMoveMotorFail2);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        // When the two basket tests disagree, the sequence goes through the basket
                        // position. It moves NA to a keep-distance value, travels to the target,
                        // moves plate Y again, and then sets the final NA width.
                        if (aycha_new)
                        {
                            // The GetCatchHeight limit applies only on this path of the top-to-top
                            // branch; the else path below uses a combined X and Y test.
                            if (param.ObjectPositionY > gripperClamp.GetCatchHeight)
                            {
                                result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_DropHeightTooHigh);
                                return result;
                            }

                            var xAxis = (HXAxis)_axesComp.GetAxis(gripperClamp.AxisXName);
                            var yAxis = (HXAxis)_axesComp.GetAxis(gripperClamp.AxisYName);
                            bool xIsChange = GetCurrentAxisPosition(xAxis) - gripperClamp.GetBasketPosiX > 0.01f;
                            bool yIsChange = GetCurrentAxisPosition(yAxis) - gripperClamp.GetBasketPosiNA > 0.01f;
                            if (xIsChange || yIsChange)
                            {
                                SetCurrentMoveAxisNames(new string[] { gripperClamp.AxisXName, gripperClamp.AxisYName }, true);
                                stepOk = _axesComp.MoveAbsDoubleSync(gripperClamp.AxisXName, gripperClamp.AxisYName,
                                    xIsChange ? gripperClamp.GetBasketPosiX : GetCurrentAxisPosition(xAxis),
                                    yIsChange ? gripperClamp.GetBasketPosiNA : GetCurrentAxisPosition(yAxis),
                                    100);
                                if (!stepOk)
                                {
                                    result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_NotMoveToLocation);
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;
                            }

                            SetCurrentMoveAxisNamesOfGripper(new string[] { gripperClamp.AxisNAName }, true);
                            // The intermediate NA target comes from GetAxisKeepDistance, using the
                            // gripper axis whose reading chose the deck branch. This move fails
                            // with its own MoveGripperAxisNAFail message.
                            stepOk = _grippersComp.MoveAbsDoubleSync(P.GripperName, gripperClamp.GetAxisKeepDistance(gripperClampWithAxis), gripperClamp.GetAxisSpeed(), 0, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_MoveGripperAxisNAFail);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;

                            SetCurrentMoveAxisNames(new string[] { gripperClamp.AxisXName, gripperClamp.AxisYName }, true);
                            // X and Y travel to the requested object position. This happens after
                            // the NA axis has reached the keep-distance value and before the plate
                            // Y axis moves a second time.
                            stepOk = _axesComp.MoveAbsDoubleSync(gripperClamp.AxisXName, gripperClamp.AxisYName, param.ObjectPositionX, param.ObjectPositionY, (int)param.BaseMoveSpeed);
                            if (!stepOk)
                            {
                                result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_NotMoveToLocation);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;

                            // After reaching the object position, the plate Y target is recomputed
                            // from the requested Y rather than the current height. Example: a
                            // target Y below GetBasketHeight with Range 300 gives 280.
                            aYcha = param.ObjectPositionY > gripperClamp.GetBasketHeight ? 0 : axisY.Range - 20;
                            if (Math.Abs(GetCurrentAxisPosition(axisY) - aYcha) > 0.01)
                            {
                                SetCurrentMoveAxisNames(new string[] { P.PlateYAxisName }, true);
                                stepOk = _axesComp.MoveAbsSingleSync(P.PlateYAxisName, aYcha, (int)param.BaseMoveSpeed);
                                if (!stepOk)
                                {
                                    result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_PlateY2MoveMotorFail);
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;
                            }

                            // The final NA width is applied last, once X, Y and plate Y have all
                            // reached their targets.
                            var gripperClampOU1 = _grippersComp.Axes.First(a => a.Name == P.GripperName);
                            if (Math.Abs(GetCurrentAxisPosition(gripperClampOU1) - param.NAWidth) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new string[] { gripperClamp.AxisNAName }, true);
                                stepOk = _grippersComp.MoveAbsDoubleSync(P.GripperName, param.NAWidth, gripperClamp.GetAxisSpeed(), 0, 60);
                                if (!stepOk)
                                {
                                    result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_GripperClampOpenFail);
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;
                            }
                        }
                        else
                        {
                            // Here a request is refused only when both hold: X beyond
                            // GetBasketPosiX and Y above GetCatchHeight. Example: X within
                            // GetBasketPosiX passes whatever Y is.
                            if (param.ObjectPositionX > gripperClamp.GetBasketPosiX && param.ObjectPositionY > gripperClamp.GetCatchHeight)
                            {
                                result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_DropHeightTooHigh);
                                return result;
                            }

                            // On this path the NA width is set first and X and Y move second, with
                            // no stop at the basket position and no second plate Y move.
                            var gripperClampOU1 = _grippersComp.Axes.First(a => a.Name == P.GripperName);
                            if (Math.Abs(GetCurrentAxisPosition(gripperClampOU1) - param.NAWidth) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new string[] { gripperClamp.AxisNAName }, true);

                                stepOk = _grippersComp.MoveAbsDoubleSync(P.GripperName, param.NAWidth, gripperClamp.GetAxisSpeed(), 0, 60);
                                if (!stepOk)
                                {
                                    result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_GripperClampOpenFail);
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;
                            }

                            SetCurrentMoveAxisNames(new string[] { gripperClamp.AxisXName, gripperClamp.AxisYName }, true);
                            stepOk = _axesComp.MoveAbsDoubleSync(gripperClamp.AxisXName, gripperClamp.AxisYName, param.ObjectPositionX, param.ObjectPositionY, (int)param.BaseMoveSpeed);
                            if (!stepOk)
                            {
                                result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_NotMoveToLocation);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                    }
                    else //底层至底层
                    {
                        // The bottom-to-bottom case uses the same combined X and Y limit. This
                        // branch has no plate Y positioning step.
                        if (param.ObjectPositionX > gripperClamp.GetBasketPosiX && param.ObjectPositionY > gripperClamp.GetCatchHeight)
                        {
                            result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_DropHeightTooHigh);
                            return result;
                        }

                        // The P height axis is lowered to DropHeight only when it is more than
                        // 0.01 above it. This happens before the basket stop, as in the other
                        // branches.
                        float zHeight = GetCurrentAxisPosition(_axesComp.Axes.First(a => a.Name == P.HeightAxisName));
                        if (zHeight > param.DropHeight && Math.Abs(zHeight - param.DropHeight) > 0.01)
                        {
                            SetCurrentMoveAxisNames(new string[] { P.HeightAxisName }, true);
                            stepOk = _axesComp.MoveAbsSingleSync(P.HeightAxisName, param.DropHeight, (int)param.BaseMoveSpeed);
                            if (!stepOk)
                            {
                                result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_PlateZMoveMotorFail2);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        var xAxis = (HXAxis)_axesComp.GetAxis(gripperClamp.AxisXName);
                        var yAxis = (HXAxis)_axesComp.GetAxis(gripperClamp.AxisYName);
                        // The same one-sided 0.01 tests as in top-to-bottom decide whether X or Y
                        // is sent to the basket coordinates before the NA change.
                        bool xIsChange = GetCurrentAxisPosition(xAxis) - gripperClamp.GetBasketPosiX > 0.01f;
                        bool yIsChange = GetCurrentAxisPosition(yAxis) - gripperClamp.GetBasketPosiNA > 0.01f;
                        if (xIsChange || yIsChange)
                        {
                            SetCurrentMoveAxisNames(new string[] { gripperClamp.AxisXName, gripperClamp.AxisYName }, true);
                            stepOk = _axesComp.MoveAbsDoubleSync(gripperClamp.AxisXName, gripperClamp.AxisYName,
                                xIsChange ? gripperClamp.GetBasketPosiX : GetCurrentAxisPosition(xAxis),
                                yIsChange ? gripperClamp.GetBasketPosiNA : GetCurrentAxisPosition(yAxis),
                                100);
                            if (!stepOk)
                            {
                                result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_NotMoveToLocation);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        // NA is set to NAWidth at the basket stop, before the final move to the
                        // object position.
                        var gripperClampOU1 = _grippersComp.Axes.First(a => a.Name == P.GripperName);
                        if (Math.Abs(GetCurrentAxisPosition(gripperClampOU1) - param.NAWidth) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { gripperClamp.AxisNAName }, true);
                            stepOk = _grippersComp.MoveAbsDoubleSync(P.GripperName, param.NAWidth, gripperClamp.GetAxisSpeed(), 0, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_GripperClampOpenFail);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        // The last step of this branch is the X and Y move to the requested
                        // position; the shared rise and release steps follow.
                        SetCurrentMoveAxisNames(new string[] { gripperClamp.AxisXName, gripperClamp.AxisYName }, true);
                        stepOk = _axesComp.MoveAbsDoubleSync(gripperClamp.AxisXName, gripperClamp.AxisYName, param.ObjectPositionX, param.ObjectPositionY, (int)param.BaseMoveSpeed);
                        if (!stepOk)
                        {
                            result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_NotMoveToLocation);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    // Every deck branch arrives at this common tail. It raises the P height to
                    // HigherOpenHeight in one or two stages, moves the gripper to gripWidth,
                    // checks the hand, and lowers the height back to DropHeight.
                    if (param.HigherOpenHeight - slowRiseSpan > slowRiseSpan)
                    {
                        SetCurrentMoveAxisNames(new string[] { P.HeightAxisName }, true);
                        stepOk = _axesComp.MoveAbsSingleSync(P.HeightAxisName, param.HigherOpenHeight - slowRiseSpan, (int)param.BaseMoveSpeed);
                        if (!stepOk)
                        {
                            result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_MoveHigherOpenHeightTooHigh1);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                        stepOk = _axesComp.MoveAbsSingleSync(P.HeightAxisName, param.HigherOpenHeight, (int)(param.BaseMoveSpeed * 0.5f));
                        if (!stepOk)
                        {
                            result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_MoveHigherOpenHeightTooHigh1);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    else
                    {
                        stepOk = _axesComp.MoveAbsSingleSync(P.HeightAxisName, param.HigherOpenHeight, (int)(param.BaseMoveSpeed * 0.5f));
                        if (!stepOk)
                        {
                            result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_MoveHigherOpenHeightTooHigh1);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // The gripper is driven to gripWidth with the clamp-open axis registered. A
                    // failure here reports MoveHigherOpenHeightTooHigh1, the same text as the
                    // height moves use.
                    SetCurrentMoveAxisNamesOfGripper(new string[] { gripperClamp.ClampOpenAxisName }, true);
                    stepOk = _grippersComp.MoveAbsSingleSync(P.GripperName, gripWidth, (int)param.BaseMoveSpeed, 100f, 60);
                    if (!stepOk)
                    {
                        result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_MoveHigherOpenHeightTooHigh1);
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;

                    // After the gripper moves to gripWidth, the hand check is repeated with the
                    // second argument false. The call still needs both a true return and exit true
                    // to continue.
                    stepOk = _grippersComp.CheckObjectInHand(P.GripperName, false, ref exit, true);
                    if (!stepOk || !exit)
                    {
                        result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_CanNotFindPlateInGripper);
                        return result;
                    }

                    // The P height axis returns to DropHeight at BaseMoveSpeed; after this the
                    // Choice block ends and the success path runs.
                    SetCurrentMoveAxisNames(new string[] { P.HeightAxisName }, true);
                    stepOk = _axesComp.MoveAbsSingleSync(P.HeightAxisName, param.DropHeight, (int)param.BaseMoveSpeed);
                    if (!stepOk)
                    {
                        result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_MoveHigherOpenHeightTooHigh1);
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                    #endregion
                }
                else if (Model == ModelType.Choice_SH)
                {
                    #region 第二机台
                    // This model starts with the same in-hand check as Choice. It has no
                    // GrapHeight test and none of the GetCatchHeight limits the Choice branches
                    // apply.
                    stepOk = _grippersComp.CheckObjectInHand(P.GripperName, true, ref exit, true);
                    if (!stepOk || !exit)
                    {
                        result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_CanNotFindPlateInGripper);
                        return result;
                    }

                    // Axes are resolved and filtered as in Choice. Here, though, the presence of
                    // any non-Unlimit axis triggers a Z move of P.TipNames to 0 at speed 100
                    // through the tips component, instead of a move of those axes.
                    var names = P.GetOtherHeightAxisNames.Select(n => _axesComp.GetAxis(n)).ToList();
                    var beginTransit = names.FindAll(name => name.AxisType != AxisType.Unlimit);
                    if (beginTransit.Count > 0)
                    {
                        SetCurrentMoveTipNames(P.TipNames, true);
                        // The target array is sized from P.TipNames, not from the filtered axes.
                        // Three tip names give { 0, 0, 0 }.
                        stepOk = _tipsComp.MoveAbsZ(P.TipNames, new float[P.TipNames.Length].Select(c => 0.0f).ToArray(), 100);
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // The tip of P.GroupName must sit at Z 9, within 0.01, before the gripper
                    // moves. Otherwise the tips component is sent to 9 at speed 100, and a failure
                    // reports MoveHigerOpentZToSafePosi.
                    float safeTipZ = 9;
                    float tipZ = GetCurrentAxisPosition(_tipsComp.GetHXTip(P.GroupName));
                    if (Math.Abs(tipZ - safeTipZ) > 0.01)
                    {
                        stepOk = _tipsComp.MoveAbsZ(safeTipZ, 100);
                        if (!stepOk)
                        {
                            result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_MoveHigerOpentZToSafePosi);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }


                    // The deck test here reads the clamp-open axis, not the axis named
                    // P.GripperName that Choice uses. Direction 3 reverses the comparison with
                    // GetDeckHeight in the same way.
                    HXAxis axisC = _grippersComp.Axes.First(a => a.Name == gripperClamp.ClampOpenAxisName);
                    bool objToUpDeck = gripperClamp.GetZGripDirection == 3 ? (GetCurrentAxisPosition(axisC) < gripperClamp.GetDeckHeight) : (GetCurrentAxisPosition(axisC) > gripperClamp.GetDeckHeight);
                    bool objAcrossToUpDeck = gripperClamp.GetZGripDirection == 3 ? (param.NAWidth < gripperClamp.GetDeckHeight) : (param.NAWidth > gripperClamp.GetDeckHeight);

                    // The four deck branches of this model follow the same order as in Choice,
                    // without the target-Y limits.
                    if ((!objToUpDeck && objAcrossToUpDeck)) //底层至顶层
                    {
                        HXAxis axisY = _axesComp.Axes.First(a => a.Name == P.PlateYAxisName);
                        HXAxis axisZ = _axesComp.Axes.First(a => a.Name == P.HeightAxisName);

                        // As in Choice, a target Y above GetBasketHeight sends plate Y to 0;
                        // otherwise it goes to Range minus 20.
                        var aYcha = param.ObjectPositionY > gripperClamp.GetBasketHeight ? 0 : axisY.Range - 20;


                        if (Math.Abs(GetCurrentAxisPosition(axisY) - aYcha) > 0.01)
                        {
                            SetCurrentMoveAxisNames(new string[] { P.PlateYAxisName }, true);
                            stepOk = _axesComp.MoveAbsSingleSync(P.PlateYAxisName, aYcha, (int)param.BaseMoveSpeed);
                            if (!stepOk)
                            {
                                result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_PlateY2MoveMotorFail);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        // P height goes down to DropHeight only when it is above it by more than
                        // 0.01, before X and Y move.
                        float zHeight = GetCurrentAxisPosition(_axesComp.Axes.First(a => a.Name == P.HeightAxisName));
                        if (zHeight > param.DropHeight && Math.Abs(zHeight - param.DropHeight) > 0.01)
                        {
                            SetCurrentMoveAxisNames(new string[] { P.HeightAxisName }, true);
                            stepOk = _axesComp.MoveAbsSingleSync(P.HeightAxisName, param.DropHeight, (int)param.BaseMoveSpeed);
                            if (!stepOk)
                            {
                                result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_PlateZMoveMotorFail2);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        // X and Y go straight to the target, and the NA width is applied after
                        // that, as in the Choice bottom-to-top branch.
                        SetCurrentMoveAxisNames(new string[] { gripperClamp.AxisXName, gripperClamp.AxisYName }, true);
                        stepOk = _axesComp.MoveAbsDoubleSync(gripperClamp.AxisXName, gripperClamp.AxisYName, param.ObjectPositionX, param.ObjectPositionY, (int)param.BaseMoveSpeed);
                        if (!stepOk)
                        {
                            result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_NotMoveToLocation);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;

                        var gripperClampOU = _grippersComp.Axes.First(a => a.Name == P.GripperName);
                        if (Math.Abs(GetCurrentAxisPosition(gripperClampOU) - param.NAWidth) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { gripperClamp.AxisNAName }, true);
                            stepOk = _grippersComp.MoveAbsDoubleSync(P.GripperName, param.NAWidth, gripperClamp.GetAxisSpeed(), 0, 60);

                            if (!stepOk)
                            {
                                result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_GripperClampOpenFail);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                    }
                    else if (objToUpDeck && !objAcrossToUpDeck)//顶层至底层
                    {
                        HXAxis axisY = _axesComp.Axes.First(a => a.Name == P.PlateYAxisName);
                        HXAxis axisZ = _axesComp.Axes.First(a => a.Name == P.HeightAxisName);

                        // The plate Y target here follows the current P height against
                        // GetBasketHeight, as in the Choice top-to-bottom branch.
                        var aYcha = GetCurrentAxisPosition(axisZ) > gripperClamp.GetBasketHeight ? 0 : axisY.Range - 20;
                        if (Math.Abs(GetCurrentAxisPosition(axisY) - aYcha) > 0.01)
                        {

                            SetCurrentMoveAxisNames(new string[] { P.PlateYAxisName }, true);
                            stepOk = _axesComp.MoveAbsSingleSync(P.PlateYAxisName, aYcha, (int)param.BaseMoveSpeed);
                            if (!stepOk)
                            {
                                result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_PlateY2MoveMotorFail);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        float zHeight = GetCurrentAxisPosition(_axesComp.Axes.First(a => a.Name == P.HeightAxisName));
                        if (zHeight > param.DropHeight && Math.Abs(zHeight - param.DropHeight) > 0.01)
                        {
                            SetCurrentMoveAxisNames(new string[] { P.HeightAxisName }, true);
                            stepOk = _axesComp.MoveAbsSingleSync(P.HeightAxisName, param.DropHeight, (int)param.BaseMoveSpeed);
                            if (!stepOk)
                            {
                                result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_PlateZMoveMotorFail2);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        HXAxis axisX = (HXAxis)_axesComp.GetAxis(gripperClamp.AxisXName);
                        HXAxis axisYMove = (HXAxis)_axesComp.GetAxis(gripperClamp.AxisYName);
                        // Despite their names, these two flags are the one-sided basket tests on X
                        // and Y: each is true only when the reading exceeds the basket value by
                        // more than 0.01.
                        bool objToUpDeck2 = GetCurrentAxisPosition(axisX) - gripperClamp.GetBasketPosiX > 0.01f;
                        bool objAcrossToUpDeck2 = GetCurrentAxisPosition(axisYMove) - gripperClamp.GetBasketPosiNA > 0.01f;
                        if (objToUpDeck2 || objAcrossToUpDeck2)
                        {
                            SetCurrentMoveAxisNames(new string[] { gripperClamp.AxisXName, gripperClamp.AxisYName }, true);
                            // The basket stop moves flagged axes to GetBasketPosiX or
                            // GetBasketPosiNA and holds the others at their readings, at the fixed
                            // speed 100.
                            stepOk = _axesComp.MoveAbsDoubleSync(gripperClamp.AxisXName, gripperClamp.AxisYName,
                                objToUpDeck2 ? gripperClamp.GetBasketPosiX : GetCurrentAxisPosition(axisX),
                                objAcrossToUpDeck2 ? gripperClamp.GetBasketPosiNA : GetCurrentAxisPosition(axisYMove),
                                100);
                            if (!stepOk)
                            {
                                result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_NotMoveToLocation);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        // NA is set to NAWidth while at the basket stop, only when more than 0.1
                        // away.
                        var gripperClampOU = _grippersComp.Axes.First(a => a.Name == P.GripperName);
                        if (Math.Abs(GetCurrentAxisPosition(gripperClampOU) - param.NAWidth) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { gripperClamp.AxisNAName }, true);
                            stepOk = _grippersComp.MoveAbsDoubleSync(P.GripperName, param.NAWidth, gripperClamp.GetAxisSpeed(), 0, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_GripperClampOpenFail);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        // The branch ends with X and Y at the requested object position.
                        SetCurrentMoveAxisNames(new string[] { gripperClamp.AxisXName, gripperClamp.AxisYName }, true);
                        stepOk = _axesComp.MoveAbsDoubleSync(gripperClamp.AxisXName, gripperClamp.AxisYName, param.ObjectPositionX, param.ObjectPositionY, (int)param.BaseMoveSpeed);
                        if (!stepOk)
                        {
                            result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_NotMoveToLocation);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    else if (objToUpDeck && objAcrossToUpDeck)//顶层至顶层
                    {
                        HXAxis axisY = _axesComp.Axes.First(a => a.Name == P.PlateYAxisName);
                        HXAxis axisZ = _axesComp.Axes.First(a => a.Name == P.HeightAxisName);

                        var aYcha = GetCurrentAxisPosition(axisZ) > gripperClamp.GetBasketHeight ? 0 : axisY.Range - 20;
                        // As in Choice, this is the exclusive or of the current-height test and
                        // the target-Y test against GetBasketHeight. It picks between the basket
                        // path and the direct path.
                        var aycha_new = GetCurrentAxisPosition(axisZ) > gripperClamp.GetBasketHeight ^ param.ObjectPositionY > gripperClamp.GetBasketHeight;
                        //没有达到初始位置
                        if (Math.Abs(GetCurrentAxisPosition(axisY) - aYcha) > 0.01)
                        {
                            SetCurrentMoveAxisNames(new string[] { P.PlateYAxisName }, true);
                            stepOk = _axesComp.MoveAbsSingleSync(P.PlateYAxisName, aYcha, (int)param.BaseMoveSpeed);
                            if (!stepOk)
                            {
                                result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_PlateY2MoveMotorFail);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        float zHeight = GetCurrentAxisPosition(_axesComp.Axes.First(a => a.Name == P.HeightAxisName));
                        if (zHeight > param.DropHeight && Math.Abs(zHeight - param.DropHeight) > 0.01)
                        {
                            SetCurrentMoveAxisNames(new string[] { P.HeightAxisName }, true);
                            stepOk = _axesComp.MoveAbsSingleSync(P.HeightAxisName, param.DropHeight, (int)param.BaseMoveSpeed);
                            if (!stepOk)
                            {
                                result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_PlateZMoveMotorFail2);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        // The basket path of this model skips the GetCatchHeight limit but
                        // otherwise runs the same steps: basket stop, keep-distance NA, target XY,
                        // second plate Y move, final NA.
                        if (aycha_new)
                        {
                            var xAxis = (HXAxis)_axesComp.GetAxis(gripperClamp.AxisXName);
                            var yAxis = (HXAxis)_axesComp.GetAxis(gripperClamp.AxisYName);
                            bool xIsChange = GetCurrentAxisPosition(xAxis) - gripperClamp.GetBasketPosiX > 0.01f;
                            bool yIsChange = GetCurrentAxisPosition(yAxis) - gripperClamp.GetBasketPosiNA > 0.01f;
                            if (xIsChange || yIsChange)
                            {
                                SetCurrentMoveAxisNames(new string[] { gripperClamp.AxisXName, gripperClamp.AxisYName }, true);
                                stepOk = _axesComp.MoveAbsDoubleSync(gripperClamp.AxisXName, gripperClamp.AxisYName,
                                    xIsChange ? gripperClamp.GetBasketPosiX : GetCurrentAxisPosition(xAxis),
                                    yIsChange ? gripperClamp.GetBasketPosiNA : GetCurrentAxisPosition(yAxis),
                                    100);
                                if (!stepOk)
                                {
                                    result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_NotMoveToLocation);
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;
                            }

                            SetCurrentMoveAxisNamesOfGripper(new string[] { gripperClamp.AxisNAName }, true);
                            // The keep-distance value is taken for the clamp-open axis, the same
                            // axis that decided the deck branch for this model.
                            stepOk = _grippersComp.MoveAbsDoubleSync(P.GripperName, gripperClamp.GetAxisKeepDistance(axisC), gripperClamp.GetAxisSpeed(), 0, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_MoveGripperAxisNAFail);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;

                            SetCurrentMoveAxisNames(new string[] { gripperClamp.AxisXName, gripperClamp.AxisYName }, true);
                            stepOk = _axesComp.MoveAbsDoubleSync(gripperClamp.AxisXName, gripperClamp.AxisYName, param.ObjectPositionX, param.ObjectPositionY, (int)param.BaseMoveSpeed);
                            if (!stepOk)
                            {
                                result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_NotMoveToLocation);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;

                            // The second plate Y target is recomputed from the requested Y once X
                            // and Y have arrived.
                            aYcha = param.ObjectPositionY > gripperClamp.GetBasketHeight ? 0 : axisY.Range - 20;
                            if (Math.Abs(GetCurrentAxisPosition(axisY) - aYcha) > 0.01)
                            {
                                SetCurrentMoveAxisNames(new string[] { P.PlateYAxisName }, true);
                                stepOk = _axesComp.MoveAbsSingleSync(P.PlateYAxisName, aYcha, (int)param.BaseMoveSpeed);
                                if (!stepOk)
                                {
                                    result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_PlateY2MoveMotorFail);
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;
                            }

                            var gripperClampOU = _grippersComp.Axes.First(a => a.Name == P.GripperName);
                            if (Math.Abs(GetCurrentAxisPosition(gripperClampOU) - param.NAWidth) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new string[] { gripperClamp.AxisNAName }, true);
                                stepOk = _grippersComp.MoveAbsDoubleSync(P.GripperName, param.NAWidth, gripperClamp.GetAxisSpeed(), 0, 60);
                                if (!stepOk)
                                {
                                    result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_GripperClampOpenFail);
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;
                            }
                        }
                        else
                        {
                            // The direct path sets NA first and moves X and Y second, with no
                            // limit test before it.
                            var gripperClampOU = _grippersComp.Axes.First(a => a.Name == P.GripperName);
                            if (Math.Abs(GetCurrentAxisPosition(gripperClampOU) - param.NAWidth) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new string[] { gripperClamp.AxisNAName }, true);

                                stepOk = _grippersComp.MoveAbsDoubleSync(P.GripperName, param.NAWidth, gripperClamp.GetAxisSpeed(), 0, 60);
                                if (!stepOk)
                                {
                                    result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_GripperClampOpenFail);
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;
                            }

                            SetCurrentMoveAxisNames(new string[] { gripperClamp.AxisXName, gripperClamp.AxisYName }, true);
                            stepOk = _axesComp.MoveAbsDoubleSync(gripperClamp.AxisXName, gripperClamp.AxisYName, param.ObjectPositionX, param.ObjectPositionY, (int)param.BaseMoveSpeed);
                            if (!stepOk)
                            {
                                result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_NotMoveToLocation);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                    }
                    else //底层至底层
                    {
                        // The bottom-to-bottom branch for this model lowers the height, stops at
                        // the basket position if needed, sets NA, then moves to the target.
                        float zHeight = GetCurrentAxisPosition(_axesComp.Axes.First(a => a.Name == P.HeightAxisName));
                        if (zHeight > param.DropHeight && Math.Abs(zHeight - param.DropHeight) > 0.01)
                        {
                            SetCurrentMoveAxisNames(new string[] { P.HeightAxisName }, true);
                            stepOk = _axesComp.MoveAbsSingleSync(P.HeightAxisName, param.DropHeight, (int)param.BaseMoveSpeed);
                            if (!stepOk)
                            {
                                result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_PlateZMoveMotorFail2);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        var xAxis = (HXAxis)_axesComp.GetAxis(gripperClamp.AxisXName);
                        var yAxis = (HXAxis)_axesComp.GetAxis(gripperClamp.AxisYName);
                        bool xIsChange = GetCurrentAxisPosition(xAxis) - gripperClamp.GetBasketPosiX > 0.01f;
                        bool yIsChange = GetCurrentAxisPosition(yAxis) - gripperClamp.GetBasketPosiNA > 0.01f;
                        if (xIsChange || yIsChange)
                        {
                            SetCurrentMoveAxisNames(new string[] { gripperClamp.AxisXName, gripperClamp.AxisYName }, true);
                            stepOk = _axesComp.MoveAbsDoubleSync(gripperClamp.AxisXName, gripperClamp.AxisYName,
                                xIsChange ? gripperClamp.GetBasketPosiX : GetCurrentAxisPosition(xAxis),
                                yIsChange ? gripperClamp.GetBasketPosiNA : GetCurrentAxisPosition(yAxis),
                                100);
                            if (!stepOk)
                            {
                                result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_NotMoveToLocation);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        var gripperClampOU1 = _grippersComp.Axes.First(a => a.Name == P.GripperName);
                        if (Math.Abs(GetCurrentAxisPosition(gripperClampOU1) - param.NAWidth) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { gripperClamp.AxisNAName }, true);
                            stepOk = _grippersComp.MoveAbsDoubleSync(P.GripperName, param.NAWidth, gripperClamp.GetAxisSpeed(), 0, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_GripperClampOpenFail);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }


                        SetCurrentMoveAxisNames(new string[] { gripperClamp.AxisXName, gripperClamp.AxisYName }, true);
                        stepOk = _axesComp.MoveAbsDoubleSync(gripperClamp.AxisXName, gripperClamp.AxisYName, param.ObjectPositionX, param.ObjectPositionY, (int)param.BaseMoveSpeed);
                        if (!stepOk)
                        {
                            result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_NotMoveToLocation);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    // The shared tail for this model matches Choice: a two-stage or single
                    // half-speed rise, a gripper move to gripWidth, an in-hand check with false,
                    // then the return to DropHeight.
                    if (param.HigherOpenHeight - slowRiseSpan > slowRiseSpan)
                    {
                        SetCurrentMoveAxisNames(new string[] { P.HeightAxisName }, true);
                        stepOk = _axesComp.MoveAbsSingleSync(P.HeightAxisName, param.HigherOpenHeight - slowRiseSpan, (int)param.BaseMoveSpeed);
                        if (!stepOk)
                        {
                            result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_MoveHigherOpenHeightTooHigh1);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;

                        stepOk = _axesComp.MoveAbsSingleSync(P.HeightAxisName, param.HigherOpenHeight, (int)(param.BaseMoveSpeed * 0.5f));
                        if (!stepOk)
                        {
                            result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_MoveHigherOpenHeightTooHigh1);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    else
                    {
                        stepOk = _axesComp.MoveAbsSingleSync(P.HeightAxisName, param.HigherOpenHeight, (int)(param.BaseMoveSpeed * 0.5f));
                        if (!stepOk)
                        {
                            result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_MoveHigherOpenHeightTooHigh1);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    SetCurrentMoveAxisNamesOfGripper(new string[] { gripperClamp.ClampOpenAxisName }, true);
                    stepOk = _grippersComp.MoveAbsSingleSync(P.GripperName, gripWidth, (int)param.BaseMoveSpeed, 100f, 60);
                    if (!stepOk)
                    {
                        result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_MoveHigherOpenHeightTooHigh1);
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;

                    // A false return or exit false after the gripper has moved ends the call with
                    // CanNotFindPlateInGripper, before the height is lowered.
                    stepOk = _grippersComp.CheckObjectInHand(P.GripperName, false, ref exit, true);
                    if (!stepOk || !exit)
                    {
                        result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_CanNotFindPlateInGripper);
                        return result;
                    }

                    SetCurrentMoveAxisNames(new string[] { P.HeightAxisName }, true);
                    stepOk = _axesComp.MoveAbsSingleSync(P.HeightAxisName, param.DropHeight, (int)param.BaseMoveSpeed);
                    if (!stepOk)
                    {
                        result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_MoveHigherOpenHeightTooHigh1);
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                    #endregion
                }
                else if (Model == ModelType.Lite_Choice)
                {
                    #region Lite机台
                    // Lite_Choice has no deck branching and no NA step. It repeats the in-hand
                    // check with the second argument true after most motion stages, and once with
                    // false at the very end.
                    stepOk = _grippersComp.CheckObjectInHand(P.GripperName, true, ref exit, true);
                    if (!stepOk || !exit)
                    {
                        result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_CanNotFindPlateInGripper);
                        return result;
                    }

                    // The T height axis is brought to 0 only when its reading is positive and more
                    // than 0.01, as in X1.
                    HXAxis axisT = _axesComp.Axes.First(a => a.Name == T.HeightAxisName);
                    var tXHeight = GetCurrentAxisPosition(axisT);
                    if (tXHeight > 0 && Math.Abs(tXHeight) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { T.HeightAxisName }, true);
                        stepOk = _axesComp.MoveAbsSingleSync(T.HeightAxisName, 0, (int)param.BaseMoveSpeed);
                        if (!stepOk)
                        {
                            result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_PlacePlateMoveMotorFail);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // When P height has to come down to DropHeight, the hand is checked again
                    // right after that move. When no move is needed, this check is skipped.
                    HXAxis axisPPos = _axesComp.Axes.First(a => a.Name == P.HeightAxisName);
                    var pHeight = GetCurrentAxisPosition(axisPPos);
                    if (pHeight > param.DropHeight && Math.Abs(pHeight - param.DropHeight) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { P.HeightAxisName }, true);
                        stepOk = _axesComp.MoveAbsSingleSync(P.HeightAxisName, param.DropHeight, (int)param.BaseMoveSpeed);
                        if (!stepOk)
                        {
                            result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_PlateZMoveMotorFail2);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                        stepOk = _grippersComp.CheckObjectInHand(P.GripperName, true, ref exit, true);
                        if (!stepOk || !exit)
                        {
                            result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_CanNotFindPlateInGripper);
                            return result;
                        }
                    }

                    // X and Y travel together to the object position at BaseMoveSpeed, and the
                    // hand is checked again once they arrive.
                    SetCurrentMoveAxisNames(new string[] { gripperClamp.AxisXName, gripperClamp.AxisYName }, true);
                    stepOk = _axesComp.MoveAbsDoubleSync(gripperClamp.AxisXName, gripperClamp.AxisYName, param.ObjectPositionX, param.ObjectPositionY, (int)param.BaseMoveSpeed);
                    if (!stepOk)
                    {
                        result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_NotMoveToLocation);
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;

                    stepOk = _grippersComp.CheckObjectInHand(P.GripperName, true, ref exit, true);
                    if (!stepOk || !exit)
                    {
                        result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_CanNotFindPlateInGripper);
                        return result;
                    }

                    // Same two-stage rise as the other models; the 20-unit split only happens when
                    // HigherOpenHeight is above 40.
                    if (param.HigherOpenHeight - slowRiseSpan > slowRiseSpan)
                    {
                        SetCurrentMoveAxisNames(new string[] { P.HeightAxisName }, true);
                        stepOk = _axesComp.MoveAbsSingleSync(P.HeightAxisName, param.HigherOpenHeight - slowRiseSpan, (int)param.BaseMoveSpeed);
                        if (!stepOk)
                        {
                            result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_MoveHigherOpenHeightTooHigh1);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;

                        stepOk = _axesComp.MoveAbsSingleSync(P.HeightAxisName, param.HigherOpenHeight, (int)(param.BaseMoveSpeed * 0.5f));
                        if (!stepOk)
                        {
                            result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_MoveHigherOpenHeightTooHigh1);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    else
                    {
                        stepOk = _axesComp.MoveAbsSingleSync(P.HeightAxisName, param.HigherOpenHeight, (int)(param.BaseMoveSpeed * 0.5f));
                        if (!stepOk)
                        {
                            result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_MoveHigherOpenHeightTooHigh1);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // The hand is checked once more at the raised height, immediately before the
                    // gripper is driven to gripWidth.
                    stepOk = _grippersComp.CheckObjectInHand(P.GripperName, true, ref exit, true);
                    if (!stepOk || !exit)
                    {
                        result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_CanNotFindPlateInGripper);
                        return result;
                    }

                    SetCurrentMoveAxisNamesOfGripper(new string[] { gripperClamp.ClampOpenAxisName }, true);
                    stepOk = _grippersComp.MoveAbsSingleSync(P.GripperName, gripWidth, (int)param.BaseMoveSpeed, 100f, 60);
                    if (!stepOk)
                    {
                        result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_MoveHigherOpenHeightTooHigh1);
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;

                    // The P height returns to DropHeight before the final check, the reverse of
                    // the Choice order, where the check comes before lowering.
                    SetCurrentMoveAxisNames(new string[] { P.HeightAxisName }, true);
                    stepOk = _axesComp.MoveAbsSingleSync(P.HeightAxisName, param.DropHeight, (int)param.BaseMoveSpeed);
                    if (!stepOk)
                    {
                        result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_MoveHigherOpenHeightTooHigh1);
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;

                    // The final check uses false for the second argument and is the last step of
                    // this model block.
                    stepOk = _grippersComp.CheckObjectInHand(P.GripperName, false, ref exit, true);
                    if (!stepOk || !exit)
                    {
                        result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_CanNotFindPlateInGripper);
                        return result;
                    }
                    #endregion
                }
                else if (Model == ModelType.T200)
                {
                    #region T200机台
                    // T200 runs exactly the same sequence as Lite_Choice: T to 0, a conditional
                    // drop to DropHeight, XY, the rise, the gripper move to gripWidth, the
                    // lowering, and repeated hand checks.
                    stepOk = _grippersComp.CheckObjectInHand(P.GripperName, true, ref exit, true);
                    if (!stepOk || !exit)
                    {
                        result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_CanNotFindPlateInGripper);
                        return result;
                    }

                    HXAxis axisT = _axesComp.Axes.First(a => a.Name == T.HeightAxisName);
                    var tXHeight = GetCurrentAxisPosition(axisT);
                    if (tXHeight > 0 && Math.Abs(tXHeight) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { T.HeightAxisName }, true);
                        stepOk = _axesComp.MoveAbsSingleSync(T.HeightAxisName, 0, (int)param.BaseMoveSpeed);
                        if (!stepOk)
                        {
                            result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_PlacePlateMoveMotorFail);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // The in-hand check inside this block runs only when the height actually had
                    // to come down to DropHeight.
                    HXAxis axisP = _axesComp.Axes.First(a => a.Name == P.HeightAxisName);
                    var pHeight = GetCurrentAxisPosition(axisP);
                    if (pHeight > param.DropHeight && Math.Abs(pHeight - param.DropHeight) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { P.HeightAxisName }, true);
                        stepOk = _axesComp.MoveAbsSingleSync(P.HeightAxisName, param.DropHeight, (int)param.BaseMoveSpeed);
                        if (!stepOk)
                        {
                            result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_PlateZMoveMotorFail2);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                        stepOk = _grippersComp.CheckObjectInHand(P.GripperName, true, ref exit, true);
                        if (!stepOk || !exit)
                        {
                            result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_CanNotFindPlateInGripper);
                            return result;
                        }
                    }

                    SetCurrentMoveAxisNames(new string[] { gripperClamp.AxisXName, gripperClamp.AxisYName }, true);
                    stepOk = _axesComp.MoveAbsDoubleSync(gripperClamp.AxisXName, gripperClamp.AxisYName, param.ObjectPositionX, param.ObjectPositionY, (int)param.BaseMoveSpeed);
                    if (!stepOk)
                    {
                        result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_NotMoveToLocation);
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;

                    stepOk = _grippersComp.CheckObjectInHand(P.GripperName, true, ref exit, true);
                    if (!stepOk || !exit)
                    {
                        result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_CanNotFindPlateInGripper);
                        return result;
                    }

                    // The rise rule is the same as in the other blocks: split at HigherOpenHeight
                    // minus 20 when that is above 20, otherwise one half-speed move.
                    if (param.HigherOpenHeight - slowRiseSpan > slowRiseSpan)
                    {
                        SetCurrentMoveAxisNames(new string[] { P.HeightAxisName }, true);
                        stepOk = _axesComp.MoveAbsSingleSync(P.HeightAxisName, param.HigherOpenHeight - slowRiseSpan, (int)param.BaseMoveSpeed);
                        if (!stepOk)
                        {
                            result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_MoveHigherOpenHeightTooHigh1);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;

                        stepOk = _axesComp.MoveAbsSingleSync(P.HeightAxisName, param.HigherOpenHeight, (int)(param.BaseMoveSpeed * 0.5f));
                        if (!stepOk)
                        {
                            result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_MoveHigherOpenHeightTooHigh1);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    else
                    {
                        stepOk = _axesComp.MoveAbsSingleSync(P.HeightAxisName, param.HigherOpenHeight, (int)(param.BaseMoveSpeed * 0.5f));
                        if (!stepOk)
                        {
                            result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_MoveHigherOpenHeightTooHigh1);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // The last check with true happens at the raised height, before the gripper
                    // moves to gripWidth.
                    stepOk = _grippersComp.CheckObjectInHand(P.GripperName, true, ref exit, true);
                    if (!stepOk || !exit)
                    {
                        result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_CanNotFindPlateInGripper);
                        return result;
                    }

                    SetCurrentMoveAxisNamesOfGripper(new string[] { gripperClamp.ClampOpenAxisName }, true);
                    stepOk = _grippersComp.MoveAbsSingleSync(P.GripperName, gripWidth, (int)param.BaseMoveSpeed, 100f, 60);
                    if (!stepOk)
                    {
                        result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_MoveHigherOpenHeightTooHigh1);
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;

                    // This lowering comes before the final false check, matching the Lite_Choice
                    // order.
                    SetCurrentMoveAxisNames(new string[] { P.HeightAxisName }, true);
                    stepOk = _axesComp.MoveAbsSingleSync(P.HeightAxisName, param.DropHeight, (int)param.BaseMoveSpeed);
                    if (!stepOk)
                    {
                        result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_MoveHigherOpenHeightTooHigh1);
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;

                    stepOk = _grippersComp.CheckObjectInHand(P.GripperName, false, ref exit, true);
                    if (!stepOk || !exit)
                    {
                        result.AlarmInfo = LangResource.LoadMessage(MessageCode.Base_CanNotFindPlateInGripper);
                        return result;
                    }

                    #endregion
                }
                #endregion

                // This is the only place Success is set. A Model that matches none of the blocks
                // above also reaches it without moving any axis.
                result.Result = ResultType.Success;
                // isGriped is cleared only on this success path; any early return or exception
                // leaves it as it was.
                isGriped = false;
                return result;
            }
            catch (Exception ex)
            {
                // Any exception from the steps above, including First finding no axis with a name,
                // is reported as its full ToString text. Result stays Fail.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Cancelling the token ends the StopMachine task for every exit path: success,
                // early return, or exception.
                cancelToken.Cancel();
                // Wait is wrapped because a task cancelled before it started, or one that faulted,
                // makes Wait throw an AggregateException. That would otherwise replace the result
                // being returned.
                try
                {
                    if (stopTask != null)
                        stopTask.Wait();
                }
                catch (Exception)
                {
                }
                // The final result is serialized into the log after the stop task has ended, on
                // every exit, including a rejection by the first check.
                LogInfo(LangResource.LoadMessage(MessageCode.Base_PlacePlateResult, Job.Serialize(result)));
            }
        }
        #endregion
    }
}
