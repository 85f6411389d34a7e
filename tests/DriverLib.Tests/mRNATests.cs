/*
 * Drives a machine object, joined from a software row, through each operation and checks the
 * result and the alarm text. It also reads back axis positions and tip and gripper state from the
 * tips, grippers and stand components. Every test begins with Start, which rewrites the row, joins
 * the machine, then initializes, connects and optionally homes it, each step asserted in that
 * order. StartWithTips, LoadParam and AspirateParam build on Start so later tests begin with tips
 * on channels 1 and 2. Most tests pair a success path with the exact alarm returned when a
 * precondition fails.
 */
using DriverLib.Engine;
using Xunit;

namespace DriverLib.Tests
{
    /// <summary>Model mRNA: MachinemRNA created from its software number as MethodAction does.</summary>
    public class mRNATests
    {
        /// <summary>
        /// Prefix for the gripper axis name checked after homing; the test appends a suffix to it.
        /// </summary>
        private const string S = "str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_";

        /// <summary>
        /// Pass home false when a test must displace axes or see a refusal before the machine is
        /// homed.
        /// </summary>
        private static MachineBase Start(bool home = true)
        {
            SoftwareRow.Write("none", "none"); // the stand-in devices are read afresh, so no test sees another's tips
            // Read and discarded before Join, so only the getter's effect on the singleton manager
            // matters here.
            _ = DriverLibrary.Singleton<DriverManager.DriverLibrary.ComponentsManager>.Instance.ComponentDic;
            // Initialize and Connect must each succeed before Home; a failure stops the test at
            // that assert.
            MachineBase machine = SoftwareRow.Join("Engine.MachinemRNA", "mRNA");
            Assert.Equal(ResultType.Success, machine.Initialize().Result);
            Assert.Equal(ResultType.Success, machine.Connect().Result);
            if (home) Assert.Equal(ResultType.Success, machine.Home(new HomeMParam()).Result);
            return machine;
        }

        /// <summary>
        /// Evaluated on every access rather than cached, so each read goes through Stand after
        /// Start has rewritten the row.
        /// </summary>
        private static DriverManager.TipsComp Tips => Stand.Comp<DriverManager.TipsComp>("TipsMotionCard");
        private static DriverManager.GrippersComp Grippers => Stand.Comp<DriverManager.GrippersComp>("Gripper");

        [Fact]
        public void HomeHomesChannelsTracksAndGripper()
        {
            // Starts unhomed so C3 and T2 can be displaced first, showing Home returns channels,
            // tracks and the gripper axis.
            MachineBase machine = Start(home: false);
            Tips.FindAxis("C3").MoveTo(80);
            Stand.Axis("T2").MoveTo(100);
            Assert.Equal(ResultType.Success, machine.Home(new HomeMParam()).Result);
            Assert.True(Tips.FindAxis("C3").IsHomed);
            Assert.Equal(0f, Stand.Axis("T2").Position);
            Assert.True(Grippers.FindAxis(S + "4588").IsHomed);
        }

        [Fact]
        public void HomeZHomesTheArmAndRefusesAnUnknownArm()
        {
            MachineBase machine = Start();
            Tips.FindAxis("X2").MoveTo(50);
            // Arm 2's Z is the tips component's X2 axis: moved to 50, it is back at 0 after
            // HomeZ(2).
            Assert.Equal(ResultType.Success, machine.HomeZ(2).Result);
            Assert.Equal(0f, Tips.FindAxis("X2").Position);
            // Arm 3 is refused with Fail and the alarm ArmIdErr rather than an exception.
            HxResult bad = machine.HomeZ(3);
            Assert.Equal(ResultType.Fail, bad.Result);
            Assert.Equal("ArmIdErr", bad.AlarmInfo);
        }

        [Fact]
        public void MoveDrivesXAndEveryChannelZAndRefusesXOutOfRange()
        {
            MachineBase machine = Start();
            // Move(120, 50) puts X1 at 120 and every channel Z at 50; C1 and C4 are checked as the
            // two end channels.
            Assert.Equal(ResultType.Success, machine.Move(120f, 50f).Result);
            Assert.Equal(120f, Stand.Axis("X1").Position);
            Assert.Equal(50f, Tips.FindAxis("C1").Position);
            Assert.Equal(50f, Tips.FindAxis("C4").Position);
            // X 700 is refused with an alarm naming X1, and X1 stays at 120, so a refused move
            // does not partly run.
            HxResult bad = machine.Move(700f, 50f);
            Assert.Equal(ResultType.Fail, bad.Result);
            Assert.Contains("X1", bad.AlarmInfo);
            Assert.Equal(120f, Stand.Axis("X1").Position);
        }

        [Fact]
        public void MoveSafetyPositionGoesToTheArmsConfiguredPoint()
        {
            MachineBase machine = Start();
            // Arm 2's safety point sends X2 to 30 and GX to 40; these values come from the row
            // Start writes.
            Assert.Equal(ResultType.Success, machine.MoveSafetyPosition(2, true).Result);
            Assert.Equal(30f, Stand.Axis("X2").Position);
            Assert.Equal(40f, Stand.Axis("GX").Position);
        }

        [Fact]
        public void ADPCheckTipReadsTheTranslatedChannelAndRefusesAnUnknownArm()
        {
            MachineBase machine = Start();
            // Returns 0 when the check runs; the out flag reports whether the channel holds a tip,
            // false on a fresh machine.
            Assert.Equal(0, machine.ADPCheckTip(1, out bool none, new[] { 1 }));
            Assert.False(none);
            Tips.GetTip("C4").HasTip = true; // channel 1 is the head's fourth channel
            Assert.Equal(0, machine.ADPCheckTip(1, out bool mounted, new[] { 1 }));
            Assert.True(mounted);
            // Arm 3 returns -1, and the out value is discarded.
            Assert.Equal(-1, machine.ADPCheckTip(3, out bool _, new[] { 1 }));
        }

        [Fact]
        public void GripperRotatesAndMovesInY()
        {
            MachineBase machine = Start();
            // Steps are relative and forward is negative: forward 30 gives GR -30, then reverse 50
            // gives -30 + 50 = 20.
            Assert.Equal(ResultType.Success, machine.GripperRotateForward(30f, 1).Result);
            Assert.Equal(-30f, Grippers.FindAxis("GR").Position);
            Assert.Equal(ResultType.Success, machine.GripperRotateReverse(50f, 1).Result);
            Assert.Equal(20f, Grippers.FindAxis("GR").Position);
            // Y moves also add up: forward 20 then backward 5 leaves GY at 15.
            Assert.Equal(ResultType.Success, machine.GripperYMoveForward(20f, 1).Result);
            Assert.Equal(ResultType.Success, machine.GripperYMoveBackward(5f, 1).Result);
            Assert.Equal(15f, Stand.Axis("GY").Position);
        }

        [Fact]
        public void FFUSpeedFloodlightAndLampsSwitchTheirOutputs()
        {
            MachineBase machine = Start();
            // An argument of 1 switches an output on and 0 switches it off, as the lamp calls
            // below show.
            Assert.Equal(ResultType.Success, machine.FFU(1).Result);
            Assert.True(machine.FFUStatus);
            Assert.Equal(ResultType.Success, machine.FFUSpeed(60).Result);
            // FFUSpeed(60) is stored at index 1 of the ADPComp FFUSpeedPercent array.
            Assert.Equal(60, Stand.Comp<DriverManager.SupportsComp>("ADPComp").FFUSpeedPercent[1]);
            Assert.Equal(ResultType.Success, machine.Floodlight(1).Result);
            Assert.True(machine.FloodlightStatus);
            Assert.Equal(ResultType.Success, machine.SterilizingLamp(1).Result);
            Assert.True(machine.SterilizingLampStatus);
            Assert.Equal(ResultType.Success, machine.SterilizingLamp(0).Result);
            Assert.False(machine.SterilizingLampStatus);
        }

        [Fact]
        public void LoadTipMountsTheTranslatedChannelsAndRefusesMountedOnes()
        {
            MachineBase machine = Start(home: false);
            // LoadTipHeights carries one height per entry of SourceIDs; the tests keep both lists
            // the same length.
            var param = new LoadTipsMParamSH { EngineArmID = 1, SourceIDs = new[] { 1, 2 }, ValueGripperDeckZ = new[] { 9f, 9f, 9f },
                LoadTipHeights = new[] { 120f, 120f }, StackTipsHeight = 20f, TipType = 3, LoadTipZ = 100f, LoadTPosition = 150f };
            // Loading before Home returns alarm 54.
            Assert.Equal("54", machine.LoadTip(param).AlarmInfo); // not homed
            Assert.Equal(ResultType.Success, machine.Home(new HomeMParam()).Result);
            Assert.Equal(ResultType.Success, machine.LoadTip(param).Result);
            Assert.True(Tips.GetTip("C3").HasTip && Tips.GetTip("C4").HasTip); // channels 1, 2 are the head's 4, 3
            Assert.False(Tips.GetTip("C1").HasTip);
            // The loaded channel rests at StackTipsHeight 20 and X1 at LoadTPosition 150.
            Assert.Equal(20f, Tips.FindAxis("C4").Position);
            Assert.Equal(150f, Stand.Axis("X1").Position);
            // A second load of the same channels fails because their tips are already mounted.
            Assert.Equal(ResultType.Fail, machine.LoadTip(param).Result);
            param.SourceIDs = new[] { 1, 5 };
            // Channel 5 is past the head's four channels and gives alarm 309, even alongside a
            // valid channel 1.
            Assert.Equal("309", machine.LoadTip(param).AlarmInfo);
            param.SourceIDs = new[] { 6 };
            param.LoadTipHeights = new[] { 120f };
            Assert.Equal("309", machine.LoadTip(param).AlarmInfo); // not taken for channel 4
        }

        private static MachineBase StartWithTips()
        {
            MachineBase machine = Start();
            // Later tests rely on these two mounted tips; aspirating or mixing without them is
            // refused.
            Assert.Equal(ResultType.Success, machine.LoadTip(LoadParam(1, 2)).Result); // channels 1, 2 are the head's C4, C3
            return machine;
        }

        private static LoadTipsMParamSH LoadParam(params int[] channels) => new LoadTipsMParamSH { EngineArmID = 1, SourceIDs = channels,
            ValueGripperDeckZ = new[] { 9f, 9f, 9f }, LoadTipHeights = new[] { 120f, 120f }, StackTipsHeight = 20f, TipType = 3, LoadTipZ = 100f, LoadTPosition = 150f };

        /// <summary>
        /// Volumes pair with TipIDs in order, so 100 goes to channel 1 (C4) and 150 to channel 2
        /// (C3).
        /// </summary>
        private static AspirateMParamSH AspirateParam() => new AspirateMParamSH { ArmID = 1, StepID = 7, TipIDs = new[] { 1, 2 }, TipsSpacing = new[] { 9f, 9f, 9f },
            Volumes = new[] { 100f, 150f }, StartZ = new[] { 60f, 60f }, PositionX = 150f, PositionY = 90f, TopZ = 50f, BottomZ = 110f, LimitZ = 100f, ZMax = 20f,
            AspirateFlowRate = 100f, DispenseFlowRate = 100f, StopFlowRate = 50f, ZSpeed = 50f, ZRetractSpeed = 50f };

        [Fact]
        public void AspirateFillsTheTranslatedChannelsAndRefusesVolumesOfAnotherLength()
        {
            MachineBase machine = StartWithTips();
            AspirateMParamSH param = AspirateParam();
            param.Volumes = new[] { 100f };
            // One volume for two TipIDs gives this alarm, and C4 stays at 0, so nothing is
            // aspirated.
            Assert.Equal("AspirateParamPrefix670", machine.Aspirate(param).AlarmInfo);
            Assert.Equal(0f, Tips.GetTip("C4").Volume);
            Tips.FindAxis("C1").MoveTo(80); // an unused channel left low is raised to ZMax before the arm travels
            Assert.Equal(ResultType.Success, machine.Aspirate(AspirateParam()).Result);
            Assert.Equal(100f, Tips.GetTip("C4").Volume);
            Assert.Equal(150f, Tips.GetTip("C3").Volume);
            Assert.Equal(150f, Stand.Axis("X1").Position);
            // After the aspirate, C1 sits at ZMax 20 although it was not in TipIDs.
            Assert.Equal(20f, Tips.FindAxis("C1").Position);
        }

        [Fact]
        public void DispenseEmptiesItsChannelsByTheirVolumesAndRefusesALowSafeHeight()
        {
            MachineBase machine = StartWithTips();
            Assert.Equal(ResultType.Success, machine.Aspirate(AspirateParam()).Result);
            // Here tipIDs 3 and 4 match C3 and C4 by number, paired in order with the volumes: C3
            // goes 150 - 60 = 90 and C4 goes 100 - 80 = 20.
            var param = new DispenseMParamSH { armId = 1, tipIDs = new[] { 3, 4 }, tipSpacing = new[] { 9f, 9f, 9f }, dispenseVolume = new[] { 60f, 80f },
                dispenseHeights = new[] { 70f, 70f }, xPosition = 160f, yPosition = 90f, safeHeight = 80f, wellTopHeight = 50f, wellBottomHeight = 110f,
                limitHeight = 100f, dispenseVelocity = 100f, dispenseAcceleration = 100f, dispenseDeceleration = 100f, zDownVelocity = 50f, zUpVelocity = 50f };
            // A safe height of 80 is refused with safeHeightError, and the dispense then succeeds
            // at 20.
            Assert.Equal("safeHeightError", machine.Dispense(param).AlarmInfo);
            param.safeHeight = 20f;
            Assert.Equal(ResultType.Success, machine.Dispense(param).Result);
            Assert.Equal(90f, Tips.GetTip("C3").Volume);
            Assert.Equal(20f, Tips.GetTip("C4").Volume);
            Assert.Equal(160f, Stand.Axis("X1").Position);
            // A multi-point dispense splits the volume over its points; a mix after it, with
            // detection off, mixes at the given heights.
            param.dispenseVolume = new[] { 20f, 20f };
            param.multiPointDispense = true;
            param.multiPointCount = 2;
            param.multiPointXPercents = new[] { 0f, 0f };
            param.multiPointYPercents = new[] { 0, 0 };
            param.mixEnabled = true;
            param.mixVolume = 5f;
            param.mixCount = 1;
            param.mixStepCount = 1;
            param.mixAspirateModes = new[] { 0 };
            param.mixDispenseModes = new[] { 0 };
            param.mixAspirateOffsets = new[] { 0f };
            param.mixDispenseOffsets = new[] { 2f };
            param.mixAspirateVelocity = new[] { 50f };
            param.mixDispenseVelocity = new[] { 50f };
            param.mixAspirateXPercents = new[] { 0f };
            param.mixAspirateYPercents = new[] { 0f };
            param.mixDispenseXPercents = new[] { 0f };
            param.mixDispenseYPercents = new[] { 0f };
            // A further 20 from each channel gives C3 90 - 20 = 70 and C4 20 - 20 = 0. The mix of
            // 5 leaves no net change in either tip.
            Assert.Equal(ResultType.Success, machine.Dispense(param).Result);
            Assert.Equal(70f, Tips.GetTip("C3").Volume);
            Assert.Equal(0f, Tips.GetTip("C4").Volume);
        }

        [Fact]
        public void MixReturnsToTheSafeHeightAndRefusesChannelsWithoutTips()
        {
            MachineBase machine = Start();
            // Only the aspirate and dispense Z modes vary between calls; every other field stays
            // fixed.
            MixMParamSH MixParam(int aspirateZMode, int dispenseZMode) => new MixMParamSH { armId = 1, Channels = new[] { 3, 4 }, TipOffsets = new[] { 0f, 0f, 0f }, ZPositions = new[] { 80f, 80f }, SafeZ = 20f, MixZ = 90f,
                wellBottomzAxisVal = 110f, AirVolume = 10f, MixVolume = 100f, MixTimes = 2, StepCount = 1, AspirateZModes = new[] { aspirateZMode }, DispenseZModes = new[] { dispenseZMode },
                AspirateZDistances = new[] { 5f }, DispenseZDistances = new[] { 2f }, AspirateSpeeds = new[] { 100f }, DispenseSpeeds = new[] { 100f },
                ArmAspirateAmplitudes = new[] { 50f }, ArmDispenseAmplitudes = new[] { -50f }, TipAspirateAmplitudes = new[] { 0f }, TipDispenseAmplitudes = new[] { 0f },
                ShakeRange = 10f, PositionX = 150f, PositionY = 60f, TipCapacity = 1000f };
            // On a fresh machine with no tips, Mix fails with an alarm starting MachineBase_Mix1:.
            Assert.StartsWith("MachineBase_Mix1:", machine.Mix(MixParam(1, 2)).AlarmInfo);
            machine = StartWithTips();
            // With tips mounted, the mix ends with both channels at SafeZ 20, C3 empty and X1 at
            // PositionX 150.
            Assert.Equal(ResultType.Success, machine.Mix(MixParam(1, 2)).Result);
            Assert.Equal(20f, Tips.FindAxis("C3").Position);
            Assert.Equal(20f, Tips.FindAxis("C4").Position);
            Assert.Equal(0f, Tips.GetTip("C3").Volume);
            Assert.Equal(150f, Stand.Axis("X1").Position);
            // Mode 0 without liquid detection works from ZPositions (there are no liquid Zs).
            HxResult mode0 = machine.Mix(MixParam(0, 0));
            // A successful mix leaves AlarmInfo null rather than empty.
            Assert.Null(mode0.AlarmInfo);
            Assert.Equal(ResultType.Success, mode0.Result);
            Assert.Equal(20f, Tips.FindAxis("C3").Position);
        }

        private static GripTransportMParam PickParam() => new GripTransportMParam { ZUpPos = 10f, ZDownPos = 80f, PenetrateAngle = 60f, NozzleHeadHeight = 2f,
            NoPenetrateType = 1, GuanidineVolume = 5f, MoveSpeed = 50f, PlateType = "P1" };

        [Fact]
        public void PickClosesTheArmsGripperAtItsTakeStopAndRefusesALiftBelowTheDrop()
        {
            MachineBase machine = Start();
            GripTransportMParam param = PickParam();
            param.ZUpPos = 90f;
            // A ZUpPos of 90 above ZDownPos 80 is refused with this alarm before anything moves.
            Assert.Equal("Fail_抓取Z轴提升坐标大于放下坐标!", machine.Pick(param).AlarmInfo);
            Assert.Equal(ResultType.Success, machine.Pick(PickParam()).Result);
            Assert.True(Grippers.GetGripper("X1").IsHolding);
            Assert.Equal(41f, Grippers.FindAxis("R_G").Position); // take length 50 - tip offset 5 - 2 * nozzle head 2
            // After the pick, X2 rests at ZUpPos 10.
            Assert.Equal(10f, Stand.Axis("X2").Position);
            Assert.Equal("Fail_未检测到枪头!", machine.Pick(PickParam()).AlarmInfo); // the hand is no longer empty
        }

        [Fact]
        public void PlaceReleasesAtTheTargetAndRefusesAnEmptyHand()
        {
            MachineBase machine = Start();
            var param = new GripTransportMParam { fAxisMoveSpeed = 50f, fAxisXpulseValue = 200f, fAxisYpulseValue = 40f, fGripperAxisXpos = 30f,
                fZAxisPosition = 20f, fZAxisFinalHostPosition = 60f, fGripperOpeningDis = 5f, fPlaceDirection = 1 };
            // Place with nothing picked is refused with EngineTip_19.
            Assert.Equal("EngineTip_19", machine.Place(param).AlarmInfo);
            Assert.Equal(ResultType.Success, machine.Pick(PickParam()).Result);
            Assert.Equal(ResultType.Success, machine.Place(param).Result);
            Assert.False(Grippers.GetGripper("X1").IsHolding);
            // X1 ends at fAxisXpulseValue 200 and GY at fAxisYpulseValue 40.
            Assert.Equal(200f, Stand.Axis("X1").Position);
            Assert.Equal(40f, Stand.Axis("GY").Position);
        }

        [Fact]
        public void UnloadTipDropsTheTipsOfTheGivenChannelsAndRefusesChannelZero()
        {
            MachineBase machine = StartWithTips(); // tips on the head's C4, C3
            // ArmIds holds channel numbers despite its name; the 0 entry makes the first call
            // fail.
            var param = new UnloadTipsMParamSH { ArmId = 1, ArmIds = new[] { 0, 2 }, Immersion = 20f, ImmersionNum = 5, ImmersionVolume = new[] { 0f }, SafeVol = 50f,
                Volume = new[] { 9f, 9f, 9f }, Offset = new[] { 100f, 100f }, DistanceToSlot = 5f, isCheck = true,
                Location = new[] { new DriverLibrary.Point3D(180f, 90f, 100f), new DriverLibrary.Point3D(180f, 99f, 110f) } };
            // With channel 0 listed, the call returns this alarm and the mounted tips stay in
            // place.
            Assert.Equal("str_areYouWantToAddTipsOnTheDevice", machine.UnloadTip(param).AlarmInfo);
            Assert.True(Tips.GetTip("C4").HasTip);
            param.ArmIds = new[] { 1, 2 }; // grippers_ids: channels 1, 2 are the head's C4, C3
            Assert.Equal(ResultType.Success, machine.UnloadTip(param).Result);
            Assert.False(Tips.GetTip("C4").HasTip || Tips.GetTip("C3").HasTip);
            Assert.Equal(20f, Tips.FindAxis("C4").Position); // raised back to Immersion
            Assert.Equal(185f, Stand.Axis("X1").Position); // first location's X + DistanceToSlot
            // Channel 4 is the head's C1, which reaches the check's lift at X 190 as C2-C4 do.
            Assert.Equal(ResultType.Success, machine.LoadTip(LoadParam(1, 4)).Result);
            param.ArmIds = new[] { 1, 4 };
            // Both locations move to X 190 for this second unload.
            param.Location = new[] { new DriverLibrary.Point3D(190f, 90f, 100f), new DriverLibrary.Point3D(190f, 99f, 110f) };
            Assert.Equal(ResultType.Success, machine.UnloadTip(param).Result);
            Assert.False(Tips.GetTip("C4").HasTip || Tips.GetTip("C1").HasTip);
        }
    }
}
