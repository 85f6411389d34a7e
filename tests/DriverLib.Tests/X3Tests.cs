/*
 * Exercises MachineX3: each test writes the X3 software row, builds the machine by name from the
 * DriverLib assembly, initializes and connects it and, unless told otherwise, homes it. Results
 * are checked on the devices in ComponentsManager: the arm axes, tip channels Z1 to Z4 with their
 * HasTip flags, the gripper and its G1 axis, the motion-card IO, and ADPComp's FFU percentages.
 * The ExcuteActions tests set Ph3Param, run the action list, and read back the DensityCheckDal
 * rows it writes. Where a row must already exist, it is saved empty beforehand.
 */
using DriverLib.Engine;
using Xunit;

namespace DriverLib.Tests
{
    /// <summary>Model X3: MachineX3 created from its software number as MethodAction does.</summary>
    public class X3Tests
    {
        /// <summary>
        /// The machine is built through reflection rather than MethodAction, so MethodAction's
        /// cached machine is left untouched. Passing home false lets a test check calls that
        /// require homing.
        /// </summary>
        private static MachineBase Start(bool home = true)
        {
            SoftwareRow.Write("Engine.MachineX3", "X3");
            var machine = (MachineBase)System.Reflection.Assembly.Load("DriverLib").CreateInstance("DriverLib.Engine.MachineX3");
            Assert.Equal(ResultType.Success, machine.Initialize().Result);
            Assert.Equal(ResultType.Success, machine.Connect().Result);
            if (home) Assert.Equal(ResultType.Success, machine.Home(new HomeMParam()).Result);
            return machine;
        }

        /// <summary>
        /// Reads one named flag from the motion card's IO map. In these tests, XDI23 turning true
        /// marks that the action list reached the camera trigger.
        /// </summary>
        private static bool IO(string name) => Stand.Comp<DriverManager.AxesComp>("MotionCard").IO[name];

        [Fact]
        public void HomeHomesArmTipAndGripperAxes()
        {
            // Moves X to 100 beforehand, when the axis is found, so the position 0 after Start
            // shows that Home really moved it.
            Stand.Axis("X")?.MoveTo(100);
            MachineBase machine = Start();
            Assert.True(Stand.Axis("X").IsHomed);
            Assert.Equal(0f, Stand.Axis("X").Position);
            // Home covers more than the arm: the tip channel axis Z4 and the gripper axis G1 are
            // homed too.
            Assert.True(Stand.Comp<DriverManager.TipsComp>("TipsMotionCard").FindAxis("Z4").IsHomed);
            Assert.True(Stand.Comp<DriverManager.GrippersComp>("Gripper").FindAxis("G1").IsHomed);
        }

        [Fact]
        public void FFUAndFloodlightSwitchTheirOutputs()
        {
            MachineBase machine = Start();
            // Each switch reports through its own status property. SterilizingLamp(1) turns it on
            // and SterilizingLamp(0) turns it off.
            Assert.Equal(ResultType.Success, machine.FFU(1).Result);
            Assert.True(machine.FFUStatus);
            Assert.Equal(ResultType.Success, machine.Floodlight(1, 2).Result);
            Assert.True(machine.FloodlightStatus);
            Assert.Equal(ResultType.Success, machine.SterilizingLamp(1).Result);
            Assert.True(machine.SterilizingLampStatus);
            Assert.Equal(ResultType.Success, machine.SterilizingLamp(0).Result);
            Assert.False(machine.SterilizingLampStatus);
        }

        [Fact]
        public void FFUSpeedWritesInRangeAndRefusesOutOfRange()
        {
            MachineBase machine = Start();
            Assert.Equal(ResultType.Success, machine.FFUSpeed(60).Result);
            // The 60 percent is stored in FFUSpeedPercent at index 1.
            Assert.Equal(60, Stand.Comp<DriverManager.SupportsComp>("ADPComp").FFUSpeedPercent[1]);
            // 101 is refused with the alarm key checked below.
            HxResult bad = machine.FFUSpeed(101);
            Assert.Equal(ResultType.Fail, bad.Result);
            Assert.Equal("LayTipsMoveSpeed", bad.AlarmInfo);
        }

        [Fact]
        public void ADPUnloadTipDropsTheNamedChannelsAndRefusesAnUnknownChannel()
        {
            MachineBase machine = Start();
            var tips = Stand.Comp<DriverManager.TipsComp>("TipsMotionCard");
            // All four channels hold tips first, so only the named channels can lose theirs.
            foreach (var tip in tips.Tips) tip.HasTip = true;
            // Channels map to tips by number: naming 1 and 3 drops Z1 and Z3, while Z2 keeps its
            // tip.
            Assert.Equal(ResultType.Success, machine.ADPUnloadTip(1, new[] { 1, 3 }).Result);
            Assert.False(tips.GetTip("Z1").HasTip);
            Assert.True(tips.GetTip("Z2").HasTip);
            Assert.False(tips.GetTip("Z3").HasTip);
            Assert.Equal(ResultType.Fail, machine.ADPUnloadTip(1, new[] { 5 }).Result);
        }

        [Fact]
        public void ADPCheckTipReportsHeldTipsAndRefusesAnUnknownArm()
        {
            MachineBase machine = Start();
            var tips = Stand.Comp<DriverManager.TipsComp>("TipsMotionCard");
            foreach (var tip in tips.Tips) tip.HasTip = false;
            tips.GetTip("Z2").HasTip = true;
            // With Z1 empty and Z2 holding, asking about channels 1 and 2 returns 0 with true. Arm
            // 9 returns -1.
            Assert.Equal(0, machine.ADPCheckTip(1, out bool exist, new[] { 1, 2 }));
            Assert.True(exist);
            Assert.Equal(-1, machine.ADPCheckTip(9, out bool none, new[] { 1 }));
        }
        /// <summary>
        /// Three Z heights serve up to three channels; channelId picks which channels load.
        /// </summary>
        private static LoadTipsMParamSH LoadParam(params int[] channels) => new LoadTipsMParamSH
        {
            armId = 1, channelId = channels, xAxisVal = 100, yAxisVal = 150, zAxisVal = new float[] { 90, 92, 94 },
            basezAxisVal = 40, loadModel = 1, presstippower = 5, yChannelGapVal = 9, ElasticityFL = 10
        };

        [Fact]
        public void LoadTipMountsTheRequestedChannelsOnlyAfterHome()
        {
            MachineBase machine = Start(home: false);
            var tips = Stand.Comp<DriverManager.TipsComp>("TipsMotionCard");
            foreach (var tip in tips.Tips) tip.HasTip = false;
            // Before Home, the load fails with the alarm key checked next.
            HxResult early = machine.LoadTip(LoadParam(1, 2, 3));
            Assert.Equal(ResultType.Fail, early.Result);
            Assert.Equal("milia039442812956646", early.AlarmInfo);
            Assert.Equal(ResultType.Success, machine.Home(new HomeMParam()).Result);
            // After Home, channels 1 to 3 take tips, and Z4, which was not named, stays empty.
            Assert.Equal(ResultType.Success, machine.LoadTip(LoadParam(1, 2, 3)).Result);
            Assert.True(tips.GetTip("Z1").HasTip && tips.GetTip("Z3").HasTip);
            Assert.False(tips.GetTip("Z4").HasTip);
            // A channel that already holds a tip is refused.
            Assert.Equal(ResultType.Fail, machine.LoadTip(LoadParam(3)).Result);
        }

        [Fact]
        public void UnloadTipDropsTheTipsAndRefusesADuplicateChannel()
        {
            MachineBase machine = Start();
            var tips = Stand.Comp<DriverManager.TipsComp>("TipsMotionCard");
            foreach (var tip in tips.Tips) tip.HasTip = true;
            var param = new UnloadTipsMParamSH { armId = 1, channelId = new[] { 1, 3 }, xAxisVal = 120, yAxisVal = 200, zAxisVal = new float[] { 80, 80 }, TipSafezPos = 20, WorkAxisZ = 30 };
            Assert.Equal(ResultType.Success, machine.UnloadTip(param).Result);
            Assert.False(tips.GetTip("Z1").HasTip);
            Assert.True(tips.GetTip("Z2").HasTip);
            // X ends at the requested 120.
            Assert.Equal(120f, Stand.Axis("X").Position);
            param.channelId = new[] { 2, 2 };
            // A channel named twice is refused, and Z2 still holds its tip afterwards.
            Assert.Equal(ResultType.Fail, machine.UnloadTip(param).Result);
            Assert.True(tips.GetTip("Z2").HasTip);
        }
        [Fact]
        public void MixRunsOverTheChannelsAndRefusesMoreThanTheTipHolds()
        {
            MachineBase machine = Start();
            var param = new MixMParamSH
            {
                armId = 1, channelId = new[] { 1, 2 }, xAxisVal = 200, yAxisVal = 150, zAxisVal = new float[] { 100, 100 },
                basezAxisVal = 20, mixvolume = 50, mixCount = 2, yChannelGapVal = 9, tipVolume = 200, wellzAxisVal = 110,
                wellBottomzAxisVal = 150, mixAspiratePositionValue = 2, mixAspirateDistance = 5, mixDispensePositionValue = 2,
                mixDispenseDistance = 5, sectionalArea = 50,
                TubePlaneOffsets = new[] { new DriverLibrary.Point3D(0, 0, 0), new DriverLibrary.Point3D(0, 9, 0) }
            };
            // No loading step is used here: every channel is set to hold a tip directly.
            foreach (var tip in Stand.Comp<DriverManager.TipsComp>("TipsMotionCard").Tips) tip.HasTip = true;
            HxResult done = machine.Mix(param);
            // AlarmInfo is the assert message, so a failure shows the machine's reason.
            Assert.True(done.Result == ResultType.Success, done.AlarmInfo);
            Assert.Equal(200f, Stand.Axis("X").Position);
            // X ends at the requested 200, and the P axis reads 9 after the cycles.
            Assert.Equal(9f, Stand.Comp<DriverManager.TipsComp>("TipsMotionCard").FindAxis("P").Position);
            // Heights relative to the tube (mode 0), without liquid detection.
            param.mixAspiratePositionValue = param.mixDispensePositionValue = 0;
            done = machine.Mix(param);
            Assert.True(done.Result == ResultType.Success, done.AlarmInfo);
            // A mixvolume of 500 exceeds tipVolume 200, and the alarm names both numbers.
            param.mixvolume = 500;
            HxResult bad = machine.Mix(param);
            Assert.Equal(ResultType.Fail, bad.Result);
            Assert.Equal("Param VolTipCount(500)>BaseVolume(200)", bad.AlarmInfo);
        }
        [Fact]
        public void PickChecksHomeAndMaterialSizeBeforeMoving()
        {
            MachineBase machine = Start(home: false);
            var param = new GripTransportMParam { xAxisVal = 300, yAxisVal = 100, zAxisVal = 50, basezAxisVal = 120, gripSpeed = 50, gripModel = 1, objectWidth = 30, aviod_offset_z = 5, StartPos = 100, EndPos = 150 };
            // Before Home, Pick is refused with hx000068 even though the width and height are
            // valid.
            Assert.Equal("hx000068", machine.Pick(param).AlarmInfo);
            Assert.Equal(ResultType.Success, machine.Home(new HomeMParam()).Result);
            // Once homed, a width of 0 fails with the key checked below.
            param.objectWidth = 0;
            HxResult result = machine.Pick(param);
            Assert.Equal(ResultType.Fail, result.Result);
            Assert.Equal("hx000046str000003", result.AlarmInfo);
            // The pick height may not lie below the lowest position.
            param.objectWidth = 30;
            // A zAxisVal of 130 is greater than basezAxisVal 120, and the pick is refused.
            param.zAxisVal = 130;
            Assert.Equal("hx000069", machine.Pick(param).AlarmInfo);
        }
        [Fact]
        public void HomeZHomesTheChannelAxesOfArmOneAndRefusesAnUnknownArm()
        {
            MachineBase machine = Start();
            var tips = Stand.Comp<DriverManager.TipsComp>("TipsMotionCard");
            // Z2 is moved to 50, so its return to 0 shows that HomeZ(1) homes the channel axes.
            // Arm 7 fails.
            tips.FindAxis("Z2").MoveTo(50);
            Assert.Equal(ResultType.Success, machine.HomeZ(1).Result);
            Assert.Equal(0f, tips.FindAxis("Z2").Position);
            Assert.Equal(ResultType.Fail, machine.HomeZ(7).Result);
        }
        [Fact]
        public void PlaceRefusesAnEmptyGripperAndCarriesAHeldObjectToTheTarget()
        {
            MachineBase machine = Start();
            var gripper = Stand.Comp<DriverManager.GrippersComp>("Gripper").GetGripper("Gripper");
            var param = new GripTransportMParam { xAxisVal = 300, yAxisVal = 100, zAxisVal = 30, gripSpeed = 50, gripModel = 1, spreadVal = 5, HHeight = 40, VHeight = 60 };
            gripper.IsHolding = false;
            // With IsHolding false, Place is refused with the key GripperHasObj. Once it is set
            // true, the same call succeeds and X reaches 300.
            Assert.Equal("GripperHasObj", machine.Place(param).AlarmInfo);
            gripper.IsHolding = true;
            HxResult placed = machine.Place(param);
            Assert.True(placed.Result == ResultType.Success, placed.AlarmInfo);
            Assert.Equal(300f, Stand.Axis("X").Position);
        }

        [Fact]
        public void PickGripsWhenTheJawStandsWiderThanTheGripTarget()
        {
            MachineBase machine = Start();
            var gripper = Stand.Comp<DriverManager.GrippersComp>("Gripper").GetGripper("Gripper");
            gripper.IsHolding = false;
            // TongsPos 54 is wider than objectWidth 30, which is the case this test names. After
            // the grip, IsHolding is true and G1 reads 40.
            var param = new GripTransportMParam { xAxisVal = 300, yAxisVal = 100, zAxisVal = 50, basezAxisVal = 120, gripSpeed = 50, gripModel = 1, squeezeVal = 2, objectWidth = 30, aviod_offset_z = 5, StartPos = 100, EndPos = 150, TongsPos = 54 };
            HxResult picked = machine.Pick(param);
            Assert.True(picked.Result == ResultType.Success, picked.AlarmInfo);
            Assert.True(gripper.IsHolding);
            Assert.Equal(40f, Stand.Comp<DriverManager.GrippersComp>("Gripper").FindAxis("G1").Position);
            // A second pick is refused: the gripper already holds something.
            Assert.Equal("hx000053", machine.Pick(param).AlarmInfo);
        }

        /// <summary>
        /// Builds the ExcuteActions parameter. tipState and dataId vary per call, and dataId is the
        /// DensityCheckDal row read back afterwards.
        /// </summary>
        private static DispenseMParamSH ScanParam(int tipState, int dataId) => new DispenseMParamSH
        {
            yChannelGapVal = 9, basezAxisIdx = "2", pos200 = new DriverLibrary.Point3D(100, 50, 20), pos1000 = new DriverLibrary.Point3D(120, 50, 25),
            dataId = dataId, tipState = tipState, detectTime = 5, tipType = "600760", doFunctionTest = true
        };

        [Fact]
        public void ExcuteActionsWithScanReadsTheCodeAndSavesItsRecord()
        {
            // The cast to MachineX3 gives access to Ph3Param and the bool overload of
            // ExcuteActions.
            var machine = (MachineX3)Start();
            var tips = Stand.Comp<DriverManager.TipsComp>("TipsMotionCard");
            tips.FindAxis("Z2").MoveTo(50);
            machine.Ph3Param = ScanParam(tipState: 6, dataId: 1);
            machine.ExcuteActions(true);
            // This overload only logs the channels; the camera reads the code at the check level.
            Assert.Equal(50f, tips.FindAxis("Z2").Position);
            // XDI23 true shows the camera trigger fired. Row 1 gets Result true, the full code,
            // and BoxSN BOX0001, which appears inside that code.
            Assert.True(IO("XDI23"));
            var record = DataRWDalDrive.DalDrivers.DensityCheckDal.Instance.Get(1);
            Assert.True(record.Result);
            Assert.Equal("600760T70001BOX0001PRD000001C9", record.Code);
            Assert.Equal("BOX0001", record.BoxSN);
            // All tips at once: the camera stays where it is; row 2 asks for the checksum timing.
            machine.Ph3Param = ScanParam(tipState: DriverLibrary.Device.ZMotionIO.XMotionConfig.HDIsTip_all, dataId: 2);
            machine.ExcuteActions(true);
            // Row 2 gets the product number, and ScanRetDist is at least 100.
            record = DataRWDalDrive.DalDrivers.DensityCheckDal.Instance.Get(2);
            Assert.Equal("PRD000001", record.ProductSN);
            Assert.True(record.ScanRetDist >= 100);
            // Without the scan steps the decode reads the code the reader last read (setting the camera keeps it).
            DataRWDalDrive.DalDrivers.DensityCheckDal.Instance.SaveOrUpdate(new DataRWDalDrive.Records.DensityCheckRecord { Id = 3 });
            machine.Ph3Param = ScanParam(tipState: 6, dataId: 3);
            // Passing false skips the scan steps, and row 3, saved empty above, still receives the
            // same code.
            machine.ExcuteActions(false);
            Assert.Equal("600760T70001BOX0001PRD000001C9", DataRWDalDrive.DalDrivers.DensityCheckDal.Instance.Get(3).Code);
            // Without the function test the success step still saves the record.
            DataRWDalDrive.DalDrivers.DensityCheckDal.Instance.SaveOrUpdate(new DataRWDalDrive.Records.DensityCheckRecord { Id = 4 });
            machine.Ph3Param = ScanParam(tipState: 6, dataId: 4);
            // Only the function test is switched off, and row 4's Result still ends true.
            machine.Ph3Param.doFunctionTest = false;
            machine.ExcuteActions(true);
            Assert.True(DataRWDalDrive.DalDrivers.DensityCheckDal.Instance.Get(4).Result);
        }

        [Fact]
        public void ExcuteActionsThroughTheBaseParksTheChannelsAndStopsWhenChannelOneCannotLift()
        {
            MachineBase machine = Start();
            var tips = Stand.Comp<DriverManager.TipsComp>("TipsMotionCard");
            // XDI23 is cleared so that a later true can only come from this test's actions.
            Stand.Comp<DriverManager.AxesComp>("MotionCard").IO["XDI23"] = false;
            // Channel 1 (the first 1000 tip) is lifted by Z_Rest_Pos from home: the move is refused
            // and the list ends before the camera trigger.
            ((MachineX3)machine).Ph3Param = ScanParam(tipState: 1, dataId: 99);
            // The base-class call runs the MachineX3 action list. With tipState 1 the list stops
            // and XDI23 stays false.
            machine.ExcuteActions();
            Assert.False(IO("XDI23"));
            // Z2, Z3 and Z4 are moved off home so that parking shows in their positions.
            tips.FindAxis("Z2").MoveTo(50);
            tips.FindAxis("Z3").MoveTo(60);
            tips.FindAxis("Z4").MoveTo(70);
            // Row 1 exists: the code the camera reads is decoded into it.
            DataRWDalDrive.DalDrivers.DensityCheckDal.Instance.SaveOrUpdate(new DataRWDalDrive.Records.DensityCheckRecord { Id = 1 });
            ((MachineX3)machine).Ph3Param = ScanParam(tipState: 6, dataId: 1);
            machine.ExcuteActions();
            // With tipState 6, Z2 and Z3 are parked at 0 while Z4 keeps 70. The trigger fires and
            // the product number is decoded into row 1.
            Assert.Equal(0f, tips.FindAxis("Z2").Position);
            Assert.Equal(0f, tips.FindAxis("Z3").Position);
            Assert.Equal(70f, tips.FindAxis("Z4").Position);
            Assert.True(IO("XDI23"));
            Assert.Equal("PRD000001", DataRWDalDrive.DalDrivers.DensityCheckDal.Instance.Get(1).ProductSN);
        }
    }
}
