using DriverLib.Engine;
using Xunit;

namespace DriverLib.Tests
{
    /// <summary>Model Elisa (issue 15): MachineElisa created from its software number as MethodAction does.</summary>
    public class ElisaTests
    {
        private static MachineBase Start(bool home = false)
        {
            // Another model's row first, so the stand-in devices are read afresh for this test.
            SoftwareRow.Write("ASPIPETTES", "X1");
            Stand.Comp<DriverManager.AxesComp>("MotionCard");
            SoftwareRow.Write("Engine.MachineElisa", "Elisa");
            var machine = (MachineBase)System.Reflection.Assembly.Load("DriverLib").CreateInstance("DriverLib.Engine.MachineElisa");
            Assert.Equal(ResultType.Success, machine.Initialize().Result);
            Assert.Equal(ResultType.Success, machine.Connect().Result);
            if (home) Assert.Equal(ResultType.Success, machine.Home(new HomeMParam()).Result);
            return machine;
        }

        private static DriverManager.TipsComp Tips => Stand.Comp<DriverManager.TipsComp>("TipsMotionCard");

        [Fact]
        public void HomeZOfTheGripperArmHomesItsAxesAndParksGripperX()
        {
            MachineBase machine = Start();
            Stand.Axis("GZ").MoveTo(60);
            Tips.FindAxis("Z3").MoveTo(40);
            Assert.Equal(ResultType.Success, machine.HomeZ(2).Result);
            Assert.Equal(0f, Stand.Axis("GZ").Position);
            Assert.Equal(0f, Tips.FindAxis("Z3").Position);
            Assert.Equal(5f, Stand.Comp<DriverManager.GrippersComp>("Gripper").FindAxis("GX").Position);
            Assert.Equal("HomeArmPara", machine.HomeZ(7).AlarmInfo);
        }

        [Fact]
        public void ADPCheckTipAndADPUnloadTipWorkOnTheNamedChannels()
        {
            MachineBase machine = Start();
            Tips.GetTip("Z1").HasTip = true;
            Tips.GetTip("Z3").HasTip = true;
            Assert.Equal(0, machine.ADPCheckTip(1, out bool exist, new[] { 1, 2 }));
            Assert.True(exist);
            Assert.Equal(ResultType.Success, machine.ADPUnloadTip(1, new[] { 1, 3 }).Result);
            Assert.False(Tips.GetTip("Z1").HasTip);
            Assert.False(Tips.GetTip("Z3").HasTip);
            Assert.Equal(-1, machine.ADPCheckTip(1, out bool none, null));
            Assert.Equal(ResultType.Fail, machine.ADPUnloadTip(1, new[] { 9 }).Result);
        }

        private static LoadTipsMParamSH Rack(params int[] tips)
            => new LoadTipsMParamSH { armId = 1, TipIndexes = tips, TipSeats = new float[] { 125, 124 }, TipIndex1 = 30, XBias = 100, YBias = 60, SeatGap = 10, OpType = 1, LoadTipMBias = 5 };

        [Fact]
        public void HomeHomesTheArmAndGripperAxesAndLoadTipNeedsIt()
        {
            MachineBase machine = Start();
            Assert.Equal("Nohome", machine.LoadTip(Rack(1, 2)).AlarmInfo);
            Stand.Axis("BX").MoveTo(50);
            Assert.Equal(ResultType.Success, machine.Home(new HomeMParam()).Result);
            Assert.Equal(0f, Stand.Axis("BX").Position);
            Assert.Equal(180f, Stand.Comp<DriverManager.GrippersComp>("Gripper").FindAxis("GZ").Position);
        }

        [Fact]
        public void LoadTipMountsTheRequestedTipsAndRefusesARepeatedIndex()
        {
            MachineBase machine = Start(home: true);
            Assert.Equal("TipNameIndex0ParaError", machine.LoadTip(Rack(1, 1)).AlarmInfo);
            Assert.Equal(ResultType.Success, machine.LoadTip(Rack(1, 2)).Result);
            Assert.True(Tips.GetTip("Z1").HasTip);
            Assert.True(Tips.GetTip("Z2").HasTip);
            Assert.False(Tips.GetTip("Z3").HasTip);
            Assert.Equal(30f, Tips.FindAxis("Z1").Position);
        }

        [Fact]
        public void FFUFFUSpeedAndFloodlightDriveTheirOutputs()
        {
            MachineBase machine = Start(home: true);
            Assert.Equal(ResultType.Success, machine.FFU(1).Result);
            Assert.True(Stand.Comp<DriverManager.AxesComp>("MotionCard").IO["OutputFanPin"]);
            Assert.Equal(ResultType.Success, machine.FFUSpeed(60).Result);
            Assert.Equal(60, Stand.Comp<DriverManager.InstrumentSupportsComponent>("ADPComp").FanSpeeds[1]);
            Assert.Equal(ResultType.Fail, machine.FFUSpeed(101).Result);
            Assert.Equal(ResultType.Success, machine.Floodlight(1).Result);
            Assert.True(Stand.Comp<DriverManager.AxesComp>("MotionCard").IO["OutputFloodlightPin"]);
        }

        [Fact]
        public void SterilizingLampSwitchesItsRegister()
        {
            MachineBase machine = Start();
            Assert.Equal(ResultType.Success, machine.SterilizingLamp(1).Result);
            Assert.True(Stand.Comp<DriverManager.AxesComp>("MotionCard").IO["M2946"]);
            Assert.Equal(ResultType.Success, machine.SterilizingLamp(0).Result);
            Assert.False(Stand.Comp<DriverManager.AxesComp>("MotionCard").IO["M2946"]);
        }
    }
}
