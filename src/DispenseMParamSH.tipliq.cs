using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Second names that MachineBase.Dispense(DispenseMParamSH) reads; each one reads and writes
    // the property of the first name, so there is one store per value.
    public partial class DispenseMParamSH
    {
        [JsonIgnore] public int TargetPos { get => armId; set => armId = value; }
        [JsonIgnore] public int[] DestPos { get => channelId; set => channelId = value; }
        [JsonIgnore] public int TipCount { get => channelCount; set => channelCount = value; }
        [JsonIgnore] public float[] DestPosTargetValue { get => pAxisVal; set => pAxisVal = value; }
        [JsonIgnore] public float[] DestPosTargetValueMaxLimt { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float DestPosTargetValueOffsetX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float DestPosTargetValueOffsetY { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float SafeHeight { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public float LiftHeight { get => wellzAxisVal; set => wellzAxisVal = value; }
        [JsonIgnore] public bool IsZEnableShootOffset { get => isBeforeAir; set => isBeforeAir = value; }
        [JsonIgnore] public float ZOffsetValue { get => beforeAirpAxisVal; set => beforeAirpAxisVal = value; }
        [JsonIgnore] public bool IsTipOffsetHeightCalibration { get => isAfterAir; set => isAfterAir = value; }
        [JsonIgnore] public float TipOffsetHeigh { get => afterAirpAxisVal; set => afterAirpAxisVal = value; }
        [JsonIgnore] public float IncVelocity { get => dispenseSpeed; set => dispenseSpeed = value; }
        [JsonIgnore] public float DecVelocity { get => dispenseAcceleration; set => dispenseAcceleration = value; }
        [JsonIgnore] public float UniformVelocity { get => dispenseDeceleration; set => dispenseDeceleration = value; }
        [JsonIgnore] public float ZVelocity { get => dispenseEnterSpeed; set => dispenseEnterSpeed = value; }
        [JsonIgnore] public float ZReturnVelocity { get => dispenseOutSpeed; set => dispenseOutSpeed = value; }
        [JsonIgnore] public int ShootAfterSleepTime { get => dispenseDelay; set => dispenseDelay = value; }
        [JsonIgnore] public bool IsNeedMix { get => isMix; set => isMix = value; }
        [JsonIgnore] public int PreMixTimes { get => mixCount; set => mixCount = value; }
        [JsonIgnore] public float PreMixCapcity { get => mixvolume; set => mixvolume = value; }
        [JsonIgnore] public float UVDosingBaseline { get => mixzAxisVal; set => mixzAxisVal = value; }
        [JsonIgnore] public float BottomDosingBaseline { get => wellBottomzAxisVal; set => wellBottomzAxisVal = value; }
        [JsonIgnore] public int AspPosType { get => mixAspiratePositionValue; set => mixAspiratePositionValue = value; }
        [JsonIgnore] public float TargetDosingX { get => mixAspirateDistance; set => mixAspirateDistance = value; }
        [JsonIgnore] public float PreMixAspVelocity { get => mixAspirateSpeed; set => mixAspirateSpeed = value; }
        [JsonIgnore] public int DispensePosType { get => mixDispensePositionValue; set => mixDispensePositionValue = value; }
        [JsonIgnore] public float TargetDosingY { get => mixDispenseDistance; set => mixDispenseDistance = value; }
        [JsonIgnore] public float PreMixDispenseVelocity { get => mixDispenseSpeed; set => mixDispenseSpeed = value; }
        [JsonIgnore] public bool IsNeedStirAfterShooting { get => isKnockWall; set => isKnockWall = value; }
        [JsonIgnore] public int StirDirection { get => knockDirection; set => knockDirection = value; }
        [JsonIgnore] public float StirVelocity { get => knockSpeed; set => knockSpeed = value; }
        [JsonIgnore] public int StirSleepTime { get => knockWallDelay; set => knockWallDelay = value; }
        [JsonIgnore] public float StirHeightOffset { get => knockWellzAxisVal; set => knockWellzAxisVal = value; }
        [JsonIgnore] public float ScanOffsetValue { get => knockWellxOryAxisVal; set => knockWellxOryAxisVal = value; }
        [JsonIgnore] public bool IsUseMorePreDiscardBallConfig { get => enableRecycle; set => enableRecycle = value; }
        [JsonIgnore] public float PreDiscardCapacity { get => recycleVolume; set => recycleVolume = value; }
        [JsonIgnore] public bool IsNeedCheckAfterShooting { get => isCheckDispense; set => isCheckDispense = value; }

        // Values the SH dispense reads or writes that have no first name.
        public bool IsUseEditTipLength { get; set; }
        public float AspShootTipADCThreshold { get; set; }
        public float BareFirstShootSingleCapacity { get; set; }
        public float BareSecondShootAvgCapacity { get; set; }
        public float[] BareSecondShootCapacityAry { get; set; }
    }
}
