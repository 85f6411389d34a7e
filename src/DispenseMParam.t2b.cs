using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // What the T200 machine's Dispense (a glue dot) reads. The material (aspirate) point is x/y, the
    // dispense height z, the preparation height base z, the dispense volume p; velocities: down =
    // enter, preparation = dispense speed, return = out; delays: dispense and before-dispense; the
    // pre-aspirate / aspirate volumes are the air before / after; the dot: count = mix count, volume
    // = mix volume; the A/B strokes: direction = mix aspirate/dispense position, offset = their
    // distances, from the dispense-Y height (well z); the continuation stroke: on = mix follow-up,
    // direction = follow-up type, distance = follow-up distance. The needle check (etalon) values,
    // the dot spacing, the B safe position and the eye count have no first name.
    public partial class DispenseMParam
    {
        public float DotSpace { get; set; }
        public float SafeB { get; set; }
        public int EyeNum { get; set; }
        public float EtalonHeight { get; set; }
        public float EtalonZ { get; set; }
        public float EtalonVelocity { get; set; }
        public float EtalonPressure { get; set; }
        public float ATipVolume { get; set; }
        public float BTipVolume { get; set; }
        public float AspirateDownZ { get; set; }
        public float EjectTipPosZ { get; set; }
        public float PreAspirateSpeedValue { get; set; }
        public bool DispenseJump { get; set; }

        public float GetMaterialX() => xAxisVal;
        public float GetMaterialY() => yAxisVal;
        public float GetDispenseZ() => zAxisVal;
        public float GetPreparationHeight() => basezAxisVal;
        public float GetDispenseVolumn() => pAxisVal;
        public float GetAspirateDownVelocity() => dispenseEnterSpeed;
        public float GetPreparationVelocity() => dispenseSpeed;
        public float GetReturnVelocity() => dispenseOutSpeed;
        public int GetDispenseDelayTime() => dispenseDelay;
        public int GetPreparationDelayTime() => beforeDispenseDelay;
        public float GetPreAspirateVolumn() => beforeAirpAxisVal;
        public float GetAspirateVolumn() => afterAirpAxisVal;
        public int GetDotNum() => mixCount;
        public float GetDotVolumn() => mixvolume;
        public float GetDotSpace() => DotSpace;
        public int GetEyeNum() => EyeNum;
        public float GetSafeB() => SafeB;
        public int GetADirection() => mixAspiratePositionValue;
        public int GetBDirection() => mixDispensePositionValue;
        public float GetAVolumn() => mixAspirateDistance;
        public float GetBVolumn() => mixDispenseDistance;
        public float GetDispenseY() => wellzAxisVal;
        public float GetEtalonHeight() => EtalonHeight;
        public float GetEtalonZ() => EtalonZ;
        public float GetEtalonVelocity() => EtalonVelocity;
        public float GetEtalonPressure() => EtalonPressure;
        public float GetATipVolume() => ATipVolume;
        public float GetBTipVolume() => BTipVolume;
        public float GetAspirateDownZ() => AspirateDownZ;
        public float GetEjectTipPosZ() => EjectTipPosZ;
        public bool IsMustDispenseY() => isMixFollowup;
        public int GetDispenseDirection() => followupType;
        public float GetDistanceDispenseOut() => followupDistance;
        public bool IsDispenseJump() => DispenseJump;
        public int PreAspirateDelayTime() => beforeAirDelay;
        public float PreAspirateSpeed() => PreAspirateSpeedValue;
        public int DispenseDelayTime() => dispenseDelay;
    }
}
