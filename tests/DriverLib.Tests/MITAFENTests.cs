/*
 * Drives the MITAFEN model: Start creates MachineMITAFEN through reflection, brings it up, and
 * empties every tip. The tests then exercise tip handling, liquid jobs, both grippers,
 * shaker-gated Pick and Place, tube-cap opening and closing, Home, Shake, the switches and
 * Interrupt. Each test checks the result and the positions left on the simulated stand. Jobs read
 * stand state set earlier: the shaker angle from ShakerMove, jaw positions and holding flags, and
 * tip flags. Each test therefore sets that state directly or through an earlier job before making
 * the call under test.
 */
using DriverLib.Engine;
using Xunit;

namespace DriverLib.Tests
{
    /// <summary>Model MITAFEN: MachineMITAFEN created from its software number as MethodAction does.</summary>
    public class MITAFENTests
    {
        /// <summary>
        /// Tips component that holds channel P, the channel used by the tip and liquid jobs on arm
        /// 1.
        /// </summary>
        private static DriverManager.TipsComp Tips => Stand.Comp<DriverManager.TipsComp>("TipsMotionCard");
        /// <summary>
        /// Second gripper component. Gripper number 2 drives its GJ, GR2 and TH axes, and it also
        /// holds the TubeZ2 cap gripper.
        /// </summary>
        private static DriverManager.GrippersComp Gripper2 => Stand.Comp<DriverManager.GrippersComp>("Gripper2");

        /// <summary>
        /// Writes the MITAFEN software row and then creates the machine by type name from the
        /// DriverLib assembly. It initializes and connects the machine and homes it unless home is
        /// false, which lets a test check refusal before Home. Tip flags and volumes are cleared
        /// after Home, so every test starts with no tip on any channel.
        /// </summary>
        private static MachineBase Start(bool home = true)
        {
            SoftwareRow.Write("Engine.MachineMITAFEN", "MITAFEN");
            var machine = (MachineBase)System.Reflection.Assembly.Load("DriverLib").CreateInstance("DriverLib.Engine.MachineMITAFEN");
            Assert.Equal(ResultType.Success, machine.Initialize().Result);
            Assert.Equal(ResultType.Success, machine.Connect().Result);
            if (home) Assert.Equal(ResultType.Success, machine.Home(new HomeMParam()).Result);
            foreach (var tip in Tips.Tips) { tip.HasTip = false; tip.Volume = 0; }
            return machine;
        }

        /// <summary>
        /// startZ becomes basezAxisVal, the height Z returns to, and loadZ becomes zAxisVal, the
        /// press height. A startZ above loadZ, as in (80, 60), is refused.
        /// </summary>
        private static LoadTipsMParam Load(float startZ, float loadZ)
            => new LoadTipsMParam { armId = 1, xAxisVal = 100, yAxisVal = 120, basezAxisVal = startZ, zAxisVal = loadZ };

        [Fact]
        public void LoadTipPressesATipOnAndRefusesBeforeHomeBadHeightsOrATipAlreadyOn()
        {
            // An un-homed machine refuses LoadTip before anything else is checked.
            Assert.Equal("GetNotGoHomeAlarmInfo", Start(home: false).LoadTip(Load(20, 60)).AlarmInfo);
            MachineBase machine = Start();
            // Base height 80 above the load height 60 gives this parameter alarm.
            Assert.Equal("GetParamErrorLZInfo PullUpHeight > ContactInTipMemHeight", machine.LoadTip(Load(80, 60)).AlarmInfo);
            Assert.Equal(ResultType.Success, machine.LoadTip(Load(20, 60)).Result);
            Assert.True(Tips.GetTip("P").HasTip);
            // After loading, Z is back at basezAxisVal 20. ADPCheckTip returns 0 and reports
            // through exist that a tip is present.
            Assert.Equal(20f, Stand.Axis("Z").Position);
            Assert.Equal(0, machine.ADPCheckTip(1, out bool exist, new[] { 1 }));
            Assert.True(exist);
            // A second load on channel P, which already has a tip, is refused.
            Assert.Equal("GetCheckTipStateErrorInfo", machine.LoadTip(Load(20, 60)).AlarmInfo);
        }

        [Fact]
        public void UnloadTipStripsTheTipAtTheGivenPointAndRefusesAnUnknownArm()
        {
            MachineBase machine = Start();
            Tips.GetTip("P").HasTip = true;
            // Strips at X 300, Y 50; Z ends at zAxisVal 40 rather than rising back to
            // basezAxisVal.
            var param = new UnloadTipsMParam { armId = 1, xAxisVal = 300, yAxisVal = 50, basezAxisVal = 10, zAxisVal = 40 };
            Assert.Equal(ResultType.Success, machine.UnloadTip(param).Result);
            Assert.False(Tips.GetTip("P").HasTip);
            Assert.Equal(300f, Stand.Axis("X").Position);
            Assert.Equal(40f, Stand.Axis("Z").Position);
            // Arm 3 does not exist on this model, so UnloadTip reports ArmNotFound.
            param.armId = 3;
            Assert.Equal("ArmNotFound", machine.UnloadTip(param).AlarmInfo);
        }

        [Fact]
        public void ADPUnloadTipStripsTheArmsTip()
        {
            MachineBase machine = Start();
            Tips.GetTip("P").HasTip = true;
            // ADPUnloadTip clears arm 1's channel 1, and ADPCheckTip then reports no tip.
            Assert.Equal(ResultType.Success, machine.ADPUnloadTip(1, new[] { 1 }).Result);
            Assert.Equal(0, machine.ADPCheckTip(1, out bool exist, new[] { 1 }));
            Assert.False(exist);
            // For unknown arm 9, ADPCheckTip returns -1.
            Assert.Equal(-1, machine.ADPCheckTip(9, out bool none, new[] { 1 }));
        }

        [Fact]
        public void MixStrokesBetweenItsLayersAndRefusesWithoutATipOrWithABadLayer()
        {
            MachineBase machine = Start();
            // Mixes twice with 50 volume between well heights 30 and bottom 45. Aspirate layer 2
            // and dispense layer 1 choose the heights, offset by their distances.
            var mix = new MixMParam
            {
                armId = 1, xAxisVal = 50, yAxisVal = 100, basezAxisVal = 20, wellzAxisVal = 30, wellBottomzAxisVal = 45,
                mixvolume = 50, mixCount = 2, mixAspiratePositionValue = 2, mixAspirateDistance = 5,
                mixDispensePositionValue = 1, mixDispenseDistance = 2
            };
            // With no tip on P, Mix is refused with code 7068.
            Assert.Equal("7068", machine.Mix(mix).AlarmInfo);
            Tips.GetTip("P").HasTip = true;
            Assert.Equal(ResultType.Success, machine.Mix(mix).Result);
            // A full mix dispenses what it aspirates, so P stays at 0. Z ends back at basezAxisVal
            // 20.
            Assert.Equal(0f, Tips.GetTip("P").Volume);
            Assert.Equal(20f, Stand.Axis("Z").Position);
            Assert.Equal(50f, Stand.Axis("XS").Position);
            // The air drawn before the descent is blown out once, so the 20 the tip held stays in it.
            Tips.GetTip("P").Volume = 20;
            mix.beforeAirpAxisVal = 5;
            Assert.Equal(ResultType.Success, machine.Mix(mix).Result);
            Assert.Equal(20f, Tips.GetTip("P").Volume);
            // Aspirate layer 3 is not accepted and gives code 3449.
            mix.mixAspiratePositionValue = 3;
            Assert.Equal("3449", machine.Mix(mix).AlarmInfo);
        }

        [Fact]
        public void GripperJobsMoveTheGrippersAxesAndRefuseAnUnknownArm()
        {
            MachineBase machine = Start();
            // Stores the current jaw and Y2 positions so the moves below are checked relative to
            // them.
            float jaw = Gripper2.FindAxis("GJ").Position, y = Stand.Axis("Y2").Position;
            Assert.Equal(ResultType.Success, machine.GripperOpen(10, 2).Result);
            Assert.Equal(ResultType.Success, machine.GripperClose(4, 2).Result);
            // Opening 10 and then closing 4 on gripper 2 nets +6 on GJ.
            Assert.Equal(jaw + 6, Gripper2.FindAxis("GJ").Position);
            // Rotations add up on the rotate axis.
            float turn = Gripper2.FindAxis("GR2").Position;
            Assert.Equal(ResultType.Success, machine.GripperRotateForward(30, 2).Result);
            Assert.Equal(ResultType.Success, machine.GripperRotateForward(30, 2).Result);
            Assert.Equal(turn + 60, Gripper2.FindAxis("GR2").Position);
            Assert.Equal(ResultType.Success, machine.GripperRotateReverse(10, 2).Result);
            Assert.Equal(turn + 50, Gripper2.FindAxis("GR2").Position);
            // Y forward 15 and then backward 5 nets +10 on Y2.
            Assert.Equal(ResultType.Success, machine.GripperYMoveForward(15, 2).Result);
            Assert.Equal(ResultType.Success, machine.GripperYMoveBackward(5, 2).Result);
            Assert.Equal(y + 10, Stand.Axis("Y2").Position);
            Assert.Equal(ResultType.Success, machine.GripperZDown(5, 2).Result);
            Assert.Equal(ResultType.Success, machine.GripperZUp(5, 2).Result);
            // The Z moves leave the rotate axis unchanged at +50.
            Assert.Equal(turn + 50, Gripper2.FindAxis("GR2").Position);
            // Gripper 7 has no axis set. Opening gripper 2 by 500 fails.
            Assert.Equal("AxisSetIsNullInformationStr", machine.GripperOpen(10, 7).AlarmInfo);
            Assert.Equal(ResultType.Fail, machine.GripperOpen(500, 2).Result);
        }

        [Fact]
        public void GripperHomesBringTheirAxesToZero()
        {
            MachineBase machine = Start();
            machine.GripperOpen(10, 2);
            machine.GripperRotateForward(30, 2);
            // GrabHome zeroes GJ and RotateHome zeroes GR2, even after the open and the turn.
            // GripperHome leaves TH marked homed.
            Assert.Equal(ResultType.Success, machine.GripperGrabHome(2).Result);
            Assert.Equal(0f, Gripper2.FindAxis("GJ").Position);
            Assert.Equal(ResultType.Success, machine.GripperRotateHome(2).Result);
            Assert.Equal(0f, Gripper2.FindAxis("GR2").Position);
            Assert.Equal(ResultType.Success, machine.GripperHome(2).Result);
            Assert.True(Gripper2.FindAxis("TH").IsHomed);
        }

        [Fact]
        public void AspirateDrawsAirAndSampleIntoTheArmsTipAndRefusesANegativeVolume()
        {
            MachineBase machine = Start();
            Assert.Equal(ResultType.Success, machine.LoadTip(Load(20, 60)).Result);
            // Arm 1 aspirates with a tip loaded first: 100 of sample after 10 of before-air, with
            // a wall knock of 2 in direction 1.
            var param = new AspirateMParam { armId = 1, xAxisVal = 50, yAxisVal = 100, basezAxisVal = 20, zAxisVal = 40, pAxisVal = 100,
                aspirateSpeed = 10, aspirateAcceleration = 10, aspirateDeceleration = 10, aspirateEnterSpeed = 20, aspirateOutSpeed = 40,
                isBeforeAir = true, beforeAirpAxisVal = 10, isKnockWall = true, knockDirection = 1, knockSpeed = 20, knockWellxOryAxisVal = 2 };
            Assert.Equal(ResultType.Success, machine.Aspirate(param).Result);
            Assert.Equal(50f, Stand.Axis("X").Position);
            Assert.Equal(20f, Stand.Axis("Z").Position);
            // The tip holds 10 + 100 = 110, X is at 50, and Z is back at basezAxisVal 20.
            Assert.Equal(110f, Tips.GetTip("P").Volume);
            param.pAxisVal = -5;
            // A pAxisVal below zero is refused with this alarm text.
            Assert.Equal("吸液参数不可小于0！", machine.Aspirate(param).AlarmInfo);
        }

        [Fact]
        public void DispenseGivesBackUpToWhatThePumpHoldsWhereverThePlateXStands()
        {
            MachineBase machine = Start();
            Tips.GetTip("P").HasTip = true;
            Tips.GetTip("P").Volume = 150;
            // Sets pump P to 150 to match the 150 held in the tip, with X standing at 20.
            Assert.True(Stand.Axis("X").MoveTo(20) && Stand.Axis("P").MoveTo(150));
            var param = new DispenseMParam { armId = 1, xAxisVal = 30, yAxisVal = 100, zAxisVal = 40, basezAxisVal = 20, pAxisVal = 60,
                dispenseSpeed = 10, dispenseEnterSpeed = 20, dispenseOutSpeed = 40, PitchOffVolume = 2, PitchOffSpeed = 5 };
            // Dispenses 60 at X 30 and then 60 at X 150, which leaves 150 - 120 = 30. A third 60
            // would exceed what remains, so it fails.
            Assert.Equal(ResultType.Success, machine.Dispense(param).Result);
            param.xAxisVal = 150;
            Assert.Equal(ResultType.Success, machine.Dispense(param).Result);
            Assert.Equal(30f, Tips.GetTip("P").Volume);
            Assert.Equal(20f, Stand.Axis("Z").Position);
            Assert.Equal("LiquidLevelOutOfRangeMessage5278", machine.Dispense(param).AlarmInfo);
        }

        [Fact]
        public void FFUFloodlightAndSterilizingLampStatusFollowTheirSwitch()
        {
            MachineBase machine = Start();
            // Value 1 switches each device on and 0 switches it off, and the status properties
            // follow.
            Assert.Equal(ResultType.Success, machine.FFU(1).Result);
            Assert.Equal(ResultType.Success, machine.Floodlight(1).Result);
            Assert.Equal(ResultType.Success, machine.SterilizingLamp(1).Result);
            Assert.True(machine.FFUStatus && machine.FloodlightStatus && machine.SterilizingLampStatus);
            Assert.False(machine.SterilizingLamp2Status);
            // A second argument of 2 drives the second sterilizing lamp, whose status is separate
            // from the first.
            Assert.Equal(ResultType.Success, machine.SterilizingLamp(1, 2).Result);
            Assert.True(machine.SterilizingLamp2Status);
            machine.FFU(0); machine.Floodlight(0); machine.SterilizingLamp(0);
            Assert.False(machine.FFUStatus || machine.FloodlightStatus || machine.SterilizingLampStatus);
        }

        /// <summary>
        /// First gripper component, holding the gm plate jaw and the tg tube jaw used by Pick,
        /// Place and the cap jobs.
        /// </summary>
        private static DriverManager.GrippersComp Gripper => Stand.Comp<DriverManager.GrippersComp>("Gripper");

        /// <summary>
        /// positionGripper sets position_Gripper, the stroke that Place range-checks against the
        /// held jaw position. Place ends with ModuleGrip at its zPos.
        /// </summary>
        private static GripTransportMParam_MITAFEN PlaceParam(float positionGripper) => new GripTransportMParam_MITAFEN
        {
            position_Gripper = positionGripper, eatVal = 2, xPos_eat = 50, xPos = 120, yPos = 100, zPos = 150, gripPos = 15, axisSpeed_Global = 80, speed_terrace = 50
        };

        /// <summary>
        /// A 50-wide part at X 100 with squeeze 2. After a successful Pick, ModuleGrip stands at 40
        /// and xTbm at 100.
        /// </summary>
        private static GripTransportMParam PickParam => new GripTransportMParam { xAxisVal = 100, yAxisVal = 150, zAxisVal = 120, basezAxisVal = 40, objectWidth = 50, squeezeVal = 2, spreadVal = 20, gripSpeed = 50 };

        [Fact]
        public void PickClosesTheRightJawOnThePartOnlyOnceTheShakerStandsInPickPosition()
        {
            MachineBase machine = Start();
            // The gm jaw starts closed at 0 and empty, and the shaker has not been moved to its
            // pick angle.
            Gripper.GetGripper("gm").IsHolding = false;
            Assert.True(Gripper.FindAxis("gm").MoveTo(0));
            Assert.Equal("Can't pick because position relative to back Gripper !", machine.Pick(PickParam).AlarmInfo);
            // ShakerMove to angle 0 at speed 50 puts the shaker in pick position. The same Pick
            // then succeeds.
            Assert.Equal(ResultType.Success, machine.ShakerMove(0, 50).Result);
            Assert.Equal(ResultType.Success, machine.Pick(PickParam).Result);
            // Closed at part size - jaw opening at home - 2 x squeeze: 50 - 30 - 4.
            Assert.Equal(16f, Gripper.FindAxis("gm").Position);
            Assert.True(Gripper.GetGripper("gm").IsHolding);
            Assert.Equal(40f, Stand.Axis("ModuleGrip").Position);
            Assert.Equal(100f, Stand.Axis("xTbm").Position);
        }

        [Fact]
        public void PlaceAfterAPickOpensTheJawPastTheHeldPositionAndRefusesAStrokeOutOfRange()
        {
            MachineBase machine = Start();
            Gripper.GetGripper("gm").IsHolding = false;
            // The shaker goes to angle 0 and a Pick is made, so Place runs against a held part.
            Assert.Equal(ResultType.Success, machine.ShakerMove(0, 50).Result);
            Assert.Equal(ResultType.Success, machine.Pick(PickParam).Result);
            // Stroke 20 - 60 + 4 is below zero.
            Assert.Equal("Input position_Gripper [not] in range.", machine.Place(PlaceParam(20)).AlarmInfo);
            // Grip position 0 closes the holding jaw to its end first: the part stays in it.
            var place = PlaceParam(50);
            place.gripPos = 0;
            // The jaw ends at 24, the gripper no longer reports holding, and ModuleGrip has risen
            // to 50.
            Assert.Equal(ResultType.Success, machine.Place(place).Result);
            Assert.Equal(24f, Gripper.FindAxis("gm").Position);
            Assert.False(Gripper.GetGripper("gm").IsHolding);
            Assert.Equal(50f, Stand.Axis("ModuleGrip").Position);
        }

        [Fact]
        public void AFailedShakerMoveLeavesTheShakerOutOfPickPositionForPlace()
        {
            MachineBase machine = Start();
            // The holding flag is set by hand so that Place can only fail on the shaker check.
            Gripper.GetGripper("gm").IsHolding = true;
            Assert.Equal(ResultType.Success, machine.ShakerMove(30, 50).Result);
            Assert.Equal(30f, Stand.Axis("shaker").Position);
            // The move to 120 fails and the shaker stays at 30.
            Assert.Equal("Shaker move to angle failed,Action have during!", machine.ShakerMove(120, 50).AlarmInfo);
            // Place then refuses, because the shaker is not in pick position.
            Assert.StartsWith("The Py or Pz position must greater than 130", machine.Place(PlaceParam(50)).AlarmInfo);
        }

        [Fact]
        public void AddLiquidRunsEachPumpOnceAtItsStopAndRefusesMorePointsThanPumps()
        {
            MachineBase machine = Start();
            // Stores the three pump axes so each can be checked for a single move of 150.
            float p1 = Stand.Axis("1").Position, p2 = Stand.Axis("2").Position, p3 = Stand.Axis("3").Position;
            // The first two points lie within 1 of each other, so the head stops twice: pumps 1 and 2 at (100, 50), pump 3 at (200, 80).
            var param = new AddLiquidMParamSH { armId = 1, xAxisVal = new[] { 100f, 100.5f, 200f }, yAxisVal = new[] { 50f, 50.4f, 80f }, channelId = new[] { 1, 2, 3 }, speed = 150 };
            Assert.Equal(ResultType.Success, machine.AddLiquid(param).Result);
            Assert.Equal(new[] { p1 + 150, p2 + 150, p3 + 150 }, new[] { Stand.Axis("1").Position, Stand.Axis("2").Position, Stand.Axis("3").Position });
            // The head ends at the last stop, (200, 80).
            Assert.Equal(200f, Stand.Axis("X").Position);
            Assert.Equal(80f, Stand.Axis("Y").Position);
            // Four points for three channels are refused with this alarm text.
            param.xAxisVal = new[] { 100f, 120f, 140f, 160f };
            Assert.Equal("xunifanyi.com|25545", machine.AddLiquid(param).AlarmInfo);
        }

        [Fact]
        public void OpenTubeCapHoldsTheTubeAndDropsTheCapAndRefusesACapGripperAwayFromTheSameSlot()
        {
            MachineBase machine = Start();
            // The cap gripper TubeZ2 on the second component. Both it and the tg tube jaw start
            // empty.
            var cap = Stand.Comp<DriverManager.GrippersComp>("Gripper2").GetGripper("TubeZ2");
            cap.IsHolding = Gripper.GetGripper("tg").IsHolding = false;
            ScrewTubeCapMParam Param(int slot) => new ScrewTubeCapMParam { xAxisVal = 100, yAxisVal = 120, zAxisVal = 100, basezAxisVal = 20, x2AxisVal = 50, y2AxisVal = 40,
                slotNo = slot, tubeDiameter = 16, capDiameter = 20, tubePushDistance = 1, tubeExpandDistance = 2, capPushDistance = 1, capExpandDistance = 2,
                capScrewSpeed = 50, capScrewAngle = new[] { 360f, 360f }, tubeScrewPitch = 2 };
            // Slot 0 is where the cap gripper last went (none yet), so its X must already be within half a cap of X2.
            Assert.True(Stand.Axis("CX").MoveTo(0));
            // With CX at 0 and X2 at 50, slot 0 is refused with this alarm text.
            Assert.Equal("夹爪位置异常: X2", machine.OpenTubeCap(Param(0)).AlarmInfo);
            // Slot 1 is not held to the CX check and runs to the end.
            Assert.Equal(ResultType.Success, machine.OpenTubeCap(Param(1)).Result);
            // The tube point is shifted by the cap gripper's offset (2, 1); the tube jaw closes at 16 - 10 - 2 x 1.
            Assert.Equal(102f, Stand.Axis("X").Position);
            Assert.Equal(121f, Stand.Axis("Y").Position);
            Assert.Equal(4f, Gripper.FindAxis("tg").Position);
            // The tube jaw holds the tube, the cap gripper ends empty, and Z is back at
            // basezAxisVal 20.
            Assert.True(Gripper.GetGripper("tg").IsHolding);
            Assert.False(cap.IsHolding);
            Assert.Equal(20f, Stand.Axis("Z").Position);
        }

        [Fact]
        public void CloseTubeCapScrewsTheHeldCapOnAndReleasesBothOrRefusesWithoutATube()
        {
            MachineBase machine = Start();
            var cap = Stand.Comp<DriverManager.GrippersComp>("Gripper2").GetGripper("TubeZ2");
            cap.IsHolding = false;
            // The cap jaw starts at 0 and empty, the same state OpenTubeCap leaves it in.
            Assert.True(Stand.Comp<DriverManager.GrippersComp>("Gripper2").FindAxis("TubeZ2").MoveTo(0));
            var param = new ScrewTubeCapMParam { xAxisVal = 100, yAxisVal = 120, zAxisVal = 100, basezAxisVal = 20, x2AxisVal = 60, y2AxisVal = 40,
                slotNo = 2, tubeDiameter = 16, capDiameter = 20, tubePushDistance = 1, tubeExpandDistance = 2, capPushDistance = 1, capExpandDistance = 2,
                capScrewSpeed = 50, capScrewAngle = new[] { 30f, 30f }, tubeScrewPitch = 2 };
            Gripper.GetGripper("tg").IsHolding = false;
            // With no tube held in tg, CloseTubeCap is refused, and the alarm names the jaw.
            Assert.Equal("CHECK_OBJECT_IN_HAND_FAILED tg", machine.CloseTubeCap(param).AlarmInfo);
            // The tube jaw is set to 4 and holding, the state OpenTubeCap leaves it in.
            Assert.True(Gripper.FindAxis("tg").MoveTo(4));
            Gripper.GetGripper("tg").IsHolding = true;
            Assert.Equal(ResultType.Success, machine.CloseTubeCap(param).Result);
            // Both grippers let go at the end: the cap jaw back at 0, the tube jaw open at 16 - 10 + 2 x 2.
            Assert.Equal(0f, Stand.Comp<DriverManager.GrippersComp>("Gripper2").FindAxis("TubeZ2").Position);
            Assert.False(cap.IsHolding);
            Assert.Equal(10f, Gripper.FindAxis("tg").Position);
            Assert.False(Gripper.GetGripper("tg").IsHolding);
            Assert.Equal(20f, Stand.Axis("Z").Position);
            // CX ends at x2AxisVal 60.
            Assert.Equal(60f, Stand.Axis("CX").Position);
            // Two full turns at pitch 2 start Z only 4 above CapZ, and the second turn goes on the way the first went.
            machine = Start();
            Assert.True(Gripper.FindAxis("tg").MoveTo(4));
            Gripper.GetGripper("tg").IsHolding = true;
            float turn = Gripper.FindAxis("tr").Position;
            param.capScrewAngle = new[] { 360f, 360f };
            Assert.Equal(ResultType.Success, machine.CloseTubeCap(param).Result);
            // Two turns of 360 drive tr 720 in the negative direction.
            Assert.Equal(turn - 720f, Gripper.FindAxis("tr").Position);
        }

        [Fact]
        public void HomeParksTheGantryZAtItsSafeHeightsEjectsTheTipsAndRefusesWithoutItsGripperUnits()
        {
            // Removes the first grip unit of Gripper2 so Home refuses. The finally block puts it
            // back, so the next Home and later tests see the full set.
            MachineBase machine = Start();
            Tips.GetTip("P").HasTip = true;
            var units = Stand.Comp<DriverManager.GrippersComp>("Gripper2").GripUnits;
            var grip1 = units[0];
            units.RemoveAt(0);
            try { Assert.Equal("NOT_F_GRIPPER_ARMS", machine.Home(new HomeMParam()).AlarmInfo); }
            finally { units.Insert(0, grip1); }
            Assert.Equal(ResultType.Success, machine.Home(new HomeMParam()).Result);
            // Home parks Z1 at 10 and Z2 at 15 and ejects the tip on P.
            Assert.Equal(10f, Stand.Axis("Z1").Position);
            Assert.Equal(15f, Stand.Axis("Z2").Position);
            Assert.False(Tips.GetTip("P").HasTip);
            bool grip = false, relax = true;
            // After Home, the booster grip output reads on and the relax output reads off.
            Stand.Comp<DriverManager.AxesComp>("MotionCard").GetDO(DOMDefine.DIO_BoosterGripState, ref grip);
            Stand.Comp<DriverManager.AxesComp>("MotionCard").GetDO(DOMDefine.DIO_BoosterRelaxState, ref relax);
            Assert.True(grip && !relax);
        }

        [Fact]
        public void ShakeRunsOnceTheShakerIsFreeAndRefusesAZeroSpeed()
        {
            MachineBase machine = Start();
            // Speed 0 is refused. Two runs back to back then both succeed.
            Assert.Equal("Invalid args speed, time", machine.Shake(0, 3).AlarmInfo);
            Assert.Equal(ResultType.Success, machine.Shake(50, 3).Result);
            Assert.Equal(ResultType.Success, machine.Shake(50, 3).Result);
        }

        [Fact]
        public void InterruptWithNothingRunningSucceedsAtOnce()
        {
            MachineBase machine = Start();
            // With no job running, a Stop interrupt succeeds without waiting.
            Assert.Equal(ResultType.Success, machine.Interrupt((int)InterruptCammand.Stop, false, 1).Result);
        }
    }
}
