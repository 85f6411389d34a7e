using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Names the NucleicAcid_1 / NucleicAcid_2 / mRNA machines read. An alias reads and writes
    // the property of the first name (one store per value); the others are values only these
    // machines take.
    public partial class UnloadTipsMParamSH
    {

        public string ToJson() => JsonConvert.SerializeObject(this);
        public bool isMoveAway { get; set; }
        public float moveAwayXDis { get; set; }
        public float moveAwayZDis { get; set; }
        public float safeZPos { get; set; }
        public float[] tipAfterPositions { get; set; }
        public int[] tipIndexs { get; set; }
        public float[] tipSpacings { get; set; }
        public float xPos { get; set; }
        public float yPos { get; set; }
        public int[] ArmIds { get; set; }
        public float DistanceToSlot { get; set; }
        public float Immersion { get; set; }
        public int ImmersionNum { get; set; }
        public float[] ImmersionVolume { get; set; }
        public float[] Location { get; set; }
        public float[] Offset { get; set; }
        public float SafeVol { get; set; }
        public float[] Volume { get; set; }
        public bool isCheck { get; set; }
    }
}
