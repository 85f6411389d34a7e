/*
 * Runs one glue-dispensing cycle on a T200 arm inside a single method. It first checks machine
 * state and parameters, then plans target positions and checks them against the axis ranges. After
 * that it drives the Z, Zb, A and B axes through the tip check, calibration, aspiration and
 * dispensing, and ends by raising Z to a return height. Each hardware call returns a bool, and any
 * false result, or a pending interrupt reported by CheckAndResponseInterruptSignal, stops the
 * method early with an alarm text. A background task running HomeAxisListenException starts before
 * the first motion, and the finally block stops it and raises a status message on every exit path.
 */
using DriverLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    /// <summary>
    /// 推头T200实体类
    /// </summary>
    public partial class MachineT200 : MachineBase
    {

        #region 点胶 + DispenseMParam param+

        /// <summary>
        /// NoInlining stops the JIT from inlining this method into its callers, so Dispense always
        /// keeps its own stack frame.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override HxResult Dispense(DispenseMParam param)
        {
            // Every early return only fills AlarmInfo on this object. Result and AlarmCode are set
            // only on the success path near the end, and the finally block publishes whatever
            // state the object holds.
            HxResult result = new HxResult();
            bool hasTips = false;
            bool chkResult = false;
            AlarmCodeType alarmCode = default(AlarmCodeType);
            // homeTask and cts stay null when the method returns before the background task
            // starts, and the finally block must cope with that.
            Task homeTask = null;
            SetLanguage();
            CancellationTokenSource cts = null;
            // This is a static field shared through MachineBase. Resetting it to None before any
            // motion means an interrupt left from an earlier call is cleared before this run's
            // interrupt checks.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            try
            {
                #region 01 初步判定硬件状况是否适合开始进行点胶任务

                // The guards run in a fixed order (connected, initialized, homed, not in emergency
                // stop), so the alarm reports the first failing condition only.
                if (!Connected)//设备未连接
                {
                    result.AlarmInfo = GetConnectInfo();//机械手未连接
                    return result;
                }
                if (!isInitialize)//设备未初始化
                {
                    result.AlarmInfo = Str005_MachineNotInit;//设备未初始化
                    return result;
                }
                if (!isHome)//设备未回零
                {
                    result.AlarmInfo = StrG_AxisNotHome;//设备未改零
                    return result;
                }
                if (isEMGStop)//设备急停状态不得执行单点滴胶
                {
                    result.AlarmInfo = Str011_MachineInEMGState;//设备处于急停状态
                    return result;
                }

                // FindIndex returns -1 when ArmId is missing, so j becomes 0; otherwise j is a
                // 1-based arm number. For example, ArmIds {3,5} with ArmId 5 gives j = 2.
                int j = ArmIds.FindIndex((int t) => t == param.ArmId) + 1;
                AxisSet axSet = _axesComp.GetArm(j);
                // An arm number larger than ArmNum is rejected even when GetArm returned a set.
                if (axSet == null || j > ArmNum)//机械手不存在
                {
                    result.AlarmInfo = Str025_AxisSetAbnormal;//轴组异常
                    return result;
                }

                float posX = 0;
                float posY = 0;
                float posZ = 0;
                // First throws InvalidOperationException when no current position matches the Z
                // axis name. The catch block below turns that into AlarmInfo.
                float curZ = AxesPosManager.Current.First(t => t.AxisName.Equals(axSet.Z)).AxisPos;
                //单点滴胶的目标坐标最上方不会高于Z轴当前坐标
                if (!DispensePosBase.IsNoDispenseRange(param))
                {
                    // posX and posY only feed the alarm text below. posZ is the safe Z height that
                    // the range check compares.
                    posX += DispensePosHelper.GetXOffSet(param);
                    posY -= DispensePosHelper.GetYOffSet(param);

                    posZ += DispensePosHelper.GetZSetSafe(param);
                    // The safe Z target may sit at most 1 unit above the current Z. For example,
                    // current Z 10 with safe Z 11.5 gives 1.5 and is rejected, while 10.8 passes.
                    if (posZ - curZ > 1)
                    {
                        result.AlarmInfo = Str381_3DCodinate + Str020_SkipLimit + ":(" + posX + "," + posY + "," + posZ + ")";//目标点设置不能超出
                        return result;
                    }
                }

                // The dispense delay must not exceed the preparation delay.
                if (param.GetDispenseDelayTime() > param.GetPreparationDelayTime())//吸针等待时间不能长于预留时间
                {
                    result.AlarmInfo = Str396_AspirateWaitNotLongerThanAspirateUpZRemainTime;//吸针等待时间不能长于预留时间
                    return result;
                }
                // All three velocities must be positive because they are later cast to int and
                // used as move speeds.
                if (param.GetAspirateDownVelocity() <= 0 || param.GetPreparationVelocity() <= 0 || param.GetReturnVelocity() <= 0)//对各轴速度进行检测
                {
                    result.AlarmInfo = Str397_AxisSpeedModify + ":" + param.GetAspirateDownVelocity() + "," + param.GetPreparationVelocity() + "," + param.GetReturnVelocity();//轴速度不得为0,请修改
                    return result;
                }
                // && binds tighter than ||, so this fails when both the pre-aspirate and aspirate
                // volumes are zero or less, or when the dispense volume is zero or less. For
                // example, pre 0, aspirate 2, dispense 1 passes, while pre 0, aspirate 0, dispense
                // 1 fails.
                if (param.GetPreAspirateVolumn() <= 0 && param.GetAspirateVolumn() <= 0 || param.GetDispenseVolumn() <= 0)//点胶体积参数设置
                {
                    result.AlarmInfo = Str398_SetDispenseSpaceAndVolumnMorThan0;//点胶点与吸点体积参数必须大于0
                    return result;
                }
                // This fails when there is a single dot with a non-positive spacing or dot volume,
                // or when EyeNum is 2 with a non-positive pre-aspirate volume.
                if (param.GetDotNum() == 1 && (param.GetDotSpace() <= 0 || param.GetDotVolumn() <= 0) || param.GetEyeNum() == 2 && param.GetPreAspirateVolumn() <= 0)//多点参数设置
                {
                    result.AlarmInfo = Str398_SetDispenseSpaceAndVolumnMorThan0;//点胶点与吸点体积参数必须大于0
                    return result;
                }
                #endregion

                #region 02 规划移动路径，检测各点位是否有效
                // These targets are collected only so their ranges can be checked in one call
                // before any axis moves. An out-of-range value therefore aborts the cycle while
                // the hardware is still idle.
                List<AxisPos> listPos = new List<AxisPos>();
                // 01 移动到 吸针high 高度
                listPos.Add(new AxisPos(axSet.Z, param.GetPreparationHeight()));

                // 02 机械手移动到 Yb 轴上的安全Y位置
                listPos.Add(new AxisPos(axSet.B, param.GetSafeB()));

                // 03 机械手移动到 Xa 轴的吸针点位
                listPos.Add(new AxisPos(axSet.A, param.GetMaterialX()));

                // 04 机械手移动到 Yb轴的吸针点位
                listPos.Add(new AxisPos(axSet.B, param.GetMaterialY()));

                // 05 机械手移动到 Z轴 量针高度
                listPos.Add(new AxisPos(axSet.Z, param.GetEtalonHeight()));

                // 06 机械手移动到 Z轴点胶开始
                listPos.Add(new AxisPos(axSet.Z, param.GetDispenseZ()));

                //07 点胶点容积判断
                if (param.GetDotNum() == 1 && param.GetDotVolumn() > 0 && param.GetDotSpace() > 0)
                {
                    // For BDirection 1 the planned B target is DispenseY + DotSpace, and for 2 it
                    // is DispenseY - DotSpace. For example, 40 and 2 give 42 or 38. Any other
                    // direction adds no entry here.
                    if (param.GetBDirection() == 1)//正向单方向
                        listPos.Add(new AxisPos(axSet.B, param.GetDispenseY() + param.GetDotSpace()));
                    else if (param.GetBDirection() == 2)//负向单方向
                        listPos.Add(new AxisPos(axSet.B, param.GetDispenseY() - param.GetDotSpace()));

                    if (param.GetADirection() == 1)//正向单方向
                        listPos.Add(new AxisPos(axSet.B, param.GetDispenseY() + param.GetDotSpace()));
                    else if (param.GetADirection() == 2)//负向单方向
                        listPos.Add(new AxisPos(axSet.B, param.GetDispenseY() - param.GetDotSpace()));
                }

                float safeZ; //安全Z轴
                // maxReturnZ stays 0 when IsMustDispenseY is true, so the final return move then
                // goes to Z = 0.
                float maxReturnZ = 0;
                if (!param.IsMustDispenseY())
                {
                    // The return height is the safe Z, plus the jump offset when jumping is
                    // enabled. For example, safe 5 and jump 2 give 7.
                    safeZ = DispensePosHelper.GetZSetSafe(param);//续接点的安全Z轴为当前Z轴，未开启续接点，安全Z轴为0
                    if (param.IsDispenseJump())
                        safeZ += DispensePosHelper.GetZSetJumpSafe(param);
                    maxReturnZ = safeZ;
                    listPos.Add(new AxisPos(axSet.Z, maxReturnZ));
                }

                // The helper receives result and hands it back through out, so any alarm it writes
                // ends up in the returned object.
                if (!CheckAxisPosIsInRange(listPos, result, out result)) return result;

                #endregion

                #region 03 开始执行单点滴胶任务具体动作

                #region 01 检测吸针座是否有吸针
                // hasTips is filled through ref. Both a failed sensor read and a read that finds
                // no tip give the same sensor alarm.
                chkResult = _tipsComp.CheckTipMound(axSet.Z, true, ref hasTips);
                if (!chkResult || !hasTips)
                {
                    result.AlarmInfo = Str323_P3DCare3DSensorAbnormal;//吸针座3D传感器异常 
                    return result;
                }
                #endregion

                #region 02 开辟并启动线程运行单独Home活动，监听取消框异常
                // The token is passed to StartNew, which only prevents the task from starting if
                // it is cancelled first. Stopping a running task is left to StopHomeAction and
                // ThreadMgr.Stop in the finally block.
                cts = new CancellationTokenSource();
                homeTask = Task.Factory.StartNew(() => HomeAxisListenException(), cts.Token);
                #endregion

                #region 03 先移动到Z轴参考位置
                SetCurrentMoveAxisNames(new string[] { axSet.Z });
                posZ = AxesPosManager.Current.First(t => t.AxisName.Equals(axSet.Z)).AxisPos;
                // Z moves to the preparation height only when it is currently above it by more
                // than 0.01. For example, Z 20 with height 15 moves, and Z 15.005 stays put.
                if (posZ > param.GetPreparationHeight() && Math.Abs(posZ - param.GetPreparationHeight()) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { axSet.Z });
                    chkResult = _axesComp.MoveAbsZ(axSet.Z, param.GetPreparationHeight(), 100, true);
                    if (!chkResult)
                    {
                        result.AlarmInfo = Str019_AxesInterference;  //轴组多轴干涉
                        return result;
                    }
                    // After each successful move the interrupt state is checked, so an external
                    // stop takes effect between motions rather than in the middle of one.
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                #region 确保Zb轴当前位置不比吸针位置高
                // Zb is driven to 0 whenever it reads above 0.01. When posZ > 0 the Math.Abs term
                // equals posZ, so the condition is simply posZ > 0.01.
                posZ = AxesPosManager.Current.First(t => t.AxisName.Equals(axSet.Zb)).AxisPos;
                if (posZ > 0 && Math.Abs(posZ) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { axSet.Zb });
                    chkResult = _axesComp.MoveAbsZ(axSet.Zb, 0, 100, true);
                    if (!chkResult)
                    {
                        result.AlarmInfo = Str019_AxesInterference;  //轴组多轴干涉
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                #endregion

                // A and B move together to the material point at fixed speed 100. They move only
                // after both Z axes have been handled above.
                SetCurrentMoveAxisNames(new string[] { axSet.A, axSet.B });//同时移动a与b方向
                chkResult = _axesComp.MoveAbsXY(axSet.A, axSet.B, param.GetMaterialX(), param.GetMaterialY(), 100, true);
                if (!chkResult)
                {
                    result.AlarmInfo = Str020_SkipLimit; //设置值超出限位
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                SetCurrentMoveAxisNames(new string[] { axSet.Z });//z轴移动到量针高度
                // The cast truncates the velocity, so 12.7 becomes speed 12. Values below 1 would
                // become 0 even though the guard above accepted them.
                chkResult = _axesComp.MoveAbsZ(axSet.Z, param.GetEtalonHeight(), (int)param.GetPreparationVelocity(), true);//z轴移动到量针高度
                if (!chkResult)
                {
                    result.AlarmInfo = Str380_EtalonZMoveFailing;    //量针Z轴到量针点失败
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                #endregion

                #region 步骤04 校针动作
                // Calibration runs at the etalon Z with the configured velocity and pressure,
                // before any liquid is handled.
                chkResult = _tipsComp.CheckATip(axSet.Z, param.GetEtalonZ(), param.GetEtalonVelocity(), param.GetEtalonPressure());
                if (!chkResult)
                {
                    result.AlarmInfo = "校针失败！";
                    return result;
                }
                #endregion

                #region 步骤05 机械手移动到吸针点 

                SetCurrentMoveAxisNames(new string[] { axSet.Z });//z轴移动到吸针高度
                // Z drops to the aspirate-down height at the aspirate-down velocity before the
                // pre-aspirate step.
                chkResult = _axesComp.MoveAbsZ(axSet.Z, param.GetAspirateDownZ(), (int)param.GetAspirateDownVelocity(), true);//z轴移动到吸针高度
                if (!chkResult)
                {
                    result.AlarmInfo = "移动到吸棉球提前吸针（A2f）失败";
                    return result;
                }

                #region 以下动作会出针
                // The two serial I/O items are queued around the dispense call: the pre-aspirate
                // delay before it and the pre-aspirate speed after it.
                _serialPortComp.EnqueueSerialPortIo(param.PreAspirateDelayTime());
                chkResult = _tipsComp.Dispense(ref alarmCode, axSet.Z, param.GetAspirateDownZ(), 0, false);
                if (!chkResult)
                {
                    result.AlarmInfo = "机械手A2f提前吸针失败";
                    return result;
                }
                _serialPortComp.EnqueueSerialPortIo(param.PreAspirateSpeed());
                #endregion

                // This interrupt check covers both the Z move and the pre-aspirate dispense above
                // it.
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                #endregion

                #region Step07吸棉球准备点胶

                // This uses the same single-dot condition as the path planning, so the moves here
                // run only when those planned points were range-checked.
                if (param.GetDotNum() == 1 && param.GetDotVolumn() > 0 && param.GetDotSpace() > 0)
                {
                    SetCurrentMoveAxisNames(new string[] { axSet.Z });
                    // A BDirection other than 1 or 2 aborts with an alarm here, whereas the path
                    // planning simply skipped it.
                    if (param.GetBDirection() == 1)
                        chkResult = _axesComp.MoveAbsZ(axSet.Z, param.GetDispenseY() + param.GetDotSpace(), (int)param.GetAspirateDownVelocity(), true);
                    else if (param.GetBDirection() == 2)
                        chkResult = _axesComp.MoveAbsZ(axSet.Z, param.GetDispenseY() - param.GetDotSpace(), (int)param.GetAspirateDownVelocity(), true);
                    else
                    {
                        result.AlarmInfo = "点胶点移动到吸点时，B方向检测丢失！";
                        return result;
                    }

                    if (!chkResult)
                    {
                        result.AlarmInfo = "点胶点移动到吸点时失败！";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    if (param.GetADirection() == 1)
                        chkResult = _axesComp.MoveAbsZ(axSet.Z, param.GetDispenseY() + param.GetDotSpace(), (int)param.GetAspirateDownVelocity(), true);
                    else if (param.GetADirection() == 2)
                        chkResult = _axesComp.MoveAbsZ(axSet.Z, param.GetDispenseY() - param.GetDotSpace(), (int)param.GetAspirateDownVelocity(), true);
                    else
                    {
                        result.AlarmInfo = "点胶点移动到吸点时，A方向检测丢失！";
                        return result;
                    }
                    if (!chkResult)
                    {
                        result.AlarmInfo = "滴胶电机A移动到吸点时失败！";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                // tipVolume remembers the last tip offset used for calibration, so CheckATip is
                // repeated only when the offset changes. For example, B and A offsets of 0.5
                // calibrate once, and an offset of 0 at the start skips calibration.
                float tipVolume = 0;
                if (param.GetDotNum() == 1 && param.GetDotVolumn() > 0 && param.GetDotSpace() > 0)
                {
                    // The loop runs GetDotNum times, which is 1 inside this branch, so it makes a
                    // single pass with i equal to 0.
                    for (int i = 0; i < param.GetDotNum(); i++)
                    {
                        // The B move needs a non-zero B volume. On the first pass the i == 0 term
                        // makes the move happen whenever BVolumn is non-zero.
                        if (param.GetBVolumn() != 0 && (param.GetBDirection() != param.GetADirection() || param.GetBVolumn() != param.GetAVolumn() || i == 0))
                        {
                            SetCurrentMoveAxisNames(new string[] { axSet.Z });
                            if (param.GetBDirection() == 1)
                                chkResult = _axesComp.MoveAbsZ(axSet.Z, param.GetDispenseY() + param.GetBVolumn(), (int)param.GetAspirateDownVelocity(), true);
                            else if (param.GetBDirection() == 2)
                                chkResult = _axesComp.MoveAbsZ(axSet.Z, param.GetDispenseY() - param.GetBVolumn(), (int)param.GetAspirateDownVelocity(), true);
                            else
                            {
                                result.AlarmInfo = "点胶参数错误";
                                return result;
                            }

                            if (!chkResult)
                            {
                                result.AlarmInfo = "滴胶电机B移动到吸点时失败！"; //滴胶电机（b轴）到达吸针点时失败
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        // The calibration height is the etalon Z plus the B tip offset. For
                        // example, 10 and 0.3 give 10.3.
                        if (tipVolume != param.GetBTipVolume())
                        {
                            chkResult = _tipsComp.CheckATip(axSet.Z, param.GetEtalonZ() + param.GetBTipVolume(), param.GetEtalonVelocity(), param.GetEtalonPressure());
                            if (!chkResult)
                            {
                                result.AlarmInfo = "校针失败！";
                                return result;
                            }
                            tipVolume = param.GetBTipVolume();
                        }

                        // Aspiration happens between the B-side and A-side positioning.
                        chkResult = _tipsComp.Aspirate(ref alarmCode, axSet.Z, param.GetAspirateDownZ(), false, true);

                        if (!chkResult)
                        {
                            result.AlarmInfo = "机械手Z轴到达吸针点开始吸针失败"; //机械手Z轴到达吸针点开始吸针失败                    
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                        // The A move is skipped when A has the same direction and volume as B,
                        // because the target DispenseY ± volume would equal the B position that Z
                        // already reached.
                        if (param.GetAVolumn() != 0 && (param.GetADirection() != param.GetBDirection() || param.GetAVolumn() != param.GetBVolumn()))
                        {
                            SetCurrentMoveAxisNames(new string[] { axSet.Z });
                            if (param.GetADirection() == 1)
                                chkResult = _axesComp.MoveAbsZ(axSet.Z, param.GetDispenseY() + param.GetAVolumn(), (int)param.GetAspirateDownVelocity(), true);
                            else if (param.GetADirection() == 2)
                                chkResult = _axesComp.MoveAbsZ(axSet.Z, param.GetDispenseY() - param.GetAVolumn(), (int)param.GetAspirateDownVelocity(), true);
                            else
                            {
                                result.AlarmInfo = "点胶参数错误";
                                return result;
                            }
                            if (!chkResult)
                            {
                                result.AlarmInfo = "滴胶电机A移动到吸点时失败！";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        if (tipVolume != param.GetATipVolume())
                        {
                            chkResult = _tipsComp.CheckATip(axSet.Z, param.GetEtalonZ() + param.GetATipVolume(), param.GetEtalonVelocity(), param.GetEtalonPressure());
                            if (!chkResult)
                            {
                                result.AlarmInfo = "校针失败！";
                                return result;
                            }
                            tipVolume = param.GetATipVolume();
                        }

                        // Dispensing uses the configured dispense volume, after both sides are
                        // positioned and calibrated.
                        chkResult = _tipsComp.Dispense(ref alarmCode, axSet.Z, param.GetDispenseVolumn(), 0, false);
                        if (!chkResult)
                        {
                            result.AlarmInfo = "寻找滴胶点失败"; //滴胶电机（b轴）到达滴胶点时失败
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    //抬Z轴，将胶体推回吸针
                    chkResult = _tipsComp.CheckATip(axSet.Z, param.GetEtalonZ(), param.GetEtalonVelocity(), param.GetEtalonPressure());
                    // This final calibration at the plain etalon Z runs after the loop, and its
                    // failure aborts before the return moves.
                    if (!chkResult)
                    {
                        result.AlarmInfo = "校针失败！";
                        return result;
                    }
                }
                #endregion

                #region Step08：机械手移动到滴胶第一个点，点胶点
                // In this mode Z goes to DispenseZ minus the eject offset, and a back-and-forth
                // stroke on A or B follows, chosen by the dispense direction.
                if (param.IsMustDispenseY())
                {
                    SetCurrentMoveAxisNames(new string[] { axSet.Z });
                    chkResult = _axesComp.MoveAbsZ(axSet.Z, param.GetDispenseZ() - param.GetEjectTipPosZ(), (int)param.GetReturnVelocity(), true);
                    if (!chkResult)
                    {
                        result.AlarmInfo = "续接点Z轴抬升失败"; //续接点Z轴抬升失败 
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    // Directions 1 and 2 stroke the A axis, and 3 and 4 stroke the B axis, each
                    // outward then inward. A value outside 1 to 4 matches no case, so no stroke is
                    // made and no alarm is set.
                    switch (param.GetDispenseDirection())
                    {
                        case 1:
                            SetCurrentMoveAxisNames(new string[] { axSet.A });
                            // Both targets are absolute and equal in size with opposite signs. For
                            // example, distance 3 moves to +3, queues the dispense delay, then
                            // moves to -3.
                            chkResult = _axesComp.MoveAbsA(axSet.A, param.GetDistanceDispenseOut(), (int)param.GetReturnVelocity(), true);//续接点靠内
                            if (!chkResult)
                            {
                                result.AlarmInfo = "续接点靠内X轴移动失败"; //续接点靠内X轴移动失败
                                return result;
                            }
                            _serialPortComp.EnqueueSerialPortIo(param.DispenseDelayTime());
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                            SetCurrentMoveAxisNames(new string[] { axSet.A });
                            chkResult = _axesComp.MoveAbsA(axSet.A, -(param.GetDistanceDispenseOut()), (int)param.GetReturnVelocity(), true);//续接点靠内
                            if (!chkResult)
                            {
                                result.AlarmInfo = "续接点靠内X轴移动失败"; //续接点靠内X轴移动失败
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            break;
                        // Case 2 mirrors case 1 with the signs swapped: it goes to the negative
                        // position first, then the positive one.
                        case 2:
                            SetCurrentMoveAxisNames(new string[] { axSet.A });
                            chkResult = _axesComp.MoveAbsA(axSet.A, -(param.GetDistanceDispenseOut()), (int)param.GetReturnVelocity(), true);//续接点靠内
                            if (!chkResult)
                            {
                                result.AlarmInfo = "续接点靠内X轴移动失败"; //续接点靠内X轴移动失败
                                return result;
                            }
                            _serialPortComp.EnqueueSerialPortIo(param.DispenseDelayTime());
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                            SetCurrentMoveAxisNames(new string[] { axSet.A });
                            chkResult = _axesComp.MoveAbsA(axSet.A, param.GetDistanceDispenseOut(), (int)param.GetReturnVelocity(), true);//续接点靠内
                            if (!chkResult)
                            {
                                result.AlarmInfo = "续接点靠内X轴移动失败"; //续接点靠内X轴移动失败
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            break;
                        // Cases 3 and 4 pass the B axis name to MoveAbsA, so the same call drives
                        // whichever axis it is given.
                        case 3:
                            SetCurrentMoveAxisNames(new string[] { axSet.B });
                            chkResult = _axesComp.MoveAbsA(axSet.B, param.GetDistanceDispenseOut(), (int)param.GetReturnVelocity(), true);//续接点靠内
                            if (!chkResult)
                            {
                                result.AlarmInfo = "续接点靠内Y轴移动失败"; //续接点靠内Y轴移动失败
                                return result;
                            }
                            _serialPortComp.EnqueueSerialPortIo(param.DispenseDelayTime());
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                            SetCurrentMoveAxisNames(new string[] { axSet.B });
                            chkResult = _axesComp.MoveAbsA(axSet.B, -(param.GetDistanceDispenseOut()), (int)param.GetReturnVelocity(), true);//续接点靠内
                            if (!chkResult)
                            {
                                result.AlarmInfo = "续接点靠内Y轴移动失败"; //续接点靠内Y轴移动失败
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            break;
                        // Case 4 mirrors case 3 with the signs swapped, starting on the negative
                        // side.
                        case 4:
                            SetCurrentMoveAxisNames(new string[] { axSet.B });
                            chkResult = _axesComp.MoveAbsA(axSet.B, -(param.GetDistanceDispenseOut()), (int)param.GetReturnVelocity(), true);//续接点靠内
                            if (!chkResult)
                            {
                                result.AlarmInfo = "续接点靠内Y轴移动失败"; //续接点靠内Y轴移动失败
                                return result;
                            }
                            _serialPortComp.EnqueueSerialPortIo(param.DispenseDelayTime());
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                            SetCurrentMoveAxisNames(new string[] { axSet.B });
                            chkResult = _axesComp.MoveAbsA(axSet.B, param.GetDistanceDispenseOut(), (int)param.GetReturnVelocity(), true);//续接点靠内
                            if (!chkResult)
                            {
                                result.AlarmInfo = "续接点靠内Y轴移动失败"; //续接点靠内Y轴移动失败
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            break;
                    }
                }
                #endregion

                #region 02 回到安全Z位置和安全坐标
                SetCurrentMoveAxisNames(new string[] { axSet.Z });
                // The return height is maxReturnZ: the safe or jump height planned earlier, or 0
                // in the IsMustDispenseY mode.
                chkResult = _axesComp.MoveAbsZ(axSet.Z, maxReturnZ, (int)param.GetReturnVelocity(), true);
                if (!chkResult)
                {
                    result.AlarmInfo = Str019_AxesInterference; //轴组多轴干涉
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                #endregion
                #endregion

                // chkResult holds the outcome of the final return move, which would already have
                // returned on failure. Reaching this line therefore gives Success with MachineYes.
                result.Result = chkResult ? ResultType.Success : ResultType.Fail;

                if (chkResult)
                    result.AlarmCode = YesNoAlarmCode.MachineYes;//无错
                return result;
            }
            catch (Exception ex)
            {
                // Any exception, such as First finding no matching axis, becomes the full
                // exception text in AlarmInfo. Result is not set here.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // The finally block runs after early returns too, so the home listener is stopped
                // even on an alarm. cts may still be null here when the method returned before the
                // task was created.
                StopHomeAction(cts);
                try
                {
                    // Errors while stopping the task are swallowed, so a failed stop cannot
                    // replace the result or skip the status message below.
                    if (homeTask != null)
                        ThreadMgr.Stop(homeTask);
                }
                catch (Exception) { }
                // Every exit raises the status message with the final result, including validation
                // failures, exceptions and success.
                EventManager.RaiseOnMessage(MessageLib.MLType.DrvToAppStatus, DrvInfoLib.DriverInfoCategory.AxisSet, this, result);
            }
        }

        #endregion
    }
}
