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
    public partial class MachineBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult Aspirate(AspirateMParamSH param)
        {
            #region 初始化
            SetLanguage();

            // 返回值定义
            HxResult result = new HxResult()
            {
                Information = $"命令：Aspirate 的执行结果为忙！{param}",
                Result = ResultType.Fail
            };

            bool stepOk = false;
            bool isValid = false;

            Task taskSafeCheck = null;

            CancellationTokenSource cts = new CancellationTokenSource();

            // 中断信号
            currentInterruptCammand = InterruptCammand.None;

            {
                string jsonParam = JsonConvert.SerializeObject(param);
#if has_debug
#else
                WriteLog($"机器人开始执行命令:Aspirate\n{jsonParam} ");
#endif

                // 将 Json 转为 对象
                param = JsonConvert.DeserializeObject<AspirateMParamSH>(jsonParam);
            }
            #endregion

            try
            {
                #region 状态检查
                switch (Model)
                {
                    case ModelType.Choice_SH:
                        break;
                    default:
                        result.AlarmInfo =
                            GetAlarmMsg("NotSupportCommand");
                        return result;
                }

                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                // 没有执行初始化
                if (!isInitialize)
                {
                    result.AlarmInfo = GetInitInfo();
                    return result;
                }

                // 没有回归原点，退出
                if (!isHome)
                {
                    result.AlarmInfo = GetHomeInfo();
                    return result;
                }

                // 急停已触发
                if (isEMGStop)
                {
                    result.AlarmInfo = GetEmergencyInfo();
                    return result;
                }

                // 最终确定 Arm Id
                var armIndex = this.ArmIds.FindIndex(a => a == param.armId) + 1;
                AxisSet axisSet = this._axesComp.GetAxisSetById(armIndex);

                if (axisSet == null || armIndex > ArmNum)
                {
                    result.AlarmInfo = $"没有找到和 ArmId 对应的 ArmName";
                    return result;
                }

                if (param.AspirateZ > param.Zoffset[0])
                {
                    result.AlarmInfo = $"安全高度AspirateZ不能大于物料对应检查高度xPos";
                    return result;
                }

                if (param.pipettingLength[0] < 0 || param.circleVol < 0 || param.AspirationBackMel < 0 || param.liquidLoading < 0)
                {
                    result.AlarmInfo = $"吸液高度xPos，液位偏移量Zoffset，液位加载量liquidLoading和离开高度awayDistance不能小于0";
                    return result;
                }

                if ((param.isCircle || param.isAspirationBack) && (param.isCheckPreLiquid || param.isCounting))
                {
                    result.AlarmInfo = $"使能是否检查预检液或者是否吸液计数,不能同时使能二次吸液reTry和防撞容量报警reTeach";
                    return result;
                }

                if (param.tabIndex == null || param.tabIndex.Length == 0)
                {
                    result.AlarmInfo = $"{result.Information}-tabIndex 需要一个非空值";
                    return result;
                }

                if (param.pipettingLengthMin < 9)
                {
                    result.AlarmInfo = $"{result.Information}-允许最小吸液量应该大于9.0";
                    return result;
                }

                if (param.tabIndex.Length != param.pipettingLength.Length || param.tabIndex.Length != param.Zoffset.Length)
                {
                    result.AlarmInfo = $"{result.Information}-tabIndex xPos Zoffset 数组需要一致";
                    return result;
                }

                param.tipNum = param.tabIndex.Length;

                if (param.velMax <= 0 || param.acc <= 0 || param.dec <= 0)
                {
                    result.AlarmInfo = $"{result.Information}-速度参数的值应该大于等于 0，检查枪头带相关工艺速度过慢";
                    return result;
                }

                if (param.LQZSpeed <= 0 || param.liquidLoadingSpeed <= 0 || (param.isTipCheck && param.tipCheckSpeed <= 0))
                {
                    result.AlarmInfo = $"{result.Information}-抽吸液元动作速度参数的值应该大于0";
                    return result;
                }

                #endregion

                #region -----准备动作-----

                #region 计算枪头带 高度信息
                Point3D pointXY = new Point3D(
                                      param.xPos,
                                      param.yPos,
                                      param.Zoffset[0],
                                      0);

                // 枪头带的移动参考点，改为各 Index Z 轴的最高点，筛出来，转为数组
                Point3D[] tipsPosArray = param.tabIndex.Select(a =>
                 this._tipsComp.GetAxisById(this._axesComp.Tips[a - 1]) is HXTip tip ?
                 pointXY + tip.PipMountOffset + tip.PipMountList.Max<float>()
                 : pointXY).ToArray();

                param.tipsPosZAvg = tipsPosArray.Select(a => a.Z).Average();
                param.tipsPosZFirst = tipsPosArray[0].Z;
                param.tipsPosZ = tipsPosArray.Select(a => a.Z).ToArray();

                WriteLog(
                    $"01 [计算枪头带 高度信息]→[完成]\n" +
                    JsonConvert.SerializeObject(param)
                    );

                Point3D pointTcXY = new Point3D(
                                                    param.xPos,
                                                    param.yPos,
                                                    param.tipCheckZ,
                                                    0);

                Point3D[] checkTcPos = param.tabIndex.Select(a =>
                      this._tipsComp.GetAxisById(this._axesComp.Tips[a - 1]) is HXTip tip ?
                      pointTcXY + tip.PipMountOffset + tip.PipMountList.Max<float>()
                      : pointTcXY).ToArray();

                float[] checkWithPipHeight = checkTcPos.Select(a => a.Z).ToArray();

                Point3D pointTc2XY = new Point3D(
                                                    param.xPos,
                                                    param.yPos,
                                                    param.tipCheckZ2,
                                                    0);

                Point3D[] checkTc2Pos = param.tabIndex.Select(a =>
                      this._tipsComp.GetAxisById(this._axesComp.Tips[a - 1]) is HXTip tip ?
                      pointTc2XY + tip.PipMountOffset + tip.PipMountList.Max<float>()
                      : pointTc2XY).ToArray();

                float[] checkWithPipHeight2 = checkTc2Pos.Select(a => a.Z).ToArray();
                #endregion

                #region 吸液量检查
                float currentZOffsetLiquidLoad = param.pipettingLength[0];
                if (param.isCircle) currentZOffsetLiquidLoad += param.circleVol;
                if (param.isAspirationBack) currentZOffsetLiquidLoad += param.AspirationBackMel;
                if (param.isCheckPreLiquid) currentZOffsetLiquidLoad += param.preLiquidLength;
                if (param.isCounting) currentZOffsetLiquidLoad += param.countingLengthMax;

                HXTip currentTip = this._tipsComp.GetAxisById(axisSet.Tips[param.tabIndex[0] - 1]) as HXTip;
                if (currentZOffsetLiquidLoad > currentTip.MaxLength)
                {
                    result.AlarmInfo = $"吸液量过大，在执行预检、吸液计数、液位加载时，需检查枪头{currentTip.Name}持有枪头的下表面为{currentZOffsetLiquidLoad}mm高度下的执行效果";

                    return result;
                }

                currentZOffsetLiquidLoad = param.isCircle ? param.circleVol + param.liquidLoading : param.liquidLoading;
                if (currentZOffsetLiquidLoad > currentTip.MaxLength)
                {
                    result.AlarmInfo = $"液位加载量过大，枪头{currentTip.Name}的液位加载量为{param.liquidLoading}";

                    return result;
                }
                #endregion

                #region 检查目标位置是否在范围内
                float tipXbeforeWork = 0, tipYbeforeWork = 0;
                List<AxisPos> currentPosCheckTube = new List<AxisPos>();
                currentPosCheckTube.Add(new AxisPos(axisSet.X, param.xPos));
                currentPosCheckTube.Add(new AxisPos(axisSet.Y, param.yPos));
                if (param.isTipCheck)
                {
                    switch (param.tipCheckX)
                    {
                        case 1:
                            tipXbeforeWork = param.xPos + param.tipY;
                            currentPosCheckTube.Add(new AxisPos(axisSet.X, tipXbeforeWork));
                            break;
                        case 2:
                            tipXbeforeWork = param.xPos - param.tipY;
                            currentPosCheckTube.Add(new AxisPos(axisSet.X, tipXbeforeWork));
                            break;
                        case 3:
                            tipYbeforeWork = param.yPos + param.tipY;
                            currentPosCheckTube.Add(new AxisPos(axisSet.Y, tipYbeforeWork));
                            break;
                        case 4:
                            tipYbeforeWork = param.yPos - param.tipY;
                            currentPosCheckTube.Add(new AxisPos(axisSet.Y, tipYbeforeWork));
                            break;
                        default:
                            break;
                    }
                }
                if (!CheckAxisPosIsInRange(currentPosCheckTube, result, out result)) return result;

                currentPosCheckTube.Clear();
                currentPosCheckTube.Add(new AxisPos(axisSet.TipZAxes[param.tabIndex[0] - 1], param.AspirateZ));
                currentPosCheckTube.Add(new AxisPos(axisSet.TipZAxes[param.tabIndex[0] - 1], param.Zoffset[0]));

                if (param.liquidType == 1) currentPosCheckTube.Add(new AxisPos(axisSet.TipZAxes[param.tabIndex[0] - 1], param.tipCheckZ + param.awayDistance));
                else if (param.liquidType == 2) currentPosCheckTube.Add(new AxisPos(axisSet.TipZAxes[param.tabIndex[0] - 1], param.tipCheckZ2 - param.awayDistance));

                if (param.liquidLoadingMode == 1) currentPosCheckTube.Add(new AxisPos(axisSet.TipZAxes[param.tabIndex[0] - 1], param.tipCheckZ + param.distance));
                else if (param.liquidLoadingMode == 2) currentPosCheckTube.Add(new AxisPos(axisSet.TipZAxes[param.tabIndex[0] - 1], param.tipCheckZ2 - param.distance));

                if (!CheckTipPosIsInRange(currentPosCheckTube, result, out result)) return result;
                #endregion

                #region 检查枪头带是否已经装载
                string[] strAxisNames = param.tabIndex.Select(a =>
                                              axisSet.Tips[a - 1]
                                          ).ToArray();

                stepOk = _tipsComp.CheckTipMound(
                    strAxisNames,
                    true,
                    out isValid,
                    out List<string> msgList);

                if (!stepOk || !isValid)
                {
                    result.AlarmInfo =
                        $"枪头带没有装载就执行Aspirate," +
                        string.Join(",", msgList);

                    return result;
                }

                taskSafeCheck = Task.Factory.StartNew(
                        CheckTipAxisInDangerPos,
                        cts.Token);
                #endregion

                #region 注射模块 移动到安全高度
                IEnumerable<string> sTipsAxis = param.tabIndex.Select(a =>
                    this._tipsComp.GetAxisById(axisSet.Tips[a - 1])).Select(a => a.Name);

                List<HXAxis> lsTipsInArm =
                    axisSet.TipZAxes.Select(axisName =>
                        this._axesComp.GetAxisById(axisName)).ToList();

                var lsTipsInArmAvailble =
                    lsTipsInArm.FindAll(a => a.IsAvailbleInDevice);

                var sAvaliableAxis =
                    lsTipsInArmAvailble.Select(a => a.Name);

                bool canMove = false;
                List<int> limitList = null;
                bool needMoveXY = false;
                float[] limitArray = null;

                if (lsTipsInArmAvailble.Count() > 0)
                {
                    _tipsComp.CheckSafeMoveZ(
                                    sAvaliableAxis,
                                    Enumerable.Repeat(param.AspirateZ, lsTipsInArmAvailble.Count()).ToArray(),
                                    out canMove, out limitList, out needMoveXY, out limitArray);

                    if (canMove)
                    {
                        SetCurrentMoveTipNames(sAvaliableAxis, true);
                        stepOk = _tipsComp.MoveAbsZ(
                            sAvaliableAxis,
                            Enumerable.Repeat(param.AspirateZ, lsTipsInArmAvailble.Count()).ToArray(),
                            100);
                    }
                    else
                    {
                        SetCurrentMoveTipNames(axisSet.Tips, true);
                        stepOk = _tipsComp.MoveAbsZ(
                            axisSet.Tips,
                            Enumerable.Repeat(param.AspirateZ, axisSet.Tips.Count()).ToArray(),
                            100);
                    }

                    if (!stepOk)
                    {
                        result.AlarmInfo = $"移动枪头带失败";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                #endregion

                #region 夹爪避让
                if (Model == ModelType.X1 || Model == ModelType.Choice || Model == ModelType.Choice_SH)
                {
                    HXAxis gripperRotateAxis = _grippersComp.Axes.First(a => a.Name == axisSet.GripperRotate);
                    float gripperRotatePos = gripperRotateAxis.Position;
                    float armZPos = _axesComp.Axes.First(a => a.Name == axisSet.Z).Position;
                    if (armZPos > 0 && Math.Abs(armZPos) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisSet.Z }, true);
                        stepOk = _axesComp.MoveAxisAbs(axisSet.Z, 0f, 100, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = $"移动Z轴到原点失败";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    float gripperZPos = _axesComp.Axes.First(a => a.Name == axisSet.GripperZ).Position;
                    HXGripper gripper = _grippersComp.GetAxisById(axisSet.Gripper) as HXGripper;
                    if (param.xPos > gripper.SafeX)
                    {
                        if (!isGriped)
                        {
                            stepOk = _grippersComp.CheckObjectInHand(axisSet.Gripper, false, out isValid, true);
                            if (stepOk && isValid)
                            {
                                HXAxis gripperClampAxis = _grippersComp.Axes.First(a => a.Name == axisSet.GripperClamp);
                                if (Math.Abs(gripperClampAxis.Position) > 0.1)
                                {
                                    SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.GripperClamp }, true);
                                    stepOk = _grippersComp.MoveClampAbs(axisSet.Gripper, 0f, 100, 30f, 10);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = $"夹爪松开失败";
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }
                            }
                        }

                        if (Math.Abs(gripperZPos - gripper.SafeZ) > 0.01)
                        {
                            SetCurrentMoveAxisNames(new string[] { axisSet.GripperZ }, true);
                            stepOk = _axesComp.MoveAxisAbs(axisSet.GripperZ, gripper.SafeZ, 100, true, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = $"移动夹爪到避让位置失败";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        if (Math.Abs(gripperRotatePos - gripper.SafeRotate) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.GripperRotate }, true);
                            stepOk = _grippersComp.MoveRotateAbs(axisSet.Gripper, gripper.SafeRotate, 100, 0f, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = $"旋转夹爪到避让位置失败";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }
                }
                #endregion

                #region 移动枪头座到指定高度
                float mountPos = param.pipettingLengthMin;
                float currentMountPos = _tipsComp.GetAxisById(axisSet.TipBase).Position;
                if (Math.Abs(currentMountPos - mountPos) > 0.01)
                {
                    stepOk = _tipsComp.MoveTipBaseAbs(mountPos, 100);
                    if (!stepOk)
                    {
                        result.AlarmInfo = $"移动枪头座到指定高度失败";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                #endregion

                #endregion

                #region -----吸液操作-----

                #region 移动XY到注射枪头的位置
                // 主体轴移动
                SetCurrentMoveAxisNames(new string[]
                {
                    axisSet.X, axisSet.Y
                }, true);

                bool moveResult = _axesComp.MoveAxisAbsXY(
                    axisSet.X,
                    axisSet.Y,
                    param.xPos,
                    param.yPos,
                    100, true);

                if (!moveResult)
                {
                    result.AlarmInfo =
                        $"切枪-移动XY失败";
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                #endregion

                #region 设置速度，循环回吸
                SetCurrentMoveAxisNames(null, true);
                stepOk = _tipsComp.SetVelocity(
                    strAxisNames,
                    param.velMax,
                    param.acc,
                    param.dec);

                if (!stepOk)
                {
                    result.AlarmInfo = $"{result.AlarmInfo}-注射模块吸液动作，设置速度失败";
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;    //指令下达之后检查

                AlarmCodeType[] tipsResultAspira;

                if (param.isCircle && param.circleVol > 0)
                {
                    SetCurrentMoveAxisNames(null, true);
                    stepOk = _tipsComp.Aspirate(
                        out tipsResultAspira,
                        strAxisNames,
                        Enumerable.Repeat(param.circleVol, sTipsAxis.Count()).ToArray(),
                        false, true);

                    if (!stepOk)
                    {
                        result.AlarmInfo = $"循环回吸液量失败";
                        return result;
                    }
                    WaitDelay(param.circleDelay);
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                #endregion

                float safeDistance = 20.0f;

                if (param.isReTeach)
                {
                    result.AlarmInfo = GetAlarmMsg("NotSupportCommand");
                    return result;
                }

                #region 注射模块移动到吸液高度
                float[] finalPos = param.Zoffset;

                if (param.liquidType == 1)
                    finalPos = param.isLiquidLoading && param.liquidLoading > 0 && param.reTry > 0
                        ? Enumerable.Repeat(param.tipCheckZ + param.awayDistance, sTipsAxis.Count()).ToArray()
                        : param.Zoffset;
                else if (param.liquidType == 2)
                    finalPos = param.isLiquidLoading && param.liquidLoading > 0 && param.reTry > 0
                        ? Enumerable.Repeat(param.tipCheckZ2 - param.awayDistance, sTipsAxis.Count()).ToArray()
                        : param.Zoffset;
                else if (param.isLiquidLoading && param.liquidLoading > 0 && param.reTry > 0)
                {
                    result.AlarmInfo = GetAlarmMsg("NotSupportCommand");
                    return result;
                }

                // 吸液 移动到 指定高度处
                this._tipsComp.CheckSafeMoveZ(
                    strAxisNames, finalPos,
                    out canMove, out limitList, out needMoveXY, out limitArray);
                if (canMove)
                {
                    SetCurrentMoveTipNames(strAxisNames, true);
                    stepOk = _tipsComp.MoveAbsZ(
                        strAxisNames,
                        finalPos,
                        (int)param.LQZSpeed);
                }
                else if (needMoveXY)
                {
                    SetCurrentMoveTipNames(axisSet.Tips, true);
                    stepOk = _tipsComp.MoveAbsZ(
                        axisSet.Tips,
                        limitArray.Select(a => a - safeDistance).ToArray(),
                        100);
                    if (!stepOk)
                    {
                        result.AlarmInfo = $"注射模块吸液动作移动注射模块失败";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    SetCurrentMoveTipNames(strAxisNames, true);
                    stepOk = _tipsComp.MoveAbsZ(
                        strAxisNames,
                        limitArray,
                        (int)param.LQZSpeed);
                }
                else
                {
                    result.AlarmInfo = $"注射模块吸液动作移动注射模块失败,{result.Information}";
                    return result;
                }
                if (!stepOk)
                {
                    result.AlarmInfo = $"注射模块吸液动作移动注射模块失败";
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;    //指令下达之后检查

                // 根据是否回吸液设置回吸液量
                float current_VelMax_Checking = 0;

                #endregion

                #region 执行 二次吸液 的次数
                if (param.isLiquidLoading
                    && param.liquidLoading > 0
                    && param.reTry > 0)
                {

                    for (int reTryIndex = 0; reTryIndex < param.reTry; reTryIndex++)
                    {
                        #region 移动到离开高度
                        if (param.awayDistance != 0 &&
                            !(
                                (param.liquidType == param.liquidLoadingMode) &&
                                (param.awayDistance == param.distance)
                            )
                            && reTryIndex != 0)
                        {
                            float[] checkFinalPos = param.Zoffset;
                            if (param.liquidType == 1)
                                checkFinalPos = checkWithPipHeight.Select(a => a + param.awayDistance).ToArray();
                            else if (param.liquidType == 2)
                                checkFinalPos = checkWithPipHeight2.Select(a => a - param.awayDistance).ToArray();
                            else
                            {
                                result.AlarmInfo = GetAlarmMsg("NotSupportCommand");
                                return result;
                            }

                            _tipsComp.CheckSafeMoveZ(
                                strAxisNames,
                                checkFinalPos,
                                out canMove, out limitList, out needMoveXY, out limitArray);
                            if (canMove)
                            {
                                SetCurrentMoveTipNames(strAxisNames, true);
                                stepOk = _tipsComp.MoveAbsZ(
                                    strAxisNames,
                                    checkFinalPos,
                                    100);
                            }
                            else if (needMoveXY)
                            {
                                SetCurrentMoveTipNames(axisSet.Tips, true);
                                stepOk = _tipsComp.MoveAbsZ(
                                    axisSet.Tips,
                                    limitArray,
                                    100);
                            }
                            else
                            {
                                result.AlarmInfo = $"注射模块吸液动作移动注射模块失败,{result.Information}";
                                return result;
                            }

                            if (!stepOk)
                            {
                                result.AlarmInfo = $"注射模块吸液动作移动注射模块失败";
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        #endregion

                        if (current_VelMax_Checking != param.velMax1)
                        {
                            SetCurrentMoveAxisNames(null, true);
                            stepOk = _tipsComp.SetVelocity(
                                strAxisNames,
                                param.velMax1,
                                0f,
                                0f);
                            if (!stepOk)
                            {
                                result.AlarmInfo = $"{result.AlarmInfo}-枪头吸液动作，复位设置速度失败";
                                return result;
                            }
                            current_VelMax_Checking = param.velMax1;
                        }
                        SetCurrentMoveAxisNames(strAxisNames, true);
                        stepOk = _tipsComp.Aspirate(
                            out tipsResultAspira,
                            strAxisNames,
                            Enumerable.Repeat(param.liquidLoading, sTipsAxis.Count()).ToArray(),
                            false, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = $"枪头吸液动作，移动注射模块枪头失败";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;    //指令下达之后检查

                        #region 移动到液位加载高度
                        if (param.distance != 0 &&
                            !(
                                (param.liquidType == param.liquidLoadingMode) &&
                                (param.awayDistance == param.distance)
                            ))
                        {
                            float[] checkFinalPos = param.Zoffset;
                            if (param.liquidLoadingMode == 1)
                                checkFinalPos = checkWithPipHeight.Select(a => a + param.distance).ToArray();
                            else if (param.liquidLoadingMode == 2)
                                checkFinalPos = checkWithPipHeight2.Select(a => a - param.distance).ToArray();
                            else
                            {
                                result.AlarmInfo = GetAlarmMsg("NotSupportCommand");
                                return result;
                            }

                            _tipsComp.CheckSafeMoveZ(
                                                strAxisNames,
                                                checkFinalPos,
                                                out canMove, out limitList, out needMoveXY, out limitArray);
                            if (canMove)
                            {
                                SetCurrentMoveTipNames(strAxisNames, true);
                                stepOk = _tipsComp.MoveAbsZ(
                                    strAxisNames,
                                    checkFinalPos,
                                    100);
                            }
                            else if (needMoveXY)
                            {
                                SetCurrentMoveTipNames(axisSet.Tips, true);
                                stepOk = _tipsComp.MoveAbsZ(
                                    axisSet.Tips,
                                    limitArray,
                                    100);
                            }
                            else
                            {
                                result.AlarmInfo = $"注射模块吸液动作移动注射模块失败,{result.Information}";
                                return result;
                            }

                            if (!stepOk)
                            {
                                result.AlarmInfo = $"执行檢查气泡-移動枪头失败_2";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;    //指令下达之后检查
                        }
                        #endregion

                        if (current_VelMax_Checking != param.velMax)
                        {
                            SetCurrentMoveAxisNames(null, true);
                            stepOk = _tipsComp.SetVelocity(
                                strAxisNames,
                                param.velMax,
                                0f,
                                0f);
                            if (!stepOk)
                            {
                                result.AlarmInfo = $"{result.AlarmInfo}-枪头吸液动作，复位设置速度失败";
                                return result;
                            }
                            current_VelMax_Checking = param.velMax;
                        }
                        SetCurrentMoveAxisNames(null, true);
                        stepOk = _tipsComp.Dispense(
                            out tipsResultAspira,
                            strAxisNames,
                            Enumerable.Repeat(param.liquidLoading, sTipsAxis.Count()).ToArray(),
                            null, false);

                        if (!stepOk)
                        {
                            result.AlarmInfo = $"枪头排液动作，移动注射模块枪头失败";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;    //指令下达之后检查
                    }

                    SetCurrentMoveAxisNames(null, true);
                    stepOk = _tipsComp.SetVelocity(
                       strAxisNames,
                       param.velMax,
                       param.acc,
                       param.dec);

                    if (!stepOk)
                    {
                        result.AlarmInfo = $"{result.AlarmInfo}-注射模块吸液动作，设置速度失败";
                        return result;
                    }
                }

                #endregion

                #region 执行预检，计数
                List<string> sAxisNameTipsCheck = new List<string>();
                List<float> lsAspiraVolTipsCheck = new List<float>();
                float cummulativePreAndCounting = 0;
                if (param.isCheckPreLiquid && param.preLiquidLength > 0) cummulativePreAndCounting += param.preLiquidLength;
                if (param.isCounting && param.countingLengthMax > 0) cummulativePreAndCounting += param.countingLengthMax;
                for (int m = 0; m < param.tabIndex.Length; m++)
                {
                    if (param.pipettingLength[m] + cummulativePreAndCounting > 0)
                    {
                        sAxisNameTipsCheck.Add(axisSet.Tips[param.tabIndex[m] - 1]);
                        lsAspiraVolTipsCheck.Add(param.pipettingLength[m] + cummulativePreAndCounting);
                    }
                }
                if (sAxisNameTipsCheck != null && sAxisNameTipsCheck.Count() > 0)
                {
                    _tipsComp.CheckSafeMoveZ(
                                            strAxisNames,
                                            param.Zoffset,
                                            out canMove, out limitList, out needMoveXY, out limitArray);
                    if (canMove)
                    {
                        SetCurrentMoveTipNames(strAxisNames, true);
                        stepOk = _tipsComp.MoveAbsZ(
                            strAxisNames,
                            param.Zoffset,
                            (int)param.LQZSpeed);
                    }
                    else if (needMoveXY)
                    {
                        SetCurrentMoveTipNames(axisSet.Tips, true);
                        stepOk = _tipsComp.MoveAbsZ(
                            axisSet.Tips,
                            limitArray,
                            (int)param.LQZSpeed);
                    }
                    else
                    {
                        result.AlarmInfo = $"注射模块吸液动作移动注射模块失败,{result.Information}";
                        return result;
                    }
                    if (!stepOk)
                    {
                        result.AlarmInfo = $"注射模块吸液动作移动注射模块失败";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    SetCurrentMoveAxisNames(null, true);
                    stepOk = _tipsComp.Aspirate(
                        out tipsResultAspira,
                        sAxisNameTipsCheck,
                        lsAspiraVolTipsCheck.ToArray(),
                        false, true);
                    if (!stepOk)
                    {
                        result.AlarmInfo = $"枪头吸液动作，移动注射模块枪头失败";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    WaitDelay(param.preLiquidDelay);
                }

                #endregion

                #region 吸液计数后排出
                if (param.isCounting && param.countingLengthMax > 0)
                {
                    _tipsComp.CheckSafeMoveZ(
                       strAxisNames,
                       param.Zoffset.Select(a => a - param.countingHeight).ToArray(),
                       out canMove, out limitList, out needMoveXY, out limitArray);
                    if (canMove)
                    {
                        SetCurrentMoveTipNames(strAxisNames, true);
                        stepOk = _tipsComp.MoveAbsZ(
                           strAxisNames,
                           param.Zoffset.Select(a => a - param.countingHeight).ToArray(),
                           param.tipCheckSpeed);
                    }
                    else if (needMoveXY)
                    {
                        SetCurrentMoveTipNames(axisSet.Tips, true);
                        stepOk = _tipsComp.MoveAbsZ(
                            axisSet.Tips,
                            limitArray,
                            param.tipCheckSpeed);
                    }
                    else
                    {
                        result.AlarmInfo = $"枪头移动至指定高度失败,{result.Information}";
                        return result;
                    }

                    if (!stepOk)
                    {
                        result.AlarmInfo = $"枪头移动至指定高度失败";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    SetCurrentMoveAxisNames(null, true);
                    stepOk = _tipsComp.Dispense(
                        out tipsResultAspira,
                        strAxisNames,
                        Enumerable.Repeat(param.countingLengthMax, sTipsAxis.Count()).ToArray(),
                        null, false);
                    if (!stepOk)
                    {
                        result.AlarmInfo = $"枪头排液动作，移动注射模块枪头失败";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                #endregion

                #region 枪头检查时的抖动动作
                if (param.isTipCheck)
                {
                    _tipsComp.CheckSafeMoveZ(
                       strAxisNames,
                       param.Zoffset.Select(a => a - param.tipCheckHeight).ToArray(),
                       out canMove, out limitList, out needMoveXY, out limitArray);
                    if (canMove)
                    {
                        SetCurrentMoveTipNames(strAxisNames, true);
                        stepOk = _tipsComp.MoveAbsZ(
                           strAxisNames,
                           param.Zoffset.Select(a => a - param.tipCheckHeight).ToArray(),
                           param.tipCheckSpeed);
                    }
                    else if (needMoveXY)
                    {
                        SetCurrentMoveTipNames(axisSet.Tips, true);
                        stepOk = _tipsComp.MoveAbsZ(
                            axisSet.Tips,
                            limitArray,
                            param.tipCheckSpeed);
                    }
                    else
                    {
                        result.AlarmInfo = $"枪头移动至指定高度失败,{result.Information}";
                        return result;
                    }

                    if (!stepOk)
                    {
                        result.AlarmInfo = $"枪头移动至指定高度失败";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    switch (param.tipCheckX)
                    {
                        case 1:
                            SetCurrentMoveAxisNames(new string[] { axisSet.X }, true);
                            moveResult = _axesComp.MoveAxisRel(axisSet.X, param.tipY, param.tipCheckSpeed, true);
                            if (!moveResult)
                            {
                                result.AlarmInfo = $"枪头检查-X轴移动失败";
                                return result;
                            }
                            WaitDelay(param.tipCheckDelay);
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                            // 复位
                            SetCurrentMoveAxisNames(new string[] { axisSet.X }, true);
                            moveResult = _axesComp.MoveAxisRel(axisSet.X, -param.tipY, param.tipCheckSpeed, true);
                            if (!moveResult)
                            {
                                result.AlarmInfo = $"枪头检查-X轴复位失败";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            break;
                        case 2:
                            SetCurrentMoveAxisNames(new string[] { axisSet.X }, true);
                            moveResult = _axesComp.MoveAxisRel(axisSet.X, -param.tipY, param.tipCheckSpeed, true);
                            if (!moveResult)
                            {
                                result.AlarmInfo = $"枪头检查-X轴移动失败";
                                return result;
                            }
                            WaitDelay(param.tipCheckDelay);
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                            // 复位
                            SetCurrentMoveAxisNames(new string[] { axisSet.X }, true);
                            moveResult = _axesComp.MoveAxisRel(axisSet.X, param.tipY, param.tipCheckSpeed, true);
                            if (!moveResult)
                            {
                                result.AlarmInfo = $"枪头检查-X轴复位失败";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            break;
                        case 3:
                            SetCurrentMoveAxisNames(new string[] { axisSet.Y }, true);
                            moveResult = _axesComp.MoveAxisRel(axisSet.Y, param.tipY, param.tipCheckSpeed, true);
                            if (!moveResult)
                            {
                                result.AlarmInfo = $"枪头检查-Y轴移动失败";
                                return result;
                            }
                            WaitDelay(param.tipCheckDelay);
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                            // 复位
                            SetCurrentMoveAxisNames(new string[] { axisSet.Y }, true);
                            moveResult = _axesComp.MoveAxisRel(axisSet.Y, -param.tipY, param.tipCheckSpeed, true);
                            if (!moveResult)
                            {
                                result.AlarmInfo = $"枪头检查-Y轴复位失败";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            break;
                        case 4:
                            SetCurrentMoveAxisNames(new string[] { axisSet.Y }, true);
                            moveResult = _axesComp.MoveAxisRel(axisSet.Y, -param.tipY, param.tipCheckSpeed, true);
                            if (!moveResult)
                            {
                                result.AlarmInfo = $"枪头检查-Y轴移动失败";
                                return result;
                            }
                            WaitDelay(param.tipCheckDelay);
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                            // 复位
                            SetCurrentMoveAxisNames(new string[] { axisSet.Y }, true);
                            moveResult = _axesComp.MoveAxisRel(axisSet.Y, param.tipY, param.tipCheckSpeed, true);
                            if (!moveResult)
                            {
                                result.AlarmInfo = $"枪头检查-Y轴复位失败";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            break;
                    }
                }
                #endregion

                #region 枪头复位到安全高度
                _tipsComp.CheckSafeMoveZ(
                    strAxisNames,
                    Enumerable.Repeat(param.AspirateZ, strAxisNames.Count()).ToArray(),
                    out canMove, out limitList, out needMoveXY, out limitArray);
                if (canMove)
                {
                    SetCurrentMoveTipNames(strAxisNames, true);
                    stepOk = _tipsComp.MoveAbsZ(
                        strAxisNames,
                        Enumerable.Repeat(param.AspirateZ, strAxisNames.Count()).ToArray(),
                        100);
                }
                else if (needMoveXY)
                {
                    SetCurrentMoveTipNames(axisSet.Tips, true);
                    stepOk = _tipsComp.MoveAbsZ(
                        axisSet.Tips,
                        Enumerable.Repeat(param.AspirateZ, axisSet.Tips.Length).ToArray(),
                        100);
                }
                else
                {
                    result.AlarmInfo = $"移动枪头带失败";
                    return result;
                }

                if (!stepOk)
                {
                    result.AlarmInfo = $"移动枪头带失败";
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                #endregion

                // 执行吸液回吸 Aspiration Vol
                if (param.isAspirationBack && param.AspirationBackMel > 0)
                {
                    SetCurrentMoveAxisNames(null, true);
                    stepOk = _tipsComp.Aspirate(
                        out tipsResultAspira,
                        strAxisNames,
                        Enumerable.Repeat(param.AspirationBackMel, sTipsAxis.Count()).ToArray(),
                        false, true);
                    if (!stepOk)
                    {
                        result.AlarmInfo = $"回吸液量失败";
                        return result;
                    }
                    WaitDelay(param.aspirationBackDelay);

                    // 安全性检查
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                #endregion

                result.Result = stepOk ? ResultType.Success : ResultType.Fail;
                if (stepOk) result.AlarmCode = AlarmCodeType.No_Alarm;

                return result;
            }
            catch (Exception e)
            {
                result.AlarmInfo = e.ToString();
                return result;
            }
            finally
            {
                ReleaseToken(cts);

                try
                {
                    if (taskSafeCheck != null)
                    {
                        TaskFinishNicely(taskSafeCheck);
                    }
                }
                catch (Exception) { }

#if has_debug
#else
                WriteLog($"机器人结束执行命令:Aspirate \n{JsonConvert.SerializeObject(result)} ");
#endif
            }
        }
    }
}
