// Values the T400 machine (MachineT400) reads from this parameter.
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class ChoiceByArrayMParamSH
    {
        /// <summary>
        /// The auto-properties of the three groups here each keep their own value and go through
        /// Newtonsoft.Json. ArmIds is an array separate from the single-valued ArmId alias.
        /// </summary>
        public int Id { get; set; }
        public int[] ArmIds { get; set; }
        /// <summary>
        /// ChannelCount, TipCount and Count are three names for the one channelCount field, so
        /// setting any of them sets all three.
        /// </summary>
        [JsonIgnore] public int ChannelCount { get => channelCount; set => channelCount = value; }
        public int[] TipPoses { get; set; }
        public float[] YPoses { get; set; }
        public float[] ZPoses { get; set; }
        public float[] ZSafeHeights { get; set; }
        public float ZOffsetBeforeMill { get; set; }
        public float MoveSafeZPos { get; set; }
        public bool DropTips { get; set; }
        public string TopTipsXMemRangex { get; set; }
        public float AddZSafeOffset { get; set; }
        public float MillXYDealy { get; set; }
        public float CilXYDelay { get; set; }
        public int MillDelayTime { get; set; }
    

        /// <summary>
        /// TipIds is a plain array, not the channelId field behind TipNames. Filling TipNames does
        /// not fill TipIds, though the X, Y and Z pick points are sized by TipIds.
        /// </summary>
        public int Amount { get; set; }
        public float[] ArrayX { get; set; }
        public float[] ArrayY { get; set; }
        public float[] ArrayZ { get; set; }
        /// <summary>
        /// CultureDishId, CultureDishName and the CultureDish alias over latticeName are three
        /// separate stores.
        /// </summary>
        public string CultureDishId { get; set; }
        public int DelayTime { get; set; }
        public float DropOffsetZ { get; set; }
        public float InsertDepth { get; set; }
        public float MoveOffsetX { get; set; }
        public float MoveOffsetZ { get; set; }
        public float OffsetZ { get; set; }
        public float[] SeparationDistance { get; set; }
        public int TaskType { get; set; }
        public int TipDipSurfaceType { get; set; }
        public int[] TipIds { get; set; }
        public bool UseDistanceMeasure { get; set; }
    
    

        public string CultureDishName { get; set; }
        public float[] DeliveryWellX { get; set; }
        public float[] DeliveryWellY { get; set; }
        public float[] DeliveryWellZ { get; set; }
        public int HandType { get; set; }
        public int MoveMode { get; set; }
        public float OffsetX { get; set; }
        public int PointCount { get; set; }
        /// <summary>
        /// modDeliveryWellIndex rewrites these indexes in place. With tipCount 4, the indexes [1,
        /// 5, 8] become [1, 1, 4]. A null array or a tipCount of 0 or less leaves them unchanged.
        /// An index of 0 gives (-1 % 4) + 1 = 0, since C# % keeps the dividend's sign.
        /// </summary>
        public int[] TipsIndexs { get; set; }
        public float ZOffset { get; set; }
        public bool alwaysBack { get; set; }
        public float delivery_Z { get; set; }
        public int delivery_speed { get; set; }
        public float delivery_volumeWellNum { get; set; }
        public float[] tipMode_tipSpace { get; set; }
        // Wraps each tip index into 1..tipCount, the tips in use.
        public void modDeliveryWellIndex(int tipCount) { if (TipsIndexs == null || tipCount <= 0) return; for (int i = 0; i < TipsIndexs.Length; i++) TipsIndexs[i] = (TipsIndexs[i] - 1) % tipCount + 1; }
    
    

        [JsonIgnore] public int ArmId { get => armId; set => armId = value; }
        /// <summary>One sample point (X, Y, Z) per entry of TipNames (channels, 1-based).</summary>
        [JsonIgnore] public float[] SampleBottlePosX { get => xAxisVal; set => xAxisVal = value; }
        /// <summary>
        /// SampleBottlePosY and SampleBottlePosZ share their arrays with Y and Z, as
        /// SampleBottlePosX does with X. An assignment through either name replaces the array for
        /// both.
        /// </summary>
        [JsonIgnore] public float[] SampleBottlePosY { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float[] SampleBottlePosZ { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public int[] TipNames { get => channelId; set => channelId = value; }
        [JsonIgnore] public int TipCount { get => channelCount; set => channelCount = value; }
        /// <summary>
        /// Z_SafePos and Safeheight are one value, basezAxisVal. TipMaxLength and TipLen are one
        /// value, currentLengthOfTip.
        /// </summary>
        [JsonIgnore] public float Z_SafePos { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public float TipMaxLength { get => currentLengthOfTip; set => currentLengthOfTip = value; }
        /// <summary>
        /// MixOffsetX and MixOffsetY are the same fields as PickTipXAxisForward and
        /// PickTipTecForward.
        /// </summary>
        [JsonIgnore] public float MixOffsetX { get => xAxisOffsetVal; set => xAxisOffsetVal = value; }
        [JsonIgnore] public float MixOffsetY { get => yAxisOffsetVal; set => yAxisOffsetVal = value; }
        public int CommandIndex { get; set; }
        /// <summary>True: the heights come from the culture dish measured under CultureDishName.</summary>
        public bool UseCultureDish { get; set; }
        /// <summary>
        /// DishSeparation, SeparationDistance and TipSeparationDistance are three different arrays.
        /// </summary>
        public float[] DishSeparation { get; set; }
        /// <summary>Added to every sample height.</summary>
        public float TailUpDeltaZ { get; set; }
    

        /// <summary>Pick points, one per entry of TipIds.</summary>
        [JsonIgnore] public float[] X { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float[] Y { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float[] Z { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public int Count { get => channelCount; set => channelCount = value; }
        /// <summary>
        /// TipSeparationDistance is the only name here over yChannelUnequalGapVal.
        /// </summary>
        [JsonIgnore] public float[] TipSeparationDistance { get => yChannelUnequalGapVal; set => yChannelUnequalGapVal = value; }
        [JsonIgnore] public string CultureDish { get => latticeName; set => latticeName = value; }
        [JsonIgnore] public float TipLen { get => currentLengthOfTip; set => currentLengthOfTip = value; }
        [JsonIgnore] public float Safeheight { get => basezAxisVal; set => basezAxisVal = value; }
        /// <summary>
        /// TipDelta and PickTipDelayTime are the only names for zPressDownVal and choiceAfterDelay.
        /// PickTipDelayTime is unrelated to DelayTime and MillDelayTime.
        /// </summary>
        [JsonIgnore] public float TipDelta { get => zPressDownVal; set => zPressDownVal = value; }
        [JsonIgnore] public int PickTipDelayTime { get => choiceAfterDelay; set => choiceAfterDelay = value; }
        /// <summary>2: pick the next point while the last pick is being confirmed.</summary>
        [JsonIgnore] public int PickMode { get => choiceActionMode; set => choiceActionMode = value; }
        /// <summary>
        /// Setting PickTipXAxisForward or PickTipTecForward also changes MixOffsetX or MixOffsetY,
        /// because each pair shares one field.
        /// </summary>
        [JsonIgnore] public float PickTipXAxisForward { get => xAxisOffsetVal; set => xAxisOffsetVal = value; }
        [JsonIgnore] public float PickTipTecForward { get => yAxisOffsetVal; set => yAxisOffsetVal = value; }
    
    }

    // Members the base MultiChoice (MachineBase.MultiChoice.cs) reads.

    // Names the NucleicAcid_1 / NucleicAcid_2 / mRNA machines read. An alias reads and writes
    // the property of the first name (one store per value); the others are values only these
    // machines take.
}
