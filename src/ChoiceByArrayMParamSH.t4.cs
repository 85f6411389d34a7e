// Values the T400 machine (MachineT400) reads from this parameter.
namespace DriverLib.Engine
{
    public partial class ChoiceByArrayMParamSH
    {
        public string CultureDishName { get; set; }
        public float[] DeliveryWellX { get; set; }
        public float[] DeliveryWellY { get; set; }
        public float[] DeliveryWellZ { get; set; }
        public int HandType { get; set; }
        public int MoveMode { get; set; }
        public float OffsetX { get; set; }
        public int PointCount { get; set; }
        public int[] TipsIndexs { get; set; }
        public float ZOffset { get; set; }
        public bool alwaysBack { get; set; }
        public float delivery_Z { get; set; }
        public int delivery_speed { get; set; }
        public float delivery_volumeWellNum { get; set; }
        public float[] tipMode_tipSpace { get; set; }
        // Wraps each tip index into 1..tipCount, the tips in use.
        public void modDeliveryWellIndex(int tipCount) { if (TipsIndexs == null || tipCount <= 0) return; for (int i = 0; i < TipsIndexs.Length; i++) TipsIndexs[i] = (TipsIndexs[i] - 1) % tipCount + 1; }
    }
}
