// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class Lang
    {
        /// <summary>
        /// Every property here returns MessageLookup.Get of its own simple name, and the class name
        /// Lang never enters the key. Same-named members in other tables therefore share a key; for
        /// example, Lang.EmergencyStopped and LangRes.EmergencyStopped both ask for
        /// "EmergencyStopped".
        /// </summary>
        public static string ArmIdError => MessageLookup.Get(nameof(ArmIdError));
        /// <summary>
        /// AxisSetNotExist looks up "AxisSetNotExist". It has no key in common with
        /// LangRes.AxisSetNotFound or LangResource.AxisSetIsNull, since each name is its own key.
        /// </summary>
        public static string AxisSetNotExist => MessageLookup.Get(nameof(AxisSetNotExist));
        /// <summary>
        /// The Coating group gives four keys. CoatingMoveFailed, CoatingStartMoveFailed and
        /// CoatingZMoveFailed are separate entries, and none is derived from another.
        /// </summary>
        public static string CoatingInformation => MessageLookup.Get(nameof(CoatingInformation));
        public static string CoatingMoveFailed => MessageLookup.Get(nameof(CoatingMoveFailed));
        public static string CoatingStartMoveFailed => MessageLookup.Get(nameof(CoatingStartMoveFailed));
        public static string CoatingZMoveFailed => MessageLookup.Get(nameof(CoatingZMoveFailed));
        public static string DiameterRangeInvalid => MessageLookup.Get(nameof(DiameterRangeInvalid));
        /// <summary>
        /// DiffBetweenFixs and DiffBetweenTips differ only in the last word, which is enough to
        /// make two keys.
        /// </summary>
        public static string DiffBetweenFixs => MessageLookup.Get(nameof(DiffBetweenFixs));
        public static string DiffBetweenTips => MessageLookup.Get(nameof(DiffBetweenTips));
        /// <summary>
        /// DistanceMeasurement and DistanceMeasurementValues are separate keys even though one name
        /// starts with the other.
        /// </summary>
        public static string DistanceMeasureNotFound => MessageLookup.Get(nameof(DistanceMeasureNotFound));
        public static string DistanceMeasurement => MessageLookup.Get(nameof(DistanceMeasurement));
        public static string DistanceMeasurementValues => MessageLookup.Get(nameof(DistanceMeasurementValues));
        /// <summary>
        /// DistanceOutOfRange and GetDistanceFailed have prefixed twins further down,
        /// MachineX5_DistanceOutOfRange and MachineX5_GetDistanceFailed. The prefix and underscore
        /// are part of the key, so the plain and prefixed members look up different entries.
        /// </summary>
        public static string DistanceOutOfRange => MessageLookup.Get(nameof(DistanceOutOfRange));
        public static string DropTipFailed => MessageLookup.Get(nameof(DropTipFailed));
        /// <summary>
        /// EmergencyStopped, MachineBase_EmgStop, machineEMGStopping and
        /// Resources.Localization.MsgMachineIsEMGStop are four separate keys.
        /// </summary>
        public static string EmergencyStopped => MessageLookup.Get(nameof(EmergencyStopped));
        public static string FlatnessOutOfRange => MessageLookup.Get(nameof(FlatnessOutOfRange));
        public static string GetDistanceFailed => MessageLookup.Get(nameof(GetDistanceFailed));
        /// <summary>
        /// Each Gripper member has its own key. GripperZMoveFailed here and MoveGripperZFailed
        /// further down are distinct keys with the words in a different order.
        /// </summary>
        public static string GripperGripMoveToInitialFail => MessageLookup.Get(nameof(GripperGripMoveToInitialFail));
        public static string GripperGripMoveToPlatform => MessageLookup.Get(nameof(GripperGripMoveToPlatform));
        public static string GripperMoveFailed => MessageLookup.Get(nameof(GripperMoveFailed));
        public static string GripperResetFailed => MessageLookup.Get(nameof(GripperResetFailed));
        public static string GripperZMoveFailed => MessageLookup.Get(nameof(GripperZMoveFailed));
        public static string JogMoveFailed => MessageLookup.Get(nameof(JogMoveFailed));
        /// <summary>
        /// The MachineBase_ prefix stays in the key. MachineBase_NotInit asks for
        /// "MachineBase_NotInit", not "NotInit" or "NotInitialized".
        /// </summary>
        public static string MachineBase_EmgStop => MessageLookup.Get(nameof(MachineBase_EmgStop));
        public static string MachineBase_MeasurementPointError => MessageLookup.Get(nameof(MachineBase_MeasurementPointError));
        public static string MachineBase_NeedHome => MessageLookup.Get(nameof(MachineBase_NeedHome));
        public static string MachineBase_NotInit => MessageLookup.Get(nameof(MachineBase_NotInit));
        public static string MachineBase_TipsZResetError => MessageLookup.Get(nameof(MachineBase_TipsZResetError));
        /// <summary>
        /// MachineRan_ members follow the same rule: MachineRan_DistanceMeasureParamError is one
        /// key and MachineX5_DistanceMeasureParamNull is another.
        /// </summary>
        public static string MachineRan_DistanceMeasureParamError => MessageLookup.Get(nameof(MachineRan_DistanceMeasureParamError));
        public static string MachineRan_MeasurementError => MessageLookup.Get(nameof(MachineRan_MeasurementError));
        public static string MachineRan_MeasurementSummary => MessageLookup.Get(nameof(MachineRan_MeasurementSummary));
        /// <summary>
        /// The MachineX5_ block repeats several plain names under a prefix. Renaming one of these
        /// members to drop the prefix would change its key to the plain name.
        /// </summary>
        public static string MachineX5_DistanceMeasureParamNull => MessageLookup.Get(nameof(MachineX5_DistanceMeasureParamNull));
        public static string MachineX5_DistanceOutOfRange => MessageLookup.Get(nameof(MachineX5_DistanceOutOfRange));
        public static string MachineX5_GetDistanceFailed => MessageLookup.Get(nameof(MachineX5_GetDistanceFailed));
        public static string MachineX5_GripperRResetFailed => MessageLookup.Get(nameof(MachineX5_GripperRResetFailed));
        public static string MachineX5_GripperZResetFailed => MessageLookup.Get(nameof(MachineX5_GripperZResetFailed));
        public static string MachineX5_TipsYMoveFailed => MessageLookup.Get(nameof(MachineX5_TipsYMoveFailed));
        public static string MachineX5_XAxisMoveFailed => MessageLookup.Get(nameof(MachineX5_XAxisMoveFailed));
        public static string MachineX5_XAxisResetFailed => MessageLookup.Get(nameof(MachineX5_XAxisResetFailed));
        /// <summary>
        /// MeasureDist_Fail keeps its underscore in the key, "MeasureDist_Fail", while
        /// MeasureMoveFailed has none.
        /// </summary>
        public static string MeasureDist_Fail => MessageLookup.Get(nameof(MeasureDist_Fail));
        public static string MeasureMoveFailed => MessageLookup.Get(nameof(MeasureMoveFailed));
        public static string ModelNotSupported => MessageLookup.Get(nameof(ModelNotSupported));
        /// <summary>
        /// MoveArmZFailed, MoveGripperZFailed, MoveZFailed, PipetteZMoveFailed and ZSafeMoveFailed
        /// are five separate keys. Which member a caller reads decides which entry is looked up.
        /// </summary>
        public static string MoveArmZFailed => MessageLookup.Get(nameof(MoveArmZFailed));
        public static string MoveGripperZFailed => MessageLookup.Get(nameof(MoveGripperZFailed));
        public static string MoveSpanFailed => MessageLookup.Get(nameof(MoveSpanFailed));
        public static string MoveToGripperSafeAreaFailed => MessageLookup.Get(nameof(MoveToGripperSafeAreaFailed));
        public static string MoveToSafeZFailed => MessageLookup.Get(nameof(MoveToSafeZFailed));
        public static string MoveXYFailed => MessageLookup.Get(nameof(MoveXYFailed));
        public static string MoveZFailed => MessageLookup.Get(nameof(MoveZFailed));
        public static string NoDistanceMeasure => MessageLookup.Get(nameof(NoDistanceMeasure));
        /// <summary>
        /// NotHomed and NotInitialized share their keys with the same-named members of LangRes,
        /// since both pass the bare names "NotHomed" and "NotInitialized".
        /// </summary>
        public static string NotHomed => MessageLookup.Get(nameof(NotHomed));
        public static string NotInitialized => MessageLookup.Get(nameof(NotInitialized));
        public static string NumberNotEqual => MessageLookup.Get(nameof(NumberNotEqual));
        /// <summary>
        /// ParamError, ParameterError, ParameterInvalid and invalidParam are four distinct keys.
        /// ParameterError matches LangRes.ParameterError and LangResource.ParameterError() by name,
        /// so all three look up the same key.
        /// </summary>
        public static string ParamError => MessageLookup.Get(nameof(ParamError));
        public static string ParameterError => MessageLookup.Get(nameof(ParameterError));
        public static string ParameterInvalid => MessageLookup.Get(nameof(ParameterInvalid));
        public static string PipetteZMoveFailed => MessageLookup.Get(nameof(PipetteZMoveFailed));
        public static string RotateGripperFailed => MessageLookup.Get(nameof(RotateGripperFailed));
        public static string SafeZError => MessageLookup.Get(nameof(SafeZError));
        public static string ShakeFailed => MessageLookup.Get(nameof(ShakeFailed));
        public static string ShakeZFailed => MessageLookup.Get(nameof(ShakeZFailed));
        public static string TipBCMoveToXMMFail => MessageLookup.Get(nameof(TipBCMoveToXMMFail));
        public static string TipIdsError => MessageLookup.Get(nameof(TipIdsError));
        public static string TipLeftCannotMoveToUp => MessageLookup.Get(nameof(TipLeftCannotMoveToUp));
        public static string TipLeftMoveToMarkPointFail => MessageLookup.Get(nameof(TipLeftMoveToMarkPointFail));
        public static string TipLeftMoveToSafeHeigthFail => MessageLookup.Get(nameof(TipLeftMoveToSafeHeigthFail));
        /// <summary>
        /// TipNotMounted and TipNotUnloaded differ by one word and are separate keys. TipNotMounted
        /// is also distinct from InstrumentMessageStr.TipNotMoundStr.
        /// </summary>
        public static string TipNotMounted => MessageLookup.Get(nameof(TipNotMounted));
        public static string TipNotUnloaded => MessageLookup.Get(nameof(TipNotUnloaded));
        public static string UnloadTip => MessageLookup.Get(nameof(UnloadTip));
        public static string ZSafeMoveFailed => MessageLookup.Get(nameof(ZSafeMoveFailed));
        /// <summary>
        /// Members from here on start with a lower-case letter. C# identifiers are case-sensitive,
        /// so armIdStr gives the key "armIdStr", which is a different string from "ArmIdStr" or
        /// ArmIdError's "ArmIdError".
        /// </summary>
        public static string armIdStr => MessageLookup.Get(nameof(armIdStr));
        public static string gripperMoveInOriginalPos => MessageLookup.Get(nameof(gripperMoveInOriginalPos));
        public static string invalidParam => MessageLookup.Get(nameof(invalidParam));
        public static string lessSafePosition => MessageLookup.Get(nameof(lessSafePosition));
        public static string machineEMGStopping => MessageLookup.Get(nameof(machineEMGStopping));
        /// <summary>
        /// machineNotInitialized differs from NotInitialized and MachineBase_NotInit in its text,
        /// not only in case, so all three are separate keys.
        /// </summary>
        public static string machineNotInitialized => MessageLookup.Get(nameof(machineNotInitialized));
        public static string sickAxisMoveErr => MessageLookup.Get(nameof(sickAxisMoveErr));
        public static string stdParamStr => MessageLookup.Get(nameof(stdParamStr));
        public static string stdResultStr => MessageLookup.Get(nameof(stdResultStr));
        /// <summary>
        /// The tipBox members keep their mixed case in the key, for example "tipBoxUnLoadFail" with
        /// a capital L.
        /// </summary>
        public static string tipBoxUnLoadFail => MessageLookup.Get(nameof(tipBoxUnLoadFail));
        public static string tipBoxUnloadNewTipByPipelineVectorErr => MessageLookup.Get(nameof(tipBoxUnloadNewTipByPipelineVectorErr));
        public static string tipBoxUnloadPositionTreeBarErr => MessageLookup.Get(nameof(tipBoxUnloadPositionTreeBarErr));
        public static string tipDropDrop => MessageLookup.Get(nameof(tipDropDrop));
        public static string tipDropZInPosition => MessageLookup.Get(nameof(tipDropZInPosition));
        public static string tipMoveAwayZErr => MessageLookup.Get(nameof(tipMoveAwayZErr));
        public static string tipRotatingToZero => MessageLookup.Get(nameof(tipRotatingToZero));
        public static string tipRotatingXYInOriginalPos => MessageLookup.Get(nameof(tipRotatingXYInOriginalPos));
        public static string tipsUnloadMoveSH => MessageLookup.Get(nameof(tipsUnloadMoveSH));
        public static string unloadOutSafePosition => MessageLookup.Get(nameof(unloadOutSafePosition));
        public static string xMoveInitPosErr => MessageLookup.Get(nameof(xMoveInitPosErr));
        public static string xMoveWaitErr => MessageLookup.Get(nameof(xMoveWaitErr));
        /// <summary>
        /// GetString passes any caller string on unchanged, so GetString("ParamError") asks for the
        /// same key as the ParamError property. It is the route for keys that have no property
        /// here.
        /// </summary>
        public static string GetString(string key) => MessageLookup.Get(key);
        public static partial class Resources
        {
            public static partial class Localization
            {
                /// <summary>
                /// nameof yields only the member name, so Lang.Resources.Localization.AirPressure
                /// looks up "AirPressure". The two nested class names add nothing to the key and
                /// can be renamed without changing any lookup.
                /// </summary>
                public static string AirPressure => MessageLookup.Get(nameof(AirPressure));
                public static string AppearTipGripStateError => MessageLookup.Get(nameof(AppearTipGripStateError));
                public static string B2WELLErr => MessageLookup.Get(nameof(B2WELLErr));
                /// <summary>
                /// GoHomeFail, HomeFail and MachineHomeFirst are three separate keys, and none of
                /// them is the same as NotHomed in the outer class.
                /// </summary>
                public static string GoHomeFail => MessageLookup.Get(nameof(GoHomeFail));
                /// <summary>
                /// GripCloseFail, GripOpenFail and GripDistanceErr each have their own key. They
                /// are separate from the outer Gripper members and from TipsCloseFail below.
                /// </summary>
                public static string GripCloseFail => MessageLookup.Get(nameof(GripCloseFail));
                public static string GripDistanceErr => MessageLookup.Get(nameof(GripDistanceErr));
                public static string GripOpenFail => MessageLookup.Get(nameof(GripOpenFail));
                public static string HomeFail => MessageLookup.Get(nameof(HomeFail));
                public static string ItemOneOverTwo => MessageLookup.Get(nameof(ItemOneOverTwo));
                public static string MachineHomeFirst => MessageLookup.Get(nameof(MachineHomeFirst));
                public static string MoveGrip2TargetFail => MessageLookup.Get(nameof(MoveGrip2TargetFail));
                public static string MsgMachineIsEMGStop => MessageLookup.Get(nameof(MsgMachineIsEMGStop));
                public static string ProgramOutErr => MessageLookup.Get(nameof(ProgramOutErr));
                /// <summary>
                /// The key is the identifier as written, "QuaralinErrConfigXml". Its spelling must
                /// stay as it is for the lookup to stay on the same entry.
                /// </summary>
                public static string QuaralinErrConfigXml => MessageLookup.Get(nameof(QuaralinErrConfigXml));
                public static string ResultNone => MessageLookup.Get(nameof(ResultNone));
                public static string TipsCloseFail => MessageLookup.Get(nameof(TipsCloseFail));
            }
        }
    }
}
