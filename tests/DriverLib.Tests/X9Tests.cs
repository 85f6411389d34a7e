/*
 * Exercises the X9 machine driver through MachineBase in the same way as the X5 tests, but with
 * its own axis names (such as X, R, Z7 and TY1) and its own alarm texts. Start creates and
 * connects the machine. Homed also clears every tip flag and then homes, because Home is refused
 * while any channel holds a tip; most motion tests begin from Homed. Load builds a two-channel
 * tip-load request in which only the retract height varies. Tip, volume and gripper state lives in
 * the Stand components, so tests set the flags they rely on, and a few clear them again at the
 * end.
 */
using DriverLib.Engine;
using System.Linq;
using Xunit;

namespace DriverLib.Tests
{
    /// <summary>Model X9: MachineX9 created from its software number as MethodAction does.</summary>
    public class X9Tests
    {
        /// <summary>
        /// Creates the machine for software number X9 and fails the calling test at once if
        /// Initialize or Connect does not report Success.
        /// </summary>
        private static MachineBase Start()
        {
            MachineBase machine = SoftwareRow.Join("Engine.MachineX9", "X9");
            Assert.Equal(ResultType.Success, machine.Initialize().Result);
            Assert.Equal(ResultType.Success, machine.Connect().Result);
            return machine;
        }

        [Fact]
        public void GripperYMovesForwardAndBackwardAndRefusesLeavingTheRange()
        {
            MachineBase machine = Start();
            // The check is relative to GY's current position. +20 and then −20 must return exactly
            // to the start, and a 500 move must fail without moving GY.
            float start = Stand.Axis("GY").Position;
            Assert.Equal(ResultType.Success, machine.GripperYMoveForward(20, 1).Result);
            Assert.Equal(start + 20, Stand.Axis("GY").Position);
            Assert.Equal(ResultType.Success, machine.GripperYMoveBackward(20, 1).Result);
            Assert.Equal(start, Stand.Axis("GY").Position);
            Assert.Equal(ResultType.Fail, machine.GripperYMoveForward(500, 1).Result);
            Assert.Equal(start, Stand.Axis("GY").Position);
        }

        [Fact]
        public void GripperRotatesForwardByANegativeAngleAndReverseByAPositiveOne()
        {
            // Held as the host holds it (MethodAction.Instance is a MachineBase).
            MachineBase machine = Start();
            // Forward 30 lowers GR by 30, and reverse 30 restores it.
            var rotate = Stand.Comp<DriverManager.GrippersComp>("Gripper").FindAxis("GR");
            float start = rotate.Position;
            Assert.Equal(ResultType.Success, machine.GripperRotateForward(30, 1).Result);
            Assert.Equal(start - 30, rotate.Position);
            Assert.Equal(ResultType.Success, machine.GripperRotateReverse(30, 1).Result);
            Assert.Equal(start, rotate.Position);
        }

        [Fact]
        public void ADPCheckTipTranslatesTheChannelsAndRefusesAnUnknownArm()
        {
            MachineBase machine = Start();
            var tips = Stand.Comp<DriverManager.TipsComp>("TipsMotionCard");
            foreach (var tip in tips.Tips) tip.HasTip = false;
            // Channel 1 is the last axis of the arm after translation.
            tips.GetTip("Z8").HasTip = true;
            Assert.Equal(0, machine.ADPCheckTip(1, out bool exist, new[] { 1 }));
            Assert.True(exist);
            tips.GetTip("Z8").HasTip = false;
            tips.GetTip("Z7").HasTip = true;
            Assert.Equal(0, machine.ADPCheckTip(1, out exist, new[] { 1 }));
            Assert.False(exist);
            // Unknown arm 7 returns -1.
            Assert.Equal(-1, machine.ADPCheckTip(7, out exist, new[] { 1 }));
        }
        [Fact]
        public void SterilizingLampSwitchesItsOutput()
        {
            MachineBase machine = Start();
            // SterilizingLampStatus must follow each on (1) and off (0) call.
            Assert.Equal(ResultType.Success, machine.SterilizingLamp(1).Result);
            Assert.True(machine.SterilizingLampStatus);
            Assert.Equal(ResultType.Success, machine.SterilizingLamp(0).Result);
            Assert.False(machine.SterilizingLampStatus);
        }
        [Fact]
        public void ADPUnloadTipDropsTwoChannelsAndRefusesChannelNine()
        {
            MachineBase machine = Start();
            var tips = Stand.Comp<DriverManager.TipsComp>("TipsMotionCard");
            foreach (var tip in tips.Tips) tip.HasTip = true;
            // Only the number of cleared flags is checked here, not which tips they are. Channel 9
            // lies past the head and the call fails.
            Assert.Equal(ResultType.Success, machine.ADPUnloadTip(1, new[] { 1, 2 }).Result);
            Assert.Equal(2, System.Linq.Enumerable.Count(tips.Tips, t => !t.HasTip));
            Assert.Equal(ResultType.Fail, machine.ADPUnloadTip(1, new[] { 9 }).Result);
        }
        [Fact]
        public void HomeHomesTheArmAndHomeZTheChannels()
        {
            MachineBase machine = Start();
            // Tips are cleared first because Home fails while a channel holds a tip, as
            // HomeFailsWhileAChannelStillHoldsATip shows.
            foreach (var tip in Stand.Comp<DriverManager.TipsComp>("TipsMotionCard").Tips) tip.HasTip = false;
            // R is moved to 90 so that homing has to bring it back to 0.
            Stand.Axis("R").MoveTo(90);
            Assert.Equal(ResultType.Success, machine.Home(new HomeMParam()).Result);
            Assert.Equal(0f, Stand.Axis("R").Position);
            var tips = Stand.Comp<DriverManager.TipsComp>("TipsMotionCard");
            // Z3 moved to 40 returns to 0 after HomeZ(1), so arm 1's HomeZ covers that channel.
            // Arm 7 gives NoExistAxis.
            tips.FindAxis("Z3").MoveTo(40);
            Assert.Equal(ResultType.Success, machine.HomeZ(1).Result);
            Assert.Equal(0f, tips.FindAxis("Z3").Position);
            Assert.Equal("NoExistAxis", machine.HomeZ(7).AlarmInfo);
        }

        [Fact]
        public void HomeFailsWhileAChannelStillHoldsATip()
        {
            MachineBase machine = Start();
            // A single tip on Z1 is enough to make Home fail. The flag is reset afterwards,
            // leaving Z1 empty.
            Stand.Comp<DriverManager.TipsComp>("TipsMotionCard").GetTip("Z1").HasTip = true;
            Assert.Equal(ResultType.Fail, machine.Home(new HomeMParam()).Result);
            Stand.Comp<DriverManager.TipsComp>("TipsMotionCard").GetTip("Z1").HasTip = false;
        }

        [Fact]
        public void FFUFloodlightAndFFUSpeedSwitchTheirOutputs()
        {
            MachineBase machine = Start();
            Assert.Equal(ResultType.Success, machine.FFU(1).Result);
            Assert.True(machine.FFUStatus);
            // Floodlight takes two arguments on this model. A speed of 60 lands in
            // FFUSpeedPercent[1], and 101 is refused with ParameterError rather than X5's
            // ParametersIllegal.
            Assert.Equal(ResultType.Success, machine.Floodlight(1, 2).Result);
            Assert.True(machine.FloodlightStatus);
            Assert.Equal(ResultType.Success, machine.FFUSpeed(60).Result);
            Assert.Equal(60, Stand.Comp<DriverManager.SupportsComp>("ADPComp").FFUSpeedPercent[1]);
            Assert.Equal("ParameterError", machine.FFUSpeed(101).AlarmInfo);
        }

        /// <summary>
        /// Returns a connected, homed machine with every tip empty. The flags must be cleared
        /// before Home, which fails while any tip is held.
        /// </summary>
        private static MachineBase Homed()
        {
            MachineBase machine = Start();
            foreach (var tip in Stand.Comp<DriverManager.TipsComp>("TipsMotionCard").Tips) tip.HasTip = false;
            Assert.Equal(ResultType.Success, machine.Home(new HomeMParam()).Result);
            return machine;
        }

        /// <summary>
        /// Two channels press to Z 80 and 60 at X 150, Y 100, and only basezAxisVal, the retract,
        /// changes between calls. The seven 9 mm values give the gaps between the head's channels.
        /// </summary>
        private static LoadTipsMParamSH Load(float retract) => new LoadTipsMParamSH
        {
            armId = 1, channelId = new[] { 1, 2 }, xAxisVal = 150, yAxisVal = 100, zAxisVal = new float[] { 80, 60 },
            yChannelUnequalGapVal = new float[] { 9, 9, 9, 9, 9, 9, 9 }, basezAxisVal = retract, loadModel = 3,
        };

        [Fact]
        public void LoadTipMountsTheMirroredChannelsAndRefusesARetractBelowThePress()
        {
            MachineBase machine = Homed();
            var tips = Stand.Comp<DriverManager.TipsComp>("TipsMotionCard");
            // A retract of 70, between the press heights 60 and 80, is refused with Value_Beyond.
            // A retract of 10 is accepted; Z7 then stands at that retract and X at 150.
            Assert.Equal("Value_Beyond", machine.LoadTip(Load(70)).AlarmInfo);
            Assert.Equal(ResultType.Success, machine.LoadTip(Load(10)).Result);
            // Channels 1 and 2 are the head's 8 and 7.
            Assert.Equal(new[] { "Z7", "Z8" }, tips.Tips.Where(t => t.HasTip).Select(t => t.Name));
            Assert.Equal(10f, tips.FindAxis("Z7").Position);
            Assert.Equal(150f, Stand.Axis("X").Position);
        }

        [Fact]
        public void ChoiceLowersTheChosenChannelsAtTheStationAndRefusesZeroBoards()
        {
            MachineBase machine = Homed();
            var tips = Stand.Comp<DriverManager.TipsComp>("TipsMotionCard");
            // Only head tips Z7 and Z8 hold tips, matching TipIds 7 and 8, which are used directly
            // as head channels.
            tips.GetTip("Z7").HasTip = tips.GetTip("Z8").HasTip = true;
            var param = new ChoiceMParamSH { armId = 1, BoardCount = 2, StationSpacings = new float[] { 9, 9 }, StartX = 100, StartY = 50,
                PosZ = new float[] { 60, 60 }, TipIds = new[] { 7, 8 }, SafeZ = 10, OffsetX = 5 };
            // X is StartX plus OffsetX: 100 + 5 = 105. TY1 stands at StartY 50, and TY2 one
            // station spacing further: 50 + 9 = 59. Z8 is left at SafeZ 10.
            Assert.Equal(ResultType.Success, machine.Choice(param).Result);
            Assert.Equal(105f, Stand.Axis("X").Position);
            Assert.Equal(50f, tips.FindAxis("TY1").Position);
            Assert.Equal(59f, tips.FindAxis("TY2").Position);
            Assert.Equal(10f, tips.FindAxis("Z8").Position);
            // Zero boards makes the same request fail.
            param.BoardCount = 0;
            Assert.Equal(ResultType.Fail, machine.Choice(param).Result);
        }

        [Fact]
        public void UnloadTipDropsTheMirroredChannelsOnly()
        {
            MachineBase machine = Homed();
            var tips = Stand.Comp<DriverManager.TipsComp>("TipsMotionCard");
            // Every tip is loaded, and only Z7 and Z8, the mirror of channels 1 and 2, must end
            // empty. The flags are cleared afterwards.
            foreach (var tip in tips.Tips) tip.HasTip = true;
            var param = new UnloadTipsMParamSH { armId = 1, channelId = new[] { 1, 2 }, xAxisVal = 120, yAxisVal = 80, zAxisVal = new float[] { 50, 55 },
                yChannelUnequalGapVal = new float[] { 9, 9, 9, 9, 9, 9, 9 }, SafeZPos = 5 };
            Assert.Equal(ResultType.Success, machine.UnloadTip(param).Result);
            Assert.Equal(new[] { "Z7", "Z8" }, tips.Tips.Where(t => !t.HasTip).Select(t => t.Name));
            foreach (var tip in tips.Tips) tip.HasTip = false;
        }

        [Fact]
        public void DistanceMeasureReadsEachPointAndRefusesUnpairedPoints()
        {
            MachineBase machine = Homed();
            var param = new UltrasonicMParam { latticeName = "Plate96", ultrasonicObjectType = 1, objectCenterXVal = 150, objectCenterYVal = 40,
                objectDividePointXVal = new float[] { 40, 80, 120 }, objectDividePointYVal = new float[] { 30, 30 } };
            // Three X division points against two Y points do not pair up, so the request is
            // refused with the message shown. Three of each are accepted.
            Assert.Equal("Calibration Points Not Match Rows And Colouns.", machine.DistanceMeasure(param).AlarmInfo);
            param.objectDividePointYVal = new float[] { 30, 30, 60 };
            HxResult result = machine.DistanceMeasure(param);
            Assert.Equal(ResultType.Success, result.Result);
            // Halved points plus the sensor offset: X 180, 200, 220 over a 100 mm and a 98 mm block.
            Assert.Equal(new[] { "50", "52", "52" }, result.Details);
            Assert.Equal(220f, Stand.Axis("X").Position);
        }

        [Fact]
        public void MixRefusesWithTheChannelCount()
        {
            // Called on a machine that has not been homed. A channel count of 3 is refused, and
            // Information starts with the count.
            HxResult result = Start().Mix(new MixMParamSH { ChannelCount = 3 });
            Assert.Equal(ResultType.Fail, result.Result);
            Assert.StartsWith("通道数3", result.Information);
        }

        [Fact]
        public void MultiChoiceBringsEachChannelOverItsPointAndRefusesAZeroTipLength()
        {
            MachineBase machine = Homed();
            var tips = Stand.Comp<DriverManager.TipsComp>("TipsMotionCard");
            tips.GetTip("Z7").HasTip = tips.GetTip("Z8").HasTip = true;
            var param = new ChoiceByArrayMParamSH { armId = 1, TipIds = new[] { 7, 8 }, xAxisVal = new float[] { 200, 230 }, yAxisVal = new float[] { 100, 120 },
                zAxisVal = new float[] { 160, 160 }, yChannelUnequalGapVal = new float[] { 9, 9, 9, 9, 9, 9, 9 }, basezAxisVal = 10 };
            // With currentLengthOfTip left unset (zero), the call is refused with ParamError,
            // TipLen. A length of 30 is accepted.
            Assert.Equal("ParamError, TipLen", machine.MultiChoice(param).AlarmInfo);
            param.currentLengthOfTip = 30;
            Assert.Equal(ResultType.Success, machine.MultiChoice(param).Result);
            // The last point: channel 8 over Y 120 (the head's base 57 plus seven 9 mm gaps).
            Assert.Equal(57f, tips.FindAxis("TY1").Position);
            Assert.Equal(120f, tips.FindAxis("TY8").Position);
            // Z8 ends at basezAxisVal 10, and X ends at the last point's X, 230.
            Assert.Equal(10f, tips.FindAxis("Z8").Position);
            Assert.Equal(230f, Stand.Axis("X").Position);
        }

        [Fact]
        public void CoatingPressesEachPlateAndRefusesARepeatedPlate()
        {
            MachineBase machine = Homed();
            var tips = Stand.Comp<DriverManager.TipsComp>("TipsMotionCard");
            // Coating uses Z1 and Z2 for channels 1 and 2, unlike the mirrored Z7 and Z8 used by
            // load and unload.
            tips.GetTip("Z1").HasTip = tips.GetTip("Z2").HasTip = true;
            var param = new CoatingMParamSH { armId = 1, channelId = new[] { 1, 1 }, xAxisVal = 200, yAxisVal = 30, zAxisVal = new float[] { 50, 52 },
                yChannelUnequalGapVal = new float[] { 9, 9, 9, 9, 9, 9, 9 }, basezAxisVal = 40, CoatingAreaXIn = 10, CoatingAreaYIn = 5, CoatingAreaXOut = 20 };
            // channelId names plate 1 twice and is refused with GetParamInfo.
            Assert.Equal("GetParamInfo", machine.Coating(param).AlarmInfo);
            param.channelId = new[] { 1, 2 };
            Assert.Equal(ResultType.Success, machine.Coating(param).Result);
            // The arm stands over the first plate; both channels are back at the first plate's head position (its Y, 30).
            Assert.Equal(200f, Stand.Axis("X").Position);
            Assert.Equal(30f, tips.FindAxis("Z1").Position);
            Assert.Equal(30f, tips.FindAxis("Z2").Position);
            // Shape 2 walks the corners 100 -/+ (20 - 5) / 2: the arm ends over the last one.
            param.coatingShape = 2;
            param.xAxisVal = 100;
            Assert.Equal(ResultType.Success, machine.Coating(param).Result);
            Assert.Equal(92.5f, Stand.Axis("X").Position);
        }

        [Fact]
        public void PlaceSetsTheHeldObjectDownAndRefusesBeforeHome()
        {
            // SafePosx 200 is the X the arm must return to, and MaterialNum 2 sets the jaw opening
            // that is checked at the end.
            var param = new GripTransportMParam { xAxisVal = 300, yAxisVal = 100, zAxisVal = 50, SafePosx = 200, moveVelocity = 50, AcDcRatio = 50,
                objectHeight = 30, gripHeight = 20, MaterialType = 1, MaterialNum = 2, force = 10 };
            // A fresh machine from Start has not been homed, so Place is refused with
            // InfoHomeFail.
            Assert.Equal("InfoHomeFail", Start().Place(param).AlarmInfo);
            MachineBase machine = Homed();
            var gripper = Stand.Comp<DriverManager.GrippersComp>("Gripper").GetGripper("G1");
            // The gripper named G1 is marked as holding, so Place has something to release.
            gripper.IsHolding = true;
            HxResult result = machine.Place(param);
            Assert.True(result.Result == ResultType.Success, result.AlarmInfo);
            Assert.False(gripper.IsHolding);
            // The arm is back at the safe X after setting the object down.
            Assert.Equal(200f, Stand.Axis("X").Position);
            // The jaw opened at the feed position: no cup thickness, two sheets placed at 2 mm each.
            Assert.Equal(4f, Stand.Comp<DriverManager.GrippersComp>("Gripper").FindAxis("G1").Position);
        }

        [Fact]
        public void PickClosesOnTheObjectAndRefusesAGripHeightBelowIt()
        {
            MachineBase machine = Homed();
            var param = new GripTransportMParam { xAxisVal = 300, yAxisVal = 100, zAxisVal = 50, objectHeight = 30, gripHeight = 20, force = 10,
                objectWidth = 2, axisYpos = 100, axisZpos = 40, gripLength = 2, moveVelocity = 50 };
            // gripHeight 20 is below objectHeight 30 and is refused with
            // GripHeightLessObjectHeight. Raising it to 40 lets the pick succeed.
            HxResult result = machine.Pick(param);
            Assert.Equal(ResultType.Fail, result.Result);
            Assert.Equal("GripHeightLessObjectHeight", result.AlarmInfo);
            param.gripHeight = 40;
            result = machine.Pick(param);
            Assert.True(result.Result == ResultType.Success, result.AlarmInfo);
            var grippers = Stand.Comp<DriverManager.GrippersComp>("Gripper");
            Assert.True(grippers.GetGripper("1").IsHolding);
            // A narrow object closes the jaw to the gripper's widest position less twice the grip length: 40 - 2 * 2.
            Assert.Equal(36f, grippers.GetGripper("1").Position);
            // The Y2 axis ends at axisYpos 100.
            Assert.Equal(100f, Stand.Axis("Y2").Position);
        }

        [Fact]
        public void DispenseGivesEachChannelsVolumeAndRefusesMoreThanATipHolds()
        {
            MachineBase machine = Homed();
            var tips = Stand.Comp<DriverManager.TipsComp>("TipsMotionCard");
            tips.GetTip("Z7").HasTip = tips.GetTip("Z8").HasTip = true;
            // The local factory returns a fresh parameter object on each call, so the mix settings
            // made below do not leak into the first two dispenses.
            DispenseMParamSH Param() => new DispenseMParamSH { armId = 1, channelCount = 2, Tips = new[] { 7, 8 }, Volumes = new float[] { 50, 60 },
                DispenseHeights = new float[] { 60, 60 }, yChannelUnequalGapVal = new float[] { 9, 9, 9, 9, 9, 9, 9 }, X = 250, Y = 120,
                ContainerTopZ = 20, ContainerBottomZ = 90, MaxDepthZ = 95, SafeZ = 10, ZMoveSpeed = 50, ZRetractSpeed = 50,
                DispenseFlowRate = 100, DispenseStopSpeed = 50, DispenseBreakOffSpeed = 50, VolumePerMillimeter = 10 };
            // Both tips hold 0. The alarm lists channel:requested/held for channel 8 and then
            // channel 7, ending with a newline.
            Assert.Equal("GetIndexPoisitionIsNotInRangeInfo[8:60/0;7:50/0;]\n", machine.Dispense(Param()).AlarmInfo);
            // With 100 in each tip, Z7 gives its 50 and keeps 50, while Z8 gives 60 and keeps 40.
            tips.GetTip("Z7").Volume = tips.GetTip("Z8").Volume = 100;
            HxResult result = machine.Dispense(Param());
            Assert.True(result.Result == ResultType.Success, result.AlarmInfo);
            Assert.Equal(50f, tips.GetTip("Z7").Volume);
            Assert.Equal(40f, tips.GetTip("Z8").Volume);
            // A mix step at the liquid (mode 0) with detection off works from the dispense heights.
            DispenseMParamSH mix = Param();
            mix.Volumes = new float[] { 10, 10 };
            mix.EnableMix = true; mix.MixVolume = 20; mix.MixCount = 1; mix.MixStepCount = 1;
            mix.MixAspiratePositionModes = new[] { 0 }; mix.MixDispensePositionModes = new[] { 0 };
            mix.MixAspirateOffsets = new float[] { 5 }; mix.MixDispenseOffsets = new float[] { 2 };
            mix.MixAspirateSpeeds = mix.MixDispenseSpeeds = new float[] { 50 };
            mix.MixAspirateXPercents = mix.MixAspirateYPercents = mix.MixDispenseXPercents = mix.MixDispenseYPercents = new float[] { 0 };
            // Only the dispensed 10 per tip leaves the tips: 50 − 10 = 40 and 40 − 10 = 30. The 20
            // drawn in the mix cycle is therefore given back.
            result = machine.Dispense(mix);
            Assert.True(result.Result == ResultType.Success, result.AlarmInfo);
            Assert.Equal(40f, tips.GetTip("Z7").Volume);
            Assert.Equal(30f, tips.GetTip("Z8").Volume);
        }
    }
}
