/*
 * Runs one mixing job on a pipetting arm and returns an HxResult that reports success or the first
 * failure. It first checks the machine state and the parameters. It then converts the source well
 * into per-channel tip heights and range-checks every planned target before anything moves. Next
 * it clears raised tips, the arm Z and the gripper out of the way, sets tip spacing and X, and may
 * detect the liquid surface, with retries and fallbacks. It then repeats aspirate and dispense for
 * the requested cycles and lifts the tips. A background MonitorMix task runs during the whole
 * call, and the local currentSpeed caches the last tip velocity so SetVelocity is sent only when
 * the target speed changes.
 */
namespace DriverLib.Engine
{
	using DriverLibrary;
	using global::System;
	using global::System.Collections;
	using global::System.Collections.Generic;
	using global::System.IO;
	using global::System.IO.Ports;
	using global::System.Linq;
	using global::System.Linq.Expressions;
	using global::System.Net;
	using global::System.Net.NetworkInformation;
	using global::System.Reflection;
	using global::System.Runtime.CompilerServices;
	using global::System.Text;
	using global::System.Threading;
	using global::System.Threading.Tasks;
	using Newtonsoft.Json;

	public partial class MachineT400 : MachineBase
	{
		/// <summary>
		/// Every validation or motion failure sets AlarmInfo and returns with Result still Fail.
		/// Interrupt checks return whatever CheckAndResponseInterruptSignal put into hxResult. Only
		/// the path that reaches the final tip lift sets Success.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override HxResult Mix(MixMParamSH param)
		{
			this.SetLanguage();
			// Result starts as Fail, so each early return below only needs to fill AlarmInfo.
			HxResult hxResult = new HxResult
			{
				Information = this.Language("混匀", "Mix") + param.arm.ToString(),
				Result = ResultType.Fail
			};
			bool stepOk = false;
			bool checkResult = false;
			// alarmCodes is filled by the tip component's Aspirate, Dispense and SOPALiqDet calls,
			// with one entry per tip passed to the call.
			AlarmCodeType[] alarmCodes = null;
			// currentSpeed starts at 0, so the first speed check sends SetVelocity unless the
			// requested speed is itself 0.
			float currentSpeed = 0f;
			Task task = null;
			List<string> errorTips = null;
			// The token source is cancelled in finally, which ends the monitor task on every exit
			// path.
			CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
			// Clears the static interrupt command shared through MachineBase before any motion, so
			// an interrupt value left over from an earlier run does not carry into this one.
			MachineBase.currentInterruptCammand = InterruptCammand.None;
			// The parameters are logged as JSON and then rebuilt from that JSON. The method
			// therefore works on a new MixMParamSH instance, and the later writes to desz, desx
			// and deszpos do not reach the caller's object.
			string paramJson = JsonConvert.SerializeObject(param);
			this.SetCurrentCmd(this.Language("混匀执行", "Mix") + paramJson);
			param = JsonConvert.DeserializeObject<MixMParamSH>(paramJson);
			try
			{
				// Machine-state checks come first, in order: connection, initialization, homing,
				// emergency stop. The first one that fails is the one reported.
				if (!this.Connected)
				{
					hxResult.AlarmInfo = this.GetConnectInfo();
					return hxResult;
				}
				if (!this.isInitialize)
				{
					hxResult.AlarmInfo = this.Language("仪器尚未初始化,请初始化", "The instrument has not been initialized, please initialize");
					return hxResult;
				}
				if (!this.isHome)
				{
					hxResult.AlarmInfo = this.Language("仪器尚未复位,请复位", "The instrument has not reset, please reset");
					return hxResult;
				}
				if (this.isEMGStop)
				{
					hxResult.AlarmInfo = this.Language("仪器出现急停状态,请解除", "The instrument has an emergency stop status, please remove");
					return hxResult;
				}
				// Check_Mix returns true when it finds a bad parameter.
				if (base.Check_Mix(param))
				{
					hxResult.AlarmInfo = this.Language("参数设置有误", "Parameter settings are incorrect") + "：";
					return hxResult;
				}
				// FindIndex gives the position of the arm id in ArmIds, and +1 turns it into the
				// ArmsAll index. For example, the id at position 0 maps to ArmsAll[1]. An id not
				// in ArmIds gives -1 + 1 = 0 and reads ArmsAll[0].
				int index = this.ArmIds.FindIndex((int v) => v == param.arm) + 1;
				AxisSet axisSet = this._axesComp.ArmsAll[index];
				// The arm is rejected when its slot is null or its index exceeds the configured
				// ArmNum.
				if (axisSet == null || index > this.ArmNum)
				{
					hxResult.AlarmInfo = this.Language("配置文件中未找到该机械臂", "This robotic arm is not found in the configuration file");
					return hxResult;
				}
				// The starting tip height stipzpos may not exceed the first channel's zpos.
				if (param.stipzpos > param.zpos[0])
				{
					hxResult.AlarmInfo = this.Language("体积大于枪头最大容量", "The volume is larger than the maximum capacity of the tip");
					return hxResult;
				}
				// From here on srate is positive, so the later "srate > 0" tests only depend on
				// cycle.
				if (param.srate <= 0f)
				{
					hxResult.AlarmInfo = this.Language("体积不能小于等于0", "The volume cannot be less than or equal to 0");
					return hxResult;
				}
				// mixvol is also used further down as the target tip spacing for MoveVelocityZ, so
				// every entry must be positive.
				if (param.mixvol.Any((float v) => v <= 0f))
				{
					hxResult.AlarmInfo = this.Language("孔板移液体积不能小于等于0", "The portable volume of the well plate cannot be less than or equal to 0");
					return hxResult;
				}
				// With detection on, liquidhigh must be above LldOffsetX by at most 22. For
				// example, offset 10 and liquidhigh 30 give a span of 20 and pass; liquidhigh 35
				// gives 25 and is rejected.
				if (param.detection && (param.LldOffsetX >= param.liquidhigh || param.liquidhigh - param.LldOffsetX > 22f))
				{
					hxResult.AlarmInfo = this.Language("参数设置有误", "Parameter settingsE badly");
					return hxResult;
				}
				// Search mode needs both demove and architecture at 0, so that aspiration and
				// dispensing both work relative to the detected surface.
				if (param.detection && param.searchenable && (param.demove != 0 || param.architecture != 0))
				{
					hxResult.AlarmInfo = this.Language("液面探测参数错误,使能探测不能设置搜索位置", "Liquid surface detection parameter error. Enable detection cannot set search position");
					return hxResult;
				}
				// searchenable is only valid together with detection. After this check, the
				// searchenable branches below always run with detection on.
				if (!param.detection && param.searchenable)
				{
					hxResult.AlarmInfo = this.Language("不探测液面时不能设置搜索", "It is not possible to set the search when the liquid level is not detected");
					return hxResult;
				}
				// Each enabled channel gets its own tip Z from ConvertToTipPoint at four reference
				// heights: zpos[0] (srcPoints and startZs), mixhigh (mixZs) and bottomhigh (bottomZs).
				// All arrays follow the order of desenable.
				Point3D pointSrcx = new Point3D(param.srcx, param.srcy, param.zpos[0], 0f);
				// desenable holds 1-based channel numbers. ConvertToTipPoint is called once per
				// enabled channel, so srcPoints[k] belongs to channel desenable[k].
				Point3D[] srcPoints = param.desenable.Select((int i) => this.ConvertToTipPoint(axisSet, pointSrcx, i)).ToArray<Point3D>();
				// desz is the mean of the channel Zs. For example, 10 and 12 give 11. desx is
				// taken from the first channel only.
				param.desz = srcPoints.Select((Point3D p) => p.Z).Average();
				param.desx = srcPoints[0].X;
				param.deszpos = srcPoints.Select((Point3D p) => p.Z).ToArray<float>();
				// Logs the parameters again after desz, desx and deszpos have been filled from the
				// tip points.
				this.SetCurrentCmd(this.Language("混匀参数", "Mix parameters") + JsonConvert.SerializeObject(param));
				Point3D pointMix = new Point3D(param.srcx, param.srcy, param.mixhigh, 0f);
				// mixZs is the base height for demove 1 and architecture 1, and the failed-channel
				// height for stop mode 2.
				Point3D[] mixPoints = param.desenable.Select((int i) => this.ConvertToTipPoint(axisSet, pointMix, i)).ToArray<Point3D>();
				float[] mixZs = mixPoints.Select((Point3D p) => p.Z).ToArray<float>();
				Point3D pointZ = new Point3D(param.srcx, param.srcy, param.zpos[0], 0f);
				Point3D[] zPoints = param.desenable.Select((int i) => this.ConvertToTipPoint(axisSet, pointZ, i)).ToArray<Point3D>();
				float[] startZs = zPoints.Select((Point3D p) => p.Z).ToArray<float>();
				Point3D pointBottom = new Point3D(param.srcx, param.srcy, param.bottomhigh, 0f);
				// bottomZs is used only by stop mode 1, where a failed channel is sent 1 below its
				// bottom height.
				Point3D[] bottomPoints = param.desenable.Select((int i) => this.ConvertToTipPoint(axisSet, pointBottom, i)).ToArray<Point3D>();
				float[] bottomZs = bottomPoints.Select((Point3D p) => p.Z).ToArray<float>();
				// Without detection, mode 0 heights are taken from the start heights (deszpos).
				float[] surfaceZs = param.deszpos;
				// The capacity check uses the tip of the first enabled channel. The -1 converts
				// the 1-based channel number into an index in axisSet.Tips.
				HXTip hxTip = this._tipsComp.GetTip(axisSet.Tips[param.desenable[0] - 1]);
				// The capacity check includes tip_calibration. For example, srate 200 plus
				// tip_calibration 20 is 220, which fails on a tip whose MaxVolume is 200.
				float totalVolume = param.srate + param.tip_calibration;
				if (totalVolume > hxTip.MaxVolume)
				{
					hxResult.AlarmInfo = string.Format(this.Language("吸液体积{1}大于枪头{0}最大容量", "The volume {1} is larger than the maximum capacity of tip {0}"), hxTip.name, totalVolume);
					return hxResult;
				}
				// Targets are collected first and range-checked before any axis moves, so an
				// out-of-range plan fails with nothing moved.
				List<AxisPos> axisPosList = new List<AxisPos>();
				List<AxisPos> tipPosList = new List<AxisPos>();
				axisPosList.Add(new AxisPos(axisSet.AxisX, param.srcx));
				tipPosList.Add(new AxisPos(axisSet.TipsY[0], srcPoints[0].Y));
				// The last TipsY axis, picked by the count of TipsAll, is checked against the R
				// value of the first channel's point.
				tipPosList.Add(new AxisPos(axisSet.TipsY[this._tipsComp.TipsAll.Count() - 1], srcPoints[0].R));
				// Only the arm X target is checked here. The tip targets are checked after the
				// loop below has added the Z targets.
				if (!this.CheckAxisPosIsInRange(axisPosList, hxResult, out hxResult)) return hxResult;
				// stipzpos is range-checked only on the first enabled channel's Z axis, although
				// all raised tips and all selected tips are later moved to it.
				tipPosList.Add(new AxisPos(axisSet.TipsZ[param.desenable[0] - 1], param.stipzpos));
				// zpos is indexed by position in desenable, so it needs at least as many entries
				// as there are enabled channels.
				for (int c = 0; c < param.desenable.Length; c++)
				{
					tipPosList.Add(new AxisPos(axisSet.TipsZ[param.desenable[c] - 1], param.zpos[c]));
					// Only the fixed-height modes 1 and 2 are checked here. For mode 0 the height
					// depends on the detected surface and is checked after detection.
					if (param.srate > 0f && param.cycle > 0)
					{
						// demove picks the aspirate height: 1 is the mix height plus xoffset, 2 is
						// the start height minus xoffset, 0 is the surface plus xoffset.
						// architecture picks the dispense height the same way with yoffset.
						if (param.demove == 1)
						{
							tipPosList.Add(new AxisPos(axisSet.TipsZ[param.desenable[c] - 1], mixZs[c] + param.xoffset));
						}
						else if (param.demove == 2)
						{
							tipPosList.Add(new AxisPos(axisSet.TipsZ[param.desenable[c] - 1], param.zpos[c] - param.xoffset));
						}
						if (param.architecture == 1)
						{
							tipPosList.Add(new AxisPos(axisSet.TipsZ[param.desenable[c] - 1], mixZs[c] + param.yoffset));
						}
						else if (param.architecture == 2)
						{
							tipPosList.Add(new AxisPos(axisSet.TipsZ[param.desenable[c] - 1], param.zpos[c] - param.yoffset));
						}
					}
				}
				if (!this.CheckTipPosIsInRange(tipPosList, hxResult, out hxResult)) return hxResult;
				IEnumerable<string> selectedTips = param.desenable.Select((int i) => axisSet.Tips[i - 1]);
				// CheckTipMound is asked about the selected tips. A call failure and a false
				// checkResult both stop the run, and errorTips names the tips it reported.
				stepOk = this._tipsComp.CheckTipMound(selectedTips, true, ref checkResult, ref errorTips);
				if (!stepOk || !checkResult)
				{
					hxResult.AlarmInfo = this.Language("取枪头位置状态改变,请检查取枪头位置", "The drawer head position status has changed, please check the drawer head position") + "：" + string.Join(",", errorTips);
					return hxResult;
				}
				// MonitorMix runs alongside the steps below with the same parameters. It gets the
				// token so that finally can cancel it.
				task = Task.Factory.StartNew(delegate
				{
					this.MonitorMix(param, cancellationTokenSource);
				}, cancellationTokenSource.Token);
				// selectedTipNames is used below only to count the enabled channels when building
				// volume arrays.
				IEnumerable<string> selectedTipNames = param.desenable.Select((int i) => this._tipsComp.TipsAll[i - 1]).Select((HXTip a) => a.Name);
				List<HXAxis> zAxes = axisSet.TipsZ.Select((string name) => this._tipsComp.GetAxis(name)).ToList<HXAxis>();
				// All Z axes of the arm are checked here, not just the selected ones. Any axis
				// whose current position is above stipzpos is brought to stipzpos first.
				List<HXAxis> raisedAxes = zAxes.FindAll((HXAxis a) => a.AxisLocation.pvalue > param.stipzpos);
				// The axis to tip mapping relies on axisSet.TipsZ and axisSet.Tips listing the
				// channels in the same order.
				IEnumerable<string> raisedTips = raisedAxes.Select((HXAxis a) => axisSet.Tips[Array.IndexOf(axisSet.TipsZ, a.name)]);
				if (raisedAxes.Count > 0)
				{
					this.SetCurrentMoveTipNames(raisedTips, true);
					stepOk = this._tipsComp.MoveAbsZ(raisedTips, Enumerable.ToArray<float>(Enumerable.Repeat<float>(param.stipzpos, Enumerable.Count<HXAxis>(raisedAxes))), 100);
					if (!stepOk)
					{
						hxResult.AlarmInfo = this.Language("移动吸头到吸液位失败", "Failed to move the suction head to the suction level");
						return hxResult;
					}
					if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
				}
				HXAxis gripperYAxis = this._grippersComp.Axes.First((HXAxis a) => a.name == axisSet.GripperY);
				float gripperYPos = gripperYAxis.AxisLocation.pvalue;
				float armZPos = this._axesComp.Axes.First((HXAxis a) => a.name == axisSet.AxisZ).AxisLocation.pvalue;
				// Arm Z is sent to 0 only when its position is above 0.01. Zero, tiny positive and
				// negative readings leave it where it is.
				if (armZPos > 0f && Math.Abs(armZPos) > 0.01)
				{
					this.SetCurrentMoveAxisNames(new string[]
					{
						axisSet.AxisZ
					}, true);
					stepOk = this._axesComp.MoveAxisTo(axisSet.AxisZ, 0f, 100, true, 60);
					if (!stepOk)
					{
						hxResult.AlarmInfo = this.Language("机械臂回零位失败", "Robotic arm failed to return to zero");
						return hxResult;
					}
					if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
				}
				float armYPos = this._axesComp.Axes.First((HXAxis a) => a.name == axisSet.AxisY).AxisLocation.pvalue;
				HXGripper hxgripper = this._grippersComp.GetGripper(axisSet.Gripper);
				// The gripper avoidance block runs only when the source X lies beyond the
				// gripper's AvoidX.
				if (param.srcx > hxgripper.AvoidX)
				{
					if (!this.isGriped)
					{
						// When the gripper is not marked as gripping, its hand is checked. Gripper
						// Z is zeroed only if that check succeeds with checkResult true and Z is
						// more than 0.1 from 0.
						stepOk = this._grippersComp.CheckObjectInHand(axisSet.Gripper, false, ref checkResult, true);
						if (stepOk & checkResult)
						{
							HXAxis gripperZAxis = this._grippersComp.Axes.First((HXAxis a) => a.name == axisSet.GripperZ);
							if (Math.Abs(gripperZAxis.AxisLocation.pvalue) > 0.1)
							{
								this.SetCurrentMoveAxisNamesOfGripper(new string[]
								{
									axisSet.GripperZ
								}, true);
								stepOk = this._grippersComp.MoveXYZ(axisSet.Gripper, 0f, 100, 30f, 10);
								if (!stepOk)
								{
									hxResult.AlarmInfo = this.Language("夹爪回zero位失败", "Gripper back zero failure");
									return hxResult;
								}
								if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
							}
						}
					}
					// armYPos and gripperYPos were read before these moves. The arm Y uses a 0.01
					// tolerance and the gripper Y uses 0.1.
					if (Math.Abs(armYPos - hxgripper.AvoidArmY) > 0.01)
					{
						this.SetCurrentMoveAxisNames(new string[]
						{
							axisSet.AxisY
						}, true);
						stepOk = this._axesComp.MoveAxisTo(axisSet.AxisY, hxgripper.AvoidArmY, 100, true, 60);
						if (!stepOk)
						{
							hxResult.AlarmInfo = this.Language("机械臂移动到夹持位失败", "Robotic arm failed to move to gripping position");
							return hxResult;
						}
						if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
					}
					if (Math.Abs(gripperYPos - hxgripper.AvoidGripperY) > 0.1)
					{
						this.SetCurrentMoveAxisNamesOfGripper(new string[]
						{
							axisSet.GripperY
						}, true);
						stepOk = this._grippersComp.MoveXYZ(axisSet.Gripper, hxgripper.AvoidGripperY, 100, 0f, 60);
						if (!stepOk)
						{
							hxResult.AlarmInfo = this.Language("夹爪移动到夹持位置失败", "Gripper failed to move to the gripping position");
							return hxResult;
						}
						if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
					}
				}
				float[] mixvol = param.mixvol;
				// mixvol is compared entry by entry with the current SeparationDistance. For
				// example, 9.05 against 9 is within 0.1 and counts as unchanged, while 4.5 against
				// 9 sets spacingChanged.
				float[] separationDistance = this._tipsComp.tips.SeparationDistance;
				float firstTipYPos = this._tipsComp.GetAxis(axisSet.TipsY[param.desenable[0] - 1]).AxisLocation.pvalue;
				bool spacingChanged = false;
				for (int j = 0; j < mixvol.Length; j++)
				{
					if (Math.Abs(mixvol[j] - separationDistance[j]) > 0.1)
					{
						spacingChanged = true;
						break;
					}
				}
				// The non-short-circuit | evaluates both tests. The Y axes move when the first tip
				// is more than 0.1 from its target Y or any spacing differs.
				if (Math.Abs(firstTipYPos - srcPoints[0].Y) > 0.1 | spacingChanged)
				{
					this.SetCurrentMoveTipNames(axisSet.TipsY, true);
					// MoveVelocityZ receives the first channel's R value and the mixvol spacing,
					// and the TipsY axes are marked as the moving ones.
					stepOk = this._tipsComp.MoveVelocityZ(srcPoints[0].R, mixvol, 100);
					if (!stepOk)
					{
						hxResult.AlarmInfo = this.Language("吸头移动到体积映射关系参考位失败", "The tip moves to the reference position failure of the volume mapping relationship");
						return hxResult;
					}
					if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
				}
				this.SetCurrentMoveAxisNames(new string[]
				{
					axisSet.AxisX
				}, true);
				// Arm X goes to the source position only after Z, the gripper and tip spacing have
				// been handled.
				stepOk = this._axesComp.MoveAxisTo(axisSet.AxisX, param.srcx, 100, true, 60);
				if (!stepOk)
				{
					hxResult.AlarmInfo = this.Language("机械臂移动到源位失败", "The robotic arm failed to move to the source position");
					return hxResult;
				}
				if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
				// A positive tip_calibration volume is aspirated by every selected tip before any
				// detection or mixing. In the non-search cycles it is dispensed again on the last
				// cycle.
				if (param.tip_calibration > 0f)
				{
					if (currentSpeed != param.aspiratespeed)
					{
						this.SetCurrentMoveAxisNames(null, true);
						stepOk = this._tipsComp.SetVelocity(selectedTips, param.aspiratespeed, 0f, 0f);
						if (!stepOk)
						{
							hxResult.AlarmInfo = this.Language("枪速度设置失败", "Gun speed setting failed");
							return hxResult;
						}
						currentSpeed = param.aspiratespeed;
					}
					this.SetCurrentMoveAxisNames(selectedTips, true);
					stepOk = this._tipsComp.Aspirate(ref alarmCodes, selectedTips, Enumerable.ToArray<float>(Enumerable.Repeat<float>(param.tip_calibration, Enumerable.Count<string>(selectedTipNames))), false, true);
					if (!stepOk)
					{
						hxResult.AlarmInfo = this.Language("吸枪头润洗液体失败", "Noxale washing liquid fail");
						return hxResult;
					}
					if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
				}
				// prefresh records whether liquid detection finally succeeded. It picks between
				// the two branches of search mode below.
				bool prefresh = false;
				List<string> detectedTips = new List<string>();
				List<int> detectedChannels = new List<int>();
				List<string> failedTips = new List<string>();
				List<int> failedChannels = new List<int>();
				// fallbackZs stays empty unless detection ends with failed channels under stop
				// mode 1, 2 or 3.
				float[] fallbackZs = new float[0];
				if (param.detection)
				{
					this.SetCurrentMoveTipNames(selectedTips, true);
					// The tips go down to LldOffsetX before detection starts. The speed argument
					// is aspiratespeed truncated to an int, so 50.7 becomes 50.
					stepOk = this._tipsComp.MoveAbsZ(selectedTips, Enumerable.ToArray<float>(Enumerable.Repeat<float>(param.LldOffsetX, Enumerable.Count<string>(selectedTips))), (int)param.aspiratespeed);
					if (!stepOk)
					{
						hxResult.AlarmInfo = this.Language("移动到液面高度失败", "Failed to move to the liquid level height");
						return hxResult;
					}
					if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
					// The flag passed after the liquidhigh array is true when the total volume,
					// including tip_calibration, is under 500.
					prefresh = (stepOk = this._tipsComp.SOPALiqDet(ref alarmCodes, selectedTips, 50f, param.upspeed, Enumerable.ToArray<float>(Enumerable.Repeat<float>(param.LldOffsetX, Enumerable.Count<string>(selectedTips))), Enumerable.ToArray<float>(Enumerable.Repeat<float>(param.liquidhigh, Enumerable.Count<string>(selectedTips))), totalVolume < 500f, 200, param.LLDZPos, false, null));
					if (!stepOk)
					{
						// alarmCodes is indexed in the same order as selectedTips and desenable, so a
						// nonzero code at k marks channel desenable[k] as failed.
						for (int k = 0; k < alarmCodes.Length; k++)
						{
							if (alarmCodes[k] != AlarmCodeType.None)
							{
								failedChannels.Add(param.desenable[k]);
								failedTips.Add(selectedTips.ElementAt(k));
							}
						}
						this.SetCurrentCmd(this.Language("液面探测失败：探测失败位置：", "Liquid detection failure：Failure to detect the location：") + string.Join(",", failedChannels));
						// Each retry moves only the still-failed tips back to LldOffsetX and
						// detects again. With search_number 0 no retry is made and the first
						// failures stand.
						for (int l = 0; l < param.search_number; l++)
						{
							this.SetCurrentMoveTipNames(failedTips, true);
							stepOk = this._tipsComp.MoveAbsZ(failedTips, Enumerable.ToArray<float>(Enumerable.Repeat<float>(param.LldOffsetX, Enumerable.Count<string>(failedTips))), 100);
							if (!stepOk)
							{
								hxResult.AlarmInfo = this.Language("移动到液面高度失败", "Failed to move to the liquid level height");
								return hxResult;
							}
							if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
							prefresh = (stepOk = this._tipsComp.SOPALiqDet(ref alarmCodes, failedTips, 50f, param.upspeed, Enumerable.ToArray<float>(Enumerable.Repeat<float>(param.LldOffsetX, Enumerable.Count<string>(failedTips))), Enumerable.ToArray<float>(Enumerable.Repeat<float>(param.liquidhigh, Enumerable.Count<string>(failedTips))), totalVolume < 500f, 200, param.LLDZPos, false, null));
							// On a successful retry the failure lists are emptied, so every
							// channel is treated as detected.
							if (stepOk)
							{
								failedChannels.Clear();
								failedTips.Clear();
								break;
							}
							// The retry lists replace failedChannels and failedTips, so each
							// attempt works only on the channels that are still failing.
							List<int> retryFailedChannels = new List<int>();
							List<string> retryFailedTips = new List<string>();
							// The index m walks alarmCodes from the retry and maps back
							// through failedChannels and failedTips, the channels that were retried.
							for (int m = 0; m < alarmCodes.Length; m++)
							{
								if (alarmCodes[m] != AlarmCodeType.None)
								{
									retryFailedChannels.Add(failedChannels[m]);
									retryFailedTips.Add(failedTips[m]);
								}
							}
							failedChannels = retryFailedChannels;
							failedTips = retryFailedTips;
							this.SetCurrentCmd(this.Language("液面探测失败：探测失败位置：" + string.Join(",", failedChannels) + "，第" + (l + 1) + "次", "Liquid detection failure：Failure to detect the location：" + string.Join(",", failedChannels) + "_Trial" + (l + 1)));
							// The interrupt check is skipped after the last retry, because the
							// check right after the loop covers it.
							if (l < param.search_number - 1 && !this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
						}
						// detectedChannels and detectedTips hold the channels and tips that did detect liquid. They
						// are filled only when the first detection attempt failed.
						detectedChannels = param.desenable.Except(failedChannels).ToList<int>();
						detectedTips = selectedTips.Except(failedTips).ToList<string>();
					}
					if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
					// surfaceZs is read from the current Z positions after detection, which gives the
					// per-channel liquid surface heights.
					surfaceZs = selectedTips.Select((string name) => this._tipsComp.GetAxis(axisSet.TipsZ[Array.IndexOf(axisSet.Tips, name)]).AxisLocation.pvalue).ToArray<float>();
					float[] heightDiffs = new float[param.desenable.Length];
					float[] availableVolumes = new float[param.desenable.Length];
					// Volume is height difference times absoluteVolume. For example, start 50,
					// surface 30 and absoluteVolume 10 give a difference of 20 and 200 available.
					// With srate 250 that channel is reported as low.
					for (int n = 0; n < param.desenable.Length; n++)
					{
						heightDiffs[n] = startZs[n] - surfaceZs[n];
						availableVolumes[n] = heightDiffs[n] * param.absoluteVolume;
					}
					this.SetCurrentCmd(string.Concat(new string[]
					{
						this.Language("液面探测成功，液面位置", "Liquid level detected successfully. Current level"),
						string.Join<float>(",", surfaceZs),
						this.Language("，液面高度差", "Liquid level difference"),
						string.Join<float>(",", heightDiffs),
						this.Language("，液面体积差", "Liquid level volume difference"),
						string.Join<float>(",", availableVolumes)
					}));
					// stepOk is true when the first detection or one of the retries succeeded for
					// all channels.
					if (stepOk)
					{
						List<int> lowVolumeChannels = new List<int>();
						// With cycle 0 the volume threshold is skipped, because no liquid is
						// drawn.
						if (param.srate > 0f && param.cycle > 0)
						{
							for (int channelIndex = 0; channelIndex < param.desenable.Length; channelIndex++)
							{
								if (availableVolumes[channelIndex] < param.srate)
								{
									lowVolumeChannels.Add(param.desenable[channelIndex]);
								}
							}
							if (lowVolumeChannels.Count > 0)
							{
								hxResult.AlarmInfo = this.Language("液面探测体积阈值报错：探测失败位置：" + string.Join<int>(",", lowVolumeChannels), "Liquid level detection volume threshold error：Failure to detect the location：" + string.Join<int>(",", lowVolumeChannels));
								return hxResult;
							}
						}
						// The surface-based heights are checked only when one side uses mode 0 and
						// search is off. Search mode aspirates through the tip component's own
						// call and not through these heights.
						if (param.srate > 0f && param.cycle > 0 && !param.searchenable && (param.demove == 0 || param.architecture == 0))
						{
							float surfaceOffset = 0f;
							// When both sides use mode 0, the smaller offset is checked. For
							// example, xoffset 3 and yoffset 5 check surface + 3.
							if (param.demove == 0 && param.architecture == 0)
							{
								surfaceOffset = ((param.xoffset > param.yoffset) ? param.yoffset : param.xoffset);
							}
							else if (param.demove == 0)
							{
								surfaceOffset = param.xoffset;
							}
							else
							{
								surfaceOffset = param.yoffset;
							}
							axisPosList.Clear();
							for (int channelIndex = 0; channelIndex < param.desenable.Length; channelIndex++)
							{
								axisPosList.Add(new AxisPos(axisSet.TipsZ[param.desenable[channelIndex] - 1], surfaceZs[channelIndex] + surfaceOffset));
							}
							if (!this.CheckTipPosIsInRange(axisPosList, hxResult, out hxResult)) return hxResult;
						}
						// The detected surfaces become the final deszpos.
						param.deszpos = surfaceZs;
					}
					else
					{
						// stop picks what happens to channels that still failed after all retries:
						// 0 aborts, 1 uses bottom minus 1, 2 uses the mix height, 3 copies the
						// highest detected surface, and any other value aborts as a parameter
						// error.
						switch (param.stop)
						{
						case 0:
							hxResult.AlarmInfo = this.Language("移动到液面高度失败", "Failed to move to the liquid level height");
							return hxResult;
						case 1:
							// For example, a failed channel with bottomZs 5 gets surface 4.
							for (int channelIndex = 0; channelIndex < param.desenable.Length; channelIndex++)
							{
								if (failedChannels.Contains(param.desenable[channelIndex]))
								{
									surfaceZs[channelIndex] = bottomZs[channelIndex] - 1f;
								}
							}
							break;
						case 2:
							for (int channelIndex = 0; channelIndex < param.desenable.Length; channelIndex++)
							{
								if (failedChannels.Contains(param.desenable[channelIndex]))
								{
									surfaceZs[channelIndex] = mixZs[channelIndex];
								}
							}
							break;
						case 3:
						{
							// In mode 3 the start value surfaceZs[0] is replaced by the first
							// succeeded channel when channel 0 itself failed detection.
							float highestSurfaceZ = surfaceZs[0];
							bool firstFailed = failedChannels.Contains(param.desenable[0]);
							for (int channelIndex = 1; channelIndex < param.desenable.Length; channelIndex++)
							{
								if (!failedChannels.Contains(param.desenable[channelIndex]) && (firstFailed || highestSurfaceZ < surfaceZs[channelIndex]))
								{
									highestSurfaceZ = surfaceZs[channelIndex];
									firstFailed = false;
								}
							}
							for (int channelIndex = 0; channelIndex < param.desenable.Length; channelIndex++)
							{
								if (failedChannels.Contains(param.desenable[channelIndex]))
								{
									surfaceZs[channelIndex] = highestSurfaceZ;
								}
							}
							break;
						}
						case 4:
							hxResult.AlarmInfo = this.Language("参数设置有误", "Parameter settings are incorrect");
							return hxResult;
						case 5:
						default:
							hxResult.AlarmInfo = this.Language("参数设置有误", "Parameter settings are incorrect");
							return hxResult;
						}
						// Failed heights are collected in desenable order so that they line up
						// with failedTips.
						List<float> failedSurfaceZs = new List<float>();
						for (int channelIndex = 0; channelIndex < param.desenable.Length; channelIndex++)
						{
							if (failedChannels.Contains(param.desenable[channelIndex]))
							{
								failedSurfaceZs.Add(surfaceZs[channelIndex]);
							}
						}
						// fallbackZs keeps the fallback heights of the failed channels in desenable
						// order, and the search path moves failedTips to these heights.
						fallbackZs = failedSurfaceZs.ToArray();
						// Failed channels are left out of the volume threshold, because their
						// availableVolumes were computed from where detection stopped and not from
						// a found surface.
						List<int> lowVolumeChannels = new List<int>();
						if (param.srate > 0f && param.cycle > 0)
						{
							for (int channelIndex = 0; channelIndex < param.desenable.Length; channelIndex++)
							{
								if (availableVolumes[channelIndex] < param.srate && !failedChannels.Contains(param.desenable[channelIndex]))
								{
									lowVolumeChannels.Add(param.desenable[channelIndex]);
								}
							}
							if (lowVolumeChannels.Count > 0)
							{
								hxResult.AlarmInfo = this.Language("液面探测体积阈值报错：探测失败位置：" + string.Join<int>(",", lowVolumeChannels), "Liquid level detection volume threshold error：Failure to detect the location：" + string.Join<int>(",", lowVolumeChannels));
								return hxResult;
							}
						}
						// This is the same range check as in the success branch, now using the
						// fallback heights for the failed channels.
						if (param.srate > 0f && param.cycle > 0 && !param.searchenable && (param.demove == 0 || param.architecture == 0))
						{
							float surfaceOffset = 0f;
							if (param.demove == 0 && param.architecture == 0)
							{
								surfaceOffset = ((param.xoffset > param.yoffset) ? param.yoffset : param.xoffset);
							}
							else if (param.demove == 0)
							{
								surfaceOffset = param.xoffset;
							}
							else
							{
								surfaceOffset = param.yoffset;
							}
							axisPosList.Clear();
							for (int channelIndex = 0; channelIndex < param.desenable.Length; channelIndex++)
							{
								axisPosList.Add(new AxisPos(axisSet.TipsZ[param.desenable[channelIndex] - 1], surfaceZs[channelIndex] + surfaceOffset));
							}
							if (!this.CheckTipPosIsInRange(axisPosList, hxResult, out hxResult)) return hxResult;
						}
						param.deszpos = surfaceZs;
					}
				}
				// Here only cycle decides, since srate was already required to be positive. With
				// cycle 0 the run goes straight to the final lift.
				if (param.srate > 0f && param.cycle > 0)
				{
					for (int cycleIndex = 0; cycleIndex < param.cycle; cycleIndex++)
					{
						if (param.searchenable)
						{
							// prefresh is true when detection or a retry succeeded. All channels then
							// aspirate and dispense together with liquid following.
							if (prefresh)
							{
								if (currentSpeed != param.aspiratespeed)
								{
									this.SetCurrentMoveAxisNames(null, true);
									stepOk = this._tipsComp.SetVelocity(selectedTips, param.aspiratespeed, 0f, 0f);
									if (!stepOk)
									{
										hxResult.AlarmInfo = this.Language("枪速度设置失败", "Gun speed setting failed");
										return hxResult;
									}
									currentSpeed = param.aspiratespeed;
								}
								this.SetCurrentMoveAxisNames(selectedTips, true);
								stepOk = this._tipsComp.Aspirate(ref alarmCodes, selectedTips, Enumerable.ToArray<float>(Enumerable.Repeat<float>(param.srate, Enumerable.Count<string>(selectedTipNames))), true, param.liquidfollow, param.followspeed, param.absoluteVolume, false, true);
								if (!stepOk)
								{
									hxResult.AlarmInfo = this.Language("吸液失败", "aspiration fail");
									return hxResult;
								}
								if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
								if (currentSpeed != param.dispensespeed)
								{
									this.SetCurrentMoveAxisNames(null, true);
									stepOk = this._tipsComp.SetVelocity(selectedTips, param.dispensespeed, 0f, 0f);
									if (!stepOk)
									{
										hxResult.AlarmInfo = this.Language("枪速度设置失败", "Gun speed setting failed");
										return hxResult;
									}
									currentSpeed = param.dispensespeed;
								}
								this.SetCurrentMoveAxisNames(null, true);
								stepOk = this._tipsComp.Dispense(ref alarmCodes, selectedTips, Enumerable.ToArray<float>(Enumerable.Repeat<float>(param.srate, Enumerable.Count<string>(selectedTipNames))), true, param.liquidfollow, param.followspeed, param.absoluteVolume, null, false);
								if (!stepOk)
								{
									hxResult.AlarmInfo = this.Language("排液失败", "Draining failure");
									return hxResult;
								}
								if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
							}
							else
							{
								// Search mode with a failed detection: the failed tips are first
								// moved to their fallback heights from the stop mode. Detected
								// tips stay where detection left them.
								this.SetCurrentMoveTipNames(failedTips, true);
								stepOk = this._tipsComp.MoveAbsZ(failedTips, fallbackZs, 100);
								if (!stepOk)
								{
									hxResult.AlarmInfo = this.Language("移动到液面高度失败", "Failed to move to the liquid level height");
									return hxResult;
								}
								if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
								if (currentSpeed != param.aspiratespeed)
								{
									this.SetCurrentMoveTipNames(null, true);
									stepOk = this._tipsComp.SetVelocity(selectedTips, param.aspiratespeed, 0f, 0f);
									if (!stepOk)
									{
										hxResult.AlarmInfo = this.Language("枪速度设置失败", "Gun speed setting failed");
										return hxResult;
									}
									currentSpeed = param.aspiratespeed;
								}
								// Under stop mode 1, detected tips aspirate with the flag after
								// the volumes true, and the failed tips aspirate separately with
								// it false. Other stop modes aspirate all selected tips in one
								// call.
								if (param.stop == 1)
								{
									this.SetCurrentMoveTipNames(detectedTips, true);
									stepOk = this._tipsComp.Aspirate(ref alarmCodes, detectedTips, Enumerable.ToArray<float>(Enumerable.Repeat<float>(param.srate, Enumerable.Count<string>(selectedTipNames))), true, param.liquidfollow, param.followspeed, param.absoluteVolume, false, false);
									if (!stepOk)
									{
										hxResult.AlarmInfo = this.Language("吸液失败", "aspiration fail");
										return hxResult;
									}
									if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
									this.SetCurrentMoveTipNames(failedTips, true);
									// This volume array is sized by failedTips. The detected-tips
									// call above sizes its array by all enabled channels.
									stepOk = this._tipsComp.Aspirate(ref alarmCodes, failedTips, Enumerable.ToArray<float>(Enumerable.Repeat<float>(param.srate, Enumerable.Count<string>(failedTips))), false, param.liquidfollow, param.followspeed, param.absoluteVolume, false, false);
									if (!stepOk)
									{
										hxResult.AlarmInfo = this.Language("吸液失败", "aspiration fail");
										return hxResult;
									}
									if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
								}
								else
								{
									this.SetCurrentMoveTipNames(selectedTips, true);
									stepOk = this._tipsComp.Aspirate(ref alarmCodes, selectedTips, Enumerable.ToArray<float>(Enumerable.Repeat<float>(param.srate, Enumerable.Count<string>(selectedTipNames))), true, param.liquidfollow, param.followspeed, param.absoluteVolume, false, false);
									if (!stepOk)
									{
										hxResult.AlarmInfo = this.Language("吸液失败", "aspiration fail");
										return hxResult;
									}
									if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
								}
								if (currentSpeed != param.dispensespeed)
								{
									this.SetCurrentMoveTipNames(null, true);
									stepOk = this._tipsComp.SetVelocity(selectedTips, param.dispensespeed, 0f, 0f);
									if (!stepOk)
									{
										hxResult.AlarmInfo = this.Language("枪速度设置失败", "Gun speed setting failed");
										return hxResult;
									}
									currentSpeed = param.dispensespeed;
								}
								if (param.stop == 1)
								{
									this.SetCurrentMoveTipNames(detectedTips, true);
									stepOk = this._tipsComp.Dispense(ref alarmCodes, detectedTips, Enumerable.ToArray<float>(Enumerable.Repeat<float>(param.srate, Enumerable.Count<string>(detectedTips))), param.searchenable, param.liquidfollow, param.followspeed, param.absoluteVolume, null, false);
									if (!stepOk)
									{
										hxResult.AlarmInfo = this.Language("排液失败", "Draining failure");
										return hxResult;
									}
									if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
									this.SetCurrentMoveTipNames(failedTips, true);
									stepOk = this._tipsComp.Dispense(ref alarmCodes, failedTips, Enumerable.ToArray<float>(Enumerable.Repeat<float>(param.srate, Enumerable.Count<string>(failedTips))), false, param.liquidfollow, param.followspeed, param.absoluteVolume, null, false);
									if (!stepOk)
									{
										hxResult.AlarmInfo = this.Language("排液失败", "Draining failure");
										return hxResult;
									}
									if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
								}
								else
								{
									this.SetCurrentMoveTipNames(selectedTips, true);
									stepOk = this._tipsComp.Dispense(ref alarmCodes, selectedTips, Enumerable.ToArray<float>(Enumerable.Repeat<float>(param.srate, Enumerable.Count<string>(selectedTipNames))), param.searchenable, param.liquidfollow, param.followspeed, param.absoluteVolume, null, false);
									if (!stepOk)
									{
										hxResult.AlarmInfo = this.Language("排液失败", "Draining failure");
										return hxResult;
									}
									if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
								}
							}
						}
						else
						{
							// The move to the aspirate height is skipped on the first cycle. It is
							// also skipped when it would match the dispense move, meaning demove
							// equals architecture and xoffset equals yoffset; for example, both
							// modes 1 with offset 2 give mixZs + 2 for each.
							if (param.xoffset != 0f && (param.demove != param.architecture || param.xoffset != param.yoffset) && cycleIndex != 0)
							{
								float[] aspirateZs;
								if (param.demove == 1)
								{
									aspirateZs = mixZs.Select((float v) => v + param.xoffset).ToArray<float>();
								}
								else if (param.demove == 2)
								{
									// demove 2 uses startZs here. The range check above used
									// zpos[c] instead.
									aspirateZs = startZs.Select((float v) => v - param.xoffset).ToArray<float>();
								}
								else
								{
									// surfaceZs is the detected surface, or the channels' start
									// heights when detection is off.
									aspirateZs = surfaceZs.Select((float v) => v + param.xoffset).ToArray<float>();
								}
								this.SetCurrentMoveTipNames(selectedTips, true);
								stepOk = this._tipsComp.MoveAbsZ(selectedTips, aspirateZs, 100);
								if (!stepOk)
								{
									hxResult.AlarmInfo = this.Language("移动到液面高度失败", "Failed to move to the liquid level height");
									return hxResult;
								}
								if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
							}
							if (currentSpeed != param.aspiratespeed)
							{
								this.SetCurrentMoveAxisNames(null, true);
								stepOk = this._tipsComp.SetVelocity(selectedTips, param.aspiratespeed, 0f, 0f);
								if (!stepOk)
								{
									hxResult.AlarmInfo = this.Language("枪速度设置失败", "Gun speed setting failed");
									return hxResult;
								}
								currentSpeed = param.aspiratespeed;
							}
							this.SetCurrentMoveAxisNames(selectedTips, true);
							// This shorter overload, with no liquid-follow settings, is used
							// outside search mode.
							stepOk = this._tipsComp.Aspirate(ref alarmCodes, selectedTips, Enumerable.ToArray<float>(Enumerable.Repeat<float>(param.srate, Enumerable.Count<string>(selectedTipNames))), false, true);
							if (!stepOk)
							{
								hxResult.AlarmInfo = this.Language("吸液失败", "aspiration fail");
								return hxResult;
							}
							if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
							// Unlike the aspirate move, this move has no first-cycle exception, so
							// it runs in every cycle where yoffset is nonzero and the two heights
							// differ.
							if (param.yoffset != 0f && (param.demove != param.architecture || param.xoffset != param.yoffset))
							{
								float[] dispenseZs;
								if (param.architecture == 1)
								{
									dispenseZs = mixZs.Select((float v) => v + param.yoffset).ToArray<float>();
								}
								else if (param.architecture == 2)
								{
									dispenseZs = startZs.Select((float v) => v - param.yoffset).ToArray<float>();
								}
								else
								{
									dispenseZs = surfaceZs.Select((float v) => v + param.yoffset).ToArray<float>();
								}
								this.SetCurrentMoveTipNames(selectedTips, true);
								stepOk = this._tipsComp.MoveAbsZ(selectedTips, dispenseZs, 100);
								if (!stepOk)
								{
									hxResult.AlarmInfo = this.Language("移动到液面高度失败...", "Failed to move to liquid level height...");
									return hxResult;
								}
								if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
							}
							if (currentSpeed != param.dispensespeed)
							{
								this.SetCurrentMoveAxisNames(null, true);
								stepOk = this._tipsComp.SetVelocity(selectedTips, param.dispensespeed, 0f, 0f);
								if (!stepOk)
								{
									hxResult.AlarmInfo = this.Language("枪速度设置失败", "Gun speed setting failed");
									return hxResult;
								}
								currentSpeed = param.dispensespeed;
							}
							this.SetCurrentMoveTipNames(selectedTips, true);
							// Only the last cycle dispenses the extra tip_calibration volume. For
							// example, cycle 3, srate 100 and tip_calibration 10 dispense 100, 100
							// and 110.
							stepOk = this._tipsComp.Dispense(ref alarmCodes, selectedTips, Enumerable.ToArray<float>(Enumerable.Repeat<float>((cycleIndex < param.cycle - 1) ? param.srate : (param.srate + param.tip_calibration), Enumerable.Count<string>(selectedTipNames))), null, false);
							if (!stepOk)
							{
								hxResult.AlarmInfo = this.Language("排液失败", "Draining failure");
								return hxResult;
							}
							if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
						}
					}
				}
				// Every selected tip is lifted back to stipzpos, whether or not any cycles ran.
				this.SetCurrentMoveTipNames(selectedTips, true);
				stepOk = this._tipsComp.MoveAbsZ(selectedTips, Enumerable.ToArray<float>(Enumerable.Repeat<float>(param.stipzpos, Enumerable.Count<string>(selectedTips))), 100);
				if (!stepOk)
				{
					hxResult.AlarmInfo = this.Language("移动吸头到吸液位失败", "Failed to move the suction head to the suction level");
					return hxResult;
				}
				// stepOk is always true here, since the failed move returned above, so this sets
				// Success.
				hxResult.Result = (stepOk ? ResultType.Success : ResultType.Fail);
				if (stepOk) hxResult.AlarmCode = AlarmCodeType.None;
				return hxResult;
			}
			catch (Exception ex)
			{
				// An exception puts the full exception text into AlarmInfo and returns with Result
				// still Fail.
				hxResult.AlarmInfo = ex.ToString();
				return hxResult;
			}
			finally
			{
				// finally runs on every return from try, so the monitor task is cancelled whether
				// the run succeeded or failed.
				cancellationTokenSource.Cancel();
				try
				{
					if (task != null)
					{
						// Waiting on a task whose token was cancelled can throw. The empty catch
						// keeps that from replacing the returned result.
						task.Wait();
					}
				}
				catch (Exception)
				{
				}
				// The final result is logged for every exit path, including early validation
				// returns.
				this.SetCurrentCmd(this.Language("混匀执行完成", "Mix finish") + JsonConvert.SerializeObject(hxResult));
			}
		}
	}
}
