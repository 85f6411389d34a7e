using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Settings the Lite machine (MachineLite) reads from this parameter. A second name of a value
    // that already has a store reads and writes that store.
    public partial class DispenseMParam
    {
        [JsonIgnore] public int ArmId { get => armId; set => armId = value; }
        public bool IsTest { get; set; }
        public LiteDispenseMethod Method { get; set; } = new LiteDispenseMethod();
        public LiteDispenseOperation Operation { get; set; } = new LiteDispenseOperation();
        public string PVFFCOfileName { get; set; }
        public float S1_Z_min_distance_mm { get; set; }
        public float S1_Z_penetration_mm { get; set; }
        public float S2_Z_min_distance_mm { get; set; }
        public float S2_Z_penetration_mm { get; set; }
        public float SafeDistance { get; set; }
        public float TipWashBackPos { get; set; }
        public float TipWashPos { get; set; }
        public LiteDispenseVolume Volume { get; set; } = new LiteDispenseVolume();
        public bool confirmByZAxis { get; set; }
        public bool confirmMaterial { get; set; }
        public bool confirmZAxis { get; set; }
        public int custWellId { get; set; }
        public string dispensePVFileName { get; set; }
        [JsonIgnore] public float distance { get => pAxisVal; set => pAxisVal = value; }
        public bool isMoveDown { get; set; }
        public bool isMultipleDispense { get; set; }
        public float jetDistanceMM { get; set; }
        public bool knockWall { get; set; }
        public int liquidType { get; set; }
        public bool mixByHeight { get; set; }
        public float moveDistancePos { get; set; }
        public string pcFileName { get; set; }
        public int repeatNum { get; set; }
        [JsonIgnore] public float speed { get => dispenseSpeed; set => dispenseSpeed = value; }
        public string surveyFileName { get; set; }
        public string trackFileName { get; set; }
        public bool useSetDistance { get; set; }
        public string volumeCompnentFileName { get; set; }
        public float zAxisSpeed { get; set; }
    }
}
