/*
 * Drives the base machine through each WH job against the simulated stand, checking both the
 * refusal of one bad parameter and the axis positions, tip flags and volumes left behind. Each
 * test calls Start first, and most then load tips on channels 1 and 2 through LoadTwo, because
 * aspirate, dispense, mix, choice and coating run on loaded tips. The assertions read channel 1
 * through tip P and channel 2 through tip P2 and axis P2, so the expected volumes are running
 * totals that carry from one call to the next within a test.
 */
using DriverLib.Engine;
using Xunit;

namespace DriverLib.Tests
{
    /// <summary>The base machine as ModelType Choice: the WH jobs, joined as the host joins ASPIPETTES Choice.</summary>
    public class ChoiceTests
    {
        /// <summary>
        /// Fails the test at once if initialize, connect or home does not succeed, so later
        /// assertions never run against a half-started machine.
        /// </summary>
        private static MachineBase Start()
        {
            MachineBase machine = SoftwareRow.Join("ASPIPETTES", "Choice");
            Assert.Equal(ResultType.Success, machine.Initialize().Result);
            Assert.Equal(ResultType.Success, machine.Connect().Result);
            Assert.Equal(ResultType.Success, machine.Home(new HomeMParam()).Result);
            // Tips is fetched from Stand on every access, so this loop clears whatever tip flags
            // and volumes are held there, letting each test start with no tips and zero volume.
            foreach (var tip in Tips.Tips) { tip.HasTip = false; tip.Volume = 0; }
            return machine;
        }

        private static DriverManager.TipsComp Tips => Stand.Comp<DriverManager.TipsComp>("TipsMotionCard");

        private static LoadTipsMParamWH LoadTwo() => new LoadTipsMParamWH { armId = 1, xAxisVal = 100, yAxisVal = 100, channelId = new[] { 1, 2 }, zAxisVal = new[] { 120f, 120f }, basezAxisVal = 20 };

        [Fact]
        public void LoadTipPressesEachChannelOntoItsTipAndRefusesChannelZero()
        {
            MachineBase machine = Start();
            LoadTipsMParamWH bad = LoadTwo();
            // Only the first channel is made invalid; the call must be refused before the valid
            // second channel is pressed.
            bad.channelId = new[] { 0, 2 };
            Assert.Equal("PARAMETER_IS_ERROR", machine.LoadTip(bad).AlarmInfo);
            Assert.Equal(ResultType.Success, machine.LoadTip(LoadTwo()).Result);
            Assert.True(Tips.GetTip("P").HasTip && Tips.GetTip("P2").HasTip);
            Assert.Equal(20f, Stand.Axis("P2").Position);
        }

        [Fact]
        public void UnloadTipDropsEachChannelsTipAndRefusesARepeatedChannel()
        {
            MachineBase machine = Start();
            machine.LoadTip(LoadTwo());
            // The repeated channel 2 is expected to be refused with the position error rather than
            // dropping the same tip twice.
            var unload = new UnloadTipsMParamWH { armId = 1, xAxisVal = 300, yAxisVal = 100, channelId = new[] { 2, 2 }, zAxisVal = new[] { 100f, 100f }, basezAxisVal = 20 };
            Assert.Equal("Strings.PositionError", machine.UnloadTip(unload).AlarmInfo);
            unload.channelId = new[] { 1, 2 };
            Assert.Equal(ResultType.Success, machine.UnloadTip(unload).Result);
            // ADPCheckTip reports through its out array, one flag per requested channel, and
            // returns 0 here; both false confirms the second unload removed both tips.
            Assert.Equal(0, machine.ADPCheckTip(1, out bool[] exist, new[] { 1, 2 }));
            Assert.Equal(new[] { false, false }, exist);
            // 300 is the unload xAxisVal, showing the arm travelled to the drop position.
            Assert.Equal(300f, Stand.Axis("X").Position);
        }

        [Fact]
        public void ADPUnloadTipDropsTheNamedChannelsAndRefusesNone()
        {
            MachineBase machine = Start();
            machine.LoadTip(LoadTwo());
            // An empty channel list is refused with the parameter-count alarm, which ends in the
            // parameter name.
            Assert.Equal("BadParameterCountchannelId:", machine.ADPUnloadTip(1, new int[0]).AlarmInfo);
            Assert.Equal(ResultType.Success, machine.ADPUnloadTip(1, new[] { 1, 2 }).Result);
            Assert.Equal(0, machine.ADPCheckTip(1, out bool[] exist, new[] { 1, 2 }));
            Assert.Equal(new[] { false, false }, exist);
        }

        private static AspirateMParamWH AspirateTwo() => new AspirateMParamWH
        {
            armId = 1, xAxisVal = 100, yAxisVal = 120, channelId = new[] { 1, 2 }, zAxisVal = new[] { 100f, 90f }, pAxisVal = new[] { 50f, 80f }, basezAxisVal = 20,
            aspirateSpeed = 50, aspirateAcceleration = 50, aspirateDeceleration = 50, aspirateEnterSpeed = 50, aspirateOutSpeed = 50,
        };

        [Fact]
        public void AspirateDrawsEachChannelsVolumeAndRefusesMoreThanTheTipHolds()
        {
            MachineBase machine = Start();
            machine.LoadTip(LoadTwo());
            AspirateMParamWH bad = AspirateTwo();
            bad.pAxisVal = new[] { 200f, 80f };
            // The alarm text carries the offending volume, 200, so the caller can see which value
            // broke the tip limit.
            Assert.Equal("P:200,【tipLength】ParameterError", machine.Aspirate(bad).AlarmInfo);
            Assert.Equal(ResultType.Success, machine.Aspirate(AspirateTwo()).Result);
            // Volumes equal the requested pAxisVal per channel, 50 and 80, since both tips were
            // empty.
            Assert.Equal(new[] { 50f, 80f }, new[] { Tips.GetTip("P").Volume, Tips.GetTip("P2").Volume });
            Assert.Equal(120f, Stand.Axis("Y").Position);
            // Channel 2 alone takes the first (its own) entry of zAxisVal and pAxisVal.
            AspirateMParamWH second = AspirateTwo();
            second.channelId = new[] { 2 };
            second.zAxisVal = new[] { 90f };
            second.pAxisVal = new[] { 10f };
            Assert.Equal(ResultType.Success, machine.Aspirate(second).Result);
            Assert.Equal(new[] { 50f, 90f }, new[] { Tips.GetTip("P").Volume, Tips.GetTip("P2").Volume });
        }

        [Fact]
        public void DispenseGivesEachChannelsVolumeAndRefusesMoreThanTheTipHolds()
        {
            MachineBase machine = Start();
            machine.LoadTip(LoadTwo());
            machine.Aspirate(AspirateTwo());
            var dispense = new DispenseMParamWH
            {
                armId = 1, xAxisVal = 200, yAxisVal = 120, channelId = new[] { 1, 2 }, zAxisVal = new[] { 80f, 70f }, pAxisVal = new[] { 60f, 30f }, basezAxisVal = 20,
                dispenseSpeed = 50, dispenseAcceleration = 50, dispenseDeceleration = 50, dispenseEnterSpeed = 50, dispenseOutSpeed = 50,
            };
            // Channel 1 holds 50 after the aspirate, so asking it for 60 fails with the numbers in
            // the alarm text.
            Assert.Equal("GetTipVolumeNotEnoughInfo(60>50)", machine.Dispense(dispense).AlarmInfo);
            dispense.pAxisVal = new[] { 30f, 30f };
            Assert.Equal(ResultType.Success, machine.Dispense(dispense).Result);
            // Worked example: 50 minus 30 leaves 20 on P, and 80 minus 30 leaves 50 on P2.
            Assert.Equal(new[] { 20f, 50f }, new[] { Tips.GetTip("P").Volume, Tips.GetTip("P2").Volume });
            Assert.Equal(200f, Stand.Axis("X").Position);
            // The engine checks channel 1 only (20 of 20); channel 2 itself refuses to give back 60 of its 50, and neither channel gives.
            dispense.pAxisVal = new[] { 20f, 60f };
            Assert.Equal("GetDispenseFailInfo", machine.Dispense(dispense).AlarmInfo);
            Assert.Equal(new[] { 20f, 50f }, new[] { Tips.GetTip("P").Volume, Tips.GetTip("P2").Volume });
        }

        [Fact]
        public void ChoiceLowersTheChosenChannelAtTheStartOffsetAndRefusesAnArmWithoutGripper()
        {
            MachineBase machine = Start();
            machine.LoadTip(LoadTwo());
            var choice = new ChoiceMParamWH
            {
                armId = 1, PARA_CHOICE_TIP_SERIES = 2, PARA_CHOICE_POSE_X = 150, PARA_CHOICE_POSE_Y = 90, PARA_CHOICE_POSE_Z = 60, MAX_SY_POSITION = 20,
                CAN_TO_CAE_OFFSET_Z = 2, PARA_PICK_GXSTART = 4, PARA_PICK_GYSTART = 3, ARM_NEEDLE_TIP_INDEXES = new[] { 1, 2 }, PARA_PICK_PLATECLASS = "P96",
            };
            // Without LDZ_POS_CAN_STRETCHING the arm is treated as having no gripper and the pick
            // is refused with that alarm text.
            Assert.Equal("机械臂轴未添加夹爪，取板子失败", machine.Choice(choice).AlarmInfo);
            choice.LDZ_POS_CAN_STRETCHING = 5;
            // The single detail "62" matches PARA_CHOICE_POSE_Z 60 plus CAN_TO_CAE_OFFSET_Z 2.
            Assert.Equal(new[] { "62" }, machine.Choice(choice).Details);
            // The expected X 154 and Y 93 are the pose 150 and 90 plus the start offsets 4 and 3;
            // P2 sits at MAX_SY_POSITION 20.
            Assert.Equal(new[] { 154f, 93f, 20f }, new[] { Stand.Axis("X").Position, Stand.Axis("Y").Position, Stand.Axis("P2").Position });
        }

        [Fact]
        public void CoatingRunsTheChannelsAlongThePathAndRefusesNoThickness()
        {
            MachineBase machine = Start();
            machine.LoadTip(LoadTwo());
            var coating = new CoatingMParamWH
            {
                armId = 1, TaskId = 1, GluingWayType = 1, ArmIds = new[] { 1, 2 }, StartPoint = 8, EndPoint = 4, MaxPoint = 12,
                StartRadius = 100, StartHeight = 80, CoatingHeights = new[] { 40f, 45f }, SafeHeight = 10, RecipeName = "D35",
            };
            // A coating with no thickness set is refused before any channel moves.
            Assert.Equal("alarm_paramInvalidCoatingThickness", machine.Coating(coating).AlarmInfo);
            coating.CoatingThickness = 2;
            // Each channel in ArmIds reports one detail, so two channels give two entries.
            Assert.Equal(new[] { "40", "40" }, machine.Coating(coating).Details);
            // Both P axes end at SafeHeight 10, so the channels are left raised after the path.
            Assert.Equal(new[] { 10f, 10f }, new[] { Stand.Axis("P").Position, Stand.Axis("P2").Position });
        }

        [Fact]
        public void MixWHMixesAtEachChannelsPointAndRefusesAStartBelowTheWell()
        {
            MachineBase machine = Start();
            machine.LoadTip(LoadTwo());
            var mix = new MixMParamWH
            {
                armId = 1, xAxisVal = 200, yAxisVal = 120, channelId = new[] { 1, 2 }, zAxisVal = new[] { 90f, 80f }, wellzAxisVal = 50, basezAxisVal = 20,
                mixCount = 3, mixvolume = 40, beforeAirpAxisVal = 5, mixAspiratePositionValue = 2, mixAspirateDistance = 5, mixDispensePositionValue = 1, mixDispenseDistance = 5,
            };
            Assert.Equal(ResultType.Success, machine.Mix(mix).Result);
            // After a successful mix, Z is expected back at basezAxisVal 20, not at either
            // channel's mixing depth.
            Assert.Equal(129f, Stand.Axis("Y").Position);
            Assert.Equal(20f, Stand.Axis("Z").Position);
            // Raising basezAxisVal to 85 puts the start above channel 2's depth of 80 and next to
            // channel 1's 90, and the call is expected to be refused.
            mix.basezAxisVal = 85;
            Assert.Equal("MixCurveMixStartDepthIlleagal", machine.Mix(mix).AlarmInfo);
        }

        [Fact]
        public void FFUSpeedIsKeptAndAnImpossibleSpeedRefused()
        {
            MachineBase machine = Start();
            Assert.Equal(ResultType.Success, machine.FFUSpeed(60).Result);
            // The accepted percentage is kept at index 1 of FFUSpeedPercent on the ADPComp
            // component.
            Assert.Equal(60, Stand.Comp<DriverManager.SupportsComp>("ADPComp").FFUSpeedPercent[1]);
            // Above 100 percent the call fails instead of clamping.
            Assert.Equal(ResultType.Fail, machine.FFUSpeed(101).Result);
        }

        [Fact]
        public void HomeZRaisesTheArmAndRefusesAnUnknownArm()
        {
            MachineBase machine = Start();
            // Z is first moved off zero so the HomeZ result can be told apart from the state Start
            // left.
            Stand.Axis("Z").MoveTo(100);
            Assert.Equal(ResultType.Success, machine.HomeZ(1).Result);
            Assert.Equal(0f, Stand.Axis("Z").Position);
            // Arm 7 is not an arm on this machine, so HomeZ fails for it.
            Assert.Equal(ResultType.Fail, machine.HomeZ(7).Result);
        }
    }
}
