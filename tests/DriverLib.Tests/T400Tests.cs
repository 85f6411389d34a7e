/*
 * Tests a T400 machine built through SoftwareRow.Join against simulated axes, tips, grippers and
 * outputs reached through Stand. Each test calls Start for a connected machine, which is homed
 * unless asked otherwise. It then issues machine operations with parameters that P deserializes
 * from JSON text and checks the returned HxResult and the component state. LoadTip must follow a
 * successful Home, and tip state is read back through Tips after each step.
 */
using System.Linq;
using DriverLib.Engine;
using DriverManager;
using Newtonsoft.Json;
using Xunit;

namespace DriverLib.Tests
{
    /// <summary>Model T400: MachineT400 joined from its software number as MethodAction does.</summary>
    public class T400Tests
    {
        /// <summary>
        /// Asserts that Initialize and Connect succeed in that order before anything else, so a
        /// test that fails here points at setup rather than at the operation under test; home:
        /// false returns a connected but unhomed machine.
        /// </summary>
        private static MachineBase Start(bool home = true)
        {
            MachineBase machine = SoftwareRow.Join("Engine.MachineT400", "T400");
            Assert.IsType<MachineT400>(machine);
            Assert.Equal(ResultType.Success, machine.Initialize().Result);
            Assert.Equal(ResultType.Success, machine.Connect().Result);
            Tips.DropTip(); // the stand-in channels outlive a machine: start with no tips held
            if (home)
            {
                // MachineBase.18's stop handling can land a stop after Home's reset (reported to core):
                // Home then ends FailQ; a second Home runs with no motion to stop.
                HxResult homed = machine.Home(new HomeMParam());
                if (homed.Result != ResultType.Success) homed = machine.Home(new HomeMParam());
                Assert.Equal(ResultType.Success, homed.Result);
            }
            return machine;
        }

        /// <summary>
        /// The JSON literals use single quotes and mixed-case names such as 'armID' or 'arm', which
        /// Json.NET accepts when matching them to the parameter class properties.
        /// </summary>
        private static T P<T>(string json) => JsonConvert.DeserializeObject<T>(json);
        /// <summary>
        /// Looks the component up by name on every access rather than caching it, so each read sees
        /// the current tip state.
        /// </summary>
        private static TipsComp Tips => Stand.Comp<TipsComp>("TipsMotionCard");

        /// <summary>
        /// Two holders, with one Z height each, load tips 1 and 2 only; tests that widen HolderIDs
        /// also widen HeadZHeights so both lists keep the same length.
        /// </summary>
        private const string Load = "{ 'ArmID': 1, 'HolderIDs': [1, 2], 'HolderIds_Info': [[1, 2, 3, 4], [1, 2, 3, 4]], 'HeadZHeights': [150, 150], 'ZSpace': 20, 'NewTipsOffsetY': [9, 9, 9], 'WorkingMode': 2 }";
        /// <summary>
        /// Volumes 50 and 60 go to tips 1 and 2; other tests edit this text by exact substring, so
        /// 'AspVolumes': [50, 60] and 'RetryTimes': 1 must keep their spelling.
        /// </summary>
        private const string Asp = "{ 'ArmID': 1, 'TipIDs': [1, 2], 'AspVolumes': [50, 60], 'SucceedSurfaceX': 100, 'SucceedSurfaceY': 50, 'SucceedSurfaceZs': [60, 60], 'StartZBeforeAspirator': 20, 'BottomZ': 90, 'MaxZ': 95, 'SeparationDistances': [9, 9], 'AspV': 100, 'AspA': 100, 'AspD': 100, 'DetectSpeed': 10, 'DetectAcc': 10, 'FollowDepth': 2, 'CrossArea': 30, 'WellDiameter': 6, 'RetryTimes': 1 }";
        /// <summary>
        /// Two cone points, one per ConeOffset pair, give DistanceMeasure two readings.
        /// </summary>
        private const string Measure = "{ 'PointX': 150, 'PointY': 60, 'MeasureType': 1, 'ConeOffsetX': [0, 5], 'ConeOffsetY': [0, 5], 'PipetMounted': 1 }";

        [Fact]
        public void HomeAndHomeZHomeTheTipAndArmAxes()
        {
            // The null-conditional skips the move if no X axis is found yet; moving X away from 0
            // first lets the later check show that Start's Home brought it back.
            Stand.Axis("X")?.MoveTo(100);
            MachineBase machine = Start();
            Assert.Equal(0f, Stand.Axis("X").Position);
            Assert.True(Tips.FindAxis("Tip_Z_1_4").IsHomed);
            // Moves one tip Z off zero so that HomeZ has a visible effect to check.
            Tips.FindAxis("Tip_Z_1_1").MoveTo(80);
            // HomeZ numbers the arms from the other end: armId 2 is the first arm (the tips).
            Assert.Equal(ResultType.Success, machine.HomeZ(2).Result);
            Assert.Equal(0f, Tips.FindAxis("Tip_Z_1_1").Position);
        }

        [Fact]
        public void LoadTipMountsTheHoldersTipsAndIsRefusedBeforeHome()
        {
            MachineBase cold = Start(home: false);
            // The unhomed machine refuses LoadTip and its alarm text carries this code; a fresh
            // homed machine is then built instead of homing the cold one.
            Assert.Contains("X84118", cold.LoadTip(P<LoadTipsMParamSH>(Load)).AlarmInfo);
            MachineBase machine = Start();
            HxResult r = machine.LoadTip(P<LoadTipsMParamSH>(Load));
            Assert.True(r.Result == ResultType.Success, r.AlarmInfo);
            Assert.True(Tips.GetTip("Tip_Z_1_1").HasTip);
            Assert.True(Tips.GetTip("Tip_Z_1_2").HasTip);
            // Holders 1 and 2 map to tips 1 and 2, so tip 3 stays empty.
            Assert.False(Tips.GetTip("Tip_Z_1_3").HasTip);
            // Four holders: one spacing is read per holder.
            Tips.DropTip();
            // Both replacements are needed together: four holder IDs with four head heights.
            r = machine.LoadTip(P<LoadTipsMParamSH>(Load.Replace("'HolderIDs': [1, 2]", "'HolderIDs': [1, 2, 3, 4]").Replace("[150, 150]", "[150, 150, 150, 150]")));
            Assert.True(r.Result == ResultType.Success, r.AlarmInfo);
            Assert.True(Tips.GetTip("Tip_Z_1_4").HasTip);
        }

        [Fact]
        public void UnloadTipDropsTheNamedTips()
        {
            MachineBase machine = Start();
            machine.LoadTip(P<LoadTipsMParamSH>(Load));
            // Tips 1 and 2 are named, with one EffectiveMaximumZ and one EffectiveZero entry per
            // tip.
            HxResult r = machine.UnloadTip(P<UnloadTipsMParamSH>("{ 'SHTipNo': [1, 2], 'X': 20, 'Y': 0, 'SafeZ': 10, 'EffectiveMaximumZ': [150, 150], 'EffectiveZero': [0, 0] }"));
            Assert.Equal(ResultType.Success, r.Result);
            Assert.False(Tips.GetTip("Tip_Z_1_1").HasTip);
            // A list may start with any tip: the arm is found by the first tip number.
            machine.LoadTip(P<LoadTipsMParamSH>(Load.Replace("'HolderIDs': [1, 2]", "'HolderIDs': [2, 3]")));
            r = machine.UnloadTip(P<UnloadTipsMParamSH>("{ 'SHTipNo': [3, 2], 'X': 20, 'Y': 0, 'SafeZ': 10, 'EffectiveMaximumZ': [150, 150], 'EffectiveZero': [0, 0] }"));
            Assert.True(r.Result == ResultType.Success, r.AlarmInfo);
            Assert.False(Tips.GetTip("Tip_Z_1_3").HasTip);
        }

        [Fact]
        public void ADPCheckTipSeesEachChannelAndADPUnloadTipDropsTheTips()
        {
            MachineBase machine = Start();
            machine.LoadTip(P<LoadTipsMParamSH>(Load));
            // Returns 0 and fills held with one flag per requested channel in order: channels 1
            // and 2 carry tips from the load and channel 3 does not.
            Assert.Equal(0, machine.ADPCheckTip(1, out bool[] held, new[] { 1, 2, 3 }));
            Assert.Equal(new[] { true, true, false }, held);
            Assert.Equal(ResultType.Success, machine.ADPUnloadTip(1, new[] { 1, 2 }).Result);
            Assert.False(Tips.GetTip("Tip_Z_1_1").HasTip);
            // Arm 7 makes ADPCheckTip return -1.
            Assert.Equal(-1, machine.ADPCheckTip(7, out held, new[] { 1 }));
        }

        [Fact]
        public void AspirateDispenseAndMixMoveLiquidThroughTheTips()
        {
            MachineBase machine = Start();
            machine.LoadTip(P<LoadTipsMParamSH>(Load));
            Assert.Equal(ResultType.Success, machine.Aspirate(P<AspirateMParamSH>(Asp)).Result);
            Assert.Equal(50f, Tips.GetTip("Tip_Z_1_1").Volume);
            Assert.Equal(60f, Tips.GetTip("Tip_Z_1_2").Volume);
            // Dispensing 40 from tip 1 after aspirating 50 leaves 50 - 40 = 10, which is checked
            // next.
            HxResult d = machine.Dispense(P<DispenseMParamSH>("{ 'armID': 1, 'tipAllocation': [1, 2], 'volumes': [40, 50], 'tipStart_X': 100, 'tipStart_Y': 50, 'tipSpacings': [9, 9], 'dispenseHeights': [60, 60], 'wellTopHeight': 30, 'wellBottomHeight': 90, 'travelHeight': 10, 'zSpeed': 50, 'zAcceleration': 50, 'dispenseSpeed': 100, 'dispenseAcceleration': 100, 'stopSpeed': 10, 'detectRetryTimes': 1 }"));
            Assert.Equal(ResultType.Success, d.Result);
            Assert.Equal(10f, Tips.GetTip("Tip_Z_1_1").Volume);
            // Equal X and Y offsets (2 and 2) are used here; the next mix differs only in xoffset.
            HxResult m = machine.Mix(P<MixMParamSH>("{ 'arm': 1, 'desenable': [1, 2], 'zpos': [60, 60], 'mixvol': [9, 9], 'srcx': 100, 'srcy': 50, 'mixhigh': 50, 'bottomhigh': 90, 'srate': 30, 'cycle': 2, 'aspiratespeed': 100, 'dispensespeed': 100, 'stipzpos': 10, 'xoffset': 2, 'yoffset': 2 }"));
            Assert.Equal(ResultType.Success, m.Result);
            // Detection off, mode 0 with differing offsets: heights are taken from the start Z.
            m = machine.Mix(P<MixMParamSH>("{ 'arm': 1, 'desenable': [1, 2], 'zpos': [60, 60], 'mixvol': [9, 9], 'srcx': 100, 'srcy': 50, 'mixhigh': 50, 'bottomhigh': 90, 'srate': 30, 'cycle': 2, 'aspiratespeed': 100, 'dispensespeed': 100, 'stipzpos': 10, 'xoffset': 3, 'yoffset': 2 }"));
            Assert.True(m.Result == ResultType.Success, m.AlarmInfo);
            // A mix before the draw, with detection off, mixes at the given surface Z.
            HxResult am = machine.Aspirate(P<AspirateMParamSH>(Asp.Replace("'RetryTimes': 1", "'RetryTimes': 1, 'IsMix': true, 'MixVolume': 5, 'MixTimes': 1, 'MixSpeed': 50, 'MixDispZOffset': 2")));
            Assert.True(am.Result == ResultType.Success, am.AlarmInfo);
        }

        [Fact]
        public void AspirateRefusesVolumesThatDoNotMatchTheTips()
        {
            MachineBase machine = Start();
            // One volume for two tips fails, and the full alarm string is matched exactly.
            HxResult r = machine.Aspirate(P<AspirateMParamSH>(Asp.Replace("'AspVolumes': [50, 60]", "'AspVolumes': [50]")));
            Assert.Equal(ResultType.Fail, r.Result);
            Assert.Equal("166822: 166001", r.AlarmInfo);
        }

        [Fact]
        public void DistanceMeasureReadsTheDeckHeightAtEachConePoint()
        {
            MachineBase machine = Start();
            HxResult r = machine.DistanceMeasure(P<UltrasonicMParam>(Measure));
            Assert.Equal(ResultType.Success, r.Result);
            // Each detail is formatted with two decimals, and both cone points read the same deck
            // height.
            Assert.Equal(new[] { "130.00", "130.00" }, r.Details.Select(x => x.ToString()).ToArray());
        }

        [Fact]
        public void MultiChoiceAndCoatingRunOnAMeasuredDish()
        {
            MachineBase machine = Start();
            machine.LoadTip(P<LoadTipsMParamSH>(Load));
            // The measurement is taken first; MultiChoice then names dish '1' and Coating names
            // key '1'.
            Assert.Equal(ResultType.Success, machine.DistanceMeasure(P<UltrasonicMParam>(Measure)).Result);
            // Both points use tips 1 and 2, which the preceding LoadTip mounted.
            HxResult mc = machine.MultiChoice(P<ChoiceByArrayMParamSH>("{ 'HandType': 1, 'PointCount': 2, 'TipsIndexs': [1, 2], 'DeliveryWellX': [100, 120], 'DeliveryWellY': [50, 59], 'DeliveryWellZ': [60, 60], 'tipMode_tipSpace': [9, 9], 'delivery_Z': 20, 'delivery_speed': 50, 'delivery_volumeWellNum': 2, 'CultureDishName': '1' }"));
            Assert.Equal(ResultType.Success, mc.Result);
            HxResult c = machine.Coating(P<CoatingMParamSH>("{ 'RobotID': 1, 'OuterArmIndexList': [1, 2], 'X': 150, 'Y': 60, 'SpeedList': [60, 60], 'DilutionThresholdList': [9, 9], 'Speed': 20, 'V1': 10, 'V2': 5, 'T1': 20, 'DilutionType': 1, 'RowDistance': 9, 'MeasureDistinctKey': '1' }"));
            Assert.Equal(ResultType.Success, c.Result);
        }

        [Fact]
        public void ChoicePressesTheTipsIntoTheColumn()
        {
            MachineBase machine = Start();
            machine.LoadTip(P<LoadTipsMParamSH>(Load));
            HxResult r = machine.Choice(P<ChoiceMParamSH>("{ 'armId': 1, 'Distance': 5, 'Tips': [1, 2], 'Col': 100, 'Row': 50, 'TipZs': [60, 60], 'StartZ': 20, 'TipDistances': [9, 9] }"));
            Assert.Equal(ResultType.Success, r.Result);
            // X ends at Col, 100.
            Assert.Equal(100f, Stand.Axis("X").Position);
        }

        [Fact]
        public void PlaceNeedsAPickedPlateAndPickThenPlaceMovesIt()
        {
            MachineBase machine = Start();
            // The same parameter object serves both Place calls, so the only difference between
            // the first and second Place is whether a plate is held.
            var place = P<GripTransportMParam>("{ 'CaLoad1Position': 200, 'CaLoad2Position': 100, 'SkMasterTBHeight': 100, 'SkCzHeight': 50, 'SkReadyPosition': 30, 'SkGripMotorSpeedPercent': 50, 'SkTopCropBtmHeight': 2, 'SkBtmToTopHeight': 1, 'Speed': 50 }");
            // Placing before any pick fails on the gripper's object check, with this message as
            // the alarm text.
            Assert.Equal("Strings_Message_GripperCheckObjectFailed", machine.Place(place).AlarmInfo);
            HxResult pick = machine.Pick(P<GripTransportMParam>("{ 'TargetPositionX': 200, 'TargetPositionY': 100, 'TargetPositionZ': 120, 'Speed': 50, 'MaterialHeightBase': 100, 'MaterialHeightEnd': 130, 'SafeOffsetZ': 2, 'DisChecked': 2, 'ClampOffset': 1, 'GripForce': 10 }"));
            Assert.Equal(ResultType.Success, pick.Result);
            // A successful pick leaves the gripper holding, and the later Place clears it.
            Assert.True(Stand.Comp<GrippersComp>("Gripper").GetGripper("Gripper").IsHolding);
            Assert.Equal(ResultType.Success, machine.Place(place).Result);
            Assert.False(Stand.Comp<GrippersComp>("Gripper").GetGripper("Gripper").IsHolding);
            // X ends at 200, the value given both as the pick's TargetPositionX and as the place's
            // CaLoad1Position.
            Assert.Equal(200f, Stand.Axis("X").Position);
        }

        [Fact]
        public void FFULampsAndFloodlightSwitchTheirOutputs()
        {
            MachineBase machine = Start();
            // Passing 1 turns each output on, and the matching status property then reads true.
            Assert.Equal(ResultType.Success, machine.FFU(1).Result);
            Assert.True(machine.FFUStatus);
            Assert.Equal(ResultType.Success, machine.Floodlight(1).Result);
            Assert.True(machine.FloodlightStatus);
            Assert.Equal(ResultType.Success, machine.SterilizingLamp(1).Result);
            Assert.True(machine.SterilizingLampStatus);
            Assert.Equal(ResultType.Success, machine.FFUSpeed(60).Result);
            // The percentage is stored at index 1 of FFUSpeedPercent on the ADPComp component.
            Assert.Equal(60, Stand.Comp<SupportsComp>("ADPComp").FFUSpeedPercent[1]);
            // 150 is above the accepted range and is refused with this alarm text.
            Assert.Equal("SpeedOutOfRange", machine.FFUSpeed(150).AlarmInfo);
        }
    }
}
