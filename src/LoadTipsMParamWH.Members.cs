/*
 * Gives LoadTipsMParamWH extra property names that map onto its existing fields. Json.NET skips
 * every one of them, so serialized JSON never carries these names.
 */
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Second names that MachineBase.LoadTip(LoadTipsMParamWH) and LoadTip_Old read; each one
    // reads and writes the property of the first name, so there is one store per value.
    public partial class LoadTipsMParamWH
    {
        [JsonIgnore] public int ArmId { get => armId; set => armId = value; }
        [JsonIgnore] public int Arm_id { get => armId; set => armId = value; }
        /// <summary>
        /// Both names hand back the same array reference, so writing an element through either one
        /// changes the single channelId array.
        /// </summary>
        [JsonIgnore] public int[] ChannelIndexes { get => channelId; set => channelId = value; }
        [JsonIgnore] public int[] TipIndexs { get => channelId; set => channelId = value; }
        [JsonIgnore] public float[] ChannelemergenceZs { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float[] z { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float EndPointX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float x { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float EndPointY { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float y { get => yAxisVal; set => yAxisVal = value; }
        /// <summary>
        /// Zstop and armSpace share basezAxisVal, so setting one also overwrites the other's value.
        /// </summary>
        [JsonIgnore] public float Zstop { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public float armSpace { get => basezAxisVal; set => basezAxisVal = value; }
        /// <summary>
        /// The value is the raw int in loadModel, not a bool, so callers compare it as a number.
        /// </summary>
        [JsonIgnore] public int TipSeatSearchEnabled { get => loadModel; set => loadModel = value; }
    }
}
