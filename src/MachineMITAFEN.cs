using System.Collections.Concurrent;
using System.Threading;



using Newtonsoft.Json;

namespace DriverLib.Engine
{
    /// <summary>
    /// 化学发光机
    /// </summary>
    public partial class MachineMITAFEN : MachineBase
    {
        #region Data Members

        /// <summary>
        /// 取针手夹爪的药瓶列号(机械手夹爪2)
        /// </summary>
        protected int currentSlotNo_gripper2;
        /// <summary>
        /// 取针手夹爪的试剂瓶架号(机械手夹爪2)
        /// </summary>
        protected int currentTubeRackNo_gripper2;
        /// <summary>
        /// 取针手夹爪的试管行号(机械手夹爪2)
        /// </summary>
        protected int currentTubeRow_gripper2;
        /// <summary>
        /// 取针手夹爪的试管列号(机械手夹爪2)
        /// </summary>
        protected int currentTubeCol_gripper2;
        /// <summary>
        /// 机械手夹爪2的X坐标
        /// </summary>
        protected float currentX2_gripper2;
        /// <summary>
        /// 机械手夹爪2的Y坐标
        /// </summary>
        protected float currentY2_gripper2;
        /// <summary>
        /// 摇匀器是否在拾取位
        /// </summary>
        protected bool isShakerInPickPos = false;
        /// <summary>
        /// 抓瓶手摇匀相关的等待锁
        /// </summary>
        protected ManualResetEvent shakerRunning_signal = new ManualResetEvent(true);

        #endregion

    }
}
