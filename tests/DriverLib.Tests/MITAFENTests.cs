using DriverLib.Engine;
using Xunit;

namespace DriverLib.Tests
{
    /// <summary>Model MITAFEN (issue 18): MachineMITAFEN created from its software number as MethodAction does.</summary>
    public class MITAFENTests
    {
        private static DriverManager.TipsComp Tips => Stand.Comp<DriverManager.TipsComp>("TipsMotionCard");
        private static DriverManager.GrippersComp Gripper2 => Stand.Comp<DriverManager.GrippersComp>("Gripper2");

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

        private static LoadTipsMParam Load(float startZ, float loadZ)
            => new LoadTipsMParam { armId = 1, xAxisVal = 100, yAxisVal = 120, basezAxisVal = startZ, zAxisVal = loadZ };

        [Fact]
        public void LoadTipPressesATipOnAndRefusesBeforeHomeBadHeightsOrATipAlreadyOn()
        {
            Assert.Equal("GetNotGoHomeAlarmInfo", Start(home: false).LoadTip(Load(20, 60)).AlarmInfo);
            MachineBase machine = Start();
            Assert.Equal("GetParamErrorLZInfo PullUpHeight > ContactInTipMemHeight", machine.LoadTip(Load(80, 60)).AlarmInfo);
            Assert.Equal(ResultType.Success, machine.LoadTip(Load(20, 60)).Result);
            Assert.True(Tips.GetTip("P").HasTip);
            Assert.Equal(20f, Stand.Axis("Z").Position);
            Assert.Equal(0, machine.ADPCheckTip(1, out bool exist, new[] { 1 }));
            Assert.True(exist);
            Assert.Equal("GetCheckTipStateErrorInfo", machine.LoadTip(Load(20, 60)).AlarmInfo);
        }

        [Fact]
        public void UnloadTipStripsTheTipAtTheGivenPointAndRefusesAnUnknownArm()
        {
            MachineBase machine = Start();
            Tips.GetTip("P").HasTip = true;
            var param = new UnloadTipsMParam { armId = 1, xAxisVal = 300, yAxisVal = 50, basezAxisVal = 10, zAxisVal = 40 };
            Assert.Equal(ResultType.Success, machine.UnloadTip(param).Result);
            Assert.False(Tips.GetTip("P").HasTip);
            Assert.Equal(300f, Stand.Axis("X").Position);
            Assert.Equal(40f, Stand.Axis("Z").Position);
            param.armId = 3;
            Assert.Equal("ArmNotFound", machine.UnloadTip(param).AlarmInfo);
        }

        [Fact]
        public void ADPUnloadTipStripsTheArmsTip()
        {
            MachineBase machine = Start();
            Tips.GetTip("P").HasTip = true;
            Assert.Equal(ResultType.Success, machine.ADPUnloadTip(1, new[] { 1 }).Result);
            Assert.Equal(0, machine.ADPCheckTip(1, out bool exist, new[] { 1 }));
            Assert.False(exist);
            Assert.Equal(-1, machine.ADPCheckTip(9, out bool none, new[] { 1 }));
        }

        [Fact]
        public void MixStrokesBetweenItsLayersAndRefusesWithoutATipOrWithABadLayer()
        {
            MachineBase machine = Start();
            var mix = new MixMParam
            {
                armId = 1, xAxisVal = 50, yAxisVal = 100, basezAxisVal = 20, wellzAxisVal = 30, wellBottomzAxisVal = 45,
                mixvolume = 50, mixCount = 2, mixAspiratePositionValue = 2, mixAspirateDistance = 5,
                mixDispensePositionValue = 1, mixDispenseDistance = 2
            };
            Assert.Equal("7068", machine.Mix(mix).AlarmInfo);
            Tips.GetTip("P").HasTip = true;
            Assert.Equal(ResultType.Success, machine.Mix(mix).Result);
            Assert.Equal(0f, Tips.GetTip("P").Volume);
            Assert.Equal(20f, Stand.Axis("Z").Position);
            Assert.Equal(50f, Stand.Axis("XS").Position);
            mix.mixAspiratePositionValue = 3;
            Assert.Equal("3449", machine.Mix(mix).AlarmInfo);
        }

        [Fact]
        public void GripperJobsMoveTheGrippersAxesAndRefuseAnUnknownArm()
        {
            MachineBase machine = Start();
            float jaw = Gripper2.FindAxis("GJ").Position, y = Stand.Axis("Y2").Position;
            Assert.Equal(ResultType.Success, machine.GripperOpen(10, 2).Result);
            Assert.Equal(ResultType.Success, machine.GripperClose(4, 2).Result);
            Assert.Equal(jaw + 6, Gripper2.FindAxis("GJ").Position);
            // A rotation's target is counted from the arm's gripper axis (the one with the set's Id, the jaw).
            Assert.Equal(ResultType.Success, machine.GripperRotateForward(30, 2).Result);
            Assert.Equal(jaw + 36, Gripper2.FindAxis("GR2").Position);
            Assert.Equal(ResultType.Success, machine.GripperRotateReverse(10, 2).Result);
            Assert.Equal(jaw - 4, Gripper2.FindAxis("GR2").Position);
            Assert.Equal(ResultType.Success, machine.GripperYMoveForward(15, 2).Result);
            Assert.Equal(ResultType.Success, machine.GripperYMoveBackward(5, 2).Result);
            Assert.Equal(y + 10, Stand.Axis("Y2").Position);
            Assert.Equal(ResultType.Success, machine.GripperZDown(5, 2).Result);
            Assert.Equal(ResultType.Success, machine.GripperZUp(5, 2).Result);
            Assert.Equal(jaw - 4, Gripper2.FindAxis("GR2").Position);
            Assert.Equal("AxisSetIsNullInformationStr", machine.GripperOpen(10, 7).AlarmInfo);
            Assert.Equal(ResultType.Fail, machine.GripperOpen(500, 2).Result);
        }

        [Fact]
        public void GripperHomesBringTheirAxesToZero()
        {
            MachineBase machine = Start();
            machine.GripperOpen(10, 2);
            machine.GripperRotateForward(30, 2);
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
            var param = new AspirateMParam { armId = 1, xAxisVal = 50, yAxisVal = 100, basezAxisVal = 20, zAxisVal = 40, pAxisVal = 100,
                aspirateSpeed = 10, aspirateAcceleration = 10, aspirateDeceleration = 10, aspirateEnterSpeed = 20, aspirateOutSpeed = 40,
                isBeforeAir = true, beforeAirpAxisVal = 10, isKnockWall = true, knockDirection = 1, knockSpeed = 20, knockWellxOryAxisVal = 2 };
            Assert.Equal(ResultType.Success, machine.Aspirate(param).Result);
            Assert.Equal(50f, Stand.Axis("X").Position);
            Assert.Equal(20f, Stand.Axis("Z").Position);
            Assert.Equal(110f, Tips.GetTip("P").Volume);
            param.pAxisVal = -5;
            Assert.Equal("吸液参数不可小于0！", machine.Aspirate(param).AlarmInfo);
        }

        [Fact]
        public void DispenseGivesBackUpToTheArmsLevelAndRefusesAHigherLevel()
        {
            MachineBase machine = Start();
            Tips.GetTip("P").HasTip = true;
            Tips.GetTip("P").Volume = 100;
            Assert.True(Stand.Axis("X").MoveTo(50) && Stand.Axis("P").MoveTo(100));
            var param = new DispenseMParam { armId = 1, xAxisVal = 50, yAxisVal = 100, zAxisVal = 40, basezAxisVal = 20, pAxisVal = 40,
                dispenseSpeed = 10, dispenseEnterSpeed = 20, dispenseOutSpeed = 40, PitchOffVolume = 2, PitchOffSpeed = 5 };
            Assert.Equal(ResultType.Success, machine.Dispense(param).Result);
            Assert.Equal(60f, Tips.GetTip("P").Volume);
            Assert.Equal(20f, Stand.Axis("Z").Position);
            param.pAxisVal = 100;
            Assert.Equal("LiquidLevelOutOfRangeMessage5278", machine.Dispense(param).AlarmInfo);
        }

        [Fact]
        public void InterruptWithNothingRunningSucceedsAtOnce()
        {
            MachineBase machine = Start();
            Assert.Equal(ResultType.Success, machine.Interrupt((int)InterruptCammand.Stop, false, 1).Result);
        }
    }
}
