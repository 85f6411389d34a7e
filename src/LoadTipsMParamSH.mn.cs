using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Names the NucleicAcid_1 / NucleicAcid_2 / mRNA machines read. An alias reads and writes
    // the property of the first name (one store per value); the others are values only these
    // machines take.
    public partial class LoadTipsMParamSH
    {

        public float DirectAndSpacing { get; set; }
        public float TipSeparationDistance { get; set; }
        public float CurrentPipsIntervalDistance { get; set; }
        public float[] TipZMoveTo { get; set; }
        /// <summary>The spacing, first-channel Y and Z targets the load worked out from the channel points.</summary>
        public void SetTipSeparationDistances(float value) => TipSeparationDistance = value;
        public void SetCurrentPipsIntervalDistances(float value) => CurrentPipsIntervalDistance = value;
        public void SetsTipZMoveTo(float[] value) => TipZMoveTo = value;
        /// <summary>Brings the derived spacing into the per-gap spacings the load moves with.</summary>
        public void ParamsRefresh() { if (TipSeparationDistance > 0 && TipSeparationDistances != null) for (int i = 0; i < TipSeparationDistances.Length; i++) TipSeparationDistances[i] = TipSeparationDistance; }
        public float StartX { get; set; }
        public float TarZ { get; set; }
        public int[] TipIndexs { get; set; }
        public float[] TipSeparationDistances { get; set; }
        public TipsComponent[] TipsComponents { get; set; }
        public float AveragePos { get; set; }
        public int EngineArmID { get; set; }
        public float LoadTPosition { get; set; }
        public float[] LoadTipHeights { get; set; }
        public int LoadTipMode { get; set; }
        public float LoadTipZ { get; set; }
        public int[] SourceIDs { get; set; }
        public float StackTipsHeight { get; set; }
        public float TipConeHeight { get; set; }
        public int TipType { get; set; }
        public float[] ValueGripperDeckZ { get; set; }
    }
}
