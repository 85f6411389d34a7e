namespace DriverLib.Engine
{
    // Settings the Lite200 machine (MachineLite200) reads from this parameter. A second name of a
    // value that already has a store reads and writes that store.
    public partial class ChoiceMParam
    {
        public int Arm_Id { get; set; }
        public float Arm_OffSet_X { get; set; }
        public float Arm_OffSet_Y { get; set; }
        public bool Is_Head { get; set; }
        public int PitchHoleCount { get; set; }
        public float X_OffSet { get; set; }
        public float Y_OffSet { get; set; }
        public float Z { get; set; }
        public float Z_OffSet { get; set; }

        /// <summary>The parameter as JSON text: Choice logs it and reads its copy back from it.</summary>
        public override string ToString() => Newtonsoft.Json.JsonConvert.SerializeObject(this);
    }
}
