/*
 * Lowers one channel's tip to a per-item Z height, stops early if an interrupt is pending, and
 * then checks that a tip is mounted, returning the caller's result marked Success, or Fail with an
 * alarm.
 */
using DriverLibrary;
using System;

namespace DriverLib.Engine
{
    /// <summary>
    /// 硬件驱动库的根类
    /// </summary>
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {
        private HxResult DetailTaskBody(ChoiceByArrayMParamSH choiceParam, AxisSet axisSet, float zOffset, int itemCounter, HxResult result)
        {
            bool isExistTip = false;
            bool actionSucceeded;
            // channelId is one-based, so channel 1 reads index 0 of AxisChoiceChannelS.
            string tipName = axisSet.AxisChoiceChannelS[choiceParam.channelId[itemCounter] - 1];
            this.SetCurrentMoveTipNames(new string[] { tipName }, false);
            // The target subtracts zOffset, so zAxisVal 50 with zOffset 2 moves to 48.
            actionSucceeded = _tipsComp.MoveAbsZ(tipName, choiceParam.zAxisVal[itemCounter] - zOffset, 100);
            if (!actionSucceeded)
            {
                result.AlarmInfo = (DriverLib.Engine.Properties.Resources.MoveZAxisFailed);
                result.Result = ResultType.Fail;
                return result;
            }
            // On an interrupt, the helper supplies the result that is returned, and the tip check
            // is skipped.
            if (!this.CheckAndResponseInterruptSignal(result, out result))
            {
                return result;
            }
            // 读取是否有吸头
            actionSucceeded = _tipsComp.CheckTipMound(tipName, true, ref isExistTip);
            // A failed read and a read that finds no tip both fail with the same alarm.
            if (!actionSucceeded || !isExistTip)
            {
                result.AlarmInfo = (DriverLib.Engine.Properties.Resources.TipMoundCheckFailed);
                result.Result = ResultType.Fail;
                return result;
            }
            result.Result = ResultType.Success;
            return result;
        }
    }
}
