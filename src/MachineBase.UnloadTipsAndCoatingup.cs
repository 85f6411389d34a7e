/*
 * Two arm commands each read a JSON parameter string, register an interrupt handler under the arm
 * id, drive axes, and return true when they finish or false when cancellation is seen. UnloadTips
 * moves only when workType is 2. It raises the shared Z axis to the base height if needed, finds
 * the channel that owns the arm's Z axis, and moves that channel to its corrected X/Y. It then
 * lowers Z, steps through three grip outputs with channel moves and pauses, and re-initialises Z.
 * Coatingup builds a target from the start point, an optional channel-gap correction and the tip
 * length, then runs the grip, Z and X/Y moves at once. Both unregister the interrupt in finally,
 * whether they succeed, are cancelled or throw.
 */
using DriverLibrary;
using System;
using System.Threading;
using Newtonsoft.Json;
using System.Linq;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {
        /// <summary>
        /// The interrupt handler is keyed by armId, and the finally block removes it by the same
        /// key, so only one command per arm can be registered at a time.
        /// </summary>
        public async Task<bool> UnloadTips(string paramStr)
        {
            var m_param = JsonConvert.DeserializeObject<UnloadTipsMParamSH>(paramStr);
            // The handler and every cancellable move share this one token, and its state is
            // checked again after the moves.
            CancellationTokenSource cancelSource = new CancellationTokenSource();
            interrupt.Register(m_param.armId, () => HandleInterruptCammand(cancelSource.Token));
            // First throws InvalidOperationException when no axis has the name; the general catch
            // logs it and rethrows it.
            Func<string, HXAxis> getAxis = name => this._tipsComp.Axes.First(x => x.Name == name);
            // This is true only when the current position is strictly above the base by more than
            // 0.01. For example, with base 50, CurPos 50.005 gives false and Z does not move,
            // while CurPos 60 gives true.
            Func<HXAxis, bool> isAboveBase = axis => axis.CurPos > m_param.basezAxisVal && Math.Abs(axis.CurPos - m_param.basezAxisVal) > 0.01;
            try
            {
                DriverLibrary.Log.Record(DriverLibrary.Log.LogType.Infomation, $"开始脱枪头指令");
                DriverLibrary.Log.Record(DriverLibrary.Log.LogType.Infomation, $"指令：{paramStr}");
                bool channelFound = false;
                // Z is lifted before any lateral move. Math.Round rounds to the nearest even value
                // at .5, so a base of 12.5 becomes 12.
                if (isAboveBase(getAxis("Z")))
                    getAxis("Z").GoAbs((float)Math.Round(m_param.basezAxisVal),
                    speed: m_param.zSpeedVal);
                // For any other workType nothing moves, and the method goes straight to the
                // cancellation check and returns true.
                if (m_param.workType == 2)
                {
                    Point3D startPoint = m_param.startPoint;
                    AxisSet axisSet = (AxisSet)this._tipsComp;
                    Func<int, Point3D> getChannelPos = id => this._tipsComp.GetCorrectedChannelPos(id, startPoint, m_param.yChannelGapVal);
                    // Channel ids are 1-based, so id 1 reads element 0 of AxisChoiceChannelS.
                    Func<int, string> getChannelName = id => axisSet.AxisChoiceChannelS[id - 1];
                    Func<int, HXAxis> getChannelZAxis = id => this._tipsComp.Axes.First(x => x.Name == axisSet.AxisChoiceChannelZ[id - 1]);
                    // This maps an axis back to a channel by the last decimal digit of its AxisId.
                    // For example, AxisId 23 gives 3, which reads index 2.
                    Func<HXAxis, string> getChannelNameOf = axis => axisSet.AxisChoiceChannelS[axis.AxisId % 10 - 1];
                    Point3D correctedChannelPos = getChannelPos(m_param.armId);
                    HXAxis hXAxis = getChannelZAxis(m_param.armId);
                    string curChannel = null;
                    // This searches channels 1 to 12 for the one that owns the Z axis of armId. If
                    // none matches, channelFound stays false, nothing moves, an error is logged, and the
                    // method still returns true.
                    for (int id = 1; id <= 12; ++id)
                    {
                        if (getChannelName(id) == getChannelNameOf(hXAxis))
                        {
                            curChannel = getChannelName(id);
                            channelFound = true;
                            break;
                        }
                    }
                    if (channelFound)
                    {
                        // The found channel moves to the rounded corrected X/Y, and this move can
                        // be cancelled. Z is then lowered to the rounded corrected Z.
                        getAxis(curChannel).GoAbs(new float[2]
                        {
                            (float) Math.Round(correctedChannelPos.X),
                            (float) Math.Round(correctedChannelPos.Y)
                        }, (Action)null, cancelSource.Token);
                        getAxis("Z").GoAbs((float)
                          Math.Round(correctedChannelPos.Z),
                          speed: m_param.zSpeedVal);
                        // The grip outputs U[0], U[1] and U[2] fire in that order. Between them
                        // the channel axis goes to 1.1 times the base height; for example, a base
                        // of 40 gives 44.
                        axisSet.GripABDeviceIoCtrlS(getChannelName(m_param.armId),
                          axisSet.AxisChoiceChannelU[0], false, cancelSource.Token);
                        getAxis(getChannelName(m_param.armId)).GoAbs(m_param.basezAxisVal * 1.1f,
                          speed: m_param.zSpeedVal);
                        axisSet.GripABDeviceIoCtrlS(getChannelName(m_param.armId),
                          axisSet.AxisChoiceChannelU[1], false, cancelSource.Token);
                        getAxis(getChannelName(m_param.armId)).GoAbs(m_param.basezAxisVal * 1.1f,
                          speed: m_param.zSpeedVal);
                        // Thread.Sleep blocks the calling thread for the full pause and does not
                        // watch the token.
                        Thread.Sleep(1000);
                        axisSet.GripABDeviceIoCtrlS(getChannelName(m_param.armId),
                          axisSet.AxisChoiceChannelU[2], false, cancelSource.Token);
                        Thread.Sleep(500);
                        // The channel returns to the base height, and there is a further
                        // one-second pause before Z is re-initialised.
                        getAxis(getChannelName(m_param.armId)).GoAbs(m_param.basezAxisVal,
                          speed: m_param.zSpeedVal);
                        Thread.Sleep(1000);
                        DriverLibrary.Log.Record(DriverLibrary.Log.LogType.Infomation, $"Z轴归零");
                        getAxis("Z").Initial(cancelSource.Token);
                    }
                    else
                    {
                        DriverLibrary.Log.Record(DriverLibrary.Log.LogType.Error, "Z Axis StardPosition Calc failed");
                    }
                }
                // This catches cancellation only when the moves returned normally instead of
                // throwing. That path and the OperationCanceledException path both return false.
                if (cancelSource.IsCancellationRequested)
                {
                    DriverLibrary.Log.Record(DriverLibrary.Log.LogType.Infomation, $"脱枪头-运动中断");
                    return false;
                }
                return true;
            }
            catch (OperationCanceledException)
            {
                DriverLibrary.Log.Record(DriverLibrary.Log.LogType.Warn, $"脱枪头-取消");
                return false;
            }
            catch (Exception ex)
            {
                DriverLibrary.Log.Record(DriverLibrary.Log.LogType.Exception, $"脱枪头-异常");
                DriverLibrary.Log.Record(DriverLibrary.Log.LogType.Exception, DriverLibrary.Utils.Convert.ConvertExceptionMsg(ex));
                // The exception is rethrown after logging, and the finally block still runs to
                // unregister the handler.
                throw ex;
            }
            finally
            {
                DriverLibrary.Log.Record(DriverLibrary.Log.LogType.Infomation, $"完成脱枪头指令");
                interrupt.UnRegister(m_param.armId);
            }
        }

        /// <summary>
        /// This method moves the same arm as UnloadTips but uses _axesComp, and it looks up Z by
        /// type instead of by name.
        /// </summary>
        public async Task<bool> Coatingup(string paramStr)
        {
            var m_param = JsonConvert.DeserializeObject<CoatingMParamWH>(paramStr);
            CancellationTokenSource cancelSource = new CancellationTokenSource();
            interrupt.Register(m_param.armId, () => HandleInterruptCammand(cancelSource.Token));
            Func<string, HXAxis> getAxisByName = name => this._axesComp.Axes.First(x => x.Name == name);
            Func<string, HXAxis> getAxisByType = type => this._axesComp.GetAxisByType(type);
            Func<HXAxis, bool> isAboveBase = axis => axis.CurPos > m_param.basezAxisVal && Math.Abs(axis.CurPos - m_param.basezAxisVal) > 0.01;
            // The tip length is subtracted from the point's Z. For example, Z 100 with tip length
            // 30 gives a target of 70.
            Func<Point3D, float> getTipZ = point => point.Z - m_param.currentLengthOfTip;
            try
            {
                DriverLibrary.Log.Record(DriverLibrary.Log.LogType.Infomation, $"开始活顶起指令");
                DriverLibrary.Log.Record(DriverLibrary.Log.LogType.Infomation, $"指令：{paramStr}");
                Point3D naziaiPos = m_param.startPoint;
                // A gap of 0 skips the correction and uses startPoint unchanged.
                if (m_param.yChannelGapVal != 0)
                {
                    Point3D newPoint
                        = this._axesComp.GetCorrectedChannelPos(m_param.armId,
                         m_param.startPoint, m_param.yChannelGapVal);
                    naziaiPos = newPoint;
                }
                float z_pos = getTipZ(naziaiPos);
                DriverLibrary.Log.Record(DriverLibrary.Log.LogType.Infomation, $"animation ： {naziaiPos} ");
                // Z is lifted to the base height before the concurrent moves start, so they begin
                // from a known height.
                if (isAboveBase(getAxisByType("Z")))
                    getAxisByType("Z").GoAbs((float)Math.Round(m_param.basezAxisVal), speed: m_param.zSpeedVal);

                string axis = this._axesComp.AxisChoiceChannelS[m_param.armId - 1];
                // The grip, Z and X/Y moves run at the same time on thread-pool tasks, with no
                // order between them. Unlike UnloadTips, the Z and X/Y targets are not rounded.
                Task gripTask = Task.Run(() =>
                {
                    this._axesComp.GripABDeviceIoCtrlS(this._axesComp.AxisChoiceChannelS[m_param.armId - 1],
                        this._axesComp.AxisChoiceChannelU[0],
                        false, cancelSource.Token);
                });
                Task zTask = Task.Run(() =>
                {
                    getAxisByType("Z").GoAbs(z_pos, null, cancelSource.Token);
                });
                Task channelTask = Task.Run(() =>
                {
                    getAxisByName(axis).GoAbs(new float[2] { naziaiPos.X, naziaiPos.Y }, (Action)null, cancelSource.Token);
                });
                // If any task faulted, awaiting WhenAll throws that fault into the general catch.
                // If tasks were only cancelled, it throws a TaskCanceledException, which the
                // OperationCanceledException catch handles.
                await Task.WhenAll(gripTask, zTask, channelTask).ConfigureAwait(false);
                if (cancelSource.IsCancellationRequested)
                {
                    DriverLibrary.Log.Record(DriverLibrary.Log.LogType.Infomation, $"活顶起-运动中断");
                    return false;
                }
                return true;
            }
            catch (OperationCanceledException)
            {
                DriverLibrary.Log.Record(DriverLibrary.Log.LogType.Warn, $"活顶起-取消");
                return false;
            }
            catch (Exception ex)
            {
                DriverLibrary.Log.Record(DriverLibrary.Log.LogType.Exception, $"活顶起-异常");
                DriverLibrary.Log.Record(DriverLibrary.Log.LogType.Exception, DriverLibrary.Utils.Convert.ConvertExceptionMsg(ex));
                throw ex;
            }
            finally
            {
                DriverLibrary.Log.Record(DriverLibrary.Log.LogType.Infomation, $"完成活顶起指令");
                interrupt.UnRegister(m_param.armId);
            }
        }
    }
}
