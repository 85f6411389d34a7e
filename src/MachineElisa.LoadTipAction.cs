/*
 * Runs one tip-loading sequence for a single arm and returns an HxResult that stays Fail unless
 * every step succeeds. The caller's parameters are copied, checked and rewritten into per-tip seat
 * heights. The method then lifts Z axes to a safe height, brings the rotary gripper, the tip hand
 * and the arm X/Z into their allowed ranges, and sets the tip disk. It moves to the target XY and
 * runs the pick-up pattern that OpType selects. A background task from LoadTipsFuncParam runs for
 * the whole sequence, and a second task may watch the gripper during the XY move; both share one
 * CancellationTokenSource that the finally block cancels.
 */
using DriverLibrary;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachineElisa : MachineBase
    {

        /// <summary>
        /// The sequence runs synchronously on the calling thread and returns at the first failed
        /// step. Every early return leaves Result as Fail with AlarmInfo set, and the finally block
        /// still runs for it. NoInlining keeps the JIT from inlining this method.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult LoadTip(LoadTipsMParamSH param)
        {
            // pa carries the parameters, the machine and the token source into the helper
            // delegates used below (GetTipPoint, TaskPro, WatchGripper and the axis predicates),
            // so it is filled before any of them run.
            MachineElisa.LoadTipsFuncParam pa = new MachineElisa.LoadTipsFuncParam();
            pa.param = param;
            pa.Machine = this;
            SetLanguage();
            // The result starts as Fail, and only the last step after the OpType branch sets
            // Success, so any return before that reports failure.
            HxResult result = new HxResult { Information = "E1000" + param.ToString(), Result = ResultType.Fail };
            bool stepOk = true;
            bool isHave = false;
            Task loadTipsTask = null;
            // One token source per call is shared by the background load task and the gripper
            // watcher, and it is cancelled in finally.
            pa.TokenSource = new CancellationTokenSource();
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            // The JSON round trip logs the request and gives pa.param a new object built from it.
            // The later rewrites of LoadTipMBias, TipOffset and TipSeats therefore do not change
            // the caller's instance.
            string json = JsonConvert.SerializeObject(pa.param);
            Info("LoadTip param:" + json);
            pa.param = JsonConvert.DeserializeObject<LoadTipsMParamSH>(json);
            // Height that the selected Z axes are lifted to before any arm travel.
            pa.LoadTipsSafeZ = 45f;
            // These are filled through ref by each CheckSafeMoveZ call and reused across steps, so
            // each check overwrites the outputs of the previous one.
            bool isSafe = false;
            List<int> clampIds = null;
            bool oilSprayerIsUp = false;
            float[] posZ = null;
            List<string> tipNamesNotHave = null;
            try
            {
                // Preconditions are checked in order: connected, initialized, homed and not in
                // emergency stop. The first one that fails sets the alarm text, and nothing moves.
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = LanguageManager.GetValue("NooInit");
                    return result;
                }
                if (!isHome)
                {
                    result.AlarmInfo = LanguageManager.GetValue("Nohome");
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = LanguageManager.GetValue("ProgramIsEmg");
                    return result;
                }

                // FindIndex is zero-based and returns -1 when ArmId is not listed, so the +1 makes
                // index 1-based and gives 0 for an unknown arm. For example, ArmIds {3,5} with
                // ArmId 5 gives index 2.
                int index = ArmIds.FindIndex(delegate (int i) { return i == pa.param.ArmId; }) + 1;
                pa.axis = _axesComp.GetAxisSetIndex(index);
                // Rejects an arm that has no axis set or whose index is past the configured
                // ArmNum.
                if (pa.axis is null || index > ArmNum)
                {
                    result.AlarmInfo = LanguageManager.GetValue("ArmIdError");
                    return result;
                }

                // TipIndexes must be non-empty, all positive and unique, because they are used as
                // 1-based positions into the Z list. For example, {1,2,2} and {0,1} are both
                // rejected.
                if (pa.param.TipIndexes.Length == 0 || pa.param.TipIndexes.Any(i => i <= 0) || pa.param.TipIndexes.Distinct().Count() != pa.param.TipIndexes.Length)
                {
                    result.AlarmInfo = LanguageManager.GetValue("TipNameIndex0ParaError");
                    return result;
                }
                // TipIndex1 is the Z target after loading, so it must not exceed the lowest seat.
                // This check sees the caller's TipSeats, before they are replaced below.
                if (pa.param.TipIndex1 > pa.param.TipSeats.Min())
                {
                    result.AlarmInfo = LanguageManager.GetValue("TipCountOver");
                    return result;
                }

                // SeatGap later becomes the tip disk target position, and values below 9 are
                // refused.
                if (pa.param.SeatGap < 9)
                {
                    result.AlarmInfo = LanguageManager.GetValue("TipNameIndex0ParaError") + LanguageManager.GetValue("SeatGapMustMore9");
                    return result;
                }
                // This check sees the caller's LoadTipMBias. The value actually used later is the
                // mean computed from the tip points below.
                if (pa.param.OpType == 1 && pa.param.LoadTipMBias == 0)
                {
                    result.AlarmInfo = LanguageManager.GetValue("TipNameIndex0ParaError") + LanguageManager.GetValue("LoadTipMBiasWar");
                    return result;
                }
                // axisPos is assigned from the caller's XY bias and first seat before the tip
                // points are computed.
                pa.axisPos = new Point3D(pa.param.XBias, pa.param.YBias, pa.param.TipSeats[0], 0);
                // From here TipSeats holds one Z per requested tip in TipIndexes order, TipOffset
                // holds the first of them, and LoadTipMBias holds their mean. For example, Z
                // values 120 and 121 give TipSeats {120,121}, TipOffset 120 and LoadTipMBias
                // 120.5.
                Point3D[] pts = pa.param.TipIndexes.Select(pa.GetTipPoint).ToArray();
                pa.param.LoadTipMBias = (float)pts.Average(p => p.Z);
                pa.param.TipOffset = pts[0].Z;
                pa.param.TipSeats = pts.Select(p => p.Z).ToArray();
                Info("Order of tip placement：" + JsonConvert.SerializeObject(pa.param));

                // X and Y are range-checked on their own first. The Z entries are added
                // afterwards, so the tip check covers X, Y and both Z targets.
                List<AxisPos> axisPoses = new List<AxisPos>();
                axisPoses.Add(new AxisPos(pa.axis.XAxis, pa.param.XBias));
                axisPoses.Add(new AxisPos(pa.axis.YAxis, pa.param.YBias));
                // The helper hands back a replacement result through out, and on false that result
                // is returned as is.
                if (!CheckAxisPosIsInRange(axisPoses, result, out result)) return result;
                TwoPositionMode(axisPoses);
                // Zs is indexed with TipIndexes[0]-1, so tip indexes are 1-based. Only the first
                // tip's Z axis is checked, against the highest seat and against TipIndex1.
                axisPoses.Add(new AxisPos(pa.axis.Zs[pa.param.TipIndexes[0] - 1], pa.param.TipSeats.Max()));
                axisPoses.Add(new AxisPos(pa.axis.Zs[pa.param.TipIndexes[0] - 1], pa.param.TipIndex1));
                if (!CheckTipPosIsInRange(axisPoses, result, out result)) return result;

                // tipNames is a lazy query, so every later use re-runs GetTipName over TipIndexes.
                // Its order matches TipSeats.
                IEnumerable<string> tipNames = pa.param.TipIndexes.Select(pa.GetTipName);
                // Confirms the requested tips are present in the mound before any motion. The
                // later calls pass true, after loading.
                stepOk = _tipsComp.CheckTipMound(tipNames, false, ref isHave, ref tipNamesNotHave);
                if (stepOk == false || isHave == false)
                {
                    result.AlarmInfo = LanguageManager.GetValue("TipMoundIsNotHave") + LanguageManager.GetValue("TipNameIndex0InvalidParaError") + string.Join(LanguageManager.GetValue("TipNameIndex0InvalidParaError1"), tipNamesNotHave);
                    return result;
                }

                // The background task starts only after all checks have passed and runs until
                // finally cancels the token. Nothing here reads its result.
                loadTipsTask = Task.Factory.StartNew(pa.TaskPro, pa.TokenSource.Token);
                List<HXAxis> axis_z = pa.axis.Zs.Select(pa.GetZAxis).ToList();
                // Only the Z axes that NeedSafeMove selects are lifted to LoadTipsSafeZ, and the
                // lift is skipped when none are selected.
                List<HXAxis> safeAxis = axis_z.FindAll(pa.NeedSafeMove);
                IEnumerable<string> safeAxisName = safeAxis.Select(pa.GetAxisName);

                //安全隔板 Z
                if (safeAxis.Count() > 0)
                {
                    // If CheckSafeMoveZ reports that the selected axes can move alone, only they
                    // go to 45. Otherwise every tip of the arm is raised to 45 together.
                    _tipsComp.CheckSafeMoveZ(safeAxisName, Enumerable.Repeat(pa.LoadTipsSafeZ, safeAxis.Count()).ToArray(), ref isSafe, ref clampIds, ref oilSprayerIsUp, ref posZ);
                    if (isSafe)
                    {
                        SetCurrentMoveTipNames(safeAxisName, true);
                        stepOk = _tipsComp.MoveAbsZ(safeAxisName, Enumerable.Repeat(pa.LoadTipsSafeZ, safeAxis.Count()).ToArray(), 100);
                    }
                    else
                    {
                        SetCurrentMoveTipNames(pa.axis.TipNames, true);
                        stepOk = _tipsComp.MoveAbsZ(pa.axis.TipNames, Enumerable.Repeat(pa.LoadTipsSafeZ, pa.axis.TipNames.Count()).ToArray(), 100);
                    }
                    if (!stepOk)
                    {
                        result.AlarmInfo = LanguageManager.GetValue("MoveZSafeZFail");
                        return result;
                    }
                    // Each motion step is followed by this check. When it returns false, the
                    // sequence stops with the result it produced.
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                //抓手 转
                HXAxis gripperAxis = _grippersComp.Axes.First(pa.IsLoadTipGripperAxis);
                // SourcePos records the load-tip gripper position before any gripper move, and it
                // is compared with PosY later.
                float SourcePos = gripperAxis.Pos, ArmSourcePos = _axesComp.Axes.First(pa.IsRotaryAxis).Pos;
                // A rotary position above 0.01 sends the rotary valve gripper to 0 first. Zero or
                // negative positions leave it where it is.
                if (ArmSourcePos > 0 && Math.Abs(ArmSourcePos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { pa.axis.RotaryTipDiskValveGripperName }, true);
                    stepOk = MoveAbsGripper(_axesComp, pa.axis.RotaryTipDiskValveGripperName, 0, 100, true, 60);
                    if (!stepOk)
                    {
                        result.AlarmInfo = LanguageManager.GetValue("WashGripperIsNotFindOrIsFail");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                HXGripper tipHandGripper = (HXGripper)_grippersComp.GetAxis(pa.axis.TipHandName);
                HXAxis axisGripper = _grippersComp.Axes.First(pa.IsTipHandAxis);
                // The loose test depends on ClampStatus. For status 3 a position below DefaultPos
                // counts as loose; for any other status a position above it does.
                bool isLoose = tipHandGripper.ClampStatus == 3 ? axisGripper.Pos < tipHandGripper.DefaultPos : axisGripper.Pos > tipHandGripper.DefaultPos;//抓手 异常状态判断

                //手爪操作
                HXAxis armX = _axesComp.GetAxis(pa.axis.XAxis);
                HXAxis armZ = _axesComp.GetAxis(pa.axis.ZAxis);
                // Each _Over flag is true when a value exceeds the tip hand's limit by more than
                // 0.01. Each _Little flag is true when a value is no more than 0.01 above the
                // minimum, so a value equal to Min counts as too small. For example, Min 20 with
                // arm X at 20.005 sets armX_Little.
                bool biasX_Over = pa.param.XBias - tipHandGripper.PosX > 0.01f, armX_Over = armX.Pos - tipHandGripper.PosX > 0.01f, armZ_Over = armZ.Pos - tipHandGripper.PosZ > 0.01f;
                bool biasX_Little = pa.param.XBias - tipHandGripper.Min < 0.01f, armX_Little = armX.Pos - tipHandGripper.Min < 0.01f, armZ_Little = armZ.Pos - tipHandGripper.MinZ < 0.01f;
                // The gripper and arm correction runs only when the gripper is loose or one of
                // XBias, arm X or arm Z is outside the tip hand's limits.
                if (isLoose || biasX_Over || armX_Over || armZ_Over || biasX_Little || armX_Little || armZ_Little)
                {
                    // When isGriped is false and the hand reports an object, a tip disk axis more
                    // than 0.1 from 0 is sent back to 0 before the arm moves.
                    if (!isGriped)
                    {
                        stepOk = _grippersComp.CheckObjectInHand(pa.axis.TipHandName, false, ref isHave, true);
                        if (stepOk && isHave)
                        {
                            HXAxis tipDiskAxis = _grippersComp.Axes.First(pa.IsTipDiskAxis);
                            if (Math.Abs(tipDiskAxis.Pos) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new string[] { pa.axis.TipDiskGripperName }, true);
                                stepOk = MoveAbsGripper(_grippersComp, pa.axis.TipHandName, 0, 100, 30f, 10);
                                if (!stepOk)
                                {
                                    result.AlarmInfo = LanguageManager.GetValue("ChangeNozzleGripperIsNotFindOrIsFail");
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            }
                        }
                    }

                    if (armX_Over || armZ_Over || armX_Little || armZ_Little)
                    {
                        SetCurrentMoveAxisNames(new string[] { pa.axis.XAxis, pa.axis.ZAxis }, true);
                        // Each coordinate is clamped on its own. A value above the limit goes to
                        // PosX or PosZ, one at or under the minimum goes to Min or MinZ, and
                        // otherwise it stays. For example, arm X at 300 with PosX 250 and arm Z in
                        // range moves X to 250 and leaves Z unchanged.
                        stepOk = MoveAbsXY(_axesComp, pa.axis.XAxis, pa.axis.ZAxis, armX_Over ? tipHandGripper.PosX : armX_Little ? tipHandGripper.Min : armX.Pos, armZ_Over ? tipHandGripper.PosZ : armZ_Little ? tipHandGripper.MinZ : armZ.Pos, 100, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = LanguageManager.GetValue("Gripper_ZmoveToWashPos");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    // The tip hand moves to PosY only if the loose or XBias condition held and its
                    // starting position differs from PosY by more than 0.1.
                    if (isLoose || biasX_Over || biasX_Little)
                    {
                        if (Math.Abs(SourcePos - tipHandGripper.PosY) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { pa.axis.AsepricOpenGripperName }, true);
                            stepOk = MoveAbsGripper(_grippersComp, pa.axis.TipHandName, tipHandGripper.PosY, 100, 0f, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = LanguageManager.GetValue("TipAsepricErrISNotFindOrIsFail");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }
                }

                //调针盘位置
                float tmpZ = pa.param.SeatGap;
                // SeatGap is the target for the tip disk axis. A move is issued only when the
                // current position is more than 0.01 away.
                float posTZ = (float)_tipsComp.CurrentAxisStatus(pa.axis.TipDiskName).Pos;
                if (Math.Abs(posTZ - tmpZ) > 0.01)
                {
                    stepOk = _tipsComp.MoveAbsZ(tmpZ, 100);
                    if (!stepOk)
                    {
                        result.AlarmInfo = LanguageManager.GetValue("LoadTipPosMError");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }


                SetCurrentMoveAxisNames(new string[] { }, true);


                //Tip_XYZ轴移动，开多线程监听抓手脱落状态，发生抓手脱落立即触发报警
                Task<bool> watchGripperTask = null;
                // safeAxis is reused for the axes that NeedWatchGripper selects. The watcher
                // starts only for such axes and only when X or Y is more than 100 from its target,
                // for example X at 50 with XBias 200.
                safeAxis = axis_z.FindAll(pa.NeedWatchGripper);
                if (safeAxis.Count() > 0)
                {
                    float x = _axesComp.GetAxis(pa.axis.XAxis).Pos;
                    float y = _axesComp.GetAxis(pa.axis.YAxis).Pos;
                    if (Math.Abs(x - pa.param.XBias) > 100 || Math.Abs(y - pa.param.YBias) > 100)
                    {
                        SetCurrentMoveTipNames(pa.axis.TipNames, false);
                        // The watcher shares pa's token, so the cancel in finally also signals it.
                        // It is started here and runs while the XY move below blocks.
                        watchGripperTask = new Task<bool>(pa.WatchGripper, pa.TokenSource.Token);
                        watchGripperTask.Start();
                    }
                }

                SetCurrentMoveAxisNames(new string[] { pa.axis.XAxis, pa.axis.YAxis }, false);
                stepOk = MoveAbsXY(_axesComp, pa.axis.XAxis, pa.axis.YAxis, pa.param.XBias, pa.param.YBias, 100, true);
                if (!stepOk)
                {
                    result.AlarmInfo = LanguageManager.GetValue("LoadTipPosXYError");
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                // The watcher is awaited only after the XY move has finished and the interrupt
                // check has passed. A false result means the gripper was reported lost during
                // travel.
                if (watchGripperTask != null)
                {
                    watchGripperTask.Wait();
                    if (watchGripperTask.Result == false)
                    {
                        result.AlarmInfo = LanguageManager.GetValue("TipManipulatorIsDePg");
                        return result;
                    }
                }

                // OpType picks the pick-up pattern. 0 is refused, and 1 to 3 each lower, load and
                // lift. Any other value skips every branch and reaches Success after only the XY
                // positioning.
                if (pa.param.OpType == 0)
                {
                    result.AlarmInfo = LanguageManager.GetValue("TipLoadOpTypeError");
                    return result;
                }
                else if (pa.param.OpType == 1)
                {
                    // Pattern 1 pre-positions each tip 10 below its seat and runs LoadTip with the
                    // mean bias truncated to int and a target 20 below the first seat. It then
                    // lifts to TipIndex1 and checks the mound again. For example, seats {120,121}
                    // give pre-positions {110,111}, bias 120 and target 100.
                    float offset = 10f;
                    _tipsComp.CheckSafeMoveZ(tipNames, pa.param.TipSeats.Select(s => s - offset).ToArray(), ref isSafe, ref clampIds, ref oilSprayerIsUp, ref posZ);
                    if (isSafe)
                    {
                        SetCurrentMoveTipNames(tipNames, true);
                        stepOk = _tipsComp.MoveAbsZ(tipNames, pa.param.TipSeats.Select(s => s - offset).ToArray(), 100);
                    }
                    else if (oilSprayerIsUp)
                    {
                        // When the selected tips cannot move alone but oilSprayerIsUp is set, all
                        // of the arm's tips move to the posZ values that CheckSafeMoveZ returned,
                        // not to the requested heights.
                        SetCurrentMoveTipNames(pa.axis.TipNames, true);
                        stepOk = _tipsComp.MoveAbsZ(pa.axis.TipNames, posZ, 100);
                    }
                    else
                    {
                        result.AlarmInfo = LanguageManager.GetValue("MoveZSafeZFail") + "," + LanguageManager.GetValue("SpecialTipStationSecurity");
                        return result;
                    }
                    if (!stepOk)
                    {
                        result.AlarmInfo = LanguageManager.GetValue("SpecialTipStationSecurity");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    offset = 20f;
                    SetCurrentMoveTipNames(tipNames, true);
                    stepOk = _tipsComp.LoadTip(tipNames, 0, 0, (int)pa.param.LoadTipMBias, pa.param.TipSeats[0] - offset);
                    if (!stepOk)
                    {
                        result.AlarmInfo = LanguageManager.GetValue("SpecialTipStationSecurity");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    // After loading, the tips are lifted to TipIndex1. If they cannot move alone
                    // but oilSprayerIsUp is set, the whole arm's tips go there together.
                    _tipsComp.CheckSafeMoveZ(tipNames, Enumerable.Repeat(pa.param.TipIndex1, tipNames.Count()).ToArray(), ref isSafe, ref clampIds, ref oilSprayerIsUp, ref posZ);
                    if (isSafe)
                    {
                        SetCurrentMoveTipNames(tipNames, true);
                        stepOk = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(pa.param.TipIndex1, tipNames.Count()).ToArray(), 100);
                    }
                    else if (oilSprayerIsUp)
                    {
                        SetCurrentMoveTipNames(pa.axis.TipNames, true);
                        stepOk = _tipsComp.MoveAbsZ(pa.axis.TipNames, Enumerable.Repeat(pa.param.TipIndex1, pa.axis.TipNames.Length).ToArray(), 100);
                    }
                    else
                    {
                        result.AlarmInfo = LanguageManager.GetValue("MoveZSafeZFail");
                        return result;
                    }
                    if (!stepOk)
                    {
                        result.AlarmInfo = LanguageManager.GetValue("MoveZSafeZFail");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    SetCurrentMoveTipNames(null, true);
                    // The second mound check, with true, confirms the tips after loading. It
                    // reports failures with the same alarm text as the first check.
                    stepOk = _tipsComp.CheckTipMound(tipNames, true, ref isHave, ref tipNamesNotHave);
                    if (stepOk == false || isHave == false)
                    {
                        result.AlarmInfo = LanguageManager.GetValue("TipMoundIsNotHave") + LanguageManager.GetValue("TipNameIndex0InvalidParaError") + string.Join(LanguageManager.GetValue("TipNameIndex0InvalidParaError1"), tipNamesNotHave);
                        return result;
                    }
                }
                else if (pa.param.OpType == 2)
                {
                    // Pattern 2 sends each selected Z to 0, waits 3 s, then lifts to TipIndex1. It
                    // calls no LoadTip and runs no mound check, and no interrupt check follows the
                    // final lift.
                    _tipsComp.CheckSafeMoveZ(tipNames, pa.param.TipSeats.Select(x => 0f).ToArray(), ref isSafe, ref clampIds, ref oilSprayerIsUp, ref posZ);
                    if (isSafe)
                    {
                        SetCurrentMoveTipNames(tipNames, true);
                        stepOk = _tipsComp.MoveAbsZ(tipNames, pa.param.TipSeats.Select(x => 0f).ToArray(), 100);
                    }
                    else if (oilSprayerIsUp)
                    {
                        SetCurrentMoveTipNames(pa.axis.TipNames, true);
                        stepOk = _tipsComp.MoveAbsZ(pa.axis.TipNames, posZ, 100);
                    }
                    else
                    {
                        result.AlarmInfo = LanguageManager.GetValue("MoveZSafeZFail") + "," + LanguageManager.GetValue("BioprofessionalRobotSecurity");
                        return result;
                    }
                    if (!stepOk)
                    {
                        result.AlarmInfo = LanguageManager.GetValue("MoveZSafeZFail");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    // The fixed 3000 ms pause blocks the calling thread between the lowering and
                    // the lift.
                    Thread.Sleep(3000);
                    _tipsComp.CheckSafeMoveZ(tipNames, Enumerable.Repeat(pa.param.TipIndex1, tipNames.Count()).ToArray(), ref isSafe, ref clampIds, ref oilSprayerIsUp, ref posZ);
                    if (isSafe)
                    {
                        SetCurrentMoveTipNames(tipNames, true);
                        stepOk = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(pa.param.TipIndex1, tipNames.Count()).ToArray(), 100);
                    }
                    else if (oilSprayerIsUp)
                    {
                        SetCurrentMoveTipNames(pa.axis.TipNames, true);
                        stepOk = _tipsComp.MoveAbsZ(pa.axis.TipNames, Enumerable.Repeat(pa.param.TipIndex1, pa.axis.TipNames.Length).ToArray(), 100);
                    }
                    else
                    {
                        result.AlarmInfo = LanguageManager.GetValue("MoveZSafeZFail");
                        return result;
                    }
                    if (!stepOk)
                    {
                        result.AlarmInfo = LanguageManager.GetValue("MoveZSafeZFail");
                        return result;
                    }
                }
                else if (pa.param.OpType == 3)
                {
                    // Pattern 3 pre-positions 15 below each seat. It passes the per-tip TipSeats
                    // array to LoadTip instead of the mean bias, still with a target 20 below the
                    // first seat.
                    float offset = 15f;
                    _tipsComp.CheckSafeMoveZ(tipNames, pa.param.TipSeats.Select(s => s - offset).ToArray(), ref isSafe, ref clampIds, ref oilSprayerIsUp, ref posZ);
                    if (isSafe)
                    {
                        SetCurrentMoveTipNames(tipNames, true);
                        stepOk = _tipsComp.MoveAbsZ(tipNames, pa.param.TipSeats.Select(s => s - offset).ToArray(), 100);
                    }
                    else if (oilSprayerIsUp)
                    {
                        SetCurrentMoveTipNames(pa.axis.TipNames, true);
                        stepOk = _tipsComp.MoveAbsZ(pa.axis.TipNames, posZ, 100);
                    }
                    else
                    {
                        result.AlarmInfo = LanguageManager.GetValue("MoveZSafeZFail") + "," + LanguageManager.GetValue("RollOilNozzleNotRetract");
                        return result;
                    }
                    if (!stepOk)
                    {
                        result.AlarmInfo = LanguageManager.GetValue("MoveZSafeZFail");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    offset = 20f;
                    SetCurrentMoveTipNames(tipNames, true);
                    stepOk = _tipsComp.LoadTip(tipNames, pa.param.TipSeats, 0, 0, pa.param.TipSeats[0] - offset);
                    if (!stepOk)
                    {
                        result.AlarmInfo = LanguageManager.GetValue("MoveZSafeZFail");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    _tipsComp.CheckSafeMoveZ(tipNames, Enumerable.Repeat(pa.param.TipIndex1, tipNames.Count()).ToArray(), ref isSafe, ref clampIds, ref oilSprayerIsUp, ref posZ);
                    if (isSafe)
                    {
                        SetCurrentMoveTipNames(tipNames, true);
                        stepOk = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(pa.param.TipIndex1, tipNames.Count()).ToArray(), 100);
                    }
                    else if (oilSprayerIsUp)
                    {
                        SetCurrentMoveTipNames(pa.axis.TipNames, true);
                        stepOk = _tipsComp.MoveAbsZ(pa.axis.TipNames, Enumerable.Repeat(pa.param.TipIndex1, pa.axis.TipNames.Length).ToArray(), 100);
                    }
                    else
                    {
                        result.AlarmInfo = LanguageManager.GetValue("MoveZSafeZFail");
                        return result;
                    }
                    if (!stepOk)
                    {
                        result.AlarmInfo = LanguageManager.GetValue("MoveZSafeZFail");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    SetCurrentMoveTipNames(null, true);
                    stepOk = _tipsComp.CheckTipMound(tipNames, true, ref isHave, ref tipNamesNotHave);
                    if (stepOk == false || isHave == false)
                    {
                        // Only this pattern reports a failed check with TipLoadStatusAbnormal and
                        // with the missing names mapped through GetMissingTipName. The summary
                        // gets its own copy of the Details list.
                        List<string> missingTipNames = tipNamesNotHave.Select(pa.GetMissingTipName).ToList();
                        result.AlarmInfo = LanguageManager.GetValue("TipLoadFail") + LanguageManager.GetValue("TipNameIndex0InvalidParaError1") + string.Join(LanguageManager.GetValue("TipNameIndex0InvalidParaError1"), missingTipNames);
                        result.AlarmCode = AlarmCodeType.TipLoadStatusAbnormal;
                        result.Details = missingTipNames;
                        result.AlarmCollection.Add(new AlarmSummarize { AlarmCode = result.AlarmCode, AlarmInfo = result.AlarmInfo, Details = new List<string>(result.Details) });
                        return result;
                    }
                }

                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception ex)
            {
                // Any exception becomes the alarm text, including its stack trace, and Result
                // stays Fail.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // This runs on every exit, including the early returns, and signals cancellation
                // to both tasks created with this token.
                pa.TokenSource.Cancel();//通知取消任务
                try
                {
                    if (loadTipsTask != null)
                    {
                        // Waiting ensures the background task has ended before the method returns.
                        // Exceptions from Wait, such as the AggregateException from a cancelled
                        // task, are discarded.
                        loadTipsTask.Wait();
                    }
                }
                catch (Exception) { }
                // The final result, success or failure, is logged once the background task has
                // ended.
                Info("register:AddTip:" + JsonConvert.SerializeObject(result));
            }
        }
    }
}
