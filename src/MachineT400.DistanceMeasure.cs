/*
 * Runs a bottom-up distance measurement with the tip-bottom-up distance sensor and returns the
 * readings in an HxResult. After the connection, initialization, home, emergency-stop, arm and
 * device checks, it range-checks the target, starts a background read task, and brings the tips,
 * the Z3 and X3 axes and the gripper to starting positions. It then steps the X axis and the tip
 * group through a list of points, reading one distance at each. Readings are stored per point
 * under param.PipetMounted in globalCultureDistanceMap, and their max-minus-min spread is compared
 * against the device's allowed range. Each motion or read is followed by an interrupt check.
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
    public partial class MachineT400 : MachineBase
    {

        /// <summary>
        /// NoInlining keeps this method as its own frame at run time instead of merging it into a
        /// caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult DistanceMeasure(UltrasonicMParam param)
        {
            SetLanguage();
            // Result starts as Fail, so each early return of this object reports failure with
            // AlarmInfo set; only the last step of the try block sets Success. Information holds
            // "Success" either way.
            HxResult result = new HxResult() { Information = "Success", Result = ResultType.Fail };
            bool hommingResult = false;
            Task readTask = null;
            Task<HxResult> checkTask = null;
            // The same source is handed to the background read task and, in the finally block, to
            // Notify.
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
            // Static field shared through MachineBase, set to None before any hardware step runs.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            // The JSON round trip gives the method its own copy of param, so nothing below changes
            // the caller's object. The same text paramJson is logged at start and end.
            string paramJson = JsonConvert.SerializeObject(param);
            Console.WriteLine($"{GetCurrentMethodInfo()};Start@" + paramJson);
            param = JsonConvert.DeserializeObject<UltrasonicMParam>(paramJson);
            try
            {
                // The four state checks run in this order, so a disconnected machine reports the
                // connection alarm even if it is also not homed or stopped.
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!this.isInitialize)
                {
                    result.AlarmInfo = GetIniializeError();
                    return result;
                }
                if (!this.isHome)
                {
                    result.AlarmInfo = GetHomeError();
                    return result;
                }
                if (this.isEMGStop)
                {
                    result.AlarmInfo = GetEMGStopError();
                    return result;
                }
                // Only arm 1 is used; the index is also compared with ArmNum, so a machine
                // reporting zero arms fails here.
                int armIndex = 1;
                AxisSet AxColl = _axesComp.GetAxisSetByIndex(armIndex);
                if (AxColl == null || armIndex > this.ArmNum)
                {
                    result.AlarmInfo = GetProjectError();
                    return result;
                }


                Point3D tipCheckPoint = null;
                Point3D tipMovePoint = null;
                // The device name is built from the enum's integer value; a missing device, or one
                // of another type, gives the hard-code alarm.
                string distaneMeasureName = $"DistaneMeasure_{(int)DistaneMeasureType.Tip_BottomUp}";
                var distaneMeasure = _distaneMeasuresComp.GetDevice(distaneMeasureName) as HXDistaneMeasure;
                if (distaneMeasure == null)
                {
                    result.AlarmInfo = GetHardCodeError();
                    return result;
                }
                tipCheckPoint = new Point3D(param.PointX, param.PointY);
                // tipMovePoint is where the sensor must go: the requested point plus the sensor's
                // X and Y offsets. For example, PointX 100 with offset X 12 gives 112.
                tipMovePoint = new Point3D(param.PointX + distaneMeasure.GetOffsetX(), param.PointY + distaneMeasure.GetOffsetY());

                List<AxisPos> axisPosList = new List<AxisPos>();
                axisPosList.Add(new AxisPos(AxColl.XAxis, tipMovePoint.X));

                // X is checked against the arm's X axis, then Y against the first tip Z axis,
                // which carries the Y coordinate throughout this method. Both checks run before
                // any motion or the read task, so an out-of-range target moves nothing.
                if (!this.CheckAxisPosIsInRange(axisPosList, result, out result))
                {
                    return result;
                }
                axisPosList.Clear();
                axisPosList.Add(new AxisPos(AxColl.TipsZ[0], tipMovePoint.Y));
                if (!this.CheckTipPosIsInRange(axisPosList, result, out result))
                {
                    return result;
                }

                // The read task runs for the rest of the method; it is never awaited, only
                // signalled through its cancellation source via Notify and disposed in finally.
                readTask = Task.Factory.StartNew(() => this.ReadDataAsync(cancellationTokenSource), cancellationTokenSource.Token);

                bool objectDisappear = false;
                float gripperZCurrentPos = 0f;

                List<HXAxis> Tipaxes = AxColl.TipsZ.Select(this.GetDeviceName).ToList();
                // If even one tip is not homed, all tips of the arm move to 0, not only the
                // unhomed ones.
                List<HXAxis> tipAxesNotHome = Tipaxes.FindAll(axis => !axis.IsHomed);
                if (tipAxesNotHome.Count > 0)
                {
                    this.SetCurrentMoveTipNames(AxColl.TipsZ, true);
                    // When any tip is off home, all tips are sent to 0 at speed 100.
                    hommingResult = this._tipsComp.MoveAbsZ(AxColl.TipsZ, Enumerable.Repeat(0f, AxColl.TipsZ.Length).ToArray(), 100);
                    if (!hommingResult)
                    {
                        result.AlarmInfo = this.GetHomeZError();
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }
                HXAxis grippersZ0Axis = _grippersComp.Axes.First(axis => axis.Name == nameof(Z0));
                // Read once here, before any gripper move, and compared later with the gripper's
                // target position.
                float grippersZPos = this.GetDevicePos(grippersZ0Axis);
                float tipCpmAxisZPos = this.GetDevicePos(_axesComp.Axes.First(axis => axis.Name == nameof(Z3)));
                // The first test makes the absolute test redundant: the axis moves only above
                // 0.01. A reading of 0.005 or -0.5 leaves Z3 where it is; 0.02 sends it to 0.
                if (tipCpmAxisZPos > 0 && Math.Abs(tipCpmAxisZPos) > 0.01)
                {
                    this.SetCurrentMoveAxisNames(new string[] { Z3 }, true);
                    hommingResult = this.SyncRunSingleAxisCam(_axesComp, Z3, 0f, 100, true, 60);
                    if (!hommingResult)
                    {
                        result.AlarmInfo = this.GetHomeZError();
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }
                float tipCpmAxisXPos = this.GetDevicePos(_axesComp.Axes.First(axis => axis.Name == nameof(X3)));
                HXGripper gripper = this._grippersComp.GetDevice(GetNameNotNull(this.Files)) as HXGripper;
                // The gripper is repositioned only for targets whose X lies beyond the gripper's
                // assert X; for smaller X this whole block is skipped.
                if (param.PointX > this.GetGripperAssertX(gripper))
                {
                    if (!isGriped)
                    {
                        // Both the call result and objectDisappear must be true before the gripper
                        // Z is sent back to 0.
                        hommingResult = this._grippersComp.CheckObjectInHand(GetNameNotNull(this.Files), false, ref objectDisappear, true);
                        var objectCheckOk = hommingResult & objectDisappear;
                        if (objectCheckOk)
                        {
                            HXAxis gripperAxisZ0 = this._grippersComp.Axes.First(axis => axis.Name == Z0);

                            // The tolerance here is 0.1, looser than the 0.01 used for the X3 and
                            // tip axes.
                            if (Math.Abs(this.GetDevicePos(gripperAxisZ0)) > 0.1)
                            {
                                this.SetCurrentMoveAxisNamesOfGripper(new string[] { GetNameNotNull(this.Files) }, true);
                                hommingResult = this.SyncRunSingleAxisCam(this._grippersComp, GetNameNotNull(this.Files), 0f, 100, 30f, 10);
                                if (!hommingResult)
                                {
                                    result.AlarmInfo = this.GetHomeZError();
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                {
                                    return result;
                                }
                            }
                        }
                    }
                    // X3 is brought to the gripper's X position only when it is more than 0.01
                    // away.
                    if (Math.Abs(tipCpmAxisXPos - this.GetGripperPosX(gripper)) > 0.01)
                    {
                        this.SetCurrentMoveAxisNames(new string[] { X3 }, true);
                        hommingResult = this.SyncRunSingleAxisCam(_axesComp, X3, this.GetGripperPosX(gripper), 100, true, 60);
                        if (!hommingResult)
                        {
                            result.AlarmInfo = this.GetHomeXError();
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                    // Compares the Z0 position read before this block with the gripper's target; a
                    // difference above 0.1 triggers the focus-axis move.
                    if (Math.Abs(grippersZPos - this.GetPosition(gripper)) > 0.1)
                    {
                        this.SetCurrentMoveAxisNamesOfGripper(new string[] { Z0 }, true);
                        hommingResult = this.SyncRunGripperZ0FocusAxis(_grippersComp, GetNameNotNull(this.Files), this.GetPosition(gripper), 100, 0f, 60);
                        if (!hommingResult)
                        {
                            result.AlarmInfo = this.GetHomeZ0Error();
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                }

                #region Check
                // One entry of 9 for every tip but one: with TipsAll 8 this is seven 9s. It is
                // passed with every multi-tip move below.
                float[] supportCalibration = Enumerable.Repeat(9f, _tipsComp.TipsAll - 1).ToArray();
                // MeasureType 1 takes explicit offset pairs; any other value builds a grid from
                // the row and column fields.
                if (param.MeasureType == 1/*Cone*/)
                {
                    if (param.ConeOffsetX.Length != param.ConeOffsetY.Length)
                    {
                        result.AlarmInfo = this.GetOffsetCountNoMatchError();
                        return result;
                    }
                    // The entry for this PipetMounted key is replaced before measuring, so a
                    // failed run leaves it empty or partly filled, and earlier readings for that
                    // key are gone.
                    this.globalCultureDistanceMap[param.PipetMounted.ToString()] = new Dictionary<Point, float>();

                    List<Point> points = new List<Point>();

                    // Offsets are paired by index: ConeOffsetX[i] with ConeOffsetY[i].
                    for (int i = 0; i < param.ConeOffsetX.Length; i++)
                    {
                        points.Add(new Point()
                        {
                            X = param.ConeOffsetX[i],
                            Y = param.ConeOffsetY[i]
                        });
                    }
                    points.ForEach(this.SetMeasurePointXYHeight);
                    // These equal tipMovePoint, so each target is the sensor position plus the
                    // point's offset. For example, deviceXPos 112 with point X 5 sends the X axis
                    // to 117.
                    float deviceXPos = tipCheckPoint.X + distaneMeasure.GetOffsetX();
                    float deviceYPos = tipCheckPoint.Y + distaneMeasure.GetOffsetY();
                    checkTask = null;
                    for (int i = 0; i < points.Count; i++)
                    {
                        // The tips move only when the first tip is more than 0.01 from the target
                        // Y, so a point sharing the previous point's Y needs no tip move once the
                        // tips have reached it.
                        var tipCurrentZPos = (float)this.GetPosition(this.GetTip(this._tipsComp, AxColl.TipsZ[0]));
                        if (Math.Abs(tipCurrentZPos - (points[i].Y + deviceYPos)) > 0.01)
                        {
                            this.SetCurrentMoveTipNames(AxColl.TipsZ, true);
                            hommingResult = this.SyncRunMultiTipCam(_tipsComp, points[i].Y + deviceYPos, supportCalibration, 100);
                            if (!hommingResult)
                            {
                                result.AlarmInfo = this.GetHomeZError();
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                        this.SetCurrentMoveAxisNames(new string[] { AxColl.XAxis }, true);
                        hommingResult = this.SyncRunSingleAxisCam(_axesComp, AxColl.XAxis, points[i].X + deviceXPos, 100, true, 60);
                        if (!hommingResult)
                        {
                            result.AlarmInfo = this.GetHomeXError();
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                        // The check task is built and started only once, after the first point's
                        // moves. It then runs alongside the remaining readings, and its result is
                        // awaited after the loop.
                        if (i == 0)
                        {
                            checkTask = new Task<HxResult>(() =>
                            {
                                // It waits 500 ms, moves the gripper Z axis to InitPos[AxisZ],
                                // reads the sensor into gripperZCurrentPos and compares the
                                // reading with the maximum. It returns a failure HxResult at the
                                // first step that fails.
                                Thread.Sleep(500);
                                // The outer result variable is passed in as it stands when this
                                // line runs, while the main loop may be reassigning it.
                                if (!CheckAndResponseInterruptSignal(result, out HxResult res))
                                {
                                    return res;
                                }
                                HXSingleAxis gripperZ = this._grippersComp.GetDevice(gripper.GetName(IsMovingPlate)) as HXSingleAxis;
                                bool moveOk = this.SyncRunSingleAxisCam(gripperZ.ParentMachine as HXCommunicationMachine, gripperZ.AxisName, InitPos[AxisZ], ImilarMovingSpeedS * Speed * BaseSpeed, gripperZ.AccTime, gripperZ.DcAcc, ImilarMovingSpeedS * Speed * BaseSpeed * 5);
                                if (!moveOk)
                                {
                                    return this.ProduceHResult(ResultType.Fail, this.GetMoveAbsError());
                                }
                                if (!CheckAndResponseInterruptSignal(result, out res))
                                {
                                    return res;
                                }
                                bool readOk = _distaneMeasuresComp.GetDistance(distaneMeasureName, ref gripperZCurrentPos, 5);
                                if (!readOk)
                                {
                                    return this.ProduceHResult(ResultType.Fail, this.GetDistanceMeasureFailError());

                                }
                                if (!CheckAndResponseInterruptSignal(result, out res))
                                {
                                    return res;
                                }
                                if (gripperZCurrentPos > this.GetMaxDistanceMeasureValue(distaneMeasure))
                                {
                                    return this.ProduceHResult(ResultType.Fail, this.GetDistanceMeasureOutRangeError());
                                }
                                return this.ProduceSuccessRes();
                            });
                            checkTask.Start();
                        }

                        // Waits the sensor's configured read delay between the last move and the
                        // reading.
                        this.Sleep(this.GetValueWithUnit(distaneMeasure, DistaneMeasureEnum.DelayForReadingMillisecond));
                        float measuredDistance = 0;
                        hommingResult = this._distaneMeasuresComp.GetDistance(distaneMeasureName, ref measuredDistance, 5);
                        if (!hommingResult)
                        {
                            result.AlarmInfo = this.GetDistanceMeasureFailError();
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                        // A single reading above the device maximum stops the run; earlier
                        // readings stay in the map.
                        if (measuredDistance > this.GetMaxDistanceMeasureValue(distaneMeasure))
                        {
                            result.AlarmInfo = this.GetDistanceMeasureOutRangeError();
                            return result;
                        }
                        // Keyed by point, so if two points are equal keys, the later reading
                        // replaces the earlier one and the map holds fewer values than there are
                        // points.
                        this.globalCultureDistanceMap[param.PipetMounted.ToString()][points[i]] = measuredDistance;

                    }
                    // checkTask is null here only when there were no points. A failed check result
                    // is returned as is, in place of result.
                    if (checkTask != null)
                    {
                        checkTask.Wait();
                        if (checkTask.Result.Result != ResultType.Success)
                        {
                            return checkTask.Result;
                        }
                    }
                    // With zero offsets the map is empty and Average throws; the catch block then
                    // reports the exception text. Example: readings 10.2, 10.5 and 10.1 give
                    // average 10.27, min 10.1, max 10.5 and spread 0.4.
                    float average = this.globalCultureDistanceMap[param.PipetMounted.ToString()].Values.Average();
                    float min = this.globalCultureDistanceMap[param.PipetMounted.ToString()].Values.Min();
                    float max = this.globalCultureDistanceMap[param.PipetMounted.ToString()].Values.Max();
                    float spread = max - min;
                    Console.WriteLine("MeasureValue:[{0}];Average:[{1}];Min:[{2}];Max:[{3}];Range:[{4}];", JsonConvert.SerializeObject(this.globalCultureDistanceMap[param.PipetMounted.ToString()].Values), average, min, max, spread);
                    // Details is filled before the spread test, so a range failure still returns
                    // every reading, each formatted with two decimals, such as "10.50".
                    result.Details = this.globalCultureDistanceMap[param.PipetMounted.ToString()].Values.Select(o => o.ToString("F2")).ToList();
                    if (spread > GetMaxDistanceMeasureRangeValue(distaneMeasure))
                    {
                        result.AlarmInfo = this.GetDistanceMeasureRangeOutError();
                        return result;
                    }
                }
                else
                {
                    // Fixed sizes passed to GetMeasurePoint and used to shift the sensor start by
                    // half of each.
                    float coneWidth = 128;
                    float gripperWidth = 85;
                    this.globalCultureDistanceMap[param.PipetMounted.ToString()] = new Dictionary<Point, float>();
                    List<Point> points = GetMeasurePoint((int)param.ColumnStart, (int)param.RowStart, param.ColumnEnd, param.RowEnd, param.ColumnSpacing, param.ColumnSettingSpacing, coneWidth, gripperWidth);
                    // A null or empty point list gets the same alarm as mismatched cone offsets.
                    if (points == null || points.Count == 0)
                    {
                        result.AlarmInfo = this.GetOffsetCountNoMatchError();
                        return result;
                    }
                    points.ForEach(SetMeasurePointXYHeight);
                    // The start is shifted half a cone width against the X direction. With PointX
                    // 200, sensor offset 5 and IsReverseX false this gives 200 - 64 + 5 = 141;
                    // reversed, it gives 200 + 64 + 5 = 269.
                    float deviceXPos = tipCheckPoint.X - (this.IsReverseX ? -1 : 1) * coneWidth / 2 + distaneMeasure.GetOffsetX();
                    // Y always subtracts half the gripper width, 42.5, whatever IsReverseY is;
                    // only the point's own Y is flipped below.
                    float deviceYPos = tipCheckPoint.Y - gripperWidth / 2 + distaneMeasure.GetOffsetY();
                    for (int i = 0; i < points.Count; i++)
                    {
                        var tipCurrentZPos = (float)this.GetPosition(this.GetTip(this._tipsComp, AxColl.TipsZ[0]));
                        // The point's Y is negated when IsReverseY is set. For example, deviceYPos
                        // 57.5 and point Y 9 give a tip target of 66.5, or 48.5 when reversed.
                        if (Math.Abs(tipCurrentZPos - ((this.IsReverseY ? -1 : 1) * points[i].Y + deviceYPos)) > 0.01)
                        {
                            this.SetCurrentMoveTipNames(AxColl.TipsZ, true);
                            hommingResult = this.SyncRunMultiTipCam(_tipsComp, (this.IsReverseY ? -1 : 1) * points[i].Y + deviceYPos, supportCalibration, 100);
                            if (!hommingResult)
                            {
                                result.AlarmInfo = this.GetHomeZError();
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }

                        this.SetCurrentMoveAxisNames(new string[] { AxColl.XAxis }, true);
                        // The same sign rule applies to X: with deviceXPos 141 and point X 10 the
                        // axis goes to 151; reversed, with deviceXPos 269, it goes to 259.
                        hommingResult = this.SyncRunSingleAxisCam(_axesComp, AxColl.XAxis, (this.IsReverseX ? -1 : 1) * points[i].X + deviceXPos, 100, true, 60);
                        if (!hommingResult)
                        {
                            result.AlarmInfo = this.GetHomeXError();
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                        this.Sleep(this.GetValueWithUnit(distaneMeasure, DistaneMeasureEnum.DelayForReadingMillisecond));
                        float measuredDistance = 0;
                        hommingResult = _distaneMeasuresComp.GetDistance(distaneMeasureName, ref measuredDistance, 5);
                        if (!hommingResult)
                        {
                            result.AlarmInfo = this.GetDistanceMeasureFailError();
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                        if (measuredDistance > GetMaxDistanceMeasureValue(distaneMeasure))
                        {
                            result.AlarmInfo = this.GetDistanceMeasureOutRangeError();
                            return result;
                        }
                        this.globalCultureDistanceMap[param.PipetMounted.ToString()][points[i]] = measuredDistance;
                    }
                    // This branch has no check task; the statistics and the spread test match the
                    // cone branch.
                    float average = this.globalCultureDistanceMap[param.PipetMounted.ToString()].Values.Average();
                    float min = this.globalCultureDistanceMap[param.PipetMounted.ToString()].Values.Min();
                    float max = this.globalCultureDistanceMap[param.PipetMounted.ToString()].Values.Max();
                    float spread = max - min;
                    Console.WriteLine("MeasureValue:[{0}];Average:[{1}];Min:[{2}];Max:[{3}];Range:[{4}];", JsonConvert.SerializeObject(this.globalCultureDistanceMap[param.PipetMounted.ToString()].Values), average, min, max, spread);
                    result.Details = this.globalCultureDistanceMap[param.PipetMounted.ToString()].Values.Select(o => o.ToString("F2")).ToList();
                    if (spread > GetMaxDistanceMeasureRangeValue(distaneMeasure))
                    {
                        result.AlarmInfo = this.GetDistanceMeasureRangeOutError();
                        return result;
                    }
                }
                #endregion           

                // Reached only after every point was read and the spread stayed within the limit.
                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception ex)
            {
                // Any exception, including one from the statistics on an empty map, ends as a Fail
                // result carrying the exception text.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // The check task is waited for first, so it never outlives the method, and its
                // exceptions are observed here. Notify runs before the task is disposed. Dispose
                // throws while a task is still running, and that exception is ignored so the end
                // log is always written.
                try
                {
                    if (checkTask != null)
                    {
                        checkTask.Wait();
                    }
                }
                catch (Exception)
                {
                }
                this.Notify(cancellationTokenSource);
                try
                {
                    if (readTask != null)
                    {
                        readTask.Dispose();
                    }
                }
                catch (Exception)
                {
                }

                // Logs the local result variable; when the check task's result is returned, that
                // returned object is not the one logged here.
                Console.WriteLine($"{GetCurrentMethodInfo()}; Params:[{paramJson}];End@" + JsonConvert.SerializeObject(result));
            }
        }

    }

}
