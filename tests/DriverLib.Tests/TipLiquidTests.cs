/*
 * Runs the X1 base machine's tip and liquid jobs and checks their effect on the TipsComp tips and
 * the shared axes. These jobs are tip loading and ejecting, aspirate, dispense, mix and manual
 * axis moves. Start rejoins a fresh machine, connects and homes it, clears every tip's HasTip and
 * Volume, and homes the plunger S. Without that reset, the device objects would carry tips and
 * liquid over from earlier tests. In the aspirate test, tip P's Volume and the S position both
 * read 60. Some tests rejoin as the Choice model to check that named channels are honoured there.
 */
using DriverLib.Engine;
using DriverLibrary;
using DriverManager;
using Xunit;

namespace DriverLib.Tests
{
    /// <summary>Tip and liquid jobs of the base machine, joined through MethodAction as the host does.</summary>
    public class TipLiquidTests
    {
        /// <summary>
        /// Passing tipOnP false leaves every channel empty, for tests that load a tip or expect a
        /// refusal on a bare channel.
        /// </summary>
        private static MachineBase Start(bool tipOnP = true)
        {
            MachineBase machine = SoftwareRow.Join("ASPIPETTES", "X1");
            Assert.Equal(ResultType.Success, machine.Initialize().Result);
            Assert.Equal(ResultType.Success, machine.Connect().Result);
            Assert.Equal(ResultType.Success, machine.Home(new HomeMParam()).Result);
            // Clears what earlier tests left on the shared tips. Without this, a tip still mounted
            // would make LoadTip fail, and volumes would add up across tests.
            foreach (HXTip t in Tips.Tips) { t.HasTip = false; t.Volume = 0; }
            // Homes the plunger S so that drawn volumes start from 0.
            Tips.FindAxis("S").Home();
            // MountTip is called on TipsComp directly rather than through a machine job.
            if (tipOnP) Assert.True(Tips.MountTip("P"));
            return machine;
        }

        private static TipsComp Tips => Stand.Comp<TipsComp>("TipsMotionCard");

        /// <summary>
        /// These aspirate parameters include 10 of pre-air, so a draw of 50 leaves 60 in the tip:
        /// 50 of liquid plus 10 of air.
        /// </summary>
        private static AspirateMParam Aspirate(float volume) => new AspirateMParam
        {
            armId = 1, xAxisVal = 100, yAxisVal = 120, zAxisVal = 20, wellzAxisVal = 80, pAxisVal = volume,
            aspirateSpeed = 50, aspirateAcceleration = 50, aspirateDeceleration = 50, aspirateEnterSpeed = 50, aspirateOutSpeed = 50,
            isBeforeAir = true, beforeAirpAxisVal = 10,
        };

        /// <summary>
        /// The dispense parameters use a different X (200) and no air settings; pAxisVal is the
        /// volume given back.
        /// </summary>
        private static DispenseMParam Dispense(float volume) => new DispenseMParam
        {
            armId = 1, xAxisVal = 200, yAxisVal = 120, zAxisVal = 20, wellzAxisVal = 60, pAxisVal = volume,
            dispenseSpeed = 50, dispenseAcceleration = 50, dispenseDeceleration = 50, dispenseEnterSpeed = 50, dispenseOutSpeed = 50,
        };

        [Fact]
        public void LoadTipMountsThePipetteTipAndRefusesAChannelThatHoldsOne()
        {
            MachineBase machine = Start(tipOnP: false);
            var load = new LoadTipsMParam { armId = 1, xAxisVal = 10, yAxisVal = 10, basezAxisVal = 20, zAxisVal = 60 };
            // The first load mounts the tip on P; the identical second load fails because P now
            // holds one.
            Assert.Equal(ResultType.Success, machine.LoadTip(load).Result);
            Assert.True(Tips.GetTip("P").HasTip);
            Assert.Equal(ResultType.Fail, machine.LoadTip(load).Result);
            // Above the gripper's safe height the gripper closes on its own Z; the tip mounts only at the eject depth.
            Start(tipOnP: false);
            Assert.Equal(ResultType.Fail, machine.LoadTip(new LoadTipsMParam { armId = 1, xAxisVal = 60, yAxisVal = 10, basezAxisVal = 20, zAxisVal = 40 }).Result);
            Assert.False(Tips.GetTip("P").HasTip);
            Assert.Equal(ResultType.Success, machine.LoadTip(new LoadTipsMParam { armId = 1, xAxisVal = 60, yAxisVal = 10, basezAxisVal = 20, zAxisVal = 60 }).Result);
            // OtherZ reads 80 after the successful mount at X 60 and Z 60.
            Assert.Equal(80f, Stand.Axis("OtherZ").Position);
            // A freshly mounted tip holds 0, so a dispense of 30 is refused, and the alarm names
            // the requested 30 and the held 0.
            Assert.StartsWith("DisDirectionDisAbnormal(30, 0)", machine.Dispense(Dispense(30)).AlarmInfo);
        }

        [Fact]
        public void AspirateDrawsAirAndLiquidIntoTheTipAndRetracts()
        {
            MachineBase machine = Start();
            // 50 requested plus 10 of pre-air: tip Volume and plunger S both read 60. The arm ends
            // at X 100, with Z back at zAxisVal 20 after reaching the well depth of 80.
            Assert.Equal(ResultType.Success, machine.Aspirate(Aspirate(50)).Result);
            Assert.Equal(60f, Tips.GetTip("P").Volume);
            Assert.Equal(60f, Stand.Axis("S").Position);
            Assert.Equal(100f, Stand.Axis("X").Position);
            Assert.Equal(20f, Stand.Axis("Z").Position);
        }

        [Fact]
        public void AspirateWithoutATipOrPastTheTipIsRefused()
        {
            MachineBase machine = Start(tipOnP: false);
            // With no tip on P, the call is refused with alarm key 2111.
            Assert.Equal("2111", machine.Aspirate(Aspirate(50)).AlarmInfo);
            Start();
            // A draw of 1000 fails and Volume stays 0, so nothing is drawn partway.
            Assert.Equal(ResultType.Fail, machine.Aspirate(Aspirate(1000)).Result);
            Assert.Equal(0f, Tips.GetTip("P").Volume);
        }

        [Fact]
        public void DispenseGivesBackOnlyWhatTheTipHolds()
        {
            MachineBase machine = Start();
            machine.Aspirate(Aspirate(50));
            // From the 60 held, giving back 30 leaves 30, and Z returns to 20.
            Assert.Equal(ResultType.Success, machine.Dispense(Dispense(30)).Result);
            Assert.Equal(30f, Tips.GetTip("P").Volume);
            Assert.Equal(20f, Stand.Axis("Z").Position);
            // Asking for 100 while holding 30 is refused, and the alarm names both numbers.
            Assert.StartsWith("DisDirectionDisAbnormal(100, 30)", machine.Dispense(Dispense(100)).AlarmInfo);
        }

        [Fact]
        public void MixCyclesTheVolumeAndBlowsOutThePreAir()
        {
            MachineBase machine = Start();
            var mix = new MixMParam
            {
                armId = 1, xAxisVal = 200, yAxisVal = 120, zAxisVal = 20, wellzAxisVal = 50, wellBottomzAxisVal = 90,
                mixCount = 3, mixvolume = 500, beforeAirpAxisVal = 5,
                mixAspiratePositionValue = 2, mixAspirateDistance = 5, mixDispensePositionValue = 1, mixDispenseDistance = 5,
            };
            // The plunger S is Mix's W: emptied before the cycles and range-checked for the volume.
            machine.Aspirate(Aspirate(50));
            // Mix starts with 60 already in the tip from the aspirate, and it ends with S at 0 and
            // Z at zAxisVal 20.
            Assert.Equal(ResultType.Success, machine.Mix(mix).Result);
            Assert.Equal(0f, Stand.Axis("S").Position);
            Assert.Equal(20f, Stand.Axis("Z").Position);
            mix.mixvolume = 1000;
            // With mixvolume 1000, the S range check sees 1000 plus the 5 of beforeAirpAxisVal,
            // which is 1005, and the alarm starts with that value.
            Assert.StartsWith("“S”为1005", machine.Mix(mix).AlarmInfo);
            // Unlike the WH and SH tip calls below, MixMParamWH is accepted on X1, here with
            // channel 1 and its single Z of 90.
            Assert.Equal(ResultType.Success, machine.Mix(new MixMParamWH { armId = 1, xAxisVal = 200, yAxisVal = 120, channelId = new[] { 1 }, zAxisVal = new[] { 90f }, wellzAxisVal = 50, basezAxisVal = 20, mixCount = 1, mixvolume = 40, mixAspiratePositionValue = 2, mixAspirateDistance = 5, mixDispensePositionValue = 1, mixDispenseDistance = 5 }).Result);
        }

        [Fact]
        public void WhAndShFlavoursBelongToOtherModels()
        {
            MachineBase machine = Start();
            // Each WH or SH flavour is refused on X1. Each load and unload returns its own alarm
            // key, and each key is matched exactly.
            Assert.Equal("MODEL_IS_ERROR", machine.LoadTip(new LoadTipsMParamWH { armId = 1 }).AlarmInfo);
            Assert.Equal("CHOICEEACHDECKSTARTLOADTIP", machine.LoadTip(new LoadTipsMParamSH { armId = 1 }).AlarmInfo);
            Assert.Equal("GetAlarmInfo_EquipmentUnSupportFunc", machine.UnloadTip(new UnloadTipsMParamWH { armId = 1 }).AlarmInfo);
            Assert.Equal("LowApp_UnSupportModel", machine.UnloadTip(new UnloadTipsMParamSH { armId = 1 }).AlarmInfo);
            Assert.Equal(ResultType.Fail, machine.Aspirate(new AspirateMParamWH { armId = 1 }).Result);
            Assert.Equal(ResultType.Fail, machine.Aspirate(new AspirateMParamSH { armId = 1 }).Result);
            Assert.Equal(ResultType.Fail, machine.Dispense(new DispenseMParamWH { armId = 1 }).Result);
            Assert.Equal(ResultType.Fail, machine.Dispense(new DispenseMParamSH { armId = 1 }).Result);
            Assert.Equal(ResultType.Fail, machine.Mix(new MixMParamSH { armId = 1 }).Result);
            // None of the refused calls changed the tip mounted on P.
            Assert.True(Tips.GetTip("P").HasTip);
        }

        [Fact]
        public void ADPAspirateAndDispenseDriveThePipetteAxis()
        {
            MachineBase machine = Start();
            // ADPAspirate puts the volume directly onto S: 20 moves S from 0 to 20, and
            // ADPDispense of 20 brings it back to 0.
            Assert.Equal(ResultType.Success, machine.ADPAspirate(1, 20).Result);
            Assert.Equal(20f, Stand.Axis("S").Position);
            Assert.Equal(ResultType.Success, machine.ADPDispense(1, 20).Result);
            Assert.Equal(0f, Stand.Axis("S").Position);
            // S is the channel's plunger: Aspirate drives the same axis.
            Assert.Equal(ResultType.Success, machine.Aspirate(Aspirate(50)).Result);
            Assert.Equal(60f, Stand.Axis("S").Position);
            // Naming channels 1 and 2 on X1 still succeeds, and the following dispense of 95 is
            // accepted.
            Assert.Equal(ResultType.Success, machine.ADPAspirate(1, 120, new[] { 1, 2 }).Result);
            Assert.Equal(ResultType.Success, machine.Dispense(Dispense(95)).Result);
            // On Choice the named channel draws: channel 2's tip takes the 20.
            machine = SoftwareRow.Join("ASPIPETTES", "Choice");
            Assert.Equal(ResultType.Success, machine.Initialize().Result);
            Assert.Equal(ResultType.Success, machine.Connect().Result);
            // Join replaces the machine but not the tips, so the tips are cleared again and only
            // P2 is given a tip.
            foreach (HXTip t in Tips.Tips) { t.HasTip = false; t.Volume = 0; }
            Tips.GetTip("P2").HasTip = true;
            Assert.Equal(ResultType.Success, machine.ADPAspirate(1, 20, new[] { 2 }).Result);
            // The drawn 20 lands on P2, the tip of channel 2.
            Assert.Equal(20f, Tips.GetTip("P2").Volume);
        }

        [Fact]
        public void ManualMovesDriveXYAndTheGantryZAndStopAtTheRange()
        {
            MachineBase machine = Start();
            // After homing, each manual move shifts its axis by the given distance: X to 10, Y to
            // 15 and Z to 5.
            Assert.Equal(ResultType.Success, machine.XMoveRight(1, 10).Result);
            Assert.Equal(ResultType.Success, machine.ADPYMoveForward(1, 15).Result);
            Assert.Equal(ResultType.Success, machine.ADPZDown(1, 5).Result);
            Assert.Equal(10f, Stand.Axis("X").Position);
            Assert.Equal(15f, Stand.Axis("Y").Position);
            Assert.Equal(5f, Stand.Axis("Z").Position);
            // Moving X left by 50 from 10 fails, and X stays at 10.
            Assert.Equal(ResultType.Fail, machine.XMoveLeft(1, 50).Result);
            Assert.Equal(10f, Stand.Axis("X").Position);
        }

        [Fact]
        public void ADPCheckTipReportsEachChannel()
        {
            MachineBase machine = Start();
            // Only P received a tip in Start, so for channels 1 and 2 the call returns 0 with true
            // for channel 1 and false for channel 2.
            Assert.Equal(0, machine.ADPCheckTip(1, out bool[] mounted, new[] { 1, 2 }));
            Assert.Equal(new[] { true, false }, mounted);
            // A null channel list returns -1 instead of a result.
            Assert.Equal(-1, machine.ADPCheckTip(1, out mounted, null));
            // The overload without a channel list reports tip P in one bool.
            Assert.Equal(0, machine.ADPCheckTip(1, out bool one));
            Assert.True(one);
            Tips.GetTip("P").HasTip = false;
            Assert.Equal(0, machine.ADPCheckTip(1, out one));
            Assert.False(one);
            // On Choice the named channels are checked: channel 2 holds a tip, channel 1 none.
            machine = SoftwareRow.Join("ASPIPETTES", "Choice");
            Assert.Equal(ResultType.Success, machine.Initialize().Result);
            Assert.Equal(ResultType.Success, machine.Connect().Result);
            // Only HasTip is cleared here, since no volumes are read.
            foreach (HXTip t in Tips.Tips) t.HasTip = false;
            Tips.GetTip("P2").HasTip = true;
            Assert.Equal(0, machine.ADPCheckTip(1, out one, new[] { 2 }));
            Assert.True(one);
            Assert.Equal(0, machine.ADPCheckTip(1, out one, new[] { 1 }));
            Assert.False(one);
        }

        [Fact]
        public void ADPUnloadTipDropsTheTipOfTheGantryChannel()
        {
            MachineBase machine = Start();
            // Arm 1 drops P's tip. Arm 7 is refused with the alarm checked next.
            Assert.Equal(ResultType.Success, machine.ADPUnloadTip(1).Result);
            Assert.False(Tips.GetTip("P").HasTip);
            Assert.Equal("AxisSetIsNull", machine.ADPUnloadTip(7).AlarmInfo);
        }

        [Fact]
        public void UnloadTipsLiftsZToTheBaseHeight()
        {
            MachineBase machine = Start();
            // Z is lowered 40 first, so the eject has to lift it to the base height of 10.
            machine.ADPZDown(1, 40);
            Assert.True(machine.UnloadTips("{\"armId\":1,\"basezAxisVal\":10,\"workType\":0}").Result);
            Assert.Equal(10f, Stand.Axis("Z").Position);
            // workType 2 ejects on the channel's own Z: channel 2's Z ends at the base height and channel 1 keeps its tip;
            // channel 1's eject drops its tip, Z ends at home and the spinner P stays.
            Assert.True(machine.UnloadTips("{\"armId\":2,\"basezAxisVal\":10,\"workType\":2,\"xAxisVal\":100,\"zAxisVal\":[80]}").Result);
            Assert.Equal(10f, Tips.FindAxis("P2Z").Position);
            Assert.True(Tips.GetTip("P").HasTip);
            Assert.True(machine.UnloadTips("{\"armId\":1,\"basezAxisVal\":10,\"workType\":2,\"xAxisVal\":100,\"zAxisVal\":[80]}").Result);
            Assert.Equal(0, machine.ADPCheckTip(1, out bool mounted));
            Assert.False(mounted);
            Assert.Equal(0f, Stand.Axis("P").Position);
            Assert.Equal(0f, Stand.Axis("Z").Position);
        }
    }
}
