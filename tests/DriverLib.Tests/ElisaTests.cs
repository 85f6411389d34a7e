/*
 * Exercises the Elisa machine model through xUnit facts. Each fact builds a fresh machine through
 * Start, drives one or more operations (homing, tip handling, mixing, dispensing, gripper
 * transport, outputs) and reads the resulting axis positions, tip states and alarm texts back
 * through Stand. Start writes the software rows in a fixed order and runs Initialize, then
 * Connect, before any operation. Facts whose jobs need homed axes pass home: true. Most failure
 * cases check an exact AlarmInfo string, then correct one parameter and expect success with the
 * same call.
 */
using DriverLib.Engine;
using Xunit;

namespace DriverLib.Tests
{
    /// <summary>Model Elisa: MachineElisa created from its software number as MethodAction does.</summary>
    public class ElisaTests
    {
        /// <summary>
        /// Builds a ready Elisa machine. It writes another model's software row, fetches the motion
        /// card, writes the Elisa row, creates MachineElisa by reflection from the DriverLib
        /// assembly, and asserts that Initialize and Connect succeed in that order. Here home
        /// defaults to false, so callers needing homed axes pass home: true, and Home is then
        /// asserted before returning.
        /// </summary>
        private static MachineBase Start(bool home = false)
        {
            // Another model's row first, so the stand-in devices are read afresh for this test.
            SoftwareRow.Write("ASPIPETTES", "X1");
            // The returned component is discarded; the call is made while the other model's row is
            // current, before the Elisa row is written.
            Stand.Comp<DriverManager.AxesComp>("MotionCard");
            SoftwareRow.Write("Engine.MachineElisa", "Elisa");
            // Created by full type name and cast to MachineBase, so every test here calls the
            // machine only through MachineBase members.
            var machine = (MachineBase)System.Reflection.Assembly.Load("DriverLib").CreateInstance("DriverLib.Engine.MachineElisa");
            Assert.Equal(ResultType.Success, machine.Initialize().Result);
            Assert.Equal(ResultType.Success, machine.Connect().Result);
            if (home) Assert.Equal(ResultType.Success, machine.Home(new HomeMParam()).Result);
            return machine;
        }

        /// <summary>
        /// Expression-bodied, so Stand.Comp is called again on every access rather than cached in a
        /// field.
        /// </summary>
        private static DriverManager.TipsComp Tips => Stand.Comp<DriverManager.TipsComp>("TipsMotionCard");

        [Fact]
        public void HomeZOfTheGripperArmHomesItsAxesAndParksGripperX()
        {
            MachineBase machine = Start();
            Stand.Axis("GZ").MoveTo(60);
            Tips.FindAxis("Z3").MoveTo(40);
            // Arm 2's HomeZ is expected to return both the gripper lift GZ and tip axis Z3 from
            // their set heights (60, 40) to 0, and to leave gripper GX parked at 5.
            Assert.Equal(ResultType.Success, machine.HomeZ(2).Result);
            Assert.Equal(0f, Stand.Axis("GZ").Position);
            Assert.Equal(0f, Tips.FindAxis("Z3").Position);
            Assert.Equal(5f, Stand.Comp<DriverManager.GrippersComp>("Gripper").FindAxis("GX").Position);
            // An arm id of 7 is refused with the HomeArmPara alarm rather than an exception.
            Assert.Equal("HomeArmPara", machine.HomeZ(7).AlarmInfo);
        }

        [Fact]
        public void ADPCheckTipAndADPUnloadTipWorkOnTheNamedChannels()
        {
            MachineBase machine = Start();
            // Z2 is left empty, yet the check over channels 1 and 2 still reports exist, so one
            // tipped channel in the list is enough here.
            Tips.GetTip("Z1").HasTip = true;
            Tips.GetTip("Z3").HasTip = true;
            Assert.Equal(0, machine.ADPCheckTip(1, out bool exist, new[] { 1, 2 }));
            Assert.True(exist);
            // Channels 1 and 3 correspond to tips Z1 and Z3, as the two asserts below show.
            Assert.Equal(ResultType.Success, machine.ADPUnloadTip(1, new[] { 1, 3 }).Result);
            Assert.False(Tips.GetTip("Z1").HasTip);
            Assert.False(Tips.GetTip("Z3").HasTip);
            // A null channel list returns -1 instead of throwing, and unloading channel 9 gives
            // Fail.
            Assert.Equal(-1, machine.ADPCheckTip(1, out bool none, null));
            Assert.Equal(ResultType.Fail, machine.ADPUnloadTip(1, new[] { 9 }).Result);
        }

        /// <summary>
        /// Arm 1 load parameters in which only TipIndexes varies between calls; TipIndex1 of 30 is
        /// the Z1 height asserted after a successful load.
        /// </summary>
        private static LoadTipsMParamSH Rack(params int[] tips)
            => new LoadTipsMParamSH { armId = 1, TipIndexes = tips, TipSeats = new float[] { 125, 124 }, TipIndex1 = 30, XBias = 100, YBias = 60, SeatGap = 10, OpType = 1, LoadTipMBias = 5 };

        [Fact]
        public void HomeHomesTheArmAndGripperAxesAndLoadTipNeedsIt()
        {
            MachineBase machine = Start();
            // Before Home, LoadTip is refused with Nohome, which is why the later tip facts start
            // with home: true.
            Assert.Equal("Nohome", machine.LoadTip(Rack(1, 2)).AlarmInfo);
            Stand.Axis("BX").MoveTo(50);
            Assert.Equal(ResultType.Success, machine.Home(new HomeMParam()).Result);
            Assert.Equal(0f, Stand.Axis("BX").Position);
            // Home moves BX back to 0 but leaves gripper GZ at 180, not 0.
            Assert.Equal(180f, Stand.Comp<DriverManager.GrippersComp>("Gripper").FindAxis("GZ").Position);
        }

        [Fact]
        public void LoadTipMountsTheRequestedTipsAndRefusesARepeatedIndex()
        {
            MachineBase machine = Start(home: true);
            // Index 1 given twice is rejected with TipNameIndex0ParaError; indexes 1 and 2 then
            // mount Z1 and Z2 and leave Z3 empty.
            Assert.Equal("TipNameIndex0ParaError", machine.LoadTip(Rack(1, 1)).AlarmInfo);
            Assert.Equal(ResultType.Success, machine.LoadTip(Rack(1, 2)).Result);
            Assert.True(Tips.GetTip("Z1").HasTip);
            Assert.True(Tips.GetTip("Z2").HasTip);
            Assert.False(Tips.GetTip("Z3").HasTip);
            // Z1 ends at 30, the TipIndex1 value from Rack.
            Assert.Equal(30f, Tips.FindAxis("Z1").Position);
        }

        [Fact]
        public void UnloadTipDropsTheNamedTipsAndLiftsThemToSafeZ()
        {
            MachineBase machine = Start(home: true);
            machine.LoadTip(Rack(1, 2));
            // Only channel 2 is unloaded. A Span of 5 is refused with the ParamError alarm and a
            // Span of 9 is accepted.
            var unload = new UnloadTipsMParamSH { armId = 1, channelId = new[] { 2 }, X = 300, Y = 80, zAxisVal = new[] { 100f }, SafeZ = 20, Span = 5 };
            Assert.Equal("ParamError[str700]", machine.UnloadTip(unload).AlarmInfo);
            unload.Span = 9;
            Assert.Equal(ResultType.Success, machine.UnloadTip(unload).Result);
            Assert.True(Tips.GetTip("Z1").HasTip);
            Assert.False(Tips.GetTip("Z2").HasTip);
            Assert.Equal(20f, Tips.FindAxis("Z2").Position);
            // The expected Y of 89 equals Y 80 plus the accepted Span 9. Z2 ends at SafeZ 20 and
            // Z1 keeps its tip.
            Assert.Equal(89f, Stand.Axis("Y").Position);
        }

        [Fact]
        public void MixRaisesThePlateMixesAtTheWellsAndLiftsToSafeHeight()
        {
            MachineBase machine = Start(home: true);
            machine.LoadTip(Rack(1, 2));
            var mix = new MixMParamSH
            {
                arm = 1, channelId = new[] { 1, 2 }, xAxisVal = 200, yAxisVal = 100, zAxisVal = new[] { 110f, 110f }, basezAxisVal = 20, MixVolume = 100, mixCount = 3,
                AirVolume = 10, InitialPosZ = 5, DispenseMode = 2, MixDispenseMode = 2, FirstSecondVolume = 5, MixFirstSecondVolume = 5,
            };
            // An InitialPosZ of 5 yields an alarm mentioning 9mm; 12 passes and becomes the PL
            // position.
            Assert.Contains("9mm", machine.Mix(mix).AlarmInfo);
            mix.InitialPosZ = 12;
            Assert.Equal(ResultType.Success, machine.Mix(mix).Result);
            Assert.Equal(12f, Tips.FindAxis("PL").Position);
            Assert.Equal(200f, Stand.Axis("X").Position);
            // Z2 ends at 20, the basezAxisVal, and Z1 holds 0 volume after three mix cycles.
            Assert.Equal(20f, Tips.FindAxis("Z2").Position);
            Assert.Equal(0f, Tips.GetTip("Z1").Volume);
        }

        [Fact]
        public void DispenseDrawsEachChannelsVolumeOutAndRefusesMoreThanTheTipHolds()
        {
            MachineBase machine = Start(home: true);
            machine.LoadTip(Rack(1, 2));
            // Both tips are set to hold 80, with their plunger axes moved to match, so Dispense
            // starts from a known volume.
            foreach (string tip in new[] { "Z1", "Z2" }) { Tips.GetTip(tip).Volume = 80; Tips.FindAxis(Tips.GetTip(tip).Plunger).MoveTo(80); }
            var dispense = new DispenseMParamSH
            {
                armId = 1, channelId = new[] { 1, 2 }, X = 250, Y = 120, zAxisVal = new[] { 100f, 100f }, SourceMaterialVolume = new[] { 90f, 30f }, SourceHeight = 20,
                yChannelGapVal = 9, SourceTopZ = 80, SourceBottomZ = 120, SourceBaseZ = 120, SpeedOfAspirateMaterial = 50, SpeedOfDispenseMaterial = 80,
                SpeedOfPartialAspirateMaterial = 50, SourceWellLiquidLevelScanningSpeed = 50, SourceWellLeaveSpeed = 50,
            };
            // Asking 90 of Z1, which holds 80, is refused, and the alarm carries both numbers.
            Assert.Equal("SourceHeightIsOutOfRangeNew(90,80)", machine.Dispense(dispense).AlarmInfo);
            dispense.SourceMaterialVolume = new[] { 50f, 30f };
            Assert.Equal(ResultType.Success, machine.Dispense(dispense).Result);
            // Trace: Z1 80 - 50 = 30 and Z2 80 - 30 = 50. Z1 then sits at 20, the SourceHeight
            // value.
            Assert.Equal(30f, Tips.GetTip("Z1").Volume);
            Assert.Equal(50f, Tips.GetTip("Z2").Volume);
            Assert.Equal(20f, Tips.FindAxis("Z1").Position);
            Assert.Equal(250f, Stand.Axis("X").Position);
            // Mixing without LLD mixes at the dispense height (step mode 0).
            dispense.SourceMaterialVolume = new[] { 10f, 10f };
            dispense.IsUseMix = true; dispense.MixVolume = 10; dispense.MixTimes = 2; dispense.SpeedOfMixAspirate = 50; dispense.SpeedOfMixDispense = 50;
            Assert.Equal(ResultType.Success, machine.Dispense(dispense).Result);
            // With mixing on, Z1 still loses only the 10 dispensed (30 to 20), so the two mix
            // cycles leave its held volume unchanged.
            Assert.Equal(20f, Tips.GetTip("Z1").Volume);
        }

        [Fact]
        public void PlaceCarriesTheHeldPlateToThePointAndReleasesIt()
        {
            MachineBase machine = Start(home: true);
            var place = new GripTransportMParam { xAxisVal = 300, yAxisVal = 150, zAxisVal = 120, basezAxisVal = 30, gripSpeed = 100, GXPulse = 25, GripDistance = 10, OpenMode = 1, OpenOffset = 1 };
            // Place with nothing held fails with ChkObjFail. Marking the gripper as holding lets
            // the same parameters succeed, and the place clears IsHolding.
            Assert.Equal("ChkObjFail", machine.Place(place).AlarmInfo);
            var gripper = Stand.Comp<DriverManager.GrippersComp>("Gripper").GetGripper("Gripper");
            gripper.IsHolding = true;
            HxResult placed = machine.Place(place);
            Assert.Equal(ResultType.Success, placed.Result);
            Assert.False(gripper.IsHolding);
            // GY ends at 37 with GXPulse 25, GripDistance 10 and OpenOffset 1 as given.
            Assert.Equal(37f, Stand.Comp<DriverManager.GrippersComp>("Gripper").FindAxis("GY").Position);
            Assert.Equal(300f, Stand.Axis("X").Position);
        }

        [Fact]
        public void PickClosesTheJawsOnTheTubeAndNeedsARandomOffset()
        {
            MachineBase machine = Start(home: true);
            var pick = new GripTransportMParam { xAxisVal = 300, yAxisVal = 150, zAxisVal = 120, basezAxisVal = 30, gripSpeed = 100, SourceTubeZSafe = 60,
                DestinationTubeGripperJawsDistance = 5, TipGripperDistance = 2, GripperOpenDistance = 3 };
            // With RandomOffsetRangeX left unset, Pick is refused with an alarm naming it; setting
            // it to 1 lets the same parameters succeed.
            Assert.Contains("RandomOffsetRangeX", machine.Pick(pick).AlarmInfo);
            pick.RandomOffsetRangeX = 1;
            Assert.Equal(ResultType.Success, machine.Pick(pick).Result);
            var grippers = Stand.Comp<DriverManager.GrippersComp>("Gripper");
            Assert.True(grippers.GetGripper("Gripper").IsHolding);
            // Closing on the tube leaves GY at 35, with DestinationTubeGripperJawsDistance 5 as
            // given, and marks the gripper as holding.
            Assert.Equal(35f, grippers.FindAxis("GY").Position);
            Assert.Equal(300f, Stand.Axis("X").Position);
        }

        [Fact]
        public void FFUFFUSpeedAndFloodlightDriveTheirOutputs()
        {
            MachineBase machine = Start(home: true);
            Assert.Equal(ResultType.Success, machine.FFU(1).Result);
            Assert.True(machine.FFUStatus);
            Assert.Equal(ResultType.Success, machine.FFUSpeed(60).Result);
            // Speed 60 lands in FanSpeeds index 1 of the ADPComp support component; 101 is refused
            // with Fail.
            Assert.Equal(60, Stand.Comp<DriverManager.InstrumentSupportsComponent>("ADPComp").FanSpeeds[1]);
            Assert.Equal(ResultType.Fail, machine.FFUSpeed(101).Result);
            Assert.Equal(ResultType.Success, machine.Floodlight(1).Result);
            Assert.True(machine.FloodlightStatus);
        }

        [Fact]
        public void SterilizingLampSwitchesItsRegister()
        {
            MachineBase machine = Start();
            // Runs on an unhomed machine (default home: false); the lamp status follows the switch
            // value, 1 then 0.
            Assert.Equal(ResultType.Success, machine.SterilizingLamp(1).Result);
            Assert.True(machine.SterilizingLampStatus);
            Assert.Equal(ResultType.Success, machine.SterilizingLamp(0).Result);
            Assert.False(machine.SterilizingLampStatus);
        }
    }
}
