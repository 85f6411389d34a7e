/*
 * Runs the SH machine model against objects fetched through Stand and checks both the returned
 * HxResult values and the axis, tip, gripper and IO state those objects hold afterwards. Start
 * builds each machine by type name after writing a software row, then initializes, connects and
 * usually homes it, in that order. The LoadTwo and AspirateTwo helpers return fresh parameter
 * objects, so a test can change one without affecting another. Tests that change shared axes,
 * grippers or the tip list put them back before they end.
 */
using System.Linq;
using DriverLib.Engine;
using Xunit;

namespace DriverLib.Tests
{
    /// <summary>Model SH: MachineSH created from its software number as MethodAction does; it runs as Choice_SH.</summary>
    public class SHTests
    {
        /// <summary>
        /// Builds the machine the same way in every test; with home false the machine is only
        /// initialized and connected, which lets a test check what an unhomed machine refuses.
        /// </summary>
        private static MachineBase Start(bool home = true)
        {
            // The software row is written before the instance is created, so the new MachineSH
            // runs as Choice_SH.
            SoftwareRow.Write("Engine.MachineSH", "Choice_SH");
            // Creates the instance by reflection from the DriverLib assembly and casts it to
            // MachineBase, so the tests use only the base-class surface.
            var machine = (MachineBase)System.Reflection.Assembly.Load("DriverLib").CreateInstance("DriverLib.Engine.MachineSH");
            Assert.Equal(ResultType.Success, machine.Initialize().Result);
            Assert.Equal(ResultType.Success, machine.Connect().Result);
            if (home) Assert.Equal(ResultType.Success, machine.Home(new HomeMParam()).Result);
            // Each test starts with empty hands (the stand-in jaw counts any closing move as a grip).
            foreach (var g in Stand.Comp<DriverManager.GrippersComp>("Gripper").Grippers) g.IsHolding = false;
            return machine;
        }

        /// <summary>
        /// Looks the tips component up again on each read rather than caching it, so HasTip and
        /// Volume are always read from the current object.
        /// </summary>
        private static DriverManager.TipsComp Tips => Stand.Comp<DriverManager.TipsComp>("TipsMotionCard");
        /// <summary>
        /// Reads one named output from the MotionCard axes component's IO map.
        /// </summary>
        private static bool IO(string name) => Stand.Comp<DriverManager.AxesComp>("MotionCard").IO[name];

        /// <summary>
        /// Loads channels 1 and 2 on arm 1; tests rely on Tip1 and Tip2 being mounted afterwards
        /// and Tip3 staying empty.
        /// </summary>
        private static LoadTipsMParamSH LoadTwo() => new LoadTipsMParamSH
        {
            armId = 1, xAxisVal = 100, yAxisVal = 50, zAxisVal = new[] { 120f }, channelId = new[] { 1, 2 }, basezAxisVal = 20,
            ZSafety = 30, TipPickUpRow = 1, TipCountPerColumn = 1, TipOffsetInColumn = 1,
        };

        /// <summary>
        /// Volumes pair up with channelId by position: channel 1 draws 50 and channel 2 draws 80.
        /// </summary>
        private static AspirateMParamSH AspirateTwo() => new AspirateMParamSH
        {
            armId = 1, channelId = new[] { 1, 2 }, Volumes = new[] { 50f, 80f }, zAxisVal = new[] { 100f, 100f }, PositionX = 120, PositionY = 60,
            TopZ = 90, BottomZ = 110, basezAxisVal = 20, yChannelGapVal = 9, OffsetSpeed = 100, OffsetComeSpeed = 100,
        };

        [Fact]
        public void HomeHomesAxesAndOpensBothGrippersFromTheirOrigin()
        {
            // X is moved to 100 first, so the position of 0 checked after Start can only come from
            // homing; the null-conditional call skips the move if no XAXIS exists.
            Stand.Axis("XAXIS")?.MoveTo(100);
            MachineBase machine = Start();
            Assert.Equal(0f, Stand.Axis("XAXIS").Position);
            Assert.True(Stand.Axis("YAXIS").IsHomed);
            var grippers = Stand.Comp<DriverManager.GrippersComp>("Gripper");
            Assert.Equal(7f, grippers.GetGripper("MAGNETH_GRIPPER").Position);
            Assert.Equal(9f, grippers.GetGripper("WAFER_GRIPPER").Position);
            Assert.True(IO("ODPump"));
            // HomeZ for arm 2 is checked on a moved TX: TX returns to 0 and the wafer gripper
            // opens to 10, not the 9 it reached in Home.
            Assert.Equal(ResultType.Success, machine.HomeZ(1).Result);
            Stand.Axis("TX").MoveTo(100);
            Assert.Equal(ResultType.Success, machine.HomeZ(2).Result);
            Assert.Equal(0f, Stand.Axis("TX").Position);
            Assert.Equal(10f, grippers.GetGripper("WAFER_GRIPPER").Position);
        }

        [Fact]
        public void JobsBeforeHomeAndOnAnUnknownArmAreRefused()
        {
            MachineBase machine = Start(home: false);
            // The machine was only connected, not homed, so even a well-formed aspirate fails.
            Assert.Equal(ResultType.Fail, machine.Aspirate(AspirateTwo()).Result);
            // The result of this Home is not checked; the next assert relies on it succeeding.
            machine.Home(new HomeMParam());
            LoadTipsMParamSH bad = LoadTwo();
            // Arm 7 is not a valid arm, and the test expects LoadTip to fail with alarm 3302.
            bad.armId = 7;
            HxResult result = machine.LoadTip(bad);
            Assert.Equal(ResultType.Fail, result.Result);
            Assert.Equal("3302", result.AlarmInfo);
        }

        [Fact]
        public void LoadTipMountsTheChosenChannelsAndADPCheckTipSeesThem()
        {
            MachineBase machine = Start();
            // All tips are cleared first, so any HasTip seen afterwards was set by LoadTip.
            foreach (var tip in Tips.Tips) tip.HasTip = false;
            Assert.Equal(ResultType.Success, machine.LoadTip(LoadTwo()).Result);
            Assert.True(Tips.GetTip("Tip1").HasTip && Tips.GetTip("Tip2").HasTip);
            Assert.False(Tips.GetTip("Tip3").HasTip);
            Assert.Equal(0, machine.ADPCheckTip(1, out bool exist, new[] { 1, 2 }));
            Assert.True(exist);
            // An unknown arm makes ADPCheckTip return -1 instead of 0; the existence flag is not
            // checked in that case.
            Assert.Equal(-1, machine.ADPCheckTip(9, out bool none, new[] { 1 }));
        }

        [Fact]
        public void AspirateDispenseAndMixMoveLiquidPerChannel()
        {
            MachineBase machine = Start();
            // Volumes are also zeroed, so the amounts checked after Aspirate are exactly 50 and
            // 80.
            foreach (var tip in Tips.Tips) { tip.HasTip = false; tip.Volume = 0; }
            machine.LoadTip(LoadTwo());
            Assert.Equal(ResultType.Success, machine.Aspirate(AspirateTwo()).Result);
            Assert.Equal(50f, Tips.GetTip("Tip1").Volume);
            Assert.Equal(80f, Tips.GetTip("Tip2").Volume);

            var dispense = new DispenseMParamSH
            {
                armId = 1, channelId = new[] { 1, 2 }, Volumes = new[] { 30f, 30f }, zAxisVal = new[] { 95f, 95f }, xAxisVal = 220, yAxisVal = 60,
                mixzAxisVal = 90, wellBottomzAxisVal = 110, SafeZ = 20, yChannelGapVal = 9, ZSpeed = 100,
            };
            Assert.Equal(ResultType.Success, machine.Dispense(dispense).Result);
            // Dispensing 30 per channel leaves 50 - 30 = 20 in Tip1 and 80 - 30 = 50 in Tip2.
            Assert.Equal(20f, Tips.GetTip("Tip1").Volume);
            Assert.Equal(50f, Tips.GetTip("Tip2").Volume);

            var mix = new MixMParamSH
            {
                armId = 1, channelId = new[] { 1, 2 }, xAxisVal = 220, yAxisVal = 60, zAxisVal = new[] { 100f, 100f }, wellzAxisVal = 90, basezAxisVal = 20,
                mixvolume = 20, mixCount = 2, yChannelGapVal = 9, tipVolume = 20, preShakeDir = 1, shakeOffset = 2, siftingDir = 2, siftingOffset = 2,
            };
            Assert.Equal(ResultType.Success, machine.Mix(mix).Result);
            // X ends at the mix position of 220.
            Assert.Equal(220f, Stand.Axis("XAXIS").Position);
            // With preShakeDir set to 0 and nothing else changed, the same Mix call now fails.
            mix.preShakeDir = 0;
            Assert.Equal(ResultType.Fail, machine.Mix(mix).Result);
        }

        [Fact]
        public void UnloadTipDropsOneHolderAndADPUnloadTipDropsTheRest()
        {
            MachineBase machine = Start();
            machine.LoadTip(LoadTwo());
            var unload = new UnloadTipsMParamSH
            {
                armId = 1, channelId = new[] { 1 }, xAxisVal = 300, yAxisVal = 80, zAxisVal = new[] { 60f }, basezAxisVal = 20, yChannelGapVal = 9,
                holderposz = new double[] { 60, 60, 60, 60 },
            };
            // Unloading only channel 1 clears Tip1 and leaves Tip2 mounted.
            Assert.Equal(ResultType.Success, machine.UnloadTip(unload).Result);
            Assert.False(Tips.GetTip("Tip1").HasTip);
            Assert.True(Tips.GetTip("Tip2").HasTip);
            unload.channelId = new[] { 2 };
            Assert.Equal(ResultType.Success, machine.UnloadTip(unload).Result);
            // ADPUnloadTip on arm 1, channel 2 leaves Tip2 empty; the UnloadTip call before it is
            // only checked for success.
            Assert.Equal(ResultType.Success, machine.ADPUnloadTip(1, new[] { 2 }).Result);
            Assert.False(Tips.GetTip("Tip2").HasTip);
        }

        [Fact]
        public void PickOpensOverThePartClosesToTheGripGapAndLifts()
        {
            MachineBase machine = Start();
            var param = new GripTransportMParam { xAxisVal = 200, yAxisVal = 100, zAxisVal = 80, basezAxisVal = 10, gripSpeed = 100, DownL = 60, GripGap = 50, GripZError = 1, XFrontStandbyPos = 20 };
            // No gripperpowerVal is set, so it keeps its default, and Pick refuses with
            // MESSAGE_PARAMIS00 before moving.
            Assert.Equal("MESSAGE_PARAMIS00", machine.Pick(param).AlarmInfo);
            param.gripperpowerVal = 50;
            Assert.Equal(ResultType.Success, machine.Pick(param).Result);
            var gripper = Stand.Comp<DriverManager.GrippersComp>("Gripper").GetGripper("WAFER_GRIPPER");
            Assert.True(gripper.IsHolding);
            // The test expects the closed jaw at 28, GZ at the base height of 10 and TX at the
            // front standby position of 20.
            Assert.Equal(28f, gripper.Position);
            Assert.Equal(10f, Stand.Axis("GZ").Position);
            Assert.Equal(20f, Stand.Axis("TX").Position);
            // A gripper with an axis besides Z first sends the tips on Z to 0; a tip "Z" with no axis on the card cannot go, so Pick stops.
            gripper.IsHolding = false; gripper.Axes.Add(Stand.Axis("GX")); Tips.Tips.Add(new DriverLibrary.HXTip { Name = "Z" });
            Assert.Equal("ENGINE_MOVENORMAL", machine.Pick(param).AlarmInfo);
            // The extra axis and the added tip are removed again so later tests see the usual
            // gripper and tip list.
            gripper.Axes.Clear(); Tips.Tips.RemoveAt(Tips.Tips.Count - 1);
        }

        [Fact]
        public void PlaceReleasesThePickedPartAndWithNothingInHandIsRefused()
        {
            MachineBase machine = Start();
            // A successful pick leaves the wafer gripper holding, which Place needs.
            machine.Pick(new GripTransportMParam { xAxisVal = 200, yAxisVal = 100, zAxisVal = 80, basezAxisVal = 10, gripSpeed = 100, gripperpowerVal = 50, DownL = 60, GripGap = 50, GripZError = 1, XFrontStandbyPos = 20 });
            var param = new GripTransportMParam { xAxisVal = 150, yAxisVal = 100, zAxisVal = 80, basezAxisVal = 10, gripSpeed = 100, gripperpowerVal = 50, objectWidth = 80, ObjectHeight = 2, GripGap = 28 };
            Assert.Equal(ResultType.Success, machine.Place(param).Result);
            var gripper = Stand.Comp<DriverManager.GrippersComp>("Gripper").GetGripper("WAFER_GRIPPER");
            Assert.False(gripper.IsHolding);
            Assert.Equal(39f, gripper.Position);
            Assert.Equal(10f, Stand.Axis("TZ").Position);
            // The hand is now empty, so a second Place fails with AlarmTip_7101.
            Assert.Equal("AlarmTip_7101", machine.Place(param).AlarmInfo);
            // A GripGap wider than the release width: the jaw opens to it, then closes to 39 on nothing.
            machine.Pick(new GripTransportMParam { xAxisVal = 200, yAxisVal = 100, zAxisVal = 80, basezAxisVal = 10, gripSpeed = 100, gripperpowerVal = 50, DownL = 60, GripGap = 50, GripZError = 1, XFrontStandbyPos = 20 });
            // GripGap 45 is above the 39 release position the test expects; Place still succeeds
            // and ends at 39.
            param.GripGap = 45;
            Assert.Equal(ResultType.Success, machine.Place(param).Result);
            Assert.False(gripper.IsHolding);
            Assert.Equal(39f, gripper.Position);
            // With a tip of type Up every tip goes to Z 0 first; Tip4 cannot (0 is below its range), so Place stops.
            machine.Pick(new GripTransportMParam { xAxisVal = 200, yAxisVal = 100, zAxisVal = 80, basezAxisVal = 10, gripSpeed = 100, gripperpowerVal = 50, DownL = 60, GripGap = 50, GripZError = 1, XFrontStandbyPos = 20 });
            // Tip1 is marked as an Up axis and Tip4's minimum is raised to 5, so sending Tip4 to Z
            // 0 is out of its range and Place fails with AlarmTip_7049.
            Stand.Axis("Tip1").Type = DriverLibrary.AxisType.Up; Stand.Axis("Tip4").MinPos = 5;
            Assert.Equal("AlarmTip_7049", machine.Place(param).AlarmInfo);
            // The axis type and minimum are put back for the tests that follow.
            Stand.Axis("Tip1").Type = default; Stand.Axis("Tip4").MinPos = 0;
        }

        [Fact]
        public void ChoiceStepsTheTipBaseAndReportsTheTargetZ()
        {
            MachineBase machine = Start();
            machine.LoadTip(LoadTwo());
            var choice = new ChoiceMParamSH { armId = 1, XAxis = 150, YAxis = 60, ZAxis = new[] { 40f }, TipIndexs = new[] { 2 }, StepLength = 8, TipBaseHeight = 12, CleanPlatePort = 20, CultureDish = "D35" };
            HxResult result = machine.Choice(choice);
            Assert.Equal(ResultType.Success, result.Result);
            // The first detail echoes the requested Z of 40 as text.
            Assert.Equal("40", result.Details[0]);
            // The STEP axis ends at the tip base height of 12.
            Assert.Equal(12f, Tips.FindAxis("STEP").Position);
            choice.StepLength = 0;
            // A zero StepLength makes Choice fail.
            Assert.Equal(ResultType.Fail, machine.Choice(choice).Result);
        }

        [Fact]
        public void CoatingSetsTheSpanToTheTipPitchAndRefusesANarrowPitch()
        {
            MachineBase machine = Start();
            machine.LoadTip(LoadTwo());
            var coating = new CoatingMParamSH
            {
                armId = 1, tipIds = new[] { 1, 2 }, tipStartX = 120, tipStopX = 100, tipStartStopX = 130, wipeTime = 2, tipDistance = 8,
                wipePosX = 100, wipePosY = 80, speedPosZ = new[] { 50f, 50f }, safePosZ = 10, wipeNum = 2, wipeVelocity = 50,
            };
            // With tipDistance 8, Coating is refused and the test expects the alarm text
            // ArgumentError,wipeVelocity.
            Assert.Equal("ArgumentError,wipeVelocity", machine.Coating(coating).AlarmInfo);
            coating.tipDistance = 9;
            // With the pitch raised to 9, Coating succeeds and reports one detail per tip id.
            Assert.Equal(new[] { "20", "20" }, machine.Coating(coating).Details);
            // SPAN ends at the requested tipDistance of 9.
            Assert.Equal(9f, Tips.FindAxis("SPAN").Position);
        }

        [Fact]
        public void MultiChoiceVisitsEachTipsPointAndRefusesALowSafeHeight()
        {
            MachineBase machine = Start();
            machine.LoadTip(LoadTwo());
            var multi = new ChoiceByArrayMParamSH { Id = 1, ArmIds = new[] { 1 }, TipPoses = new[] { 1, 2 }, YPoses = new[] { 80f, 89f }, ZPoses = new[] { 30f, 32f }, ZSafeHeights = new[] { 20f, 8f }, ZOffsetBeforeMill = 5, MoveSafeZPos = 10, TopTipsXMemRangex = "D35" };
            // The second point's safe height of 8 makes MultiChoice refuse with
            // ChoiceZSafeHeightsMin.
            Assert.Equal("ChoiceZSafeHeightsMin", machine.MultiChoice(multi).AlarmInfo);
            multi.ZSafeHeights = new[] { 20f, 20f };
            Assert.Equal(ResultType.Success, machine.MultiChoice(multi).Result);
            // The points are visited in order, so Y and Z end at the last point's 89 and 32.
            Assert.Equal(new[] { 89f, 32f }, new[] { Stand.Axis("YAXIS").Position, Stand.Axis("Z").Position });
        }

        [Fact]
        public void DistanceMeasureReadsEachPointAndRefusesAnUnevenDish()
        {
            MachineBase machine = Start();
            var measure = new UltrasonicMParam { X = 100, Y = 80, MoveType = 1, CultureName = "D35", SceneNames = new[] { 10f, 30f, 200f }, CusordPositions = new[] { 0f, 10f, 20f } };
            HxResult uneven = machine.DistanceMeasure(measure);
            // The readings come back in point order; the third reads 150 against 130 for the
            // others, and the whole call fails.
            Assert.Equal(new[] { "130", "130", "150" }, uneven.Details);
            Assert.Equal(ResultType.Fail, uneven.Result);
            measure.SceneNames = new[] { 10f, 30f, 50f };
            // With the third scene value at 50 the readings are even, and the call's details are
            // 130 at every point.
            Assert.Equal(new[] { "130", "130", "130" }, machine.DistanceMeasure(measure).Details);
            // The test expects X at 160 after measuring.
            Assert.Equal(160f, Stand.Axis("XAXIS").Position);
        }

        [Fact]
        public void FFUFloodlightAndLampSwitchTheirOutputsAndFFUSpeedIsKept()
        {
            MachineBase machine = Start();
            // Each switch call takes 1 for on and 0 for off and sets one named output: FFU_DEVICE,
            // ILLUMINANT or UVLamp.
            Assert.Equal(ResultType.Success, machine.FFU(1).Result);
            Assert.True(IO("FFU_DEVICE"));
            Assert.Equal(ResultType.Success, machine.Floodlight(1).Result);
            Assert.True(IO("ILLUMINANT"));
            Assert.Equal(ResultType.Success, machine.SterilizingLamp(1).Result);
            Assert.True(IO("UVLamp"));
            Assert.Equal(ResultType.Success, machine.SterilizingLamp(0).Result);
            Assert.False(IO("UVLamp"));
            Assert.Equal(ResultType.Success, machine.FFUSpeed(60).Result);
            // FFUSpeed stores the percent in index 1 of the ADPComp supports component's
            // FFUSpeedPercent.
            Assert.Equal(60, Stand.Comp<DriverManager.SupportsComp>("ADPComp").FFUSpeedPercent[1]);
        }
    }
}
