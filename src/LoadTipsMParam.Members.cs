
using Newtonsoft.Json;
using System.Collections.Generic;
using System;

namespace DriverLib.Engine
{
    public partial class LoadTipsMParam : MParam
    {
        [JsonIgnore] public int Position_id_MTHT { get => armId; set => armId = value; }
        [JsonIgnore] public float Spinner_TargetPosition { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float Gripper_X_TargetPosition { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float Z1_Eject_TipsPostionDown { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float Z1_TipsPostionPickUp { get => basezAxisVal; set => basezAxisVal = value; }
    

        [JsonIgnore] public int SerialNo { get => armId; set => armId = value; }
        [JsonIgnore] public float StartLocalX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float StartLocalY { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float StartLocalZ { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public float LoadZMm { get => zAxisVal; set => zAxisVal = value; }
        /// <summary>The tip (head) type being loaded, as the caller names it.</summary>
        public string HeadType { get; set; }
    

        [JsonIgnore] public int armID { get => armId; set => armId = value; }
        public float tipsHeighestH { get; set; }
        public float tipsMound { get; set; }
        public float tipsUnloadH { get; set; }
        public float tipsX { get; set; }
        public float tipsY { get; set; }
    

        [JsonIgnore] public int ArmId { get => armId; set => armId = value; }
        [JsonIgnore] public float TipsZ { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float FirstTipsZ { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public float TipsR { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float TipsD { get => yAxisVal; set => yAxisVal = value; }

    
    

        public float safeMaxPosOfTip { get; set; }
        public float safeMinPosOfTip { get; set; }
        public float yPosForStockDish { get; set; }
        public float zPosForStockDish { get; set; }
    

        [JsonIgnore] public float x { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float y { get => yAxisVal; set => yAxisVal = value; }
        // The pick height and the safe height above it.
        [JsonIgnore] public float NzzOffset { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float DownOffset { get => basezAxisVal; set => basezAxisVal = value; }
    
    

        public float platformOffset { get; set; }
        public int isHaveMachine { get; set; }
        public int speed { get; set; }
        public int acc { get; set; }
        public List<Tuple<float, float>> nozzleInterval { get; set; } = new List<Tuple<float, float>>();
        public List<int> usedTips { get; set; } = new List<int>();
        public int[] tipFeedback { get; set; } = new int[12];
        public float[] pressSize { get; set; } = new float[1];
        public float[] grabSinglePosition { get; set; } = new float[2];
    
    }

    // Second names that MachineBase.LoadTip(LoadTipsMParam) reads; each one reads and writes the
    // property of the first name, so there is one store per value.

    /// <summary>
    /// Second names the MITAFEN LoadTip reads: the arm's serial number is armId; the start point
    /// (X, Y and the lift height Z) and the load (press) height are the tip rack's x/y, base z and z.
    /// </summary>

    // Settings the Lite machine (MachineLite) reads from this parameter. A second name of a value
    // that already has a store reads and writes that store.

    // Names the NucleicAcid_1 / NucleicAcid_2 / mRNA machines read. An alias reads and writes
    // the property of the first name (one store per value); the others are values only these
    // machines take.

    // Settings the Lite200 machine (MachineLite200) reads from this parameter. A second name of a
    // value that already has a store reads and writes that store.

    // LoadTipHead (MachineT200.11) takes a LoadTipsMParam as its MParam. Second names that
    // MachineT200.LoadTip reads: each reads and writes the property of the first name.

    // What LoadTipHead (MachineT200.11) reads: the platform offset (must be 0), whether a machine
    // does the loading (0: the gripper does), speed and acceleration, the nozzle points (x, y) of the
    // 12 nozzles, the tips to load and each nozzle's feedback (1 loaded), the press size and the grab
    // press position with its limit.
}
