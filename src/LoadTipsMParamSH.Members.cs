// Values the T400 machine (MachineT400) reads from this parameter.
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class LoadTipsMParamSH
    {
        public float DirectAndSpacing { get; set; }
        public float TipSeparationDistance { get; set; }
        public float CurrentPipsIntervalDistance { get; set; }
        public float[] TipZMoveTo { get; set; }
        /// <summary>The spacing, first-channel Y and Z targets the load worked out from the channel points.</summary>
        public void SetTipSeparationDistances(float value) => TipSeparationDistance = value;
        public void SetCurrentPipsIntervalDistances(float value) => CurrentPipsIntervalDistance = value;
        public void SetsTipZMoveTo(float[] value) => TipZMoveTo = value;
        /// <summary>Brings the derived spacing into the per-gap spacings the load moves with.</summary>
        public void ParamsRefresh() { if (TipSeparationDistance > 0 && TipSeparationDistances != null) for (int i = 0; i < TipSeparationDistances.Length; i++) TipSeparationDistances[i] = TipSeparationDistance; }
        public float StartX { get; set; }
        public float TarZ { get; set; }
        public int[] TipIndexs { get; set; }
        public float[] TipSeparationDistances { get; set; }
        public TipsComponent[] TipsComponents { get; set; }
        public float AveragePos { get; set; }
        public int EngineArmID { get; set; }
        public float LoadTPosition { get; set; }
        public float[] LoadTipHeights { get; set; }
        public int LoadTipMode { get; set; }
        public float LoadTipZ { get; set; }
        public int[] SourceIDs { get; set; }
        public float StackTipsHeight { get; set; }
        public float TipConeHeight { get; set; }
        public int TipType { get; set; }
        public float[] ValueGripperDeckZ { get; set; }
    

        [JsonIgnore] public float XPos { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float YPos { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float[] Container { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public int[] TipPickUpColumn { get => channelId; set => channelId = value; }
        [JsonIgnore] public float ZTravel { get => basezAxisVal; set => basezAxisVal = value; }
        public float ZSafety { get; set; }
        public int TipPickUpRow { get; set; }
        public int TipCountPerColumn { get; set; }
        public float TipOffsetInColumn { get; set; }
    

        [JsonIgnore] public int ArmId { get => armId; set => armId = value; }
        [JsonIgnore] public int[] Index1_6 { get => channelId; set => channelId = value; }
        [JsonIgnore] public float[] Positions { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float[] Pos { get => new[] { xAxisVal, yAxisVal }; set { xAxisVal = value[0]; yAxisVal = value[1]; } }
        [JsonIgnore] public int Index1_6Type { get => loadModel; set => loadModel = value; }
        [JsonIgnore] public float Index1_6Qmax { get => presstippower; set => presstippower = value; }
        [JsonIgnore] public float FocusHs { get => basezAxisVal; set => basezAxisVal = value; }

        // Values the X3 pick-up reads that have no first name, and the focus heights it writes.
        public float ElasticityFL { get; set; }
        public float PositionsFC { get; set; }
        public float Hs { get; set; }
        public float[] Focuses { get; set; }

        public string Info() => JsonConvert.SerializeObject(this);
    

        [JsonIgnore] public int atArmId { get => armId; set => armId = value; }
        [JsonIgnore] public float Position0X { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float Position0Y { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float[] Position0Z { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public int[] SH_AtDecks { get => channelId; set => channelId = value; }
        [JsonIgnore] public float IntilizationHeigh { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public float SH_PressDepth { get => presstippower; set => presstippower = value; }
        [JsonIgnore] public int StepNum { get => loadModel; set => loadModel = value; }

        // Values the SH pick-up reads or writes that have no first name.
        public float SH_IntilizationHeigh { get; set; }
        public float[] SH_SafeSetZ { get; set; }
        public int SH_LoadTipStartArea { get; set; }
        public int SH_LoadTipAreaType { get; set; }
        public int SH_ResultTipArea { get; set; }

        /// <summary>
        /// Runs beside the pick-up until the call ends (LoadTip starts it as a Task and cancels it
        /// in finally). Nothing in the tree says what it gathers, so it reads nothing.
        /// </summary>
        public void GetAttr()
        {
        }
    
    

        public int[] TipIndexes { get; set; } = new int[0];
        public float[] TipSeats { get; set; } = new float[0];
        /// <summary>Z the tips are lifted to after loading.</summary>
        public float TipIndex1 { get; set; }
        public float XBias { get; set; }
        public float YBias { get; set; }
        /// <summary>Tip disk Z target (at least 9).</summary>
        public float SeatGap { get; set; }
        /// <summary>0 refused, 1 press with LoadTipMBias.</summary>
        public int OpType { get; set; }
        public float LoadTipMBias { get; set; }
        public float TipOffset { get; set; }
    

        public int ArmID { get; set; }
        public float[] HeadZHeights { get; set; }
        public int[] HolderIDs { get; set; }
        public int[][] HolderIds_Info { get; set; }
        public float NewTipsOffset { get; set; }
        public float[] NewTipsOffsetY { get; set; }
        public float SeparationDistance { get; set; }
        public int WorkingMode { get; set; }
        public float XAngle { get; set; }
        public float ZSpace { get; set; }
    
    

        [JsonIgnore] public int[] Channels { get => channelId; set => channelId = value; }
        [JsonIgnore] public float[] Separations { get => yChannelUnequalGapVal; set => yChannelUnequalGapVal = value; }
        [JsonIgnore] public float[] TargetZs { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float TargetX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float TargetY { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float SafeZ { get => basezAxisVal; set => basezAxisVal = value; }
        /// <summary>PrewetTipMode as a number.</summary>
        [JsonIgnore] public int PrewetMode { get => loadModel; set => loadModel = value; }
        /// <summary>Pen mode: the height the pen seats the tips at; 0 is refused.</summary>
        public float PrewetHeight { get; set; }
    

        /// <summary>Channels (1-based) that take tips.</summary>
        [JsonIgnore] public int[] ChannelIndex { get => channelId; set => channelId = value; }
        [JsonIgnore] public float[] TipSpacing { get => yChannelUnequalGapVal; set => yChannelUnequalGapVal = value; }
        /// <summary>Press depth of each channel (Z).</summary>
        [JsonIgnore] public float[] Volume { get => zAxisVal; set => zAxisVal = value; }
        /// <summary>X of the tip rack.</summary>
        [JsonIgnore] public float DeviceHousingLevel { get => xAxisVal; set => xAxisVal = value; }
        /// <summary>Y of the tip rack's first channel position.</summary>
        [JsonIgnore] public float TipsMaxZT0 { get => yAxisVal; set => yAxisVal = value; }
        /// <summary>Height the channels retract to after pressing; not above the smallest press depth.</summary>
        [JsonIgnore] public float TipDownStandardMM { get => basezAxisVal; set => basezAxisVal = value; }
        /// <summary>0/1: no pressing module; 2: press and retract; 3: approach, load and confirm.</summary>
        [JsonIgnore] public int MountTipModule { get => loadModel; set => loadModel = value; }
        public int TaskNum { get; set; }
        public float TaskWorkVolume { get; set; }
        /// <summary>Written by the job: mean and per-channel heights of the tip positions.</summary>
        public float TipsMaxLenHt { get; set; }
        public float[] TipsCurLenHt { get; set; }
    
    }

    // Names the NucleicAcid_1 / NucleicAcid_2 / mRNA machines read. An alias reads and writes
    // the property of the first name (one store per value); the others are values only these
    // machines take.

    // Names MachineSH (Choice_SH) reads. An alias reads and writes the existing member (one store
    // per value); the others are values only this machine takes.

    // Second names that MachineX3.LoadTip(LoadTipsMParamSH) reads; each one reads and writes
    // the property of the first name, so there is one store per value.

    // Second names that MachineBase.LoadTip(LoadTipsMParamSH) reads; each one reads and writes
    // the property of the first name, so there is one store per value.

    /// <summary>Elisa LoadTip request: rack XY, the 1-based tips to load and their seat Z (Z grows downward).</summary>
}
