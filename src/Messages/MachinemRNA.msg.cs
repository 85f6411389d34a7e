// Message members the mRNA machine reads (alarm and log texts); each returns its key or the code it is given.
using System.Linq;

namespace DriverLib.Engine
{
    public partial class MachinemRNA
    {
        /// <summary>
        /// As in the other tables, a read with no arguments makes MessageLookup.Get return the name
        /// itself, so AirGapConflictInfo gives "AirGapConflictInfo" each time it is read.
        /// </summary>
        private string AirGapConflictInfo => MessageLookup.Get(nameof(AirGapConflictInfo));
        private string ArmNotExistInfo => MessageLookup.Get(nameof(ArmNotExistInfo));
        private string AspirateErrorInfo => MessageLookup.Get(nameof(AspirateErrorInfo));
        private string AspirateFailed => MessageLookup.Get(nameof(AspirateFailed));
        private string DispenseErrorInfo => MessageLookup.Get(nameof(DispenseErrorInfo));
        private string DispenseFailed => MessageLookup.Get(nameof(DispenseFailed));
        private string EmergencyStopInfo => MessageLookup.Get(nameof(EmergencyStopInfo));
        private string GripperMoveErrorInfo => MessageLookup.Get(nameof(GripperMoveErrorInfo));
        private string GripperOpenErrorInfo => MessageLookup.Get(nameof(GripperOpenErrorInfo));
        private string LiquidDetectErrorInfo => MessageLookup.Get(nameof(LiquidDetectErrorInfo));
        private string LiquidDetectMaxHeightInfo => MessageLookup.Get(nameof(LiquidDetectMaxHeightInfo));
        private string NegativeVolumeInfo => MessageLookup.Get(nameof(NegativeVolumeInfo));
        private string NotHomedInfo => MessageLookup.Get(nameof(NotHomedInfo));
        private string NotInitializedInfo => MessageLookup.Get(nameof(NotInitializedInfo));
        private string RotateMoveErrorInfo => MessageLookup.Get(nameof(RotateMoveErrorInfo));
        private string SetCheckParamErrorInfo => MessageLookup.Get(nameof(SetCheckParamErrorInfo));
        private string SetMixVelocityErrorInfo => MessageLookup.Get(nameof(SetMixVelocityErrorInfo));
        private string SetVelocityErrorInfo => MessageLookup.Get(nameof(SetVelocityErrorInfo));
        /// <summary>
        /// The returned value is only the name, so whatever a caller joins onto it appears after
        /// the text "StepInfoPrefix".
        /// </summary>
        private string StepInfoPrefix => MessageLookup.Get(nameof(StepInfoPrefix));
        private string TipNotMountedInfo => MessageLookup.Get(nameof(TipNotMountedInfo));
        private string TipXMoveErrorInfo => MessageLookup.Get(nameof(TipXMoveErrorInfo));
        private string TipXTimeoutInfo => MessageLookup.Get(nameof(TipXTimeoutInfo));
        private string TipZMoveBackErrorInfo => MessageLookup.Get(nameof(TipZMoveBackErrorInfo));
        private string TipZMoveErrorInfo => MessageLookup.Get(nameof(TipZMoveErrorInfo));
        private string TipZMoveToTopErrorInfo => MessageLookup.Get(nameof(TipZMoveToTopErrorInfo));
        private string TipZUpErrorInfo => MessageLookup.Get(nameof(TipZUpErrorInfo));
        private string TipsMoveErrorInfo => MessageLookup.Get(nameof(TipsMoveErrorInfo));
        private string TouchOffBackErrorInfo => MessageLookup.Get(nameof(TouchOffBackErrorInfo));
        private string TouchOffMoveErrorInfo => MessageLookup.Get(nameof(TouchOffMoveErrorInfo));
        private string UnsafeSpaceInfo => MessageLookup.Get(nameof(UnsafeSpaceInfo));
        private string XMoveErrorInfo => MessageLookup.Get(nameof(XMoveErrorInfo));
        private string XYMoveErrorInfo => MessageLookup.Get(nameof(XYMoveErrorInfo));
        private string ZMaxBelowStartInfo => MessageLookup.Get(nameof(ZMaxBelowStartInfo));
        private string AspirateParamPrefix => MessageLookup.Get(nameof(AspirateParamPrefix));
        private string OverAxisLengthSuffix => MessageLookup.Get(nameof(OverAxisLengthSuffix));
        /// <summary>
        /// These keys start with a lower-case letter and are distinct from the upper-case ones
        /// above: armInfo returns "armInfo", not "ArmNotExistInfo", and emergencyStopIsPressed is a
        /// different string from EmergencyStopInfo.
        /// </summary>
        private string armInfo => MessageLookup.Get(nameof(armInfo));
        private string armZAxisHomeFailed => MessageLookup.Get(nameof(armZAxisHomeFailed));
        private string avoidGripperFailed => MessageLookup.Get(nameof(avoidGripperFailed));
        private string emergencyStopIsPressed => MessageLookup.Get(nameof(emergencyStopIsPressed));
        private string gotoDispenseHeightFailed => MessageLookup.Get(nameof(gotoDispenseHeightFailed));
        private string gotoSafeHeightFailed => MessageLookup.Get(nameof(gotoSafeHeightFailed));
        private string gotoTouchHeightFailed => MessageLookup.Get(nameof(gotoTouchHeightFailed));
        private string gripperMoveFailed => MessageLookup.Get(nameof(gripperMoveFailed));
        private string gripperZUpFailed => MessageLookup.Get(nameof(gripperZUpFailed));
        private string mixDispenseFailed => MessageLookup.Get(nameof(mixDispenseFailed));
        private string parameterError => MessageLookup.Get(nameof(parameterError));
        private string safeHeightError => MessageLookup.Get(nameof(safeHeightError));
        private string setDispenseCheckFailed => MessageLookup.Get(nameof(setDispenseCheckFailed));
        private string setMixVelocityFailed => MessageLookup.Get(nameof(setMixVelocityFailed));
        private string setVelFailed => MessageLookup.Get(nameof(setVelFailed));
        private string touchMoveFailed => MessageLookup.Get(nameof(touchMoveFailed));
        private string volumeError => MessageLookup.Get(nameof(volumeError));
        private string volumeParameterValueIsError => MessageLookup.Get(nameof(volumeParameterValueIsError));
        private string xAxisFailed => MessageLookup.Get(nameof(xAxisFailed));
        private string xAxisMoveFailed => MessageLookup.Get(nameof(xAxisMoveFailed));
        private string xWaitConstantFailed => MessageLookup.Get(nameof(xWaitConstantFailed));
        private string yAxisFailed => MessageLookup.Get(nameof(yAxisFailed));
        private string zAxisFailed => MessageLookup.Get(nameof(zAxisFailed));
        /// <summary>
        /// The names are kept exactly as written: tipVolumeExceeded returns "tipVolumeExceeded",
        /// and lookups are case-sensitive.
        /// </summary>
        private string tipVolumeExceeded => MessageLookup.Get(nameof(tipVolumeExceeded));
        private string noLiquidDetectedStop => MessageLookup.Get(nameof(noLiquidDetectedStop));
        private string xyAxisAbnormalStop => MessageLookup.Get(nameof(xyAxisAbnormalStop));
        private string mixHeightOutOfLiquid => MessageLookup.Get(nameof(mixHeightOutOfLiquid));
        private string machineIsnotInX => MessageLookup.Get(nameof(machineIsnotInX));
        private string machineIsnotIn0 => MessageLookup.Get(nameof(machineIsnotIn0));
        private string tipNotMounted => MessageLookup.Get(nameof(tipNotMounted));
        private string useSOPDetectionNoLiquid => MessageLookup.Get(nameof(useSOPDetectionNoLiquid));

        /// <summary>
        /// Inside MachinemRNA, the simple name Res refers to this method, so this class must reach
        /// the Res table class by a qualified name; the method returns the key it is given, e.g.
        /// Res("parameterError") gives "parameterError".
        /// </summary>
        private string Res(string key) => MessageLookup.Get(key);
        /// <summary>
        /// The key is the code's default decimal text with no group separators, so a code of 1020
        /// gives "1020".
        /// </summary>
        private string GetText(int code) => MessageLookup.Get(code.ToString());
        /// <summary>
        /// GetModeInfo does the same as GetText, so both return the same string for the same code;
        /// the two cannot be told apart by their result.
        /// </summary>
        private string GetModeInfo(int code) => MessageLookup.Get(code.ToString());
        /// <summary>A message put together from several codes: the codes, in order.</summary>
        private string GetCombinationLanguageInfo(params int[] codes) => MessageLookup.Get(string.Join(",", codes.Select(c => c.ToString())));
    }
}
