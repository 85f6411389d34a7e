// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class LangPack
    {
        public static partial class CurrentLanguageContent
        {
            /// <summary>
            /// CurrentLanguageContent is nested inside LangPack, but nameof gives only the simple
            /// name, so ArmIDError looks up "ArmIDError". Because C# names are case-sensitive, this
            /// is a different key from Lang.ArmIdError's "ArmIdError".
            /// </summary>
            public static string ArmIDError => MessageLookup.Get(nameof(ArmIDError));
            /// <summary>
            /// EMGStop asks for "EMGStop", the same key as KitMsgRes.M0000.EMGStop, because neither
            /// class path is part of the key.
            /// </summary>
            public static string EMGStop => MessageLookup.Get(nameof(EMGStop));
            public static string NoMotionParamSet => MessageLookup.Get(nameof(NoMotionParamSet));
            public static string NotGoHome => MessageLookup.Get(nameof(NotGoHome));
            public static string NotInitMachine => MessageLookup.Get(nameof(NotInitMachine));
            /// <summary>
            /// STipretuntToZeroErr and ZretuntToMixPosErr use the identifiers as spelled, so their
            /// keys are exactly those strings.
            /// </summary>
            public static string STipretuntToZeroErr => MessageLookup.Get(nameof(STipretuntToZeroErr));
            public static string SourceTipPosOutList => MessageLookup.Get(nameof(SourceTipPosOutList));
            public static string StandardNotMounded => MessageLookup.Get(nameof(StandardNotMounded));
            /// <summary>
            /// TipAspirateErr, TipDispenseErr, TipDispenseErrWhenDispense, TipInitErr and
            /// TipPreAspirateErr are five separate keys. A longer name that starts with a shorter
            /// one is not treated as a variant of it.
            /// </summary>
            public static string TipAspirateErr => MessageLookup.Get(nameof(TipAspirateErr));
            public static string TipDispenseErr => MessageLookup.Get(nameof(TipDispenseErr));
            public static string TipDispenseErrWhenDispense => MessageLookup.Get(nameof(TipDispenseErrWhenDispense));
            public static string TipInitErr => MessageLookup.Get(nameof(TipInitErr));
            public static string TipPreAspirateErr => MessageLookup.Get(nameof(TipPreAspirateErr));
            public static string WIPflowVolumeErr => MessageLookup.Get(nameof(WIPflowVolumeErr));
            public static string WIPvolumeOrCyclesErr => MessageLookup.Get(nameof(WIPvolumeOrCyclesErr));
            public static string XYmixPositionErr => MessageLookup.Get(nameof(XYmixPositionErr));
            public static string ZmixCmdErr => MessageLookup.Get(nameof(ZmixCmdErr));
            public static string ZretuntToMixPosErr => MessageLookup.Get(nameof(ZretuntToMixPosErr));
        }
    }
}
