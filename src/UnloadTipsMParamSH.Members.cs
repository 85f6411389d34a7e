// Values the T400 machine (MachineT400) reads from this parameter.
using DriverLibrary;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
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
        public Point3D[] Location { get; set; }
        public float[] Offset { get; set; }
        public float SafeVol { get; set; }
        public float[] Volume { get; set; }
        public bool isCheck { get; set; }
    

        [JsonIgnore] public int Trayid { get => armId; set => armId = value; }
        [JsonIgnore] public int[] holderMask { get => channelId; set => channelId = value; }
        [JsonIgnore] public float StartX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float StartY { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float[] Altidueinfo { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float Altitude { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public float stepz { get => yChannelGapVal; set => yChannelGapVal = value; }
        public double[] holderposz { get; set; }
        public float offsetAVG { get; set; }
        public float[] offsetz { get; set; }
        public float offsetzmax { get; set; }
    

        [JsonIgnore] public int ArmId { get => armId; set => armId = value; }
        [JsonIgnore] public int[] TipIndex { get => channelId; set => channelId = value; }
        [JsonIgnore] public float[] TipZPos { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float InitPosX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float InitPosR { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public bool CheckTipStatus { get => isPullTip; set => isPullTip = value; }
        [JsonIgnore] public float OffsetX { get => pull_offset_x; set => pull_offset_x = value; }
        [JsonIgnore] public float OffsetR { get => pull_offset_y; set => pull_offset_y = value; }
        [JsonIgnore] public float LiftHeight { get => pull_offset_z; set => pull_offset_z = value; }

        // Values the X3 unload reads that have no first name: the safe and working heights, and
        // the computed drop point it writes back for the log.
        public float TipSafezPos { get; set; }
        public float WorkAxisZ { get; set; }
        public float TipPosX { get; set; }
        public float[] TipPosY { get; set; }
        public float TipPosZ { get; set; }
    

        [JsonIgnore] public int ArmNo { get => armId; set => armId = value; }
        [JsonIgnore] public int[] TipIds { get => channelId; set => channelId = value; }
        [JsonIgnore] public float PipetteX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float PipetteY { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float[] TipFixDepth { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float DestinationPosition { get => basezAxisVal; set => basezAxisVal = value; }

        /// <summary>The first channel's position: X, Y and the first Z (UnloadTips).</summary>
        [JsonIgnore] public Point3D startPoint => new Point3D(xAxisVal, yAxisVal, zAxisVal != null && zAxisVal.Length > 0 ? zAxisVal[0] : 0f);

        // Values the unload jobs read that have no first name: the tip sensor depth, the Z speed
        // and the kind of unload (2: per channel).
        public float TipSensorDepth { get; set; }
        public float zSpeedVal { get; set; } = 100f;
        public int workType { get; set; }
    
    

        public float[] EffectiveMaximumZ { get; set; }
        public float[] EffectiveZero { get; set; }
        public float R { get; set; }
        public int[] SHTipNo { get; set; }
        public float SafeZ { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }
    
    

        public int Id { get; set; }
        public float Span { get; set; }
        public bool IsShake { get; set; }
        public float ShakeX { get; set; }
        public float ShakeY { get; set; }
        public float ShakeZ { get; set; }
    

        [JsonIgnore] public int ChannelCount { get => channelCount; set => channelCount = value; }
        /// <summary>Channels (1-based) whose tips are dropped.</summary>
        [JsonIgnore] public int[] tipChannels { get => channelId; set => channelId = value; }
        /// <summary>Drop height of each channel.</summary>
        [JsonIgnore] public float[] Zs { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float[] SeplistFixingArmCollect { get => yChannelUnequalGapVal; set => yChannelUnequalGapVal = value; }
        /// <summary>After the drop: X moved by ScrapeOffsetX while the channels rise by ScrapeLiftZ.</summary>
        public bool NeedScrape { get; set; }
        public float ScrapeOffsetX { get; set; }
        public float ScrapeLiftZ { get; set; }
        /// <summary>Written by the job: mean Y and per-channel positions of the drop points.</summary>
        public float AverageY { get; set; }
        public float[] TipYs { get; set; }
    

        [JsonIgnore] public float XPos { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float YPos { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float[] ZPos { get => zAxisVal; set => zAxisVal = value; }
        /// <summary>Channels (1-based) whose tips are dropped.</summary>
        [JsonIgnore] public int[] TipsPosInDisk { get => channelId; set => channelId = value; }
        [JsonIgnore] public float[] SeparationDistance { get => yChannelUnequalGapVal; set => yChannelUnequalGapVal = value; }
        /// <summary>Height the channels are raised to before and after the drop; not above the lowest ZPos.</summary>
        public float SafeZPos { get; set; }
        /// <summary>Second press: X shifted by PosIterOffset when IsPosIterPerform is set.</summary>
        public bool IsPosIterPerform { get; set; }
        public float PosIterOffset { get; set; }
        /// <summary>Written by the job: mean and per-channel positions of the drop points.</summary>
        public float TipsAverageZ { get; set; }
        public float[] TipsYPos { get; set; }
    
    }

    // Names the NucleicAcid_1 / NucleicAcid_2 / mRNA machines read. An alias reads and writes
    // the property of the first name (one store per value); the others are values only these
    // machines take.

    // Names MachineSH (Choice_SH) reads. An alias reads and writes the existing member (one store
    // per value); the others are values only this machine takes.

    // Second names that MachineX3.UnloadTip(UnloadTipsMParamSH) reads; each one reads and
    // writes the property of the first name, so there is one store per value.

    // Second names that MachineBase.UnloadTip(UnloadTipsMParamSH) reads; each one reads and
    // writes the property of the first name, so there is one store per value.

    // Values MachineElisa.UnloadTip reads: the request id, the channel span, and the shake after
    // the drop (offsets from the unload point).
}
