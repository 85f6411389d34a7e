using DriverLib.Engine;
using DriverManager;
using Xunit;

namespace DriverLib.Tests
{
    /// <summary>Model NucleicAcid_2 (issue 20), joined through MethodAction as the host does.</summary>
    public class NucleicAcid_2Tests
    {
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
            Assert.True(Stand.Comp<TipsComp>("TipsMotionCard").FindAxis("C2").IsHomed);
        }

        [Fact]
        public void HomeZHomesAnArmAndRejectsAnUnknownOne()
        {
            MachineBase machine = Start();
            Assert.Equal(ResultType.Success, machine.HomeZ(1).Result);
            Assert.Equal("armIdError", machine.HomeZ(9).AlarmInfo);
        }

        [Fact]
        public void MoveDrivesTheFirstArmInsideItsRange()
        {
            MachineBase machine = Start();
            Assert.Equal(ResultType.Success, machine.Move(120, 80).Result);
            Assert.Equal(120f, Stand.Axis("X1").Position);
            Assert.Equal(ResultType.Fail, machine.Move(900, 80).Result);
        }

        [Fact]
        public void GripperYMovesForwardAndBackBy()
        {
            MachineBase machine = Start();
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
            Assert.Equal(ResultType.Success, machine.ADPUnloadTip(1, new[] { 1, 2 }).Result);
            Assert.Equal("InfoNotSupport", machine.ADPZAlarmReset(1, new[] { 1 }).AlarmInfo);
        }

        [Fact]
        public void ADPCheckTipNeedsChannels()
        {
            MachineBase machine = Start();
            Assert.Equal(0, machine.ADPCheckTip(1, out bool _, new[] { 1, 2 }));
            Assert.Equal(-1, machine.ADPCheckTip(1, out bool _, null));
        }

        [Fact]
        public void FfuFloodlightAndLampSwitchTheirOutputs()
        {
            MachineBase machine = Start();
            Assert.Equal(ResultType.Success, machine.FFU(1).Result);
            Assert.Equal(ResultType.Success, machine.FFUSpeed(60).Result);
            Assert.Equal(ResultType.Success, machine.Floodlight(1, 1).Result);
            Assert.Equal(ResultType.Success, machine.SterilizingLamp(1, 1).Result);
        }
    }
}
