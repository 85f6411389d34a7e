/*
 * Tests drive the NucleicAcid_1 model from outside, through the same join the host uses, and check
 * results through the result codes, the alarm strings and the shared axis and component state read
 * from Stand by name. Every test first brings a machine up with Initialize, Connect and usually
 * Home, in that order, and tests that need a tip then load one through LoadTip. Each test then
 * makes one good call and, where it can, one call that breaks a single rule, comparing the alarm
 * text exactly.
 */
using System.Collections.Generic;
using DriverLib.Engine;
using DriverManager;
using Xunit;

namespace DriverLib.Tests
{
    /// <summary>Model NucleicAcid_1, joined through MethodAction as the host does.</summary>
    public class NucleicAcid_1Tests
    {
        /// <summary>
        /// Asserts success at each step, so a failed setup stops the test there; home is false only
        /// where the test needs an un-homed machine to reject a command.
        /// </summary>
        private static MachineBase Start(bool home = true)
        {
            MachineBase machine = SoftwareRow.Join("Engine.MachineNucleicAcid_1", "NucleicAcid_1");
            Assert.Equal(ResultType.Success, machine.Initialize().Result);
            Assert.Equal(ResultType.Success, machine.Connect().Result);
            if (home) Assert.Equal(ResultType.Success, machine.Home(new HomeMParam()).Result);
            return machine;
        }

        /// <summary>
        /// Looked up again on every access, so each read sees the card's current state.
        /// </summary>
        private static TipsComp Tips => Stand.Comp<TipsComp>("TipsMotionCard");
        /// <summary>
        /// Each access builds a new parameter object, so a test that edits its copy leaves later
        /// reads unchanged; basezAxisVal 50 sits below zAxisVal 160.
        /// </summary>
        private static LoadTipsMParam Load => new LoadTipsMParam { armId = 1, xAxisVal = 10, yAxisVal = 20, zAxisVal = 160, basezAxisVal = 50 };

        private static MachineBase StartWithTip()
        {
            MachineBase machine = Start();
            // Clears the tip flag first, since LoadTip refuses a machine that already reports a
            // tip, as the second load below shows.
            Tips.GetTip("P1").HasTip = false;
            Assert.Equal(ResultType.Success, machine.LoadTip(Load).Result);
            return machine;
        }

        [Fact]
        public void MethodActionCreatesTheModelAndHomeHomesItsAxes()
        {
            MachineBase machine = Start();
            // The join returns the concrete model type, not only a MachineBase.
            Assert.Equal(typeof(MachineNucleicAcid_1), machine.GetType());
            // One Home call reaches both the deck axis W1 and the tip card's P1 axis.
            Assert.True(Stand.Axis("W1").IsHomed);
            Assert.True(Tips.FindAxis("P1").IsHomed);
        }

        [Fact]
        public void HomeZHomesTheArmZAndRejectsAnUnknownArm()
        {
            MachineBase machine = Start();
            Assert.Equal(ResultType.Success, machine.HomeZ(1).Result);
            Assert.Equal(ResultType.Success, machine.HomeZ(2).Result);
            Assert.Equal(8f, Stand.Axis("Z2").Position); // arm 2's gripper homed, then lifted 8
            // Arms 1 and 2 succeed while arm 5 comes back with an alarm string rather than a
            // failed assert inside the call.
            Assert.Equal("Init_CanNotFindAxisSet", machine.HomeZ(5).AlarmInfo);
        }

        [Fact]
        public void LoadTipPressesATipOnAndRefusesASecondOne()
        {
            MachineBase machine = StartWithTip();
            Assert.True(Tips.GetTip("P1").HasTip);
            // The return value 0 is the status code, and the tip's presence comes back through the
            // out parameter.
            Assert.Equal(0, machine.ADPCheckTip(1, out bool exists));
            Assert.True(exists);
            Assert.Equal("Machine_TipsFinish", machine.LoadTip(Load).AlarmInfo);
        }

        [Fact]
        public void LoadTipRejectsASafeHeightBelowThePickHeight()
        {
            LoadTipsMParam bad = Load;
            // Raises the safe height to 200, above the pick height of 160, which turns a good load
            // into the named alarm.
            bad.basezAxisVal = 200;
            Assert.Equal("Machine_FirstTipsZZthanTipsZMaxValue", Start().LoadTip(bad).AlarmInfo);
        }

        [Fact]
        public void UnloadTipDropsTheTipAtTheGivenPosition()
        {
            MachineBase machine = StartWithTip();
            var param = new UnloadTipsMParam { armId = 1, xAxisVal = 300, yAxisVal = 100, zAxisVal = 120, basezAxisVal = 50 };
            Assert.Equal(ResultType.Success, machine.UnloadTip(param).Result);
            Assert.False(Tips.GetTip("P1").HasTip);
            // X1 is left at the xAxisVal of 300 that the drop was sent to.
            Assert.Equal(300f, Stand.Axis("X1").Position);
        }

        [Fact]
        public void ADPUnloadTipDropsTheArmsTip()
        {
            MachineBase machine = StartWithTip();
            // Arm 1 with a channel array holding only 1.
            Assert.Equal(ResultType.Success, machine.ADPUnloadTip(1, new[] { 1 }).Result);
            Assert.False(Tips.GetTip("P1").HasTip);
        }

        /// <summary>
        /// A new object on every access, like Load; pAxisVal 100 is the volume the later check
        /// expects in the tip.
        /// </summary>
        private static AspirateMParam Aspirate => new AspirateMParam
        {
            armId = 1, xAxisVal = 200, yAxisVal = 100, basezAxisVal = 20, zAxisVal = 120, pAxisVal = 100, aspirateEnterSpeed = 50,
            aspirateOutSpeed = 50, TipStartPos = 5, TipStartSpeed = 10, TipStartAccelerate = 10, tipVolume = 1000
        };

        [Fact]
        public void AspirateDrawsTheVolumeAndNeedsHomeFirst()
        {
            // The un-homed machine rejects Aspirate before any tip is loaded, and the text is
            // compared as it stands.
            Assert.Equal("Ainda não Homing", Start(false).Aspirate(Aspirate).AlarmInfo);
            MachineBase machine = StartWithTip();
            Assert.Equal(ResultType.Success, machine.Aspirate(Aspirate).Result);
            // The freshly loaded tip starts empty, so after one draw it holds exactly pAxisVal,
            // 100.
            Assert.Equal(100f, Tips.GetTip("P1").Volume);
        }

        [Fact]
        public void AspirateRejectsAnInsertAboveTheSafeHeight()
        {
            AspirateMParam bad = Aspirate;
            // An insert height of 10 is above the safe height of 20 in this scale, so only the
            // alarm's opening words are checked.
            bad.zAxisVal = 10;
            Assert.StartsWith("O comprimento", StartWithTip().Aspirate(bad).AlarmInfo);
        }

        [Fact]
        public void DispenseChecksTheHeightsAndRuns()
        {
            MachineBase machine = StartWithTip();
            var param = new DispenseMParam { armId = 1, xAxisVal = 250, yAxisVal = 100, zAxisVal = 100, wellBottomzAxisVal = 130, wellzAxisVal = 20,
                Param_DistanceOfCollision = 5, Param_LiquidSafeHeight = 5, dispenseEnterSpeed = 50, dispenseOutSpeed = 50 };
            Assert.Equal(ResultType.Success, machine.Dispense(param).Result);
            // Moving zAxisVal from 100 to 140, past the well bottom of 130, turns the same call
            // into that alarm.
            param.zAxisVal = 140;
            Assert.Equal("液面上的吸液Z轴坐标不能超过液面上吸液Z轴允许的最大坐标", machine.Dispense(param).AlarmInfo);
        }

        [Fact]
        public void MixRunsItsCyclesAndNeedsAVolume()
        {
            MachineBase machine = StartWithTip();
            var param = new MixMParam { armId = 1, xAxisVal = 260, yAxisVal = 110, zAxisVal = 100, wellBottomzAxisVal = 130, mixvolume = 40, mixCount = 2,
                mixAspiratePositionValue = 2, mixDispensePositionValue = 2, mixAspirateDistance = 5, mixDispenseDistance = 10 };
            Assert.Equal(ResultType.Success, machine.Mix(param).Result);
            // X1 ends at the mix position xAxisVal of 260.
            Assert.Equal(260f, Stand.Axis("X1").Position);
            // The 5 drawn before the cycles goes back out once, so the 20 the tip held stays in it.
            Tips.GetTip("P1").Volume = 20;
            param.beforeAirpAxisVal = 5;
            Assert.Equal(ResultType.Success, machine.Mix(param).Result);
            // 20 before and 20 after, so the air drawn and spent nets to zero across both cycles.
            Assert.Equal(20f, Tips.GetTip("P1").Volume);
            param.mixDispensePositionValue = 0; // a bottom height that is neither liquid- nor bottom-relative
            Assert.Equal("NoMotionParamSet", machine.Mix(param).AlarmInfo);
            param.mixvolume = 0;
            // Both the volume and the bottom height are now invalid, and the volume alarm is the
            // one returned, so that check runs first.
            Assert.Equal("WIPvolumeOrCyclesErr", machine.Mix(param).AlarmInfo);
        }

        [Fact]
        public void ChoiceChecksTheSampleRow()
        {
            MachineBase machine = StartWithTip();
            var param = new ChoiceMParam { armId = 1, xAxisVal = 200, yAxisVal = 100, zAxisVal = 60, holeDepth = 80, sampleRow = 2, tipHeight = 10 };
            Assert.Equal(ResultType.Success, machine.Choice(param).Result);
            // Row 2 passes and row 9 falls outside the accepted range.
            param.sampleRow = 9;
            Assert.Equal("SampleRow Outside the range", machine.Choice(param).AlarmInfo);
        }

        [Fact]
        public void CoatingShakesAndScansAndChecksTheShakeSpeed()
        {
            MachineBase machine = Start();
            // Runs without a loaded tip, since Start alone is used.
            var param = new CoatingMParam { Arm = 1, PlatePosX = 9, HoleStepX = 9, PlateWight = 100, ShakeSpeed = 5, ShakeDistance = 5,
                TipPlateFirstPosX = 100, TipPlateFirstPosY = 60, TipSafeHeigth = 20, TipBoxHeigth = 80, GetTipShakeTimes = 2 };
            Assert.Equal(ResultType.Success, machine.Coating(param).Result);
            // A shake speed of 0 is refused by name.
            param.ShakeSpeed = 0;
            Assert.Equal("ArgsErrorShakeSpeed", machine.Coating(param).AlarmInfo);
        }

        [Fact]
        public void DistanceMeasureReadsTheDeckAndChecksTheSpread()
        {
            MachineBase machine = Start();
            var flat = new UltrasonicMParam { X = 150, Y = 100, MoveType = 1, objectDividePointXVal = new float[] { 0, 10 }, objectDividePointYVal = new float[] { 0, 5 }, CultureName = "p1" };
            // One two-decimal reading per point pair, so two points give two entries of 105.00
            // over the flat area.
            Assert.Equal(new List<string> { "105.00", "105.00" }, machine.DistanceMeasure(flat).Details);
            // At X 280, with points 0 and 30 along X, the readings differ by more than the
            // tolerance allows.
            var edge = new UltrasonicMParam { X = 280, Y = 100, MoveType = 1, objectDividePointXVal = new float[] { 0, 30 }, objectDividePointYVal = new float[] { 0, 0 }, CultureName = "p2" };
            Assert.Equal("OutOfToleranceText", machine.DistanceMeasure(edge).AlarmInfo);
        }

        [Fact]
        public void PullAndPressPressesAndBacksOffToTheSafeHeight()
        {
            MachineBase machine = Start();
            var param = new PullAndPressMParam { armId = 1, xAxisVal = 100, yAxisVal = 120, zAxisVal = 80, basezAxisVal = 20, press_offset_z = 10, pull_offset_x = 5 };
            Assert.Equal(ResultType.Success, machine.PullAndPress(param).Result);
            // After pressing, Z1 rests at the safe height basezAxisVal of 20, not at the press
            // height of 80.
            Assert.Equal(20f, Stand.Axis("Z1").Position);
            // A safe height of 90 lies past the press height of 80, which is rejected as a
            // parameter error.
            param.basezAxisVal = 90;
            Assert.Equal("ParamConfig_Error", machine.PullAndPress(param).AlarmInfo);
        }

        [Fact]
        public void PickGripsAPlateAndPlaceLetsItGo()
        {
            MachineBase machine = Start();
            var pick = new GripTransportMParam { xAxisVal = 200, yAxisVal = 100, zAxisVal = 30, basezAxisVal = 60, SpitZ = 40, GripperOffset = 2, gripSpeed = 50, DelayTime = 1 };
            var place = new GripTransportMParam { YPos = 20, ZPos = 10, YNearPos = 5, squeezeVal = 30, spreadVal = 40, GripBoardThinckness = 1, gripSpeed = 50 };
            // Place with nothing in the gripper fails before any pick is made.
            Assert.Equal("CheckObjectInHand操作失败！", machine.Place(place).AlarmInfo);
            Assert.Equal(ResultType.Success, machine.Pick(pick).Result);
            Assert.True(Stand.Comp<GrippersComp>("Gripper").GetGripper("Z1").IsHolding);
            // A second pick while Z1 still holds the plate is refused.
            Assert.Equal("GripperHaveObject", machine.Pick(pick).AlarmInfo);
            Assert.Equal(ResultType.Success, machine.Place(place).Result);
            Assert.False(Stand.Comp<GrippersComp>("Gripper").GetGripper("Z1").IsHolding);
            // With offsets the extend axis stops 20 short of YPos at full speed; the slow push covers the rest.
            var extend = new List<float>();
            // Records every target the GE axis moves to, so the fast stop can be found among them.
            Stand.Axis("GE").Moved += extend.Add;
            Assert.Equal(ResultType.Success, machine.Pick(pick).Result);
            machine.Place(new GripTransportMParam { YPos = 60, ZPos = 10, YNearPos = 5, GripBoardThinckness = 1, gripSpeed = 50, OffsetY = 5, OffsetZ = 2, OffsetGrip = -3 });
            // YPos 60 less the 20 it stops short gives 40.
            Assert.Contains(40f, extend);
        }

        [Fact]
        public void PickRejectsAZeroDelay()
        {
            var pick = new GripTransportMParam { xAxisVal = 200, yAxisVal = 100, zAxisVal = 30, basezAxisVal = 60, SpitZ = 40, gripSpeed = 50, DelayTime = 0 };
            // Same grip as before but DelayTime 0, which is refused.
            Assert.Equal("PickSpeedLittleIsZreo", Start().Pick(pick).AlarmInfo);
        }

        [Theory]
        [InlineData("2980")]
        [InlineData("2922")]
        public void FFUAndFloodlightSwitchTheirOutputs(string output)
        {
            MachineBase machine = Start();
            // The string only picks the call: "2980" runs FFU(1), the other runs Floodlight(1, 1).
            HxResult result = output == "2980" ? machine.FFU(1) : machine.Floodlight(1, 1);
            Assert.Equal(ResultType.Success, result.Result);
            // Each status property reads true after its switch is turned on.
            Assert.True(output == "2980" ? machine.FFUStatus : machine.FloodlightStatus);
        }

        [Fact]
        public void SterilizingLampSwitchesTheUvOutput()
        {
            MachineBase machine = Start();
            Assert.Equal(ResultType.Success, machine.SterilizingLamp(1, 1).Result);
            // After SterilizingLamp(1, 1) succeeds, its status reads true.
            Assert.True(machine.SterilizingLampStatus);
        }
    }
}
