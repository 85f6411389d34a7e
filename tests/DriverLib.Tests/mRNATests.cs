using DriverLib.Engine;
using Xunit;

namespace DriverLib.Tests
{
    /// <summary>Model mRNA (issue 21): MachinemRNA created from its software number as MethodAction does.</summary>
    public class mRNATests
    {
        private const string S = "str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_";

        private static MachineBase Start(bool home = true)
        {
            SoftwareRow.Write("Engine.MachinemRNA", "mRNA");
            var machine = (MachineBase)System.Reflection.Assembly.Load("DriverLib").CreateInstance("DriverLib.Engine.MachinemRNA");
            Assert.Equal(ResultType.Success, machine.Initialize().Result);
            Assert.Equal(ResultType.Success, machine.Connect().Result);
            if (home) Assert.Equal(ResultType.Success, machine.Home(new HomeMParam()).Result);
            return machine;
        }

        private static DriverManager.TipsComp Tips => Stand.Comp<DriverManager.TipsComp>("TipsMotionCard");
        private static DriverManager.GrippersComp Grippers => Stand.Comp<DriverManager.GrippersComp>("Gripper");
        private static bool IO(string name) => Stand.Comp<DriverManager.AxesComp>("MotionCard").IO[name];

        [Fact]
        public void HomeHomesChannelsTracksAndGripper()
        {
            MachineBase machine = Start(home: false);
            Tips.FindAxis("C3").MoveTo(80);
            Stand.Axis("T2").MoveTo(100);
            Assert.Equal(ResultType.Success, machine.Home(new HomeMParam()).Result);
            Assert.True(Tips.FindAxis("C3").IsHomed);
            Assert.Equal(0f, Stand.Axis("T2").Position);
            Assert.True(Grippers.FindAxis(S + "4588").IsHomed);
        }

        [Fact]
        public void HomeZHomesTheArmAndRefusesAnUnknownArm()
        {
            MachineBase machine = Start();
            Tips.FindAxis("X2").MoveTo(50);
            Assert.Equal(ResultType.Success, machine.HomeZ(2).Result);
            Assert.Equal(0f, Tips.FindAxis("X2").Position);
            HxResult bad = machine.HomeZ(3);
            Assert.Equal(ResultType.Fail, bad.Result);
            Assert.Equal("ArmIdErr", bad.AlarmInfo);
        }

        [Fact]
        public void MoveDrivesXAndEveryChannelZAndRefusesXOutOfRange()
        {
            MachineBase machine = Start();
            Assert.Equal(ResultType.Success, machine.Move(120f, 50f).Result);
            Assert.Equal(120f, Stand.Axis("X1").Position);
            Assert.Equal(50f, Tips.FindAxis("C1").Position);
            Assert.Equal(50f, Tips.FindAxis("C4").Position);
            HxResult bad = machine.Move(700f, 50f);
            Assert.Equal(ResultType.Fail, bad.Result);
            Assert.Contains("X1", bad.AlarmInfo);
            Assert.Equal(120f, Stand.Axis("X1").Position);
        }

        [Fact]
        public void MoveSafetyPositionGoesToTheArmsConfiguredPoint()
        {
            MachineBase machine = Start();
            Assert.Equal(ResultType.Success, machine.MoveSafetyPosition(2, true).Result);
            Assert.Equal(30f, Stand.Axis("X2").Position);
            Assert.Equal(40f, Stand.Axis("GX").Position);
        }

        [Fact]
        public void ADPCheckTipReadsTheTranslatedChannelAndRefusesAnUnknownArm()
        {
            MachineBase machine = Start();
            Assert.Equal(0, machine.ADPCheckTip(1, out bool none, new[] { 1 }));
            Assert.False(none);
            Tips.GetTip("C4").HasTip = true; // channel 1 is the head's fourth channel
            Assert.Equal(0, machine.ADPCheckTip(1, out bool mounted, new[] { 1 }));
            Assert.True(mounted);
            Assert.Equal(-1, machine.ADPCheckTip(3, out bool _, new[] { 1 }));
        }

        [Fact]
        public void GripperRotatesAndMovesInY()
        {
            MachineBase machine = Start();
            Assert.Equal(ResultType.Success, ((MachinemRNA)machine).GripperRotateForward(30f, 1).Result);
            Assert.Equal(-30f, Grippers.FindAxis("GR").Position);
            Assert.Equal(ResultType.Success, ((MachinemRNA)machine).GripperRotateReverse(50f, 1).Result);
            Assert.Equal(20f, Grippers.FindAxis("GR").Position);
            Assert.Equal(ResultType.Success, machine.GripperYMoveForward(20f, 1).Result);
            Assert.Equal(ResultType.Success, machine.GripperYMoveBackward(5f, 1).Result);
            Assert.Equal(15f, Stand.Axis("GY").Position);
        }

        [Fact]
        public void FFUSpeedFloodlightAndLampsSwitchTheirOutputs()
        {
            MachineBase machine = Start();
            Assert.Equal(ResultType.Success, machine.FFU(1).Result);
            Assert.True(IO(S + "8681"));
            Assert.Equal(ResultType.Success, machine.FFUSpeed(60).Result);
            Assert.Equal(60, Stand.Comp<DriverManager.SupportsComp>("ADPComp").FFUSpeedPercent[1]);
            Assert.Equal(ResultType.Success, machine.Floodlight(1).Result);
            Assert.True(IO(S + "7342"));
            Assert.Equal(ResultType.Success, machine.SterilizingLamp(1).Result);
            Assert.True(IO("YL"));
            Assert.Equal(ResultType.Success, machine.SterilizingLamp(0).Result);
            Assert.False(IO("YL"));
        }

        [Fact]
        public void LoadTipMountsTheTranslatedChannelsAndRefusesMountedOnes()
        {
            MachineBase machine = Start(home: false);
            var param = new LoadTipsMParamSH { EngineArmID = 1, SourceIDs = new[] { 1, 2 }, ValueGripperDeckZ = new[] { 9f, 9f, 9f },
                LoadTipHeights = new[] { 120f, 120f }, StackTipsHeight = 20f, TipType = 3, LoadTipZ = 100f, LoadTPosition = 150f };
            Assert.Equal("54", machine.LoadTip(param).AlarmInfo); // not homed
            Assert.Equal(ResultType.Success, machine.Home(new HomeMParam()).Result);
            Assert.Equal(ResultType.Success, machine.LoadTip(param).Result);
            Assert.True(Tips.GetTip("C3").HasTip && Tips.GetTip("C4").HasTip); // channels 1, 2 are the head's 4, 3
            Assert.False(Tips.GetTip("C1").HasTip);
            Assert.Equal(20f, Tips.FindAxis("C4").Position);
            Assert.Equal(150f, Stand.Axis("X1").Position);
            Assert.Equal(ResultType.Fail, machine.LoadTip(param).Result);
            param.SourceIDs = new[] { 1, 5 };
            Assert.Equal("309", machine.LoadTip(param).AlarmInfo);
        }
    }
}
