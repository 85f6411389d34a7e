/*
 * Holds the settings the WH choice step reads as plain properties that Newtonsoft.Json serializes.
 * ArmId is the only alias: it reads and writes the armId field, and its JsonIgnore attribute keeps
 * it out of the serialized text.
 */
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Members the base Choice(ChoiceMParamWH) (MachineBase.ChoiceWH.cs) reads.
    public partial class ChoiceMParamWH
    {
        [JsonIgnore] public int ArmId { get => armId; set => armId = value; }
        public float LDZ_POS_CAN_STRETCHING { get; set; }
        public float PARA_CHOICE_POSE_X { get; set; }
        public float PARA_CHOICE_POSE_Y { get; set; }
        public float PARA_CHOICE_POSE_Z { get; set; }
        public int PARA_CHOICE_TIP_SERIES { get; set; }
        public float MAX_SY_POSITION { get; set; }
        public bool PARA_CHOICE_GRAB_TARGET { get; set; }
        public string PARA_PICK_PLATECLASS { get; set; }
        public float CAN_TO_CAE_OFFSET_Z { get; set; }
        public float PARA_PICK_GXSTART { get; set; }
        public float PARA_PICK_GYSTART { get; set; }
        /// <summary>
        /// This array has no initializer, so it stays null unless the JSON supplies it.
        /// </summary>
        public int[] ARM_NEEDLE_TIP_INDEXES { get; set; }
    }
}
