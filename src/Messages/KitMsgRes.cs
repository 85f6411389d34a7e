// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class KitMsgRes
    {
        /// <summary>
        /// CodeToMsg hands the caller's string straight to MessageLookup.Get. So
        /// CodeToMsg("NoHome") asks for the same key as M0000.NoHome below.
        /// </summary>
        public static string CodeToMsg(string key) => MessageLookup.Get(key);
        public static partial class M0000
        {
            /// <summary>
            /// nameof gives only the simple name, so M0000.EMGStop looks up "EMGStop", the same key
            /// as LangPack.CurrentLanguageContent.EMGStop. The nested class name M0000 is not part
            /// of the key.
            /// </summary>
            public static string EMGStop => MessageLookup.Get(nameof(EMGStop));
            public static string Mount => MessageLookup.Get(nameof(Mount));
            public static string NoHome => MessageLookup.Get(nameof(NoHome));
            public static string NoInit => MessageLookup.Get(nameof(NoInit));
        }
        public static partial class M5000
        {
            /// <summary>
            /// The same holds in M5000: the class name adds nothing to the key. Moving a member
            /// between M0000 and M5000 keeps its lookup unchanged, but callers' qualified names
            /// must change.
            /// </summary>
            public static string ErrTipInSolu => MessageLookup.Get(nameof(ErrTipInSolu));
            public static string HighSuckWaterHeigh => MessageLookup.Get(nameof(HighSuckWaterHeigh));
            public static string LiquidNotEnough => MessageLookup.Get(nameof(LiquidNotEnough));
            public static string MixChannelSum => MessageLookup.Get(nameof(MixChannelSum));
            public static string MixFail => MessageLookup.Get(nameof(MixFail));
            public static string MixVPreToBig => MessageLookup.Get(nameof(MixVPreToBig));
            public static string MixVToBig => MessageLookup.Get(nameof(MixVToBig));
            public static string MoveReversalFail => MessageLookup.Get(nameof(MoveReversalFail));
            public static string NoArmId => MessageLookup.Get(nameof(NoArmId));
            /// <summary>
            /// The Succ members are looked up the same way as the failure ones; this class does not
            /// separate them by key.
            /// </summary>
            public static string SuccInhale => MessageLookup.Get(nameof(SuccInhale));
            public static string SuccMove => MessageLookup.Get(nameof(SuccMove));
            public static string SuccMoveProcess => MessageLookup.Get(nameof(SuccMoveProcess));
            public static string SuccMoveToZAsync => MessageLookup.Get(nameof(SuccMoveToZAsync));
            public static string SuccTakeTipSpeed => MessageLookup.Get(nameof(SuccTakeTipSpeed));
            public static string SuccTest => MessageLookup.Get(nameof(SuccTest));
            public static string SuccWrite => MessageLookup.Get(nameof(SuccWrite));
            public static string SuckWaterHeigh => MessageLookup.Get(nameof(SuckWaterHeigh));
            /// <summary>
            /// TPA1 and TPA5 are two separate keys, "TPA1" and "TPA5".
            /// </summary>
            public static string TPA1 => MessageLookup.Get(nameof(TPA1));
            public static string TPA5 => MessageLookup.Get(nameof(TPA5));
            /// <summary>
            /// XRangePass and XRangePassGrip are separate keys even though one name starts with the
            /// other.
            /// </summary>
            public static string XRangePass => MessageLookup.Get(nameof(XRangePass));
            public static string XRangePassGrip => MessageLookup.Get(nameof(XRangePassGrip));
            public static string XYMove => MessageLookup.Get(nameof(XYMove));
        }
    }
}
