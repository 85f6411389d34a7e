/*
 * Gives each dispense value a second name by forwarding both accessors to an existing member, with
 * no conversion, check or copy, so a write through either name is seen through the other.
 * JsonIgnore on every alias keeps the JSON with one key per value, under the first name only. A
 * serialize and deserialize round trip therefore keeps the aliased values.
 */
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Second names that MachineBase.Dispense(DispenseMParamWH) reads; each one reads and writes
    // the property of the first name, so there is one store per value.
    public partial class DispenseMParamWH
    {
        [JsonIgnore] public int ArmId { get => armId; set => armId = value; }
        [JsonIgnore] public float X { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float Y { get => yAxisVal; set => yAxisVal = value; }
        /// <summary>
        /// Tips, Z and Volume return the stored array reference itself, so changing an element
        /// through the alias changes the first name's array too, and a setter swaps the whole
        /// array.
        /// </summary>
        [JsonIgnore] public int[] Tips { get => channelId; set => channelId = value; }
        [JsonIgnore] public float[] Z { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float[] Volume { get => pAxisVal; set => pAxisVal = value; }
        /// <summary>
        /// ZSafe is the same number as basezAxisVal, so changing one changes the other.
        /// </summary>
        [JsonIgnore] public float ZSafe { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public bool EmptyTip { get => enableVolumeToNull; set => enableVolumeToNull = value; }
        [JsonIgnore] public float DispenseSpeed { get => dispenseSpeed; set => dispenseSpeed = value; }
        /// <summary>
        /// The start and stop speeds are stored in dispenseAcceleration and dispenseDeceleration
        /// without any conversion. The value written here is exactly what those members hold.
        /// </summary>
        [JsonIgnore] public float DispenseStartSpeed { get => dispenseAcceleration; set => dispenseAcceleration = value; }
        [JsonIgnore] public float DispenseStopSpeed { get => dispenseDeceleration; set => dispenseDeceleration = value; }
        [JsonIgnore] public int DispenseDelay { get => dispenseDelay; set => dispenseDelay = value; }
        [JsonIgnore] public bool UseLeadingAirGap { get => isBeforeAir; set => isBeforeAir = value; }
        [JsonIgnore] public float LeadingAirGap { get => beforeAirpAxisVal; set => beforeAirpAxisVal = value; }
        [JsonIgnore] public bool UseTrailingAirGap { get => isAfterAir; set => isAfterAir = value; }
        [JsonIgnore] public float TrailingAirGap { get => afterAirpAxisVal; set => afterAirpAxisVal = value; }
        /// <summary>
        /// Down and up Z speeds are kept in dispenseEnterSpeed and dispenseOutSpeed.
        /// </summary>
        [JsonIgnore] public float ZDownSpeed { get => dispenseEnterSpeed; set => dispenseEnterSpeed = value; }
        [JsonIgnore] public float ZUpSpeed { get => dispenseOutSpeed; set => dispenseOutSpeed = value; }
        [JsonIgnore] public bool Mix { get => isMix; set => isMix = value; }
        [JsonIgnore] public int MixCycles { get => mixCount; set => mixCount = value; }
        [JsonIgnore] public float MixVolume { get => mixvolume; set => mixvolume = value; }
        /// <summary>
        /// LiquidSurfaceZ stores into mixzAxisVal and ContainerBottomZ into wellzAxisVal, two
        /// separate members that can be set independently.
        /// </summary>
        [JsonIgnore] public float LiquidSurfaceZ { get => mixzAxisVal; set => mixzAxisVal = value; }
        [JsonIgnore] public float ContainerBottomZ { get => wellzAxisVal; set => wellzAxisVal = value; }
        [JsonIgnore] public int MixAspiratePosition { get => mixAspiratePositionValue; set => mixAspiratePositionValue = value; }
        [JsonIgnore] public float MixAspirateOffset { get => mixAspirateDistance; set => mixAspirateDistance = value; }
        [JsonIgnore] public float MixAspirateSpeed { get => mixAspirateSpeed; set => mixAspirateSpeed = value; }
        [JsonIgnore] public int MixDispensePosition { get => mixDispensePositionValue; set => mixDispensePositionValue = value; }
        [JsonIgnore] public float MixDispenseOffset { get => mixDispenseDistance; set => mixDispenseDistance = value; }
        [JsonIgnore] public float MixDispenseSpeed { get => mixDispenseSpeed; set => mixDispenseSpeed = value; }
        [JsonIgnore] public bool TouchOff { get => isKnockWall; set => isKnockWall = value; }
        /// <summary>
        /// The direction and delay are whole numbers, held as int like the members they forward to.
        /// </summary>
        [JsonIgnore] public int TouchOffDirection { get => knockDirection; set => knockDirection = value; }
        [JsonIgnore] public float TouchOffSpeed { get => knockSpeed; set => knockSpeed = value; }
        [JsonIgnore] public int TouchOffDelay { get => knockWallDelay; set => knockWallDelay = value; }
        /// <summary>
        /// The touch-off Z offset shares knockWellzAxisVal, and the distance shares
        /// knockWellxOryAxisVal, one value for either X or Y.
        /// </summary>
        [JsonIgnore] public float TouchOffZOffset { get => knockWellzAxisVal; set => knockWellzAxisVal = value; }
        [JsonIgnore] public float TouchOffDistance { get => knockWellxOryAxisVal; set => knockWellxOryAxisVal = value; }
        /// <summary>
        /// BlowOut reads and writes enableRecycle, and BlowOutVolume reads and writes
        /// recycleVolume.
        /// </summary>
        [JsonIgnore] public bool BlowOut { get => enableRecycle; set => enableRecycle = value; }
        [JsonIgnore] public float BlowOutVolume { get => recycleVolume; set => recycleVolume = value; }
    }
}
