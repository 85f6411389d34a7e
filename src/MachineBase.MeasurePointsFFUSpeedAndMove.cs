/*
 * Builds grids of relative measurement points on a pallet, sets the FFU speed through the support
 * component, and drives one arm's X/Y axis pair to an absolute target. Each command method calls
 * SetLanguage, creates an HxResult preset to Fail, logs its input, and then runs guard checks in a
 * fixed order; any failed guard returns early with AlarmInfo set, and only the path that passes
 * every step sets Success. The Move variants start a TaskWorking task bound to a cancellation
 * source before calling GoABS. Their finally blocks cancel and dispose that task, and every exit,
 * including an exception, logs the result as JSON.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DriverManager;
using DriverLibrary;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Runtime.CompilerServices;

namespace DriverLib.Engine
{
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {
        /// <summary>计算扫描点位, 以相对值为主，返回一个点位集合</summary>
        /// <param name="rows">扫描行数</param>
        /// <param name="cols">扫描列数</param>
        /// <param name="marginLeft">左侧边距</param>
        /// <param name="marginTop">顶侧边距</param>
        /// <param name="offsetX">X向跨距</param>
        /// <param name="offsetY">Y向跨距</param>
        /// <param name="palletWidth">整片的宽度</param>
        /// <param name="palletHeight">整片的高度</param>
        /// <returns>返回点位集合</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual List<Point> GetMeasurePoint(int rows, int cols, float marginLeft, float marginTop,
            float offsetX, float offsetY, float palletWidth = 128, float palletHeight = 85)
        {
            // The guard checks only the last column and last row, because the grid grows by a
            // fixed offset from the margin. For example, cols=3, offsetX=20 and marginLeft=10 put
            // the far X at 2*20+10=50, which fits within 128. No right or bottom margin is
            // subtracted, so points may reach the pallet edge exactly.
            if ((cols - 1) * offsetX + marginLeft > palletWidth || (rows - 1) * offsetY + marginTop > palletHeight)
            {
                // Callers get null rather than an empty list when the grid overflows, so they must
                // test for null before iterating.
                return null;
            }

            List<Point> result = new List<Point>();
            // Points are added row by row, with X varying fastest. With rows=2, cols=3, margins
            // (10,5) and offsets (20,30), the order is
            // (10,5),(30,5),(50,5),(10,35),(30,35),(50,35). Zero rows or columns gives an empty
            // list.
            for (int j = 0; j < rows; j++)
            {
                for (int i = 0; i < cols; i++)
                {
                    result.Add(new Point() { X = offsetX * i + marginLeft, Y = offsetY * j + marginTop });
                }
            }

            return result;
        }

        /// <summary>计算扫描点位, 以相对值为主，返回一个点位集合</summary>
        /// <param name="rows">扫描行数</param>
        /// <param name="cols">扫描列数</param>
        /// <param name="marginLR">基板左右间隔边距</param>
        /// <param name="marginTB">基板上下间隔边距</param>
        /// <param name="palletWidth">基板宽度</param>
        /// <param name="palletHeight">基板高度</param>
        /// <returns>返回点位集合</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual List<Point> GetMeasurePoint(int rows, int cols, float marginLR = 10, float marginTB = 10,
            float palletWidth = 128, float palletHeight = 85)
        {
            // A call with exactly six arguments binds to this overload, because C# prefers the
            // candidate that needs no default values filled in.
            List<Point> result = new List<Point>();
            // The usable width is split into cols equal cells. With the defaults 128 and 10 and
            // cols=4, offsetX=(128-20)/4=27.
            float offsetX = (palletWidth - marginLR * 2) / cols;
            // With the default height 85, margin 10 and rows=3, offsetY=(85-20)/3≈21.67. If rows
            // or cols is 0, the division yields infinity, but the matching loop then never runs
            // and the list stays empty.
            float offsetY = (palletHeight - marginTB * 2) / rows;
            for (int j = 0; j < rows; j++)
            {
                for (int i = 0; i < cols; i++)
                {
                    // The 0.5 shift places each point at the centre of its cell rather than on the
                    // cell edge. With offsetX=27 and marginLR=10, the columns fall at X=23.5,
                    // 50.5, 77.5 and 104.5, which is symmetric inside the margins.
                    result.Add(new Point() { X = offsetX * (i + 0.5f) + marginLR, Y = offsetY * (j + 0.5f) + marginTB });
                }
            }

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult FFUSpeed(int speed)
        {
            string logStr;
            SetLanguage();
            // The result starts as Fail, so every early return below reports failure unless the
            // final success line is reached.
            HxResult result = new HxResult() { Information = $"{Str("FFU_Speed:")} {speed}", Result = ResultType.Fail };
            logStr = $"{Str("FFU_Speed:")} {speed}";
            Logger.Info(logStr);
            try
            {
                // The command is accepted only for the Choice and Choice_SH models; any other
                // model returns before the hardware is touched.
                if (Model != ModelType.Choice && Model != ModelType.Choice_SH)
                {
                    result.AlarmInfo = Str("換型機種!當前機種不支持此指令FFUSpeed");
                    return result;
                }

                // A null _supportsComp is reported as the machine not being initialized, so this
                // check must stay ahead of the IsRun call below.
                if (_supportsComp == null)
                {
                    result.AlarmInfo = Str("机台尚未初始化过");
                    return result;
                }

                if (_supportsComp == null || !_supportsComp.IsRun())
                {
                    // AlarmInfo carries the component's own connection text, so the caller sees
                    // why the support component is not running.
                    result.AlarmInfo = $"{Str("运动控制卡:")}{Str("支撑组件")} {_supportsComp.GetConnectInfo()}";
                    return result;
                }

                bool succ;
                // The range 0 to 100 is inclusive, and a value outside it is rejected without
                // anything being sent. FFUDO's boolean reply decides between the send-failure
                // alarm and success.
                if (speed >= 0 && speed <= 100)
                    succ = _supportsComp.FFUDO(1, speed);
                else
                {
                    result.AlarmInfo = Str("输入速度错误");
                    return result;
                }

                if (!succ)
                {
                    result.AlarmInfo = Str("设置发送失败");
                    return result;
                }

                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, goes into AlarmInfo; the
                // method never lets an exception escape to the caller.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // The finally block runs on every return path, so the final JSON of the result is
                // logged exactly once per call, whatever the outcome.
                logStr = $"{Str("LogWrite:")}{Environment.NewLine}{result.JsonString()}";
                Logger.Info(logStr);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult Move(float x, float y)
        {
            string logStr;
            SetLanguage();
            HxResult result = new HxResult();
            result.Information = $"{Str("目标坐标无效")} : {Str("输入点位")}:{Environment.NewLine}x = {x}, {Environment.NewLine}y = {y}";
            result.Result = ResultType.Fail;
            // isStop starts true and is overwritten only by GoABS, so its false value is the one
            // signal used for a failed motion.
            bool isStop = true;
            Task task = null;
            System.Threading.CancellationTokenSource cts = new System.Threading.CancellationTokenSource();
            // The interrupt command is cleared on every call, even one that later fails a guard,
            // so a previous interrupt state does not carry into this move.
            currentInterruptCammand = InterruptCammand.None;
            logStr = $"{Str("准备移动到：")} x={x}, y={y}";
            Logger.Info(logStr);
            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                if (!isInitialize)
                {
                    result.AlarmInfo = Str("机台尚未初始化过");
                    return result;
                }

                if (isEMGStop)
                {
                    result.AlarmInfo = Str("EMG急停已触发");
                    return result;
                }

                // This overload always moves the axis group at index 1. The armId overload below
                // maps an arm id to its group instead.
                var axisSet = _axesComp.GetAxisByIndex(1);
                //条件检测
                if (axisSet == null)
                {
                    result.AlarmInfo = Str("要执行的轴组不存在！");
                    return result;
                }

                List<AxisPos> axes = new List<AxisPos>();
                axes.Add(new AxisPos(axisSet.XName, x));
                axes.Add(new AxisPos(axisSet.YName, y));
                // The range check receives the result and hands it back through the out parameter,
                // so any alarm text it writes is what gets returned and logged.
                if (!this.CheckAxisPosIsInRange(axes, result, out result))
                {
                    return result;
                }

                // The worker task starts before the motion command and shares the token from cts.
                // The finally block cancels that token once GoABS has returned or failed.
                task = Task.Factory.StartNew(() => TaskWorking(cts.Token), cts.Token);
                // The two axis names are recorded as the current moving axes just before GoABS is
                // issued.
                this.SetCurrentMoveAxisNames(new[] { axisSet.XName, axisSet.YName }, true);
                isStop = _axesComp.GoABS(axisSet.XName, axisSet.YName, x, y, 100, true);
                if (!isStop)
                {
                    result.AlarmInfo = Str("所有轴组停止动作失败");
                    return result;
                }

                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception ex)
            {
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Cancellation happens first so that TaskWorking can observe the token before the
                // task is disposed.
                Tools.CancelTokenSourceSafe(cts);
                try
                {
                    if (task != null)
                    {
                        // Task.Dispose throws if the task has not reached a completed state, and
                        // the empty catch absorbs this so the result log below still runs.
                        task.Dispose();
                        task = null;
                    }
                }
                catch (Exception)
                {
                }

                logStr = $"{Str("LogWrite:")}{Environment.NewLine}{result.JsonString()}";
                Logger.Info(logStr);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult Move(float x, float y, int armId)
        {
            SetLanguage();
            HxResult result = new HxResult();
            result.Information = $"{Str("目标坐标无效")} : {Str("输入点位")}:{Environment.NewLine}x = {x}, {Environment.NewLine}y = {y}";
            result.Result = ResultType.Fail;
            bool isStop = true;
            Task task = null;
            System.Threading.CancellationTokenSource cts = new System.Threading.CancellationTokenSource();
            currentInterruptCammand = InterruptCammand.None;
            string logStr = $"LogWrite:{Environment.NewLine}{Str("准备移动到")} x={x}, y={y}, armId={armId}";
            Logger.Info(logStr);
            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                if (!isInitialize)
                {
                    result.AlarmInfo = Str("机台尚未初始化过");
                    return result;
                }

                if (isEMGStop)
                {
                    result.AlarmInfo = Str("EMG急停已触发");
                    return result;
                }

                // The axis group index is one-based: it is the position of armId in ArmIds plus
                // one. With ArmIds=[5,7] and armId=7, FindIndex gives 1, so armIndex is 2. An id
                // missing from the list gives -1+1=0.
                int armIndex = ArmIds.FindIndex(m => m == armId) + 1;
                var axisSet = _axesComp.GetAxisByIndex(armIndex);
                //条件检测
                if (axisSet == null || armIndex > ArmNum)
                {
                    result.AlarmInfo = Str("要执行的轴组不存在！");
                    return result;
                }

                List<AxisPos> axes = new List<AxisPos>();
                axes.Add(new AxisPos(axisSet.XName, x));
                axes.Add(new AxisPos(axisSet.YName, y));
                if (!this.CheckAxisPosIsInRange(axes, result, out result))
                {
                    return result;
                }

                task = Task.Factory.StartNew(() => TaskWorking(cts.Token), cts.Token);
                this.SetCurrentMoveAxisNames(new[] { axisSet.XName, axisSet.YName }, true);
                isStop = _axesComp.GoABS(axisSet.XName, axisSet.YName, x, y, 100, true);
                if (!isStop)
                {
                    result.AlarmInfo = Str("所有轴组停止动作失败");
                    return result;
                }

                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception ex)
            {
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                Tools.CancelTokenSourceSafe(cts);
                try
                {
                    if (task != null)
                    {
                        task.Dispose();
                        task = null;
                    }
                }
                catch (Exception)
                {
                }

                logStr = $"{Str("LogWrite:")}{Environment.NewLine}{result.JsonString()}";
                Logger.Info(logStr);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult MoveSafetyPosition(int armId, bool inPositionCheckEnable = false, float x = 0f, float y = 0f)
        {
            string logStr;
            SetLanguage();
            HxResult result = new HxResult();
            result.Information =
                $"{Str("目标坐标无效")} : {Str("输入点位")}:{Environment.NewLine}x = {x}, {Environment.NewLine}y = {y} {Environment.NewLine}{Str("输入CCD-ID：")}{armId} {Environment.NewLine}{Str("启用安全位置检查")}：{inPositionCheckEnable}";
            result.Result = ResultType.Fail;
            bool isStop = true;
            Task task = null;
            System.Threading.CancellationTokenSource cts = new System.Threading.CancellationTokenSource();
            currentInterruptCammand = InterruptCammand.None;
            logStr = $"{Str("准备移动到安全位置并")}{Str("指定CCD—ID")}({armId}) x={x}, y={y}, {Str("启用安全位置检验")}={inPositionCheckEnable}";
            Logger.Info(logStr);
            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                if (!isInitialize)
                {
                    result.AlarmInfo = Str("机台尚未初始化过");
                    return result;
                }

                if (isEMGStop)
                {
                    result.AlarmInfo = Str("EMG急停已触发");
                    return result;
                }

                int armIndex = ArmIds.FindIndex(m => m == armId) + 1;
                var axisSet = _axesComp.GetAxisByIndex(armIndex);
                //条件检测
                if (axisSet == null || armIndex > ArmNum)
                {
                    result.AlarmInfo = Str("要执行的轴组不存在！");
                    return result;
                }

                //机器安全位置重新赋值
                if (ArmMoveSafetyPositions != null && ArmMoveSafetyPositions.Count >= armIndex)
                {
                    Point pos = ArmMoveSafetyPositions[armIndex - 1];
                    if (pos != null)
                    {
                        x = pos.X;
                        y = pos.Y;
                    }

                    logStr = $"{Str("目标坐标设定为")} : {Str("输入点位")}:{Environment.NewLine}x = {x}, {Environment.NewLine}y = {y}";
                    Logger.Info(logStr);
                }

                List<AxisPos> axes = new List<AxisPos>();
                axes.Add(new AxisPos(axisSet.XName, x));
                axes.Add(new AxisPos(axisSet.YName, y));
                // The range check runs on the final coordinates, so a configured safety position
                // is validated just like a passed-in one.
                if (!this.CheckAxisPosIsInRange(axes, result, out result))
                {
                    return result;
                }

                task = Task.Factory.StartNew(() => TaskWorking(cts.Token), cts.Token);
                this.SetCurrentMoveAxisNames(new[] { axisSet.XName, axisSet.YName }, true);
                isStop = _axesComp.GoABS(axisSet.XName, axisSet.YName, x, y, 100, true);
                if (!isStop)
                {
                    result.AlarmInfo = Str("所有轴组停止动作失败");
                    return result;
                }

                // The in-position check is skipped unless the caller enables it. When enabled, a
                // move that completed is still reported as Fail if the sensor does not confirm the
                // position.
                if (inPositionCheckEnable)
                {
                    // The input name is the ARMInPositionDI prefix followed by the one-based arm
                    // index, so the second arm reads the prefix with "2" appended.
                    string armInPositionDI = $"{ARMInPositionDI}{armIndex}";
                    bool armInPosition = false;
                    bool succ = true;
                    succ = _axesComp.GetDI(armInPositionDI, ref armInPosition);
                    // Both a failed read and a read that returns false give the same
                    // waiting-position alarm, so the caller cannot tell them apart from AlarmInfo.
                    if (!succ || !armInPosition)
                    {
                        result.AlarmInfo = Str("对应CCD等待位未感应到");
                        return result;
                    }
                }

                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception ex)
            {
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                Tools.CancelTokenSourceSafe(cts);
                try
                {
                    if (task != null)
                    {
                        task.Dispose();
                        task = null;
                    }
                }
                catch (Exception)
                {
                }

                // As in the other commands, this final log records the result after any
                // safety-position override and the sensor check.
                logStr = $"{Str("LogWrite:")}{Environment.NewLine}{result.JsonString()}";
                Logger.Info(logStr);
            }
        }
    }
}
