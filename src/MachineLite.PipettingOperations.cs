/*
 * Runs the pipetting arm through its liquid-handling sequences: aspirate, dispense, mix, tip mount
 * and drop, tip-rack load and unload, single-arm Z moves, homing and alarm reset. Each sequence
 * rounds its parameter object into local coordinates, volumes and speeds, resolves the arm's axes
 * through _TipsComp.GetArmAxisById, and then issues axis moves through _AxesComp and pump or tip
 * commands through _TipsComp and _LiquidsComp. AspirateM and DispenseM share the field
 * _aspiratedVolume. AspirateM writes the amount it drew, and DispenseM dispenses that amount when
 * useSetDistance is false, so such a dispense depends on a prior aspirate. Both methods start an
 * interrupt handler on a separate task. On any exception inside their try blocks they stop all
 * axes, move to the base Z height over the working XY, and rethrow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DriverLibrary;
using DriverManager;

namespace DriverLib.Engine
{
    /// <summary>
    /// 机器操作
    /// </summary>
    public partial class MachineLite : MachineBase
    {
        #region 移液操作
        /// <summary>
        /// 吸液
        /// </summary>
        public void AspirateM(AspirateMParam param)
        {
            // Starts HandleInterruptCammand on a separate task with this call's token. The
            // ThrowIfCancellationRequested checks below are where a cancellation of that token
            // ends the sequence and routes it into the OperationCanceledException handler, which
            // stops and parks the arm.
            CancellationTokenSource interruptSource = new CancellationTokenSource();
            TaskHelper.StartNew(-1, () => { HandleInterruptCammand(interruptSource.Token); });

            // Only the first row from GetDataListMark is used. Any exception, including one from
            // an empty list, is swallowed and leaves aspirateset null. A null setting is turned
            // into an exception later, inside the try block, so the stop-and-park handling still
            // runs.
            GA panda = GA.GetIns();
            AspirateSetting aspirateset = null;
            try
            {
                aspirateset = panda._AspirateSettingDal.GetDataListMark()[0];
            }
            catch (Exception)
            {
            }

            int armId = param.armId;
            // Coordinates are rounded to two decimals, and the volume and speed to one decimal.
            // For example, a speed of 1500.06 becomes 1500.1, and the (int) casts used for track
            // XY moves then truncate it to 1500.
            float basezAxisVal = (float)Math.Round(param.basezAxisVal, 2);
            float zAxisVal = (float)Math.Round(param.zAxisVal, 2);
            float xAxisVal = (float)Math.Round(param.xAxisVal, 2);
            float yAxisVal = (float)Math.Round(param.yAxisVal, 2);
            float distance = (float)Math.Round(param.distance, 1);
            float speed = (float)Math.Round(param.speed, 1);
            bool isSurvey = param.isSurvey;


            // Every XY move in this call uses the X axis name that GetArmXAxisName returns for
            // this arm's AxisSet under the current _xAxisMode.
            AxisSet armAxis = _TipsComp.GetArmAxisById(armId);
            string xAxisName = GetArmXAxisName(armAxis, _xAxisMode);

            // This check runs after the interrupt task has started but outside the try block. A
            // disconnected machine therefore throws before any motion, and no park move is
            // attempted.
            if (this.Connected == false)
                throw new Exception($"{Resources.bn9C3PvuAM()}，{this.Name}");

            // Called before the try block, so an exception here propagates without StopMoveAll or
            // the park move.
            _TipsComp.StartMoveToWellzZero(armId);
            try
            {
                // The first XY move uses fixed speed arguments of 2048 for both axes, independent
                // of param.speed.
                _AxesComp.MoveToXYAndWaitArrive(yAxisVal, xAxisVal, 2048, 2048, xAxisName);

                // Picks the WELL_Z axis whose Name equals the arm's AxisZ. If none matches,
                // wellZAxis is null, and its first dereference throws inside the try, which leads
                // to stop and park.
                DriverLibrary.HXAxis wellZAxis = _AxesComp.GetAxesByMode("WELL_Z").Find(e => e.Name == armAxis.AxisZ);

                if (aspirateset != null)
                {
                    // With tipState 0, the clean volume must cover the requested distance plus
                    // cleanOutputVolume. For example, cleanVol 50 with distance 40 and
                    // cleanOutputVolume 15 needs 55, so the call throws before any Z motion. Other
                    // tipState values skip this check.
                    if (aspirateset.tipState == 0 && aspirateset.cleanVol < distance + param.cleanOutputVolume)
                    {
                        throw new Exception("{清洗量}小于滴头量，请减少滴头量!");
                    }
                    else
                    {
                        // One wellFactor is looked up from this XY and the Z axis name, and it is
                        // passed to every ToZPosition and ToVolume call below. All Z targets and
                        // volume values in this well are therefore derived with the same factor.
                        var wellFactor = GetWellFactor(Resources.zZSTFxuK8Q(), yAxisVal, xAxisVal, wellZAxis.Name);
                        // Survey mode walks the points read from trackFileName and aspirates
                        // distance at each one. Otherwise a single aspiration is made at zAxisVal,
                        // with optional bubble and first-level detection first.
                        if (isSurvey)
                        {
                            // ParseXY yields (x, y, z) tuples. They are visited in list order, and
                            // each point's z is used both as a Z target and as the input for
                            // volume and compensation lookups.
                            var track = ParseXY(param.trackFileName);
                            foreach (var item in track)
                            {
                                // Track XY moves use the rounded speed cast to int. The 30 ms
                                // sleep separates the XY arrival from the Z descent.
                                _AxesComp.MoveToXYAndWaitArrive(item.y, item.x, (int)speed, (int)speed, xAxisName);
                                Thread.Sleep(30);
                                // The Z target is the point's z passed through ToZPosition with
                                // wellFactor and rounded to two decimals. It is sent at speed 8000
                                // to the WELL_Z node.
                                _AxesComp.MoveToWellZAndWaitArrive((float)Math.Round(ToZPosition(item.z, wellFactor), 2), 8000, wellZAxis.NodeName);
                                if (!string.IsNullOrWhiteSpace(param.bubbleFileName))
                                {
                                    // Bubble detection runs at every track point, but only when a
                                    // bubble file name is set. It receives the point's raw z
                                    // rather than the converted position.
                                    BubbleDetection(param.armId, item.x, item.y, (float)item.z, param.bubbleFileName, wellZAxis.Name, xAxisName);
                                }
                                // Aborts when OriginalPos minus CurPosition is at or below
                                // wellBottomSafeDistance. For example, OriginalPos 0, CurPosition
                                // -3 and a safe distance of 5 give 3 <= 5, so the call throws, and
                                // the catch stops and parks the arm.
                                if (wellZAxis.OriginalPos - wellZAxis.CurPosition <= param.wellBottomSafeDistance)
                                {
                                    throw new Exception($"{_bottomSafeMessage}{param.wellBottomSafeDistance}{Resources.LVtKwbyyPL()}");
                                }
                                // Relative Z move of wellBottomSafeDistance minus (CurPosition -
                                // OriginalPos), made at the aspirate speed. With OriginalPos 0,
                                // CurPosition -3 and a safe distance of 5, the move is 5 - (-3) =
                                // 8.
                                _AxesComp.MoveToWellZBy((float)(param.wellBottomSafeDistance - (wellZAxis.CurPosition - wellZAxis.OriginalPos)), speed, wellZAxis.NodeName);
                                // With an FFCO file, AspirateEx receives the compensation looked
                                // up for this point and the point's volume from ToVolume as text.
                                // Without one, it receives the nominal distance as text and "0".
                                if (!string.IsNullOrWhiteSpace(param.FFCOvolumeFileName))
                                {
                                    _TipsComp.AspirateEx(distance, GetCompensation(item.x, item.y, (float)item.z, param.FFCOvolumeFileName), ToVolume((float)item.z, wellFactor).ToString(), 6000);
                                }
                                else
                                {
                                    _TipsComp.AspirateEx(distance, distance.ToString(), "0", 6000);
                                }

                                // Repeats the XY move to the same point at the track speed after
                                // aspirating, before the next point is taken.
                                _AxesComp.MoveToXYAndWaitArrive(item.y, item.x, (int)speed, (int)speed, xAxisName);
                            }
                            // Stores the total drawn over the whole track. For example, 10 points
                            // of distance 2.5 give 25. DispenseM reads this value when
                            // useSetDistance is false.
                            _aspiratedVolume = distance * track.Count;

                            // CancelInterrupt is reached only after every track point has been
                            // aspirated. An exception part-way through skips it and goes to the
                            // handlers below.
                            CancelInterrupt();
                        }
                        else
                        {
                            // Cancellation is checked between motion stages of the single-point
                            // path, so an interrupt takes effect at the next check rather than in
                            // the middle of a move.
                            interruptSource.Token.ThrowIfCancellationRequested();
                            // Detection runs only when a bubble file or a first-detection file is
                            // named. After detection, Z moves to zAxisVal unconverted. Without
                            // detection, zAxisVal is passed through ToZPosition with wellFactor
                            // first.
                            if (!string.IsNullOrWhiteSpace(param.bubbleFileName) || !string.IsNullOrWhiteSpace(param.firstDetectionFileName))
                            {
                                // When bubble detection is requested first, the liquid height is
                                // surveyed once and reused for bubble detection and, if named, for
                                // first detection.
                                if (!string.IsNullOrWhiteSpace(param.bubbleFileName) && param.firstBubbleDetection)
                                {
                                    var liquidHeight = SurveyLiquidHeight(yAxisVal, xAxisVal, wellZAxis.Name, xAxisName);
                                    BubbleDetection(param.armId, xAxisVal, yAxisVal, liquidHeight, param.bubbleFileName, wellZAxis.Name, xAxisName);
                                    if (!string.IsNullOrWhiteSpace(param.firstDetectionFileName))
                                    {
                                        FirstDetection(param.armId, xAxisVal, yAxisVal, liquidHeight, param.firstDetectionFileName, wellZAxis.Name, param.firstLevelDistance);
                                    }
                                }
                                else if (!string.IsNullOrWhiteSpace(param.firstDetectionFileName))
                                {
                                    // Without first bubble detection, first detection receives
                                    // zAxisVal converted through ToZPosition instead of a surveyed
                                    // liquid height.
                                    FirstDetection(param.armId, xAxisVal, yAxisVal, (float)Math.Round(ToZPosition(zAxisVal, wellFactor), 2), param.firstDetectionFileName, wellZAxis.Name, param.firstLevelDistance);
                                }
                                _AxesComp.MoveToWellZAndWaitArrive(zAxisVal, 8000, wellZAxis.NodeName);
                            }
                            else
                            {
                                _AxesComp.MoveToWellZAndWaitArrive((float)Math.Round(ToZPosition(zAxisVal, wellFactor), 2), 8000, wellZAxis.NodeName);
                            }
                            // Same bottom-clearance rule as on the track path: OriginalPos minus
                            // CurPosition at or below wellBottomSafeDistance throws before the
                            // safe-distance offset move.
                            if (wellZAxis.OriginalPos - wellZAxis.CurPosition <= param.wellBottomSafeDistance)
                            {
                                throw new Exception($"{_bottomSafeMessage}{param.wellBottomSafeDistance.ToString()}{Resources.LVtKwbyyPL()}");
                            }
                            interruptSource.Token.ThrowIfCancellationRequested();
                            // 滴液头吸纯液体Z轴下降一段距离
                            if (param.wellBottomSafeDistance > 0)
                            {
                                // Uses the same relative-offset formula as the track path. It is
                                // skipped entirely when wellBottomSafeDistance is zero or
                                // negative.
                                _AxesComp.MoveToWellZBy((float)(param.wellBottomSafeDistance - (wellZAxis.CurPosition - wellZAxis.OriginalPos)), speed, wellZAxis.NodeName);
                            }


                            interruptSource.Token.ThrowIfCancellationRequested();
                            // Z then moves absolutely to zAxisVal through ToZPosition. The
                            // aspiration therefore happens at that position, whatever the
                            // preceding relative move did.
                            _AxesComp.MoveToWellZAndWaitArrive((float)Math.Round(ToZPosition(zAxisVal, wellFactor), 2), 8000, wellZAxis.NodeName);

                            interruptSource.Token.ThrowIfCancellationRequested();

                            // The single-point compensation lookup and volume use zAxisVal and the
                            // request's X and Y rather than a track point.
                            if (!string.IsNullOrWhiteSpace(param.FFCOvolumeFileName))
                                _TipsComp.AspirateEx(distance, GetCompensation(xAxisVal, yAxisVal, zAxisVal, param.FFCOvolumeFileName), ToVolume(zAxisVal, wellFactor).ToString(), 6000);
                            else
                            {
                                _TipsComp.AspirateEx(distance, $"{distance}", "0", 6000);
                            }
                            // Overwrites rather than adds to the value from any earlier call. A
                            // later DispenseM with useSetDistance false dispenses exactly this
                            // distance.
                            _aspiratedVolume = distance;
                            interruptSource.Token.ThrowIfCancellationRequested();
                            // After aspirating, Z moves to zAxisVal as a raw position, not through
                            // ToZPosition as the descent did.
                            _AxesComp.MoveToWellZAndWaitArrive((float)Math.Round(zAxisVal, 2), 8000, wellZAxis.NodeName);
                            interruptSource.Token.ThrowIfCancellationRequested();
                        }

                    }
                }
                else
                {
                    // Reached when the aspirate settings row could not be read. Because this is
                    // inside the try, the arm is stopped and parked before the exception leaves.
                    throw new Exception($"{_aspirateSettingMissingMessage}");
                }


                // Normal exit: StartMoveToWellzZero for the arm, then an XYZ move on the arm's
                // PipeLine axis to basezAxisVal over the request's XY at speed 6000.
                _TipsComp.StartMoveToWellzZero(armId);
                _AxesComp.MoveToXYZAndWaitArrive(armAxis.PipeLine, yAxisVal, xAxisVal, (float)Math.Round(basezAxisVal, 2), 6000, xAxisName);
            }
            catch (OperationCanceledException)
            {
                // Every axis is stopped before the park move, and the park uses the same target as
                // a normal exit. The caught cancellation is then rethrown unchanged.
                _AxesComp.StopMoveAll();
                _AxesComp.MoveToXYZAndWaitArrive(armAxis.PipeLine, yAxisVal, xAxisVal, (float)Math.Round(basezAxisVal, 2), 6000, xAxisName);
                throw;
            }
            catch (Exception e)
            {
                _AxesComp.StopMoveAll();
                _AxesComp.MoveToXYZAndWaitArrive(armAxis.PipeLine, yAxisVal, xAxisVal, (float)Math.Round(basezAxisVal, 2), 6000, xAxisName);
                // Rethrows after parking. If StopMoveAll or the park move throws, that exception
                // leaves instead of the original one.
                throw e;
            }
        }

        /// <summary>
        /// 分液
        /// </summary>
        public void DispenseM(DispenseMParam param)
        {
            // Dispenses either along a surveyed track or at one point. The target is an on-deck
            // well when liquidType is 0, and an external vessel otherwise. With isMoveDown, a
            // pre-stage first confirms liquids in the message slots and writes their depth and
            // presence into slot details. This pre-stage runs before the try block.
            CancellationTokenSource interruptSource = new CancellationTokenSource();
            TaskHelper.StartNew(-1, () => { HandleInterruptCammand(interruptSource.Token); });

            int armId = param.armId;
            float basezAxisVal = (float)Math.Round(param.basezAxisVal, 2);
            float zAxisVal = (float)Math.Round(param.zAxisVal, 2);
            int knockWallDelay = param.knockWallDelay;
            // Volume and speed keep one decimal, and the coordinates keep two. drawZ and zAxisVal
            // both round param.zAxisVal, so they start equal.
            float distance = (float)Math.Round(param.distance, 1);
            float speed = (float)Math.Round(param.speed, 1);

            float drawX = (float)Math.Round(param.xAxisVal, 2);
            float drawY = (float)Math.Round(param.yAxisVal, 2);
            float drawZ = (float)Math.Round(param.zAxisVal, 2);

            AxisSet armAxis = _TipsComp.GetArmAxisById(armId);
            // Unlike AspirateM, the X axis name here is the WELL_X axis from GetAxisByType, not
            // the arm-specific name from GetArmXAxisName.
            string xAxisName = this._AxesComp.GetAxisByType("WELL_X").Name;
            // mixHeight is never reassigned, so OnMixSchemeByWell always receives 0.
            double mixHeight = 0;

            // The WELL_Z axis is matched on the arm's AxisZ, as in AspirateM.
            DriverLibrary.HXAxis wellZAxis = _AxesComp.GetAxesByMode("WELL_Z").Find(e => e.Name == armAxis.AxisZ);

            var dispenseDistance = distance;
            var dispenseZ = zAxisVal;
            // dispenseDistance, dispenseZ and drawPoint are working copies. The confirm and
            // cup-detection calls may rewrite them by ref, while drawX, drawY and drawZ stay
            // unchanged.
            var drawPoint = (drawX, drawY, drawZ);
            if (param.isMoveDown)
            {
                // A moveDistancePos of 0 stores each confirmed depth under the JetLength key. Any
                // other value stores it under JetInsertDepth.
                var depthKey = param.moveDistancePos == 0 ? "JetLength" : "JetInsertDepth";
                List<LiquidModel> liquids = new List<LiquidModel>();
                List<SlotModel> slots = new List<SlotModel>();

                // Message slots start with empty detail dictionaries. Plate slots carry well
                // spacing X, well spacing Y and default volume taken from slotData1, slotData2 and
                // slotData3.
                var msgSlots = this._DKindSlotComp.getAllData().Where(s => s.slotType == "FC501_MSG8")
                    .Select(s => new SlotModel { slotNum = s.slotNum, slotDetail = new Dictionary<string, object>(), slotType = s.slotType }).ToList();
                var plateSlots = this._slotComp.getAllData().Where(s => s.slotType == "FC501_PLAYE")
                    .Select(s => new SlotModel { slotNum = s.slotNum, slotDetail = new Dictionary<string, object> { { "wellSpacingX", s.slotData1 }, { "wellSpacingY", s.slotData2 }, { "defaultVol_uL", s.slotData3 } }, slotType = s.slotType }).ToList();
                slots.AddRange(msgSlots);
                slots.AddRange(plateSlots);

                // 前后位置一致性检查
                _TipsComp.PositionConsistencyVerification();
                // Z-axis confirmation first moves the well Z to 100 at zAxisSpeed. The other
                // branch calls ConfirmLiquids without that move.
                if (param.confirmByZAxis)
                {
                    this._AxesComp.MoveToWellZAndWaitArrive(100, param.zAxisSpeed, wellZAxis.NodeName);
                    // armId, slots and drawPoint are passed by ref and may be changed. The changed
                    // local armId is used for the final StartMoveToWellzZero, while the dispense
                    // moves below read param.armId.
                    liquids = ConfirmLiquidsByZAxis(param.confirmZAxis, ref armId, ref slots, ref drawPoint, wellZAxis);
                }
                else
                {
                    liquids = ConfirmLiquids(param.confirmZAxis, ref armId, ref slots, ref drawPoint, wellZAxis);
                }
                // The PC height survey runs only when pcFileName is not the empty string. Its
                // label is xAxisName, the survey prefix, 50 and the survey suffix concatenated.
                if (param.pcFileName != "")
                {
                    _TipsComp.PCHeightSurvey(xAxisName, param.pcFileName, 6000, $"{xAxisName}{_surveyLabelPrefix}{50}{_surveyLabelSuffix}");
                }
                foreach (LiquidModel item in liquids)
                {
                    // Each confirmed liquid replaces its slot's detail with its depth and
                    // presence. A slot number with no match makes Find return null, and the
                    // assignment then throws outside the try block, so no park move happens.
                    msgSlots.Find(e => e.slotNum == item.slotNum).slotDetail = new Dictionary<string, object>() { { depthKey, item.liqDepth }, { "MSG8_Presence", item.exist } };
                }
            }

            try
            {
                // track starts empty and is filled by ParseXY only on the survey paths.
                var track = new List<(double x, double y, double z)>();
                if (param.isSurvey)
                {
                    if (param.liquidType == 0)
                    {
                        interruptSource.Token.ThrowIfCancellationRequested();
                        // A null or empty track throws a resource message inside the try, which
                        // stops and parks the arm.
                        track = ParseXY(param.trackFileName);
                        if (track != null && track.Count() > 0)
                        {
                            for (int i = 0; i < track.Count(); i++)
                            {
                                _TipsComp.StartMoveToWellzZero(param.armId);
                                // AspiratePos(jetDistanceMM) is called only at the first point and
                                // only with isMoveDown. Later points, and the first point without
                                // isMoveDown, call AspiratePosZero.
                                if (i == 0)
                                {
                                    if (param.isMoveDown)
                                    {
                                        _TipsComp.AspiratePos((float)param.jetDistanceMM);
                                    }
                                    else
                                    {
                                        _TipsComp.AspiratePosZero();
                                    }
                                }
                                else
                                {
                                    _TipsComp.AspiratePosZero();
                                }
                                // HandleInterruptCammand is also called here on the current thread
                                // with the same token, before and after each dispense.
                                this.HandleInterruptCammand(interruptSource.Token);
                                _AxesComp.MoveToXYAndWaitArrive(track[i].y, track[i].x, 2048, 2048, xAxisName);
                                // With isMoveDown, the Z target is the raw track z. Otherwise
                                // jetDistanceMM is added and the sum rounded. For example, z 30
                                // and jet 2.5 give 32.5. The move uses zAxisSpeed cast to int.
                                _AxesComp.MoveToWellZAndWaitArrive(param.isMoveDown ? (float)track[i].z : (float)Math.Round(track[i].z + param.jetDistanceMM, 2), (int)param.zAxisSpeed, wellZAxis.NodeName);
                                if (!string.IsNullOrWhiteSpace(param.PVFFCOfileName))
                                {
                                    // volumeCompnentFileName, when set, is split on '&'. Index 1 is
                                    // subtracted from the distance here, and index 0 is used as
                                    // the Y return position below. A value without '&' throws
                                    // IndexOutOfRange.
                                    _TipsComp.DispenseEx(distance, GetCompensation(track[i].x, track[i].y, track[i].z, param.PVFFCOfileName), (float)(distance - (string.IsNullOrWhiteSpace(param.volumeCompnentFileName) ? 0 : Double.Parse(param.volumeCompnentFileName.Split('&')[1]))), speed, knockWallDelay);
                                }
                                else
                                {
                                    // Without a PVFFCO file, a plain Dispense of distance at the
                                    // dispense speed with knockWallDelay is used at each point.
                                    _TipsComp.Dispense(distance, speed, knockWallDelay);
                                }
                                _TipsComp.AspiratePos((float)param.jetDistanceMM);
                                this.HandleInterruptCammand(interruptSource.Token);
                                // Every homed WELL_Z axis, not only this arm's, returns to its
                                // OriginalPos at zAxisSpeed after each point.
                                _AxesComp.GetAxesByModeAndHomed("WELL_Z").ForEach(axis => axis.MoveToPositionAndWaitArrive(axis.OriginalPos, param.zAxisSpeed));

                                try
                                {
                                    // Any exception from this return move is swallowed, so the
                                    // track continues. An empty volumeCompnentFileName fails
                                    // Double.Parse and simply skips the move, while null sends Y
                                    // to 0.
                                    _AxesComp.MoveToXYAndWaitArrive((float)Math.Round((param.volumeCompnentFileName == null ? 0 : Double.Parse(param.volumeCompnentFileName.Split('&')[0])), 2), 0, speed, 5000, "WELL_Y");
                                }
                                catch { }
                            }
                            // Reached only after all points are dispensed. An exception part-way
                            // through skips it.
                            CancelInterrupt();
                        }
                        else
                        {
                            throw new Exception(Resources.Keeb5pcVfVsteqddAx2());
                        }
                    }
                    else
                    {
                        // For external vessels, MoveToExternalVessel runs with false and
                        // surveyFileName before the track file is parsed.
                        this._TipsComp.MoveToExternalVessel(param.custWellId, false, param.surveyFileName);
                        interruptSource.Token.ThrowIfCancellationRequested();
                        track = ParseXY(param.trackFileName);
                        if (track != null && track.Count() > 0)
                        {
                            for (int i = 0; i < track.Count; i++)
                            {
                                _TipsComp.StartMoveToWellzZero(param.armId);
                                if (i == 0)
                                {
                                    if (param.isMoveDown)
                                    {
                                        _TipsComp.AspiratePos((float)param.jetDistanceMM);
                                    }
                                    else
                                    {
                                        _TipsComp.AspiratePosZero();
                                    }
                                }
                                else
                                {
                                    _TipsComp.AspiratePosZero();
                                }
                                this.HandleInterruptCammand(interruptSource.Token);
                                // Axis names come from param.armId: 0 selects S1_Z and S1_X, and
                                // any other value selects S2_Z and S2_X. Each point is reached
                                // with one XYZ move at speed 8000, using z rounded to two
                                // decimals.
                                _AxesComp.MoveToXYZAndWaitArrive(param.armId == 0 ? "S1_Z" : "S2_Z", track[i].y, track[i].x, (float)Math.Round(track[i].z, 2), 8000, param.armId == 0 ? "S1_X" : "S2_X");
                                if (!string.IsNullOrWhiteSpace(param.PVFFCOfileName))
                                {
                                    // On this path volumeCompnentFileName is split with no blank
                                    // check. Whenever PVFFCOfileName is set, it must therefore
                                    // contain '&' with a numeric second part.
                                    _TipsComp.DispenseEx(distance, GetCompensation(track[i].x, track[i].y, track[i].z, param.PVFFCOfileName), (float)(distance - Double.Parse(param.volumeCompnentFileName.Split('&')[1])), speed, knockWallDelay);
                                }
                                else
                                {
                                    _TipsComp.Dispense(distance, speed, knockWallDelay);
                                }
                                _TipsComp.AspiratePos((float)param.jetDistanceMM);
                                this.HandleInterruptCammand(interruptSource.Token);
                                _AxesComp.GetAxesByModeAndHomed("WELL_Z").ForEach(axis => axis.MoveToPositionAndWaitArrive(axis.OriginalPos, param.zAxisSpeed));

                                try
                                {
                                    _AxesComp.MoveToXYAndWaitArrive((float)Math.Round((param.volumeCompnentFileName == null ? 0 : Double.Parse(param.volumeCompnentFileName.Split('&')[0])), 2), 0, speed, 5000, "WELL_Y");
                                }
                                catch { }
                            }
                            CancelInterrupt();
                        }
                        else
                        {
                            // An empty or unreadable external-vessel track throws a resource
                            // message inside the try, so the arm is stopped and parked.
                            throw new Exception(Resources.FMKMZ6ECTM1SFN6BaNl());
                        }
                    }
                }
                else
                {
                    if (param.liquidType == 0)
                    {
                        // The single-point well dispense proceeds only when GetWellState returns
                        // true for the WELL_X name and this XY. Otherwise a resource message is
                        // thrown and the arm is parked.
                        if (this._LiquidsComp.GetWellState(this._AxesComp.GetAxisByType("WELL_X").Name, drawY, drawX))
                        {
                            interruptSource.Token.ThrowIfCancellationRequested();
                            // targetHeight sums jetDistanceMM, the well's liquid level and
                            // moveDistancePos. For example, 2 + 15 + 1 gives 18. It is used only
                            // by IsMaterialConfirmed.
                            float targetHeight = (param.jetDistanceMM + this._LiquidsComp.GetWellLiquidLevel(this._AxesComp.GetAxisByType("WELL_X").Name, drawY, drawX) + param.moveDistancePos);
                            if (param.isMoveDown)
                            {
                                var wellFactor = GetWellFactor(Resources.zZSTFxuK8Q(), drawY, drawX, wellZAxis.Name);
                                // welldistance is the well Z axis's current position passed
                                // through ToZPosition with this well's factor.
                                var welldistance = ToZPosition(wellZAxis.CurPosition, wellFactor);
                                // The penetration path runs unless confirmMaterial is true and
                                // IsMaterialConfirmed also returns true. With confirmMaterial
                                // false, IsMaterialConfirmed is not called at all.
                                if (!(param.confirmMaterial && this.IsMaterialConfirmed(welldistance, targetHeight, drawX, drawY, param.armId)))
                                {
                                    // 代表取样杯未存在，直接走标准加样流程
                                    // 穿透流程 八通道
                                    double penetrationHeight;
                                    // With more than one WELL_Z axis, the S1_Z arm uses the larger
                                    // of its penetration and minimum distance, and any other arm
                                    // uses the S2 pair. With one axis, the S1 pair is used. For
                                    // example, welldistance 10, max(3, 4) and SafeDistance 1 give
                                    // 15.
                                    if (this._AxesComp.GetAxesByMode("WELL_Z").Count > 1)
                                    {
                                        double penetrationDepth = wellZAxis.Name == "S1_Z" ? Math.Max(param.S1_Z_penetration_mm, param.S1_Z_min_distance_mm) : Math.Max(param.S2_Z_penetration_mm, param.S2_Z_min_distance_mm);
                                        penetrationHeight = welldistance + penetrationDepth + param.SafeDistance;
                                    }
                                    else
                                    {
                                        double penetrationDepth = Math.Max(param.S1_Z_penetration_mm, param.S1_Z_min_distance_mm);
                                        penetrationHeight = welldistance + penetrationDepth + param.SafeDistance;
                                    }
                                    _LiquidsComp.OnMixSchemeByPenetration(_AxesComp.GetAxisByType("WELL_X").Name, drawY, drawX, param.armId, penetrationHeight);
                                }
                                else
                                {
                                    // 代表取样杯已经存在，走取样杯检测流程
                                    DriverLibrary.HXAxis zAxis = this._AxesComp.GetAxisByName(wellZAxis.Name);
                                    // Before cup detection, Z moves to the axis VoltageLimit
                                    // passed through ToZPosition at speed 8000.
                                    this._AxesComp.MoveToWellZAndWaitArrive(ToZPosition(zAxis.VoltageLimit, wellFactor), 8000, wellZAxis.NodeName);
                                    // DetectSampleCup may rewrite dispenseDistance and dispenseZ
                                    // through ref. cupZ is derived from the rewritten dispenseZ,
                                    // and the returned height feeds the mix scheme.
                                    var cupHeight = DetectSampleCup(drawX, drawY, drawZ, ref dispenseDistance, ref dispenseZ);
                                    var penetrationHeight = cupHeight;
                                    var cupZ = ToZPosition(dispenseZ, wellFactor);
                                    if (param.mixByHeight)
                                    {
                                        // With mixByHeight, the mix scheme receives the cup height
                                        // minus 100. Otherwise the arm moves to the draw XY and
                                        // then to cupZ.
                                        _LiquidsComp.OnMixSchemeByHeight(_AxesComp.GetAxisByType("WELL_X").Name, drawY, drawX, param.armId, penetrationHeight - 100);
                                    }
                                    else
                                    {
                                        this._AxesComp.MoveToXYAndWaitArrive(drawY, drawX, 2048, 2048, xAxisName);
                                        this._AxesComp.MoveToWellZAndWaitArrive((float)Math.Round(cupZ, 2), 8000, wellZAxis.NodeName);
                                    }
                                }
                                // The larger of _minDispenseZ and zAxisVal goes through AddOffset
                                // with GetJetOffset, then through AddOffset with moveDistancePos,
                                // then to a volume and back to a Z position with the same factor.
                                // For example, _minDispenseZ 5 and zAxisVal 3 start from 5.
                                var dispenseVolume = ToVolume(AddOffset(AddOffset(Math.Max(_minDispenseZ, zAxisVal), GetJetOffset()), param.moveDistancePos), wellFactor);
                                var dispenseZPosition = ToZPosition(dispenseVolume, wellFactor);
                                _AxesComp.MoveToWellZAndWaitArrive((float)Math.Round(dispenseZPosition, 2), 8000, wellZAxis.NodeName);

                                // When a dispense PV file is named, the second '&' part of its
                                // name is a multiplier m. AspirateEx_Merge gets distance and speed
                                // times m. DispenseEx gets distance times m, and a target of that
                                // product minus the component's second part, floored at 0. For
                                // example, distance 10, m 1.5 and component 2 give 15 and 13.
                                if (!string.IsNullOrWhiteSpace(param.dispensePVFileName))
                                {
                                    Thread.Sleep(300);
                                    _TipsComp.AspirateEx_Merge(distance, 0, speed * Double.Parse(param.dispensePVFileName.Split('&')[1]), 3000);
                                    Thread.Sleep(300);
                                    _TipsComp.DispenseEx(distance * Double.Parse(param.dispensePVFileName.Split('&')[1]), GetCompensation(drawX, drawY, drawZ, param.dispensePVFileName), (float)(distance * Double.Parse(param.dispensePVFileName.Split('&')[1]) - (string.IsNullOrWhiteSpace(param.volumeCompnentFileName) ? 0 : Double.Parse(param.volumeCompnentFileName.Split('&')[1])) < 0 ? 0 : (distance * Double.Parse(param.dispensePVFileName.Split('&')[1]) - (string.IsNullOrWhiteSpace(param.volumeCompnentFileName) ? 0 : Double.Parse(param.volumeCompnentFileName.Split('&')[1])))), speed * Double.Parse(param.dispensePVFileName.Split('&')[1]), 3000);
                                    Thread.Sleep(300);
                                }
                                else
                                {
                                    // Without a PV file, the volume is distance times repeatNum,
                                    // or one distance when isMultipleDispense is set. The target
                                    // subtracts the component's second part, floored at 0. For
                                    // example, distance 5, repeatNum 3 and component 1 give 15 and
                                    // 14.
                                    _TipsComp.DispenseEx(distance * (param.isMultipleDispense ? 1 : param.repeatNum), GetCompensation(drawX, drawY, drawZ, param.volumeCompnentFileName), (float)(distance * (param.isMultipleDispense ? 1 : param.repeatNum) - (string.IsNullOrWhiteSpace(param.volumeCompnentFileName) ? 0 : Double.Parse(param.volumeCompnentFileName.Split('&')[1])) < 0 ? 0 : (distance * (param.isMultipleDispense ? 1 : param.repeatNum) - (string.IsNullOrWhiteSpace(param.volumeCompnentFileName) ? 0 : Double.Parse(param.volumeCompnentFileName.Split('&')[1])))), speed, 3000);
                                }

                                // After dispensing, AspiratePos(jetDistanceMM) runs, then Z
                                // returns to zAxisVal through ToZPosition at speed 8000.
                                _TipsComp.AspiratePos((float)param.jetDistanceMM);
                                _AxesComp.MoveToWellZAndWaitArrive((float)Math.Round(ToZPosition(zAxisVal, wellFactor), 2), 8000, wellZAxis.NodeName);
                            }
                            else
                            {
                                // Without isMoveDown, the well mix scheme runs with mixHeight 0.
                                // The dispensed amount is _aspiratedVolume unless useSetDistance
                                // is set, times the repeat count, while the floored target is
                                // computed from distance. For example, 25 aspirated with repeatNum
                                // 2 gives 50.
                                _LiquidsComp.OnMixSchemeByWell(_AxesComp.GetAxisByType("WELL_X").Name, drawY, drawX, param.armId, mixHeight);
                                var actualDistance = param.useSetDistance ? distance : _aspiratedVolume;
                                _TipsComp.DispenseEx(actualDistance * (param.isMultipleDispense ? 1 : param.repeatNum), GetCompensation(drawX, drawY, drawZ, param.volumeCompnentFileName), (float)((distance - (string.IsNullOrWhiteSpace(param.volumeCompnentFileName) ? 0 : Double.Parse(param.volumeCompnentFileName.Split('&')[1]))) < 0 ? 0 : (distance - (string.IsNullOrWhiteSpace(param.volumeCompnentFileName) ? 0 : Double.Parse(param.volumeCompnentFileName.Split('&')[1])))), speed, knockWallDelay);
                            }


                            // The Y return takes custom-well column 1 for S1_WELL_X and column 2
                            // otherwise, both indexed by custWellId, minus the component's first
                            // part, with X at 0. For example, 120.5 and "3&1" give 117.5. This
                            // move is not wrapped in its own try, so a failure parks the arm.
                            _AxesComp.MoveToXYAndWaitArrive((float)Math.Round((_AxesComp.GetAxisByType("WELL_X").Name == "S1_WELL_X" ? GetCustomWells()[param.custWellId][1] : GetCustomWells()[param.custWellId][2]) - (string.IsNullOrWhiteSpace(param.volumeCompnentFileName) ? 0 : Double.Parse(param.volumeCompnentFileName.Split('&')[0])), 2), 0, speed, 5000, "WELL_Y");
                        }
                        else
                        {
                            // A false GetWellState result throws a resource message inside the
                            // try.
                            throw new Exception(Resources.rQJbUtVxuDST6RLhCCvg());
                        }
                    }
                    else
                    {
                        // External-vessel single point: MoveToExternalVessel with custWellId only,
                        // then a synchronous interrupt check before any Z work.
                        this._TipsComp.MoveToExternalVessel(param.custWellId);
                        this.HandleInterruptCammand(interruptSource.Token);
                        if (param.isMoveDown)
                        {
                            _AxesComp.MoveToXYZAndWaitArrive(param.armId == 0 ? "S1_Z" : "S2_Z", drawY, drawX, drawZ, 8000, param.armId == 0 ? "S1_X" : "S2_X");
                            // Every DispenseEx on this external-vessel path splits
                            // volumeCompnentFileName without a blank check. It must therefore
                            // contain '&' with a numeric second part.
                            if (!string.IsNullOrWhiteSpace(param.dispensePVFileName))
                            {
                                Thread.Sleep(300);
                                _TipsComp.AspirateEx_Merge(distance, 0, speed * Double.Parse(param.dispensePVFileName.Split('&')[1]), 3000);
                                Thread.Sleep(300);
                                _TipsComp.DispenseEx(distance * Double.Parse(param.dispensePVFileName.Split('&')[1]), GetCompensation(drawX, drawY, drawZ, param.dispensePVFileName), (float)(distance * Double.Parse(param.dispensePVFileName.Split('&')[1]) - Double.Parse(param.volumeCompnentFileName.Split('&')[1]) < 0 ? 0 : (distance * Double.Parse(param.dispensePVFileName.Split('&')[1]) - Double.Parse(param.volumeCompnentFileName.Split('&')[1]))), speed * Double.Parse(param.dispensePVFileName.Split('&')[1]), 3000);
                                Thread.Sleep(300);
                            }
                            else
                            {
                                _TipsComp.DispenseEx(distance * (param.isMultipleDispense ? 1 : param.repeatNum), GetCompensation(drawX, drawY, drawZ, param.volumeCompnentFileName), (float)(distance * (param.isMultipleDispense ? 1 : param.repeatNum) - Double.Parse(param.volumeCompnentFileName.Split('&')[1]) < 0 ? 0 : (distance * (param.isMultipleDispense ? 1 : param.repeatNum) - Double.Parse(param.volumeCompnentFileName.Split('&')[1]))), speed, 3000);
                            }
                        }
                        else
                        {
                            // Without isMoveDown, the vessel Z target is drawZ minus
                            // jetDistanceMM, rounded. For example, 40 and 2.5 give 37.5. The
                            // amount is again _aspiratedVolume unless useSetDistance is set.
                            _AxesComp.MoveToXYZAndWaitArrive(param.armId == 0 ? "S1_Z" : "S2_Z", drawY, drawX, (float)Math.Round(drawZ - param.jetDistanceMM, 2), 8000, param.armId == 0 ? "S1_X" : "S2_X");
                            var actualDistance = param.useSetDistance ? distance : _aspiratedVolume;
                            _TipsComp.DispenseEx(actualDistance * (param.isMultipleDispense ? 1 : param.repeatNum), GetCompensation(drawX, drawY, drawZ, param.volumeCompnentFileName), (float)(distance - Double.Parse(param.volumeCompnentFileName.Split('&')[1]) < 0 ? 0 : (distance - Double.Parse(param.volumeCompnentFileName.Split('&')[1]))), speed, 3000);
                        }
                        _TipsComp.AspiratePos((float)param.jetDistanceMM);
                        this.HandleInterruptCammand(interruptSource.Token);

                        // As on the track paths, every homed WELL_Z axis returns to its
                        // OriginalPos, and failures of the following Y return move are swallowed.
                        _AxesComp.GetAxesByModeAndHomed("WELL_Z").ForEach(axis => axis.MoveToPositionAndWaitArrive(axis.OriginalPos, param.zAxisSpeed));
                        try
                        {
                            _AxesComp.MoveToXYAndWaitArrive((float)Math.Round((param.volumeCompnentFileName == null ? 0 : Double.Parse(param.volumeCompnentFileName.Split('&')[0])), 2), 0, speed, 5000, "WELL_Y");
                        }
                        catch { }
                    }
                }

                // The knock-wall step runs after whichever branch completed, using distance, speed
                // and knockWallDelay.
                if (param.knockWall)
                {
                    this._TipsComp.DispenseTipKnockWall(distance, speed, knockWallDelay);
                }
                if (param.isMoveDown)
                {
                    // Uses the local armId, which the liquid confirmation may have changed through
                    // ref.
                    _TipsComp.StartMoveToWellzZero(armId);
                }

                if (param.isMoveDown)
                {
                    // The normal exit parks at basezAxisVal over drawX and drawY on the PipeLine
                    // axis at speed 3500, passing WELL_Y as the axis name.
                    _AxesComp.MoveToXYZAndWaitArrive(armAxis.PipeLine, drawY, drawX, (float)Math.Round(basezAxisVal, 2), 3500, "WELL_Y");
                }
                else
                {
                    _AxesComp.MoveToXYZAndWaitArrive(armAxis.PipeLine, drawY, drawX, (float)Math.Round(basezAxisVal, 2), 3500, "WELL_Y");
                }
            }
            catch (OperationCanceledException)
            {
                _AxesComp.StopMoveAll();
                // The error park uses the arm's AxisX name, where the normal exit passes WELL_Y.
                // The original exception is rethrown afterwards.
                _AxesComp.MoveToXYZAndWaitArrive(armAxis.PipeLine, drawY, drawX, (float)Math.Round(basezAxisVal, 2), 3500, armAxis.AxisX);
                throw;
            }
            catch (Exception e)
            {
                _AxesComp.StopMoveAll();
                _AxesComp.MoveToXYZAndWaitArrive(armAxis.PipeLine, drawY, drawX, (float)Math.Round(basezAxisVal, 2), 3500, armAxis.AxisX);
                // Rethrows the caught exception after the park move. A failure in StopMoveAll or
                // the park replaces it.
                throw e;
            }
        }

        /// <summary>
        /// 加载/卸载Tips
        /// </summary>
        public void LoadTips(LoadTipsMParam param)
        {
            // Mounts a tip at the given XY. The sequence is: connection check,
            // StartMoveToWellzZero, Z to basezAxisVal, XY move, MountTip, Z to basezAxisVal again,
            // StartMoveToWellzZero again. There is no stop-and-park handler, so an exception
            // leaves the arm where it stopped.
            int armId = param.armId;
            float basezAxisVal = (float)Math.Round(param.basezAxisVal, 2);
            float zAxisVal = (float)Math.Round(param.zAxisVal, 2);
            float xAxisVal = (float)Math.Round(param.xAxisVal, 2);
            float yAxisVal = (float)Math.Round(param.yAxisVal, 2);

            AxisSet armAxis = _TipsComp.GetArmAxisById(armId);

            string xAxisName = GetArmXAxisName(armAxis, _xAxisMode);
            // Unlike AspirateM and DispenseM, the WELL_Z axis here is matched on the arm's
            // PipeLine name. If nothing matches, the first NodeName access throws.
            DriverLibrary.HXAxis wellZAxis = _AxesComp.GetAxesByMode("WELL_Z").Find(e => e.Name == armAxis.PipeLine);

            if (this.Connected == false)
                throw new Exception($"{Resources.bn9C3PvuAM()}，{this.Name}");

            _TipsComp.StartMoveToWellzZero(armId);

            // Both Z moves around the mount go to basezAxisVal at speed 5000, so XY travel and the
            // return happen at that height.
            this._AxesComp.MoveToWellZAndWaitArrive(basezAxisVal, 5000, wellZAxis.NodeName);

            _AxesComp.MoveToXYAndWaitArrive(yAxisVal, xAxisVal, 2048, 2048, xAxisName);

            // MountTip receives only the X axis name chosen for this arm.
            _TipsComp.MountTip(xAxisName);

            this._AxesComp.MoveToWellZAndWaitArrive(basezAxisVal, 5000, wellZAxis.NodeName);

            _TipsComp.StartMoveToWellzZero(armId);
        }

        /// <summary>
        /// 加载/卸载/回收Tips
        /// </summary>
        public void UnloadTips(UnloadTipsMParam param)
        {
            // Same sequence as LoadTips with DropTip in place of MountTip: lift, Z to the base
            // height, XY move, drop, base height, lift. It also has no stop-and-park handler.
            int armId = param.armId;
            float basezAxisVal = (float)Math.Round(param.basezAxisVal, 2);
            float zAxisVal = (float)Math.Round(param.zAxisVal, 2);
            float xAxisVal = (float)Math.Round(param.xAxisVal, 2);
            float yAxisVal = (float)Math.Round(param.yAxisVal, 2);

            AxisSet armAxis = _TipsComp.GetArmAxisById(armId);

            string xAxisName = GetArmXAxisName(armAxis, _xAxisMode);
            // The WELL_Z axis is matched on PipeLine, as in LoadTips.
            DriverLibrary.HXAxis wellZAxis = _AxesComp.GetAxesByMode("WELL_Z").Find(e => e.Name == armAxis.PipeLine);
            if (this.Connected == false)
                throw new Exception($"{Resources.bn9C3PvuAM()}，{this.Name}");

            _TipsComp.StartMoveToWellzZero(armId);

            this._AxesComp.MoveToWellZAndWaitArrive(basezAxisVal, 5000, wellZAxis.NodeName);

            _AxesComp.MoveToXYAndWaitArrive(yAxisVal, xAxisVal, 2048, 2048, xAxisName);

            // DropTip receives only the X axis name chosen for this arm.
            _TipsComp.DropTip(xAxisName);

            this._AxesComp.MoveToWellZAndWaitArrive(basezAxisVal, 5000, wellZAxis.NodeName);

            _TipsComp.StartMoveToWellzZero(armId);
        }

        /// <summary>
        /// 混合
        /// </summary>
        public void MixM(MixMParam param)
        {
            // Mixes in place by repeated aspirate and dispense cycles, mixCount times, followed by
            // a final aspirate and dispense of the mix volume. There are three height strategies:
            // survey, an aspirate-distance offset, and a bottom approach. Each strategy optionally
            // adds an air-gap step before every cycle when beforeAirpAxisVal is non-zero.
            int armId = param.armId;
            float basezAxisVal = (float)Math.Round(param.basezAxisVal, 2);
            float zAxisVal = (float)Math.Round(param.zAxisVal, 2);
            int mixCount = param.mixCount;
            float mixvolume = (float)Math.Round(param.mixvolume, 2);
            float xAxisVal = (float)Math.Round(param.xAxisVal, 2);
            float yAxisVal = (float)Math.Round(param.yAxisVal, 2);
            float beforeAirpAxisVal = (float)Math.Round(param.beforeAirpAxisVal, 2);
            int mixAspiratePositionValue = param.mixAspiratePositionValue;
            float wellzAxisVal = (float)Math.Round(param.wellzAxisVal, 2);
            float mixAspirateDistance = (float)Math.Round(param.mixAspirateDistance, 2);
            int mixDispensePositionValue = param.mixDispensePositionValue;
            float mixDispenseDistance = (float)Math.Round(param.mixDispenseDistance, 2);
            float mixAspirateSpeed = (float)Math.Round(param.mixAspirateSpeed, 2);
            bool isSurvey = param.isSurvey;
            float mixDispenseSpeed = (float)Math.Round(param.mixDispenseSpeed, 2);

            GA panda = GA.GetIns();
            EmptyTipZAxisVal emptyTipZAxisVal = null;
            // Only the first EmptyTipZAxisVal row is read. If the table is empty it stays null and
            // the final Z moves lift the arm to its Z zero instead.
            using (CASVc2ViewDataContext db = new CASVc2ViewDataContext())
            {
                if (db.EmptyTipZAxisVal.ToList().Count != 0)
                {
                    emptyTipZAxisVal = db.EmptyTipZAxisVal.ToList()[0];
                }
            }

            // Only the first aspirate settings row is used. Any read failure leaves the value
            // null.
            AspirateSetting aspirateset = null;
            try
            {
                aspirateset = panda._AspirateSettingDal.GetDataListMark()[0];
            }
            catch (Exception)
            {
            }

            // Only the first mix settings row is used. If it or the aspirate settings are missing,
            // the method ends silently after the XY move without mixing.
            MixSetting mixset = null;
            try
            {
                mixset = panda._MixSettingDal.GetDataListMark()[0];
            }
            catch (Exception)
            {
            }

            // The connection check follows the settings reads, so a disconnected machine throws
            // after the database access but before any motion.
            if (this.Connected == false)
                throw new Exception($"{Resources.bn9C3PvuAM()}，{this.Name}");

            AxisSet armAxis = _TipsComp.GetArmAxisById(armId);
            string xAxisName = GetArmXAxisName(armAxis, _xAxisMode);

            // StartMoveToWellzZero runs before the XY move, which uses fixed 2048 speeds.
            _TipsComp.StartMoveToWellzZero(armId);

            this._AxesComp.MoveToXYAndWaitArrive(yAxisVal, xAxisVal, 2048, 2048, xAxisName);

            // The WELL_Z axis is matched on the arm's PipeLine name.
            DriverLibrary.HXAxis wellZAxis = _AxesComp.GetAxesByMode("WELL_Z").Find(e => e.Name == armAxis.PipeLine);

            if (aspirateset != null && mixset != null)
            {
                // With tipState 0, cleanVol must cover mixvolume plus mixpresubfillvolume. For
                // example, 30 against 25 + 10 throws before any Z motion.
                if (aspirateset.tipState == 0 && aspirateset.cleanVol < mixvolume + mixset.mixpresubfillvolume)
                {
                    throw new Exception("{清洗量}小于滴头量，请减少滴头量!");
                }
                else
                {

                    if (isSurvey)
                    {
                        // The mix factor is looked up once from the XY, the well Z axis name and
                        // the X axis name, and is used for every Z position and volume in this
                        // call.
                        var mixFactor = GetMixFactor(Resources.ROVoojKrvCFpWiLyqLQv(), yAxisVal, xAxisVal, wellZAxis.Name, xAxisName);
                        // The survey path first moves to the aspirate mix position derived from
                        // wellzAxisVal through ToZPosition.
                        _TipsComp.MoveToWellzAspirateMix(ToZPosition(wellzAxisVal, mixFactor), mixAspiratePositionValue, mixAspirateSpeed, yAxisVal, xAxisVal, xAxisName, wellZAxis.NodeName);

                        // A non-zero beforeAirpAxisVal adds an air-gap move through
                        // MixAIarByMoveToZ at the start of every cycle.
                        if (beforeAirpAxisVal != 0)
                        {
                            for (int i = 0; i < mixCount; i++)
                            {
                                this._TipsComp.MixAIarByMoveToZ(beforeAirpAxisVal, true);
                                if (i == 0)
                                {
                                    // Only the first cycle adds mixpresubfillvolume, and only when
                                    // tipState is not 1. Later cycles aspirate the same amount
                                    // without it.
                                    this._TipsComp.SingelAspirate((float)Math.Round(Sum(ToVolume(Difference(Combine(mixAspirateDistance, wellzAxisVal), Sum(beforeAirpAxisVal, aspirateset.beforeAirgap)), mixFactor) + (aspirateset.tipState == 1 ? 0 : mixset.mixpresubfillvolume)), 2), mixAspirateSpeed);
                                }
                                else
                                {
                                    this._TipsComp.SingelAspirate((float)Math.Round(ToVolume(Difference(Combine(mixAspirateDistance, wellzAxisVal), Sum(beforeAirpAxisVal, aspirateset.beforeAirgap)), mixFactor), 2), mixAspirateSpeed);
                                }
                                this._TipsComp.MoveToWellzDispenseMix(ToZPosition(wellzAxisVal, mixFactor), mixDispensePositionValue, mixAspirateSpeed);
                                // Each cycle dispenses, then calls MoveToWellzSpit at the same
                                // ToZPosition height.
                                this._TipsComp.SingelDispense((float)Math.Round(ToVolume(Difference(Combine(mixAspirateDistance, wellzAxisVal), beforeAirpAxisVal), mixFactor), 2), mixAspirateSpeed, true);
                                this._TipsComp.MoveToWellzSpit(ToZPosition(wellzAxisVal, mixFactor), mixDispensePositionValue, mixAspirateSpeed);
                            }
                            // The closing aspirate is mixFactor times mixvolume. For example,
                            // factor 2 and volume 50 give 100. The same amount is dispensed after
                            // the loop at the dispense speed.
                            this._TipsComp.SingelAspirate((float)Math.Round(mixFactor * mixvolume, 2), mixAspirateSpeed);
                        }
                        else
                        {
                            for (int i = 0; i < mixCount; i++)
                            {
                                // Without an air gap, every cycle adds mixpresubfillvolume unless
                                // tipState is 1. Each cycle dispenses mixFactor times mixvolume.
                                this._TipsComp.SingelAspirate((float)Math.Round(ToVolume(Combine(mixAspirateDistance, wellzAxisVal), mixFactor) + (aspirateset.tipState == 1 ? 0 : mixset.mixpresubfillvolume), 2), mixAspirateSpeed);
                                this._TipsComp.MoveToWellzDispenseMix(ToZPosition(wellzAxisVal, mixFactor), mixDispensePositionValue, mixAspirateSpeed);
                                this._TipsComp.SingelDispense((float)Math.Round(mixFactor * mixvolume, 2), mixAspirateSpeed, true);
                                this._TipsComp.MoveToWellzSpit(ToZPosition(wellzAxisVal, mixFactor), mixDispensePositionValue, mixAspirateSpeed);
                            }
                            this._TipsComp.SingelAspirate((float)Math.Round(mixFactor * mixvolume, 2), mixAspirateSpeed);
                        }
                        this._TipsComp.MoveToWellzDispenseMix(ToZPosition(wellzAxisVal, mixFactor), mixDispensePositionValue, mixDispenseSpeed);
                        this._TipsComp.SingelDispense((float)Math.Round(mixFactor * mixvolume, 2), mixDispenseSpeed);
                        // The final Z goes to the stored empty-tip default at speed 10000 when a
                        // row was found. Otherwise StartMoveToWellzZero is called for the arm.
                        if (emptyTipZAxisVal != null) this._AxesComp.MoveToWellZAndWaitArrive((float)emptyTipZAxisVal.defaultZAxisVal, 10000, wellZAxis.NodeName);
                        else _TipsComp.StartMoveToWellzZero(armId);
                    }
                    else
                    {
                        // The non-survey path uses the same mix factor lookup as the survey path.
                        var mixFactor = GetMixFactor(Resources.ROVoojKrvCFpWiLyqLQv(), yAxisVal, xAxisVal, wellZAxis.Name, xAxisName);
                        if (mixAspirateDistance > 0)
                        {
                            // Moves to wellzAxisVal plus mixAspirateDistance, then zeroes
                            // mixAspirateDistance. Every later expression therefore uses
                            // wellzAxisVal alone. For example, 20 and 5 start at 25, and later
                            // moves use 20.
                            _TipsComp.MoveToWellzAspirateMix(ToZPosition(wellzAxisVal + mixAspirateDistance, mixFactor), mixAspiratePositionValue, mixAspirateSpeed, yAxisVal, xAxisVal, xAxisName, wellZAxis.NodeName);
                            mixAspirateDistance = (float)0;
                            if (beforeAirpAxisVal != 0)
                            {
                                for (int i = 0; i < mixCount; i++)
                                {
                                    this._TipsComp.MixAIarByMoveToZ(beforeAirpAxisVal, true);
                                    if (i == 0)
                                    {
                                        // The first cycle's volume is floored at minimumLay
                                        // through Math.Max before the factor is applied and
                                        // mixpresubfillvolume is added when tipState is not 1.
                                        this._TipsComp.SingelAspirate((float)Math.Round(Sum(Math.Max(Sum(Difference(zAxisVal, mixAspirateDistance), Sum(beforeAirpAxisVal, aspirateset.beforeAirgap)), aspirateset.minimumLay) * mixFactor + (aspirateset.tipState == 1 ? 0 : mixset.mixpresubfillvolume)), 2), mixAspirateSpeed);
                                    }
                                    else
                                    {
                                        this._TipsComp.SingelAspirate((float)Math.Round(Sum(Difference(zAxisVal, mixAspirateDistance), Sum(beforeAirpAxisVal, aspirateset.beforeAirgap)) * mixFactor, 2), mixAspirateSpeed);
                                    }
                                    this._TipsComp.MoveToWellzDispenseMix(ToZPosition(wellzAxisVal + mixAspirateDistance, mixFactor), mixDispensePositionValue, mixDispenseSpeed);
                                    this._TipsComp.SingelDispense((float)Math.Round(Sum(Sum(Difference(Difference(zAxisVal, mixAspirateDistance), beforeAirpAxisVal), 5000 / mixFactor), mixFactor), 2), mixAspirateSpeed, true);
                                    this._TipsComp.MoveToWellzSpit(ToZPosition(wellzAxisVal + mixAspirateDistance, mixFactor), mixDispensePositionValue, mixDispenseSpeed);
                                }
                                // The closing aspirate uses ToVolume of the zAxisVal difference
                                // times mixvolume, with the offset already at 0.
                                this._TipsComp.SingelAspirate((float)Math.Round(ToVolume(Difference(zAxisVal, mixAspirateDistance), mixFactor) * mixvolume, 2), mixAspirateSpeed);
                            }
                            else
                            {
                                for (int i = 0; i < mixCount; i++)
                                {
                                    // In this loop, mixpresubfillvolume is added on every cycle,
                                    // not only the first, unless tipState is 1.
                                    this._TipsComp.SingelAspirate((float)Math.Round(Sum(Math.Max(ToVolume(Difference(zAxisVal, mixAspirateDistance), mixFactor), Sum(ToVolume(5000, mixFactor), aspirateset.minimumLay)) + (aspirateset.tipState == 1 ? 0 : mixset.mixpresubfillvolume)), 2), mixAspirateSpeed);
                                    this._TipsComp.MoveToWellzDispenseMix(ToZPosition(wellzAxisVal + mixAspirateDistance, mixFactor), mixDispensePositionValue, mixAspirateSpeed);
                                    this._TipsComp.SingelDispense((float)Math.Round(Sum(ToVolume(Difference(zAxisVal, mixAspirateDistance), mixFactor) + (aspirateset.tipState == 1 ? 0 : mixset.mixpresubfillvolume), mixFactor), 2), mixAspirateSpeed, true);
                                    this._TipsComp.MoveToWellzSpit(ToZPosition(wellzAxisVal + mixAspirateDistance, mixFactor), mixDispensePositionValue, mixDispenseSpeed);
                                }
                                this._TipsComp.SingelAspirate((float)Math.Round(Sum(Math.Max(ToVolume(Difference(zAxisVal, mixAspirateDistance), mixFactor), aspirateset.minimumLay) * mixFactor * mixvolume), 2), mixAspirateSpeed);
                            }
                            // The offset branch finishes with a quick dispense move, a dispense at
                            // mixDispenseSpeed and DispensePosZero, then the empty-tip Z or a
                            // lift.
                            this._TipsComp.MoveToWellzDispenseQuick();
                            this._TipsComp.SingelDispense((float)Math.Round(ToVolume(Difference(zAxisVal, mixAspirateDistance), mixFactor) * mixvolume, 2), mixDispenseSpeed, true);
                            this._TipsComp.DispensePosZero();
                            if (emptyTipZAxisVal != null) this._AxesComp.MoveToWellZAndWaitArrive((float)emptyTipZAxisVal.defaultZAxisVal, 10000, wellZAxis.NodeName);
                            else _TipsComp.StartMoveToWellzZero(armId);
                        }
                        else
                        {
                            // The bottom branch, for a zero or negative aspirate distance, makes
                            // one XYZ move on the well Z axis to wellzAxisVal through ToZPosition
                            // at speed 10000.
                            this._AxesComp.MoveToXYZAndWaitArrive(wellZAxis.Name, yAxisVal, xAxisVal, ToZPosition(wellzAxisVal, mixFactor), 10000, xAxisName);// 走底部循环判断
                            if (beforeAirpAxisVal != 0)
                            {
                                for (int i = 0; i < mixCount; i++)
                                {
                                    this._TipsComp.MixAIarByMoveToZ(beforeAirpAxisVal, true);
                                    if (i == 0)
                                    {
                                        // Math.Max picks the larger of the two height expressions.
                                        // Only the first cycle adds mixpresubfillvolume when
                                        // tipState is not 1.
                                        this._TipsComp.SingelAspirate((float)Math.Round(Math.Max(Difference(Sum(aspirateset.minimumLay, beforeAirpAxisVal), zAxisVal), Sum(beforeAirpAxisVal, aspirateset.beforeAirgap)) * mixFactor + (aspirateset.tipState == 1 ? 0 : mixset.mixpresubfillvolume), 2), mixAspirateSpeed);
                                    }
                                    else
                                    {
                                        this._TipsComp.SingelAspirate((float)Math.Round(Math.Max(Difference(Sum(aspirateset.minimumLay, beforeAirpAxisVal), zAxisVal), beforeAirpAxisVal) * mixFactor, 2), mixAspirateSpeed);
                                    }
                                    this._TipsComp.MoveToWellzDispenseMix(ToZPosition(wellzAxisVal, mixFactor), mixDispensePositionValue, mixDispenseSpeed);
                                    this._TipsComp.SingelDispense((float)Math.Round(ToVolume(Difference(Math.Max(Difference(Sum(aspirateset.minimumLay, beforeAirpAxisVal), zAxisVal), beforeAirpAxisVal), Sum(beforeAirpAxisVal, aspirateset.beforeAirgap)), mixFactor), 2), mixAspirateSpeed, true);
                                }
                                // After the air-gap cycles, the closing aspirate and quick
                                // dispense both use the same Math.Max expression times mixFactor
                                // and mixvolume.
                                this._TipsComp.SingelAspirate((float)Math.Round(Math.Max(Difference(Sum(aspirateset.minimumLay, beforeAirpAxisVal), zAxisVal), beforeAirpAxisVal) * mixFactor * mixvolume, 2), mixAspirateSpeed);
                                this._TipsComp.MoveToWellzDispenseQuick();
                                this._TipsComp.SingelDispense((float)Math.Round(Math.Max(Difference(Sum(aspirateset.minimumLay, beforeAirpAxisVal), zAxisVal), beforeAirpAxisVal) * mixFactor * mixvolume, 2), mixDispenseSpeed, true);
                                this._TipsComp.DispensePosZero();
                                if (emptyTipZAxisVal != null) this._AxesComp.MoveToWellZAndWaitArrive((float)emptyTipZAxisVal.defaultZAxisVal, 10000, wellZAxis.NodeName);
                                else _TipsComp.StartMoveToWellzZero(armId);
                            }
                            else
                            {
                                for (int i = 0; i < mixCount; i++)
                                {
                                    // Without an air gap, every cycle adds mixpresubfillvolume
                                    // unless tipState is 1, and ends with MoveToWellzSpit.
                                    this._TipsComp.SingelAspirate((float)Math.Round(Math.Max(Difference(zAxisVal, Sum(aspirateset.minimumLay, beforeAirpAxisVal)), beforeAirpAxisVal) * mixFactor + (aspirateset.tipState == 1 ? 0 : mixset.mixpresubfillvolume), 2), mixAspirateSpeed);
                                    this._TipsComp.MoveToWellzDispenseMix(ToZPosition(wellzAxisVal, mixFactor), mixDispensePositionValue, mixDispenseSpeed);
                                    this._TipsComp.SingelDispense((float)Math.Round(Math.Max(Difference(zAxisVal, beforeAirpAxisVal), Sum(aspirateset.minimumLay, beforeAirpAxisVal)) * mixFactor, 2), mixAspirateSpeed, true);
                                    this._TipsComp.MoveToWellzSpit(ToZPosition(wellzAxisVal, mixFactor), mixDispensePositionValue, mixDispenseSpeed);
                                }
                                // The closing aspirate and dispense use the larger of the zAxisVal
                                // and minimumLay difference and beforeAirpAxisVal, scaled by
                                // mixFactor and mixvolume.
                                this._TipsComp.SingelAspirate((float)Math.Round(Math.Max(Difference(zAxisVal, aspirateset.minimumLay), beforeAirpAxisVal) * mixFactor * mixvolume, 2), mixAspirateSpeed);
                                this._TipsComp.MoveToWellzDispenseQuick();
                                this._TipsComp.SingelDispense((float)Math.Round(Math.Max(Difference(zAxisVal, aspirateset.minimumLay), beforeAirpAxisVal) * mixFactor * mixvolume, 2), mixDispenseSpeed, true);
                                this._TipsComp.DispensePosZero();
                                if (emptyTipZAxisVal != null) this._AxesComp.MoveToWellZAndWaitArrive((float)emptyTipZAxisVal.defaultZAxisVal, 10000, wellZAxis.NodeName);
                                else _TipsComp.StartMoveToWellzZero(armId);
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region 独立操作
        /// <summary>
        /// 所有XYZ轴回到Home
        /// </summary>
        public void ZAllHome()
            => AllAxesHome();
        /// <summary>
        /// 单通道Z轴下降
        /// </summary>
        public void ArmZDown(int armId, float position, float speed)
        {
            // The arm lookup happens before the connection check. Arms of type "well" move through
            // the well Z node, with StartMoveToWellzZero before and after. Other arms move their
            // AxisZ directly by name.
            AxisSet armAxis = _TipsComp.GetArmAxisById(armId);
            if (this.Connected == false)
                throw new Exception($"{Resources.bn9C3PvuAM()}，{this.Name}");
            // Found by the PipeLine name but dereferenced only in the well branch, so a missing
            // axis fails only for well arms.
            DriverLibrary.HXAxis wellZAxis = _AxesComp.GetAxisByName(armAxis.PipeLine);
            if (armAxis.Type == "well")
            {
                _TipsComp.StartMoveToWellzZero(armId);
                _AxesComp.MoveToWellZAndWaitArrive(position, speed, wellZAxis.NodeName);
                _TipsComp.StartMoveToWellzZero(armId);
            }
            else
            {
                _AxesComp.MoveToZAndWaitArrive(armAxis.AxisZ, position, speed);
            }
        }
        /// <summary>
        /// 加载Tip盒
        /// </summary>
        public void TipBlineLoad(TipBlineParam param)
        {
            // Reads only the first machine-settings row, with no try. An empty list throws here
            // before the connection check or any motion.
            GA panda = GA.GetIns();
            MachinesetsComps machinesetscomps = panda._MachinesetsCompsDal.GetDataListMark()[0];


            if (this.Connected == false)
                throw new Exception($"{Resources.bn9C3PvuAM()}，{this.Name}");
            // The tip Z axis is the TIP_Z axis whose SlotId equals the requested slot. The rack XY
            // is reached on the TipX axis at fixed 2048 speeds.
            DriverLibrary.HXAxis tipZAxis = _AxesComp.GetAxesByMode("TIP_Z").Find(e => e.SlotId == param.slotId);
            _AxesComp.MoveToXYAndWaitArrive(param.yAxisVal, param.xAxisVal, 2048, 2048, AxisNames.TipX);
            // S1/S2_Z 上限检测
            if (tipZAxis.Name.Contains("S1_Z") || tipZAxis.Name.Contains("S2_Z"))
            {
                // The XYZ limit check runs only when the tip Z axis name contains S1_Z or S2_Z.
                this.CheckXYZLimit(tipZAxis.Name);
            }
            // A schedulingComponent of 1 selects the input-driven load with -1 as its last
            // argument. Otherwise the plain TipBlineLoad is used.
            if (machinesetscomps != null && machinesetscomps.schedulingComponent == 1)
            {
                _TipsComp.TipBlineLoadByInput(param.slotId, tipZAxis.NodeName, -1);
            }
            else
            {
                _TipsComp.TipBlineLoad(param.slotId, tipZAxis.NodeName);
            }
            // Returns to the same rack XY after loading, again at the fixed 2048 speeds.
            _AxesComp.MoveToXYAndWaitArrive(param.yAxisVal, param.xAxisVal, 2048, 2048, AxisNames.TipX);
        }
        /// <summary>
        /// 卸载Tip盒
        /// </summary>
        public void TipBlineUnLoad(TipBlineParam param)
        {
            // Same settings read as for loading. An empty list throws before any motion.
            GA panda = GA.GetIns();
            MachinesetsComps machinesetscomps = panda._MachinesetsCompsDal.GetDataListMark()[0];

            if (this.Connected == false)
                throw new Exception($"{Resources.bn9C3PvuAM()}，{this.Name}");
            DriverLibrary.HXAxis tipZAxis = _AxesComp.GetAxesByMode("TIP_Z").Find(e => e.SlotId == param.slotId);
            _AxesComp.MoveToXYAndWaitArrive(param.yAxisVal, param.xAxisVal, 2048, 2048, AxisNames.TipX);
            // S1/S2_Z 上限检测
            if (tipZAxis.Name.Contains("S1_Z") || tipZAxis.Name.Contains("S2_Z"))
            {
                this.CheckXYZLimit(tipZAxis.Name);
            }
            // A schedulingComponent of 1 selects the input-driven unload with -1. Otherwise the
            // plain TipBlineUnLoad is used, followed by the same XY return.
            if (machinesetscomps != null && machinesetscomps.schedulingComponent == 1)
            {
                _TipsComp.TipBlineUnLoadByInput(param.slotId, tipZAxis.NodeName, -1);
            }
            else
            {
                _TipsComp.TipBlineUnLoad(param.slotId, tipZAxis.NodeName);
            }
            _AxesComp.MoveToXYAndWaitArrive(param.yAxisVal, param.xAxisVal, 2048, 2048, AxisNames.TipX);
        }
        /// <summary>
        /// 单通道复位报警
        /// </summary>
        public void MachineResetAlarm(int armId)
        {
            // Resets the alarm on each axis that GetAxesBy returns for the arm's X, Y and Z names.
            // There is no connection check, and no motion is commanded.
            AxisSet armAxis = _TipsComp.GetArmAxisById(armId);
            List<string> axisNames = new List<string>();
            axisNames.Add(armAxis.AxisX);
            axisNames.Add(armAxis.AxisY);
            axisNames.Add(armAxis.AxisZ);
            foreach (DriverLibrary.HXAxis item in _AxesComp.GetAxesBy(axisNames))
            {
                item.ResetAxisAlarm();
            }
        }
        #endregion
    }
}
