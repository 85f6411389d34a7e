/*
 * Runs one coating cycle for a single arm. It validates the machine state and the parameters,
 * range-checks every target position, and confirms that a tip is mounted. It can then correct the
 * coating height from a table of measured distances, and either dabs at one spot or traces a path
 * of points, optionally as one merged contour move. A background task watches for stop signals for
 * the whole cycle. Every motion step is followed by an interrupt check, and the finally block
 * always cancels that task and logs the outcome.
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
    public partial class MachineT200 : MachineBase
    {
        /// <summary>
        /// Returns an HxResult that stays Fail with an AlarmInfo on every early exit. Only the path
        /// that passes every check, moves and the closing tip check sets Success.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Coating(CoatingMParam param)
        {
            SetLanguage();
            // The result starts as Fail, so each guard below only has to fill AlarmInfo and
            // return.
            HxResult result = new HxResult() { Information = base.LanguageInformation("CoatingError"), Result = ResultType.Fail };
            bool Adsorption = false;
            bool AdB = false;
            Task task = null;
            // This token source is shared with the stop-signal task started later; the finally
            // block cancels it so that task ends with the method.
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
            // Clears any interrupt command left over from an earlier operation, so the interrupt
            // checks in this run react only to new requests.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            string paramJson = param.ToJson();
            LogPlugin.Log(LanguageInformation("CoatingA") + paramJson);
            // The JSON round trip makes a new CoatingMParam instance, so the PosZ correction later
            // in the method does not change the caller's object.
            param = JsonConvert.DeserializeObject<CoatingMParam>(paramJson);
            // ArmInfo packs two values: the last digit selects the arm and coating mode, and
            // values below 10 request merged contour motion. For example, 13 gives index 3 with
            // MergeMove false, and 5 gives index 5 with MergeMove true.
            int index = param.ArmInfo % 10;
            bool MergeMove = param.ArmInfo < 10;
            try
            {

                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                if (!isInitialize)
                {
                    result.AlarmInfo = LanguageInformation("NotInitializeError");
                    return result;
                }

                if (!isHome)
                {
                    result.AlarmInfo = LanguageInformation("NotHomeError");
                    return result;
                }

                if (isEMGStop)
                {
                    result.AlarmInfo = LanguageInformation("EmgStopError");
                    return result;
                }

                // Takes the first entry of ArmIds that shares a bit with index, giving a 1-based
                // arm number. For example, with ArmIds [1,2] and index 3, entry 1 matches first
                // and id is 1. The axis set is then found by that number appearing in its name.
                int id = ArmIds.FindIndex(t => (t & index) > 0) + 1;
                var axis = _axesComp.AxisSets.FirstOrDefault(t => t.m_name.Contains(id.ToString())) as AxisSet;
                if (axis == null || id > ArmNum) { result.AlarmInfo = LanguageInformation("AXisNameError"); return result; }
                // Both lengths and the width must be non-zero, and the lengths must satisfy
                // CoatingLengthY <= CoatingLength <= CoatingLengthY2OrPitch2. For example, 3, 5
                // and 8 pass, while 5, 3 and 4 fail.
                if (param.CoatingLength == 0 || param.CoatingLengthY == 0 ||
                    param.CoatingLength < param.CoatingLengthY ||
                    param.CoatingLength > param.CoatingLengthY2OrPitch2 ||
                    param.CoatingLengthY > param.CoatingLengthY2OrPitch2 ||
                    param.CoatingWidth == 0)
                { result.AlarmInfo = LanguageInformation("CoatingParamError"); return result; }

                Point CoatingCenter = new Point() { X = param.PosX, Y = param.PosY };
                // GetMovePoint builds the path points around the coating centre; the mode-3 dab
                // does not use them for motion.
                List<Point> points = GetMovePoint(index, CoatingCenter,
                    param.CoatingLength, param.CoatingLengthY, param.CoatingLengthY2OrPitch2, param.CoatingLengthY2OrPitch2);
                // Collects every target the cycle can reach, including the X and Y extremes of the
                // path, so one range check covers the whole run before anything moves.
                List<AxisPos> axisPoses = new List<AxisPos>();
                axisPoses.Add(new AxisPos(GetTipAxisNames(axis)[0], param.PosX));
                axisPoses.Add(new AxisPos(GetTipAxisNames(axis)[1], param.PosY));
                axisPoses.Add(new AxisPos(GetTipAxisNames(axis)[2], param.PosZ));
                axisPoses.Add(new AxisPos(GetTipAxisNames(axis)[2], param.PosZUp));
                if (points != null && points.Count() > 0)
                {
                    axisPoses.Add(new AxisPos(GetTipAxisNames(axis)[0], points.Max((t) => t.X)));
                    axisPoses.Add(new AxisPos(GetTipAxisNames(axis)[0], points.Min((t) => t.X)));
                    axisPoses.Add(new AxisPos(GetTipAxisNames(axis)[1], points.Max((t) => t.Y)));
                    axisPoses.Add(new AxisPos(GetTipAxisNames(axis)[1], points.Min((t) => t.Y)));
                }
                // CheckAxisPosIsInRange returns false and hands back a filled result when any
                // position is out of range.
                if (!CheckAxisPosIsInRange(axisPoses, result, out result)) return result;

                // Both the call's return value and AdB must be true, meaning the check ran and a
                // tip is mounted on the fourth tip axis.
                Adsorption = _tipsComp.CheckTipMound(GetTipAxisNames(axis)[3], true, ref AdB);
                if (!Adsorption || !AdB)
                {
                    result.AlarmInfo = LanguageInformation("NotMakeTipOrTipIfMountingError");
                    return result;
                }

                // Starts stop-signal monitoring before the first motion so that every following
                // move can be stopped.
                task = Task.Factory.StartNew(() => StopMotionByStopSignal(cancellationTokenSource.Token), cancellationTokenSource.Token);

                //2、移动到清洁位置
                float cleanZPos = _axesComp.Axes.First((t) => t == axis.Axises[2]).ActualPos;
                // Z is driven to 0 only when its actual position is positive by more than the 0.01
                // tolerance.
                if (cleanZPos > 0 && Math.Abs(cleanZPos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[1] { GetTipAxisNames(axis)[2] }, true);
                    Adsorption = _axesComp.MoveAbsoulte(GetTipAxisNames(axis)[2], 0, 100, true);
                    if (!Adsorption) { result.AlarmInfo = LanguageInformation("MoveError"); return result; }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                float currentPosZUp = _axesComp.Axes.First((t) => t == axis.Axises[2]).ActualPos;
                // Moves Z to PosZUp only when the actual Z is above it by more than 0.01, so a Z
                // already at or below the safe height is left alone.
                if (currentPosZUp > param.PosZUp && Math.Abs(currentPosZUp - param.PosZUp) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[1] { GetTipAxisNames(axis)[2] }, true);
                    Adsorption = _axesComp.MoveAbsoulte(GetTipAxisNames(axis)[2], param.PosZUp, 100, true);
                    if (!Adsorption) { result.AlarmInfo = LanguageInformation("MoveError"); return result; }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                // When correction is on, PosZ from the request is replaced with a height derived
                // from the measured-distance table for this tip diameter.
                if (param.CorrectionDistance)
                {

                    float Width = 128, Height = 85;
                    // The tip diameter must be a key in globalCultureDistanceMap; otherwise the
                    // alarm includes the diameter that was rejected.
                    if (!globalCultureDistanceMap.ContainsKey(param.TipHeadDiameter))
                    {
                        result.AlarmInfo = LanguageInformation("TipHeadDiameterError") + param.TipHeadDiameter;
                        return result;
                    }
                    string key = "FileName";
                    // Looks up the distance-measurement entry whose SizeX, SizeY and DistanceTS
                    // are used below; a missing entry stops the cycle.
                    var dm = _distaneMeasuresComp.GetArm(key);
                    if (dm == null)
                    {
                        result.AlarmInfo = LanguageInformation("DistanceMeasurementError");
                        return result;
                    }
                    Point3D rangeStart = null;
                    Point3D rangeEnd = null;

                    // CorrectionRange is parsed as comma-separated floats, and exactly 2 or 3
                    // values are accepted. For example, "10,20" gives rangeStart (10,20) and rangeEnd
                    // (10+SizeX, 20+SizeY). A third value is parsed but not used.
                    float[] pos = param.CorrectionRange.Split(',').Select(t => float.Parse(t)).ToArray();
                    if (pos.Length == 2 || pos.Length == 3)
                    {
                        rangeStart = new Point3D(pos[0], pos[1]);
                        rangeEnd = new Point3D(pos[0] + dm.SizeX, pos[1] + dm.SizeY);
                    }
                    else
                    { result.AlarmInfo = LanguageInformation("AXisNameError"); return result; }
                    // The offset is the coating position relative to the corner of a 128 x 85 area
                    // centred on rangeStart. X is mirrored when IsReverseX is set. For example, with
                    // PosX=100, rangeStart.X=80 and no reversal: 100-(80-64)=84.
                    Point OffsetPoint = new Point() { X = (IsReverseX ? -1 : 1) * (param.PosX - (rangeStart.X - (IsReverseX ? -1 : 1) * Width / 2)), Y = param.PosY - (rangeStart.Y - Height / 2) };

                    // 找离Tip头距离最小的那一个距离中心点的坐标
                    double min = double.MaxValue;
                    // Searches the table points for the one nearest to OffsetPoint by Euclidean
                    // distance rounded to three decimals. Because the comparison is strict, the
                    // earliest of equally near points wins, and nearestPointNo is its 1-based
                    // position. An empty table makes ps[0] throw, which the catch turns into the
                    // alarm text.
                    double ActDis = 0.0;
                    Point[] ps = globalCultureDistanceMap[param.TipHeadDiameter].Keys.ToArray();
                    var nearestPointNo = 1;
                    var p = ps[0];
                    var DisPoint = null as Point;
                    for (int i = 0; i < ps.Length; i++)
                    {
                        DisPoint = ps[i];
                        ActDis = Math.Round(Math.Sqrt(Math.Pow((OffsetPoint).X - DisPoint.X, 2) + Math.Pow((OffsetPoint).Y - DisPoint.Y, 2)), 3).ToString().ToDouble();
                        if (ActDis < min)
                        {
                            min = ActDis;
                            p = DisPoint;
                            nearestPointNo = i + 1;
                        }
                    }
                    // The stored distance of the nearest point becomes the basis for the corrected
                    // height.
                    float value = globalCultureDistanceMap[param.TipHeadDiameter][p];

                    LogPlugin.Log(string.Format(LanguageInformation("DistanceInfomation"), param.TipHeadDiameter, nearestPointNo, p.ToJson(), value));
                    // Subtracts the measured DistanceTS and the coating width from the table
                    // distance. For example, a value of 50 with DistanceTS 10 and CoatingWidth 2
                    // gives PosZ 38.
                    param.PosZ = value - dm.DistanceTS - param.CoatingWidth;
                    LogPlugin.Log(LanguageInformation("DistanceSeting") + param.ToJson());

                }


                // Checks only the final PosZ again, because the correction may have moved it after
                // the first range check.
                axisPoses = new List<AxisPos>();
                axisPoses.Add(new AxisPos(GetTipAxisNames(axis)[2], param.PosZ));
                if (!CheckAxisPosIsInRange(axisPoses, result, out result)) return result;
                //3、点胶
                if (index == 3)
                {
                    // Mode 3 is a spot dab: it moves XY to the centre, drops fast to 10 below
                    // PosZ, then descends slowly to PosZ.
                    SetCurrentMoveAxisNames(new string[2] { GetTipAxisNames(axis)[0], GetTipAxisNames(axis)[1] }, true);
                    Adsorption = _axesComp.MoveAbsoulte(GetTipAxisNames(axis)[0], GetTipAxisNames(axis)[1], param.PosX, param.PosY, 100, true);
                    if (!Adsorption) { result.AlarmInfo = LanguageInformation("MoveError"); return result; }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    SetCurrentMoveAxisNames(new string[1] { GetTipAxisNames(axis)[2] }, true);
                    Adsorption = _axesComp.MoveAbsoulte(GetTipAxisNames(axis)[2], param.PosZ - 10, 100, true);
                    if (!Adsorption) { result.AlarmInfo = LanguageInformation("MoveError"); return result; }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    SetCurrentMoveAxisNames(new string[1] { GetTipAxisNames(axis)[2] }, true);
                    Adsorption = _axesComp.MoveAbsoulte(GetTipAxisNames(axis)[2], param.PosZ, 30, true);
                    if (!Adsorption) { result.AlarmInfo = LanguageInformation("MoveError"); return result; }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    // Each repeat lifts by HopHeight and returns to PosZ at speed 30; a
                    // CoatingCount of 0 leaves the tip at PosZ with no hops.
                    for (int i = 0; i < param.CoatingCount; i++)
                    {
                        SetCurrentMoveAxisNames(new string[1] { GetTipAxisNames(axis)[2] }, true);
                        Adsorption = _axesComp.MoveAbsoulte(GetTipAxisNames(axis)[2], param.PosZ + param.HopHeight, 30, true);
                        if (!Adsorption) { result.AlarmInfo = LanguageInformation("MoveError"); return result; }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        Adsorption = _axesComp.MoveAbsoulte(GetTipAxisNames(axis)[2], param.PosZ, 30, true);
                        if (!Adsorption) { result.AlarmInfo = LanguageInformation("MoveError"); return result; }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                }
                else
                {
                    // In path mode, X, Y and Z move together to the first path point at 10 below
                    // PosZ, and then Z alone lowers to PosZ.
                    SetCurrentMoveAxisNames(new string[3] { GetTipAxisNames(axis)[0], GetTipAxisNames(axis)[1], GetTipAxisNames(axis)[2] }, true);
                    Adsorption = _axesComp.MoveAbsoulte(GetTipAxisNames(axis)[0], GetTipAxisNames(axis)[1], GetTipAxisNames(axis)[2], points[0].X,
                    points[0].Y, param.PosZ - 10, 100, true);
                    if (!Adsorption) { result.AlarmInfo = LanguageInformation("MoveError"); return result; }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    SetCurrentMoveAxisNames(new string[1] { GetTipAxisNames(axis)[2] }, true);
                    Adsorption = _axesComp.MoveAbsoulte(GetTipAxisNames(axis)[2], param.PosZ, 30, true);
                    if (!Adsorption) { result.AlarmInfo = LanguageInformation("MoveError"); return result; }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    // The first point is removed because the tip is already there; the loops below
                    // trace only the remaining points.
                    points.Remove(points[0]);
                    SetCurrentMoveAxisNames(new string[2] { GetTipAxisNames(axis)[0], GetTipAxisNames(axis)[1] }, true);
                    // The cast truncates before the zero test, so any CoatVelocityY below 1, such
                    // as 0.5, falls back to speed 30.
                    int v1y = (int)param.CoatVelocityY == 0 ? 30 : (int)param.CoatVelocityY;
                    if (MergeMove)
                    {
                        string[] Moveaxisnname = new string[2] { GetTipAxisNames(axis)[0], GetTipAxisNames(axis)[1] };
                        // For merged motion, X and Y are linked, prepared for contour
                        // interpolation and given the coating speed. The setup results are
                        // combined with &=.
                        Adsorption = _axesComp.SetMerge(Moveaxisnname, true);
                        Adsorption &= _axesComp.ContourInterpolationPrepareStep(GetTipAxisNames(axis)[0], 2, v1y, 15f, 45, .5f, .5f);
                        foreach (var item in Moveaxisnname)
                            Adsorption &= _axesComp.SetMove(item, v1y);
                        // Each remaining point is queued as a contour segment. A failed segment
                        // turns merging off before returning so the axes are not left linked.
                        foreach (var item in points)
                        {
                            Adsorption = _axesComp.ContourInterpolationMove(GetTipAxisNames(axis)[0], GetTipAxisNames(axis)[1], item.X, item.Y);
                            if (!Adsorption)
                            {
                                _axesComp.SetMerge(Moveaxisnname, false);
                                result.AlarmInfo = LanguageInformation("MoveError"); return result;
                            }
                        }
                        //等待最后一个点位运行结束
                        Thread.Sleep(300);
                        bool isMoveing = false;
                        DriverLibrary.HXAxis[] axes = Moveaxisnname.Select((t) => _axesComp.Axes.First((a) => a.m_name == t)).ToArray();
                        // After a short pause, IsMoveStop waits for both axes to stop; isMoveing
                        // still true after the wait counts as a motion failure.
                        Adsorption &= _axesComp.IsMoveStop(axes, ref isMoveing, 100, 500);
                        // Merging is switched off before the result is judged, so the axes leave
                        // the merged state on both outcomes.
                        Adsorption &= _axesComp.SetMerge(new string[] { GetTipAxisNames(axis)[0], GetTipAxisNames(axis)[1] }, false);
                        if (!Adsorption || isMoveing)
                        {
                            result.AlarmInfo = LanguageInformation("MoveError"); return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    else
                    {
                        // Without merging, each point is a separate XY move with an interrupt
                        // check in between, so the path can be stopped at any vertex.
                        foreach (var item in points)
                        {
                            Adsorption = _axesComp.MoveAbsoulte(GetTipAxisNames(axis)[0], GetTipAxisNames(axis)[1], item.X, item.Y, v1y, true);
                            if (!Adsorption) { result.AlarmInfo = LanguageInformation("MoveError"); return result; }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }
                }
                // Raises Z to the safe height whichever mode ran.
                SetCurrentMoveAxisNames(new string[1] { GetTipAxisNames(axis)[2] }, true);
                Adsorption = _axesComp.MoveAbsoulte(GetTipAxisNames(axis)[2], param.PosZUp, 100, true);
                if (!Adsorption) { result.AlarmInfo = LanguageInformation("MoveError"); return result; }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                // Checks the tip again after coating, so a tip lost during the cycle turns the
                // result into a failure.
                Adsorption = _tipsComp.CheckTipMound(GetTipAxisNames(axis)[3], true, ref AdB);
                if (!Adsorption || !AdB)
                {
                    result.AlarmInfo = LanguageInformation("NotMakeTipOrTipIfMountingError");
                    return result;
                }
                result.Result = ResultType.Success;
                return result;

            }
            catch (Exception ex)
            {
                // The full exception text becomes the alarm while Result stays Fail.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Stops the monitor task on every exit path, including early returns and
                // exceptions.
                cancellationTokenSource.Cancel();

                try
                {
                    // The wait makes sure the monitor has ended before the method returns. Its
                    // exceptions, such as cancellation of a task that never started, are swallowed
                    // so they cannot replace the result.
                    if (task != null) task.Wait();

                }
                catch (Exception) { }
                // Logs the final result, success or failure, as the last step.
                LogPlugin.Log(LanguageInformation("CoatingFinishInfo") + result.ToJson());
            }
        }
    }
}
