/*
 * Runs one dispense command on a pipetting arm, from parameter checks to the final retract. It
 * checks machine state and the request, converts the well coordinates into per-channel axis
 * targets, and range-checks those targets. It then clears the arm Z, the gripper and the tips out
 * of the way and moves the tips over the well. Next come optional liquid detection with retries
 * and fallback heights, the dispense at one or more points, an air-pressure check, mixing,
 * touch-off, and the retract to SafeZ. One HxResult is shared by every step: a step that fails
 * returns it at once, and an interrupt check follows most moves. A background monitor task runs
 * during the hardware part and is stopped in the finally block, which also logs the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using Newtonsoft.Json;
using DriverLibrary;
using DriverManager;
using Newtonsoft.Json.Linq;
using System.Threading;
using System.Threading.Tasks;


namespace DriverLib.Engine
{
    public partial class MachineNucleicAcid_2 : MachineBase
    {
        /// <summary>
        /// NoInlining stops the runtime from inlining this method into its callers, so it always
        /// runs as its own call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Dispense(DispenseMParamSH param)
        {
            #region 前处理

            // This runs before the first SR.Get text lookup below, so every message built in this
            // method comes after it.
            SetLanguage();

            // res is passed into and back out of CheckAxisPosIsInRange, CheckTipPosIsInRange and
            // CheckAndResponseInterruptSignal through out parameters. Later steps keep working on
            // whatever instance those calls hand back.
            var res = new HxResult();
            // The information text is the dispense label followed by the command index. For
            // example, CommandIndex 7 gives that label with "7" appended.
            res.Information = SR.Get(SRID.Dispense_Info) + param.CommandIndex.ToString();
            // The result starts as Fail. Every early return below reports failure unless a later
            // step sets it otherwise. Success is set only at the very end.
            res.Result = ResultType.Fail;

            // result always holds the return of the most recent hardware call. The success test at
            // the end reads it, so the last call made decides the outcome.
            bool result = false;
            // isOk receives the secondary verdict that the tip-mount and object-in-hand checks
            // return through out parameters.
            bool isOk = false;
            // isTimeout is set by every IsMoveStop wait. A timeout fails the step even when
            // IsMoveStop itself returns true.
            bool isTimeout = false;
            // alarmCodes is filled by detection, dispense and aspirate calls, with one code per
            // tip in the order the tip names were passed.
            AlarmCodeType[] alarmCodes = null;
            // The task stays null until the tip-mount check passes. An early return before that
            // point leaves nothing for the finally block to wait on.
            Task monitorTask = null;
            List<string> tipMoundInfo = null;
            // pressures is filled only by the air-pressure polling loop, with one reading per tip
            // in tipNames.
            float[] pressures = null;
            // The token from this source is shared with the monitor task. Cancelling it in the
            // finally block is what ends the monitor.
            var cts = new CancellationTokenSource();

            // This clears any interrupt left over from an earlier command. Otherwise the first
            // CheckAndResponseInterruptSignal call could stop this run straight away.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            string json = JsonConvert.SerializeObject(param);
            LogHelper.WriteLog(json);
            // The JSON round trip gives a separate copy of the parameters. The method later
            // overwrites X, Y, DispenseZ and ChannelCount, and those changes stay off the caller's
            // object. The serialized text is also logged as the incoming request.
            param = JsonConvert.DeserializeObject<DispenseMParamSH>(json);
            // RunState is set on the copy only, so the caller never sees it. It appears in the
            // converted parameters that are logged after the position calculation.
            param.RunState = 1;

            #endregion
            // Every return inside this try, early or final, passes through the finally block. So
            // the monitor is stopped and the result is logged on every path.
            try
            {
                #region 参数检查

                // The machine-state checks run in a fixed order: connection, then initialization,
                // then homing, then emergency stop. The first one that fails supplies the alarm
                // text.
                if (!Connected)
                {
                    res.AlarmInfo = GetConnectInfo();
                    return res;
                }

                if (!isInitialize)
                {
                    res.AlarmInfo = SR.Get(SRID.Machine_UnInit);
                    return res;
                }

                if (!isHome)
                {
                    res.AlarmInfo = SR.Get(SRID.Machine_UnHomed);
                    return res;
                }

                if (isEMGStop)
                {
                    res.AlarmInfo = SR.Get(SRID.Machine_ESC);
                    return res;
                }

                // ArmIds is searched for the requested arm and the position is made 1-based. An
                // unknown arm gives FindIndex -1, which becomes 0, so the lookup and the ArmNum
                // check below must reject it.
                int armIndex = ArmIds.FindIndex(option => option == (int)param.ArmId) + 1;
                AxisSet axis = _axesComp.GetAxisGroup(armIndex);
                // Example: with ArmIds {3, 5} and ArmId 5, FindIndex gives 1 and armIndex becomes
                // 2. That passes only if a group exists for index 2 and ArmNum is at least 2.
                if (axis == null || armIndex > ArmNum)
                {
                    res.AlarmInfo = SR.Get(SRID.Param_Error);
                    return res;
                }

                // Only the first entry of Volumes is tested for sign here. An empty Volumes array
                // makes this line throw, and the catch block then reports the exception text.
                if (param.Volumes[0] < 0f || param.LeadingAirGap < 0f || param.TrailingAirGap < 0f || param.MixVolume < 0f)
                {
                    res.AlarmInfo = SR.Get(SRID.Dispense_VolumeError);
                    return res;
                }

                // These arrays are sized from the listed channels.
                // ChannelCount is only reset from Channels.Length further down.
                float[] totalVolumes = new float[param.Channels.Length];
                float[] airVolumes = new float[param.Channels.Length];
                // Channel numbers are 1-based, so tip N is TipNames[N - 1]. The same mapping is
                // used for ZAxisNames and YAxisNames throughout.
                float[] currentVolumes = param.Channels.Select((tip, index) => _tipsComp.GetTip(axis.TipNames[tip - 1]).CurrentVolume).ToArray();

                // In empty-tip mode the whole current content of each tip counts as the volume to
                // expel. Air gaps and Volumes are then ignored for the capacity check.
                if (param.IsEmptyTip)
                {
                    // The copy length is the channel count, which matches the length of
                    // currentVolumes because that array was projected from Channels.
                    Array.Copy(currentVolumes, totalVolumes, param.Channels.Length);
                    // airVolumes gets the same copy. In empty-tip mode, though, the dispense step
                    // reads each tip's volume directly and does not use airVolumes.
                    Array.Copy(currentVolumes, airVolumes, param.Channels.Length);
                }
                else
                {
                    // The two gap flags are independent. If both are set, each channel's air
                    // volume is LeadingAirGap plus TrailingAirGap, and if neither is set it stays
                    // 0.
                    if (param.IsLeadingAirGap)
                        airVolumes = airVolumes.Select(it => it + param.LeadingAirGap).ToArray();
                    if (param.IsTrailingAirGap)
                        airVolumes = airVolumes.Select(it => it + param.TrailingAirGap).ToArray();
                    // Each channel's total is its air gaps plus its own volume. Example: leading
                    // gap 5, trailing gap 10 and volume 100 give 115, which is compared with that
                    // tip's MaxVolume.
                    totalVolumes = airVolumes.Select((it, index) => it + param.Volumes[index]).ToArray();
                }

                // Only channels over their tip's capacity are kept. The report lists 1-based
                // position, total and maximum for each.
                var overVolumes = totalVolumes
                    .Where((it, index) => it > _tipsComp.GetTip(axis.TipNames[param.Channels[index] - 1]).MaxVolume)
                    .Select((it, index) => new
                    {
                        Volume = it,
                        MaxVolume = _tipsComp.GetTip(axis.TipNames[param.Channels[index] - 1]).MaxVolume,
                        Index = index
                    }).ToList();

                //检测超出枪头容量的通道
                if (overVolumes.Any())
                {
                    // The message lists only the channels that failed the capacity test. Nothing
                    // moves before this return.
                    var sb = new StringBuilder();
                    // Each entry is formatted as "index:volume/max" followed by a space, e.g.
                    // "2:1100/1000 ".
                    overVolumes.ForEach(it => sb.AppendFormat("{0}:{1}/{2} ", it.Index + 1, it.Volume, it.MaxVolume));
                    // The list keeps the trailing space from the format string. For example,
                    // "2:1100/1000 " is appended directly after the localized text.
                    res.AlarmInfo = SR.Get(SRID.Tip_VolumeOutOfRange) + sb.ToString();
                    return res;
                }

                // Larger Z is deeper on this machine. Lowering tips moves them to larger Z, and
                // the depth below is maxZ - liquidZ. So SafeZ must not exceed the shallowest
                // dispense height.
                if (param.SafeZ > param.DispenseZ.Min())
                {
                    // This rejects the request before any motion. A SafeZ deeper than any dispense
                    // height would otherwise make the safe retract push that tip downward.
                    res.AlarmInfo = SR.Get(SRID.Param_SafeZError);
                    return res;
                }

                // TipSpacing is passed to CalcTipPosition and MoveY. Only negative gaps are
                // rejected; zero gaps pass.
                if (param.TipSpacing.Any(it => it < 0f))
                {
                    res.AlarmInfo = SR.Get(SRID.Param_Invalid);
                    return res;
                }

                // Channels, Volumes and DispenseZ are indexed together per channel. Every
                // per-channel loop below relies on their lengths being equal.
                if (param.Channels.Length != param.Volumes.Length || param.Channels.Length != param.DispenseZ.Length)
                {
                    // The request fails here if the per-channel arrays disagree in length, before
                    // any of them are indexed together.
                    res.AlarmInfo = SR.Get(SRID.Param_Invalid);
                    return res;
                }

                // From here on ChannelCount matches the real channel list. The bubble and clot
                // level checks below compare against this value.
                param.ChannelCount = param.Channels.Length;

                // Detection moves from DetectStartZ down to DetectMaxZ, so the start must be
                // strictly shallower than the limit.
                if (param.IsLiquidDetect && param.DetectStartZ >= param.DetectMaxZ)
                {
                    // For example, DetectStartZ 50 with DetectMaxZ 50 is rejected, while
                    // DetectStartZ 40 with DetectMaxZ 80 passes.
                    res.AlarmInfo = SR.Get(SRID.Param_Invalid);
                    return res;
                }

                // Tracking mix with detection only accepts reference mode 0 for both aspirate and
                // dispense.
                if (param.IsLiquidDetect && param.IsMix && param.IsMixTracking && (param.MixAspRefMode != 0 || param.MixDispRefMode != 0))
                {
                    // With detection and tracking both on, any non-zero reference mode for the mix
                    // aspirate or the mix dispense stops the command here.
                    res.AlarmInfo = SR.Get(SRID.Param_Invalid);
                    return res;
                }

                // Tracking mix follows the detected liquid level, so it cannot be used without
                // liquid detection.
                if (!param.IsLiquidDetect && param.IsMixTracking)
                {
                    // This check and the previous one together mean tracking is allowed only with
                    // detection and with both reference modes set to 0.
                    res.AlarmInfo = SR.Get(SRID.Param_Invalid);
                    return res;
                }

                // A zero or negative plunger start velocity, stop velocity or acceleration is
                // refused before SetVelocity would receive it.
                if (param.VelocityStart <= 0f || param.VelocityStop <= 0f || param.Acc <= 0f)
                {
                    res.AlarmInfo = SR.Get(SRID.Param_Invalid);
                    return res;
                }

                // The operator precedence is (IsTouchTip && TouchSpeed <= 0). Touch speed is
                // checked only when touching is enabled.
                if (param.ZDownSpeed <= 0f || param.ZUpSpeed <= 0f || param.IsTouchTip && param.TouchSpeed <= 0f)
                {
                    // Zero or negative Z speeds are refused because they are later cast to int and
                    // used as the move speeds for every Z move.
                    res.AlarmInfo = SR.Get(SRID.Param_Invalid);
                    return res;
                }

                // The level arrays are validated only when the dispense check is on and at least
                // one of bubble or clot checking is enabled.
                if (param.IsDispenseCheck && (param.IsBubbleCheck || param.IsClotCheck))
                {
                    // A null level array passes this check. Only an array of the wrong length is
                    // rejected.
                    if (param.IsBubbleCheck && param.BubbleCheckLevels != null && param.BubbleCheckLevels.Length != param.ChannelCount)
                    {
                        res.AlarmInfo = SR.Get(SRID.Param_Invalid);
                        return res;
                    }

                    if (param.IsClotCheck && param.ClotCheckLevels != null && param.ClotCheckLevels.Length != param.ChannelCount)
                    {
                        res.AlarmInfo = SR.Get(SRID.Param_Invalid);
                        return res;
                    }
                }

                #endregion

                #region 计算位置

                // targetPoint starts at the requested centre with the first channel's dispense Z.
                // Only touch modes 0, 3 and 4 replace it, to range-check their tip Y.
                var targetPoint = new Point3D(param.X, param.Y, param.DispenseZ[0], 0f);
                // Each channel's hardware position is worked out from the well centre, that
                // channel's own dispense Z and the tip spacing. Array.IndexOf finds the first
                // occurrence, so channels are expected to be distinct.
                var tipPoints = param.Channels
                    .Select(tip => _tipsComp.CalcTipPosition(tip, new Point3D(param.X, param.Y, param.DispenseZ[Array.IndexOf(param.Channels, tip)], 0f), param.TipSpacing, false))
                    .ToArray();
                // The arm target becomes the average Y of the tips and the first tip's X. The
                // computed Z values replace the requested ones before they are logged.
                param.Y = tipPoints.Select(it => it.Y).Average();
                param.X = tipPoints[0].X;
                // From this line on, DispenseZ holds each channel's converted height. These are
                // the heights the tips move to when detection is off.
                param.DispenseZ = tipPoints.Select(it => it.Z).ToArray();
                // The log now shows both the incoming request and the converted positions, which
                // makes it possible to compare them.
                LogHelper.WriteLog(JsonConvert.SerializeObject(param));

                // The well top, bottom and max points are built from the converted param.X and
                // param.Y, not from the requested centre.
                var topPoint = new Point3D(param.X, param.Y, param.WellTopZ, 0f);
                // Well top, bottom and max heights are converted per channel in the same way as
                // the dispense heights. Mix offsets and detect fallbacks are then taken from each
                // channel's own value.
                var topZ = param.Channels.Select(tip => _tipsComp.CalcTipPosition(tip, topPoint, param.TipSpacing, false)).ToArray()
                    .Select(it => it.Z).ToArray();
                // bottomZ is used later only by the untracked mix, for heights measured from the
                // well bottom (mode 2).
                var bottomPoint = new Point3D(param.X, param.Y, param.WellBottomZ, 0f);
                var bottomZ = param.Channels.Select(tip => _tipsComp.CalcTipPosition(tip, bottomPoint, param.TipSpacing, false)).ToArray()
                    .Select(it => it.Z).ToArray();
                // maxZ gives the reference for the liquid depth, and for the option 1 fallback
                // height one unit shallower.
                var maxPoint = new Point3D(param.X, param.Y, param.WellMaxZ, 0f);
                var maxZ = param.Channels.Select(tip => _tipsComp.CalcTipPosition(tip, maxPoint, param.TipSpacing, false)).ToArray()
                    .Select(it => it.Z).ToArray();
                // Without liquid detection, mode-0 mix heights are taken from the dispense heights.
                float[] liquidZ = param.DispenseZ;

                // armAxisPos collects X targets for CheckAxisPosIsInRange. tipAxisPos collects tip
                // Y and Z targets for CheckTipPosIsInRange.
                var armAxisPos = new List<AxisPos>();
                var tipAxisPos = new List<AxisPos>();
                // The first X entry is the converted arm X. Touch mode 0, 1 or 2 adds a second X
                // entry below.
                armAxisPos.Add(new AxisPos(axis.XAxisName, param.X));
                // Only the first and last Y axes are range-checked. The tip Y positions are set as
                // a pair (first tip Y, W), and the tips in between follow the spacing.
                tipAxisPos.Add(new AxisPos(axis.YAxisNames[0], tipPoints[0].Y));
                // The index TipsAll.Count - 1 picks the last tip's Y axis. This assumes
                // axis.YAxisNames has an entry for every tip in TipsAll.
                tipAxisPos.Add(new AxisPos(axis.YAxisNames[_tipsComp.TipsAll.Count - 1], tipPoints[0].W));

                // This second check uses only the first channel's volume and tip. The per-channel
                // check above already covers every channel.
                if (!param.IsEmptyTip)
                {
                    // The volume here is the first channel's volume plus whichever gaps are
                    // enabled. Example: 100 with a leading gap of 5 gives 105.
                    float volume = param.Volumes[0];
                    if (param.IsLeadingAirGap)
                        volume += param.LeadingAirGap;
                    if (param.IsTrailingAirGap)
                        volume += param.TrailingAirGap;
                    // The tip is looked up through the first listed channel, not the first
                    // physical tip.
                    HXTip tip = _tipsComp.GetTip(axis.TipNames[param.Channels[0] - 1]);
                    if (volume > tip.MaxVolume)
                    {
                        // The text is the tip name and the volume, separated by a space, followed
                        // by the exceed message. Example: a tip name, then "105", then the
                        // message.
                        res.AlarmInfo = string.Format("{0} {1}", tip.Name, volume) + SR.Get(SRID.Tip_VolumeExceed);
                        return res;
                    }

                    // MixVolume is compared with the first channel's tip only. It is tested even
                    // when mixing is disabled, unless empty-tip mode is on.
                    if (param.MixVolume > tip.MaxVolume)
                    {
                        res.AlarmInfo = string.Format("{0} {1}", tip.Name, param.MixVolume) + SR.Get(SRID.Tip_VolumeExceed);
                        return res;
                    }
                }

                // The touch-off target is range-checked here, before anything moves. An
                // out-of-reach touch then fails before any liquid handling starts.
                if (param.IsTouchTip)
                {
                    // touchPos is reused for the X target and then the Y target in mode 0, so its
                    // value changes within that case.
                    float touchPos = 0f;
                    Point3D touchTipPoint = null;
                    // A TouchMode outside 0 to 4 adds no touch targets here, and the touch switch
                    // after mixing also does nothing for it.
                    switch (param.TouchMode)
                    {
                        case 0:
                            // Mode 0 offsets from the centre by a percentage of the radius.
                            // Example: a diameter of 6 with TouchXPercent 50 gives 6 / 2 * 50 *
                            // 0.01 = 1.5.
                            touchPos = param.X + param.WellDiameter / 2f * param.TouchXPercent * 0.01f;
                            // This X entry is added after the centre X, so both the centre and the
                            // touch-off X must be reachable.
                            armAxisPos.Add(new AxisPos(axis.XAxisName, touchPos));
                            // The Y offset is worked out the same way as the X offset, using
                            // TouchYPercent.
                            touchPos = param.Y + param.WellDiameter / 2f * param.TouchYPercent * 0.01f;
                            targetPoint = new Point3D(param.X, touchPos, param.DispenseZ[0], 0f);
                            // The touch Y goes through CalcTipPosition for the first channel, so
                            // the range check sees tip-axis values rather than well coordinates.
                            touchTipPoint = _tipsComp.CalcTipPosition(param.Channels[0], targetPoint, param.TipSpacing, false);
                            tipAxisPos.Add(new AxisPos(axis.YAxisNames[0], touchTipPoint.Y));
                            tipAxisPos.Add(new AxisPos(axis.YAxisNames[_tipsComp.TipsAll.Count - 1], touchTipPoint.W));
                            break;
                        // TouchDistance is applied exactly as given here. The real touch moves
                        // later are relative moves of the same size.
                        case 1:
                            // Modes 1 and 2 move X only, by ±TouchDistance. Modes 3 and 4 move Y
                            // only, through the tip Y axes.
                            touchPos = param.X + param.TouchDistance;
                            armAxisPos.Add(new AxisPos(axis.XAxisName, touchPos));
                            break;
                        case 2:
                            touchPos = param.X - param.TouchDistance;
                            armAxisPos.Add(new AxisPos(axis.XAxisName, touchPos));
                            break;
                        // Modes 3 and 4 check Y targets at the well coordinates. The later touch
                        // moves apply the distance to W, with a sign that depends on IsReverseY.
                        case 3:
                            touchPos = param.Y + param.TouchDistance;
                            targetPoint = new Point3D(param.X, touchPos, param.DispenseZ[0], 0f);
                            touchTipPoint = _tipsComp.CalcTipPosition(param.Channels[0], targetPoint, param.TipSpacing, false);
                            tipAxisPos.Add(new AxisPos(axis.YAxisNames[0], touchTipPoint.Y));
                            tipAxisPos.Add(new AxisPos(axis.YAxisNames[_tipsComp.TipsAll.Count - 1], touchTipPoint.W));
                            break;
                        case 4:
                            touchPos = param.Y - param.TouchDistance;
                            targetPoint = new Point3D(param.X, touchPos, param.DispenseZ[0], 0f);
                            touchTipPoint = _tipsComp.CalcTipPosition(param.Channels[0], targetPoint, param.TipSpacing, false);
                            tipAxisPos.Add(new AxisPos(axis.YAxisNames[0], touchTipPoint.Y));
                            tipAxisPos.Add(new AxisPos(axis.YAxisNames[_tipsComp.TipsAll.Count - 1], touchTipPoint.W));
                            break;
                    }
                }

                // The X check runs before the Z entries are added. An unreachable X or touch X
                // therefore fails without the tip list being checked.
                if (!CheckAxisPosIsInRange(armAxisPos, res, out res))
                    return res;

                // The Z range check covers safe height, dispense height, fixed mix heights and the
                // detection limit. Mix heights that follow the liquid level are checked only after
                // detection.
                tipAxisPos.Add(new AxisPos(axis.ZAxisNames[param.Channels[0] - 1], param.SafeZ));
                // DispenseZ[0] here is the converted height, so the range check sees the same
                // value the first tip moves to when detection is off.
                tipAxisPos.Add(new AxisPos(axis.ZAxisNames[param.Channels[0] - 1], param.DispenseZ[0]));

                // The loop reads MixAspPosModes, MixDispPosModes and both offset arrays up to
                // MixCycleCount. Each of them needs at least that many entries, or an index
                // exception ends the command through the catch block.
                if (param.IsMix && param.MixTimes > 0)
                {
                    for (int i = 0; i < param.MixCycleCount; i++)
                    {
                        // Mode 1 is measured from the well top (+offset) and mode 2 from the well
                        // bottom (-offset). Mode 0 follows the liquid level and is checked later.
                        if (param.MixAspPosModes[i] == 1)
                            tipAxisPos.Add(new AxisPos(axis.ZAxisNames[param.Channels[0] - 1], param.WellTopZ + param.MixAspOffsets[i]));
                        else if (param.MixAspPosModes[i] == 2)
                            tipAxisPos.Add(new AxisPos(axis.ZAxisNames[param.Channels[0] - 1], param.WellBottomZ - param.MixAspOffsets[i]));

                        if (param.MixDispPosModes[i] == 1)
                            tipAxisPos.Add(new AxisPos(axis.ZAxisNames[param.Channels[0] - 1], param.WellTopZ + param.MixDispOffsets[i]));
                        else if (param.MixDispPosModes[i] == 2)
                            tipAxisPos.Add(new AxisPos(axis.ZAxisNames[param.Channels[0] - 1], param.WellBottomZ - param.MixDispOffsets[i]));
                    }
                }

                if (param.IsLiquidDetect)
                {
                    // The deepest point detection can reach is checked here, so an out-of-range
                    // limit fails before the tips move.
                    tipAxisPos.Add(new AxisPos(axis.ZAxisNames[param.Channels[0] - 1], param.DetectMaxZ));
                }

                // If any tip Y or Z target is outside its axis range, res comes back from this
                // call and is returned.
                if (!CheckTipPosIsInRange(tipAxisPos, res, out res))
                    return res;

                #endregion

                #region 枪头检查与移动到孔位

                // tipNames is a deferred query in channel order. Each Count() or ElementAt call
                // below enumerates it again, so ElementAt(i) matches Channels[i].
                var tipNames = param.Channels.Select(tip => axis.TipNames[tip - 1]);
                // If the tip-mount check fails, nothing has moved yet.
                result = _tipsComp.CheckTipMound(tipNames, true, out isOk, out tipMoundInfo);
                if (!result || !isOk)
                {
                    // The reported tip names are joined with the full-width comma that is used for
                    // every list this method logs.
                    res.AlarmInfo = SR.Get(SRID.Tips_Check_Failed) + string.Join("，", tipMoundInfo);
                    return res;
                }

                // The dispense monitor runs from here until the finally block cancels it and waits
                // for it.
                monitorTask = Task.Factory.StartNew(() => MonitorDispense(cts.Token), cts.Token);

                // tipAxisNames has one entry per channel. It is used only to size repeated volume
                // arrays through Count().
                var tipAxisNames = param.Channels
                    .Select(tip => _tipsComp.GetAxis(axis.ZAxisNames[tip - 1]))
                    .Select(it => it.Name);
                // zAxes covers every Z axis on the arm, not only those of the requested channels.
                var zAxes = axis.ZAxisNames.Select(name => _tipsComp.GetAxis(name)).ToList();
                // Any Z axis on this arm that is deeper than SafeZ is raised, including channels
                // not used in this dispense. This keeps every tip clear before the arm travels.
                var lowZAxes = zAxes.FindAll(it => it.MachinePosition > param.SafeZ);
                // Each low Z axis is mapped back to its tip through its position in ZAxisNames.
                // The same index links a Z axis and a tip name on this arm.
                var lowTipNames = lowZAxes.Select(it => axis.TipNames[Array.IndexOf(axis.ZAxisNames, it.Name)]);
                if (lowZAxes.Count > 0)
                {
                    // The moves in this method are preceded by SetCurrentMoveTipNames or
                    // SetCurrentMoveAxisNames, naming what is about to move. Null is passed before
                    // velocity and pump calls.
                    SetCurrentMoveTipNames(lowTipNames, true);
                    // The count passed here is the number of low axes, and it must match
                    // lowTipNames.
                    result = _tipsComp.MoveAbsZ(lowTipNames, Enumerable.Repeat(param.SafeZ, lowZAxes.Count()).ToArray(), 100);
                    if (!result)
                    {
                        res.AlarmInfo = SR.Get(SRID.Tips_MoveZFailed);
                        return res;
                    }

                    // This pattern repeats after most moves. A false return means an interrupt was
                    // handled, and res, as the call returned it, is passed straight back.
                    if (!CheckAndResponseInterruptSignal(res, out res))
                        return res;
                }

                HXAxis gripperZAxis = _grippersComp.Axes.First(it => it.Name == axis.GripperZAxisName);
                // The gripper Z position is read once here. The gripper safety decisions below use
                // this value even after the arm has moved.
                float gripperZPos = gripperZAxis.MachinePosition;
                HXAxis armZAxis = _axesComp.Axes.First(it => it.Name == axis.ArmZAxisName);
                // A tolerance of 0.01 avoids a needless arm Z move when the arm is already at its
                // safe position.
                if (Math.Abs(armZAxis.MachinePosition - armZAxis.SafePosition) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { axis.ArmZAxisName }, true);
                    // The arm Z is brought to its configured safe position before any X travel, so
                    // it cannot collide on the way to the well.
                    result = _axesComp.MoveAbs(axis.ArmZAxisName, armZAxis.SafePosition, 100, true, 60);
                    if (!result)
                    {
                        res.AlarmInfo = SR.Get(SRID.Arm_ZMoveFailed);
                        return res;
                    }

                    if (!CheckAndResponseInterruptSignal(res, out res))
                        return res;
                }

                // The gripper shares the arm with the tips. The checks below decide whether it has
                // to be rotated, retracted or raised before the arm X moves.
                HXGripper gripper = _grippersComp.GetGripper(axis.GripperName);
                HXAxis gripperYAxis = _grippersComp.Axes.First(it => it.Name == axis.GripperYAxisName);
                // A YDirection of 3 reverses which side of SafeY counts as extended. Under that
                // setting a position below SafeY means out.
                bool isGripperOut = gripper.YDirection == 3
                    ? gripperYAxis.MachinePosition < gripper.SafeY
                    : gripperYAxis.MachinePosition > gripper.SafeY;
                HXAxis armXAxis = _axesComp.GetAxis(axis.XAxisName);
                HXAxis armYAxis = _axesComp.GetAxis(axis.YAxisName);
                // Only positions past SafeX or SafeArmY in the positive direction count as out of
                // safe. Example: SafeX 200 with X at 200.005 is inside, and X at 250 is outside.
                bool isTargetOutOfSafe = param.X - gripper.SafeX > 0.01f;
                bool isXOutOfSafe = armXAxis.MachinePosition - gripper.SafeX > 0.01f;
                bool isYOutOfSafe = armYAxis.MachinePosition - gripper.SafeArmY > 0.01f;

                // The non-short-circuit | evaluates every flag. All four were computed above, so
                // the order makes no difference.
                if (isGripperOut | isTargetOutOfSafe | isXOutOfSafe | isYOutOfSafe)
                {
                    // isGriped is shared state. When it is set, the in-hand check and the rotation
                    // reset are skipped and only the retreat and gripper Z steps can run.
                    if (!isGriped)
                    {
                        // The rotation is reset to 0 only when the check reports an object in
                        // hand. Any angle above 0.1 counts as rotated.
                        result = _grippersComp.CheckObjectInHand(axis.GripperName, false, out isOk, true);
                        if (result & isOk)
                        {
                            HXAxis rotateAxis = _grippersComp.Axes.First(it => it.Name == axis.GripperRotateAxisName);
                            if (Math.Abs(rotateAxis.MachinePosition) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new string[] { axis.GripperRotateAxisName }, true);
                                // The rotate axis is driven to angle 0 before the arm travels.
                                result = _grippersComp.MoveRotate(axis.GripperName, 0f, 100, 30f, 10);
                                if (!result)
                                {
                                    res.AlarmInfo = SR.Get(SRID.Gripper_RotateMoveFailed);
                                    return res;
                                }

                                if (!CheckAndResponseInterruptSignal(res, out res))
                                    return res;
                            }
                        }
                    }

                    // Before the gripper Z is raised, the arm first retreats to the safe X/Y only
                    // on the axes that are outside it. This happens only when the target is past
                    // SafeX and the gripper Z is off its safe height.
                    if ((isXOutOfSafe | isYOutOfSafe) & isTargetOutOfSafe && Math.Abs(gripperZPos - gripper.SafeZ) > 0.1)
                    {
                        SetCurrentMoveAxisNames(new string[] { axis.XAxisName, axis.YAxisName }, true);
                        // Each axis goes to its safe value only if it is out of safe, and the
                        // other axis keeps its current position. Example: X out and Y in moves
                        // only X to SafeX.
                        result = _axesComp.MoveAbsXY(axis.XAxisName, axis.YAxisName,
                            isXOutOfSafe ? gripper.SafeX : armXAxis.MachinePosition,
                            isYOutOfSafe ? gripper.SafeArmY : armYAxis.MachinePosition, 100, true);
                        if (!result)
                        {
                            res.AlarmInfo = SR.Get(SRID.Arm_XYMoveFailed);
                            return res;
                        }

                        if (!CheckAndResponseInterruptSignal(res, out res))
                            return res;
                    }

                    // This block is reached after the optional XY retreat, so the gripper Z rises
                    // with the arm already inside the safe X/Y box when that retreat ran.
                    if (isGripperOut | isTargetOutOfSafe)
                    {
                        if (Math.Abs(gripperZPos - gripper.SafeZ) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { axis.GripperZAxisName }, true);
                            // The gripper Z goes to its safe height whenever it is extended or the
                            // target lies beyond SafeX. This uses the gripper Z position read
                            // before any of these moves.
                            result = _grippersComp.MoveZ(axis.GripperName, gripper.SafeZ, 100, 0f, 60);
                            if (!result)
                            {
                                res.AlarmInfo = SR.Get(SRID.Gripper_ZMoveFailed);
                                return res;
                            }

                            if (!CheckAndResponseInterruptSignal(res, out res))
                                return res;
                        }
                    }
                }

                // tipSpacing points at the same array as param.TipSpacing. The Y moves for
                // dispense, mix, multi-point and touch-off all reuse it unchanged.
                float[] tipSpacing = param.TipSpacing;
                // The asynchronous path starts the X move, then adjusts the tip Y and spacing
                // while X travels. It waits for X to stop before going on. The synchronous path
                // does Y first, then X.
                if (isXYMoveAsync)
                {
                    SetCurrentMoveAxisNames(new string[] { axis.XAxisName }, true);
                    // This move is started without waiting. The IsMoveStop call further down is
                    // the only place where this branch waits for X to stop.
                    result = _axesComp.MoveAbsAsync(axis.XAxisName, param.X, 100);
                    if (!result)
                    {
                        res.AlarmInfo = SR.Get(SRID.Arm_XMoveFailed);
                        return res;
                    }

                    // The comparison loop runs over tipSpacing's length and indexes currentSpacing
                    // with it, so the current spacing must have at least as many entries.
                    float[] currentSpacing = _tipsComp.tips.SeparationDistance;
                    float firstTipY = _tipsComp.GetAxis(axis.YAxisNames[param.Channels[0] - 1]).MachinePosition;
                    bool isSpacingChanged = false;
                    // The spacing counts as changed if any gap differs by more than 0.1. The Y
                    // axes are moved only then, or when the first tip's Y is off by more than 0.1.
                    for (int i = 0; i < tipSpacing.Length; i++)
                    {
                        if (Math.Abs(tipSpacing[i] - currentSpacing[i]) > 0.1)
                        {
                            isSpacingChanged = true;
                            break;
                        }
                    }

                    if (Math.Abs(firstTipY - tipPoints[0].Y) > 0.1 | isSpacingChanged)
                    {
                        SetCurrentMoveTipNames(axis.YAxisNames, true);
                        // MoveY takes the W value of the first tip's calculated position, plus the
                        // spacing. The same W is the base for every later tip Y move.
                        result = _tipsComp.MoveY(tipPoints[0].W, tipSpacing, 100);
                        if (!result)
                        {
                            res.AlarmInfo = SR.Get(SRID.Tips_YMoveFailed);
                            return res;
                        }

                        if (!CheckAndResponseInterruptSignal(res, out res))
                            return res;
                    }

                    // Either a reported failure or a timeout is treated as a failed move. The wait
                    // is 60 s.
                    if (!_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetAxis(axis.XAxisName) }, out isTimeout, 60, 0, true) | isTimeout)
                    {
                        res.AlarmInfo = SR.Get(SRID.Machine_MoveTimeoutProcess);
                        // Result is already Fail. Setting it here again does not change the
                        // outcome.
                        res.Result = ResultType.Fail;
                        return res;
                    }

                    if (!CheckAndResponseInterruptSignal(res, out res))
                        return res;
                }
                else
                {
                    // This branch uses the same spacing and first-tip tests as the asynchronous
                    // one, but runs each move to completion before the next starts.
                    float[] currentSpacing = _tipsComp.tips.SeparationDistance;
                    float firstTipY = _tipsComp.GetAxis(axis.YAxisNames[param.Channels[0] - 1]).MachinePosition;
                    bool isSpacingChanged = false;
                    for (int i = 0; i < tipSpacing.Length; i++)
                    {
                        if (Math.Abs(tipSpacing[i] - currentSpacing[i]) > 0.1)
                        {
                            isSpacingChanged = true;
                            break;
                        }
                    }

                    if (Math.Abs(firstTipY - tipPoints[0].Y) > 0.1 | isSpacingChanged)
                    {
                        SetCurrentMoveTipNames(axis.YAxisNames, true);
                        result = _tipsComp.MoveY(tipPoints[0].W, tipSpacing, 100);
                        if (!result)
                        {
                            res.AlarmInfo = SR.Get(SRID.Tips_YMoveFailed);
                            return res;
                        }

                        if (!CheckAndResponseInterruptSignal(res, out res))
                            return res;
                    }

                    SetCurrentMoveAxisNames(new string[] { axis.XAxisName }, true);
                    // Here the X move waits for completion inside the call, so no separate
                    // IsMoveStop wait follows.
                    result = _axesComp.MoveAbs(axis.XAxisName, param.X, 100, true, 60);
                    if (!result)
                    {
                        res.AlarmInfo = SR.Get(SRID.Arm_XMoveFailed);
                        return res;
                    }

                    if (!CheckAndResponseInterruptSignal(res, out res))
                        return res;
                }

                #endregion

                #region 液面探测

                // isDetectOk stays false when detection is off. In the untracked mix, a mode-0
                // dispense stroke then goes to liquidZ with no offset.
                bool isDetectOk = false;
                // okTipNos and okTipNames remain empty unless detection fails at first. They are
                // rebuilt from the failed lists after the retries or the depth check.
                var okTipNos = new List<int>();
                var okTipNames = new List<string>();
                var failTipNames = new List<string>();
                var failTipNos = new List<int>();
                // failTipZ stays empty unless a fallback option fills it. It must line up with
                // failTipNames when the failed tips are moved before a tracked mix.
                float[] failTipZ = new float[0];

                if (param.IsLiquidDetect)
                {
                    SetCurrentMoveTipNames(tipNames, true);
                    // The speed is cast to int, so a fractional ZDownSpeed is truncated. Example:
                    // 12.7 becomes 12.
                    result = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.DetectStartZ, tipNames.Count()).ToArray(), (int)param.ZDownSpeed);
                    if (!result)
                    {
                        res.AlarmInfo = SR.Get(SRID.Tips_MoveToDetectZFailed);
                        return res;
                    }

                    if (!CheckAndResponseInterruptSignal(res, out res))
                        return res;

                    // Any channel above 200 switches detection to its large-volume settings and
                    // passes 500 instead of 200. The flag before it says whether the largest total
                    // is under 500.
                    bool isLargeVolume = param.Volumes.Any(it => it > 200f);
                    // The same call sets both isDetectOk and result, so a detection failure also
                    // leaves result false until a later call overwrites it.
                    isDetectOk = result = _tipsComp.SOPALiqDet(out alarmCodes, tipNames, param.ZDownSpeed, param.DetectThreshold,
                        Enumerable.Repeat(param.DetectStartZ, tipNames.Count()).ToArray(),
                        Enumerable.Repeat(param.DetectMaxZ, tipNames.Count()).ToArray(),
                        totalVolumes.Max() < 500f, isLargeVolume ? 500 : 200, param.LiquidDetectParam, isLargeVolume, null);

                    // alarmCodes follows the order of tipNames. The index i therefore maps back to
                    // Channels[i] and the i-th tip name.
                    if (!result)
                    {
                        // Each non-NOError code marks its channel as failed, and its channel
                        // number and tip name are recorded in matching order.
                        for (int i = 0; i < alarmCodes.Length; i++)
                        {
                            if (alarmCodes[i] != AlarmCodeType.NOError)
                            {
                                failTipNos.Add(param.Channels[i]);
                                failTipNames.Add(tipNames.ElementAt(i));
                            }
                        }

                        res.AlarmInfo = SR.Get(SRID.LiquidDetect_Failed);
                        // The code reported is the first entry in alarmCodes. That entry may
                        // belong to a channel that succeeded.
                        res.AlarmCode = alarmCodes[0];
                        // Details carries the failing channel numbers as text. Example: channels 2
                        // and 5 give "2" and "5".
                        res.Details = new List<string>(failTipNos.Select(it => it.ToString()));
                        // The collection entry gets its own copy of Details, so later changes to
                        // res.Details do not alter the stored alarm.
                        res.AlarmCollection.Add(new AlarmSummarize
                        {
                            AlarmCode = res.AlarmCode,
                            AlarmInfo = res.AlarmInfo,
                            Details = new List<string>(res.Details)
                        });
                        // The log line lists the failing channel numbers joined with the
                        // full-width comma.
                        LogHelper.WriteLog(string.Join("，", failTipNos));

                        // With no retries allowed, the failed tips are driven to DetectMaxZ, the
                        // deepest allowed point.
                        if (param.DetectRetryTimes < 1)
                        {
                            SetCurrentMoveTipNames(failTipNames, true);
                            // With DetectRetryTimes 0, only the failed tips descend. Tips that
                            // detected stay at their detected level.
                            result = _tipsComp.MoveAbsZ(failTipNames, Enumerable.Repeat(param.DetectMaxZ, failTipNames.Count()).ToArray(), (int)param.ZDownSpeed);
                            if (!result)
                            {
                                res.AlarmInfo = SR.Get(SRID.Tips_MoveToDetectZFailed);
                                return res;
                            }

                            if (!CheckAndResponseInterruptSignal(res, out res))
                                return res;
                        }

                        // A retry re-detects only the tips that are still failing. In each round
                        // alarmCodes is indexed against the current failTipNames, not against all
                        // channels.
                        for (int retry = 0; retry < param.DetectRetryTimes; retry++)
                        {
                            SetCurrentMoveTipNames(failTipNames, true);
                            // Each retry starts the failed tips again from DetectStartZ, because
                            // the previous attempt may have left them lower.
                            result = _tipsComp.MoveAbsZ(failTipNames, Enumerable.Repeat(param.DetectStartZ, failTipNames.Count()).ToArray(), (int)param.ZDownSpeed);
                            if (!result)
                            {
                                res.AlarmInfo = SR.Get(SRID.Tips_MoveToDetectZFailed);
                                return res;
                            }

                            if (!CheckAndResponseInterruptSignal(res, out res))
                                return res;

                            // The retry passes the same threshold, limits and volume flags as the
                            // first attempt, but only for the tips still failing.
                            isDetectOk = result = _tipsComp.SOPALiqDet(out alarmCodes, failTipNames, param.ZDownSpeed, param.DetectThreshold,
                                Enumerable.Repeat(param.DetectStartZ, failTipNames.Count()).ToArray(),
                                Enumerable.Repeat(param.DetectMaxZ, failTipNames.Count()).ToArray(),
                                totalVolumes.Max() < 500f, isLargeVolume ? 500 : 200, param.LiquidDetectParam, isLargeVolume, null);

                            // A successful retry clears every trace of the detection failure, so a
                            // later step does not treat it as an alarm. The code NOErrNeedAlarm is
                            // kept.
                            if (result)
                            {
                                // Once the failed lists are cleared, the ok lists computed after
                                // the loop cover every channel.
                                failTipNos.Clear();
                                failTipNames.Clear();
                                res.AlarmInfo = string.Empty;
                                res.AlarmCode = AlarmCodeType.NOErrNeedAlarm;
                                res.Details.Clear();
                                var detectAlarm = res.AlarmCollection.FirstOrDefault(it => it.AlarmInfo == SR.Get(SRID.LiquidDetect_Failed));
                                if (detectAlarm != null)
                                    res.AlarmCollection.Remove(detectAlarm);
                                break;
                            }

                            // stillFailNos is built through ElementAt(i) on the current
                            // failTipNos. Each retry therefore narrows the list to a subset of the
                            // previous one.
                            var stillFailNos = new List<int>();
                            var stillFailNames = new List<string>();
                            for (int i = 0; i < alarmCodes.Length; i++)
                            {
                                if (alarmCodes[i] != AlarmCodeType.NOError)
                                {
                                    stillFailNos.Add(failTipNos.ElementAt(i));
                                    stillFailNames.Add(failTipNames.ElementAt(i));
                                }
                            }

                            // Swapping in the narrowed lists makes the next retry, and the final
                            // descent, act only on tips that are still failing.
                            failTipNos = stillFailNos;
                            failTipNames = stillFailNames;
                            res.AlarmInfo = SR.Get(SRID.LiquidDetect_Failed);
                            // Each failed retry adds another collection entry with the same
                            // detection-failure text and the narrowed channel list.
                            res.AlarmCode = alarmCodes[0];
                            res.Details = new List<string>(failTipNos.Select(it => it.ToString()));
                            res.AlarmCollection.Add(new AlarmSummarize
                            {
                                AlarmCode = res.AlarmCode,
                                AlarmInfo = res.AlarmInfo,
                                Details = new List<string>(res.Details)
                            });
                            // The log line ends with the retry number. Example: channels 2 and 5
                            // failing on the first retry log "2，5 1".
                            LogHelper.WriteLog(string.Format("{0} {1}", string.Join("，", failTipNos), retry + 1));

                            // After the last failed retry, the tips that still fail are sent to
                            // DetectMaxZ. After earlier rounds only an interrupt is checked.
                            if (retry < param.DetectRetryTimes - 1)
                            {
                                if (!CheckAndResponseInterruptSignal(res, out res))
                                    return res;
                            }
                            else
                            {
                                SetCurrentMoveTipNames(failTipNames, true);
                                // This descent uses the failed list of the last round, so tips
                                // that recovered in an earlier round are not moved again.
                                result = _tipsComp.MoveAbsZ(failTipNames, Enumerable.Repeat(param.DetectMaxZ, failTipNames.Count()).ToArray(), (int)param.ZDownSpeed);
                                if (!result)
                                {
                                    res.AlarmInfo = SR.Get(SRID.Tips_MoveToDetectZFailed);
                                    return res;
                                }

                                if (!CheckAndResponseInterruptSignal(res, out res))
                                    return res;
                            }
                        }

                        // Channels that are not listed as failed count as detected. This split
                        // picks which tips use level tracking during mixing.
                        okTipNos = param.Channels.Except(failTipNos).ToList();
                        // Except keeps the order of tipNames and drops any duplicates, so the ok
                        // names stay in channel order.
                        okTipNames = tipNames.Except(failTipNames).ToList();
                    }

                    // This check runs whether or not detection first failed, before the levels are
                    // read back.
                    if (!CheckAndResponseInterruptSignal(res, out res))
                        return res;

                    // Every channel's liquid level is read back after detection. Failed channels
                    // are overwritten below according to DetectFailedOption.
                    liquidZ = tipNames.Select(name => _tipsComp.GetTip(name).LiquidLevelZ).ToArray();
                    // Depth and volume are used only for the log line below. The dispense and mix
                    // heights come from liquidZ.
                    float[] liquidDepth = new float[param.Channels.Length];
                    float[] liquidVolume = new float[param.Channels.Length];
                    for (int i = 0; i < param.Channels.Length; i++)
                    {
                        // Depth is the distance from the well max height up to the liquid, and
                        // volume is depth times cross-section area. Example: maxZ 100, liquidZ 90
                        // and area 2.5 give a depth of 10 and a volume of 25.
                        liquidDepth[i] = maxZ[i] - liquidZ[i];
                        liquidVolume[i] = liquidDepth[i] * param.CrossSectionArea;
                    }

                    // The three lists go into one log line separated by " / ": levels, depths,
                    // volumes.
                    LogHelper.WriteLog(string.Join("，", liquidZ) + " / " + string.Join("，", liquidDepth) + " / " + string.Join("，", liquidVolume));

                    //混匀位置超出孔底的通道
                    var deepTipNos = new List<int>();
                    // Depth is checked only when a mix will actually run. The conditions match
                    // those that start the mix phase.
                    if (param.IsMix && param.MixVolume > 0f && param.MixTimes > 0)
                    {
                        for (int i = 0; i < param.MixCycleCount; i++)
                        {
                            if (param.MixAspPosModes[i] == 0 || param.MixDispPosModes[i] == 0)
                            {
                                float offset = 0f;
                                // When both heights in a cycle follow the level, the larger offset
                                // decides, because it is the deeper of the two.
                                if (param.MixAspPosModes[i] == 0 && param.MixDispPosModes[i] == 0)
                                    offset = Math.Max(param.MixAspOffsets[i], param.MixDispOffsets[i]);
                                else if (param.MixAspPosModes[i] == 0)
                                    offset = param.MixAspOffsets[i];
                                else
                                    offset = param.MixDispOffsets[i];

                                for (int j = 0; j < param.Channels.Length; j++)
                                {
                                    // A channel is flagged when the level plus the mix offset
                                    // would go past WellMaxZ. Channels that already failed
                                    // detection and duplicates are skipped.
                                    if (param.WellMaxZ < liquidZ[j] + offset && !failTipNos.Contains(param.Channels[j]) && !deepTipNos.Contains(param.Channels[j]))
                                        deepTipNos.Add(param.Channels[j]);
                                }
                            }
                        }
                    }

                    if (deepTipNos.Count > 0)
                    {
                        // Channels that are too deep are treated like detection failures. They
                        // join the failed list, which is kept sorted, and the ok lists are rebuilt
                        // from it.
                        isDetectOk = false;
                        // Sorting keeps the failed numbers ascending. failTipNames is rebuilt from
                        // them, so the names follow the same order.
                        failTipNos.AddRange(deepTipNos);
                        failTipNos.Sort();
                        failTipNames = failTipNos.Select(tip => axis.TipNames[tip - 1]).ToList();
                        okTipNos = param.Channels.Except(failTipNos).ToList();
                        okTipNames = tipNames.Except(failTipNames).ToList();
                        // The alarm text ends with the too-deep channels only, not with all the
                        // failed channels.
                        res.AlarmInfo = SR.Get(SRID.LiquidDetect_DepthOutOfRange) + string.Join("，", deepTipNos);
                        // LiquidDepthOutOfRange is recorded in AlarmCollection. The check at the
                        // end fails the command for it, whatever fallback option is used.
                        res.AlarmCode = AlarmCodeType.LiquidDepthOutOfRange;
                        res.Details = new List<string>(deepTipNos.Select(it => it.ToString()));
                        res.AlarmCollection.Add(new AlarmSummarize
                        {
                            AlarmCode = res.AlarmCode,
                            AlarmInfo = res.AlarmInfo,
                            Details = new List<string>(res.Details)
                        });
                    }

                    if (!isDetectOk)
                    {
                        // Option 0 raises and fails. Option 1 uses just above the well max, option
                        // 2 uses the well top, option 3 raises and stops, and option 4 uses
                        // DetectMaxZ but fails if no channel was detected. Option 5 uses
                        // DetectMaxZ, and any other value stops.
                        switch (param.DetectFailedOption)
                        {
                            case 0:
                                // Every tip used in this command rises to SafeZ, not just the
                                // failed ones.
                                SetCurrentMoveTipNames(tipNames, true);
                                // The result of this raise is not checked, because the method is
                                // returning a failure anyway.
                                result = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.SafeZ, tipNames.Count()).ToArray(), (int)param.ZUpSpeed);
                                res.AlarmInfo = SR.Get(SRID.LiquidDetect_Failed);
                                return res;
                            // Options 1 and 2 lower the code to NOErrNeedAlarm and drop the
                            // detection-failure entry. A depth-out-of-range entry is not removed
                            // and still fails the command at the end.
                            case 1:
                                {
                                    res.AlarmCode = AlarmCodeType.NOErrNeedAlarm;
                                    res.Details.Clear();
                                    var detectAlarm = res.AlarmCollection.FirstOrDefault(it => it.AlarmInfo == SR.Get(SRID.LiquidDetect_Failed));
                                    if (detectAlarm != null)
                                        res.AlarmCollection.Remove(detectAlarm);
                                    for (int i = 0; i < param.Channels.Length; i++)
                                        if (failTipNos.Contains(param.Channels[i]))
                                            liquidZ[i] = maxZ[i] - 1f;
                                    break;
                                }
                            case 2:
                                {
                                    res.AlarmCode = AlarmCodeType.NOErrNeedAlarm;
                                    res.Details.Clear();
                                    var detectAlarm = res.AlarmCollection.FirstOrDefault(it => it.AlarmInfo == SR.Get(SRID.LiquidDetect_Failed));
                                    if (detectAlarm != null)
                                        res.AlarmCollection.Remove(detectAlarm);
                                    for (int i = 0; i < param.Channels.Length; i++)
                                        if (failTipNos.Contains(param.Channels[i]))
                                            liquidZ[i] = topZ[i];
                                    break;
                                }
                            case 3:
                                SetCurrentMoveTipNames(tipNames, true);
                                // Option 3 moves all tips to SafeZ and returns with the stop text,
                                // before any liquid is dispensed.
                                result = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.SafeZ, tipNames.Count()).ToArray(), (int)param.ZUpSpeed);
                                res.AlarmInfo = SR.Get(SRID.LiquidDetect_Stop);
                                return res;
                            case 4:
                                // If every channel failed, option 4 behaves like option 0.
                                // Otherwise it goes on with the detected channels and the
                                // DetectMaxZ fallback.
                                if (okTipNos.Count == 0)
                                {
                                    SetCurrentMoveTipNames(tipNames, true);
                                    result = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.SafeZ, tipNames.Count()).ToArray(), (int)param.ZUpSpeed);
                                    res.AlarmInfo = SR.Get(SRID.LiquidDetect_Failed);
                                    return res;
                                }

                                // Unlike options 1 and 2, option 4 keeps the detection-failure
                                // entry in AlarmCollection. The final check uses it to fail the
                                // command after dispensing.
                                res.AlarmCode = AlarmCodeType.NOErrNeedAlarm;
                                res.Details.Clear();
                                for (int i = 0; i < param.Channels.Length; i++)
                                    if (failTipNos.Contains(param.Channels[i]))
                                        liquidZ[i] = param.DetectMaxZ;
                                break;
                            // Option 5 leaves the alarm code and collection unchanged. The final
                            // check fails it only if a depth-out-of-range alarm exists.
                            case 5:
                                for (int i = 0; i < param.Channels.Length; i++)
                                    if (failTipNos.Contains(param.Channels[i]))
                                        liquidZ[i] = param.DetectMaxZ;
                                break;
                            default:
                                // For an unknown option the tips are left where detection put
                                // them, and the method returns with the stop text.
                                res.AlarmInfo = SR.Get(SRID.LiquidDetect_Stop);
                                return res;
                        }

                        // Only channels in failTipNos contribute, in channel order. Each entry is
                        // that channel's fallback level written by the option above.
                        var failTipZList = new List<float>();
                        for (int i = 0; i < param.Channels.Length; i++)
                        {
                            if (failTipNos.Contains(param.Channels[i]))
                                failTipZList.Add(liquidZ[i]);
                        }

                        // failTipZ follows failTipNos order, which is the channel order in which
                        // failures were recorded. It is used to send the failed tips to their
                        // fallback height before mixing.
                        failTipZ = failTipZList.ToArray();
                    }

                    // When detection is on, the dispense heights are replaced by the detected or
                    // fallback liquid levels.
                    param.DispenseZ = liquidZ;
                }

                #endregion

                #region 排液

                // Each tip moves to its own height. With detection this is the detected or
                // fallback level; without it, the converted dispense height.
                SetCurrentMoveTipNames(tipNames, true);
                // DispenseZ must hold one height per tip name, which holds because it came from
                // Channels either way.
                result = _tipsComp.MoveAbsZ(tipNames, param.DispenseZ, (int)param.ZDownSpeed);
                if (!result)
                {
                    res.AlarmInfo = SR.Get(SRID.Tips_MoveToDispenseZFailed);
                    return res;
                }

                if (!CheckAndResponseInterruptSignal(res, out res))
                    return res;

                // armAxisPos is cleared and reused to collect Z targets for the level-based mix
                // heights checked below.
                if (param.IsMix && param.MixVolume > 0f && param.MixTimes > 0)
                {
                    armAxisPos.Clear();
                    for (int i = 0; i < param.MixCycleCount; i++)
                    {
                        // Heights that follow the level can only be range-checked now that liquidZ
                        // is known. Tracking mode skips this because it moves with the surface.
                        if (!param.IsMixTracking && (param.MixAspPosModes[i] == 0 || param.MixDispPosModes[i] == 0))
                        {
                            float offset = 0f;
                            if (param.MixAspPosModes[i] == 0 && param.MixDispPosModes[i] == 0)
                                offset = Math.Max(param.MixAspOffsets[i], param.MixDispOffsets[i]);
                            else if (param.MixAspPosModes[i] == 0)
                                offset = param.MixAspOffsets[i];
                            else
                                offset = param.MixDispOffsets[i];

                            for (int j = 0; j < param.Channels.Length; j++)
                                armAxisPos.Add(new AxisPos(axis.ZAxisNames[param.Channels[j] - 1], liquidZ[j] + offset));
                        }
                    }

                    // If a level-based mix height is out of range, this returns after the
                    // dispense-height move but before any liquid is dispensed.
                    if (!CheckTipPosIsInRange(armAxisPos, res, out res))
                        return res;
                }

                if (param.IsDispenseCheck)
                {
                    // Both level arrays are passed even if one check is off. A null array passed
                    // the earlier length test.
                    result = _tipsComp.SetDispenseCheckParam(tipNames, param.IsDispenseCheck, param.IsBubbleCheck, param.BubbleCheckLevels, param.ClotCheckLevels);
                    if (!result)
                    {
                        res.AlarmInfo = SR.Get(SRID.Tips_SetDispenseCheckFailed);
                        return res;
                    }
                }

                // Null marks that no axis is moving while the plunger velocity is set.
                SetCurrentMoveAxisNames(null, true);
                // The mix steps change the tip velocity, so it is set back to these values after
                // mixing.
                result = _tipsComp.SetVelocity(tipNames, 0f, 0f, 0f, param.VelocityStart, param.VelocityStop, param.Acc);
                if (!result)
                {
                    res.AlarmInfo = SR.Get(SRID.Tip_Velocity_Setting_Faild);
                    return res;
                }

                // The delay is in milliseconds and blocks this thread. No interrupt check runs
                // during it.
                Thread.Sleep(param.DelayBeforeDispense);

                // Without multi-point, a single dispense is done at the current position.
                int pointCount = param.IsMultiPoint ? param.MultiPointCount : 1;
                // With multi-point, each pass moves to a new spot and dispenses again with the
                // full volumes.
                for (int point = 0; point < pointCount; point++)
                {
                    if (param.IsMultiPoint)
                    {
                        // X is started at speed 30 without waiting. The Y move follows, and
                        // IsMoveStop then waits for X.
                        SetCurrentMoveAxisNames(new string[] { axis.XAxisName }, true);
                        // Each point is offset from the well centre by a percentage of the radius,
                        // in the same way as touch mode 0. It moves at speed 30.
                        result = _axesComp.MoveAbsAsync(axis.XAxisName, param.X + param.WellDiameter / 2f * param.MultiPointXPercents[point] * 0.01f, 30);
                        if (!result)
                        {
                            res.AlarmInfo = SR.Get(SRID.Arm_Move_Failed);
                            res.Result = ResultType.Fail;
                            return res;
                        }

                        if (!CheckAndResponseInterruptSignal(res, out res))
                            return res;

                        SetCurrentMoveTipNames(axis.YAxisNames, true);
                        // The Y offset is added to the first tip's W. Example: a diameter of 6 and
                        // a percent of 50 add 1.5.
                        result = _tipsComp.MoveY(tipPoints[0].W + param.WellDiameter / 2f * param.MultiPointYPercents[point] * 0.01f, tipSpacing, 30);
                        if (!result)
                        {
                            res.AlarmInfo = SR.Get(SRID.Tips_YMoveFailed);
                            return res;
                        }

                        if (!CheckAndResponseInterruptSignal(res, out res))
                            return res;

                        // This wait covers only the X move started above. The Y move returned once
                        // finished.
                        if (!_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetAxis(axis.XAxisName) }, out isTimeout, 60, 0, true) | isTimeout)
                        {
                            res.AlarmInfo = SR.Get(SRID.Arm_Move_Failed);
                            res.Result = ResultType.Fail;
                            return res;
                        }
                    }

                    // Null marks that no axis is moving during the plunger dispense.
                    SetCurrentMoveAxisNames(null, true);
                    // Empty-tip mode expels each tip's current volume. The last flag is true only
                    // for a single-point dispense.
                    if (param.IsEmptyTip)
                        result = _tipsComp.Dispense(out alarmCodes, tipNames,
                            tipNames.Select(name => _tipsComp.GetTip(name).CurrentVolume).ToArray(),
                            param.IsLiquidDetect, param.LiquidFollowSpeed, param.LiquidFollowLimit, param.CrossSectionArea,
                            !param.IsMix && param.IsBlowOut ? Enumerable.Repeat(param.BlowOutVolume, tipAxisNames.Count()).ToArray() : null,
                            !param.IsMultiPoint);
                    else
                        result = _tipsComp.Dispense(out alarmCodes, tipNames,
                            param.Volumes.Select((it, index) => it + airVolumes[index]).ToArray(),
                            param.IsLiquidDetect, param.LiquidFollowSpeed, param.LiquidFollowLimit, param.CrossSectionArea,
                            !param.IsMix && param.IsBlowOut ? Enumerable.Repeat(param.BlowOutVolume, tipAxisNames.Count()).ToArray() : null,
                            false);

                    // Multi-point dispensing stops at the first failing point. The points after it
                    // are not attempted.
                    if (!result)
                    {
                        res.AlarmInfo = SR.Get(SRID.NucleicAcid_DispenseFaild);
                        res.Details = new List<string>();
                        for (int i = 0; i < alarmCodes.Length; i++)
                        {
                            // Failed channels are reported by their configured tip index, not by
                            // their position in the request.
                            if (alarmCodes[i] != AlarmCodeType.NOError)
                                res.Details.Add(_tipsComp.GetTip(tipNames.ElementAt(i)).Config.Index.ToString());
                        }

                        return res;
                    }
                }

                if (param.IsLiquidDetect && param.IsEmptyTip)
                {
                    // After emptying with detection, the tips used are homed through HomeMove
                    // before the pressure check.
                    result = _tipsComp.HomeMove(tipNames);
                }

                if (param.IsCheckAirPressure)
                {
                    bool isPressureOk = false;
                    // The stopwatch starts before the first sleep, so the 30 s limit includes the
                    // first 100 ms wait.
                    Stopwatch stopwatch = Stopwatch.StartNew();
                    bool isWaiting;
                    do
                    {
                        Thread.Sleep(100);
                        result = _tipsComp.GetAirPressureValue(tipNames, out pressures);
                        // Pressure is polled every 100 ms until every channel is under
                        // AirPressureLimit in absolute value, or 30 s have passed. Example: a
                        // limit of 5 fails if one channel stays at -6 for the whole 30 s.
                        isPressureOk = pressures.ToList().TrueForAll(it => Math.Abs(it) < param.AirPressureLimit);
                        isWaiting = !isPressureOk && stopwatch.ElapsedMilliseconds < 30000L;
                    } while (isWaiting);

                    // A pressure failure returns with the tips still at dispense height. The
                    // retract to SafeZ at the end is skipped.
                    if (!isPressureOk)
                    {
                        res.AlarmInfo = SR.Get(SRID.NucleicAcid_DispenseFaild);
                        // The entry has the code AirPressureError, while res.AlarmCode itself is
                        // not changed by this step.
                        res.AlarmCollection.Add(new AlarmSummarize
                        {
                            AlarmCode = AlarmCodeType.AirPressureError,
                            AlarmInfo = res.AlarmInfo,
                            Details = new List<string>(res.Details)
                        });
                        return res;
                    }
                }

                // The after-dispense delay runs before the interrupt check, so an interrupt is
                // seen only after the wait.
                Thread.Sleep(param.DelayAfterDispense);

                if (!CheckAndResponseInterruptSignal(res, out res))
                    return res;

                #endregion

                #region 混匀

                // The loops run MixCycleCount cycles of MixTimes strokes each. Example: 2 cycles
                // of 3 give 6 aspirate-dispense pairs.
                if (param.IsMix && param.MixVolume > 0f && param.MixTimes > 0)
                {
                    for (int cycle = 0; cycle < param.MixCycleCount; cycle++)
                    {
                        for (int times = 0; times < param.MixTimes; times++)
                        {
                            // The arm moves between the aspirate and dispense spots only when the
                            // percentages differ. Otherwise both happen at the same X/Y.
                            bool isAspXChanged = param.MixAspXPercents[cycle] != param.MixDispXPercents[cycle];
                            bool isAspYChanged = param.MixAspYPercents[cycle] != param.MixDispYPercents[cycle];

                            // Tracking mode lets the aspirate and dispense calls follow the
                            // surface, so this branch does not set the mix Z itself.
                            if (param.IsMixTracking)
                            {
                                // In tracking mode the aspirate position is set at the start of
                                // each cycle or when it changes. The untracked branch does the
                                // same.
                                if (isAspXChanged || times == 0)
                                {
                                    SetCurrentMoveAxisNames(new string[] { axis.XAxisName }, true);
                                    // Example: diameter 6, X percent -50 and X 120 give 118.5.
                                    result = _axesComp.MoveAbsAsync(axis.XAxisName, param.X + param.WellDiameter / 2f * param.MixAspXPercents[cycle] * 0.01f, 30);
                                    if (!result)
                                    {
                                        res.AlarmInfo = SR.Get(SRID.Arm_Move_Failed);
                                        res.Result = ResultType.Fail;
                                        return res;
                                    }

                                    if (!CheckAndResponseInterruptSignal(res, out res))
                                        return res;
                                }

                                if (isAspYChanged || times == 0)
                                {
                                    SetCurrentMoveTipNames(axis.YAxisNames, true);
                                    result = _tipsComp.MoveY(tipPoints[0].W + param.WellDiameter / 2f * param.MixAspYPercents[cycle] * 0.01f, tipSpacing, 30);
                                    if (!result)
                                    {
                                        res.AlarmInfo = SR.Get(SRID.Tips_YMoveFailed);
                                        return res;
                                    }

                                    if (!CheckAndResponseInterruptSignal(res, out res))
                                        return res;
                                }

                                if (isAspXChanged || times == 0)
                                {
                                    // The wait applies only when X was started in this stroke,
                                    // matching the move condition above.
                                    if (!_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetAxis(axis.XAxisName) }, out isTimeout, 60, 0, true) | isTimeout)
                                    {
                                        res.AlarmInfo = SR.Get(SRID.Machine_MoveTimeoutProcess);
                                        res.Result = ResultType.Fail;
                                        return res;
                                    }
                                }

                                // With detection fully successful, all tips aspirate together with
                                // following enabled.
                                if (isDetectOk)
                                {
                                    SetCurrentMoveAxisNames(null, true);
                                    result = _tipsComp.SetVelocity(tipNames, param.MixStartVelocity[cycle], 0f, 0f, param.MixMaxVelocity[cycle], 0f, 0f);
                                    if (!result)
                                    {
                                        res.AlarmInfo = SR.Get(SRID.Tips_SetTipsVelocityFailed);
                                        return res;
                                    }

                                    SetCurrentMoveTipNames(tipNames, true);
                                    result = _tipsComp.Aspirate(out alarmCodes, tipNames, Enumerable.Repeat(param.MixVolume, tipAxisNames.Count()).ToArray(), true,
                                        param.LiquidFollowSpeed, param.LiquidFollowLimit, param.CrossSectionArea, false, false);
                                    if (!result)
                                    {
                                        res.AlarmInfo = SR.Get(SRID.NucleicAcid_Aspirate_Failed);
                                        return res;
                                    }

                                    if (!CheckAndResponseInterruptSignal(res, out res))
                                        return res;
                                }
                                else
                                {
                                    // Failed tips first go to their fallback heights. The ok tips
                                    // then aspirate with tracking, and the failed tips without it.
                                    SetCurrentMoveTipNames(failTipNames, true);
                                    // failTipZ holds one height per failed tip, in the same order
                                    // as failTipNames, as built after the fallback switch.
                                    result = _tipsComp.MoveAbsZ(failTipNames, failTipZ, (int)param.ZDownSpeed);
                                    if (!result)
                                    {
                                        res.AlarmInfo = SR.Get(SRID.Tips_MoveToDetectZFailed);
                                        return res;
                                    }

                                    if (!CheckAndResponseInterruptSignal(res, out res))
                                        return res;

                                    SetCurrentMoveAxisNames(null, true);
                                    result = _tipsComp.SetVelocity(tipNames, param.MixStartVelocity[cycle], 0f, 0f, param.MixMaxVelocity[cycle], 0f, 0f);
                                    if (!result)
                                    {
                                        res.AlarmInfo = SR.Get(SRID.Tips_SetTipsVelocityFailed);
                                        return res;
                                    }

                                    // Each option sets which tips aspirate and whether they follow
                                    // the level. Option 2 follows on all tips, option 4 uses only
                                    // the detected tips, and options 1 and 5 follow on detected
                                    // tips only.
                                    if (param.DetectFailedOption == 1)
                                    {
                                        SetCurrentMoveTipNames(okTipNames, true);
                                        // The volume array is sized for every channel, while only
                                        // the ok tips take part in this call.
                                        result = _tipsComp.Aspirate(out alarmCodes, okTipNames, Enumerable.Repeat(param.MixVolume, tipAxisNames.Count()).ToArray(), true,
                                            param.LiquidFollowSpeed, param.LiquidFollowLimit, param.CrossSectionArea, false, false);
                                        if (!result)
                                        {
                                            res.AlarmInfo = SR.Get(SRID.NucleicAcid_Aspirate_Failed);
                                            return res;
                                        }

                                        if (!CheckAndResponseInterruptSignal(res, out res))
                                            return res;

                                        SetCurrentMoveTipNames(failTipNames, true);
                                        // Failed tips aspirate at their fixed fallback height with
                                        // following turned off.
                                        result = _tipsComp.Aspirate(out alarmCodes, failTipNames, Enumerable.Repeat(param.MixVolume, failTipNames.Count()).ToArray(), false,
                                            param.LiquidFollowSpeed, param.LiquidFollowLimit, param.CrossSectionArea, false, false);
                                        if (!result)
                                        {
                                            res.AlarmInfo = SR.Get(SRID.NucleicAcid_Aspirate_Failed);
                                            return res;
                                        }

                                        if (!CheckAndResponseInterruptSignal(res, out res))
                                            return res;
                                    }
                                    else if (param.DetectFailedOption == 2)
                                    {
                                        SetCurrentMoveTipNames(tipNames, true);
                                        // With option 2 every tip, including those at the well-top
                                        // fallback, aspirates with following on.
                                        result = _tipsComp.Aspirate(out alarmCodes, tipNames, Enumerable.Repeat(param.MixVolume, tipAxisNames.Count()).ToArray(), true,
                                            param.LiquidFollowSpeed, param.LiquidFollowLimit, param.CrossSectionArea, false, false);
                                        if (!result)
                                        {
                                            res.AlarmInfo = SR.Get(SRID.NucleicAcid_Aspirate_Failed);
                                            return res;
                                        }

                                        if (!CheckAndResponseInterruptSignal(res, out res))
                                            return res;
                                    }
                                    else if (param.DetectFailedOption == 4)
                                    {
                                        SetCurrentMoveTipNames(okTipNames, true);
                                        // With option 4 the failed tips sit out the mix: they are
                                        // moved to DetectMaxZ but neither aspirate nor dispense.
                                        result = _tipsComp.Aspirate(out alarmCodes, okTipNames, Enumerable.Repeat(param.MixVolume, tipAxisNames.Count()).ToArray(), true,
                                            param.LiquidFollowSpeed, param.LiquidFollowLimit, param.CrossSectionArea, false, false);
                                        if (!result)
                                        {
                                            res.AlarmInfo = SR.Get(SRID.NucleicAcid_Aspirate_Failed);
                                            return res;
                                        }

                                        if (!CheckAndResponseInterruptSignal(res, out res))
                                            return res;
                                    }
                                    else if (param.DetectFailedOption == 5)
                                    {
                                        SetCurrentMoveTipNames(okTipNames, true);
                                        result = _tipsComp.Aspirate(out alarmCodes, okTipNames, Enumerable.Repeat(param.MixVolume, tipAxisNames.Count()).ToArray(), true,
                                            param.LiquidFollowSpeed, param.LiquidFollowLimit, param.CrossSectionArea, false, false);
                                        if (!result)
                                        {
                                            res.AlarmInfo = SR.Get(SRID.NucleicAcid_Aspirate_Failed);
                                            return res;
                                        }

                                        if (!CheckAndResponseInterruptSignal(res, out res))
                                            return res;

                                        SetCurrentMoveTipNames(failTipNames, true);
                                        result = _tipsComp.Aspirate(out alarmCodes, failTipNames, Enumerable.Repeat(param.MixVolume, failTipNames.Count()).ToArray(), false,
                                            param.LiquidFollowSpeed, param.LiquidFollowLimit, param.CrossSectionArea, false, false);
                                        if (!result)
                                        {
                                            res.AlarmInfo = SR.Get(SRID.NucleicAcid_Aspirate_Failed);
                                            return res;
                                        }

                                        if (!CheckAndResponseInterruptSignal(res, out res))
                                            return res;
                                    }
                                }

                                // When the X percentages differ, the arm moves to the dispense
                                // spot between aspirate and dispense.
                                if (isAspXChanged)
                                {
                                    SetCurrentMoveAxisNames(new string[] { axis.XAxisName }, true);
                                    result = _axesComp.MoveAbsAsync(axis.XAxisName, param.X + param.WellDiameter / 2f * param.MixDispXPercents[cycle] * 0.01f, 30);
                                    if (!result)
                                    {
                                        res.AlarmInfo = SR.Get(SRID.Arm_Move_Failed);
                                        res.Result = ResultType.Fail;
                                        return res;
                                    }

                                    if (!CheckAndResponseInterruptSignal(res, out res))
                                        return res;
                                }

                                if (isAspYChanged)
                                {
                                    SetCurrentMoveTipNames(axis.YAxisNames, true);
                                    result = _tipsComp.MoveY(tipPoints[0].W + param.WellDiameter / 2f * param.MixDispYPercents[cycle] * 0.01f, tipSpacing, 30);
                                    if (!result)
                                    {
                                        res.AlarmInfo = SR.Get(SRID.Tips_YMoveFailed);
                                        return res;
                                    }

                                    if (!CheckAndResponseInterruptSignal(res, out res))
                                        return res;
                                }

                                if (isAspXChanged)
                                {
                                    if (!_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetAxis(axis.XAxisName) }, out isTimeout, 60, 0, true) | isTimeout)
                                    {
                                        res.AlarmInfo = SR.Get(SRID.Machine_MoveTimeoutProcess);
                                        res.Result = ResultType.Fail;
                                        return res;
                                    }
                                }

                                // The dispense mirrors the aspirate split: the same tip groups and
                                // the same following choice per option.
                                if (isDetectOk)
                                {
                                    SetCurrentMoveTipNames(tipNames, true);
                                    result = _tipsComp.Dispense(out alarmCodes, tipNames, Enumerable.Repeat(param.MixVolume, tipAxisNames.Count()).ToArray(), true,
                                        param.LiquidFollowSpeed, param.LiquidFollowLimit, param.CrossSectionArea, null, false);
                                    if (!result)
                                    {
                                        res.AlarmInfo = SR.Get(SRID.NucleicAcid_MixDispenseFailed);
                                        return res;
                                    }

                                    if (!CheckAndResponseInterruptSignal(res, out res))
                                        return res;
                                }
                                else if (param.DetectFailedOption == 1)
                                {
                                    SetCurrentMoveTipNames(okTipNames, true);
                                    // IsMixTracking is always true inside this branch, so the
                                    // detected tips follow the level on dispense.
                                    result = _tipsComp.Dispense(out alarmCodes, okTipNames, Enumerable.Repeat(param.MixVolume, okTipNames.Count()).ToArray(), param.IsMixTracking,
                                        param.LiquidFollowSpeed, param.LiquidFollowLimit, param.CrossSectionArea, null, false);
                                    if (!result)
                                    {
                                        res.AlarmInfo = SR.Get(SRID.NucleicAcid_MixDispenseFailed);
                                        return res;
                                    }

                                    if (!CheckAndResponseInterruptSignal(res, out res))
                                        return res;

                                    SetCurrentMoveTipNames(failTipNames, true);
                                    result = _tipsComp.Dispense(out alarmCodes, failTipNames, Enumerable.Repeat(param.MixVolume, failTipNames.Count()).ToArray(), false,
                                        param.LiquidFollowSpeed, param.LiquidFollowLimit, param.CrossSectionArea, null, false);
                                    if (!result)
                                    {
                                        res.AlarmInfo = SR.Get(SRID.NucleicAcid_MixDispenseFailed);
                                        return res;
                                    }

                                    if (!CheckAndResponseInterruptSignal(res, out res))
                                        return res;
                                }
                                else if (param.DetectFailedOption == 2)
                                {
                                    SetCurrentMoveTipNames(tipNames, true);
                                    result = _tipsComp.Dispense(out alarmCodes, tipNames, Enumerable.Repeat(param.MixVolume, tipAxisNames.Count()).ToArray(), param.IsMixTracking,
                                        param.LiquidFollowSpeed, param.LiquidFollowLimit, param.CrossSectionArea, null, false);
                                    if (!result)
                                    {
                                        res.AlarmInfo = SR.Get(SRID.NucleicAcid_MixDispenseFailed);
                                        return res;
                                    }

                                    if (!CheckAndResponseInterruptSignal(res, out res))
                                        return res;
                                }
                                else if (param.DetectFailedOption == 4)
                                {
                                    SetCurrentMoveTipNames(okTipNames, true);
                                    result = _tipsComp.Dispense(out alarmCodes, okTipNames, Enumerable.Repeat(param.MixVolume, tipAxisNames.Count()).ToArray(), param.IsMixTracking,
                                        param.LiquidFollowSpeed, param.LiquidFollowLimit, param.CrossSectionArea, null, false);
                                    if (!result)
                                    {
                                        res.AlarmInfo = SR.Get(SRID.NucleicAcid_MixDispenseFailed);
                                        return res;
                                    }

                                    if (!CheckAndResponseInterruptSignal(res, out res))
                                        return res;
                                }
                                else if (param.DetectFailedOption == 5)
                                {
                                    SetCurrentMoveTipNames(okTipNames, true);
                                    result = _tipsComp.Dispense(out alarmCodes, okTipNames, Enumerable.Repeat(param.MixVolume, okTipNames.Count()).ToArray(), param.IsMixTracking,
                                        param.LiquidFollowSpeed, param.LiquidFollowLimit, param.CrossSectionArea, null, false);
                                    if (!result)
                                    {
                                        res.AlarmInfo = SR.Get(SRID.NucleicAcid_MixDispenseFailed);
                                        return res;
                                    }

                                    if (!CheckAndResponseInterruptSignal(res, out res))
                                        return res;

                                    SetCurrentMoveTipNames(failTipNames, true);
                                    result = _tipsComp.Dispense(out alarmCodes, failTipNames, Enumerable.Repeat(param.MixVolume, failTipNames.Count()).ToArray(), false,
                                        param.LiquidFollowSpeed, param.LiquidFollowLimit, param.CrossSectionArea, null, false);
                                    if (!result)
                                    {
                                        res.AlarmInfo = SR.Get(SRID.NucleicAcid_MixDispenseFailed);
                                        return res;
                                    }

                                    if (!CheckAndResponseInterruptSignal(res, out res))
                                        return res;
                                }
                            }
                            else
                            {
                                // The untracked branch places Z explicitly for each stroke, from
                                // the well top, the well bottom, or the level plus an offset.
                                if (isAspXChanged || times == 0)
                                {
                                    SetCurrentMoveAxisNames(new string[] { axis.XAxisName }, true);
                                    result = _axesComp.MoveAbsAsync(axis.XAxisName, param.X + param.WellDiameter / 2f * param.MixAspXPercents[cycle] * 0.01f, 30);
                                    if (!result)
                                    {
                                        res.AlarmInfo = SR.Get(SRID.Arm_Move_Failed);
                                        res.Result = ResultType.Fail;
                                        return res;
                                    }

                                    if (!CheckAndResponseInterruptSignal(res, out res))
                                        return res;
                                }

                                if (isAspYChanged || times == 0)
                                {
                                    SetCurrentMoveTipNames(axis.YAxisNames, true);
                                    result = _tipsComp.MoveY(tipPoints[0].W + param.WellDiameter / 2f * param.MixAspYPercents[cycle] * 0.01f, tipSpacing, 30);
                                    if (!result)
                                    {
                                        res.AlarmInfo = SR.Get(SRID.Tips_YMoveFailed);
                                        return res;
                                    }

                                    if (!CheckAndResponseInterruptSignal(res, out res))
                                        return res;
                                }

                                if (isAspXChanged || times == 0)
                                {
                                    if (!_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetAxis(axis.XAxisName) }, out isTimeout, 60, 0, true) | isTimeout)
                                    {
                                        res.AlarmInfo = SR.Get(SRID.Machine_MoveTimeoutProcess);
                                        res.Result = ResultType.Fail;
                                        return res;
                                    }
                                }

                                // When aspirate and dispense share the same mode and offset, Z is
                                // set once per cycle and the tips stay there between strokes.
                                bool isSameZ = param.MixAspPosModes[cycle] == param.MixDispPosModes[cycle]
                                    && param.MixAspOffsets[cycle] == param.MixDispOffsets[cycle];

                                if (!isSameZ || times == 0)
                                {
                                    // The initial value is replaced in every case below, so
                                    // DispenseZ only serves as the starting value.
                                    float[] aspZ = param.DispenseZ;
                                    // Mode 1 is measured from the well top, mode 2 from the well
                                    // bottom, and any other mode from the liquid level.
                                    if (param.MixAspPosModes[cycle] == 1)
                                        aspZ = topZ.Select(z => z + param.MixAspOffsets[cycle]).ToArray();
                                    else if (param.MixAspPosModes[cycle] == 2)
                                        aspZ = bottomZ.Select(z => z - param.MixAspOffsets[cycle]).ToArray();
                                    else
                                        aspZ = liquidZ.Select(z => z + param.MixAspOffsets[cycle]).ToArray();

                                    // The aspirate height is reached at ZDownSpeed, while the move
                                    // to the dispense height below uses ZUpSpeed.
                                    SetCurrentMoveTipNames(tipNames, true);
                                    result = _tipsComp.MoveAbsZ(tipNames, aspZ, (int)param.ZDownSpeed);
                                    if (!result)
                                    {
                                        res.AlarmInfo = SR.Get(SRID.Tips_MoveToDetectZFailed);
                                        return res;
                                    }

                                    if (!CheckAndResponseInterruptSignal(res, out res))
                                        return res;
                                }

                                SetCurrentMoveAxisNames(null, true);
                                result = _tipsComp.SetVelocity(tipNames, param.MixStartVelocity[cycle], 0f, 0f, param.MixMaxVelocity[cycle], 0f, 0f);
                                if (!result)
                                {
                                    res.AlarmInfo = SR.Get(SRID.Tips_SetTipsVelocityFailed);
                                    return res;
                                }

                                SetCurrentMoveTipNames(tipNames, true);
                                // This aspirate does no level following, because the tips are
                                // already at a fixed height.
                                result = _tipsComp.Aspirate(out alarmCodes, tipNames, Enumerable.Repeat(param.MixVolume, tipAxisNames.Count()).ToArray(), false, false);
                                if (!result)
                                {
                                    res.AlarmInfo = SR.Get(SRID.NucleicAcid_Aspirate_Failed);
                                    return res;
                                }

                                if (!CheckAndResponseInterruptSignal(res, out res))
                                    return res;

                                if (!isSameZ)
                                {
                                    // For mode 0 the dispense offset is used only when detection
                                    // succeeded. Otherwise the tips dispense at the level or
                                    // fallback height itself.
                                    float[] dispZ = param.DispenseZ;
                                    if (param.MixDispPosModes[cycle] == 1)
                                        dispZ = topZ.Select(z => z + param.MixDispOffsets[cycle]).ToArray();
                                    else if (param.MixDispPosModes[cycle] == 2)
                                        dispZ = bottomZ.Select(z => z - param.MixDispOffsets[cycle]).ToArray();
                                    else
                                        dispZ = !isDetectOk ? liquidZ : liquidZ.Select(z => z + param.MixDispOffsets[cycle]).ToArray();

                                    SetCurrentMoveTipNames(tipNames, true);
                                    result = _tipsComp.MoveAbsZ(tipNames, dispZ, (int)param.ZUpSpeed);
                                    if (!result)
                                    {
                                        res.AlarmInfo = SR.Get(SRID.Tips_MoveToDispenseZFailed);
                                        return res;
                                    }

                                    if (!CheckAndResponseInterruptSignal(res, out res))
                                        return res;
                                }

                                if (isAspXChanged)
                                {
                                    SetCurrentMoveAxisNames(new string[] { axis.XAxisName }, true);
                                    result = _axesComp.MoveAbsAsync(axis.XAxisName, param.X + param.WellDiameter / 2f * param.MixDispXPercents[cycle] * 0.01f, 30);
                                    if (!result)
                                    {
                                        res.AlarmInfo = SR.Get(SRID.Arm_Move_Failed);
                                        res.Result = ResultType.Fail;
                                        return res;
                                    }

                                    if (!CheckAndResponseInterruptSignal(res, out res))
                                        return res;
                                }

                                if (isAspYChanged)
                                {
                                    SetCurrentMoveTipNames(axis.YAxisNames, true);
                                    result = _tipsComp.MoveY(tipPoints[0].W + param.WellDiameter / 2f * param.MixDispYPercents[cycle] * 0.01f, tipSpacing, 30);
                                    if (!result)
                                    {
                                        res.AlarmInfo = SR.Get(SRID.Tips_YMoveFailed);
                                        return res;
                                    }

                                    if (!CheckAndResponseInterruptSignal(res, out res))
                                        return res;
                                }

                                if (isAspXChanged)
                                {
                                    if (!_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetAxis(axis.XAxisName) }, out isTimeout, 60, 0, true) | isTimeout)
                                    {
                                        res.AlarmInfo = SR.Get(SRID.Machine_MoveTimeoutProcess);
                                        res.Result = ResultType.Fail;
                                        return res;
                                    }
                                }

                                // Null is passed before the plunger-only dispense, since no tip
                                // axis moves in Z here.
                                SetCurrentMoveTipNames(null, true);
                                // This dispense uses the shorter overload, with no following and
                                // no blow-out volumes.
                                result = _tipsComp.Dispense(out alarmCodes, tipNames, Enumerable.Repeat(param.MixVolume, tipAxisNames.Count()).ToArray(), null, false);
                                if (!result)
                                {
                                    res.AlarmInfo = SR.Get(SRID.NucleicAcid_MixDispenseFailed);
                                    return res;
                                }

                                if (!CheckAndResponseInterruptSignal(res, out res))
                                    return res;
                            }
                        }
                    }

                    // After mixing, the arm and tips go back to the well centre, and the dispense
                    // velocity is restored for the steps that follow.
                    SetCurrentMoveAxisNames(new string[] { axis.XAxisName }, true);
                    // The arm returns to the converted X at speed 30. Tips stay at their last mix
                    // height during this move.
                    result = _axesComp.MoveAbsAsync(axis.XAxisName, param.X, 30);
                    if (!result)
                    {
                        res.AlarmInfo = SR.Get(SRID.Arm_Move_Failed);
                        res.Result = ResultType.Fail;
                        return res;
                    }

                    if (!CheckAndResponseInterruptSignal(res, out res))
                        return res;

                    SetCurrentMoveTipNames(axis.YAxisNames, true);
                    // The tips return to the first tip's W, undoing any mix Y offset, at speed 30.
                    result = _tipsComp.MoveY(tipPoints[0].W, tipSpacing, 30);
                    if (!result)
                    {
                        res.AlarmInfo = SR.Get(SRID.Tips_YMoveFailed);
                        return res;
                    }

                    if (!CheckAndResponseInterruptSignal(res, out res))
                        return res;

                    if (!_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetAxis(axis.XAxisName) }, out isTimeout, 60, 0, true) | isTimeout)
                    {
                        res.AlarmInfo = SR.Get(SRID.Machine_MoveTimeoutProcess);
                        res.Result = ResultType.Fail;
                        return res;
                    }

                    SetCurrentMoveAxisNames(null, true);
                    // The dispense velocities are set again so that the Z move and any later
                    // plunger use start from the dispense settings.
                    result = _tipsComp.SetVelocity(tipNames, 0f, 0f, 0f, param.VelocityStart, param.VelocityStop, param.Acc);
                    if (!result)
                    {
                        res.AlarmInfo = SR.Get(SRID.Tip_Velocity_Setting_Faild);
                        return res;
                    }
                }

                #endregion

                #region 贴壁

                // Touch-off runs after mixing. The tips go up to WellTopZ first, at TouchSpeed
                // rather than ZUpSpeed.
                if (param.IsTouchTip)
                {
                    SetCurrentMoveTipNames(tipNames, true);
                    // The tips rise to the well top before touching off, so the wall contact
                    // happens at the rim height.
                    result = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.WellTopZ, tipNames.Count()).ToArray(), (int)param.TouchSpeed);
                    if (!result)
                    {
                        res.AlarmInfo = SR.Get(SRID.Tips_MoveToTouchZFailed);
                        return res;
                    }

                    if (!CheckAndResponseInterruptSignal(res, out res))
                        return res;

                    switch (param.TouchMode)
                    {
                        // Mode 0 moves to a percentage offset on both X and Y, waits TouchDelay
                        // milliseconds, then returns to the centre and W.
                        case 0:
                            SetCurrentMoveAxisNames(new string[] { axis.XAxisName }, true);
                            result = _axesComp.MoveAbsAsync(axis.XAxisName, param.X + param.WellDiameter / 2f * param.TouchXPercent * 0.01f, 30);
                            if (!result)
                            {
                                res.AlarmInfo = SR.Get(SRID.Arm_Move_Failed);
                                res.Result = ResultType.Fail;
                                return res;
                            }

                            if (!CheckAndResponseInterruptSignal(res, out res))
                                return res;

                            SetCurrentMoveTipNames(axis.YAxisNames, true);
                            result = _tipsComp.MoveY(tipPoints[0].W + param.WellDiameter / 2f * param.TouchYPercent * 0.01f, tipSpacing, 30);
                            if (!result)
                            {
                                res.AlarmInfo = SR.Get(SRID.Tips_YMoveFailed);
                                return res;
                            }

                            if (!_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetAxis(axis.XAxisName) }, out isTimeout, 60, 0, true) | isTimeout)
                            {
                                res.AlarmInfo = SR.Get(SRID.Machine_MoveTimeoutProcess);
                                res.Result = ResultType.Fail;
                                return res;
                            }

                            // TouchDelay is in milliseconds, and it runs after X has stopped, so
                            // the tip rests against the wall for that time.
                            Thread.Sleep(param.TouchDelay);
                            if (!CheckAndResponseInterruptSignal(res, out res))
                                return res;

                            SetCurrentMoveAxisNames(new string[] { axis.XAxisName }, true);
                            // The return reuses param.X, the converted arm X, which is where the
                            // arm stood before touching.
                            result = _axesComp.MoveAbsAsync(axis.XAxisName, param.X, 30);
                            if (!result)
                            {
                                res.AlarmInfo = SR.Get(SRID.Arm_Move_Failed);
                                res.Result = ResultType.Fail;
                                return res;
                            }

                            if (!CheckAndResponseInterruptSignal(res, out res))
                                return res;

                            SetCurrentMoveTipNames(axis.YAxisNames, true);
                            result = _tipsComp.MoveY(tipPoints[0].W, tipSpacing, 30);
                            if (!result)
                            {
                                res.AlarmInfo = SR.Get(SRID.Tips_YMoveFailed);
                                return res;
                            }

                            if (!CheckAndResponseInterruptSignal(res, out res))
                                return res;

                            if (!_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetAxis(axis.XAxisName) }, out isTimeout, 60, 0, true) | isTimeout)
                            {
                                res.AlarmInfo = SR.Get(SRID.Machine_MoveTimeoutProcess);
                                res.Result = ResultType.Fail;
                                return res;
                            }
                            break;
                        case 1:
                            SetCurrentMoveAxisNames(new string[] { axis.XAxisName }, true);
                            // The touch-off and the return move by equal and opposite relative
                            // distances, which brings X back to where it started.
                            result = _axesComp.MoveRel(axis.XAxisName, param.TouchDistance, (int)param.TouchSpeed, true);
                            if (!result)
                            {
                                res.AlarmInfo = SR.Get(SRID.Arm_TouchMoveFailed);
                                return res;
                            }

                            Thread.Sleep(param.TouchDelay);
                            if (!CheckAndResponseInterruptSignal(res, out res))
                                return res;

                            SetCurrentMoveAxisNames(new string[] { axis.XAxisName }, true);
                            result = _axesComp.MoveRel(axis.XAxisName, -param.TouchDistance, (int)param.TouchSpeed, true);
                            if (!result)
                            {
                                res.AlarmInfo = SR.Get(SRID.Arm_TouchBackFailed);
                                return res;
                            }

                            if (!CheckAndResponseInterruptSignal(res, out res))
                                return res;
                            break;
                        // Mode 2 is mode 1 mirrored: the touch-off goes in negative X and the
                        // return in positive X.
                        case 2:
                            SetCurrentMoveAxisNames(new string[] { axis.XAxisName }, true);
                            result = _axesComp.MoveRel(axis.XAxisName, -param.TouchDistance, (int)param.TouchSpeed, true);
                            if (!result)
                            {
                                res.AlarmInfo = SR.Get(SRID.Arm_TouchMoveFailed);
                                return res;
                            }

                            Thread.Sleep(param.TouchDelay);
                            if (!CheckAndResponseInterruptSignal(res, out res))
                                return res;

                            SetCurrentMoveAxisNames(new string[] { axis.XAxisName }, true);
                            result = _axesComp.MoveRel(axis.XAxisName, param.TouchDistance, (int)param.TouchSpeed, true);
                            if (!result)
                            {
                                res.AlarmInfo = SR.Get(SRID.Arm_TouchBackFailed);
                                return res;
                            }

                            if (!CheckAndResponseInterruptSignal(res, out res))
                                return res;
                            break;
                        case 3:
                            SetCurrentMoveTipNames(axis.YAxisNames, true);
                            // IsReverseY flips the sign of the Y step, so mode 3 and mode 4 keep
                            // their meaning on either Y orientation.
                            result = _tipsComp.MoveY(tipPoints[0].W + (IsReverseY ? -1f : 1f) * param.TouchDistance, tipSpacing, 30);
                            if (!result)
                            {
                                res.AlarmInfo = SR.Get(SRID.Tips_YMoveFailed);
                                return res;
                            }

                            Thread.Sleep(param.TouchDelay);
                            if (!CheckAndResponseInterruptSignal(res, out res))
                                return res;

                            SetCurrentMoveTipNames(axis.YAxisNames, true);
                            result = _tipsComp.MoveY(tipPoints[0].W, tipSpacing, 30);
                            if (!result)
                            {
                                res.AlarmInfo = SR.Get(SRID.Tips_YMoveFailed);
                                return res;
                            }

                            if (!CheckAndResponseInterruptSignal(res, out res))
                                return res;
                            break;
                        case 4:
                            SetCurrentMoveTipNames(axis.YAxisNames, true);
                            // Mode 4 uses the opposite sign from mode 3 for the same IsReverseY
                            // setting.
                            result = _tipsComp.MoveY(tipPoints[0].W + (IsReverseY ? 1f : -1f) * param.TouchDistance, tipSpacing, 30);
                            if (!result)
                            {
                                res.AlarmInfo = SR.Get(SRID.Tips_YMoveFailed);
                                return res;
                            }

                            Thread.Sleep(param.TouchDelay);
                            if (!CheckAndResponseInterruptSignal(res, out res))
                                return res;

                            SetCurrentMoveTipNames(axis.YAxisNames, true);
                            result = _tipsComp.MoveY(tipPoints[0].W, tipSpacing, 30);
                            if (!result)
                            {
                                res.AlarmInfo = SR.Get(SRID.Tips_YMoveFailed);
                                return res;
                            }

                            if (!CheckAndResponseInterruptSignal(res, out res))
                                return res;
                            break;
                    }
                }

                #endregion

                #region 结束

                // All tips used in the command rise to SafeZ at ZUpSpeed before the result is
                // decided.
                SetCurrentMoveTipNames(tipNames, true);
                // This is the last hardware call on the normal path, so its return becomes result
                // for the success test below.
                result = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.SafeZ, tipNames.Count()).ToArray(), (int)param.ZUpSpeed);
                if (!result)
                {
                    res.AlarmInfo = SR.Get(SRID.Tips_MoveZFailed);
                    return res;
                }

                if (!CheckAndResponseInterruptSignal(res, out res))
                    return res;

                // AlarmCollection can still hold depth, detection or pressure entries here.
                // Pressure entries cannot remain, because that check returns early.
                if (res.AlarmCollection != null && res.AlarmCollection.Count > 0)
                {
                    bool isFail;
                    // Leftover alarms fail the command in two cases. One is detection with option
                    // 4 whose failure entry is still present. The other is any depth-out-of-range
                    // alarm. The other alarms are kept but still allow success.
                    if (!param.IsLiquidDetect || param.DetectFailedOption != 4
                        || !res.AlarmCollection.Exists(it => it.AlarmInfo == SR.Get(SRID.LiquidDetect_Failed)))
                        isFail = res.AlarmCollection.Exists(it => it.AlarmCode == AlarmCodeType.LiquidDepthOutOfRange);
                    else
                        isFail = true;

                    // When a leftover alarm fails the command, the tips are already at SafeZ, and
                    // AlarmInfo and AlarmCode keep their last values.
                    if (isFail)
                    {
                        res.Result = ResultType.Fail;
                        return res;
                    }
                }

                // The command succeeds only if the last hardware call reported success.
                res.Result = result ? ResultType.Success : ResultType.Fail;
                // On success the code becomes NOError, replacing any NOErrNeedAlarm set during
                // detection. The AlarmCollection entries are kept.
                if (result)
                    res.AlarmCode = AlarmCodeType.NOError;
                return res;

                #endregion
            }
            catch (Exception exp)
            {
                // Any exception is reported as failure, with the full exception text.
                res.AlarmInfo = exp.ToString();
                // Result is still Fail here, because Success is set only on the line just before
                // the final return.
                return res;
            }
            finally
            {
                // The monitor is always stopped, even after an early return or an exception.
                // Errors from waiting on it are ignored so they cannot replace the result being
                // returned.
                cts.Cancel();
                try
                {
                    // The null test covers returns that happened before the tip-mount check had
                    // passed, when no monitor was ever started.
                    if (monitorTask != null)
                        monitorTask.Wait();
                }
                catch (Exception)
                {
                }

                // The final result is always logged, whatever the path out.
                LogHelper.WriteLog(JsonConvert.SerializeObject(res));
            }
        }
    }
}
