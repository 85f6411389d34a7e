/*
 * Exercises model T200, created by loading the DriverLib assembly and instantiating MachineT200 by
 * its full name after the software row is written, instead of going through MethodAction. Start
 * runs Initialize and Connect, drops any tip left in the registry, and homes unless a test wants
 * the unhomed case. Tests then run one job and compare its result, alarm text or details with the
 * axis positions, tips, volumes and gripper flags read through Stand. Some tests set registry
 * flags themselves, such as a gripper's IsHolding or an axis alarm, to reach a branch. The last
 * group drives the tip head's jobs, which answer with ResponseMessage, after StartHead parks four
 * head axes at 0.
 */
using DriverLib.Engine;
using Xunit;

namespace DriverLib.Tests
{
    /// <summary>Model T200: MachineT200 created from its software number as MethodAction does.</summary>
    public class T200Tests
    {
        /// <summary>
        /// Writes the T200 row first, then builds the machine directly by type name. Initialize and
        /// Connect must both succeed before the tip is dropped and Home runs.
        /// </summary>
        private static MachineBase Start(bool home = true)
        {
            SoftwareRow.Write("Engine.MachineT200", "T200");
            var machine = (MachineBase)System.Reflection.Assembly.Load("DriverLib").CreateInstance("DriverLib.Engine.MachineT200");
            Assert.Equal(ResultType.Success, machine.Initialize().Result);
            Assert.Equal(ResultType.Success, machine.Connect().Result);
            // Dropping every tip here keeps a tip left by an earlier test from making LoadTip
            // refuse, Mix skip NeedLoadTips, or Choice pass its sensor check.
            Stand.Comp<DriverManager.TipsComp>("TipsMotionCard").DropTip();
            if (home) Assert.Equal(ResultType.Success, machine.Home(new HomeMParam()).Result);
            return machine;
        }

        /// <summary>
        /// A pick Z of 85 reaches the tip and loads, while 60 stops short, as the failing load
        /// shows. The arm rises to basezAxisVal 20 afterwards.
        /// </summary>
        private static LoadTipsMParam Pick(int arm, float z) =>
            new LoadTipsMParam { armId = arm, xAxisVal = 120, yAxisVal = 60, zAxisVal = z, basezAxisVal = 20 };

        private static DriverLibrary.HXTip Tip(string name) =>
            Stand.Comp<DriverManager.TipsComp>("TipsMotionCard").GetTip(name);

        [Fact]
        public void HomeHomesArmTipControllerAndGripperIndexer()
        {
            Start(home: false);
            // The first Start leaves X unhomed so it can be moved to 100; the second Start homes
            // and brings X back to 0.
            Stand.Axis("X").MoveTo(100);
            MachineBase machine = Start();
            Assert.Equal(0f, Stand.Axis("X").Position);
            Assert.True(Stand.Axis("TC").IsHomed);
            Assert.True(Stand.Comp<DriverManager.GrippersComp>("Gripper").FindAxis("GI").IsHomed);
            // The indexer homes but cannot turn to its horizontal position: the reset fails.
            Stand.Comp<DriverManager.GrippersComp>("Gripper").FindAxis("GI").IsAlarm = true;
            // The alarm is cleared before the assert, so a failing assert cannot leave GI alarmed
            // for later tests sharing the registry.
            HxResult turnFailed = machine.Home(new HomeMParam());
            Stand.Comp<DriverManager.GrippersComp>("Gripper").FindAxis("GI").IsAlarm = false;
            Assert.Equal(ResultType.Fail, turnFailed.Result);
        }

        [Fact]
        public void HomeZHomesAKnownArmAndRefusesAnUnknownOne()
        {
            MachineBase machine = Start();
            Stand.Axis("Z").MoveTo(40);
            Assert.Equal(ResultType.Success, machine.HomeZ(1).Result);
            // Z, moved to 40, returns to 0 when arm 1 is homed. Arm 5 has no axes and fails.
            Assert.Equal(0f, Stand.Axis("Z").Position);
            Assert.Equal(ResultType.Fail, machine.HomeZ(5).Result);
        }

        [Fact]
        public void LoadTipMountsTheArmsTipAndRefusesASecondOne()
        {
            MachineBase machine = Start();
            Assert.Equal(ResultType.Success, machine.LoadTip(Pick(1, 85)).Result);
            Assert.True(Tip("P1").HasTip);
            Assert.False(Tip("P2").HasTip);
            // Z ends at basezAxisVal 20 after pressing the tip on at 85.
            Assert.Equal(20f, Stand.Axis("Z").Position);
            HxResult again = machine.LoadTip(Pick(1, 85));
            Assert.Equal(ResultType.Fail, again.Result);
            // While P1 holds a tip, a second load on arm 1 fails with the alarm text shown.
            Assert.Equal("当前吸嘴已丢失,无法取针.", again.AlarmInfo);
        }

        [Fact]
        public void LoadTipThatDoesNotReachTheTipFails()
        {
            MachineBase machine = Start();
            // Arm 2 descending only to Z 60 does not reach the tip, so the load fails and P2 stays
            // empty.
            Assert.Equal(ResultType.Fail, machine.LoadTip(Pick(2, 60)).Result);
            Assert.False(Tip("P2").HasTip);
        }

        [Fact]
        public void ChoiceNeedsHomeAValidTipTypeAndAMountedTip()
        {
            MachineBase machine = Start(home: false);
            var param = new ChoiceMParam { armId = 1, TipType = 2, CoordX = 300, CoordY = 120, TargetPos = 100, SafePos = 30, TipLength = 12, OffsetX = 2 };
            // Unhomed, Choice answers DidNotHome. Once homed, it moves on to the tip sensor check,
            // which fails while no tip is mounted.
            Assert.Equal("DidNotHome", machine.Choice(param).AlarmInfo);
            Assert.Equal(ResultType.Success, machine.Home(new HomeMParam()).Result);
            Assert.Equal("GetTipMoundSensorErr", machine.Choice(param).AlarmInfo);
            Assert.Equal(ResultType.Success, machine.LoadTip(Pick(1, 85)).Result);
            param.TipType = 9;
            // With a tip mounted, TipType 9 is not an accepted type and gives TipIDIsErr.
            Assert.Equal("TipIDIsErr", machine.Choice(param).AlarmInfo);
            param.TipType = 2;
            Assert.Equal(ResultType.Success, machine.Choice(param).Result);
            // X is CoordX 300 plus OffsetX 2, and Z ends at SafePos 30.
            Assert.Equal(302f, Stand.Axis("X").Position);
            Assert.Equal(30f, Stand.Axis("Z").Position);
            param.OffsetX = -2;
            Assert.Equal(ResultType.Success, machine.Choice(param).Result);
            // A negative offset moves the other way: 300 - 2 = 298.
            Assert.Equal(298f, Stand.Axis("X").Position);
        }
            [Fact]
        public void DistanceMeasurePassesAFlatPlateAndFailsASpreadOverItsEdge()
        {
            MachineBase machine = Start();
            var param = new UltrasonicMParam { PositionName = "Plate1", InspectionType = 1, InspectionRangeScope = new float[] { 100, 50 },
                Row = new float[] { 10, 40, 80 }, Column = new float[] { 10, 30, 50 } };
            HxResult flat = machine.DistanceMeasure(param);
            Assert.Equal(ResultType.Success, flat.Result);
            // Row and Column pair up into three points, each reading 130mm on a flat plate.
            Assert.Equal(new[] { "130mm", "130mm", "130mm" }, flat.Details);
            param.Row = new float[] { 10, 160 };
            param.Column = new float[] { 10, 70 };
            HxResult edge = machine.DistanceMeasure(param);
            // The second point reads 150mm against 130mm. The job fails with 90068 yet still
            // returns both readings in Details.
            Assert.Equal("90068", edge.AlarmInfo);
            Assert.Equal(new[] { "130mm", "150mm" }, edge.Details);
            param.Column = new float[] { 10 };
            // One Column value against two Row values is refused with 90088.
            Assert.Equal("90088", machine.DistanceMeasure(param).AlarmInfo);
        }

        [Fact]
        public void FFUAndFloodlightSwitchTheirOutputs()
        {
            MachineBase machine = Start(home: false);
            Assert.Equal(ResultType.Success, machine.FFU(1).Result);
            Assert.True(machine.FFUStatus);
            // FFU(0) switches the output off again, and the status follows.
            Assert.Equal(ResultType.Success, machine.FFU(0).Result);
            Assert.False(machine.FFUStatus);
            Assert.Equal(ResultType.Success, machine.Floodlight(1, 1).Result);
            Assert.True(machine.FloodlightStatus);
        }
            [Fact]
        public void PlaceHandsThePlateOverAndRefusesAnEmptyGripper()
        {
            MachineBase machine = Start();
            var param = new GripTransportMParam { Position_GrippingArm_Y = 150, Position_GrippingArm_Z = 40, Position_SafeZ = 10,
                Speed_Acceleration = 50, Position_Receive = 60, Position_Send = 1, ChamberHeight = 5 };
            var gripper = Stand.Comp<DriverManager.GrippersComp>("Gripper").GetGripper("Gripper");
            gripper.IsHolding = false;
            // With IsHolding false there is no plate to hand over, and Place returns the alarm key
            // shown.
            Assert.Equal("DriverLib_MachineT200_ytjbtfpv", machine.Place(param).AlarmInfo);
            gripper.IsHolding = true;
            // Once the gripper is marked as holding, Place runs, releases the plate and leaves CZ
            // at Position_SafeZ 10.
            Assert.Equal(ResultType.Success, machine.Place(param).Result);
            Assert.False(gripper.IsHolding);
            Assert.Equal(10f, Stand.Axis("CZ").Position);
        }

        [Fact]
        public void SterilizingLampSwitchesUV1()
        {
            MachineBase machine = Start(home: false);
            // This model's lamp takes a single argument: 1 turns the status on, and 0 turns it
            // off.
            Assert.Equal(ResultType.Success, machine.SterilizingLamp(1).Result);
            Assert.True(machine.SterilizingLampStatus);
            Assert.Equal(ResultType.Success, machine.SterilizingLamp(0).Result);
            Assert.False(machine.SterilizingLampStatus);
        }

        /// <summary>
        /// Takes 3 of air before, draws pAxisVal 20, mixes 2 cycles of 5 and takes 2 of air after.
        /// The start Z is passed as basezAxisVal.
        /// </summary>
        private static AspirateMParam Draw(float start) => new AspirateMParam { armId = 1, xAxisVal = 200, yAxisVal = 100, basezAxisVal = start,
            zAxisVal = 90, wellzAxisVal = 70, wellBottomzAxisVal = 95, pAxisVal = 20, aspirateEnterSpeed = 50, aspirateAcceleration = 10,
            aspirateDeceleration = 10, aspirateOutSpeed = 50, isBeforeAir = true, beforeAirpAxisVal = 3, isMix = true, mixCount = 2,
            mixvolume = 5, mixAspiratePositionValue = 1, mixAspirateDistance = 10, mixDispensePositionValue = 2, mixDispenseDistance = 5,
            mixAspirateSpeed = 30, mixDispenseSpeed = 40, isAfterAir = true, afterAirpAxisVal = 2 };

        [Fact]
        public void AspirateTakesAirMixesAndDrawsAndRefusesAStartBelowTheAspirateHeight()
        {
            MachineBase machine = Start();
            Assert.Equal(ResultType.Success, machine.LoadTip(Pick(1, 85)).Result);
            Assert.Equal(ResultType.Success, machine.Aspirate(Draw(10)).Result);
            // 3 air before + 20 drawn + 2 air after = 25, so the mix cycles leave the volume
            // unchanged.
            Assert.Equal(25f, Tip("P1").Volume);
            // Z returns to the start Z of 10.
            Assert.Equal(10f, Stand.Axis("Z").Position);
            // A start Z of 95 lies past the aspirate Z of 90, at the well bottom of 95, and the
            // job refuses it with the alarm key shown.
            Assert.Equal("Liquid1AspirateExceedLiquid1Volume", machine.Aspirate(Draw(95)).AlarmInfo);
        }

        [Fact]
        public void DispenseChecksTheNeedleDrawsAndDotsThenReturnsToTheSafeHeight()
        {
            MachineBase machine = Start();
            Assert.Equal(ResultType.Success, machine.LoadTip(Pick(1, 85)).Result);
            var param = new DispenseMParam { armId = 1, xAxisVal = 210, yAxisVal = 110, zAxisVal = 60, basezAxisVal = 10, pAxisVal = 15,
                dispenseEnterSpeed = 40, dispenseSpeed = 30, dispenseOutSpeed = 50, beforeAirpAxisVal = 2, mixCount = 1, mixvolume = 4,
                DotSpace = 3, mixAspiratePositionValue = 1, mixAspirateDistance = 2, mixDispensePositionValue = 2, mixDispenseDistance = 1,
                wellzAxisVal = 50, EtalonHeight = 40, AspirateDownZ = 55 };
            Assert.Equal(ResultType.Success, machine.Dispense(param).Result);
            Assert.Equal(40f, Tip("P1").Volume);
            // Z returns to basezAxisVal 10 after the dispense.
            Assert.Equal(10f, Stand.Axis("Z").Position);
            param.dispenseDelay = 5;
            // Adding a dispenseDelay of 5 to parameters that just ran makes the job refuse with
            // the alarm key shown.
            Assert.Equal("Str396_AspirateWaitNotLongerThanAspirateUpZRemainTime", machine.Dispense(param).AlarmInfo);
        }

        [Fact]
        public void MixCyclesTheTipAndNeedsATipAndACycleCount()
        {
            MachineBase machine = Start();
            var param = new MixMParam { armId = 1, xAxisVal = 220, yAxisVal = 90, basezAxisVal = 10, wellzAxisVal = 60, wellBottomzAxisVal = 95,
                mixCount = 3, mixvolume = 8, beforeAirpAxisVal = 2, mixAspiratePositionValue = 2, mixAspirateDistance = 4,
                mixDispensePositionValue = 1, mixDispenseDistance = 6, Volume = 8, Volume2 = 10 };
            // Start dropped every tip, so Mix first demands a loaded tip.
            Assert.Equal("NeedLoadTips", machine.Mix(param).AlarmInfo);
            Assert.Equal(ResultType.Success, machine.LoadTip(Pick(1, 85)).Result);
            Assert.Equal(ResultType.Success, machine.Mix(param).Result);
            // The proportion recorded for P1 is 10, the Volume2 value, not Volume or mixvolume,
            // which are both 8.
            Assert.Equal(10d, Stand.Comp<DriverManager.TipsComp>("TipsMotionCard").ProportionVolumes["P1"]);
            Assert.Equal(220f, Stand.Axis("X").Position);
            // X ends at xAxisVal 220 and Z at basezAxisVal 10.
            Assert.Equal(10f, Stand.Axis("Z").Position);
            param.mixCount = 0;
            // mixCount 0 is refused with the cycle count alarm.
            Assert.Equal("MustSetCircleNumberAndCircleSpeed", machine.Mix(param).AlarmInfo);
        }

        [Fact]
        public void CoatingTracesTheRingsAndRefusesAnInnerWidthAboveTheOuter()
        {
            MachineBase machine = Start();
            Assert.Equal(ResultType.Success, machine.LoadTip(Pick(1, 85)).Result);
            var param = new CoatingMParam { armId = 1, coatingShape = 1, xAxisVal = 300, yAxisVal = 150, zAxisVal = 80, basezAxisVal = 20,
                coatingTipsOutWidth = 6, coatingTipsInWidth = 2, rangeVal = 8, currentLengthOfTip = 1, coatingSpeed = 20 };
            Assert.Equal(ResultType.Success, machine.Coating(param).Result);
            // Z ends at the safe Z of 20 after coating at 80, and X ends 3 past xAxisVal 300.
            Assert.Equal(20f, Stand.Axis("Z").Position);
            Assert.Equal(303f, Stand.Axis("X").Position);
            param.coatingTipsInWidth = 7;
            // An inner width of 7 above the outer 6 is refused with CoatingParamError.
            Assert.Equal("CoatingParamError", machine.Coating(param).AlarmInfo);
        }

        [Fact]
        public void UnloadTipReleasesAtTheRackAndRefusesASafeHeightBelowIt()
        {
            MachineBase machine = Start();
            Assert.Equal(ResultType.Success, machine.LoadTip(Pick(1, 85)).Result);
            var param = new UnloadTipsMParam { armId = 1, xAxisVal = 120, yAxisVal = 60, zAxisVal = 10, basezAxisVal = 15 };
            // A release Z of 10, numerically smaller than the safe Z of 15, is refused.
            Assert.Equal("Const_MAchinePosError", machine.UnloadTip(param).AlarmInfo);
            param.zAxisVal = 70; param.isPullTip = true; param.pull_offset_x = 5;
            Assert.Equal(ResultType.Success, machine.UnloadTip(param).Result);
            Assert.False(Tip("P1").HasTip);
            // isPullTip shifts X by pull_offset_x, so 120 + 5 = 125, and Z ends at the safe Z of
            // 15.
            Assert.Equal(125f, Stand.Axis("X").Position);
            Assert.Equal(15f, Stand.Axis("Z").Position);
        }

        [Fact]
        public void ADPUnloadTipReleasesTheArmsChannelOnly()
        {
            MachineBase machine = Start();
            Assert.Equal(ResultType.Success, machine.LoadTip(Pick(1, 85)).Result);
            Assert.Equal(ResultType.Success, machine.LoadTip(Pick(2, 85)).Result);
            // Arm 2 with channel 1 unloads P2 only, and arm 1's P1 keeps its tip.
            Assert.Equal(ResultType.Success, machine.ADPUnloadTip(2, new[] { 1 }).Result);
            Assert.False(Tip("P2").HasTip);
            Assert.True(Tip("P1").HasTip);
            // Arm 5 has no axis and is refused; this call leaves the channel list at its default.
            Assert.Equal("Const_ArmAxisNotFound", machine.ADPUnloadTip(5).AlarmInfo);
        }

        [Fact]
        public void PickGripsThePlateOnceAndRefusesATravelHeightBelowThePickDepth()
        {
            MachineBase machine = Start();
            var gripper = Stand.Comp<DriverManager.GrippersComp>("Gripper").GetGripper("Gripper");
            gripper.IsHolding = false;
            var param = new GripTransportMParam { Velocity = 50, YusGoDownPos = 70, XusAngle = 60, YusMoveSpace = 150, Yus音MoveSpace = 100,
                OpenClip = 1, ThicknessOffset = 0.5f, ThicknessOpenOffset = 1, ReferenceAxisPosition = 100 };
            // With YusGoDownPos 70 the pick fails, while 10 is accepted below.
            Assert.Equal(ResultType.Fail, machine.Pick(param).Result);
            param.YusGoDownPos = 10;
            Assert.Equal(ResultType.Success, machine.Pick(param).Result);
            Assert.True(gripper.IsHolding);
            // Z ends at YusGoDownPos 10, and Y2 ends at Yus音MoveSpace 100.
            Assert.Equal(10f, Stand.Axis("Z").Position);
            Assert.Equal(100f, Stand.Axis("Y2").Position);
            // A second Pick while the gripper still holds the plate is refused with the alarm text
            // shown.
            Assert.Equal("取料检测传感器未ON", machine.Pick(param).AlarmInfo);
        }

        /// <summary>
        /// The tip head's gripper, Gripper1, separate from the plate gripper named Gripper.
        /// </summary>
        private static DriverLibrary.HXGripper Head() => Stand.Comp<DriverManager.GrippersComp>("Gripper").GetGripper("Gripper1");

        // The tip-head axes at their yield positions (0), as an earlier test may have left them elsewhere.
        private static MachineBase StartHead()
        {
            MachineBase machine = Start();
            foreach (string axis in new[] { "GRAB", "GFB", "GUD1", "GROT" }) Stand.Axis(axis).MoveTo(0);
            return machine;
        }

        [Fact]
        public void LoadNeedsAnExistingSettingsFileAndResetAlwaysAnswersTrue()
        {
            MachineBase machine = Start();
            // A path to an existing Config.xml under the output folder loads, while an empty path
            // answers false.
            Assert.True(machine.Load(System.IO.Path.Combine(System.AppContext.BaseDirectory, "config", "T200", "Config.xml"), "T200"));
            Assert.False(machine.Load("", "T200"));
            // Reset answers true.
            Assert.True(machine.Reset());
        }

        [Fact]
        public void GripperOutToHomeParksTheHeadAxesAndRunsTheWrittenCommand()
        {
            MachineBase machine = StartHead();
            // Moving GFB away from 0 lets the test show the job parking it.
            Stand.Axis("GFB").MoveTo(30);
            var param = new GripperParam { armId = 1, volTeGrip = 24, grabTime = 500 };
            ResponseMessage<int> done = machine.Gripper_OutToHome(param);
            Assert.True(done.Done);
            Assert.Equal(0f, Stand.Axis("GFB").Position);
            // Index 1 of the written action carries volTeGrip 24.
            Assert.Equal(24f, Head().WrittenAction[1]);
            param.armId = 3;
            // Arm 3 finds no head gripper, so the job answers with this message instead of moving.
            Assert.Equal("Get Gripper by type error", machine.Gripper_OutToHome(param).ErrorMessage);
        }

        [Fact]
        public void ResetGripPositionSendsGrabOutAndRefusesAnotherParameterType()
        {
            MachineBase machine = StartHead();
            // Success is reported through ErrorMessage as the text shown, and GRAB moves to
            // OutdexMair 35.
            Assert.Equal("Gripper inits over,message:done", machine.ResetGripPosition(new GripperParam { armId = 1, OutdexMair = 35 }).ErrorMessage);
            Assert.Equal(35f, Stand.Axis("GRAB").Position);
            // Passing a MixMParam where a GripperParam is expected returns ErrorCode -2.
            Assert.Equal(-2, machine.ResetGripPosition(new MixMParam()).ErrorCode);
        }

        [Fact]
        public void MixTipStepsTheGrabAxisAndNeedsTheHeadAtItsYieldPositions()
        {
            MachineBase machine = StartHead();
            var nozzles = new System.Collections.Generic.List<System.Tuple<float, float>>();
            // Twelve nozzle offsets, all 0 except index 7, which is 2.
            for (int i = 0; i < 12; i++) nozzles.Add(System.Tuple.Create(i == 7 ? 2f : 0f, 0f));
            var param = new MixMParam { armId = 1, nozzleInterval = nozzles, mixTimes = 3, speed = 100, mixHeight = -2 };
            Assert.True(machine.MixTip(param).Done);
            // Each of the 12 Grab moves is one step (2 / 3) relative to the last: 8 in all.
            Assert.Equal(8f, Stand.Axis("GRAB").Position, 3);
            Assert.Equal(24f, Stand.Axis("Z").Position);
            // The first run left GRAB at 8, away from its yield position, so a second run is
            // refused with -4.
            Assert.Equal(-4, machine.MixTip(param).ErrorCode);
        }

        [Fact]
        public void LoadTipHeadPressesTheUsedNozzlesAndMarksTheirFeedback()
        {
            MachineBase machine = StartHead();
            var nozzles = new System.Collections.Generic.List<System.Tuple<float, float>>();
            for (int i = 0; i < 12; i++) nozzles.Add(System.Tuple.Create(4f, 3f));
            // usedTips = { 0, 4 } adds to the list the property already holds, so LoadTipsMParam
            // must create it; nozzles 0 and 4 are the ones pressed.
            var param = new LoadTipsMParam { armId = 1, speed = 100, acc = 100, nozzleInterval = nozzles, usedTips = { 0, 4 },
                pressSize = new float[] { 20 }, grabSinglePosition = new float[] { 10, 30 } };
            Assert.Equal("LoadTips over", machine.LoadTipHead(param).ErrorMessage);
            // The range [..5] takes the first five feedback entries: 1 at indexes 0 and 4, and 0
            // between them.
            Assert.Equal(new[] { 1, 0, 0, 0, 1 }, param.tipFeedback[..5]);
            Assert.Equal(8f, Stand.Axis("GRAB").Position);
            Assert.Equal(12f, Stand.Axis("GUD1").Position);
            param.platformOffset = 1;
            // A non-zero platformOffset is refused with the message shown.
            Assert.Equal("LoadTips error,platformOffset must be zero", machine.LoadTipHead(param).ErrorMessage);
        }
    }
}
