// Names the X5 machine's Mix (MachineX5.9.cs) reads: the point, channels, spacings, volume, cycles, container area and
// the detection/follow switches are the parameter's own fields; the rest are values only this job takes or writes.
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class MixMParamSH
    {
        /// <summary>Channels (1-based) that mix, one height each in TipPosZ.</summary>
        [JsonIgnore] public int[] TipsNO { get => channelId; set => channelId = value; }
        [JsonIgnore] public float TipPosX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float TipPosY { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float[] TipPosZ { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float[] TipSpacing { get => yChannelUnequalGapVal; set => yChannelUnequalGapVal = value; }
        /// <summary>Volume drawn and given back in each cycle, and the number of cycles.</summary>
        [JsonIgnore] public float Volume { get => mixvolume; set => mixvolume = value; }
        [JsonIgnore] public int MixCycles { get => mixCount; set => mixCount = value; }
        [JsonIgnore] public float ContainerArea { get => sectionalArea; set => sectionalArea = value; }
        [JsonIgnore] public bool IsLiquidDetection { get => isSurvey; set => isSurvey = value; }
        [JsonIgnore] public bool IsLiquidFollow { get => isMixFollowup; set => isMixFollowup = value; }
        public int SequenceId { get; set; }
        /// <summary>Air drawn before mixing; the channels' top (waste) height and their lowest allowed height.</summary>
        public float PreAspVol { get; set; }
        public float WasteTipPosZ { get; set; }
        public float LimitZ { get; set; }
        /// <summary>Per step: where aspirate/dispense happen (0: at the bottom, 1: from the top, 2: from the bottom) and by how much.</summary>
        public int MixStepCount { get; set; }
        public int[] ChannelType { get; set; } = new int[0];
        public int[] SnakeOrOddNumber { get; set; } = new int[0];
        public float[] TipSpaceZ { get; set; } = new float[0];
        public float[] TipSpaceZP { get; set; } = new float[0];
        /// <summary>Per step: the X and Y shift (percent of PreConfig / 2) while aspirating and dispensing.</summary>
        public float PreConfig { get; set; }
        public float[] AspXPercent { get; set; } = new float[0];
        public float[] AspYPercent { get; set; } = new float[0];
        public float[] DispXPercent { get; set; } = new float[0];
        public float[] DispYPercent { get; set; } = new float[0];
        /// <summary>Per step: aspirate and dispense speeds.</summary>
        public float[] CephalicPuncture { get; set; } = new float[0];
        public float[] DivertPuncture { get; set; } = new float[0];
        /// <summary>Liquid detection: sensitivity, approach speed, lift of a failed channel, what failed channels do, speed down to the start.</summary>
        public float SopaCol { get; set; }
        public float SpeedOfApproach { get; set; }
        public float ErrTipMoveUp { get; set; }
        public int ErrTipStatus { get; set; }
        public float TipDownloadSpeed { get; set; }
        /// <summary>Home the plungers and draw the air gap again after detection.</summary>
        public bool ResetPlunger { get; set; }
        /// <summary>Written by the job.</summary>
        public float TargetZ { get; set; }
        public float OffsetZ { get; set; }
        public float[] LiquidLevel { get; set; }
        public int ExecuteCount { get; set; }
        public string JsonSerializer() => JsonConvert.SerializeObject(this);
    }
}
