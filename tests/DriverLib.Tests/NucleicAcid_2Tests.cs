/*
 * Drives model NucleicAcid_2, whose jobs take lists of channels, through the same join,
 * Initialize, Connect and Home sequence as the other model tests. Each test checks a job's Result,
 * AlarmInfo or Details, and the positions, tips, volumes and grippers read back through Stand.
 * Most job parameters are parsed from relaxed JSON by P. JsonConvert.PopulateObject layers the
 * mixing fields onto a fresh copy when a test needs the mix variant. Tip and volume state lives in
 * the shared component registry, so StartWithTips clears every tip before loading channels 1 and
 * 2. The volume assertions then trace what earlier calls in the same test drew or gave back.
 */
using System.Collections.Generic;
using DriverLib.Engine;
using DriverManager;
using Newtonsoft.Json;
using Xunit;

namespace DriverLib.Tests
{
    /// <summary>Model NucleicAcid_2, joined through MethodAction as the host does.</summary>
    public class NucleicAcid_2Tests
    {
        /// <summary>
        /// Same order as model 1: Join rebuilds MethodAction for the NucleicAcid_2 row, and
        /// Initialize and Connect must succeed. Home is skipped only when a test wants the unhomed
        /// alarm.
        /// </summary>
        private static MachineBase Start(bool home = true)
        {
            MachineBase machine = SoftwareRow.Join("Engine.MachineNucleicAcid_2", "NucleicAcid_2");
            Assert.Equal(ResultType.Success, machine.Initialize().Result);
            Assert.Equal(ResultType.Success, machine.Connect().Result);
            if (home) Assert.Equal(ResultType.Success, machine.Home(new HomeMParam()).Result);
            return machine;
        }

        [Fact]
        public void MethodActionCreatesTheModelAndHomeHomesTheRailAndChannels()
        {
            MachineBase machine = Start();
            Assert.Equal(typeof(MachineNucleicAcid_2), machine.GetType());
            Assert.True(Stand.Axis("RZ").IsHomed);
            // Home reaches the channel axes too; tip2 lives in the tips component, not in the
            // motion card that Stand.Axis reads.
            Assert.True(Stand.Comp<TipsComp>("TipsMotionCard").FindAxis("tip2").IsHomed);
        }

        [Fact]
        public void HomeZHomesAnArmAndRejectsAnUnknownOne()
        {
            MachineBase machine = Start();
            Assert.Equal(ResultType.Success, machine.HomeZ(1).Result);
            // This model reports an unknown arm as armIdError, not with the alarm the other model
            // uses.
            Assert.Equal("armIdError", machine.HomeZ(9).AlarmInfo);
        }

        [Fact]
        public void MoveDrivesTheFirstArmInsideItsRange()
        {
            MachineBase machine = Start();
            // X1 takes the first argument directly, 120 here.
            Assert.Equal(ResultType.Success, machine.Move(120, 80).Result);
            Assert.Equal(120f, Stand.Axis("X1").Position);
            // 900 is outside the first arm's X range, so the move fails.
            Assert.Equal(ResultType.Fail, machine.Move(900, 80).Result);
        }

        [Fact]
        public void GripperYMovesForwardAndBackBy()
        {
            MachineBase machine = Start();
            // Moves are relative to the homed 0: forward 5 reaches 5, and backward 5 returns to 0.
            Assert.Equal(ResultType.Success, machine.GripperYMoveForward(5, 1).Result);
            Assert.Equal(5f, Stand.Axis("GY").Position);
            Assert.Equal(ResultType.Success, machine.GripperYMoveBackward(5, 1).Result);
            Assert.Equal(0f, Stand.Axis("GY").Position);
        }

        [Fact]
        public void AdpHomesAndUnloadTipRunAndTheAlarmResetsAreNotSupported()
        {
            MachineBase machine = Start();
            Assert.Equal(ResultType.Success, machine.ADPYHome(1, new[] { 1, 2 }).Result);
            Assert.Equal(ResultType.Success, machine.ADPZHome(1, new[] { 1, 2 }).Result);
            Assert.Equal(ResultType.Success, machine.ADPSHome(1, new[] { 1, 2 }).Result);
            Assert.Equal(ResultType.Success, machine.ADPUnloadTip(1, new[] { 1, 2 }).Result);
            // The Z alarm reset is declared on MachineBase, but this model answers it with
            // InfoNotSupport.
            Assert.Equal("InfoNotSupport", machine.ADPZAlarmReset(1, new[] { 1 }).AlarmInfo);
        }

        [Fact]
        public void ADPCheckTipNeedsChannels()
        {
            MachineBase machine = Start();
            Assert.Equal(0, machine.ADPCheckTip(1, out bool _, new[] { 1, 2 }));
            // With no channel list the check returns -1; with channels 1 and 2 it returns 0.
            Assert.Equal(-1, machine.ADPCheckTip(1, out bool _, null));
        }

        [Fact]
        public void FfuFloodlightAndLampSwitchTheirOutputs()
        {
            MachineBase machine = Start();
            Assert.Equal(ResultType.Success, machine.FFU(1).Result);
            Assert.True(machine.FFUStatus);
            Assert.Equal(ResultType.Success, machine.FFUSpeed(60).Result);
            Assert.Equal(ResultType.Success, machine.Floodlight(1, 1).Result);
            Assert.True(machine.FloodlightStatus);
            Assert.Equal(ResultType.Success, machine.SterilizingLamp(1, 1).Result);
            Assert.True(machine.SterilizingLampStatus);
        }

        /// <summary>
        /// Json.NET's reader accepts the unquoted property names and single-quoted strings used in
        /// these literals.
        /// </summary>
        private static T P<T>(string json) => JsonConvert.DeserializeObject<T>(json);
        /// <summary>
        /// Both are looked up in the registry on every access, like Stand itself.
        /// </summary>
        private static TipsComp Tips => Stand.Comp<TipsComp>("TipsMotionCard");
        private static GrippersComp Grippers => Stand.Comp<GrippersComp>("Gripper");

        /// <summary>
        /// Loads channels 1 and 2 at Z 120 and leaves them at TarZ 20. S1, named in TipsComponents,
        /// is the gripper the pick and place test later reads. Each access parses a new object.
        /// </summary>
        private static LoadTipsMParamSH Load => P<LoadTipsMParamSH>("{armId:1,TipIndexs:[1,2],TipZMoveTo:[120,120],TarZ:20,TipSeparationDistances:[9,9,9],DirectAndSpacing:9,StartX:100," +
            "TipsComponents:[{TipGroupYName:'Y1',TipGroupZName:'Z1',TipRGripperName:'S1'}]}");

        /// <summary>Homed, with tips on channels 1 and 2 only.</summary>
        private static MachineBase StartWithTips()
        {
            MachineBase machine = Start();
            // Clearing HasTip and Volume on every tip keeps tips or liquid left by an earlier test
            // from tripping CheckTipMound or skewing the volume checks.
            Tips.Tips.ForEach(t => { t.HasTip = false; t.Volume = 0; });
            Assert.Equal(ResultType.Success, machine.LoadTip(Load).Result);
            return machine;
        }

        [Fact]
        public void LoadTipMountsTheAskedChannelsAndRefusesChannelsThatHoldTips()
        {
            MachineBase machine = StartWithTips();
            Assert.True(Tips.GetTip("tip2").HasTip);
            Assert.False(Tips.GetTip("tip3").HasTip);
            // tip1 rests at TarZ 20 after the load, while tip3 was not in TipIndexs and stays
            // empty.
            Assert.Equal(20f, Tips.FindAxis("tip1").Position);
            // Repeating the load while channels 1 and 2 still hold tips is refused with
            // CheckTipMound.
            Assert.Equal("CheckTipMound", machine.LoadTip(Load).AlarmInfo);
        }

        [Fact]
        public void UnloadTipDropsTheTipsAtTheGivenX()
        {
            MachineBase machine = StartWithTips();
            // Drops the tips of channels 1 and 2 at xPos 300.
            var param = P<UnloadTipsMParamSH>("{armId:1,tipIndexs:[1,2],xPos:300,yPos:100,tipAfterPositions:[120,120],safeZPos:20,tipSpacings:[9,9,9]}");
            Assert.Equal(ResultType.Success, machine.UnloadTip(param).Result);
            Assert.False(Tips.GetTip("tip1").HasTip);
            Assert.Equal(300f, Stand.Axis("X1").Position);
        }

        /// <summary>
        /// Draws 100 into each of channels 1 and 2 at Z 120, with Z 20 as the travel height. Each
        /// access parses a fresh object, so tests can change a copy.
        /// </summary>
        private static AspirateMParamSH Aspirate => P<AspirateMParamSH>("{CollectionId:1,TipsIndex:[1,2],TipSpacing:[9,9,9],XPosition:250,YPosition:100,ZPosition:20," +
            "SubLiquidZPosition:[120,120],MaxZPosition:150,Volume:[100,100],ZInSpeed:50,ZOutSpeed:50,TravelZMoveSpeed:100,TravelZAccSpeed:100,TravelZDecSpeed:100}");

        [Fact]
        public void AspirateDrawsIntoEachChannelAndChecksItsSpeeds()
        {
            // Unhomed, the job answers GetBackInfo.
            Assert.Equal("GetBackInfo", Start(false).Aspirate(Aspirate).AlarmInfo);
            MachineBase machine = StartWithTips();
            Assert.Equal(ResultType.Success, machine.Aspirate(Aspirate).Result);
            Assert.Equal(100f, Tips.GetTip("tip2").Volume);
            AspirateMParamSH mix = Aspirate; // mixes at the liquid (mode 0) without liquid detection
            // PopulateObject writes only the listed mix fields onto the fresh copy, so its volumes
            // and positions stay as the plain aspirate has them.
            JsonConvert.PopulateObject("{IsMix:true,MixVolume:40,MixTimes:2,MixStepCount:1,MixAspirateHeightMode:[0],MixAspirateHeightOffset:[5],MixDispenseHeightMode:[0]," +
                "MixDispenseHeightOffset:[5],MixAspirateSpeed:[50],MixDispenseSpeed:[50],MixAspirateOffsetX:[0],MixAspirateOffsetY:[0],MixDispenseOffsetX:[0],MixDispenseOffsetY:[0]}", mix);
            Assert.Equal(ResultType.Success, machine.Aspirate(mix).Result);
            // tip2 already held 100 from the first draw, and the mixed draw adds another 100. A
            // total of 200 means the mix cycles themselves changed nothing.
            Assert.Equal(200f, Tips.GetTip("tip2").Volume);
            AspirateMParamSH bad = Aspirate;
            bad.TravelZAccSpeed = 0;
            // A travel Z acceleration of 0 is refused with the parameter check's alarm text.
            Assert.Equal("GetParamNameMELRETIX_Error007", machine.Aspirate(bad).AlarmInfo);
        }

        [Fact]
        public void DispenseGivesBackThePartAsked()
        {
            MachineBase machine = StartWithTips();
            // Fills tip1 and tip2 with 100 each, so the dispenses have liquid to give back.
            Assert.Equal(ResultType.Success, machine.Aspirate(Aspirate).Result);
            var param = P<DispenseMParamSH>("{armId:1,Channels:[1,2],ChannelCount:2,Volumes:[60,60],TipSpacing:[9,9,9],X:260,Y:100,SafeZ:20,DispenseZ:[110,110]," +
                "WellTopZ:90,WellBottomZ:130,WellMaxZ:130,ZDownSpeed:50,ZUpSpeed:50,VelocityStart:10,VelocityStop:10,Acc:10}");
            Assert.Equal(ResultType.Success, machine.Dispense(param).Result);
            // 100 held minus 60 dispensed leaves 40.
            Assert.Equal(40f, Tips.GetTip("tip1").Volume);
            param.ChannelCount = 0; // left unset: the listed channels count
            param.Volumes = new float[] { 40, 40 };
            Assert.Equal(ResultType.Success, machine.Dispense(param).Result);
            // The remaining 40 goes out, leaving 0.
            Assert.Equal(0f, Tips.GetTip("tip1").Volume);
            Assert.Equal(ResultType.Success, machine.Aspirate(Aspirate).Result);
            param.Volumes = new float[] { 60, 60 }; // then mixes at the liquid (mode 0) without liquid detection
            // The mixing fields go onto the same param, which still carries ChannelCount 0 and the
            // restored 60 volumes.
            JsonConvert.PopulateObject("{IsMix:true,MixVolume:20,MixTimes:2,MixCycleCount:1,MixAspPosModes:[0],MixAspOffsets:[5],MixDispPosModes:[0],MixDispOffsets:[5]," +
                "MixAspXPercents:[0],MixAspYPercents:[0],MixDispXPercents:[0],MixDispYPercents:[0],MixStartVelocity:[50],MixMaxVelocity:[50]}", param);
            Assert.Equal(ResultType.Success, machine.Dispense(param).Result);
            // Refilled to 100, the mixed dispense of 60 leaves 40, just like the plain one, so the
            // mix cycles give back what they draw.
            Assert.Equal(40f, Tips.GetTip("tip1").Volume);
        }

        [Fact]
        public void MixRunsAtTheWellAndNeedsChannels()
        {
            MachineBase machine = StartWithTips();
            var param = P<MixMParamSH>("{armId:1,Channels:[1,2],Spacings:[9,9,9],X:270,Y:100,TravelHeight:20,ZBottoms:[120,120],ZTop:90,ZLimit:130,MixVolume:40,MixTimes:2," +
                "StepCount:1,AspirateHeightModes:[2],AspirateDepths:[5],DispenseHeightModes:[1],DispenseDepths:[10],AspirateSpeeds:[50],DispenseSpeeds:[50]," +
                "AspirateXOffsets:[0],AspirateYOffsets:[0],DispenseXOffsets:[0],DispenseYOffsets:[0]}");
            Assert.Equal(ResultType.Success, machine.Mix(param).Result);
            // X1 at 270 confirms the mix ran at the well's X.
            Assert.Equal(270f, Stand.Axis("X1").Position);
            param.AspirateHeightModes = new[] { 0 }; // at the liquid, without liquid detection
            Assert.Equal(ResultType.Success, machine.Mix(param).Result);
            param.Channels = new int[0];
            param.ZBottoms = new float[] { 120 };
            // An empty channel list with a single ZBottoms entry is refused. Only the ParamError
            // prefix is compared because the message continues.
            Assert.StartsWith("ParamError", machine.Mix(param).AlarmInfo);
        }

        [Fact]
        public void ChoiceBacksOffToTheTrayHeightAndNeedsACheckHeight()
        {
            MachineBase machine = StartWithTips();
            var param = P<ChoiceMParamSH>("{armId:1,Name:'dish1',CheckTo:1,HandlDist:[5,5],TrayAX:100,TrayAY:50,TrayAZ:[120],Num:[1,2]}");
            Assert.Equal(ResultType.Success, machine.Choice(param).Result);
            // tip2 ends at TrayAZ 120 after the choice.
            Assert.Equal(120f, Tips.FindAxis("tip2").Position);
            Assert.Equal(100f, Stand.Axis("X1").Position); // the arm travels to TrayAX
            param.TrayAX = 250; // a tray further out: the tips still go down to TrayAZ
            Assert.Equal(ResultType.Success, machine.Choice(param).Result);
            Assert.Equal(250f, Stand.Axis("X1").Position);
            param.CheckTo = 0;
            // CheckTo 0 is refused, and the alarm text puts the Name dish1 before a semicolon and
            // the code.
            Assert.Equal("dish1;MT30186", machine.Choice(param).AlarmInfo);
        }

        [Fact]
        public void MultiChoiceVisitsEachPointAndNeedsAnInsertDepth()
        {
            MachineBase machine = StartWithTips();
            var param = P<ChoiceByArrayMParamSH>("{Id:1,InsertDepth:5,ArrayX:[150,160],ArrayY:[100,100],ArrayZ:[110,110],TipIds:[1,2],SeparationDistance:[9,9,9],DropOffsetZ:20,DelayTime:1}");
            Assert.Equal(ResultType.Success, machine.MultiChoice(param).Result);
            param.InsertDepth = 0;
            // An insert depth of 0 is refused, and the alarm ends with the parameter's name.
            Assert.EndsWith("InsertDepth", machine.MultiChoice(param).AlarmInfo);
        }

        [Fact]
        public void CoatingRunsAtTheStartPoint()
        {
            MachineBase machine = StartWithTips();
            var param = P<CoatingMParamSH>("{ArmIndex:1,TriggerModeWord:0,ClampCommandInit:[1,2],InitYDistance:10,SepSepDistance:5,MaxYDistance:20,InitZ:1," +
                "SeparationDistance:[9,9,9],InitX:150,InitY:100,AbsAxisZ:[100,100],ZHeight:20,InsertZSpeed:50}");
            Assert.Equal(ResultType.Success, machine.Coating(param).Result);
            // X1 stands at InitX 150 after the run.
            Assert.Equal(150f, Stand.Axis("X1").Position);
        }

        [Fact]
        public void DistanceMeasureReadsThePlateAndChecksTheSpread()
        {
            MachineBase machine = Start();
            var flat = P<UltrasonicMParam>("{BoardType:1,Name:'p1',StartX:150,StartY:50,MeasuringGroups:[0,10,20],MeasuringYs:[0,5,10]}");
            // Three measuring groups give three readings. This model formats them as whole
            // numbers, unlike model 1's two decimals.
            Assert.Equal(new List<string> { "105", "105", "105" }, machine.DistanceMeasure(flat).Details);
            var edge = P<UltrasonicMParam>("{BoardType:1,Name:'p2',StartX:260,StartY:50,MeasuringGroups:[0,40],MeasuringYs:[0,0]}");
            // From StartX 260 with groups 0 and 40, the readings spread too far, and the job fails
            // with DiffBetweenFixs.
            Assert.Equal("DiffBetweenFixs", machine.DistanceMeasure(edge).AlarmInfo);
            // IsReverseY is set through reflection and stays set on this machine for the grid run
            // that follows.
            typeof(MachineBase).GetProperty("IsReverseY").SetValue(machine, true);
            // BoardType 0 takes the grid fields X, Y, Length and Width instead of MeasuringYs.
            var grid = P<UltrasonicMParam>("{BoardType:0,Name:'g1',StartX:150,StartY:50,MeasuringGroups:[2,2],X:10,Y:10,Length:20,Width:20}");
            Assert.Equal(ResultType.Success, machine.DistanceMeasure(grid).Result);
            Assert.Equal(67.5f, Tips.FindAxis("tip1").Position); // the last point: 50 + 85 / 2 + 5 (sensor offset) - 30
        }

        [Fact]
        public void PullAndPressOpensTheArmsGripperPullsXAndRestsTheChannels()
        {
            MachineBase machine = Start();
            // GRIP goes to 30 first, so the later 0 proves the job opened the gripper.
            Grippers.MoveAxis("GRIP", 30);
            var param = P<PullAndPressMParamSH>("{armId:1,channelId:[1,2],zAxisVal:[110,110],yAxisVal:100,Preparation3ListSH:[150],pull_offset_x:5,press_offset_z:10,basezAxisVal:20}");
            Assert.Equal(ResultType.Success, machine.PullAndPress(param).Result);
            Assert.Equal(0f, Grippers.FindAxis("GRIP").Position);
            // X1 at 155 is the tray X of 150 from Preparation3ListSH plus pull_offset_x 5.
            Assert.Equal(155f, Stand.Axis("X1").Position);
            // Listed channel tip2 rests at basezAxisVal 20.
            Assert.Equal(20f, Tips.FindAxis("tip2").Position);
            Assert.Equal(130f, Tips.FindAxis("tip3").Position); // the pull took every channel to the tray's Z
            param.channelId = new[] { 3, 4 };
            Assert.Equal(ResultType.Success, machine.PullAndPress(param).Result);
            // With channels 3 and 4 the job runs again and tip4 now rests at 20, so the rest
            // height follows channelId.
            Assert.Equal(20f, Tips.FindAxis("tip4").Position);
        }

        [Fact]
        public void PullAndPressRejectsPlateNumberZero()
        {
            var param = P<PullAndPressMParamSH>("{armId:1,channelId:[1,0],zAxisVal:[110,110],yAxisVal:100,Preparation3ListSH:[150],pull_offset_x:5,press_offset_z:10,basezAxisVal:20}");
            // A channel id of 0 in channelId is refused with GetPlateNumberAlarmInfo.
            Assert.Equal("GetPlateNumberAlarmInfo", Start().PullAndPress(param).AlarmInfo);
        }

        [Fact]
        public void PickGripsAndPlaceReleases()
        {
            MachineBase machine = StartWithTips();
            var pick = P<GripTransportMParam>("{TargetPos:{X:200,Y:100},SafetyUpZPosition:60,SafetyDownZPos:30,ZInlet:40,FingerPressOffset:2,FingerReleaseOffset:5,TipType:1,Velocity:50,loadFingerWaitTime:1}");
            var place = P<GripTransportMParam>("{DeviceName:'S1',Direction:1,SeparationDistance:2,XPos:300,YPos:120,ZPos:40,SafeZPos:20,Value4:30,Velocity:50}");
            // LoadTip's loosen move closed the jaw where nothing lies: the hand stays empty.
            Assert.False(Grippers.GetGripper("S1").IsHolding);
            // Place with an empty hand fails.
            Assert.Equal(ResultType.Fail, machine.Place(place).Result);
            Assert.Equal(ResultType.Success, machine.Pick(pick).Result);
            // After Pick, S1 reports holding the plate.
            Assert.True(Grippers.GetGripper("S1").IsHolding);
            Assert.Equal(ResultType.Success, machine.Place(place).Result);
            Assert.False(Grippers.GetGripper("S1").IsHolding);
        }

        [Fact]
        public void GripperRotatesForwardAndBack()
        {
            MachineBase machine = Start(); // held as the host holds it
            Assert.Equal(ResultType.Success, machine.GripperRotateForward(30, 1).Result);
            // Forward turns GR in the negative direction: 30 forward reads -30, and 30 in reverse
            // returns it to 0.
            Assert.Equal(-30f, Grippers.FindAxis("GR").Position);
            Assert.Equal(ResultType.Success, machine.GripperRotateReverse(30, 1).Result);
            Assert.Equal(0f, Grippers.FindAxis("GR").Position);
        }
    }
}
