using DriverLib.Engine;
using Xunit;

namespace DriverLib.Tests
{
    /// <summary>The start (issue 3): the base machine joined through MethodAction as the host does.</summary>
    public class StartTests
    {
        private static MachineBase Start()
        {
            MachineBase machine = SoftwareRow.Join("ASPIPETTES", "X1");
            Assert.Equal(ResultType.Success, machine.Initialize().Result);
            Assert.Equal(ResultType.Success, machine.Connect().Result);
            return machine;
        }

        [Fact]
        public void MethodActionCreatesTheBaseMachineAndInitializeReadsTheModel()
        {
            MachineBase machine = Start();
            Assert.Equal(typeof(MachineBase), machine.GetType());
            Assert.Equal(ModelType.X1, machine.Model);
            Assert.Equal(1, machine.ArmNum);
            Assert.True(machine.Connected);
        }

        [Fact]
        public void IsClassExistMatchesTheFullClassName()
        {
            System.Reflection.Assembly assembly = typeof(MachineBase).Assembly;
            Assert.True(MethodAction.IsClassExist(assembly, "DriverLib.Engine.MachineBase"));
            Assert.False(MethodAction.IsClassExist(assembly, "DriverLib.Engine.NoSuchMachine"));
        }

        [Fact]
        public void HomeHomesTheX1Axes()
        {
            MachineBase machine = Start();
            Assert.Equal(ResultType.Success, machine.Home(new HomeMParam()).Result);
            Assert.True(Stand.Axis("X").IsHomed);
            Assert.True(Stand.Axis("S").IsHomed);
            // After homing, the gripper lift is parked 10 above the Z home distance.
            Assert.Equal(10f, Stand.Axis("XS").Position);
        }

        [Fact]
        public void HomeWithoutParameterFails()
        {
            MachineBase machine = Start();
            HxResult result = machine.Home(null);
            Assert.Equal(ResultType.Fail, result.Result);
            Assert.Equal("HomeNullParam", result.Information);
        }

        [Fact]
        public void HomeZHomesTheArmZ()
        {
            MachineBase machine = Start();
            Stand.Axis("Z").Position = 50;
            Assert.Equal(ResultType.Success, machine.HomeZ(1).Result);
            Assert.Equal(0f, Stand.Axis("Z").Position);
        }

        [Fact]
        public void HomeZWithUnknownArmFails()
        {
            MachineBase machine = Start();
            HxResult result = machine.HomeZ(7);
            Assert.Equal(ResultType.Fail, result.Result);
            Assert.Equal("Db.Skat.2009", result.Information);
        }

        [Theory]
        [InlineData(InterruptCammand.Puse)]
        [InlineData(InterruptCammand.Resume)]
        [InlineData(InterruptCammand.Stop)]
        public void InterruptWithNothingRunningSucceeds(InterruptCammand command)
        {
            MachineBase machine = Start();
            Assert.Equal(ResultType.Success, machine.Interrupt((int)command, false, 1).Result);
        }

        [Fact]
        public void GetConnectInfoListsEachUnit()
        {
            MachineBase machine = Start();
            string info = machine.GetConnectInfo();
            Assert.Contains("MotionCard:Connected", info);
            Assert.Contains("ADPComp:Connected", info);
        }

        [Fact]
        public void GetExistStatusReadsThePlateSensors()
        {
            MachineBase machine = Start();
            HxResult result = machine.GetExistStatus("P2");
            Assert.Equal(ResultType.Success, result.Result);
            Assert.Equal(new[] { "False", "False" }, result.Details);
            Assert.Equal("ClampingTypeNotExist", machine.GetExistStatus("P").AlarmInfo);
        }

        [Fact]
        public void ManualDisposeDisconnectsTheUnits()
        {
            MachineBase machine = Start();
            Assert.Equal(ResultType.Success, machine.ManualDispose().Result);
            Assert.False(machine.Connected);
            Assert.Contains("MotionCard:Disconnected", machine.GetConnectInfo());
            Assert.Equal(ResultType.Fail, machine.HomeZ(1).Result);
        }
    }
}
