/*
 * Reads one distance value from the distance-measuring component held by MachineBase and returns
 * it in an HxResult. It refreshes the language setting and rejects any language other than 1 or 2.
 * It then checks the component before reading, and the finally block logs every outcome,
 * exceptions included.
 */
using System;
using System.Collections.Generic;
using DriverLibrary;
using System.Runtime.CompilerServices;
using DriverManager;

namespace DriverLib.Engine
{
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult DistanceMeasure()
        {
            HxResult ret = new HxResult() { Result = ResultType.Fail };
            float distance = 0;
            bool readOk = true;
            SetLanguage();
            // Both accepted languages take the same measurement path. Any other value returns
            // early with its reason in Information rather than AlarmInfo.
            switch (CommonConfig.GetInstance().Language)
            {
                case 1:
                    break;

                case 2:

                    break;

                default:
                    ret = new HxResult()
                    {
                        Information = string.Format("language error not 1 or 2"),
                        Result = ResultType.Fail
                    };
                    return ret;
            }
            try
            {
                if (_distaneMeasuresComp == null)
                {
                    // Failure paths set only AlarmInfo; Result starts as Fail and only the success
                    // path changes it.
                    ret.AlarmInfo = string.Format("测距失败：未看到_distaneMeasuresComp组件");
                    return ret;
                }
                if (_distaneMeasuresComp == null || !_distaneMeasuresComp.IsValid)
                {
                    ret.AlarmInfo = string.Format("{0}测距失败：_distaneMeasuresComp初始化未完成,原因:{1}", DriverMgr.GetInstance().EquipmentID, _distaneMeasuresComp);
                    return ret;
                }
                // The reading arrives only through the ref argument. A false return leaves Result
                // at Fail.
                readOk = _distaneMeasuresComp.GetDistance("FJPK", ref distance, 5);
                if (!readOk)
                {
                    ret.AlarmInfo = string.Format("测距失败：DistaneMeasuresComp获取数值失败");
                    return ret;
                }
                ret.Result = ResultType.Success;
                // The distance is returned as the single entry of Details, formatted by
                // float.ToString with the current culture.
                ret.Details = new List<string>() { distance.ToString() };
                return ret;
            }
            catch (Exception ex)
            {
                ret.AlarmInfo = ex.ToString();
                return ret;
            }
            finally
            {
                // This runs on every return path. Details is set only on success, so failures log
                // an empty suffix.
                LogHelper.WriteLog("Wafer Transfer PT4 Down set in the location" + (ret.Details != null && ret.Details.Count > 0 ? ret.Details[0] : string.Empty));
            }
        }
    }
}
