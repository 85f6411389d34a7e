/*
 * Exercises the X5 machine driver through MachineBase and reads the results back through the Stand
 * components: axis positions, tip flags, tip volumes, gripper state and output switches. Each test
 * gets its machine from Start, calls one or more commands, and checks the Result, the AlarmInfo
 * text or the positions left behind. Tip and gripper state lives in the Stand components rather
 * than in the test class, so each test first sets the HasTip, Volume or IsHolding values it
 * depends on. Most tests check one accepted call with traced numbers and one refused call. Several
 * motion tests home first so that the arm starts from a known position.
 */
using System.Linq;
using DriverLib.Engine;
using Xunit;

namespace DriverLib.Tests
{
    /// <summary>Model X5: MachineX5 created from its software number as MethodAction does.</summary>
    public class X5Tests
    {
        /// <summary>
        /// Creates the machine the way the host does and fails the calling test at once if
        /// Initialize or Connect does not report Success, so every later assertion runs against a
        /// connected machine.
        /// </summary>
        private static MachineBase Start()
        {
            MachineBase machine = SoftwareRow.Join("Engine.MachineX5", "X5");
            Assert.Equal(ResultType.Success, machine.Initialize().Result);
            Assert.Equal(ResultType.Success, machine.Connect().Result);
            return machine;
        }

        [Fact]
        public void GripperYMovesForwardAndBackwardAndRefusesLeavingTheRange()
        {
            MachineBase machine = Start();
            // The check is relative to wherever GY already stands, so it does not depend on
            // homing. From a start s, forward 20 must reach s + 20 and backward 20 must return to
            // s exactly.
            float start = Stand.Axis("GY").Position;
            Assert.Equal(ResultType.Success, machine.GripperYMoveForward(20, 1).Result);
            Assert.Equal(start + 20, Stand.Axis("GY").Position);
            Assert.Equal(ResultType.Success, machine.GripperYMoveBackward(20, 1).Result);
            Assert.Equal(start, Stand.Axis("GY").Position);
            // A 500 move is outside GY's range. It must return Fail and leave GY at its start, so
            // a refused move does not move the axis at all.
            Assert.Equal(ResultType.Fail, machine.GripperYMoveForward(500, 1).Result);
            Assert.Equal(start, Stand.Axis("GY").Position);
        }

        [Fact]
        public void GripperRotatesForwardByANegativeAngleAndReverseByAPositiveOne()
        {
            // Held as the host holds it (MethodAction.Instance is a MachineBase).
            MachineBase machine = Start();
            // The rotation axis comes from the Gripper component, not from Stand.Axis. The sign
            // convention is what is checked: forward 30 lowers GR by 30, and reverse 30 brings it
            // back.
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
            // All flags are cleared first, so only the tip set below decides the out value.
            foreach (var tip in tips.Tips) tip.HasTip = false;
            // Channel 1 is the last axis of the arm after translation.
            tips.GetTip("4").HasTip = true;
            Assert.Equal(0, machine.ADPCheckTip(1, out bool exist, new[] { 1 }));
            Assert.True(exist);
            tips.GetTip("4").HasTip = false;
            // With the flag moved to tip 3, channel 1 must report no tip, which shows that channel
            // 1 reads tip 4 alone.
            tips.GetTip("3").HasTip = true;
            Assert.Equal(0, machine.ADPCheckTip(1, out exist, new[] { 1 }));
            Assert.False(exist);
            // Arm 7 is unknown. The return code becomes -1 instead of 0, and the out value is not
            // checked.
            Assert.Equal(-1, machine.ADPCheckTip(7, out exist, new[] { 1 }));
        }
        [Fact]
        public void SterilizingLampSwitchesItsOutput()
        {
            MachineBase machine = Start();
            // 1 switches the lamp on and 0 switches it off. SterilizingLampStatus must follow each
            // call.
            Assert.Equal(ResultType.Success, machine.SterilizingLamp(1).Result);
            Assert.True(machine.SterilizingLampStatus);
            Assert.Equal(ResultType.Success, machine.SterilizingLamp(0).Result);
            Assert.False(machine.SterilizingLampStatus);
        }
        [Fact]
        public void HomeHomesTheArmAndHomeZRefusesAnUnknownArm()
        {
            MachineBase machine = Start();
            // Moving the arm's X axis to 100 first means the later check at 0 proves that Home
            // moved it.
            Stand.Axis("AX0:1").MoveTo(100);
            Assert.Equal(ResultType.Success, machine.Home(new HomeMParam()).Result);
            Assert.Equal(0f, Stand.Axis("AX0:1").Position);
            // HomeZ takes an arm id. Arm 1 succeeds; arm 7 comes back with the GetAxisSetErrInfo
            // alarm instead of throwing.
            Assert.Equal(ResultType.Success, machine.HomeZ(1).Result);
            Assert.Equal("GetAxisSetErrInfo", machine.HomeZ(7).AlarmInfo);
        }

        [Fact]
        public void FFUFloodlightAndFFUSpeedSwitchTheirOutputs()
        {
            MachineBase machine = Start();
            Assert.Equal(ResultType.Success, machine.FFU(1).Result);
            Assert.True(machine.FFUStatus);
            Assert.Equal(ResultType.Success, machine.Floodlight(1).Result);
            Assert.True(machine.FloodlightStatus);
            Assert.Equal(ResultType.Success, machine.FFUSpeed(60).Result);
            // The 60 percent speed is stored at index 1 of ADPComp's FFUSpeedPercent array. 101 is
            // above a percentage and is refused with ParametersIllegal.
            Assert.Equal(60, Stand.Comp<DriverManager.SupportsComp>("ADPComp").FFUSpeedPercent[1]);
            Assert.Equal("ParametersIllegal", machine.FFUSpeed(101).AlarmInfo);
        }

        [Fact]
        public void DistanceMeasureReadsTheRackPointsAndStopsAtAPointOffTheRack()
        {
            MachineBase machine = Start();
            // Homing first puts the arm at a known X, so the X after the scan can be checked.
            Assert.Equal(ResultType.Success, machine.Home(new HomeMParam()).Result);
            var rack = new UltrasonicMParam { ClassCode = "R", UltrasonicMeasureMode = 1, ScanPointXStart = 150, ScanPointYStart = 100,
                RackChangeScanPoint = new float[] { 0, 50, 100 }, ScanPointHeight = new float[] { 0, 0, 20 } };
            // Three change points, with heights 0, 0 and 20, yield three readings in scan order,
            // each formatted with one decimal. The arm is left at X 260 after the last point.
            HxResult result = machine.DistanceMeasure(rack);
            Assert.Equal(ResultType.Success, result.Result);
            Assert.Equal(new[] { "50.0", "49.0", "49.0" }, result.Details);
            Assert.Equal(260f, Stand.Axis("AX0:1").Position);
            // A second change point of -100 from the start lies off the rack. The measurement
            // stops there with the X5-specific out-of-range alarm.
            rack.RackChangeScanPoint = new float[] { 0, -100 };
            rack.ScanPointHeight = new float[] { 0, 0 };
            Assert.Equal("MachineX5_DistanceOutOfRange", machine.DistanceMeasure(rack).AlarmInfo);
        }

        [Fact]
        public void ADPUnloadTipDropsTheNamedChannelsAndRefusesAChannelOutOfRange()
        {
            MachineBase machine = Start();
            var tips = Stand.Comp<DriverManager.TipsComp>("TipsMotionCard");
            // Every tip is loaded first, so the flags afterwards show exactly which entries the
            // call cleared.
            foreach (var tip in tips.Tips) tip.HasTip = true;
            Assert.Equal(ResultType.Success, machine.ADPUnloadTip(1, new[] { 1, 3 }).Result);
            // Channels 1 and 3 clear the first and third Tips entries. This call therefore does
            // not mirror channels the way ADPCheckTip does.
            Assert.Equal(new[] { false, true, false, true }, tips.Tips.Select(t => t.HasTip).ToArray());
            // A 7 anywhere in the channel list makes the whole call fail with
            // GetMachineOperFalure. Unknown arm 5 gives GetAxesNullInfo.
            Assert.Equal("GetMachineOperFalure", machine.ADPUnloadTip(1, new[] { 2, 7 }).AlarmInfo);
            Assert.Equal("GetAxesNullInfo", machine.ADPUnloadTip(5, new[] { 1 }).AlarmInfo);
        }

        [Fact]
        public void ChoiceLowersTheChosenChannelsAndRefusesChannelsWithoutTips()
        {
            MachineBase machine = Start();
            Assert.Equal(ResultType.Success, machine.Home(new HomeMParam()).Result);
            var tips = Stand.Comp<DriverManager.TipsComp>("TipsMotionCard");
            foreach (var tip in tips.Tips) tip.HasTip = false;
            var param = new ChoiceMParamSH { armId = 1, score = 2, tipsPosarr = new[] { 1, 2 }, TipsSeparation = new float[] { 9, 9, 9 },
                PositionX = 150, PositionY = 100, PositionZs = new float[] { 30, 30 }, OffsetX = 2, OffsetY = 1 };
            // With no tips on channels 1 and 2, the call is refused, and the alarm names the
            // missing channels after the colon.
            Assert.Equal("ExistGunTipDir:1,2", machine.Choice(param).AlarmInfo);
            tips.GetTip("1").HasTip = tips.GetTip("2").HasTip = true;
            Assert.Equal(ResultType.Success, machine.Choice(param).Result);
            // X is PositionX plus OffsetX: 150 + 2 = 152. Y1 is PositionY plus OffsetY: 100 + 1 =
            // 101. Each next Y axis adds one 9 mm TipsSeparation, giving 110, 119 and 128.
            Assert.Equal(152f, Stand.Axis("AX0:1").Position);
            Assert.Equal(new[] { 101f, 110f, 119f, 128f }, new[] { "Y1", "Y2", "Y3", "Y4" }.Select(n => tips.FindAxis(n).Position).ToArray());
        }

        [Fact]
        public void LoadTipMountsTheTranslatedChannelsAndRefusesChannelsThatHoldTips()
        {
            MachineBase machine = Start();
            Assert.Equal(ResultType.Success, machine.Home(new HomeMParam()).Result);
            var tips = Stand.Comp<DriverManager.TipsComp>("TipsMotionCard");
            foreach (var tip in tips.Tips) tip.HasTip = false;
            // Each channel takes its own Z, and each is range-checked: host channel 2 at 230 is refused.
            var param = new LoadTipsMParamSH { armId = 1, channelId = new[] { 1, 2 }, xAxisVal = 120, yAxisVal = 60,
                zAxisVal = new float[] { 90, 230, 60, 60 }, yChannelUnequalGapVal = new float[] { 9, 9, 9 }, loadModel = (int)PrewetTipMode.Shake };
            // The refused Z for one channel fails the whole load. DoesNotContain then proves that
            // channel 1 was not mounted either.
            Assert.Equal(ResultType.Fail, machine.LoadTip(param).Result);
            Assert.DoesNotContain(tips.Tips, t => t.HasTip);
            param.zAxisVal = new float[] { 90, 80, 60, 60 };
            // Channel 2 at 80 is accepted where 230 was refused, so the load goes through.
            Assert.Equal(ResultType.Success, machine.LoadTip(param).Result);
            // Host channels 1 and 2 are the head's channels 4 and 3.
            Assert.Equal(new[] { false, false, true, true }, tips.Tips.Select(t => t.HasTip).ToArray());
            // X ends at xAxisVal, 120.
            Assert.Equal(120f, Stand.Axis("AX0:1").Position);
            // Loading again while both channels hold tips is refused. Only the start of the alarm
            // text is fixed.
            Assert.StartsWith("Tip_Waste_On_Deck", machine.LoadTip(param).AlarmInfo);
        }

        [Fact]
        public void UnloadTipDropsTheTranslatedChannelsAndRefusesAChannelOutOfRange()
        {
            MachineBase machine = Start();
            var tips = Stand.Comp<DriverManager.TipsComp>("TipsMotionCard");
            // All tips are loaded, so the unload shows up as cleared flags.
            foreach (var tip in tips.Tips) tip.HasTip = true;
            var param = new UnloadTipsMParamSH { armId = 1, channelId = new[] { 1, 5 }, X = 100, Y = 80, zAxisVal = new float[] { 80, 80 },
                yChannelUnequalGapVal = new float[] { 9, 9, 9 }, NeedScrape = true, ScrapeOffsetX = 5, ScrapeLiftZ = 10 };
            // Channel 5 lies outside the arm's four tips and the call is refused with
            // ChannelInvalid. The second attempt uses channels 1 and 2 instead.
            Assert.Equal("ChannelInvalid", machine.UnloadTip(param).AlarmInfo);
            param.channelId = new[] { 1, 2 };
            Assert.Equal(ResultType.Success, machine.UnloadTip(param).Result);
            // Host channels 1 and 2 are the head's channels 4 and 3; the scrape leaves X at 105.
            Assert.Equal(new[] { true, true, false, false }, tips.Tips.Select(t => t.HasTip).ToArray());
            Assert.Equal(105f, Stand.Axis("AX0:1").Position);
        }

        [Fact]
        public void MultiChoiceVisitsEachSamplePointAndRefusesArraysOfUnequalLength()
        {
            MachineBase machine = Start();
            Assert.Equal(ResultType.Success, machine.Home(new HomeMParam()).Result);
            var tips = Stand.Comp<DriverManager.TipsComp>("TipsMotionCard");
            foreach (var tip in tips.Tips) tip.HasTip = true;
            var param = new ChoiceByArrayMParamSH { armId = 1, channelId = new[] { 1, 2 }, xAxisVal = new float[] { 150 },
                yAxisVal = new float[] { 100, 100 }, zAxisVal = new float[] { 60, 65 }, SeparationDistance = new float[] { 9, 9, 9 },
                currentLengthOfTip = 50, xAxisOffsetVal = 2 };
            // xAxisVal has one value while yAxisVal and zAxisVal have two. The lengths disagree,
            // so the call is refused with the alarm text shown.
            Assert.Equal("参数数组长度不一致", machine.MultiChoice(param).AlarmInfo);
            param.xAxisVal = new float[] { 150, 180 };
            // With two X values, each sample point pairs one X with one Y and one Z.
            Assert.Equal(ResultType.Success, machine.MultiChoice(param).Result);
            // The last point's X plus the mix offset; channel 2's Y axis stands at the point's Y.
            Assert.Equal(182f, Stand.Axis("AX0:1").Position);
            Assert.Equal(100f, tips.FindAxis("Y2").Position);
        }

        [Fact]
        public void PlaceReleasesTheTubeAtThePlacePointAndRefusesAnEmptyGripper()
        {
            MachineBase machine = Start();
            Assert.Equal(ResultType.Success, machine.Home(new HomeMParam()).Result);
            var gripper = Stand.Comp<DriverManager.GrippersComp>("Gripper").GetGripper("Gripper");
            gripper.IsHolding = false;
            var param = new GripTransportMParam { xAxisVal = 300, yAxisVal = 150, zAxisVal = 120, basezAxisVal = 10, gripSpeed = 80,
                HighBulkPlacePos = 60, GSFromBulkBottom = 3, PlaceAndGripAlias = 1, OffsetY = 2 };
            // An empty gripper is refused with exactly this message.
            Assert.Equal("There is no tube in transport lower grippers!", machine.Place(param).AlarmInfo);
            gripper.IsHolding = true;
            // Place must release the tube: IsHolding turns false, X stands at xAxisVal 300, and
            // AZ0:1 ends at 10, equal to basezAxisVal.
            HxResult result = machine.Place(param);
            Assert.True(result.Result == ResultType.Success, result.AlarmInfo);
            Assert.False(gripper.IsHolding);
            Assert.Equal(300f, Stand.Axis("AX0:1").Position);
            Assert.Equal(10f, Stand.Axis("AZ0:1").Position);
        }

        [Fact]
        public void CoatingRunsOverThePointAndRefusesASpeedAboveTheArea()
        {
            MachineBase machine = Start();
            Assert.Equal(ResultType.Success, machine.Home(new HomeMParam()).Result);
            var tips = Stand.Comp<DriverManager.TipsComp>("TipsMotionCard");
            foreach (var tip in tips.Tips) tip.HasTip = true;
            var param = new CoatingMParamSH { armId = 1, channelId = new[] { 1, 2 }, xAxisVal = 200, yAxisVal = 100, zAxisVal = new float[] { 50, 50 },
                coatingShape = 2, F_Area = 10, F_Speed = 15, Accmut = 20, Diameters = 3, yChannelUnequalGapVal = new float[] { 9, 9, 9 } };
            // F_Speed 15 is larger than F_Area 10 and is refused with FSpeedError. Lowering it to
            // 5 lets the coating run.
            Assert.Equal("FSpeedError", machine.Coating(param).AlarmInfo);
            param.F_Speed = 5;
            Assert.Equal(ResultType.Success, machine.Coating(param).Result);
            // The arm ends at the last corner of the path (shape 2: X 200 - 7.5).
            Assert.Equal(192.5f, Stand.Axis("AX0:1").Position);
            // The tips component's axis named 1 ends at 0 after the path.
            Assert.Equal(0f, tips.FindAxis("1").Position);
        }

        [Fact]
        public void MixCyclesAtTheWellAndRefusesASafeHeightBelowTheWell()
        {
            MachineBase machine = Start();
            Assert.Equal(ResultType.Success, machine.Home(new HomeMParam()).Result);
            var tips = Stand.Comp<DriverManager.TipsComp>("TipsMotionCard");
            foreach (var tip in tips.Tips) { tip.HasTip = true; tip.Volume = 0; }
            var param = new MixMParamSH { armId = 1, channelId = new[] { 1, 2 }, xAxisVal = 150, yAxisVal = 100, zAxisVal = new float[] { 80, 80 },
                yChannelUnequalGapVal = new float[] { 9, 9, 9 }, mixvolume = 100, mixCount = 2, sectionalArea = 50, SafeZ = 90, WasteTipPosZ = 20,
                LimitZ = 150, MixStepCount = 1, ChannelType = new[] { 2 }, SnakeOrOddNumber = new[] { 2 }, TipSpaceZ = new float[] { 5 },
                TipSpaceZP = new float[] { 10 }, AspXPercent = new float[1], AspYPercent = new float[1], DispXPercent = new float[1],
                DispYPercent = new float[1], CephalicPuncture = new float[] { 50 }, DivertPuncture = new float[] { 50 } };
            // SafeZ 90 lies beyond the well's Z of 80 and is refused with MixVToBig. SafeZ 0 is
            // accepted.
            Assert.Equal("MixVToBig", machine.Mix(param).AlarmInfo);
            param.SafeZ = 0;
            Assert.Equal(ResultType.Success, machine.Mix(param).Result);
            // X ends at the well's X, 150.
            Assert.Equal(150f, Stand.Axis("AX0:1").Position);
            // What each cycle draws it gives back.
            Assert.All(tips.Tips, t => Assert.Equal(0f, t.Volume));
            // Heights relative to the liquid level (mode 0), without liquid detection.
            param.ChannelType = new[] { 0 };
            param.SnakeOrOddNumber = new[] { 0 };
            HxResult relative = machine.Mix(param);
            Assert.True(relative.Result == ResultType.Success, relative.AlarmInfo);
        }

        [Fact]
        public void DispenseGivesTheVolumeFromTheTranslatedChannelsAndRefusesMoreThanTheyHold()
        {
            MachineBase machine = Start();
            Assert.Equal(ResultType.Success, machine.Home(new HomeMParam()).Result);
            var tips = Stand.Comp<DriverManager.TipsComp>("TipsMotionCard");
            foreach (var tip in tips.Tips) { tip.HasTip = true; tip.Volume = 0; }
            var param = new DispenseMParamSH { armId = 1, DispenseTipRearm = 1, channelId = new[] { 1, 2 }, channelCount = 2, Volumes = new float[] { 50, 50 },
                DispenseZ = new float[] { 80, 80 }, xAxisVal = 150, yAxisVal = 100, yChannelUnequalGapVal = new float[] { 9, 9, 9 },
                AspirSpeedRatio = 1, OutSpeedRatio = 1, InsertSpeedRatio = 1, DescendSpeed = 50, BackoffSpeed = 50, BreakOffSpeed = 50,
                BottomZ = 100, TopZ = 20, ExpectLiquidZ = 90, WellDiameter = 6 };
            // Every tip holds 0, so both channels are refused. The alarm lists head channels 4 and
            // 3, each as requested > held, and only the start of the text is fixed.
            Assert.StartsWith("X4083:4(50>0) 3(50>0)", machine.Dispense(param).AlarmInfo);
            // Giving head tips 3 and 4 a volume of 80 each lets the dispense pass. 80 − 50 leaves
            // 30 in each, while tips 1 and 2 stay at 0.
            tips.GetTip("3").Volume = tips.GetTip("4").Volume = 80;
            HxResult result = machine.Dispense(param);
            Assert.True(result.Result == ResultType.Success, result.AlarmInfo);
            Assert.Equal(new[] { 0f, 0f, 30f, 30f }, tips.Tips.Select(t => t.Volume).ToArray());
        }
    }
}
