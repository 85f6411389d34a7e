// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class LanguageResource
    {
        public static partial class Result
        {
            /// <summary>
            /// Result is nested in LanguageResource, so callers write
            /// LanguageResource.Result.ArgumentError. nameof gives only the member name, so the key
            /// is "ArgumentError", without the class path.
            /// </summary>
            public static string ArgumentError => MessageLookup.Get(nameof(ArgumentError));
            public static string ArmMoveFailed => MessageLookup.Get(nameof(ArmMoveFailed));
            public static string ArmPositionIsDangerous => MessageLookup.Get(nameof(ArmPositionIsDangerous));
            public static string AxisMoveAbsFailed => MessageLookup.Get(nameof(AxisMoveAbsFailed));
            public static string GlobalAlarmExt => MessageLookup.Get(nameof(GlobalAlarmExt));
            public static string GripperMoveGIsFailed => MessageLookup.Get(nameof(GripperMoveGIsFailed));
            public static string GripperMoveQIsFailed => MessageLookup.Get(nameof(GripperMoveQIsFailed));
            public static string InvalidAxisName => MessageLookup.Get(nameof(InvalidAxisName));
            /// <summary>
            /// The digit is part of the name and so part of the key: "IsWrong1".
            /// </summary>
            public static string IsWrong1 => MessageLookup.Get(nameof(IsWrong1));
            public static string MachineNotHome => MessageLookup.Get(nameof(MachineNotHome));
            public static string MachineNotInit => MessageLookup.Get(nameof(MachineNotInit));
            public static string ModelIsWrong => MessageLookup.Get(nameof(ModelIsWrong));
            public static string NotExistObject => MessageLookup.Get(nameof(NotExistObject));
            /// <summary>
            /// NotNullOrIsRepeat sends its name unchanged as the key; the two conditions in the
            /// name share this single key.
            /// </summary>
            public static string NotNullOrIsRepeat => MessageLookup.Get(nameof(NotNullOrIsRepeat));
            public static string TipMoveXFailed => MessageLookup.Get(nameof(TipMoveXFailed));
            public static string TipMoveZFailed => MessageLookup.Get(nameof(TipMoveZFailed));
            /// <summary>
            /// Members are static properties recomputed on each read; the nested class holds no
            /// state.
            /// </summary>
            public static string TipsDistanceIsWrong => MessageLookup.Get(nameof(TipsDistanceIsWrong));
        }
    }
}
