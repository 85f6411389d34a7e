/*
 * Connects, shuts down and interrupts a machine made of optional hardware parts: an axes platform,
 * two tip platforms, two gripper platforms, a stepper platform and a distance measurement
 * platform. Connect initializes each part that is present and not a mock, gathers failure text in
 * AlarmInfo, and reports success only if every part it initialized succeeded.
 * HandleInterruptCammand polls currentInterruptCammand until its token is cancelled and turns each
 * command into stop, pause or resume signals and motor calls. CheckAndResponseInterruptSignal
 * consumes those signals: it returns false on stop, and on pause it blocks until resume or stop.
 * The Set* methods record which axes are moving so the loop knows what to stop or restart, and
 * Dispose runs Close once to stop motion and dispose every part.
 */
using DriverLibrary;
using DriverManager;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;

namespace DriverLib.Engine
{
    /// <summary>
    /// 机台父类
    /// </summary>
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {
        /// <summary>
        /// 轴平台
        /// </summary>
        protected AxesComp _axesComp;
        /// <summary>
        /// 枪头平台1
        /// </summary>
        protected TipsComp _tipsComp;//1s
        /// <summary>
        /// 枪头平台2
        /// </summary>
        protected TipsComp _tipsComp2;//2s
        /// <summary>
        /// 夹爪平台1
        /// </summary>
        protected GrippersComp _grippersComp;
        /// <summary>
        /// 夹爪平台2
        /// </summary>
        protected GrippersComp _grippersComp2;
        /// <summary>
        /// 步进平台
        /// </summary>
        protected SupportsComp _supportsComp;
        /// <summary>
        /// 距离测量平台测量
        /// </summary>
        protected DistaneMeasuresComp _distaneMeasuresComp;
        /// <summary>
        /// 立即暂停标识符
        /// </summary>
        protected bool isImmediatelyPause = false;
        /// <summary>
        /// 当前运动轴集合
        /// </summary>
        protected ConcurrentBag<String> currentMoveAxisNames = new ConcurrentBag<string>();
        /// <summary>
        /// 当前运动长时间的轴集合
        /// </summary>
        protected ConcurrentBag<String> currentMoveAxisNamesForLongtime = new ConcurrentBag<string>();
        /// <summary>
        /// 当前运动夹爪轴集合
        /// </summary>
        protected ConcurrentBag<String> currentMoveAxisNamesOfGripper = new ConcurrentBag<string>();
        /// <summary>
        /// 当前运动枪尖轴集合
        /// </summary>
        protected ConcurrentBag<String> currentMoveAxisNamesOfTip = new ConcurrentBag<string>();
        /// <summary>
        /// 当前运动夹爪轴集合2
        /// </summary>
        protected ConcurrentBag<String> currentMoveAxisNamesOfGripper2 = new ConcurrentBag<string>();
        /// <summary>
        /// 暂停信号
        /// </summary>
        protected ManualResetEvent pause_signal = new ManualResetEvent(false);
        /// <summary>
        /// 恢复信号
        /// </summary>
        protected ManualResetEvent resume_signal = new ManualResetEvent(false);
        /// <summary>
        /// 停止信号
        /// </summary>
        protected ManualResetEvent stop_signal = new ManualResetEvent(false);
        /// <summary>
        /// 响应信号
        /// </summary>
        protected AutoResetEvent responsed_signal = new AutoResetEvent(false);
        /// <summary>
        /// 单个流程节点暂停信号
        /// </summary>
        protected ManualResetEvent processEntryPause_signal = new ManualResetEvent(false);
        /// <summary>
        /// 是否已被释放资源
        /// </summary>
        protected bool _disposed = false;
        /// <summary>
        /// 中断处理是否正在运行
        /// </summary>
        protected bool isRunning = false;
        /// <summary>
        /// 是否已初始化完成
        /// </summary>
        protected bool isInitialize = false;
        /// <summary>
        /// 是否已归位，用于手动初始化->获取运动结构体时区分点动和归位
        /// </summary>
        protected bool isHome = false;
        /// <summary>
        /// Held for the whole of HandleInterruptCammand, so only one interrupt loop runs per
        /// instance; a second call blocks until the first loop's token is cancelled.
        /// </summary>
        private object lockStopMove = new object();

        /// <summary>
        /// 程序用语种
        /// </summary>
        public string Language { get; set; }

        /// <summary>
        /// 连接
        /// </summary>
        /// <returns></returns>
        public virtual HxResult Connect()
        {
            HxResult hxResult = new HxResult() { Information = $"Entry Connect", Result = ResultType.Success };
            Debug.WriteLine($"Entry Connect");
            try
            {
                // Each flag starts true, so a part that is null or a mock counts as a success in
                // the final AND.
                var axesCompInit = true;
                var tipInit = true; var tipInit2 = true;
                var gripperInit = true; var gripperInit2 = true;
                var distanceInit = true; var supportInit = true;
                var isIgbt = false;
                var isIgbt1 = false;
                var isIgbt2 = false;
                if (_axesComp != null && !_axesComp.IsMock)
                {
                    isHome = false;//直接点了初始化页面的初始化15个轴的按钮，理应按实际情况来判断是不是归位过
                    axesCompInit = _axesComp.Initialize();
                    if (!axesCompInit)
                    {
                        // The axes message is assigned, not appended, because it is the first one
                        // written; later failures are appended to it.
                        hxResult.AlarmInfo = $"轴平台初始化失败";
                    }
                    else
                    {
                        // Runs only after a successful axes initialization; on failure the jog
                        // ratio and output reads are skipped.
                        _axesComp.JogSpeedRatio = 5f;
                        _axesComp.GetDO(ConstNameMtr.igbt_axcrl_do_enable, ref isIgbt, true);
                        _axesComp.GetDO(ConstNameMtr.igbt1_axcrl_do_enable, ref isIgbt1, true);
                        _axesComp.GetDO(ConstNameMtr.igbt2_axcrl_do_enable, ref isIgbt2, true);
                    }
                }
                // CheckBackInt runs whenever an axes component exists, even for a mock or after a
                // failed initialization.
                AxesComp axComp = _axesComp;
                if (axComp != null)
                {
                    _axesComp.CheckBackInt();
                }


                if (this._grippersComp != null && !this._grippersComp.IsMock)
                {
                    isHome = false;//直接点了初始化页面的初始化15个轴的按钮，理应按实际情况来判断是不是归位过
                    gripperInit = _grippersComp.Initialize();
                    if (!gripperInit)
                    {
                        // Each failure appends its type's rated name and a newline, so several
                        // failures collect as separate lines in one AlarmInfo.
                        hxResult.AlarmInfo = $"{hxResult.AlarmInfo}{_grippersComp.GetType().GetRatedName()}初始化失败{Environment.NewLine}";
                    }
                }
                if (this._grippersComp2 != null && !this._grippersComp2.IsMock)
                {
                    isHome = false;//直接点了初始化页面的初始化15个轴的按钮，理应按实际情况来判断是不是归位过
                    gripperInit2 = _grippersComp2.Initialize();
                    if (!gripperInit2) { hxResult.AlarmInfo = $"{hxResult.AlarmInfo}{_grippersComp2.GetType().GetRatedName()}初始化失败{Environment.NewLine}"; }
                }

                if (this._tipsComp != null && !this._tipsComp.IsMock)
                {
                    isHome = false;//直接点了初始化页面的初始化15个轴的按钮，理应按实际情况来判断是不是归位过
                    tipInit = _tipsComp.Initialize();
                    if (!tipInit)
                        hxResult.AlarmInfo = $"{hxResult.AlarmInfo}{_tipsComp.GetType().GetRatedName()}初始化失败{Environment.NewLine}";
                }
                if (this._tipsComp2 != null && !this._tipsComp2.IsMock)
                {
                    isHome = false;//直接点了初始化页面的初始化15个轴的按钮，理应按实际情况来判断是不是归位过
                    tipInit2 = _tipsComp2.Initialize();
                    if (!tipInit2)
                        hxResult.AlarmInfo = $"{hxResult.AlarmInfo}{_tipsComp2.GetType().GetRatedName()}初始化失败{Environment.NewLine}";
                }

                if (this._distaneMeasuresComp != null && !this._distaneMeasuresComp.IsMock)
                {
                    isHome = false;//直接点了初始化页面的初始化15个轴的按钮，理应按实际情况来判断是不是归位过
                    distanceInit = _distaneMeasuresComp.Initialize();
                    if (!distanceInit)
                        hxResult.AlarmInfo = $"{hxResult.AlarmInfo}距离测量平台初始化失败\r\n";
                }

                if (this._supportsComp != null && !this._supportsComp.IsMock)
                {
                    isHome = false;//直接点了初始化页面的初始化15个轴的按钮，理应按实际情况来判断是不是归位过
                    supportInit = _supportsComp.Initialize();
                    if (!supportInit)
                        hxResult.AlarmInfo = $"{hxResult.AlarmInfo}步进平台初始化失败\r\n";
                }

                // Example: if only the second tip platform fails, tipInit2 is false, isInitialize
                // becomes false and Result is FailQ, while AlarmInfo holds that platform's
                // message.
                isInitialize = axesCompInit && gripperInit && gripperInit2 && tipInit && tipInit2 && distanceInit && supportInit;
                hxResult.Result = isInitialize ? ResultType.Success : ResultType.FailQ;

                return hxResult;
            }
            catch (Exception ex)
            {
                // An exception fails Connect as a failed init does, with the text in AlarmInfo.
                hxResult.Result = ResultType.FailQ;
                hxResult.AlarmInfo = ex.ToString();
                return hxResult;
            }
            finally
            {
                // Runs on both the normal return and the exception path, so the final result is
                // always logged as JSON.
                Debug.WriteLine($"Exit Connect:{hxResult.ToJsonString()}");
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        protected virtual void Close()
        {
            // The stop interrupt is issued before any part is disposed, so the stop request still
            // reaches live components.
            Interrupt((int)InterruptCammand.Stop, true, 30); //中断运行

            // The null-conditional calls skip parts that were never created.
            this._axesComp?.Dispose();
            this._grippersComp?.Dispose();
            this._grippersComp2?.Dispose();
            this._distaneMeasuresComp?.Dispose();
            this._supportsComp?.Dispose();
            this._tipsComp?.Dispose();
            this._tipsComp2?.Dispose();
        }
        /// <summary>
        /// 手动断开
        /// </summary>
        /// <returns></returns>
        public virtual HxResult ManualDispose()
        {
            // Result starts as Success and is not changed in the catch block, so a failing Dispose
            // is reported only through AlarmInfo.
            HxResult hxResult = new HxResult() { Information = $"entry ManualDispose", Result = ResultType.Success };
            Debug.WriteLine($"entry ManualDispose");
            try
            {
                this.Dispose();
                return hxResult;
            }
            catch (Exception ex)
            {
                hxResult.AlarmInfo = ex.ToString();
                return hxResult;
            }
            finally
            {
                Debug.WriteLine($"Exit ManualDispose:{hxResult.ToJsonString()}");
            }
        }
        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // Suppressing finalization is safe here because Dispose(true) has already run Close.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// 释放资源
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // The _disposed flag makes later calls no-ops, so Close and its stop interrupt run at
            // most once.
            if (!_disposed)
            {
                // When disposing is false, Close is skipped and only the flag is set.
                if (disposing)
                {
                    Close();
                }

                _disposed = true;
            }
        }

        /// <summary>
        /// 读取文件内容
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        protected string GetPageContent(string filepath)
        {
            // FileShare.ReadWrite lets the file be read while another handle has it open for
            // writing; a missing file throws FileNotFoundException.
            using (var ms = new FileStream(filepath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (StreamReader sr = new StreamReader(ms, Encoding.UTF8))
            {
                // The text is decoded as UTF-8 unless a byte order mark says otherwise, and the
                // whole content is returned as one string.
                return sr.ReadToEnd();
            }
        }
        /// <summary>
        /// xml获取节点属性
        /// </summary>
        /// <param name="node"></param>
        /// <param name="attr"></param>
        /// <param name="defVal"></param>
        /// <returns></returns>
        protected string GetNodeAttr(XmlNode node, string attr, string defVal)
        {
            var isNull = node == null;
            string attrValue = defVal;
            // A null node or a missing attribute both yield defVal; for example, asking for an
            // absent attribute with defVal "0" returns "0".
            var isHavingNode = !isNull && node.Attributes[attr] != null ? true : false;
            if (isHavingNode)
                return attrValue = node.Attributes[attr].Value;
            else
                return attrValue = defVal;
        }

        /// <summary>
        /// 处理中断指令
        /// </summary>
        /// <returns></returns>
        protected void HandleInterruptCammand(CancellationToken token)
        {
            lock (lockStopMove)
            {
                // isRunning stays true for as long as this loop holds the lock, and it is cleared
                // after the loop exits.
                isRunning = true;
                // Clears stale pause, resume and stop signals before polling starts, so an old
                // stop is not seen as a new one.
                ResetInterruptSignal();
                while (!token.IsCancellationRequested)
                {
                    // The command is checked about every 100 ms; each branch handles it once and
                    // then sets it back to None.
                    if (currentInterruptCammand == InterruptCammand.Puse)
                    {
                        // Without an immediate pause, no axis is stopped here; only pause_signal
                        // is raised for CheckAndResponseInterruptSignal to act on.
                        if (isImmediatelyPause)
                        {
                            if (_axesComp != null)
                                foreach (var axis in currentMoveAxisNames.Union(currentMoveAxisNamesForLongtime))
                                { _axesComp.StopMove(axis); }

                            // Union removes duplicates, so an axis listed in both the normal and
                            // the long-time sets is stopped once.
                            responsed_signal.Set();
                        }
                        pause_signal.Set();
                        currentInterruptCammand = InterruptCammand.None;
                    }
                    else if (currentInterruptCammand == InterruptCammand.Stop || _axesComp.IsIgbtClosed())
                    {
                        // This branch is also taken with no command whenever the axes report the
                        // IGBT closed; it stops the tracked axes, both gripper sets and both tip
                        // groups.
                        _axesComp?.StopMove(currentMoveAxisNames.Union(currentMoveAxisNamesForLongtime));
                        _grippersComp?.StopMove(currentMoveAxisNamesOfGripper);
                        _grippersComp2?.StopMove(currentMoveAxisNamesOfGripper2);
                        _tipsComp?.StopGroupMove();
                        _tipsComp2?.StopGroupMove();

                        // stop_signal is set before responsed_signal, so a waiter woken by the
                        // response already sees the stop.
                        stop_signal.Set();
                        responsed_signal.Set();
                        currentInterruptCammand = InterruptCammand.None;
                    }
                    else if (currentInterruptCammand == InterruptCammand.Resume)
                    {
                        // processEntryPause_signal is set only while
                        // CheckAndResponseInterruptSignal is waiting inside its pause branch; this
                        // waits up to 100 ms for that state.
                        if (processEntryPause_signal.WaitOne(100))
                        {
                            // resume_signal is raised only if the pause is still pending, which
                            // releases the waiting step; otherwise it is cleared.
                            if (pause_signal.WaitOne(1))
                                resume_signal.Set();
                            else
                                resume_signal.Reset();

                            // In this case JogAxisPlus is called only on the long-time axes; the
                            // normal axes are left to the step being resumed.
                            if (_axesComp != null)
                                foreach (var axis in currentMoveAxisNamesForLongtime)
                                { _axesComp.JogAxisPlus(axis); }
                        }
                        else
                        {
                            // With no step waiting, as after an immediate pause, JogAxisPlus is
                            // called on every tracked axis, and the pause is cleared here.
                            if (_axesComp != null)
                                foreach (var axis in currentMoveAxisNames.Union(currentMoveAxisNamesForLongtime))
                                { _axesComp.JogAxisPlus(axis); }
                            pause_signal.Reset();
                            responsed_signal.Set();
                        }
                        currentInterruptCammand = InterruptCammand.None;
                    }
                    // The sleep is skipped once cancellation is requested, so the loop exits
                    // without an extra delay.
                    if (!token.IsCancellationRequested)
                        Thread.Sleep(100);
                }
                isRunning = false;
            }
        }
        /// <summary>
        /// 检查和响应中断标识符
        /// </summary>
        /// <param name="hxResult"></param>
        /// <param name="hxResultNew"></param>
        /// <returns>是否继续执行</returns>
        protected bool CheckAndResponseInterruptSignal(HxResult hxResult, out HxResult hxResultNew)
        {
            // Each signal probe waits at most 10 ms, which bounds how long a step that is not
            // interrupted is held up.
            var time = 10;
            var isContinue = true;
            // A stop signal or a closed IGBT ends the step: the stop is consumed, Result becomes
            // FailQ and false is returned.
            if (stop_signal.WaitOne(time) || (_axesComp != null && _axesComp.IsIgbtClosed()))
            {
                stop_signal.Reset();
                hxResult.Result = ResultType.FailQ;
                isContinue = false;
            }
            else if (pause_signal.WaitOne(time))
            {
                // Acknowledges the pause and marks this step as waiting, which the resume branch
                // of HandleInterruptCammand checks.
                responsed_signal.Set();
                processEntryPause_signal.Set();
                // Each round waits up to 10 ms on resume and then up to 10 ms on stop, followed by
                // a 100 ms sleep, until either signal is set.
                while (!resume_signal.WaitOne(time) && !stop_signal.WaitOne(time))
                    Thread.Sleep(100);
                processEntryPause_signal.Reset();
                // A second acknowledgement tells the interrupt side that the wait has ended.
                responsed_signal.Set();

                // Stop is checked before resume, so if both are set the step is aborted.
                if (stop_signal.WaitOne(time))
                {
                    stop_signal.Reset();
                    hxResult.Result = ResultType.FailQ;
                    isContinue = false;
                }
                else if (resume_signal.WaitOne(time))
                {
                    isContinue = true;
                }
            }
            // hxResultNew receives hxResult, whose Result is set to FailQ only on the stop paths.
            hxResultNew = hxResult;
            // All signals are cleared on exit; for example, after a pause then a resume the method
            // returns true with resume_signal reset, ready for the next check.
            ResetInterruptSignal();
            processEntryPause_signal.Reset();
            return isContinue;
        }
        /// <summary>
        /// 重置中断标识符
        /// </summary>
        protected void ResetInterruptSignal()
        {
            // Only the three command signals are reset; responsed_signal and
            // processEntryPause_signal are left unchanged.
            pause_signal.Reset();
            resume_signal.Reset();
            stop_signal.Reset();
        }
        /// <summary>
        /// 设置当前需要运动的轴
        /// </summary>
        /// <param name="axisNames"></param>
        protected void SetCurrentMoveAxisNames(IEnumerable<string> axisNames, bool isClearOthers = true)
        {
            // Clearing empties the gripper, normal and tip sets by taking items until each bag is
            // empty; the long-time set is left unchanged.
            if (isClearOthers)
            {
                String axisName;
                while (currentMoveAxisNamesOfGripper.TryTake(out axisName))
                { }
                while (currentMoveAxisNames.TryTake(out axisName))
                { }
                while (currentMoveAxisNamesOfTip.TryTake(out axisName))
                { }
            }
            if (axisNames != null)
            {
                // The Contains check skips duplicates, so passing ["X", "X"] stores X once; a null
                // list only clears.
                foreach (var axis in axisNames)
                    if (!currentMoveAxisNames.Contains(axis))
                        currentMoveAxisNames.Add(axis);
            }
        }
        /// <summary>
        /// 设置当前需要长时间运动的轴
        /// </summary>
        /// <param name="axisNames"></param>
        protected void SetCurrentMoveAxisNamesForLongtime(IEnumerable<string> axisNames, bool isClearOthers = true)
        {
            // Clearing here empties only the long-time set, so normal, gripper and tip axes are
            // kept.
            if (isClearOthers)
            {
                String axisName;
                while (currentMoveAxisNamesForLongtime.TryTake(out axisName))
                { }
            }
            if (axisNames != null)
            {
                foreach (var axis in axisNames)
                    if (!currentMoveAxisNamesForLongtime.Contains(axis))
                        currentMoveAxisNamesForLongtime.Add(axis);
            }
        }
        /// <summary>
        /// 设置当前需要运动的夹爪轴
        /// </summary>
        /// <param name="axisNames"></param>
        protected void SetCurrentMoveAxisNamesOfGripper(IEnumerable<string> axisNames, bool isClearOthers = true)
        {
            // Clearing empties the same three sets as SetCurrentMoveAxisNames before the gripper
            // axes are added.
            if (isClearOthers)
            {
                String axisName;
                while (currentMoveAxisNames.TryTake(out axisName))
                { }
                while (currentMoveAxisNamesOfGripper.TryTake(out axisName))
                { }
                while (currentMoveAxisNamesOfTip.TryTake(out axisName))
                { }
            }
            if (axisNames != null)
            {
                foreach (var axis in axisNames)
                    if (!currentMoveAxisNamesOfGripper.Contains(axis))
                        currentMoveAxisNamesOfGripper.Add(axis);
            }
        }

        /// <summary>
        /// 设置当前需要运动的枪头轴
        /// </summary>
        /// <param name="tipNames"></param>
        protected void SetCurrentMoveTipNames(IEnumerable<string> tipNames, bool isClearOthers = true)
        {
            // Clearing empties the normal, gripper and tip sets, so the new tip names replace any
            // earlier motion record in those sets.
            if (isClearOthers)
            {
                String axisName;
                while (currentMoveAxisNames.TryTake(out axisName))
                { }
                while (currentMoveAxisNamesOfGripper.TryTake(out axisName))
                { }
                while (currentMoveAxisNamesOfTip.TryTake(out axisName))
                { }
            }
            if (tipNames != null)
            {
                foreach (var axis in tipNames)
                    if (!currentMoveAxisNamesOfTip.Contains(axis))
                        currentMoveAxisNamesOfTip.Add(axis);
            }
        }
        /// <summary>
        /// 设置程序用语种
        /// </summary>
        protected void SetLanguage()
        {
            // A null or empty Language falls back to "zh-CN" and is stored back into the property.
            if (string.IsNullOrEmpty(Language))
            {
                Language = "zh-CN";
            }
            // Only the calling thread's culture changes; a name that no culture matches throws
            // CultureNotFoundException.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(Language);
        }
    }
}
