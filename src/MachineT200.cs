/*
 * Runs one Choice cycle on an arm: it checks the connection, init, home and emergency-stop state,
 * then the parameters and the axis ranges. It then raises Z to the safe height and Z2 to zero,
 * moves X/Y to the point, lowers Z to the target, applies any offset, raises Z again and re-reads
 * the tip mound sensor. A background task watches for interrupt signals while the axes move. After
 * each move, CheckAndResponseInterruptSignal can end the call early. The result starts as Fail,
 * and only the final step sets Success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using DriverLibrary;
using Newtonsoft.Json;
namespace DriverLib.Engine {
	public partial class MachineT200 : MachineBase {
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override HxResult Choice(ChoiceMParam param) {
			// Runs before every RM.GetString call, including the one that builds the default
			// Information text.
			SetLanguage();
			// Every early return below hands back this Fail result with only AlarmInfo changed.
			HxResult result = new HxResult
			{
				Information = RM.GetString("WorkStationErr") + param.WorkStation.ToString(),
				Result = ResultType.Fail
			};
			bool stepOk = false;
			bool hasTip = false;
			Task task = null;
			CancellationTokenSource cTokenSource = new CancellationTokenSource();
			// Clears the shared static interrupt command before the monitor starts, so this call
			// begins from None.
			MachineBase.currentInterruptCammand = InterruptCammand.None;
			string strJsonParam = JsonConvert.SerializeObject(param);
			Log(RM.GetString("Starting") + " " + MethodBase.GetCurrentMethod().Name + ":" + strJsonParam);
			// The JSON round trip replaces param with a fresh copy, so the MovePermitLen
			// assignment below does not change the caller's object.
			param = JsonConvert.DeserializeObject<ChoiceMParam>(strJsonParam);
			try {
				if (!Connected) {
					result.AlarmInfo = GetConnectInfo();
					return result;
				}
				if (!isInitialize) {
					result.AlarmInfo = RM.GetString("DidNotInit");
					return result;
				}
				if (!isHome) {
					result.AlarmInfo = RM.GetString("DidNotHome");
					return result;
				}
				if (isEMGStop) {
					result.AlarmInfo = RM.GetString("EmergencyStopState");
					return result;
				}
				// FindIndex returns -1 when the arm id is unknown, so axisSetId becomes 0; an unknown
				// arm therefore looks up axis set 0, and the null check below rejects it.
				int axisSetId = ArmIds.FindIndex(new Predicate<int>(id => id == param.ArmId)) + 1;
				AxisSet axisSet = _axesComp.GetAxisSet(axisSetId);
				// Also rejects an arm whose position in ArmIds is beyond ArmNum.
				if (axisSet == null || axisSetId > ArmNum) {
					result.AlarmInfo = RM.GetString("ArmAxisDontExist");
					return result;
				}
				// Valid tip types run from 1 to 8 inclusive.
				if (param.TipType < 1 || param.TipType > 8) {
					result.AlarmInfo = RM.GetString("TipIDIsErr");
					return result;
				}
				// SafePos may not exceed TargetPos: for example, SafePos 10 with TargetPos 50
				// passes, and SafePos 60 fails.
				if (param.SafePos > param.TargetPos) {
					result.AlarmInfo = RM.GetString("TipAxisSetSafePosErr");
					return result;
				}
				if (param.TipLength == 0f) {
					result.AlarmInfo = RM.GetString("TipAxisSetValueErr");
					return result;
				}
				float targetCoordX = param.CoordX;
				float targetCoordY = param.CoordY;
				List<AxisPos> infos2check = new List<AxisPos>();
				infos2check.Add(new AxisPos(axisSet.XAxisName, param.CoordX));
				infos2check.Add(new AxisPos(axisSet.YAxisName, param.CoordY));
				infos2check.Add(new AxisPos(axisSet.ZAxisName, param.TargetPos));
				infos2check.Add(new AxisPos(axisSet.ZAxisName, param.SafePos));
				// All four positions are checked before any motion, and CheckAxisPosIsInRange
				// returns the updated result through the out argument.
				if (!CheckAxisPosIsInRange(infos2check, result, out result)) {
					return result;
				}
				// The tip mound sensor must report a tip before the arm moves at all.
				stepOk = _tipsComp.CheckTipMound(axisSet.TipMoundName, true, ref hasTip);
				if (!stepOk || !hasTip) {
					result.AlarmInfo = RM.GetString("GetTipMoundSensorErr");
					result.Result = ResultType.Fail;
					return result;
				}
				// The monitor runs until the finally block cancels its token.
				task = Task.Factory.StartNew(new Action(() => MonitorInterruptSignal(cTokenSource.Token)), cTokenSource.Token);
				SetCurrentMoveAxisNames(new string[1]
				{
					axisSet.ZAxisName
				}, true);
				float currentZ = _axesComp.Axes.First(axis => axis.Name == axisSet.ZAxisName).Position;
				// Z is raised only when it sits more than 0.01 above SafePos: at 10.005 with
				// SafePos 10 the move is skipped.
				if (currentZ > param.SafePos && Math.Abs(currentZ - param.SafePos) > 0.01) {
					SetCurrentMoveAxisNames(new string[1]
					{
						axisSet.ZAxisName
					}, true);
					stepOk = _axesComp.MoveAbs(axisSet.ZAxisName, param.SafePos, 100, true, 60);
					if (!stepOk) {
						result.AlarmInfo = RM.GetString("TipAxisSetSafeMoveTimout");
						result.Result = ResultType.Fail;
						return result;
					}
					if (!CheckAndResponseInterruptSignal(result, out result)) {
						return result;
					}
				}
				float currentZ2 = _axesComp.Axes.First(axis => axis.Name == axisSet.Z2AxisName).Position;
				// Z2 is driven back to 0 only when it is positive by more than 0.01.
				if (currentZ2 > 0f && Math.Abs(currentZ2) > 0.01) {
					SetCurrentMoveAxisNames(new string[1]
					{
						axisSet.Z2AxisName
					}, true);
					stepOk = _axesComp.MoveAbs(axisSet.Z2AxisName, 0f, 100, true, 60);
					if (!stepOk) {
						result.AlarmInfo = RM.GetString("Z2AxisSafeMoveTimout");
						return result;
					}
					if (!CheckAndResponseInterruptSignal(result, out result)) {
						return result;
					}
				}
				if (param.IsCultureDish) {
					// Both distances are zeroed first, so an unknown dish ID or a missing measure
					// leaves them at 0.
					globalCultureDishDistance = 0f;
					localCultureDishDistance = 0f;
					if (!globalCultureDistanceMap.ContainsKey(param.CultureDishID)) {
						result.AlarmInfo = RM.GetString("CultureDishIDIsnotEffective") + param.CultureDishID;
						return result;
					}
					string measureName = "ref_TS_DistaneMeasure_605f18cf-53a3-485b-aae3-7db70809a8eb";
					HXDistaneMeasure measure = _distaneMeasuresComp.GetDistaneMeasure(measureName);
					if (measure == null) {
						result.AlarmInfo = RM.GetString("MeasureRefNull");
						return result;
					}
					// Takes the largest stored distance for the dish. For example, values 12 and
					// 15 give 15, and with a measure reading of 3 and a TipLength of 5,
					// MovePermitLen = 15 − 3 − 5 = 7.
					globalCultureDishDistance = globalCultureDistanceMap[param.CultureDishID].Values.Max();
					localCultureDishDistance = globalCultureDishDistance;
					Log(RM.GetString("GlobalDis") + globalCultureDishDistance);
					param.MovePermitLen = localCultureDishDistance - measure.ReadDistance() - param.TipLength;
					Log(RM.GetString("MovePermitLen") + JsonConvert.SerializeObject(param));
				}
				// The Z target is checked again on its own after the culture-dish step.
				infos2check = new List<AxisPos>();
				infos2check.Add(new AxisPos(axisSet.ZAxisName, param.TargetPos));
				if (!CheckAxisPosIsInRange(infos2check, result, out result)) {
					return result;
				}
				SetCurrentMoveAxisNames(new string[2]
				{
					axisSet.XAxisName,
					axisSet.YAxisName
				}, true);
				// The approach runs at speed 100, and the offset move below runs at 30.
				stepOk = _axesComp.MoveLinear(axisSet.XAxisName, axisSet.YAxisName, param.CoordX, param.CoordY, 100, true);
				if (!stepOk) {
					result.AlarmInfo = RM.GetString("UpDownAxisMoveToPointPosTimeout");
					result.Result = ResultType.Fail;
					return result;
				}
				if (!CheckAndResponseInterruptSignal(result, out result)) {
					return result;
				}
				SetCurrentMoveAxisNames(new string[1]
				{
					axisSet.ZAxisName
				}, true);
				stepOk = _axesComp.MoveAbs(axisSet.ZAxisName, param.TargetPos, 100, true, 60);
				if (!stepOk) {
					result.AlarmInfo = RM.GetString("Z2AxisMoveToPointPosTimeout");
					result.Result = ResultType.Fail;
					return result;
				}
				if (!CheckAndResponseInterruptSignal(result, out result)) {
					return result;
				}
				// The offset move only runs when an offset is non-zero.
				// The distance-constant item is looked up on both branches.
				if (param.OffsetX != 0f || param.OffsetY != 0f) {
					GetDistanceConstKeyItem(param.DistanceConstKey);
					SetCurrentMoveAxisNames(new string[2]
					{
						axisSet.XAxisName,
						axisSet.YAxisName
					}, true);
					// The offset is added to the point's coordinates: CoordX 100 with OffsetX 2
					// targets 102.
					stepOk = _axesComp.MoveLinear(axisSet.XAxisName, axisSet.YAxisName, param.CoordX + param.OffsetX, param.CoordY + param.OffsetY, 30, true);
					if (!stepOk) {
						result.AlarmInfo = RM.GetString("AxisMoveDistanceConstOffsetTimeout");
						result.Result = ResultType.Fail;
						return result;
					}
					if (!CheckAndResponseInterruptSignal(result, out result)) {
						return result;
					}
				}
				else {
					GetDistanceConstKeyItem(param.DistanceConstKey);
				}
				SetCurrentMoveAxisNames(new string[1]
				{
					axisSet.ZAxisName
				}, true);
				stepOk = _axesComp.MoveAbs(axisSet.ZAxisName, param.SafePos, 100, true, 60);
				if (!stepOk) {
					result.AlarmInfo = RM.GetString("TipAxisSetSafeMoveTimout");
					result.Result = ResultType.Fail;
					return result;
				}
				if (!CheckAndResponseInterruptSignal(result, out result)) {
					return result;
				}
				// The sensor is read again after Z is back at the safe height.
				stepOk = _tipsComp.CheckTipMound(axisSet.TipMoundName, true, ref hasTip);
				if (!stepOk || !hasTip) {
					result.AlarmInfo = RM.GetString("GetTipMoundSensorErr");
					result.Result = ResultType.Fail;
					return result;
				}
				result.Result = ResultType.Success;
				return result;
			}
			catch (Exception ex) {
				// Any exception puts its full text in AlarmInfo, and Result stays Fail.
				result.AlarmInfo = ex.ToString();
				return result;
			}
			finally {
				// The token is cancelled and the task awaited so that the monitor has stopped
				// before the log and return. Exceptions from Wait are discarded.
				cTokenSource.Cancel();
				try {
					if (task != null) {
						task.Wait();
					}
				}
				catch (Exception) {
				}
				Log(RM.GetString("ChoiceFinish") + ":" + JsonConvert.SerializeObject(result));
			}
		}
	}
}
