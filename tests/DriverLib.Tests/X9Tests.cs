using DriverLib.Engine;
using Xunit;

namespace DriverLib.Tests
{
    /// <summary>Model X9 (issue 11): MachineX9 created from its software number as MethodAction does.</summary>
    public class X9Tests
    {
        private static MachineBase Start()
        {
            SoftwareRow.Write("Engine.MachineX9", "X9");
            var machine = (MachineBase)System.Reflection.Assembly.Load("DriverLib").CreateInstance("DriverLib.Engine.MachineX9");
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
            var machine = (MachineX9)Start();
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
            tips.GetTip("Z8").HasTip = true;
            Assert.Equal(0, machine.ADPCheckTip(1, out bool exist, new[] { 1 }));
            Assert.True(exist);
            tips.GetTip("Z8").HasTip = false;
            tips.GetTip("Z7").HasTip = true;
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
            Assert.True(io["sterilizing_lamp"]);
            Assert.Equal(ResultType.Success, machine.SterilizingLamp(0).Result);
            Assert.False(io["sterilizing_lamp"]);
        }
        [Fact]
        public void ADPUnloadTipDropsTwoChannelsAndRefusesChannelNine()
        {
            MachineBase machine = Start();
            var tips = Stand.Comp<DriverManager.TipsComp>("TipsMotionCard");
            foreach (var tip in tips.Tips) tip.HasTip = true;
            Assert.Equal(ResultType.Success, machine.ADPUnloadTip(1, new[] { 1, 2 }).Result);
            Assert.Equal(2, System.Linq.Enumerable.Count(tips.Tips, t => !t.HasTip));
            Assert.Equal(ResultType.Fail, machine.ADPUnloadTip(1, new[] { 9 }).Result);
        }
        [Fact]
        public void HomeHomesTheArmAndHomeZTheChannels()
        {
            MachineBase machine = Start();
            foreach (var tip in Stand.Comp<DriverManager.TipsComp>("TipsMotionCard").Tips) tip.HasTip = false;
            Stand.Axis("R").MoveTo(90);
            Assert.Equal(ResultType.Success, machine.Home(new HomeMParam()).Result);
            Assert.Equal(0f, Stand.Axis("R").Position);
            var tips = Stand.Comp<DriverManager.TipsComp>("TipsMotionCard");
            tips.FindAxis("Z3").MoveTo(40);
            Assert.Equal(ResultType.Success, machine.HomeZ(1).Result);
            Assert.Equal(0f, tips.FindAxis("Z3").Position);
            Assert.Equal("NoExistAxis", machine.HomeZ(7).AlarmInfo);
        }

        [Fact]
        public void HomeFailsWhileAChannelStillHoldsATip()
        {
            MachineBase machine = Start();
            Stand.Comp<DriverManager.TipsComp>("TipsMotionCard").GetTip("Z1").HasTip = true;
            Assert.Equal(ResultType.Fail, machine.Home(new HomeMParam()).Result);
            Stand.Comp<DriverManager.TipsComp>("TipsMotionCard").GetTip("Z1").HasTip = false;
        }

        [Fact]
        public void FFUFloodlightAndFFUSpeedSwitchTheirOutputs()
        {
            MachineBase machine = Start();
            var io = Stand.Comp<DriverManager.AxesComp>("MotionCard").IO;
            Assert.Equal(ResultType.Success, machine.FFU(1).Result);
            Assert.True(io["Ffu_001"]);
            Assert.Equal(ResultType.Success, machine.Floodlight(1, 2).Result);
            Assert.True(io["Floodlight_001"]);
            Assert.Equal(ResultType.Success, machine.FFUSpeed(60).Result);
            Assert.Equal(60, Stand.Comp<DriverManager.SupportsComp>("ADPComp").FFUSpeedPercent[1]);
            Assert.Equal("ParameterError", machine.FFUSpeed(101).AlarmInfo);
        }
    }
}
