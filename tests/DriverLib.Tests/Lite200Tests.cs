/*
 * Drives the Lite200 machine model through xUnit facts. Start writes another model's row, fetches
 * the motion card, writes the Lite200 row, creates MachineLite200 by reflection and asserts
 * Initialize, Connect and, by default, Home; only GetAxisSet runs unhomed. Dish builds a
 * stock-dish load for arm 1 or 2, and Tip reads tip state by name (P1, P2) from the tips
 * component. Most facts pair a successful call with one changed parameter that must fail, checked
 * by Result or exact alarm text.
 */
using DriverLib.Engine;
using Xunit;

namespace DriverLib.Tests
{
    /// <summary>Model Lite200: MachineLite200 created from its software number as MethodAction does.</summary>
    public class Lite200Tests
    {
        /// <summary>
        /// Home defaults to true here. The instance is typed MachineLite200, so members of that
        /// class itself, such as DistanceMeasure and GetAxisSet, are reachable.
        /// </summary>
        private static MachineLite200 Start(bool home = true)
        {
            // Another model's row first, so the stand-in devices are read afresh for this test.
            SoftwareRow.Write("ASPIPETTES", "X1");
            Stand.Comp<DriverManager.AxesComp>("MotionCard");
            SoftwareRow.Write("Engine.MachineLite200", "Lite200");
            var machine = (MachineLite200)System.Reflection.Assembly.Load("DriverLib").CreateInstance("DriverLib.Engine.MachineLite200");
            Assert.Equal(ResultType.Success, machine.Initialize().Result);
            Assert.Equal(ResultType.Success, machine.Connect().Result);
            if (home) Assert.Equal(ResultType.Success, machine.Home(new HomeMParam()).Result);
            return machine;
        }

        /// <summary>
        /// Fetches the tips component anew on each call and returns the named tip.
        /// </summary>
        private static DriverLibrary.HXTip Tip(string name) => Stand.Comp<DriverManager.TipsComp>("TipsMotionCard").GetTip(name);
        /// <summary>
        /// Valid stock-dish load for the given arm: safeMinPosOfTip 10 lies below safeMaxPosOfTip
        /// 80, and the LoadTip fact inverts this to provoke an alarm.
        /// </summary>
        private static LoadTipsMParam Dish(int arm) => new LoadTipsMParam { armId = arm, yPosForStockDish = 120, zPosForStockDish = 40, safeMinPosOfTip = 10, safeMaxPosOfTip = 80 };

        [Fact]
        public void HomeHomesTheArmAndSwizzleAxes()
        {
            // The null-conditional call lets this line run even if Stand.Axis returns null for
            // Swiz before Start; the move puts Swiz at 90 so Home must bring it back.
            Stand.Axis("Swiz")?.MoveTo(90);
            Start();
            Assert.True(Stand.Axis("Swiz").IsHomed);
            Assert.Equal(0f, Stand.Axis("Swiz").Position);
            // The gripper lift is parked at home + 8, capped at its safe maximum (5).
            Assert.Equal(5f, Stand.Axis("Arm1").Position);
        }

        [Fact]
        public void HomeZHomesTheArmLift()
        {
            MachineLite200 machine = Start();
            Stand.Axis("Arm1").MoveTo(50);
            // Arm 1's HomeZ acts on the Arm1 lift and arm 2's on Arm2.
            Assert.Equal(ResultType.Success, machine.HomeZ(1).Result);
            Assert.Equal(0f, Stand.Axis("Arm1").Position);
            // Arm 2's lift is raised off the gripper first, then homed.
            Stand.Axis("Arm2").MoveTo(30);
            Assert.Equal(ResultType.Success, machine.HomeZ(2).Result);
            Assert.Equal(0f, Stand.Axis("Arm2").Position);
            // Arm id 9 yields Fail rather than an exception.
            Assert.Equal(ResultType.Fail, machine.HomeZ(9).Result);
        }

        [Fact]
        public void LoadTipPicksFromTheStockDishAndChecksItsHeights()
        {
            MachineLite200 machine = Start();
            Assert.Equal(ResultType.Success, machine.LoadTip(Dish(1)).Result);
            Assert.Equal(ResultType.Success, machine.LoadTip(Dish(2)).Result);
            // Arm 1 loads tip P1 and arm 2 loads P2. A second load on arm 1 while P1 is held
            // fails.
            Assert.True(Tip("P1").HasTip && Tip("P2").HasTip);
            Assert.Equal(ResultType.Fail, machine.LoadTip(Dish(1)).Result);
            var bad = Dish(1);
            bad.safeMinPosOfTip = 90;
            // Min 90 above max 80 is reported with this exact text.
            Assert.Equal("safeMinPosOfTip > safeMaxPosOfTip", machine.LoadTip(bad).AlarmInfo);
        }

        [Fact]
        public void UnloadTipReleasesTheTipAtTheDropPosition()
        {
            MachineLite200 machine = Start();
            machine.LoadTip(Dish(1));
            var param = new UnloadTipsMParam { armId = 1, xAxisVal = 300, yAxisVal = 100, zAxisVal = 60, basezAxisVal = 10 };
            // Success clears P1 and leaves X at the drop X of 300. The same call with X 900 is
            // refused.
            Assert.Equal(ResultType.Success, machine.UnloadTip(param).Result);
            Assert.False(Tip("P1").HasTip);
            Assert.Equal(300f, Stand.Axis("X").Position);
            param.xAxisVal = 900;
            Assert.Equal(ResultType.Fail, machine.UnloadTip(param).Result);
        }

        [Fact]
        public void ADPCheckTipAndADPUnloadTip()
        {
            MachineLite200 machine = Start();
            machine.LoadTip(Dish(2));
            // For arm 2's loaded tip, ADPCheckTip returns 0 and sets exist; for arm 9 it returns
            // -1.
            Assert.Equal(0, machine.ADPCheckTip(2, out bool exist));
            Assert.True(exist);
            Assert.Equal(ResultType.Success, machine.ADPUnloadTip(2).Result);
            Assert.False(Tip("P2").HasTip);
            Assert.Equal(-1, machine.ADPCheckTip(9, out exist));
        }

        [Fact]
        public void AspirateChecksItsSpeedsAndRuns()
        {
            MachineLite200 machine = Start();
            machine.LoadTip(Dish(1));
            var param = new AspirateMParam { armId = 1, xAxisVal = 100, yAxisVal = 50, SafeZ = 10, LiqSurfaceZ = 40, TubeBottomZ = 90, pAxisVal = 50, tipVolume = 1000, aspirateSpeed = 50, aspirateAcceleration = 100, aspirateDeceleration = 100, MoveDownSpeed = 50, MoveUpSpeed = 50, LiqTransZ = 20 };
            // With all speeds non-zero the aspirate succeeds and X ends at 100. An acceleration of
            // 0 fails with the aspirate speed alarm.
            Assert.Equal(ResultType.Success, machine.Aspirate(param).Result);
            Assert.Equal(100f, Stand.Axis("X").Position);
            param.aspirateAcceleration = 0;
            Assert.Equal("CN1294: aspirate speed", machine.Aspirate(param).AlarmInfo);
        }

        [Fact]
        public void DispenseRejectsAStartBelowTheEndAndMoreThanTheTipHolds()
        {
            MachineLite200 machine = Start();
            machine.LoadTip(Dish(1));
            var param = new DispenseMParam { armId = 1, xAxisVal = 120, yAxisVal = 60, zAxisVal = 10, SXEndZAxisPos = 60, wellzAxisVal = 40, wellBottomzAxisVal = 90, pAxisVal = 20, dispenseSpeed = 50, dispenseOutSpeed = 50 };
            // A zAxisVal of 10 with SXEndZAxisPos 60 passes; a zAxisVal of 70, beyond the end of
            // 60, gives the start-over-end alarm.
            Assert.Equal(ResultType.Success, machine.Dispense(param).Result);
            param.zAxisVal = 70;
            Assert.Equal("SXStartHightOverSXEndHightStr", machine.Dispense(param).AlarmInfo);
            param.MixDepositVol = 1000;
            // zAxisVal is still 70 here, yet the volume alarm is returned, so the volume check
            // runs before the height check. The text embeds the numbers 1000 and 0.
            Assert.Equal("SuckAndDispVolOverRangeStr1000(max) 0(allPlus)", machine.Dispense(param).AlarmInfo);
        }

        [Fact]
        public void MixNeedsItsVolumeWithinTheInterval()
        {
            MachineLite200 machine = Start();
            machine.LoadTip(Dish(1));
            var param = new MixMParam { armId = 1, MixPos = new Lite200MixPosition { X = 100, Y = 50, Z = 10 }, WashTipZPos = 20, MixLiquidZPos = 40, MixLiquidVolume = 30, MixTime = 2, MixLiquidInterval = 40, MixLiquidTH = 5, TipDeadVolume = 5, MixStartAspPosFlag = 1, MixStartAspHeight = 5, MixEndDspPosFlag = 1, MixEndDspHeight = 5 };
            // MixLiquidVolume 30 runs with MixLiquidInterval 40 but fails once the interval drops
            // to 10.
            Assert.Equal(ResultType.Success, machine.Mix(param).Result);
            param.MixLiquidInterval = 10;
            Assert.Equal(ResultType.Fail, machine.Mix(param).Result);
        }

        [Fact]
        public void ChoiceNeedsTheArmsTipAndChecksTheHoleRowCount()
        {
            MachineLite200 machine = Start();
            var param = new ChoiceMParam { Arm_Id = 2, PitchHoleCount = 2, xAxisVal = 150, yAxisVal = 80, Z = 60, Z_OffSet = 5 };
            // Arm 2 without a tip fails with this alarm. After Dish(2) the same call succeeds, and
            // a PitchHoleCount of 9 gives the range alarm below.
            Assert.Equal("吸头盒检测异常", machine.Choice(param).AlarmInfo);
            machine.LoadTip(Dish(2));
            Assert.Equal(ResultType.Success, machine.Choice(param).Result);
            param.PitchHoleCount = 9;
            Assert.Equal("当前孔排数量超出可用范围", machine.Choice(param).AlarmInfo);
        }

        [Fact]
        public void CoatingNeedsTheArmsTipAndChecksItsBounds()
        {
            MachineLite200 machine = Start();
            var param = new CoatingMParam { armId = 2, Offset = 2, UBXVal = 10, LBXVal = 20, UBYVal = 30, StartXVal = 100, StartYVal = 50, LongDistance = 40, LongDistance2 = 20, CoatingSpeed = 50, TipDistance = 2, WorkSupportPos = "100,50" };
            // Without arm 2's tip, Coating returns code 010516. With the tip it succeeds, and
            // lowering LBXVal from 20 to 5, below UBXVal 10, returns 010438.
            Assert.Equal("010516", machine.Coating(param).AlarmInfo);
            machine.LoadTip(Dish(2));
            Assert.Equal(ResultType.Success, machine.Coating(param).Result);
            param.LBXVal = 5;
            Assert.Equal("010438", machine.Coating(param).AlarmInfo);
        }

        [Fact]
        public void DistanceMeasureReadsEveryGridPoint()
        {
            MachineLite200 machine = Start();
            // A 2 by 2 grid at spacing 10 gives four readings, one Details entry per point.
            var param = new UltrasonicMParam { CultureName = "plate1", StartXposition = 100, StartYposition = 60, EndYposition = 20, GraduationQuantityXdirection = 2, GraduationQuantityYdirection = 2, GraduationSpacingXdirection = 10, GraduationSpacingYdirection = 10, MeasureMoveSpeed = 50 };
            HxResult result = machine.DistanceMeasure(param);
            Assert.Equal(ResultType.Success, result.Result);
            Assert.Equal(4, result.Details.Count);
            // The sensor 60 above the deck reads 45 over the 15 high plate.
            Assert.All(result.Details, d => Assert.Equal("CD_DistanceMeasureValue:45", d));
        }

        [Fact]
        public void GetAxisSetNamesTheRobotBrands()
        {
            MachineLite200 machine = Start(home: false);
            // Called on an unhomed machine; arm 1's axis set reports Epson.
            Assert.Equal("Epson", machine.GetAxisSet(1).Epson);
        }

        [Fact]
        public void FFUFloodlightAndSterilizingLampSwitchTheirOutputs()
        {
            MachineLite200 machine = Start();
            Assert.Equal(ResultType.Success, machine.FFU(1).Result);
            Assert.True(machine.FFUStatus);
            Assert.Equal(ResultType.Success, machine.Floodlight(1).Result);
            Assert.True(machine.FloodlightStatus);
            Assert.Equal(ResultType.Success, machine.SterilizingLamp(1).Result);
            Assert.True(machine.SterilizingLampStatus);
        }
    }
}
