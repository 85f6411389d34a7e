using System;
using System.Collections.Generic;

namespace DriverLib.Engine
{
    // What LoadTipHead (MachineT200.11) reads: the platform offset (must be 0), whether a machine
    // does the loading (0: the gripper does), speed and acceleration, the nozzle points (x, y) of the
    // 12 nozzles, the tips to load and each nozzle's feedback (1 loaded), the press size and the grab
    // press position with its limit.
    public partial class LoadTipsMParam
    {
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
}
