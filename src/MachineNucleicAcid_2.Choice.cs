/*
 * Runs one pick sequence for a chosen arm: it validates machine state and parameters, works out
 * per-tip grid positions, moves the arm, gripper and tip axes into place, lowers the selected tips
 * to the tray and raises them again, then confirms that the tips are still mounted. Each motion
 * step is followed by an interrupt check. Any failed move, check or interrupt returns early with
 * result left at Fail. One-step mode replaces the tray heights with a height taken from the stored
 * culture-dish distance map minus the camera offset. The status timer is started on a background
 * task, and the finally block waits for it and always logs the outcome.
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
    public partial class MachineNucleicAcid_2 : MachineBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Choice(ChoiceMParamSH param)
        {
            // The result starts as Fail and only the last step sets Success, so every early return
            // reports failure with its AlarmInfo.
            HxResult result;
            SetLanguage();
            result = new HxResult
            {
                Information = "Machine start loading information: loadingParam:" + JsonConvert.SerializeObject(param),
                Result = ResultType.Fail
            };
            bool stepOk = false;
            bool allMounted = false;
            List<string> unmountedTips = null;
            Task statusTimerTask = null;
            CancellationTokenSource cts = new CancellationTokenSource();
            // Clears any interrupt command left from an earlier operation before this sequence
            // starts checking for interrupts.
            currentInterruptCammand = InterruptCammand.None;
            string paramJson = JsonConvert.SerializeObject(param);
            this.gRichTextBox.Print("Machine choice param:" + paramJson);
            // The JSON round trip gives a new parameter object, so the later edits to HandlZ,
            // TrayAY and TrayAZ do not touch the caller's instance.
            param = JsonConvert.DeserializeObject<ChoiceMParamSH>(paramJson);

            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = this.GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = "The machine is not initialized!";
                    return result;
                }
                if (!isHome)
                {
                    result.AlarmInfo = "The machine is not regressed to the origin!";
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = "The machine is in emergency stop!";
                    return result;
                }
                // ArmIds is matched by value and turned into a 1-based index; an ArmId that is not
                // in the list gives FindIndex -1 and so armId 0.
                int armId = ArmIds.FindIndex(id => id == param.ArmId) + 1;

                AxisSet axes = _axesComp[armId];
                if (axes == null || armId > ArmNum)
                {
                    result.AlarmInfo = Description.MC10028;
                    return result;
                }
                // A CheckTo of zero is rejected before any motion.
                if (param.CheckTo == 0)
                {
                    result.AlarmInfo = param.Name + ";" + Description.MT30186;
                    return result;
                }
                // Every handling distance must be positive; a single zero or negative entry
                // rejects the whole call.
                if (param.HandlDist.Any(a => a <= 0))
                {
                    result.AlarmInfo = param.Name + ";" + Description.MT30187;
                    return result;
                }

                //transport
                float trayAX = param.TrayAX;
                float trayAY = param.TrayAY;
                var RTipPosition = new Point3D(param.TrayAX, param.TrayAY, param.TrayAZ[0], 0);

                // Tips sit on a 12-wide grid with 9 spacing: (n - 1) / 12 offsets X and (n - 1) % 12
                // offsets Y, so n = 13 gives (base X + 9, base Y). Z is the same for every tip.
                var tipsOrder = param.Num.Select(n => new Point3D(RTipPosition.X + ((n - 1) / 12) * 9, RTipPosition.Y + ((n - 1) % 12) * 9, RTipPosition.Z, 0f)).ToArray();
                // Every grid point shares RTipPosition.Z, so the average is just the incoming
                // TrayAZ[0]; for example, TrayAZ = {40} gives HandlZ = 40, the height the tips
                // return to at the end.
                param.HandlZ = tipsOrder.Select(t => t.Z).Average();

                // TrayAY becomes the Y of the first selected tip, not the tray base; for Num =
                // {13} that is base Y + 0.
                param.TrayAY = tipsOrder[0].Y;
                // From here TrayAZ holds the grid height of each tip, and the
                // later tip range check and tip moves use these values.
                param.TrayAZ = tipsOrder.Select(t => t.Z).ToArray();
                this.gRichTextBox.Print("Machine choice param updated:" + JsonConvert.SerializeObject(param));

                List<AxisPos> axesPos = new List<AxisPos>();
                // The arm travel to TrayAX is range checked on its own before the tip checks.
                axesPos.Add(new AxisPos(_axesComp.GetArmAxisName(param.ArmId), param.TrayAX));
                if (!CheckAxisPosIsInRange(axesPos, result, out result)) return result;
                axesPos.Clear();

                // The first tip axis gets the first tip's Z and the last tip axis gets its Y, and
                // the first selected tip's axis is checked at HandlZ. The TrayAZ[0] check is
                // skipped in one-step mode because those heights are recomputed later.
                axesPos.Add(new AxisPos(axes.AName[0], tipsOrder[0].Z));
                axesPos.Add(new AxisPos(axes.AName[_tipsComp.TipsAll - 1], tipsOrder[0].Y));
                axesPos.Add(new AxisPos(_axesComp.GetTipAxes()[param.Num[0] - 1], param.HandlZ));
                if (!param.OneStepMode) axesPos.Add(new AxisPos(_axesComp.GetTipAxes()[param.Num[0] - 1], param.TrayAZ[0]));
                if (!CheckTipPosIsInRange(axesPos, result, out result)) return result;

                // Tip names are built as "tip" plus the 1-based number, e.g. Num = {3, 4} gives
                // "tip3" and "tip4".
                IEnumerable<string> tips = param.Num.Select(n => string.Format($"tip{n}"));
                // The tips must already be mounted before the pick; on failure the alarm lists the
                // unmounted tip names joined with the MC10163 separator.
                stepOk = _tipsComp.CheckTipMound(tips, true, ref allMounted, ref unmountedTips);
                if (!stepOk || !allMounted)
                {
                    result.AlarmInfo = Description.MD04072 + string.Join(Description.MC10163, unmountedTips);
                    return result;
                }

                // The timer is started only if StatusChanged has subscribers. The second Enabled
                // test inside the lock stops two concurrent calls from both starting it, and any
                // exception here is swallowed so it cannot fail the pick.
                statusTimerTask = Task.Factory.StartNew(() =>
                {
                    try
                    {
                        if (this.StatusChanged != null)
                        {
                            if (!timerStatusChanged.Enabled)
                            {
                                lock (lckStatusChanged)
                                {
                                    if (!timerStatusChanged.Enabled)
                                    {
                                        timerStatusChanged.Start();
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {

                    }
                }, cts.Token);

                // Each tip axis name is resolved to its axis object, and only those named
                // mountSeparationContainerDriveAxisX are kept.
                List<HXAxis> SAxes = _axesComp.GetTipAxes().Select(n => _tipsComp.FindAxis(n)).ToList();
                // separator
                List<HXAxis> UseSAxes = SAxes.FindAll(t => t.Name == "mountSeparationContainerDriveAxisX");
                IEnumerable<string> SAxesName = UseSAxes.Select(t => t.Name);

                // When any such axis exists it is raised to HandlZ first, at speed 100, before the
                // arm travels.
                if (UseSAxes.Count() > 0)
                {
                    SetCurrentMoveTipNames(SAxesName, true);
                    stepOk = _tipsComp.MoveAbsZ(SAxesName,
                        Enumerable.Repeat(param.HandlZ, UseSAxes.Count()).ToArray(), 100);
                    if (!stepOk)
                    {
                        result.AlarmInfo = Description.MD03026;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                // The gripper Z position is read here, before any motion, and is compared later
                // against USLimit.
                DriverLibrary.HXAxis gripperZAxis = _grippersComp.Axes.First(g => g.Name == _grippersComp.GetGripZAxisName(param.ArmId));
                float gripperZPosition = (float)gripperZAxis.XUserValue;
                float armTPosition = (float)_axesComp.Axes.First(a => a.Name == "mainDriveAxis").XUserValue;
                // A positive arm T position (above 0.01) is driven back to 0 before the gripper
                // and arm are set up.
                if (armTPosition > 0.0f && Math.Abs(armTPosition) > 0.01d)
                {
                    SetCurrentMoveAxisNames(new string[] { _axesComp.GetArmAxisName(param.ArmId) }, true);
                    stepOk = _axesComp.MoveAbsT(_axesComp.GetArmAxisName(param.ArmId), 0.0F, 100, true, 60);
                    if (!stepOk)
                    {
                        result.AlarmInfo = Description.MR10020;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                DriverLibrary.HXAxis YAxis = _axesComp.Axes.First(a => a.Name == "mainDriveAxisY");
                // The mainDriveAxisY reading taken here is compared with grippersToArmDistance
                // below.
                float mgLightATZPosition = (float)YAxis.XUserValue;
                HXGripper grippers = (HXGripper)this._grippersComp[this._grippersComp.GetGripperId(param.ArmId)];
                // The gripper set-up only runs when the tray X lies beyond the gripper's
                // HighAxisNeedToClose threshold.
                if (param.TrayAX > grippers.HighAxisNeedToClose)
                {
                    if (!isGriped)
                    {
                        // Only when nothing is gripped and the in-hand check succeeds is the
                        // gripper Y homed, and only if it sits more than 0.1 from zero.
                        stepOk = this._grippersComp.CheckObjectInHand(this._grippersComp.GetGripperId(param.ArmId), false, ref allMounted, true);
                        if (stepOk & allMounted)
                        {
                            DriverLibrary.HXAxis gripperYAxis = _grippersComp.Axes.First(g => g.Name == "GripperTranslationY");
                            if (Math.Abs(gripperYAxis.XUserValue) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(
                                    new string[] { this._grippersComp.GetGripYAxisName(param.ArmId) }, true);
                                stepOk = this._grippersComp.GHomeAxis(this._grippersComp.GetGripperId(param.ArmId), 0.0F, 100, 30.0F, 10);
                                if (!stepOk)
                                {
                                    result.AlarmInfo = Description.MR10040;
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            }
                        }
                    }

                    // The arm T axis is moved to grippersToArmDistance only if the Y reading
                    // differs from it by more than 0.01.
                    if (Math.Abs(mgLightATZPosition - grippers.grippersToArmDistance) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { _axesComp.GetArmAxisName(param.ArmId) },
                            true);
                        stepOk = _axesComp.MoveAbsT(_axesComp.GetArmAxisName(param.ArmId),
                            grippers.grippersToArmDistance, 100, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Description.MR10012;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    // The gripper Z goes to its USLimit only when it is more than 0.1 away, using
                    // the position read before the earlier moves.
                    if (Math.Abs(gripperZPosition - grippers.USLimit) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { _grippersComp.GetGripZAxisName(param.ArmId) }, true);
                        stepOk = _grippersComp.GMoveAbsT(_grippersComp.GetGripperId(param.ArmId), grippers.USLimit, 100, 0.0F, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Description.MR10032;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                }

                //transport locate and adjust
                if (param.OneStepMode)
                {
                    // Both dish distances are reset so that no value from an earlier call carries
                    // into this one.
                    globalCultureDishDistance = 0;
                    localCultureDishDistance = 0;
                    // The culture dish must have an entry in globalCultureDistanceMap, otherwise
                    // the call fails with the dish name appended.
                    if (!globalCultureDistanceMap.ContainsKey(param.CultureDishName))
                    {
                        result.AlarmInfo = Description.MR10060 + param.CultureDishName;
                        return result;
                    }
                    string cameraName = "Camera";
                    // The adjustment camera is looked up by the fixed name "Camera" and its
                    // ZAxisOffset is used below.
                    DriverLibrary.HXDistaneMeasure camera = (DriverLibrary.HXDistaneMeasure)_distaneMeasuresComp[cameraName];
                    if (camera is null)
                    {
                        result.AlarmInfo = "The current configuration does not have an adjustment Camera!";
                        return result;
                    }
                    bool camareByString = false;
                    if (camareByString)
                    {
                        Point3D cameraUserPoint = null;
                        float[] cameraUserPointArray = param.UodCameraPoint.Split(',').Select(s => float.Parse(s)).ToArray();
                        if (cameraUserPointArray.Length == 2 || cameraUserPointArray.Length == 3)
                        {
                            cameraUserPoint = new Point3D(cameraUserPointArray[0], cameraUserPointArray[1], 0f, 0f);
                        }
                        else
                        {
                            result.AlarmInfo = Description.MC10028;
                            return result;
                        }

                        Point tipPosition = new Point
                        {
                            X = trayAX - (IsReverseX ? -1 : 1) * cameraUserPoint.X,
                            Y = trayAY - (IsReverseY ? -1 : 1) * cameraUserPoint.Y,
                        };
                        Point minDistanceTipPosition = tipPosition;
                        float minDistance = float.MaxValue;
                        float distance = 0;
                        Point[] alldistancePoints = globalCultureDistanceMap[param.CultureDishName].Keys.ToArray();
                        Point nearestPoint = alldistancePoints[0];
                        Point point;
                        int pointIndex = 1;
                        for (int i = 0; i < alldistancePoints.Length; i++)
                        {
                            point = alldistancePoints[i];
                            distance = float.Parse(Math.Round(Math.Sqrt(Math.Pow(minDistanceTipPosition.X - point.X, 2) + Math.Pow(minDistanceTipPosition.Y - point.Y, 2)), 3).ToString());
                            if (distance < minDistance)
                            {
                                minDistance = distance;
                                nearestPoint = point;
                                pointIndex = i + 1;
                            }
                        }

                        globalCultureDishDistance = globalCultureDistanceMap[param.CultureDishName].Values.Max();
                        localCultureDishDistance = globalCultureDistanceMap[param.CultureDishName][nearestPoint];
                        this.gRichTextBox.Print(string.Format("OneStepMode: One-sided tips[{0}],Culture Dishes to be operated by the camera[{1}] : {2} , Height:{3}", param.Num, pointIndex, JsonConvert.SerializeObject(nearestPoint), localCultureDishDistance));
                    }
                    else
                    {
                        // The highest distance recorded for the dish is used as the offset for
                        // every selected tip.
                        globalCultureDishDistance = globalCultureDistanceMap[param.CultureDishName].Values.Max();
                        localCultureDishDistance = globalCultureDishDistance;
                        this.gRichTextBox.Print($"OneStepMode: Select the maximum height as the standard offset :{ globalCultureDishDistance}");
                    }
                    // Here the base X and Y are zero and Z is the dish height minus the camera
                    // offset, e.g. height 12.5 and offset 2.5 give Z = 10.
                    RTipPosition = new DriverLibrary.Point3D(0, 0, this.localCultureDishDistance - camera.ZAxisOffset, 0.0F);
                    // tipsOrder is rebuilt on that zero base, so its X and Y become pure grid
                    // offsets, and the later row-spacing moves read tipsOrder[0] from this new
                    // set.
                    tipsOrder = param.Num.Select(n => new Point3D(RTipPosition.X + ((n - 1) / 12) * 9, RTipPosition.Y + ((n - 1) % 12) * 9, RTipPosition.Z, 0f)).ToArray();
                    param.TrayAZ = tipsOrder.Select(t => t.Z).ToArray();
                    this.gRichTextBox.Print(string.Format("OneStepMode: TrayAZ:{0}", param.TrayAZ));
                }

                // The dish height is added on top, except in one-step mode, where the camera-based
                // value above already holds it.
                param.TrayAZ = param.TrayAZ.Select(z => z + (param.OneStepMode ? 0f : localCultureDishDistance)).ToArray();
                // localCultureDishDistance is a field that is only reset in one-step mode, so
                // outside that mode the amount added above is whatever value the field already
                // holds.
                this.gRichTextBox.Print(string.Format("TrayAZ:{0}", param.TrayAZ));

                axesPos = new List<AxisPos>();
                // Only the highest target is range checked, on the first tip axis, since every tip
                // moves to a height no greater than it.
                axesPos.Add(new AxisPos(_axesComp.GetTipAxes()[0], param.TrayAZ.Max()));
                if (!CheckTipPosIsInRange(axesPos, result, out result)) return result;

                var hdist = param.HandlDist;
                var sepDist = this._tipsComp.tips.SeparationDistance;
                // The current Z of the first selected tip's axis decides, together with the
                // spacing, whether the rows must be repositioned.
                float tipZPos = (float)_tipsComp.FindAxis(axes.AName[param.Num[0] - 1]).XUserValue;
                bool isDifferentSpacing = false;
                // The loop walks the requested distances by index, so SeparationDistance must have
                // at least as many entries as HandlDist; any gap differing by more than 0.1 counts
                // as a change.
                for (int i = 0; i < hdist.Length; i++)
                {
                    if (Math.Abs(hdist[i] - sepDist[i]) > 0.1)
                    {
                        isDifferentSpacing = true;
                        break;
                    }
                }
                // The non-short-circuit | evaluates both tests; the rows are moved once if either
                // the height or the spacing differs, otherwise this move is skipped.
                if (Math.Abs(tipZPos - tipsOrder[0].Z) > 0.1 | isDifferentSpacing)
                {
                    SetCurrentMoveTipNames(axes.AName, true);
                    stepOk = _tipsComp.MoveAbsZRowSpacing(tipsOrder[0].Y, hdist, 100);
                    if (!stepOk)
                    {
                        result.AlarmInfo = Description.MD03086;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                SetCurrentMoveAxisNames(new string[] { _axesComp.GetArmAxisName(param.ArmId) },
                    true);
                // The arm travels to the tray X only after the tips are at the row height and
                // spacing, so it moves with the tips already set up.
                stepOk = _axesComp.MoveAbsT(_axesComp.GetArmAxisName(param.ArmId), param.TrayAX, 100, true, 60);
                if (!stepOk)
                {
                    result.AlarmInfo = Description.MR10010;
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                SetCurrentMoveTipNames(tips, true);
                // Each selected tip is lowered to its own TrayAZ entry, which pairs with the tips
                // sequence in order.
                stepOk = _tipsComp.MoveAbsZ(tips, param.TrayAZ, 100);
                if (!stepOk)
                {
                    result.AlarmInfo = Description.MD02016;
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                MKEspecialTipLengtheningInterface(param.NSeat);
                // A nonzero AdditionalLength moves the arm past TrayAX at the lower speed 30, e.g.
                // TrayAX 100 and AdditionalLength 1.5 give 101.5.
                if (!(param.AdditionalLength == 0))
                {
                    SetCurrentMoveAxisNames(new string[] { _axesComp.GetArmAxisName(param.ArmId) }, true);

                    stepOk = _axesComp.MoveAbsT(_axesComp.GetArmAxisName(param.ArmId),
                        param.TrayAX + param.AdditionalLength, 30, true, 60);
                    if (!stepOk)
                    {
                        result.AlarmInfo = Description.MR10010;
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                // The extra row shift follows the Y direction flag: with tipsOrder[0].Y = 50 and
                // AdditionalHeight 2, IsReverseY gives 48 and otherwise 52.
                if (!(param.AdditionalHeight == 0))
                {
                    SetCurrentMoveTipNames(axes.AName, true);
                    stepOk = _tipsComp.MoveAbsZRowSpacing(
                        tipsOrder[0].Y + (IsReverseY ? -1f : 1f) * param.AdditionalHeight, hdist, 30);
                    if (!stepOk)
                    {
                        result.AlarmInfo = Description.MD03086;
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                SetCurrentMoveTipNames(tips, true);
                // The tips are raised back to HandlZ, the height computed from the original tray
                // height before any dish offset.
                stepOk = _tipsComp.MoveAbsZ(tips, Enumerable.Repeat(param.HandlZ, tips.Count()).ToArray(), 100);
                if (!stepOk)
                {
                    result.AlarmInfo = Description.MD03026;
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                // The mount check is repeated after the pick so that a tip lost during the move
                // fails the call and lists which tips are missing.
                stepOk = _tipsComp.CheckTipMound(tips, true, ref allMounted, ref unmountedTips);
                if (!stepOk || !allMounted)
                {
                    result.AlarmInfo = Description.MD04072 + string.Join(Description.MC10163, unmountedTips);
                    return result;
                }

                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception ex)
            {
                // An exception is reported in AlarmInfo as its full text while Result stays Fail,
                // so the method returns its result instead of throwing.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Cancelling only stops the timer task from starting if it has not run yet;
                // WaitAll then throws for a cancelled task, and that exception is ignored here.
                cts.Cancel();
                try
                {
                    if (statusTimerTask != null)
                    {
                        Task.WaitAll(statusTimerTask);
                    }
                }
                catch (Exception)
                {
                }

                // The log runs on every exit, including the early validation returns and
                // exceptions.
                this.gRichTextBox.Print("Machine loading completed , loading Result:" + JsonConvert.SerializeObject(result));
            }
        }
    }
}
