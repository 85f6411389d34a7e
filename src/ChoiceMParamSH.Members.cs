// Values the T400 machine (MachineT400) reads from this parameter.
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class ChoiceMParamSH
    {
        [JsonIgnore] public int ArmId { get => armId; set => armId = value; }
        public float XAxis { get; set; }
        public float YAxis { get; set; }
        public float[] ZAxis { get; set; }
        public int[] TipIndexs { get; set; }
        public float StepLength { get; set; }
        public float TipBaseHeight { get; set; }
        public float CleanPlatePort { get; set; }
        public bool IgnorePickCheck { get; set; }
        public string CultureDish { get; set; }
        public float Z_Compensate { get; set; }
        public float InX { get; set; }
        public float InY { get; set; }
        public int WaitTime { get; set; }
    

        public float AdditionalHeight { get; set; }
        public float AdditionalLength { get; set; }
        public float CheckTo { get; set; }
        public string CultureDishName { get; set; }
        public float[] HandlDist { get; set; }
        public float HandlZ { get; set; }
        public int NSeat { get; set; }
        public string Name { get; set; }
        public int[] Num { get; set; }
        public bool OneStepMode { get; set; }
        public float TrayAX { get; set; }
        public float TrayAY { get; set; }
        public float[] TrayAZ { get; set; }
        public string UodCameraPoint { get; set; }
    
    

        public float AverageY { get; set; }
        public int Col { get; set; }
        public float DeepCorrect { get; set; }
        public float Distance { get; set; }
        public float FirstY { get; set; }
        public string HXCultureDishTypeName { get; set; }
        public bool IsDish { get; set; }
        public float OffsetX { get; set; }
        public float OffsetY { get; set; }
        public int PressDelay { get; set; }
        public int Row { get; set; }
        public float StartZ { get; set; }
        public float[] TipDistances { get; set; }
        public float[] TipZs { get; set; }
        public int[] Tips { get; set; }
    
    

        /// <summary>Number of channels chosen; 0 is refused.</summary>
        public int score { get; set; }
        /// <summary>Chosen channels, 1-based.</summary>
        public int[] tipsPosarr { get; set; } = new int[0];
        /// <summary>Spacing between neighbouring channels; a negative one is refused.</summary>
        public float[] TipsSeparation { get; set; } = new float[0];
        /// <summary>Point of the first channel, and the lowering height of each chosen channel.</summary>
        public float PositionX { get; set; }
        public float PositionY { get; set; }
        public float[] PositionZs { get; set; } = new float[0];
        /// <summary>True: heights are taken from the measurement kept under LayoutName.</summary>
        public bool isCanDowning { get; set; }
        public string LayoutName { get; set; }
        /// <summary>Written by the job: the mean height and the first channel's Y.</summary>
        public float TipPitch { get; set; }
        public float FirstTipY { get; set; }
    

        /// <summary>Number of substrate guide boards; 0 is refused.</summary>
        public int BoardCount { get; set; }
        /// <summary>Spacing of the stations under the channels; a 0 is refused.</summary>
        public float[] StationSpacings { get; set; }
        public float StartX { get; set; }
        public float StartY { get; set; }
        /// <summary>Lowering height per selected channel (the first seeds the find point).</summary>
        public float[] PosZ { get; set; }
        /// <summary>Selected channels, 1-based.</summary>
        public int[] TipIds { get; set; }
        public float SafeZ { get; set; }
        public bool UseDistanceMeasure { get; set; }
        /// <summary>Plate type, the key of the configured culture-dish distances.</summary>
        public string PlateType { get; set; }
        /// <summary>Dwell at the lowered height, in milliseconds.</summary>
        public int DelayTime { get; set; }
        /// <summary>Written by the job: mean find height and the first find point's Y.</summary>
        public float AverageZ { get; set; }
        public float FindPosY { get; set; }
    
    }

    // Members the base Choice(ChoiceMParamSH) (MachineBase.ChoiceSH.cs) reads.

    // Names the NucleicAcid_1 / NucleicAcid_2 / mRNA machines read. An alias reads and writes
    // the property of the first name (one store per value); the others are values only these
    // machines take.
}
