// Stand-in for the maker's DriverLibrary barcode reader on the X axis: its switches and counters, in memory.
namespace DriverLibrary
{
    public partial class XBarCode
    {
        /// <summary>Whether a reader is configured on this machine.</summary>
        public bool IsSet { get; set; }
        public bool IsOpenDevice { get; set; }
        public bool EnableDebug { get; set; }
        public bool EnableTrigger { get; set; }
        public int TriggerPulseCount { get; private set; }
        public int SensorBufferCount { get; private set; }
        public void ClearBarCodeTriggerPluseCount() { TriggerPulseCount = 0; }
        public void ClearTriggerAndSensorBuffer() { SensorBufferCount = 0; }
    }
}
