/*
 * Declares the enumerations the engine shares: machine model, Y-axis and ADP channel layouts,
 * retained family codes, step results, interrupt commands and action kinds; the file holds no
 * logic or state.
 */
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;

namespace DriverLib.Engine
{
    /// <summary>
    /// 模式
    /// </summary>
    public enum ModelType
    {
        /// <summary>
        /// Values are implicit, counting up from 0 in declaration order, so inserting or reordering
        /// members changes the number of every later member.
        /// </summary>
        Lite,
        Lite200,
        X1,
        Choice,
        Lite_Choice,
        Choice_SH,
        Elisa,
        T200,
        T400,
        X5,
        X3,
        X9,
        MITAFEN,//MITAFEN-2000 TriSEquencer
        NucleicAcid_1,//MITAFEN-2000 TriClaw
        NucleicAcid_2,//MITAFEN-2000 simplified TriClaw
        mRNA,
        Matrix32,
        virl,
    }
    public enum AxisYStructureType
    {
        OneAxisForADPAndGripper,
        TwoAxisesForADPAndGripper,
        ThreeAxisesForTwoADPAndOneGripper
    }


    /// <summary>
    /// 机型类型 作废，暂保留
    /// </summary>
    public enum FamilyType
    {
        X1,
        T200,
        Choice,
        Choice_SH,
    }


    /// <summary>
    /// 结果
    /// </summary>
    public enum ResultType
    {
        /// <summary>
        /// Explicit numbers fix each code regardless of order; since Unexec is -1, an unassigned
        /// ResultType defaults to 0, which is Default rather than Unexec.
        /// </summary>
        Unexec = -1, //未执行
        Default = 0, //未初始化
        Fail = 1,    //失败
        Success = 2, // 成功
        Retry = 3,   // 重试
        RetryQ = 4,   // 重试并弃版
        FailQ = 5,    // 失败并弃版
        Timeout = 6
    }


    public enum ADPStructureType
    {
        SingleChannel,
        MultiChannelFixedSpacing,
        MultiChannelVariableEqualSpacing,
        MultiChannelVariableEqualSpacingAndIntegratedZ,
        MultiChannelVariableUnequalSpacing,
        MultiChannelVariableUnequalSpacingAndIntegratedZ
    }

    public enum InterruptCammand
    {
        /// <summary>
        /// None comes first, so it is the default (0) value.
        /// </summary>
        None,//无
        Puse,//暂停
        Resume,//恢复
        Stop,//中止
        PowerOff,
        Pause,
        Abort,
        Alarm,
        EmgStop,
        HardStop
    }

    public enum ActionType
    {
        /// <summary>
        /// All is the default (0) value of an unassigned ActionType.
        /// </summary>
        All,
        LoadTip,
        UnloadTip,
        Aspirate,
        Dispense,
        Mix,
        Pick,
        Place,
        DistanceMeasure,
        Choice,
        Coating,
        Others
    }

}
