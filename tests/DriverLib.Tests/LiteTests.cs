/*
 * Covers the Lite machine model with xUnit facts, from homing and arm checks through tip handling,
 * liquid steps, tip boxes and outputs. Start writes another model's row, fetches the motion card,
 * writes the Lite row, creates MachineLite by reflection and asserts Initialize, Connect and, by
 * default, Home. Tip reads tip state by name (S1_Z for arm 1, S2_Z for arm 2), and Rack builds a
 * rack load for one arm. Several facts chain calls whose state carries over, such as tip volume
 * across AspirateM and DispenseM, so the order of calls inside a fact matters.
 */
using System;
using System.Reflection;
using DriverLib.Engine;
using Xunit;

namespace DriverLib.Tests
{
    /// <summary>Model Lite: MachineLite created from its software number as MethodAction does.</summary>
    public class LiteTests
    {
        /// <summary>
        /// Same sequence as the other models' helpers, with home defaulting to true; the instance
        /// is typed MachineLite.
        /// </summary>
        private static MachineLite Start(bool home = true)
        {
            // Another model's row first, so the stand-in devices are read afresh for this test.
            SoftwareRow.Write("ASPIPETTES", "X1");
            Stand.Comp<DriverManager.AxesComp>("MotionCard");
            SoftwareRow.Write("Engine.MachineLite", "Lite");
            var machine = (MachineLite)System.Reflection.Assembly.Load("DriverLib").CreateInstance("DriverLib.Engine.MachineLite");
            Assert.Equal(ResultType.Success, machine.Initialize().Result);
            Assert.Equal(ResultType.Success, machine.Connect().Result);
            if (home) Assert.Equal(ResultType.Success, machine.Home(new HomeMParam()).Result);
            return machine;
        }

        private static DriverLibrary.HXTip Tip(string name) => Stand.Comp<DriverManager.TipsComp>("TipsMotionCard").GetTip(name);
        /// <summary>
        /// Rack load for an arm; tipsUnloadH 20 is the height the arm's Z axis ends at after
        /// loading.
        /// </summary>
        private static LoadTipsMParam Rack(int arm) => new LoadTipsMParam { armId = arm, tipsX = 100, tipsY = 50, tipsHeighestH = 80, tipsUnloadH = 20 };

        [Fact]
        public void HomeHomesBothArms()
        {
            // The null-conditional call tolerates Stand.Axis returning null before Start; S2_X is
            // moved to 100 so Home must bring it back to 0.
            Stand.Axis("S2_X")?.MoveTo(100);
            Start();
            Assert.True(Stand.Axis("S2_X").IsHomed);
            Assert.Equal(0f, Stand.Axis("S2_X").Position);
        }

        [Fact]
        public void JobsBeforeHomeFailAndAnUnknownArmIsRejected()
        {
            MachineLite machine = Start(home: false);
            // Without Home, an aspirate is refused with NoHoming. After Home, arm 7 in LoadTip and
            // arm 9 in HomeZ both give AxisSetParamNull.
            Assert.Equal("NoHoming", machine.Aspirate(new AspirateMParam { armId = 1 }).AlarmInfo);
            machine.Home(new HomeMParam());
            Assert.Equal("AxisSetParamNull", machine.LoadTip(Rack(7)).AlarmInfo);
            Assert.Equal("AxisSetParamNull", machine.HomeZ(9).AlarmInfo);
        }

        [Fact]
        public void HomeZHomesTheArmZ()
        {
            MachineLite machine = Start();
            Stand.Axis("S2_Z").MoveTo(50);
            // Arm 2's Z axis is S2_Z, raised to 50 above and expected back at 0.
            Assert.Equal(ResultType.Success, machine.HomeZ(2).Result);
            Assert.Equal(0f, Stand.Axis("S2_Z").Position);
        }

        [Fact]
        public void LoadTipPicksATipAndRefusesASecond()
        {
            MachineLite machine = Start();
            Assert.Equal(ResultType.Success, machine.LoadTip(Rack(1)).Result);
            Assert.Equal(ResultType.Success, machine.LoadTip(Rack(2)).Result);
            Assert.True(Tip("S1_Z").HasTip && Tip("S2_Z").HasTip);
            // S1_Z ends at tipsUnloadH 20. A repeated load on arm 1 then fails the tip check.
            Assert.Equal(20f, Stand.Axis("S1_Z").Position);
            Assert.Equal("Operate_Check_Tips_Fail", machine.LoadTip(Rack(1)).AlarmInfo);
        }

        [Fact]
        public void UnloadTipDropsTheTipAtTheTransferPosition()
        {
            MachineLite machine = Start();
            machine.LoadTip(Rack(1));
            var param = new UnloadTipsMParam { armId = 1, transXPos = 200, transYPos = 100, disLoadFromTipY = 60, disTransY = 10 };
            Assert.Equal(ResultType.Success, machine.UnloadTip(param).Result);
            Assert.False(Tip("S1_Z").HasTip);
            // The SZ axis ends at disTransY 10. A disTransY of 70, above disLoadFromTipY 60, is
            // refused.
            Assert.Equal(10f, Stand.Axis("SZ").Position);
            param.disTransY = 70;
            Assert.Equal("DIS_TRANS_Y_BIGGER_LOAD_FROM_TIP_Y", machine.UnloadTip(param).AlarmInfo);
        }

        [Fact]
        public void ADPCheckTipAndADPUnloadTip()
        {
            MachineLite machine = Start();
            machine.LoadTip(Rack(2));
            // Returns 0 and sets exist for arm 2's tip; ADPUnloadTip then clears S2_Z.
            Assert.Equal(0, machine.ADPCheckTip(2, out bool exist));
            Assert.True(exist);
            Assert.Equal(ResultType.Success, machine.ADPUnloadTip(2).Result);
            Assert.False(Tip("S2_Z").HasTip);
        }

        [Fact]
        public void AspirateDrawsTheVolumeAndRejectsStartBelowEnd()
        {
            MachineLite machine = Start();
            machine.LoadTip(Rack(1));
            var param = new AspirateMParam { armId = 1, StartZ = 40, EndZ = 60, SuckVolume = 50, PreAirSuckVolume = 5, FinalSpeed = 50, Reserve = 50 };
            // StartZ 40 with EndZ 60 succeeds, and the tip then holds at least the SuckVolume of
            // 50. StartZ 70, past EndZ, fails.
            Assert.Equal(ResultType.Success, machine.Aspirate(param).Result);
            Assert.True(Tip("S1_Z").Volume >= 50);
            param.StartZ = 70;
            Assert.Equal(ResultType.Fail, machine.Aspirate(param).Result);
        }

        /// <summary>
        /// Valid wash dispense with TipDrainPos 10 below TipClearPos 40; the Dispense fact raises
        /// the drain to 50, above the clear position, to make it fail.
        /// </summary>
        private static DispenseMParam WashDispense() => new DispenseMParam
        {
            armId = 1, TipWashPos = 150, TipWashBackPos = 80,
            Volume = new LiteDispenseVolume { SampleVolume = 30, IsHasAirVolume = true, AirVolume = 10 },
            Operation = new LiteDispenseOperation { TipDrainPos = 10, TipClearPos = 40, TipClearOffset = 5, TipClearSpeed = 50, TipReleaseCode = 1, TipReleaseDistance = 2, TipDetectSpeed = 10 },
            Method = new LiteDispenseMethod { AspSpeed = 50, DisSpeed = 50 },
        };

        [Fact]
        public void DispenseGoesToTheWashPositionAndChecksItsSettings()
        {
            MachineLite machine = Start();
            machine.LoadTip(Rack(1));
            Assert.Equal(ResultType.Success, machine.Dispense(WashDispense()).Result);
            // WELL_X ends at TipWashPos 150.
            Assert.Equal(150f, Stand.Axis("WELL_X").Position);
            var bad = WashDispense();
            bad.Operation.TipDrainPos = 50;
            Assert.Equal(ResultType.Fail, machine.Dispense(bad).Result);
        }

        [Fact]
        public void MixRunsAtTheMixPositionAndNeedsAVolume()
        {
            MachineLite machine = Start();
            machine.LoadTip(Rack(1));
            var param = new MixMParam { armId = 1, mixCount = 3, mixvolume = 60, AppendVol = 6, AspirateActual = 20, DispenseVol = 20, AppendStartX = 100, AppendStartY = 50, AppendSafePosTopZ = 10, MixStart = 40, MixEnd = 60, MixAxisType = 1, MixSupPosOffset = 2 };
            // VX ends at AppendStartX 100. A mixvolume of 0 gives MixParamsOutOfRange.
            Assert.Equal(ResultType.Success, machine.Mix(param).Result);
            Assert.Equal(100f, Stand.Axis("VX").Position);
            param.mixvolume = 0;
            Assert.Equal("MixParamsOutOfRange", machine.Mix(param).AlarmInfo);
        }

        [Fact]
        public void AspirateMDispenseMAndMixMMoveLiquidThroughTheTip()
        {
            MachineLite machine = Start();
            machine.LoadTip(Rack(1));
            // After the MixM cycles, S1_Z holds 0 volume, the same as before them.
            machine.MixM(new MixMParam { armId = 1, xAxisVal = 100, yAxisVal = 50, zAxisVal = 2, basezAxisVal = 5, mixCount = 2, mixvolume = 99, wellzAxisVal = 4, mixAspirateDistance = 0, mixAspirateSpeed = 10, mixDispenseSpeed = 10 });
            Assert.Equal(0f, Tip("S1_Z").Volume);
            var aspirate = new AspirateMParam { armId = 1, xAxisVal = 100, yAxisVal = 50, zAxisVal = 30, basezAxisVal = 5, pAxisVal = 40, wellBottomSafeDistance = 5 };
            // AspirateM draws pAxisVal: 0 + 40 = 40.
            machine.AspirateM(aspirate);
            Assert.Equal(40f, Tip("S1_Z").Volume);
            var dispense = new DispenseMParam { armId = 1, xAxisVal = 109, yAxisVal = 50, zAxisVal = 20, pAxisVal = 15, repeatNum = 1, isMultipleDispense = true, useSetDistance = true, volumeCompnentFileName = "0&0", custWellId = 1 };
            // With useSetDistance, the set pAxisVal of 15 is given back: 40 - 15 = 25.
            machine.DispenseM(dispense);
            Assert.Equal(25f, Tip("S1_Z").Volume);
            // Without a set distance DispenseM gives back what the last AspirateM drew (40).
            machine.AspirateM(aspirate);
            dispense.useSetDistance = false;
            // Trace: the second AspirateM raises the volume to 25 + 40 = 65, and this DispenseM
            // gives back 40: 65 - 40 = 25.
            machine.DispenseM(dispense);
            Assert.Equal(25f, Tip("S1_Z").Volume);
            // A second give-back of the 40 drawn is more than the 25 the channel holds: refused, nothing given.
            Assert.Equal("TipUnderflow S1_Z", Assert.Throws<InvalidOperationException>(() => machine.DispenseM(dispense)).Message);
            Assert.Equal(25f, Tip("S1_Z").Volume);
            // Without a volume compensation name the set distance is given back uncompensated.
            dispense.useSetDistance = true;
            dispense.volumeCompnentFileName = null;
            // Trace: 25 - 15 = 10.
            machine.DispenseM(dispense);
            Assert.Equal(10f, Tip("S1_Z").Volume);
            // Arm 2 has had no tip loaded in this fact, and its AspirateM throws.
            Assert.Throws<InvalidOperationException>(() => machine.AspirateM(new AspirateMParam { armId = 2, xAxisVal = 100, yAxisVal = 50, zAxisVal = 30, pAxisVal = 40 }));
            // AspirateM/DispenseM never cancel their interrupt watchers; unplug the motion card so they end here.
            typeof(MachineBase).GetField("_axesComp", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(machine, null);
        }

        [Fact]
        public void LoadTipsAndUnloadTipsTravelAtBaseHeight()
        {
            MachineLite machine = Start();
            // LoadTips on arm 2 travels to X 300 and mounts S2_Z. UnloadTips at X 320 drops the
            // tip and returns S2_Z to 0.
            machine.LoadTips(new LoadTipsMParam { armId = 2, xAxisVal = 300, yAxisVal = 60, basezAxisVal = 5 });
            Assert.Equal(300f, Stand.Axis("S2_X").Position);
            Assert.True(Tip("S2_Z").HasTip);
            machine.UnloadTips(new UnloadTipsMParam { armId = 2, xAxisVal = 320, yAxisVal = 60, basezAxisVal = 5 });
            Assert.Equal(320f, Stand.Axis("S2_X").Position);
            Assert.False(Tip("S2_Z").HasTip);
            Assert.Equal(0f, Stand.Axis("S2_Z").Position);
        }

        [Fact]
        public void TipBoxLoadsOnceAndUnloads()
        {
            MachineLite machine = Start();
            var box = new TipBlineParam { slotId = 2, xAxisVal = 500, yAxisVal = 30 };
            // Slot 2 is recorded in LoadedTipBoxes with TIP_X at 500. Loading the same slot again
            // throws, and unloading removes it.
            machine.TipBlineLoad(box);
            Assert.Equal(500f, Stand.Axis("TIP_X").Position);
            Assert.Contains(2, Stand.Comp<DriverManager.TipsComp>("TipsMotionCard").LoadedTipBoxes);
            Assert.Throws<InvalidOperationException>(() => machine.TipBlineLoad(box));
            machine.TipBlineUnLoad(box);
            Assert.DoesNotContain(2, Stand.Comp<DriverManager.TipsComp>("TipsMotionCard").LoadedTipBoxes);
        }

        [Fact]
        public void ZAllHomeArmZDownAndMachineResetAlarm()
        {
            MachineLite machine = Start();
            // The tip-box arm (no "well" type) stays down; a well arm lifts again after the move.
            machine.ArmZDown(3, 40, 20);
            Assert.Equal(40f, Stand.Axis("TIPZ1").Position);
            machine.ArmZDown(2, 40, 20);
            Assert.Equal(0f, Stand.Axis("S2_Z").Position);
            // ZAllHome brings TIPZ1 back from 40 to 0.
            machine.ZAllHome();
            Assert.Equal(0f, Stand.Axis("TIPZ1").Position);
            Stand.Axis("WELL_X").IsAlarm = true;
            // Resetting with 1 clears the alarm flag set on WELL_X.
            machine.MachineResetAlarm(1);
            Assert.False(Stand.Axis("WELL_X").IsAlarm);
        }

        [Fact]
        public void FFUFloodlightAndSterilizingLampSwitchTheirOutputs()
        {
            MachineLite machine = Start();
            // Each output reports its status as on after being switched with 1.
            Assert.Equal(ResultType.Success, machine.FFU(1).Result);
            Assert.True(machine.FFUStatus);
            Assert.Equal(ResultType.Success, machine.Floodlight(1).Result);
            Assert.True(machine.FloodlightStatus);
            Assert.Equal(ResultType.Success, machine.SterilizingLamp(1).Result);
            Assert.True(machine.SterilizingLampStatus);
        }
    }
}
