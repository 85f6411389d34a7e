/*
 * Three plain data classes holding the tip motions, speeds and volumes of one Lite dispense; none
 * checks or links its values, so every field starts at 0 or false until set.
 */
namespace DriverLib.Engine
{
    /// <summary>Tip positions and motions of one Lite dispense (DispenseMParam.Operation).</summary>
    public class LiteDispenseOperation
    {
        public float TipPickupTopPos { get; set; }
        public float TipPickupPosEnd { get; set; }
        public float TipDrainPos { get; set; }
        public float TipClearPos { get; set; }
        public float TipClearOffset { get; set; }
        /// <summary>
        /// Separate from LiteDispenseMethod.TipClearSpeed; setting one leaves the other unchanged.
        /// </summary>
        public float TipClearSpeed { get; set; }
        public float TipWashBackOffset { get; set; }
        public int TipReleaseCode { get; set; }
        public float TipReleaseDistance { get; set; }
        public float TipDetectSpeed { get; set; }
        public float AspSpeedStage { get; set; }
        /// <summary>
        /// The flag and the swirl values below it are stored independently; the class does not
        /// clear them when the flag is false.
        /// </summary>
        public bool IsInjectSwirl { get; set; }
        public int InjectSwirlNum { get; set; }
        public float InjectSwirlDis { get; set; }
        public int InjectSwirlDisDire { get; set; }
        public float InjectSwirlOffset { get; set; }
        public int InjectSwirlAspDire { get; set; }
    }

    /// <summary>Speeds and blow-out of one Lite dispense (DispenseMParam.Method).</summary>
    public class LiteDispenseMethod
    {
        public float AspSpeed { get; set; }
        public float DisSpeed { get; set; }
        public bool IsDispenseBlowOut { get; set; }
        public float TipClearSpeed { get; set; }
        public float TipDispenseBlowOut { get; set; }
        public int TipDispenseDirect { get; set; }
    }

    /// <summary>Volumes of one Lite dispense (DispenseMParam.Volume).</summary>
    public class LiteDispenseVolume
    {
        public float SampleVolume { get; set; }
        /// <summary>
        /// AirVolume keeps its value whatever this flag holds; the same holds for IsHasLiquidPosVol
        /// and LiquidPosVol.
        /// </summary>
        public bool IsHasAirVolume { get; set; }
        public float AirVolume { get; set; }
        public bool IsHasLiquidPosVol { get; set; }
        public float LiquidPosVol { get; set; }
    }
}
