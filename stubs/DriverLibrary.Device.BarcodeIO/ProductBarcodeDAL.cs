// Stand-in for the maker's DriverLibrary.Device.BarcodeIO.ProductBarcodeDAL: the camera that reads the product
// code. It keeps its level, light and settings; a frame reads the code configured for the level it looks at
// (config/<ModelType>/Settings.json, "Camera": {"Codes": {"<level>": "<code>"}}), "-1" before any frame;
// setting the camera keeps the code it last read.
using Newtonsoft.Json.Linq;

namespace DriverLibrary.Device.BarcodeIO
{
    public partial class ProductBarcodeDAL
    {
        public static ProductBarcodeDAL Instance { get; } = new ProductBarcodeDAL();

        public int Level { get; private set; }
        public bool LightOn { get; private set; }
        public int DetectTime { get; private set; }
        public int FrameTime { get; private set; }
        public string INNERBARCODE { get; private set; } = "-1";

        public void SetCameraParam(int gain, int exposure, int mode, int detectTime, int channel) => DetectTime = detectTime;
        public void MoveCamera(int level) => Level = level;
        public void lightEnable(int channel, int on) => LightOn = on != 0;

        public void SetupCameraFrame(int time)
        {
            FrameTime = time;
            INNERBARCODE = (string)(ModelSettings.Read()["Camera"]?["Codes"] as JObject)?[Level.ToString()] ?? "-1";
        }
    }
}
