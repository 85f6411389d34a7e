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
		/// Runs one mix step: checks the device state and parameters, clears raised tips, arm Z and
		/// gripper, positions the channels, optionally detects the liquid level with retries and
		/// fallbacks, then runs the aspirate/dispense cycles. Every early exit returns hxResult
		/// with Result still Fail; only the final move back to stipzpos sets Success.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override HxResult Mix(MixMParamSH param)
		{
			this.SetLanguage();
			HxResult hxResult = new HxResult
			{
				Information = this.Language("混匀", "Mix") + param.arm.ToString(),
				Result = ResultType.Fail
			};
			bool flag3 = false;
			bool checkResult = false;
			AlarmCodeType[] alarmCodes = null;
			float currentSpeed = 0f;
			Task task = null;
			List<string> errorTips = null;
			CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
			MachineBase.currentInterruptCammand = InterruptCammand.None;
			string text = JsonConvert.SerializeObject(param);
			this.SetCurrentCmd(this.Language("混匀执行", "Mix") + text);
			// The parameter object is serialized for the log and then replaced by a deserialized
			// copy, so the later writes to desz, desx and deszpos land on that copy rather than on
			// the object the caller passed in.
			param = JsonConvert.DeserializeObject<MixMParamSH>(text);
			try
			{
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
				if (base.Check_Mix(param))
				{
					hxResult.AlarmInfo = this.Language("参数设置有误", "Parameter settings are incorrect") + "：";
					return hxResult;
				}
				// FindIndex returns -1 for an unknown arm, so index becomes 0 and ArmsAll[0] is
				// read. An id at position k maps to k + 1, so ArmsAll is addressed from 1.
				int index = this.ArmIds.FindIndex((int v) => v == param.arm) + 1;
				AxisSet axisSet = this._axesComp.ArmsAll[index];
				// The null check and the ArmNum bound are evaluated only after ArmsAll[index] has
				// already been read.
				if (axisSet == null || index > this.ArmNum)
				{
					hxResult.AlarmInfo = this.Language("配置文件中未找到该机械臂", "This robotic arm is not found in the configuration file");
					return hxResult;
				}
				if (param.stipzpos > param.zpos[0])
				{
					hxResult.AlarmInfo = this.Language("体积大于枪头最大容量", "The volume is larger than the maximum capacity of the tip");
					return hxResult;
				}
				if (param.srate <= 0f)
				{
					hxResult.AlarmInfo = this.Language("体积不能小于等于0", "The volume cannot be less than or equal to 0");
					return hxResult;
				}
				if (param.mixvol.Any((float v) => v <= 0f))
				{
					hxResult.AlarmInfo = this.Language("孔板移液体积不能小于等于0", "The portable volume of the well plate cannot be less than or equal to 0");
					return hxResult;
				}
				// With detection on, the search start LldOffsetX must lie below liquidhigh and at
				// most 22 below it. Example: liquidhigh 30 allows LldOffsetX from 8 up to just
				// under 30.
				if (param.detection && (param.LldOffsetX >= param.liquidhigh || param.liquidhigh - param.LldOffsetX > 22f))
				{
					hxResult.AlarmInfo = this.Language("参数设置有误", "Parameter settingsE badly");
					return hxResult;
				}
				// The search retry path and fixed demove/architecture heights exclude each other,
				// and searchenable is rejected when detection is off.
				if (param.detection && param.searchenable && (param.demove != 0 || param.architecture != 0))
				{
					hxResult.AlarmInfo = this.Language("液面探测参数错误,使能探测不能设置搜索位置", "Liquid surface detection parameter error. Enable detection cannot set search position");
					return hxResult;
				}
				if (!param.detection && param.searchenable)
				{
					hxResult.AlarmInfo = this.Language("不探测液面时不能设置搜索", "It is not possible to set the search when the liquid level is not detected");
					return hxResult;
				}
				// Each enabled channel gets its own tip Z from ConvertToTipPoint at four reference
				// heights: zpos[0] (array and array6), mixhigh (mixZs) and bottomhigh (bottomZs).
				// All arrays follow the order of desenable.
				Point3D pointSrcx = new Point3D(param.srcx, param.srcy, param.zpos[0], 0f);
				Point3D[] array = param.desenable.Select((int i) => this.ConvertToTipPoint(axisSet, pointSrcx, i)).ToArray<Point3D>();
				param.desz = array.Select((Point3D p) => p.Z).Average();
				param.desx = array[0].X;
				param.deszpos = array.Select((Point3D p) => p.Z).ToArray<float>();
				this.SetCurrentCmd(this.Language("混匀参数", "Mix parameters") + JsonConvert.SerializeObject(param));
				Point3D pointMix = new Point3D(param.srcx, param.srcy, param.mixhigh, 0f);
				Point3D[] mixPoints = param.desenable.Select((int i) => this.ConvertToTipPoint(axisSet, pointMix, i)).ToArray<Point3D>();
				float[] mixZs = mixPoints.Select((Point3D p) => p.Z).ToArray<float>();
				Point3D pointZ = new Point3D(param.srcx, param.srcy, param.zpos[0], 0f);
				Point3D[] zPoints = param.desenable.Select((int i) => this.ConvertToTipPoint(axisSet, pointZ, i)).ToArray<Point3D>();
				float[] array6 = zPoints.Select((Point3D p) => p.Z).ToArray<float>();
				Point3D pointBottom = new Point3D(param.srcx, param.srcy, param.bottomhigh, 0f);
				Point3D[] bottomPoints = param.desenable.Select((int i) => this.ConvertToTipPoint(axisSet, pointBottom, i)).ToArray<Point3D>();
				float[] bottomZs = bottomPoints.Select((Point3D p) => p.Z).ToArray<float>();
				float[] array3 = null;
				HXTip hxTip = this._tipsComp.GetTip(axisSet.Tips[param.desenable[0] - 1]);
				// The capacity check uses srate plus tip_calibration because the calibration
				// volume is aspirated first and stays in the tip until the last dispense.
				float totalVolume = param.srate + param.tip_calibration;
				if (totalVolume > hxTip.MaxVolume)
				{
					hxResult.AlarmInfo = string.Format(this.Language("吸液体积{1}大于枪头{0}最大容量", "The volume {1} is larger than the maximum capacity of tip {0}"), hxTip.name, totalVolume);
					return hxResult;
				}
				List<AxisPos> axisPosList = new List<AxisPos>();
				List<AxisPos> tipPosList = new List<AxisPos>();
				axisPosList.Add(new AxisPos(axisSet.AxisX, param.srcx));
				tipPosList.Add(new AxisPos(axisSet.TipsY[0], array[0].Y));
				// The last Y axis is indexed by the total tip count, not by the last enabled
				// channel, and receives the R component of the first converted point.
				tipPosList.Add(new AxisPos(axisSet.TipsY[this._tipsComp.TipsAll.Count() - 1], array[0].R));
				if (!this.CheckAxisPosIsInRange(axisPosList, hxResult, out hxResult)) return hxResult;
				tipPosList.Add(new AxisPos(axisSet.TipsZ[param.desenable[0] - 1], param.stipzpos));
				// All Z targets a channel may visit (start, mix and the offset heights per
				// demove/architecture mode 1 or 2) are range-checked up front, so a bad offset
				// fails before any motion starts.
				for (int c = 0; c < param.desenable.Length; c++)
				{
					tipPosList.Add(new AxisPos(axisSet.TipsZ[param.desenable[c] - 1], param.zpos[c]));
					if (param.srate > 0f && param.cycle > 0)
					{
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
				IEnumerable<string> source = param.desenable.Select((int i) => axisSet.Tips[i - 1]);
				// The mix runs only if every selected tip reports a mounted tip. Otherwise
				// errorTips lists the offending tips.
				flag3 = this._tipsComp.CheckTipMound(source, true, ref checkResult, ref errorTips);
				if (!flag3 || !checkResult)
				{
					hxResult.AlarmInfo = this.Language("取枪头位置状态改变,请检查取枪头位置", "The drawer head position status has changed, please check the drawer head position") + "：" + string.Join(",", errorTips);
					return hxResult;
				}
				// MonitorMix runs alongside the whole operation. The finally block cancels it and
				// waits for it, so it never outlives this call.
				task = Task.Factory.StartNew(delegate
				{
					this.MonitorMix(param, cancellationTokenSource);
				}, cancellationTokenSource.Token);
				IEnumerable<string> source2 = param.desenable.Select((int i) => this._tipsComp.TipsAll[i - 1]).Select((HXTip a) => a.Name);
				List<HXAxis> zAxes = axisSet.TipsZ.Select((string name) => this._tipsComp.GetAxis(name)).ToList<HXAxis>();
				// Any Z axis above stipzpos, on any channel and not only the enabled ones, is
				// brought down to stipzpos before the arm moves in X.
				List<HXAxis> raisedAxes = zAxes.FindAll((HXAxis a) => a.AxisLocation.pvalue > param.stipzpos);
				IEnumerable<string> raisedTips = raisedAxes.Select((HXAxis a) => axisSet.Tips[Array.IndexOf(axisSet.TipsZ, a.name)]);
				if (raisedAxes.Count > 0)
				{
					this.SetCurrentMoveTipNames(raisedTips, true);
					flag3 = this._tipsComp.MoveAbsZ(raisedTips, Enumerable.ToArray<float>(Enumerable.Repeat<float>(param.stipzpos, Enumerable.Count<HXAxis>(raisedAxes))), 100);
					if (!flag3)
					{
						hxResult.AlarmInfo = this.Language("移动吸头到吸液位失败", "Failed to move the suction head to the suction level");
						return hxResult;
					}
					if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
				}
				HXAxis hxaxis = this._grippersComp.Axes.First((HXAxis a) => a.name == axisSet.GripperY);
				float pvalue = hxaxis.AxisLocation.pvalue;
				float pvalue2 = this._axesComp.Axes.First((HXAxis a) => a.name == axisSet.AxisZ).AxisLocation.pvalue;
				// Arm Z goes back to 0 before the X/Y moves when it sits above 0 by more than
				// 0.01.
				if (pvalue2 > 0f && Math.Abs(pvalue2) > 0.01)
				{
					this.SetCurrentMoveAxisNames(new string[]
					{
						axisSet.AxisZ
					}, true);
					flag3 = this._axesComp.MoveAxisTo(axisSet.AxisZ, 0f, 100, true, 60);
					if (!flag3)
					{
						hxResult.AlarmInfo = this.Language("机械臂回零位失败", "Robotic arm failed to return to zero");
						return hxResult;
					}
					if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
				}
				float pvalue3 = this._axesComp.Axes.First((HXAxis a) => a.name == axisSet.AxisY).AxisLocation.pvalue;
				HXGripper hxgripper = this._grippersComp.GetGripper(axisSet.Gripper);
				// Past the gripper's AvoidX the gripper and arm Y must be parked at their avoid
				// positions first. Gripper Z is raised only when CheckObjectInHand succeeds, the
				// check passes and isGriped is false.
				if (param.srcx > hxgripper.AvoidX)
				{
					if (!this.isGriped)
					{
						flag3 = this._grippersComp.CheckObjectInHand(axisSet.Gripper, false, ref checkResult, true);
						if (flag3 & checkResult)
						{
							HXAxis hxaxis2 = this._grippersComp.Axes.First((HXAxis a) => a.name == axisSet.GripperZ);
							if (Math.Abs(hxaxis2.AxisLocation.pvalue) > 0.1)
							{
								this.SetCurrentMoveAxisNamesOfGripper(new string[]
								{
									axisSet.GripperZ
								}, true);
								flag3 = this._grippersComp.MoveXYZ(axisSet.Gripper, 0f, 100, 30f, 10);
								if (!flag3)
								{
									hxResult.AlarmInfo = this.Language("夹爪回zero位失败", "Gripper back zero failure");
									return hxResult;
								}
								if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
							}
						}
					}
					if (Math.Abs(pvalue3 - hxgripper.AvoidArmY) > 0.01)
					{
						this.SetCurrentMoveAxisNames(new string[]
						{
							axisSet.AxisY
						}, true);
						flag3 = this._axesComp.MoveAxisTo(axisSet.AxisY, hxgripper.AvoidArmY, 100, true, 60);
						if (!flag3)
						{
							hxResult.AlarmInfo = this.Language("机械臂移动到夹持位失败", "Robotic arm failed to move to gripping position");
							return hxResult;
						}
						if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
					}
					if (Math.Abs(pvalue - hxgripper.AvoidGripperY) > 0.1)
					{
						this.SetCurrentMoveAxisNamesOfGripper(new string[]
						{
							axisSet.GripperY
						}, true);
						flag3 = this._grippersComp.MoveXYZ(axisSet.Gripper, hxgripper.AvoidGripperY, 100, 0f, 60);
						if (!flag3)
						{
							hxResult.AlarmInfo = this.Language("夹爪移动到夹持位置失败", "Gripper failed to move to the gripping position");
							return hxResult;
						}
						if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
					}
				}
				float[] mixvol = param.mixvol;
				float[] separationDistance = this._tipsComp.tips.SeparationDistance;
				float pvalue4 = this._tipsComp.GetAxis(axisSet.TipsY[param.desenable[0] - 1]).AxisLocation.pvalue;
				bool flag5 = false;
				// Channel spacing is redone when the first channel's Y is off by more than 0.1 or
				// any mixvol entry differs from the current SeparationDistance by more than 0.1.
				// mixvol is passed to MoveVelocityZ as the spacing.
				for (int j = 0; j < mixvol.Length; j++)
				{
					if (Math.Abs(mixvol[j] - separationDistance[j]) > 0.1)
					{
						flag5 = true;
						break;
					}
				}
				if (Math.Abs(pvalue4 - array[0].Y) > 0.1 | flag5)
				{
					this.SetCurrentMoveTipNames(axisSet.TipsY, true);
					flag3 = this._tipsComp.MoveVelocityZ(array[0].R, mixvol, 100);
					if (!flag3)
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
				flag3 = this._axesComp.MoveAxisTo(axisSet.AxisX, param.srcx, 100, true, 60);
				if (!flag3)
				{
					hxResult.AlarmInfo = this.Language("机械臂移动到源位失败", "The robotic arm failed to move to the source position");
					return hxResult;
				}
				if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
				// The tip_calibration volume is aspirated once, without liquid following. In the
				// non-search path it is only released by the final cycle's dispense.
				if (param.tip_calibration > 0f)
				{
					// currentSpeed starts at 0, so the first comparison always sets a speed. After
					// that, SetVelocity is sent only when the needed speed changes.
					if (currentSpeed != param.aspiratespeed)
					{
						this.SetCurrentMoveAxisNames(null, true);
						flag3 = this._tipsComp.SetVelocity(source, param.aspiratespeed, 0f, 0f);
						if (!flag3)
						{
							hxResult.AlarmInfo = this.Language("枪速度设置失败", "Gun speed setting failed");
							return hxResult;
						}
						currentSpeed = param.aspiratespeed;
					}
					this.SetCurrentMoveAxisNames(source, true);
					flag3 = this._tipsComp.Aspirate(ref alarmCodes, source, Enumerable.ToArray<float>(Enumerable.Repeat<float>(param.tip_calibration, Enumerable.Count<string>(source2))), false, true);
					if (!flag3)
					{
						hxResult.AlarmInfo = this.Language("吸枪头润洗液体失败", "Noxale washing liquid fail");
						return hxResult;
					}
					if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
				}
				bool prefresh = false;
				List<string> list = new List<string>();
				List<int> list2 = new List<int>();
				List<string> list3 = new List<string>();
				List<int> list4 = new List<int>();
				float[] array8 = new float[0];
				if (param.detection)
				{
					this.SetCurrentMoveTipNames(source, true);
					flag3 = this._tipsComp.MoveAbsZ(source, Enumerable.ToArray<float>(Enumerable.Repeat<float>(param.LldOffsetX, Enumerable.Count<string>(source))), (int)param.aspiratespeed);
					if (!flag3)
					{
						hxResult.AlarmInfo = this.Language("移动到液面高度失败", "Failed to move to the liquid level height");
						return hxResult;
					}
					if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
					// Detection searches from LldOffsetX toward liquidhigh. The sensitivity flag
					// is true only for total volumes below 500.
					prefresh = (flag3 = this._tipsComp.SOPALiqDet(ref alarmCodes, source, 50f, param.upspeed, Enumerable.ToArray<float>(Enumerable.Repeat<float>(param.LldOffsetX, Enumerable.Count<string>(source))), Enumerable.ToArray<float>(Enumerable.Repeat<float>(param.liquidhigh, Enumerable.Count<string>(source))), totalVolume < 500f, 200, param.LLDZPos, false, null));
					if (!flag3)
					{
						// alarmCodes is indexed in the same order as source and desenable, so a
						// nonzero code at k marks channel desenable[k] as failed.
						for (int k = 0; k < alarmCodes.Length; k++)
						{
							if (alarmCodes[k] != AlarmCodeType.None)
							{
								list4.Add(param.desenable[k]);
								list3.Add(source.ElementAt(k));
							}
						}
						this.SetCurrentCmd(this.Language("液面探测失败：探测失败位置：", "Liquid detection failure：Failure to detect the location：") + string.Join(",", list4));
						// Up to search_number retries are made on the failed channels only. The
						// failed channel and tip lists are rebuilt from each retry's alarmCodes. A
						// retry that succeeds clears them and sets prefresh, and zero retries
						// leave prefresh false.
						for (int l = 0; l < param.search_number; l++)
						{
							this.SetCurrentMoveTipNames(list3, true);
							flag3 = this._tipsComp.MoveAbsZ(list3, Enumerable.ToArray<float>(Enumerable.Repeat<float>(param.LldOffsetX, Enumerable.Count<string>(list3))), 100);
							if (!flag3)
							{
								hxResult.AlarmInfo = this.Language("移动到液面高度失败", "Failed to move to the liquid level height");
								return hxResult;
							}
							if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
							prefresh = (flag3 = this._tipsComp.SOPALiqDet(ref alarmCodes, list3, 50f, param.upspeed, Enumerable.ToArray<float>(Enumerable.Repeat<float>(param.LldOffsetX, Enumerable.Count<string>(list3))), Enumerable.ToArray<float>(Enumerable.Repeat<float>(param.liquidhigh, Enumerable.Count<string>(list3))), totalVolume < 500f, 200, param.LLDZPos, false, null));
							if (flag3)
							{
								list4.Clear();
								list3.Clear();
								break;
							}
							List<int> list5 = new List<int>();
							List<string> list6 = new List<string>();
							// The index m walks alarmCodes from the retry and maps back
							// through list4 and list3, the channels that were retried.
							for (int m = 0; m < alarmCodes.Length; m++)
							{
								if (alarmCodes[m] != AlarmCodeType.None)
								{
									list5.Add(list4[m]);
									list6.Add(list3[m]);
								}
							}
							list4 = list5;
							list3 = list6;
							this.SetCurrentCmd(this.Language("液面探测失败：探测失败位置：" + string.Join(",", list4) + "，第" + (l + 1) + "次", "Liquid detection failure：Failure to detect the location：" + string.Join(",", list4) + "_Trial" + (l + 1)));
							if (l < param.search_number - 1 && !this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
						}
						// list2 and list hold the channels and tips that did detect liquid. They
						// are filled only when the first detection attempt failed.
						list2 = param.desenable.Except(list4).ToList<int>();
						list = source.Except(list3).ToList<string>();
					}
					if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
					// array3 is read from the current Z positions after detection, which gives the
					// per-channel liquid surface heights.
					array3 = source.Select((string name) => this._tipsComp.GetAxis(axisSet.TipsZ[Array.IndexOf(axisSet.Tips, name)]).AxisLocation.pvalue).ToArray<float>();
					float[] array4 = new float[param.desenable.Length];
					float[] array5 = new float[param.desenable.Length];
					for (int n = 0; n < param.desenable.Length; n++)
					{
						// Height above the surface times absoluteVolume gives the available
						// volume. Example: zpos 120, surface 100 and absoluteVolume 2 give 20 × 2
						// = 40.
						array4[n] = array6[n] - array3[n];
						array5[n] = array4[n] * param.absoluteVolume;
					}
					this.SetCurrentCmd(string.Concat(new string[]
					{
						this.Language("液面探测成功，液面位置", "Liquid level detected successfully. Current level"),
						string.Join<float>(",", array3),
						this.Language("，液面高度差", "Liquid level difference"),
						string.Join<float>(",", array4),
						this.Language("，液面体积差", "Liquid level volume difference"),
						string.Join<float>(",", array5)
					}));
					if (flag3)
					{
						List<int> list7 = new List<int>();
						if (param.srate > 0f && param.cycle > 0)
						{
							for (int num = 0; num < param.desenable.Length; num++)
							{
								// A channel whose available volume is below srate is rejected
								// before any mixing starts.
								if (array5[num] < param.srate)
								{
									list7.Add(param.desenable[num]);
								}
							}
							if (list7.Count > 0)
							{
								hxResult.AlarmInfo = this.Language("液面探测体积阈值报错：探测失败位置：" + string.Join<int>(",", list7), "Liquid level detection volume threshold error：Failure to detect the location：" + string.Join<int>(",", list7));
								return hxResult;
							}
						}
						if (param.srate > 0f && param.cycle > 0 && !param.searchenable && (param.demove == 0 || param.architecture == 0))
						{
							float num2 = 0f;
							// With no search, the smaller applicable offset above the surface is
							// range-checked. Example: xoffset 3 and yoffset 2, both in mode 0,
							// check surface + 2.
							if (param.demove == 0 && param.architecture == 0)
							{
								num2 = ((param.xoffset > param.yoffset) ? param.yoffset : param.xoffset);
							}
							else if (param.demove == 0)
							{
								num2 = param.xoffset;
							}
							else
							{
								num2 = param.yoffset;
							}
							axisPosList.Clear();
							for (int num3 = 0; num3 < param.desenable.Length; num3++)
							{
								axisPosList.Add(new AxisPos(axisSet.TipsZ[param.desenable[num3] - 1], array3[num3] + num2));
							}
							if (!this.CheckTipPosIsInRange(axisPosList, hxResult, out hxResult)) return hxResult;
						}
						param.deszpos = array3;
					}
					else
					{
						// The stop mode chooses how failed channels get a height: 0 aborts, 1 uses
						// bottom − 1, 2 uses the mix height, 3 uses the highest surface among the
						// channels that succeeded, and 4, 5 and any other value are rejected.
						switch (param.stop)
						{
						case 0:
							hxResult.AlarmInfo = this.Language("移动到液面高度失败", "Failed to move to the liquid level height");
							return hxResult;
						case 1:
							for (int num4 = 0; num4 < param.desenable.Length; num4++)
							{
								if (list4.Contains(param.desenable[num4]))
								{
									array3[num4] = bottomZs[num4] - 1f;
								}
							}
							break;
						case 2:
							for (int num5 = 0; num5 < param.desenable.Length; num5++)
							{
								if (list4.Contains(param.desenable[num5]))
								{
									array3[num5] = mixZs[num5];
								}
							}
							break;
						case 3:
						{
							// In mode 3 the start value array3[0] is replaced by the first
							// succeeded channel when channel 0 itself failed detection.
							float num6 = array3[0];
							bool flag6 = list4.Contains(param.desenable[0]);
							for (int num7 = 1; num7 < param.desenable.Length; num7++)
							{
								if (!list4.Contains(param.desenable[num7]) && (flag6 || num6 < array3[num7]))
								{
									num6 = array3[num7];
									flag6 = false;
								}
							}
							for (int num8 = 0; num8 < param.desenable.Length; num8++)
							{
								if (list4.Contains(param.desenable[num8]))
								{
									array3[num8] = num6;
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
						List<float> list9 = new List<float>();
						for (int num9 = 0; num9 < param.desenable.Length; num9++)
						{
							if (list4.Contains(param.desenable[num9]))
							{
								list9.Add(array3[num9]);
							}
						}
						// array8 keeps the fallback heights of the failed channels in desenable
						// order, and the search path moves list3 to these heights.
						array8 = list9.ToArray();
						List<int> list16 = new List<int>();
						if (param.srate > 0f && param.cycle > 0)
						{
							for (int num10 = 0; num10 < param.desenable.Length; num10++)
							{
								// In the fallback path the volume check skips the failed channels,
								// whose surface was never measured.
								if (array5[num10] < param.srate && !list4.Contains(param.desenable[num10]))
								{
									list16.Add(param.desenable[num10]);
								}
							}
							if (list16.Count > 0)
							{
								hxResult.AlarmInfo = this.Language("液面探测体积阈值报错：探测失败位置：" + string.Join<int>(",", list16), "Liquid level detection volume threshold error：Failure to detect the location：" + string.Join<int>(",", list16));
								return hxResult;
							}
						}
						if (param.srate > 0f && param.cycle > 0 && !param.searchenable && (param.demove == 0 || param.architecture == 0))
						{
							float num11 = 0f;
							if (param.demove == 0 && param.architecture == 0)
							{
								num11 = ((param.xoffset > param.yoffset) ? param.yoffset : param.xoffset);
							}
							else if (param.demove == 0)
							{
								num11 = param.xoffset;
							}
							else
							{
								num11 = param.yoffset;
							}
							axisPosList.Clear();
							for (int num12 = 0; num12 < param.desenable.Length; num12++)
							{
								axisPosList.Add(new AxisPos(axisSet.TipsZ[param.desenable[num12] - 1], array3[num12] + num11));
							}
							if (!this.CheckTipPosIsInRange(axisPosList, hxResult, out hxResult)) return hxResult;
						}
						param.deszpos = array3;
					}
				}
				if (param.srate > 0f && param.cycle > 0)
				{
					for (int num13 = 0; num13 < param.cycle; num13++)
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
									flag3 = this._tipsComp.SetVelocity(source, param.aspiratespeed, 0f, 0f);
									if (!flag3)
									{
										hxResult.AlarmInfo = this.Language("枪速度设置失败", "Gun speed setting failed");
										return hxResult;
									}
									currentSpeed = param.aspiratespeed;
								}
								this.SetCurrentMoveAxisNames(source, true);
								flag3 = this._tipsComp.Aspirate(ref alarmCodes, source, Enumerable.ToArray<float>(Enumerable.Repeat<float>(param.srate, Enumerable.Count<string>(source2))), true, param.liquidfollow, param.followspeed, param.absoluteVolume, false, true);
								if (!flag3)
								{
									hxResult.AlarmInfo = this.Language("吸液失败", "aspiration fail");
									return hxResult;
								}
								if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
								if (currentSpeed != param.dispensespeed)
								{
									this.SetCurrentMoveAxisNames(null, true);
									flag3 = this._tipsComp.SetVelocity(source, param.dispensespeed, 0f, 0f);
									if (!flag3)
									{
										hxResult.AlarmInfo = this.Language("枪速度设置失败", "Gun speed setting failed");
										return hxResult;
									}
									currentSpeed = param.dispensespeed;
								}
								this.SetCurrentMoveAxisNames(null, true);
								flag3 = this._tipsComp.Dispense(ref alarmCodes, source, Enumerable.ToArray<float>(Enumerable.Repeat<float>(param.srate, Enumerable.Count<string>(source2))), true, param.liquidfollow, param.followspeed, param.absoluteVolume, null, false);
								if (!flag3)
								{
									hxResult.AlarmInfo = this.Language("排液失败", "Draining failure");
									return hxResult;
								}
								if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
							}
							else
							{
								this.SetCurrentMoveTipNames(list3, true);
								flag3 = this._tipsComp.MoveAbsZ(list3, array8, 100);
								if (!flag3)
								{
									hxResult.AlarmInfo = this.Language("移动到液面高度失败", "Failed to move to the liquid level height");
									return hxResult;
								}
								if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
								if (currentSpeed != param.aspiratespeed)
								{
									this.SetCurrentMoveTipNames(null, true);
									flag3 = this._tipsComp.SetVelocity(source, param.aspiratespeed, 0f, 0f);
									if (!flag3)
									{
										hxResult.AlarmInfo = this.Language("枪速度设置失败", "Gun speed setting failed");
										return hxResult;
									}
									currentSpeed = param.aspiratespeed;
								}
								// Under stop mode 1 the detected tips aspirate with following and
								// the bottomed tips without it, since no surface was found for
								// them.
								if (param.stop == 1)
								{
									this.SetCurrentMoveTipNames(list, true);
									flag3 = this._tipsComp.Aspirate(ref alarmCodes, list, Enumerable.ToArray<float>(Enumerable.Repeat<float>(param.srate, Enumerable.Count<string>(source2))), true, param.liquidfollow, param.followspeed, param.absoluteVolume, false, false);
									if (!flag3)
									{
										hxResult.AlarmInfo = this.Language("吸液失败", "aspiration fail");
										return hxResult;
									}
									if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
									this.SetCurrentMoveTipNames(list3, true);
									flag3 = this._tipsComp.Aspirate(ref alarmCodes, list3, Enumerable.ToArray<float>(Enumerable.Repeat<float>(param.srate, Enumerable.Count<string>(list3))), false, param.liquidfollow, param.followspeed, param.absoluteVolume, false, false);
									if (!flag3)
									{
										hxResult.AlarmInfo = this.Language("吸液失败", "aspiration fail");
										return hxResult;
									}
									if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
								}
								else
								{
									this.SetCurrentMoveTipNames(source, true);
									flag3 = this._tipsComp.Aspirate(ref alarmCodes, source, Enumerable.ToArray<float>(Enumerable.Repeat<float>(param.srate, Enumerable.Count<string>(source2))), true, param.liquidfollow, param.followspeed, param.absoluteVolume, false, false);
									if (!flag3)
									{
										hxResult.AlarmInfo = this.Language("吸液失败", "aspiration fail");
										return hxResult;
									}
									if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
								}
								if (currentSpeed != param.dispensespeed)
								{
									this.SetCurrentMoveTipNames(null, true);
									flag3 = this._tipsComp.SetVelocity(source, param.dispensespeed, 0f, 0f);
									if (!flag3)
									{
										hxResult.AlarmInfo = this.Language("枪速度设置失败", "Gun speed setting failed");
										return hxResult;
									}
									currentSpeed = param.dispensespeed;
								}
								if (param.stop == 1)
								{
									this.SetCurrentMoveTipNames(list, true);
									flag3 = this._tipsComp.Dispense(ref alarmCodes, list, Enumerable.ToArray<float>(Enumerable.Repeat<float>(param.srate, Enumerable.Count<string>(list))), param.searchenable, param.liquidfollow, param.followspeed, param.absoluteVolume, null, false);
									if (!flag3)
									{
										hxResult.AlarmInfo = this.Language("排液失败", "Draining failure");
										return hxResult;
									}
									if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
									this.SetCurrentMoveTipNames(list3, true);
									flag3 = this._tipsComp.Dispense(ref alarmCodes, list3, Enumerable.ToArray<float>(Enumerable.Repeat<float>(param.srate, Enumerable.Count<string>(list3))), false, param.liquidfollow, param.followspeed, param.absoluteVolume, null, false);
									if (!flag3)
									{
										hxResult.AlarmInfo = this.Language("排液失败", "Draining failure");
										return hxResult;
									}
									if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
								}
								else
								{
									this.SetCurrentMoveTipNames(source, true);
									flag3 = this._tipsComp.Dispense(ref alarmCodes, source, Enumerable.ToArray<float>(Enumerable.Repeat<float>(param.srate, Enumerable.Count<string>(source2))), param.searchenable, param.liquidfollow, param.followspeed, param.absoluteVolume, null, false);
									if (!flag3)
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
							// Before each cycle after the first, all tips are moved to the
							// aspirate height. Mode 1 is relative to the mix height, mode 2 sits
							// below the start Z, and any other mode is relative to the detected
							// surface. This move is skipped when both offsets and both modes are
							// equal. The first cycle aspirates wherever the tips already are.
							if (param.xoffset != 0f && (param.demove != param.architecture || param.xoffset != param.yoffset) && num13 != 0)
							{
								float[] source4;
								if (param.demove == 1)
								{
									source4 = mixZs.Select((float v) => v + param.xoffset).ToArray<float>();
								}
								else if (param.demove == 2)
								{
									source4 = array6.Select((float v) => v - param.xoffset).ToArray<float>();
								}
								else
								{
									// array3 is null when detection is off, so this mode assumes
									// detection was run.
									source4 = array3.Select((float v) => v + param.xoffset).ToArray<float>();
								}
								this.SetCurrentMoveTipNames(source, true);
								flag3 = this._tipsComp.MoveAbsZ(source, source4, 100);
								if (!flag3)
								{
									hxResult.AlarmInfo = this.Language("移动到液面高度失败", "Failed to move to the liquid level height");
									return hxResult;
								}
								if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
							}
							if (currentSpeed != param.aspiratespeed)
							{
								this.SetCurrentMoveAxisNames(null, true);
								flag3 = this._tipsComp.SetVelocity(source, param.aspiratespeed, 0f, 0f);
								if (!flag3)
								{
									hxResult.AlarmInfo = this.Language("枪速度设置失败", "Gun speed setting failed");
									return hxResult;
								}
								currentSpeed = param.aspiratespeed;
							}
							this.SetCurrentMoveAxisNames(source, true);
							flag3 = this._tipsComp.Aspirate(ref alarmCodes, source, Enumerable.ToArray<float>(Enumerable.Repeat<float>(param.srate, Enumerable.Count<string>(source2))), false, true);
							if (!flag3)
							{
								hxResult.AlarmInfo = this.Language("吸液失败", "aspiration fail");
								return hxResult;
							}
							if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
							if (param.yoffset != 0f && (param.demove != param.architecture || param.xoffset != param.yoffset))
							{
								float[] source3;
								if (param.architecture == 1)
								{
									source3 = mixZs.Select((float v) => v + param.yoffset).ToArray<float>();
								}
								else if (param.architecture == 2)
								{
									source3 = array6.Select((float v) => v - param.yoffset).ToArray<float>();
								}
								else
								{
									source3 = array3.Select((float v) => v + param.yoffset).ToArray<float>();
								}
								this.SetCurrentMoveTipNames(source, true);
								flag3 = this._tipsComp.MoveAbsZ(source, source3, 100);
								if (!flag3)
								{
									hxResult.AlarmInfo = this.Language("移动到液面高度失败...", "Failed to move to liquid level height...");
									return hxResult;
								}
								if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
							}
							if (currentSpeed != param.dispensespeed)
							{
								this.SetCurrentMoveAxisNames(null, true);
								flag3 = this._tipsComp.SetVelocity(source, param.dispensespeed, 0f, 0f);
								if (!flag3)
								{
									hxResult.AlarmInfo = this.Language("枪速度设置失败", "Gun speed setting failed");
									return hxResult;
								}
								currentSpeed = param.dispensespeed;
							}
							this.SetCurrentMoveTipNames(source, true);
							// Only the last cycle dispenses srate plus tip_calibration, which
							// empties the calibration volume aspirated earlier.
							flag3 = this._tipsComp.Dispense(ref alarmCodes, source, Enumerable.ToArray<float>(Enumerable.Repeat<float>((num13 < param.cycle - 1) ? param.srate : (param.srate + param.tip_calibration), Enumerable.Count<string>(source2))), null, false);
							if (!flag3)
							{
								hxResult.AlarmInfo = this.Language("排液失败", "Draining failure");
								return hxResult;
							}
							if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
						}
					}
				}
				this.SetCurrentMoveTipNames(source, true);
				// Every enabled tip returns to stipzpos, and only this final move decides success.
				flag3 = this._tipsComp.MoveAbsZ(source, Enumerable.ToArray<float>(Enumerable.Repeat<float>(param.stipzpos, Enumerable.Count<string>(source))), 100);
				if (!flag3)
				{
					hxResult.AlarmInfo = this.Language("移动吸头到吸液位失败", "Failed to move the suction head to the suction level");
					return hxResult;
				}
				hxResult.Result = (flag3 ? ResultType.Success : ResultType.Fail);
				if (flag3) hxResult.AlarmCode = AlarmCodeType.None;
				return hxResult;
			}
			catch (Exception ex)
			{
				hxResult.AlarmInfo = ex.ToString();
				return hxResult;
			}
			finally
			{
				// Cancelling before the wait lets MonitorMix end. Exceptions from the wait are
				// swallowed so they cannot replace the returned result.
				cancellationTokenSource.Cancel();
				try
				{
					if (task != null)
					{
						task.Wait();
					}
				}
				catch (Exception)
				{
				}
				this.SetCurrentCmd(this.Language("混匀执行完成", "Mix finish") + JsonConvert.SerializeObject(hxResult));
			}
		}
	}
}
