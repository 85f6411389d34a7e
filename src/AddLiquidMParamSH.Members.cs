using System.Collections.Generic;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    /// <summary>The names the MITAFEN AddLiquid reads the parameter under (each the same value as its neighbour).</summary>
    public partial class AddLiquidMParamSH
    {
        /// <summary>The liquid-adding arm (pump) number.</summary>
        [JsonIgnore] public int PumpID { get => armId; set => armId = value; }
        /// <summary>The adding points' X and Y.</summary>
        [JsonIgnore] public float[] XPoins { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float[] YPoins { get => yAxisVal; set => yAxisVal = value; }
        /// <summary>The pump run at each point.</summary>
        [JsonIgnore] public int[] Pamout { get => channelId; set => channelId = value; }
        /// <summary>The pumps' run speed (amount each pump runs).</summary>
        [JsonIgnore] public float Velocity { get => speed; set => speed = value; }
        /// <summary>The adding points (one per X).</summary>
        [JsonIgnore] public List<float> ZmlPtList => new List<float>(xAxisVal ?? new float[0]);
    }
}
