/*
 * Gives the WH aspirate parameter a second set of property names over fields of the partial class,
 * so code that uses Xt, Zp or PreAspZ1 sees and changes the same stored value as the first name.
 * Each alias is a plain get/set pass-through with no checks or conversion. JsonIgnore keeps every
 * alias out of Newtonsoft.Json output and input. The plain auto-properties at the end are the only
 * values here that have a store of their own.
 */
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Second names that MachineBase.Aspirate(AspirateMParamWH) reads; each one reads and writes
    // the property of the first name, so there is one store per value.
    public partial class AspirateMParamWH
    {
        /// <summary>
        /// Each alias from here to PreAsp3Delay is the only name in this file for its field, so no
        /// two aliases here change each other.
        /// </summary>
        [JsonIgnore] public int ArmId { get => armId; set => armId = value; }
        [JsonIgnore] public float Xt { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float Yt { get => yAxisVal; set => yAxisVal = value; }
        /// <summary>
        /// PosTip and AxisZTipMax wrap two separate arrays, channelId and zAxisVal. Nothing here
        /// keeps their lengths equal.
        /// </summary>
        [JsonIgnore] public int[] PosTip { get => channelId; set => channelId = value; }
        [JsonIgnore] public float[] AxisZTipMax { get => zAxisVal; set => zAxisVal = value; }
        /// <summary>
        /// Volume is the pAxisVal array itself, not a copy. Writing an element through Volume
        /// changes the field's contents.
        /// </summary>
        [JsonIgnore] public float[] Volume { get => pAxisVal; set => pAxisVal = value; }
        [JsonIgnore] public float Zp { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public bool SLLd { get => isBeforeAir; set => isBeforeAir = value; }
        /// <summary>
        /// PreAspZ1 to PreAspZ4 are four scalars on four unrelated fields. The PreAspZ array at the
        /// end is a different store, so setting it does not fill them.
        /// </summary>
        [JsonIgnore] public float PreAspZ1 { get => beforeAirpAxisVal; set => beforeAirpAxisVal = value; }
        [JsonIgnore] public int SLLdDelay { get => beforeAirDelay; set => beforeAirDelay = value; }
        [JsonIgnore] public bool SLLld { get => isAfterAir; set => isAfterAir = value; }
        [JsonIgnore] public float PreAspZ2 { get => afterAirpAxisVal; set => afterAirpAxisVal = value; }
        [JsonIgnore] public int SLLldDelay { get => afterAirDelay; set => afterAirDelay = value; }
        [JsonIgnore] public bool SLLds { get => isIncLiquidBefore; set => isIncLiquidBefore = value; }
        [JsonIgnore] public float PreAspZ3 { get => IncLiquidBeforepAxisVal; set => IncLiquidBeforepAxisVal = value; }
        [JsonIgnore] public bool PSLLds { get => isIncLiquidAfter; set => isIncLiquidAfter = value; }
        [JsonIgnore] public float PreAspZ4 { get => IncLiquidAfterpAxisVal; set => IncLiquidAfterpAxisVal = value; }
        [JsonIgnore] public float SLSpeed { get => aspirateSpeed; set => aspirateSpeed = value; }
        [JsonIgnore] public float SLAcc { get => aspirateAcceleration; set => aspirateAcceleration = value; }
        [JsonIgnore] public float SLDec { get => aspirateDeceleration; set => aspirateDeceleration = value; }
        [JsonIgnore] public float SLTime { get => aspirateEnterSpeed; set => aspirateEnterSpeed = value; }
        [JsonIgnore] public float SLDetect { get => aspirateOutSpeed; set => aspirateOutSpeed = value; }
        /// <summary>
        /// PreMixDelay sits on aspirateDelay, while PreMix below sits on wellzAxisVal. The two are
        /// not linked.
        /// </summary>
        [JsonIgnore] public int PreMixDelay { get => aspirateDelay; set => aspirateDelay = value; }
        [JsonIgnore] public bool PreAsp { get => isMix; set => isMix = value; }
        /// <summary>
        /// DetectionTime is an int on mixCount, and DetectionZ is a float on mixvolume. The other
        /// Detection names read mixAspirate and mixDispense fields.
        /// </summary>
        [JsonIgnore] public int DetectionTime { get => mixCount; set => mixCount = value; }
        [JsonIgnore] public float DetectionZ { get => mixvolume; set => mixvolume = value; }
        [JsonIgnore] public float PreAspNum { get => mixzAxisVal; set => mixzAxisVal = value; }
        [JsonIgnore] public float PreMix { get => wellzAxisVal; set => wellzAxisVal = value; }
        [JsonIgnore] public int DetectionType { get => mixAspiratePositionValue; set => mixAspiratePositionValue = value; }
        [JsonIgnore] public float Detection { get => mixAspirateDistance; set => mixAspirateDistance = value; }
        [JsonIgnore] public float DetectionSpeed { get => mixAspirateSpeed; set => mixAspirateSpeed = value; }
        [JsonIgnore] public int PreAspDetectionType { get => mixDispensePositionValue; set => mixDispensePositionValue = value; }
        [JsonIgnore] public float PreAspDetection { get => mixDispenseDistance; set => mixDispenseDistance = value; }
        [JsonIgnore] public float PreAspDetectionSpeed { get => mixDispenseSpeed; set => mixDispenseSpeed = value; }
        [JsonIgnore] public bool PreAsp3 { get => isKnockWall; set => isKnockWall = value; }
        [JsonIgnore] public int GripPosType { get => knockDirection; set => knockDirection = value; }
        [JsonIgnore] public float GripPos { get => knockWellxOryAxisVal; set => knockWellxOryAxisVal = value; }
        /// <summary>
        /// PreAspTime3 is a float over knockSpeed, and PreAsp3Delay is an int over knockWallDelay.
        /// </summary>
        [JsonIgnore] public float PreAspTime3 { get => knockSpeed; set => knockSpeed = value; }
        [JsonIgnore] public int PreAsp3Delay { get => knockWallDelay; set => knockWallDelay = value; }

        // Values the WH aspirate reads or writes that have no first name.
        public int FunctionCode { get; set; }
        /// <summary>
        /// These are ordinary auto-properties with no JsonIgnore, so Newtonsoft.Json writes and
        /// reads them under their own names.
        /// </summary>
        public bool IsKill { get; set; }
        public float PreAspX1 { get; set; }
        public float PreAspY1 { get; set; }
        /// <summary>
        /// PreAspZ is independent of PreAspZ1 to PreAspZ4 and of AxisZTipMax.
        /// </summary>
        public float[] PreAspZ { get; set; }
    }
}
