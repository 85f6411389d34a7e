// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class LanguageInfo
    {
        /// <summary>
        /// Every property in this table is expression-bodied, so MessageLookup.Get runs again on
        /// each read and nothing is cached here. The key is nameof of the property itself: reading
        /// CD_CallMsg passes "CD_CallMsg". Renaming a property therefore also renames the key it
        /// asks for, and any message data stored under the old name would stop matching.
        /// </summary>
        public static string CD_CallMsg => MessageLookup.Get(nameof(CD_CallMsg));
        public static string CD_CheckParamFail => MessageLookup.Get(nameof(CD_CheckParamFail));
        public static string CD_ComponentDisconnect => MessageLookup.Get(nameof(CD_ComponentDisconnect));
        public static string CD_ControlCard => MessageLookup.Get(nameof(CD_ControlCard));
        public static string CD_ControlCardInitError => MessageLookup.Get(nameof(CD_ControlCardInitError));
        /// <summary>
        /// CD_DeviationDistanceBeyondRange and CD_DistanceBeyondRange are separate members that
        /// send separate keys, so a caller gets a different lookup depending on which one it reads.
        /// </summary>
        public static string CD_DeviationDistanceBeyondRange => MessageLookup.Get(nameof(CD_DeviationDistanceBeyondRange));
        public static string CD_DistanceBeyondRange => MessageLookup.Get(nameof(CD_DistanceBeyondRange));
        /// <summary>
        /// CD_DistanceMeasureError and CD_DistaneMeasureError further down send keys that differ by
        /// one letter, so they are looked up independently and are not interchangeable at call
        /// sites.
        /// </summary>
        public static string CD_DistanceMeasureError => MessageLookup.Get(nameof(CD_DistanceMeasureError));
        public static string CD_DistanceMeasureValue => MessageLookup.Get(nameof(CD_DistanceMeasureValue));
        public static string CD_DistanceSampling => MessageLookup.Get(nameof(CD_DistanceSampling));
        public static string CD_DistaneMeasureError => MessageLookup.Get(nameof(CD_DistaneMeasureError));
        public static string CD_EMGStop => MessageLookup.Get(nameof(CD_EMGStop));
        public static string CD_FFUError => MessageLookup.Get(nameof(CD_FFUError));
        public static string CD_FloodlightError => MessageLookup.Get(nameof(CD_FloodlightError));
        public static string CD_GetDistanceError => MessageLookup.Get(nameof(CD_GetDistanceError));
        /// <summary>
        /// CD_MoveActionFaile, CD_MoveXActionFaile and CD_MoveYActionFaile pass their names exactly
        /// as spelled, so changing the spelling of any of them changes the key that is looked up.
        /// </summary>
        public static string CD_MoveActionFaile => MessageLookup.Get(nameof(CD_MoveActionFaile));
        public static string CD_MoveXActionFaile => MessageLookup.Get(nameof(CD_MoveXActionFaile));
        public static string CD_MoveYActionFaile => MessageLookup.Get(nameof(CD_MoveYActionFaile));
        public static string CD_NoAxis => MessageLookup.Get(nameof(CD_NoAxis));
        public static string CD_NotHome => MessageLookup.Get(nameof(CD_NotHome));
        public static string CD_ReturnMsg => MessageLookup.Get(nameof(CD_ReturnMsg));
        public static string CD_WriteSignalError => MessageLookup.Get(nameof(CD_WriteSignalError));
        public static string E => MessageLookup.Get(nameof(E));
        /// <summary>
        /// nameof yields the whole identifier, so the key here is the full underscore-joined
        /// phrase, character for character.
        /// </summary>
        public static string Has_the_tip_been_placed_or_whether_the_tip_sensor_signal_is_abnormal => MessageLookup.Get(nameof(Has_the_tip_been_placed_or_whether_the_tip_sensor_signal_is_abnormal));
        public static string HintUI7 => MessageLookup.Get(nameof(HintUI7));
        public static string Hint_CommandAvailable01 => MessageLookup.Get(nameof(Hint_CommandAvailable01));
        public static string Init_tip8 => MessageLookup.Get(nameof(Init_tip8));
        public static string Input_Hint6 => MessageLookup.Get(nameof(Input_Hint6));
        /// <summary>
        /// MachineBase_Mix1 to MachineBase_Mix23 are listed in text order (Mix1, Mix10 … Mix19,
        /// Mix2, Mix20 …), not in numeric order. Each number is its own member with its own key, so
        /// a new numbered message needs a new property whose name is that key.
        /// </summary>
        public static string MachineBase_Mix1 => MessageLookup.Get(nameof(MachineBase_Mix1));
        public static string MachineBase_Mix10 => MessageLookup.Get(nameof(MachineBase_Mix10));
        public static string MachineBase_Mix11 => MessageLookup.Get(nameof(MachineBase_Mix11));
        public static string MachineBase_Mix12 => MessageLookup.Get(nameof(MachineBase_Mix12));
        public static string MachineBase_Mix13 => MessageLookup.Get(nameof(MachineBase_Mix13));
        public static string MachineBase_Mix14 => MessageLookup.Get(nameof(MachineBase_Mix14));
        public static string MachineBase_Mix15 => MessageLookup.Get(nameof(MachineBase_Mix15));
        public static string MachineBase_Mix16 => MessageLookup.Get(nameof(MachineBase_Mix16));
        public static string MachineBase_Mix17 => MessageLookup.Get(nameof(MachineBase_Mix17));
        public static string MachineBase_Mix18 => MessageLookup.Get(nameof(MachineBase_Mix18));
        public static string MachineBase_Mix19 => MessageLookup.Get(nameof(MachineBase_Mix19));
        public static string MachineBase_Mix2 => MessageLookup.Get(nameof(MachineBase_Mix2));
        public static string MachineBase_Mix20 => MessageLookup.Get(nameof(MachineBase_Mix20));
        public static string MachineBase_Mix21 => MessageLookup.Get(nameof(MachineBase_Mix21));
        public static string MachineBase_Mix22 => MessageLookup.Get(nameof(MachineBase_Mix22));
        public static string MachineBase_Mix23 => MessageLookup.Get(nameof(MachineBase_Mix23));
        public static string MachineBase_Mix3 => MessageLookup.Get(nameof(MachineBase_Mix3));
        public static string MachineBase_Mix4 => MessageLookup.Get(nameof(MachineBase_Mix4));
        public static string MachineBase_Mix5 => MessageLookup.Get(nameof(MachineBase_Mix5));
        public static string MachineBase_Mix6 => MessageLookup.Get(nameof(MachineBase_Mix6));
        public static string MachineBase_Mix7 => MessageLookup.Get(nameof(MachineBase_Mix7));
        public static string MachineBase_Mix8 => MessageLookup.Get(nameof(MachineBase_Mix8));
        public static string MachineBase_Mix9 => MessageLookup.Get(nameof(MachineBase_Mix9));
        public static string Mix_Error => MessageLookup.Get(nameof(Mix_Error));
        public static string Mix_Respansecup => MessageLookup.Get(nameof(Mix_Respansecup));
        /// <summary>
        /// Identifiers written in Chinese characters work the same way: nameof returns the
        /// identifier unchanged, so the key passed is that Chinese text. The source file's encoding
        /// must keep these characters intact, or the identifier and its key both change.
        /// </summary>
        public static string R1轴移动出现异常 => MessageLookup.Get(nameof(R1轴移动出现异常));
        public static string Z轴下降出现异常 => MessageLookup.Get(nameof(Z轴下降出现异常));
        public static string Z轴移动出现异常 => MessageLookup.Get(nameof(Z轴移动出现异常));
        public static string 参数错误请检查 => MessageLookup.Get(nameof(参数错误请检查));
        public static string 吸头盒检测异常 => MessageLookup.Get(nameof(吸头盒检测异常));
        public static string 底物XY平面移动出现异常 => MessageLookup.Get(nameof(底物XY平面移动出现异常));
        public static string 底物距离计算 => MessageLookup.Get(nameof(底物距离计算));
        public static string 当前Z轴数值超出可用范围 => MessageLookup.Get(nameof(当前Z轴数值超出可用范围));
        public static string 当前孔排数量超出可用范围 => MessageLookup.Get(nameof(当前孔排数量超出可用范围));
        public static string 当前模块处于急停状态 => MessageLookup.Get(nameof(当前模块处于急停状态));
        public static string 当前模块未初始化 => MessageLookup.Get(nameof(当前模块未初始化));
        public static string 当前模块未回机械原点 => MessageLookup.Get(nameof(当前模块未回机械原点));
        public static string 当前没有找到与当前孔排相匹配的液面检测数据 => MessageLookup.Get(nameof(当前没有找到与当前孔排相匹配的液面检测数据));
        public static string 当前连接缺少培养皿液面高度检测所必需的配置 => MessageLookup.Get(nameof(当前连接缺少培养皿液面高度检测所必需的配置));
        /// <summary>
        /// Short keys such as 成功 follow the same rule; the property name and the key are identical.
        /// </summary>
        public static string 成功 => MessageLookup.Get(nameof(成功));
        public static string 执行完培养皿探测 => MessageLookup.Get(nameof(执行完培养皿探测));
        public static string 执行完清理误差出现异常 => MessageLookup.Get(nameof(执行完清理误差出现异常));
        public static string 移动完成 => MessageLookup.Get(nameof(移动完成));
    }
}
