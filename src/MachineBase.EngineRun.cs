/*
 * Runs the machine's motion cycle and reports its progress through a shared message queue.
 * InitMachine builds the axes component that every other method here relies on, so it must be
 * called first. Each start method claims the IsRun flag, replaces the token source and queue, then
 * loops on a thread-pool task that calls Executing until cancellation, a cleared IsRun, or an
 * Exception or ReachBottom message ends it. StopEngine cancels the current token and clears the
 * run flags, and callers drain results with DequeueResultOutPut.
 */
using DriverLibrary;
using DriverLibrary.Motion;
using DriverManager;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static DriverLibrary.FunctionLibrary;

namespace DriverLib.Engine
{
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {
        /// <summary>
        /// Token source of the current run. Each start replaces it, and StopEngine cancels
        /// whichever one is current; the initial instance lets StopEngine work before any run.
        /// </summary>
        private CancellationTokenSource cts = new CancellationTokenSource();

        /// <summary>
        /// Set by the start methods before the worker begins and cleared by StopEngine or by the
        /// finishing worker. The loop condition reads it, so clearing it ends the loop after the
        /// current Executing call.
        /// </summary>
        public bool IsRun { get; set; }

        /// <summary>
        /// Replaced with an empty queue on each start, so messages left over from an earlier run
        /// are dropped.
        /// </summary>
        public ConcurrentQueue<EngineMessage> ResultOutPut { get; set; } = new ConcurrentQueue<EngineMessage>();

        public void HandleEngineMessage(EngineMessage e)
        {
            // Messages of type None are discarded rather than queued.
            if (e.Type == DataType.None)
                return;

            ResultOutPut?.Enqueue(e);
        }

        public void StopEngine()
        {
            // Cancelling first means the worker sees it at its next check and runs the interrupt
            // handling before breaking out.
            this.cts?.Cancel();

            IsRun = false;
            // Clears each axis's own running flag as well as the machine's.
            foreach (HXAxis axis in _axesComp.AxesComponent.Values)
            {
                axis.IsRun = false;
            }
            this.WriteLog("请求终止操作");
            // Queues a warning state report so a polling caller learns that a stop was requested.
            ResultOutPut?.Enqueue(new EngineMessage()
            {
                Level = LogLevel.Warn,
                Message = "请求终止操作",
                Source = string.Empty,
                Type = GetOutPutEnumType(DataType.StateReport),
                Id = string.Empty
            });
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void InitMachine(int ArmId, string appPath = null, bool canPing = false)
        {
            IsRun = false;
            // Replaces any previous axes component.
            _axesComp = new AxesComp();
            if (!string.IsNullOrWhiteSpace(appPath))
                this._axesComp.InitAxesComp(ArmId, appPath, MachineBase.Instance.UICallBack, canPing);
            else
            {
                // When no path is given, the Resources folder located through FileTools is used
                // instead.
                string resPath = FileTools.GetFileProjectPath("MachineBase.cs", "Resources");

                this._axesComp.InitAxesComp(ArmId, resPath, MachineBase.Instance.UICallBack, canPing);
            }
        }

        /// <summary>
        /// 开始协程,操作单路径
        /// </summary>
        /// <param name="param"></param>
        /// <param name="workType"></param>
        /// <returns></returns>
        public async Task StartShuttingMachine(CoatingMParam param, DriverLibrary.WorkCarrierType workType)
        {
            // A second start while a run is active is logged and ignored.
            if (IsRun)//不能重复操作 
            {
                this.WriteLine("收到重复的指令", LogLevel.Error);
                return;
            }
            IsRun = true;
            ResultOutPut = new ConcurrentQueue<EngineMessage>();

            // The worker captures this local token, so a later start that reassigns this.cts does
            // not change which token this loop watches.
            var cts = new CancellationTokenSource();
            this.cts = cts;

            EngineMessage ms = null;

            // Carrier parameter for this run only; the worker clears it when it finishes.
            _axesComp.WorkCarrierParam = new WorkCarrierParam(workType);

            this.WriteLog($"流程开始");

           await Task.Run(() =>
            {

                do
                {
                // A null result from Executing jumps back here, so cancellation is rechecked
                // before the next call without testing IsRun.
                ATTACH1:
                    if (cts.IsCancellationRequested)
                    {
                        HandleInterruptCammand(cts.Token);//终止操作对外面板中断处理
                        break;
                    }

                    // Each call advances the cycle one step. A returned message ends the loop only
                    // when its type is Exception or ReachBottom.
                    ms = _axesComp.Executing(param);
                    if (ms == null)
                        goto ATTACH1;

                    if (ms.Type == DataType.Exception || ms.Type == DataType.ReachBottom)
                    {
                        WriteLog("进入异常处理", LogLevel.Info);

                        HXAxis grabAxis = _axesComp.GetAxisByType(Axistype.AxisGrab);
                        // Exception handling runs with this run's token, and then the loop exits.
                        HandleException(cts.Token, param);
                        break;
                    }

                } while (IsRun);

                WriteLog("流程结束", LogLevel.Info);

                // Cleared inside the worker, so the running flag stays set until the background
                // loop has fully finished; a worker whose run was replaced by a newer one leaves
                // them alone.
                if (ReferenceEquals(this.cts, cts))
                {
                    IsRun = false;
                    _axesComp.WorkCarrierParam = null;
                }
            });
        }

        /// <summary>
        /// Same flow as StartShuttingMachine, except that the finishing worker also clears every
        /// axis flag.
        /// </summary>
        public async Task StartShuttingMachineTwoForTwo(CoatingMParam param, DriverLibrary.WorkCarrierType workType)
        {
            if (IsRun)//不能重复操作 
            {
                WriteLine("收到重复的指令", LogLevel.Error);
                return;
            }
            IsRun = true;
            ResultOutPut = new ConcurrentQueue<EngineMessage>();

            var cts = new CancellationTokenSource();
            this.cts = cts;

            EngineMessage ms = null;

            _axesComp.WorkCarrierParam = new WorkCarrierParam(workType);

            WriteLog($"流程开始");

            await Task.Run(() =>
            {

                do
                {
                ATTACH1:
                    if (cts.IsCancellationRequested)
                    {
                        HandleInterruptCammand(cts.Token);//终止操作对外面板中断处理
                        break;
                    }

                    ms = _axesComp.Executing(param);
                    if (ms == null)
                        goto ATTACH1;

                    if (ms.Type == DataType.Exception || ms.Type == DataType.ReachBottom)
                    {
                        WriteLog("进入异常处理", LogLevel.Info);

                        HandleException(cts.Token, param);
                        break;
                    }

                } while (IsRun);

                WriteLog("流程结束", LogLevel.Info);
                if (ReferenceEquals(this.cts, cts))
                {
                    IsRun = false;
                    _axesComp.WorkCarrierParam = null;
                    // Unlike the single-path run, this also clears every axis flag once the cycle
                    // ends, however it ended, unless a newer run has started.
                    _axesComp.AxesComponent.Values.ToList().ForEach(t => { t.IsRun = false; });
                }
            });
        }

        /// <summary>
        /// 抓手置零
        /// </summary>
        public async Task GrabFallBackZero()
        {
            // Runs the grab-axis homing on a thread-pool thread so that the caller can await it.
            await Task.Run(() => _axesComp.GrabFallBackZero());
        }



        /// <summary>
        /// 根据名称获取轴
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public HXAxis GetAxisByName(string name)
        {
            // An unknown name yields the default pair, whose Value is null.
            return _axesComp.AxesComponent.FirstOrDefault(t => t.Key == name).Value;
        }

        public List<EngineMessage> AxisMovePlus(string axis, string direction, double distance) =>
            _axesComp.AxisMovePlus(axis, direction, distance);

        /// <summary>
        /// 外部操作产生的结果对象
        /// </summary>
        /// <returns></returns>
        public EngineMessage DequeueResultOutPut()
        {
            // Returns null when the queue is empty; in that case the fixed placeholder text is
            // logged.
            ResultOutPut.TryDequeue(out EngineMessage msg);
            var message = msg?.With(p => p.Msg) ?? "传入数据为空";
            this.WriteLine(message, LogLevel.Warn);
            return msg;
        }


        #region Dispose
        /// <summary>
        /// As an explicit interface implementation, this is reachable only through IDisposable. It
        /// forwards to Dispose(bool).
        /// </summary>
        void IDisposable.Dispose()
        {
            // 请勿更改此代码。将清理代码放入“Dispose(bool disposing)”方法中
            Dispose(disposing: true);
        }
        #endregion
    }
}
