// Message members the T200 machine reads (alarm and information texts); each returns its own name.
namespace DriverLib.Engine
{
    public partial class MachineT200
    {
        /// <summary>
        /// Each getter here runs MessageLookup.Get on every read and caches nothing; with no
        /// arguments, Get returns the key unchanged, so reading EMGStopKeyState yields the string
        /// "EMGStopKeyState".
        /// </summary>
        private string EMGStopKeyState => MessageLookup.Get(nameof(EMGStopKeyState));
        private string MoveAxisAspiratePosition => MessageLookup.Get(nameof(MoveAxisAspiratePosition));
        /// <summary>
        /// The key comes from nameof, so renaming a property also changes the string it returns;
        /// any code that compares a returned message against a literal has to be renamed with it.
        /// </summary>
        private string Const_ArmAxisNotFound => MessageLookup.Get(nameof(Const_ArmAxisNotFound));
        private string Const_ArmMoveTimeOutDetails => MessageLookup.Get(nameof(Const_ArmMoveTimeOutDetails));
        private string Const_AxisMoveTimeout => MessageLookup.Get(nameof(Const_AxisMoveTimeout));
        private string Const_EMGStop => MessageLookup.Get(nameof(Const_EMGStop));
        private string Const_INTERRUPT_MOTION => MessageLookup.Get(nameof(Const_INTERRUPT_MOTION));
        /// <summary>
        /// The returned text keeps the identifier's exact spelling and case, so this getter returns
        /// "Const_MAchinePosError" character for character.
        /// </summary>
        private string Const_MAchinePosError => MessageLookup.Get(nameof(Const_MAchinePosError));
        private string Const_NOT_INITIALIZE => MessageLookup.Get(nameof(Const_NOT_INITIALIZE));
        private string Const_ReleaseControFailed => MessageLookup.Get(nameof(Const_ReleaseControFailed));
        private string Const_SAXISDISTANCE_NOT_SUPPORTED => MessageLookup.Get(nameof(Const_SAXISDISTANCE_NOT_SUPPORTED));
        private string Const_TakeTipsError => MessageLookup.Get(nameof(Const_TakeTipsError));
        /// <summary>
        /// The numbered prefix stays in the returned text as written: Str005_MachineNotInit returns
        /// "Str005_MachineNotInit", leading zeros included.
        /// </summary>
        private string Str005_MachineNotInit => MessageLookup.Get(nameof(Str005_MachineNotInit));
        private string Str011_MachineInEMGState => MessageLookup.Get(nameof(Str011_MachineInEMGState));
        private string Str019_AxesInterference => MessageLookup.Get(nameof(Str019_AxesInterference));
        private string Str020_SkipLimit => MessageLookup.Get(nameof(Str020_SkipLimit));
        private string Str025_AxisSetAbnormal => MessageLookup.Get(nameof(Str025_AxisSetAbnormal));
        private string Str323_P3DCare3DSensorAbnormal => MessageLookup.Get(nameof(Str323_P3DCare3DSensorAbnormal));
        private string Str380_EtalonZMoveFailing => MessageLookup.Get(nameof(Str380_EtalonZMoveFailing));
        private string Str381_3DCodinate => MessageLookup.Get(nameof(Str381_3DCodinate));
        /// <summary>
        /// Long keys come back whole; MessageLookup.Get neither shortens nor splits the name.
        /// </summary>
        private string Str396_AspirateWaitNotLongerThanAspirateUpZRemainTime => MessageLookup.Get(nameof(Str396_AspirateWaitNotLongerThanAspirateUpZRemainTime));
        private string Str397_AxisSpeedModify => MessageLookup.Get(nameof(Str397_AxisSpeedModify));
        private string Str398_SetDispenseSpaceAndVolumnMorThan0 => MessageLookup.Get(nameof(Str398_SetDispenseSpaceAndVolumnMorThan0));
        private string StrG_AxisNotHome => MessageLookup.Get(nameof(StrG_AxisNotHome));
        private string AspirateDirectionError => MessageLookup.Get(nameof(AspirateDirectionError));
        private string AspirateZValueError => MessageLookup.Get(nameof(AspirateZValueError));
        private string BackDispensePositionFialed => MessageLookup.Get(nameof(BackDispensePositionFialed));
        private string BackInitMixPositionFialed => MessageLookup.Get(nameof(BackInitMixPositionFialed));
        private string Dispense2FialedThenQuit => MessageLookup.Get(nameof(Dispense2FialedThenQuit));
        private string Liquid1AspirateExceedLiquid1Volume => MessageLookup.Get(nameof(Liquid1AspirateExceedLiquid1Volume));
        private string Liquid1AspirateFailed => MessageLookup.Get(nameof(Liquid1AspirateFailed));
        private string Liquid1DispenseFailed => MessageLookup.Get(nameof(Liquid1DispenseFailed));
        private string Liquid1TipIdleAsipirateErrorAndQuit => MessageLookup.Get(nameof(Liquid1TipIdleAsipirateErrorAndQuit));
        private string Liquid2SeparationAirFailed => MessageLookup.Get(nameof(Liquid2SeparationAirFailed));
        private string LiquidCantAspirateWhenMixAndSeparation => MessageLookup.Get(nameof(LiquidCantAspirateWhenMixAndSeparation));
        private string LiquidOffSet2AspirateFailed => MessageLookup.Get(nameof(LiquidOffSet2AspirateFailed));
        private string MoveAxisLiquidPositionFailed => MessageLookup.Get(nameof(MoveAxisLiquidPositionFailed));
        private string MoveAxisXYFailed => MessageLookup.Get(nameof(MoveAxisXYFailed));
        private string MoveAxisZ1Failed => MessageLookup.Get(nameof(MoveAxisZ1Failed));
        private string MoveAxisZFailed => MessageLookup.Get(nameof(MoveAxisZFailed));
        private string MoveX1PositionFailed => MessageLookup.Get(nameof(MoveX1PositionFailed));
        private string MoveX2PositionFailed => MessageLookup.Get(nameof(MoveX2PositionFailed));
        private string MoveY1PositionFailed => MessageLookup.Get(nameof(MoveY1PositionFailed));
        private string MoveY2PositionFailed => MessageLookup.Get(nameof(MoveY2PositionFailed));
        private string SetAspirateSpeedFailed => MessageLookup.Get(nameof(SetAspirateSpeedFailed));
        private string StartTipUpDownZValueError => MessageLookup.Get(nameof(StartTipUpDownZValueError));
        private string TipsIsNotMount => MessageLookup.Get(nameof(TipsIsNotMount));
        /// <summary>
        /// NotHome and NotInitialize are separate keys from StrG_AxisNotHome and
        /// Str005_MachineNotInit, so they return different strings, and a check that matches one of
        /// them will not match the other.
        /// </summary>
        private string NotHome => MessageLookup.Get(nameof(NotHome));
        private string NotInitialize => MessageLookup.Get(nameof(NotInitialize));
        /// <summary>
        /// These members are private instance properties, so only code in MachineT200's own partial
        /// parts can read them, and it needs a MachineT200 object to do so.
        /// </summary>
        private string ArmIdNotConfig => MessageLookup.Get(nameof(ArmIdNotConfig));
    }
}
