using DriverLib.Engine;
using Xunit;

namespace DriverLib.Tests
{
    /// <summary>Model X5 (issue 10): MachineX5 created from its software number as MethodAction does.</summary>
    public class X5Tests
    {
        private static MachineBase Start()
        {
            SoftwareRow.Write("Engine.MachineX5", "X5");
            var machine = (MachineBase)System.Reflection.Assembly.Load("DriverLib").CreateInstance("DriverLib.Engine.MachineX5");
            Assert.Equal(ResultType.Success, machine.Initialize().Result);
            Assert.Equal(ResultType.Success, machine.Connect().Result);
            return machine;
        }

        [Fact]
        public void GripperYMovesForwardAndBackwardAndRefusesLeavingTheRange()
        {
            MachineBase machine = Start();
            float start = Stand.Axis("GY").Position;
            Assert.Equal(ResultType.Success, machine.GripperYMoveForward(20, 1).Result);
            Assert.Equal(start + 20, Stand.Axis("GY").Position);
            Assert.Equal(ResultType.Success, machine.GripperYMoveBackward(20, 1).Result);
            Assert.Equal(start, Stand.Axis("GY").Position);
            Assert.Equal(ResultType.Fail, machine.GripperYMoveForward(500, 1).Result);
            Assert.Equal(start, Stand.Axis("GY").Position);
        }

        [Fact]
        public void GripperRotatesForwardByANegativeAngleAndReverseByAPositiveOne()
        {
            var machine = (MachineX5)Start();
            var rotate = Stand.Comp<DriverManager.GrippersComp>("Gripper").FindAxis("GR");
            float start = rotate.Position;
            Assert.Equal(ResultType.Success, machine.GripperRotateForward(30, 1).Result);
            Assert.Equal(start - 30, rotate.Position);
            Assert.Equal(ResultType.Success, machine.GripperRotateReverse(30, 1).Result);
            Assert.Equal(start, rotate.Position);
        }

        [Fact]
        public void ADPCheckTipTranslatesTheChannelsAndRefusesAnUnknownArm()
        {
            MachineBase machine = Start();
            var tips = Stand.Comp<DriverManager.TipsComp>("TipsMotionCard");
            foreach (var tip in tips.Tips) tip.HasTip = false;
            // Channel 1 is the last axis of the arm after translation.
            tips.GetTip("4").HasTip = true;
            Assert.Equal(0, machine.ADPCheckTip(1, out bool exist, new[] { 1 }));
            Assert.True(exist);
            tips.GetTip("4").HasTip = false;
            tips.GetTip("3").HasTip = true;
            Assert.Equal(0, machine.ADPCheckTip(1, out exist, new[] { 1 }));
            Assert.False(exist);
            Assert.Equal(-1, machine.ADPCheckTip(7, out exist, new[] { 1 }));
        }
        [Fact]
        public void SterilizingLampSwitchesItsOutput()
        {
            MachineBase machine = Start();
            var io = Stand.Comp<DriverManager.AxesComp>("MotionCard").IO;
            Assert.Equal(ResultType.Success, machine.SterilizingLamp(1).Result);
            Assert.True(io["Sterilize"]);
            Assert.Equal(ResultType.Success, machine.SterilizingLamp(0).Result);
            Assert.False(io["Sterilize"]);
        }
        [Fact]
        public void HomeHomesTheArmAndHomeZRefusesAnUnknownArm()
        {
            MachineBase machine = Start();
            Stand.Axis("AX0:1").MoveTo(100);
            Assert.Equal(ResultType.Success, machine.Home(new HomeMParam()).Result);
            Assert.Equal(0f, Stand.Axis("AX0:1").Position);
            Assert.Equal(ResultType.Success, machine.HomeZ(1).Result);
            Assert.Equal("GetAxisSetErrInfo", machine.HomeZ(7).AlarmInfo);
        }

        [Fact]
        public void FFUFloodlightAndFFUSpeedSwitchTheirOutputs()
        {
            MachineBase machine = Start();
            var io = Stand.Comp<DriverManager.AxesComp>("MotionCard").IO;
            Assert.Equal(ResultType.Success, machine.FFU(1).Result);
            Assert.True(io["NJYF"]);
            Assert.Equal(ResultType.Success, machine.Floodlight(1).Result);
            Assert.True(io["NJYDG"]);
            Assert.Equal(ResultType.Success, machine.FFUSpeed(60).Result);
            Assert.Equal(60, Stand.Comp<DriverManager.SupportsComp>("ADPComp").FFUSpeedPercent[1]);
            Assert.Equal("ParametersIllegal", machine.FFUSpeed(101).AlarmInfo);
        }
    }
}
