using DriverLib.Engine;
using Xunit;

namespace DriverLib.Tests
{
    /// <summary>Model T200 (issue 12): MachineT200 created from its software number as MethodAction does.</summary>
    public class T200Tests
    {
        private static MachineBase Start(bool home = true)
        {
            SoftwareRow.Write("Engine.MachineT200", "T200");
            var machine = (MachineBase)System.Reflection.Assembly.Load("DriverLib").CreateInstance("DriverLib.Engine.MachineT200");
            Assert.Equal(ResultType.Success, machine.Initialize().Result);
            Assert.Equal(ResultType.Success, machine.Connect().Result);
            Stand.Comp<DriverManager.TipsComp>("TipsMotionCard").DropTip();
            if (home) Assert.Equal(ResultType.Success, machine.Home(new HomeMParam()).Result);
            return machine;
        }

        private static LoadTipsMParam Pick(int arm, float z) =>
            new LoadTipsMParam { armId = arm, xAxisVal = 120, yAxisVal = 60, zAxisVal = z, basezAxisVal = 20 };

        private static DriverLibrary.HXTip Tip(string name) =>
            Stand.Comp<DriverManager.TipsComp>("TipsMotionCard").GetTip(name);

        [Fact]
        public void HomeHomesArmTipControllerAndGripperIndexer()
        {
            Start(home: false);
            Stand.Axis("X").MoveTo(100);
            MachineBase machine = Start();
            Assert.Equal(0f, Stand.Axis("X").Position);
            Assert.True(Stand.Axis("TC").IsHomed);
            Assert.True(Stand.Comp<DriverManager.GrippersComp>("Gripper").FindAxis("GI").IsHomed);
        }

        [Fact]
        public void HomeZHomesAKnownArmAndRefusesAnUnknownOne()
        {
            MachineBase machine = Start();
            Stand.Axis("Z").MoveTo(40);
            Assert.Equal(ResultType.Success, machine.HomeZ(1).Result);
            Assert.Equal(0f, Stand.Axis("Z").Position);
            Assert.Equal(ResultType.Fail, machine.HomeZ(5).Result);
        }

        [Fact]
        public void LoadTipMountsTheArmsTipAndRefusesASecondOne()
        {
            MachineBase machine = Start();
            Assert.Equal(ResultType.Success, machine.LoadTip(Pick(1, 85)).Result);
            Assert.True(Tip("P1").HasTip);
            Assert.False(Tip("P2").HasTip);
            Assert.Equal(20f, Stand.Axis("Z").Position);
            HxResult again = machine.LoadTip(Pick(1, 85));
            Assert.Equal(ResultType.Fail, again.Result);
            Assert.Equal("当前吸嘴已丢失,无法取针.", again.AlarmInfo);
        }

        [Fact]
        public void LoadTipThatDoesNotReachTheTipFails()
        {
            MachineBase machine = Start();
            Assert.Equal(ResultType.Fail, machine.LoadTip(Pick(2, 60)).Result);
            Assert.False(Tip("P2").HasTip);
        }

        [Fact]
        public void ChoiceNeedsHomeAValidTipTypeAndAMountedTip()
        {
            MachineBase machine = Start(home: false);
            var param = new ChoiceMParam { armId = 1, TipType = 2, CoordX = 300, CoordY = 120, TargetPos = 100, SafePos = 30, TipLength = 12, OffsetX = 2 };
            Assert.Equal("DidNotHome", machine.Choice(param).AlarmInfo);
            Assert.Equal(ResultType.Success, machine.Home(new HomeMParam()).Result);
            Assert.Equal("GetTipMoundSensorErr", machine.Choice(param).AlarmInfo);
            Assert.Equal(ResultType.Success, machine.LoadTip(Pick(1, 85)).Result);
            param.TipType = 9;
            Assert.Equal("TipIDIsErr", machine.Choice(param).AlarmInfo);
            param.TipType = 2;
            Assert.Equal(ResultType.Success, machine.Choice(param).Result);
            Assert.Equal(302f, Stand.Axis("X").Position);
            Assert.Equal(30f, Stand.Axis("Z").Position);
        }
            [Fact]
        public void DistanceMeasurePassesAFlatPlateAndFailsASpreadOverItsEdge()
        {
            MachineBase machine = Start();
            var param = new UltrasonicMParam { PositionName = "Plate1", InspectionType = 1, InspectionRangeScope = new float[] { 100, 50 },
                Row = new float[] { 10, 40, 80 }, Column = new float[] { 10, 30, 50 } };
            HxResult flat = machine.DistanceMeasure(param);
            Assert.Equal(ResultType.Success, flat.Result);
            Assert.Equal(new[] { "130mm", "130mm", "130mm" }, flat.Details);
            param.Row = new float[] { 10, 160 };
            param.Column = new float[] { 10, 70 };
            HxResult edge = machine.DistanceMeasure(param);
            Assert.Equal("90068", edge.AlarmInfo);
            Assert.Equal(new[] { "130mm", "150mm" }, edge.Details);
            param.Column = new float[] { 10 };
            Assert.Equal("90088", machine.DistanceMeasure(param).AlarmInfo);
        }

        [Fact]
        public void FFUAndFloodlightSwitchTheirOutputs()
        {
            MachineBase machine = Start(home: false);
            var io = Stand.Comp<DriverManager.AxesComp>("MotionCard").IO;
            Assert.Equal(ResultType.Success, machine.FFU(1).Result);
            Assert.True(io["FFU"]);
            Assert.Equal(ResultType.Success, machine.FFU(0).Result);
            Assert.False(io["FFU"]);
            Assert.Equal(ResultType.Success, machine.Floodlight(1, 1).Result);
            Assert.True(io["Perspective"]);
        }
            [Fact]
        public void PlaceHandsThePlateOverAndRefusesAnEmptyGripper()
        {
            MachineBase machine = Start();
            var param = new GripTransportMParam { Position_GrippingArm_Y = 150, Position_GrippingArm_Z = 40, Position_SafeZ = 10,
                Speed_Acceleration = 50, Position_Receive = 60, Position_Send = 1, ChamberHeight = 5 };
            var gripper = Stand.Comp<DriverManager.GrippersComp>("Gripper").GetGripper("Gripper");
            gripper.IsHolding = false;
            Assert.Equal("DriverLib_MachineT200_ytjbtfpv", machine.Place(param).AlarmInfo);
            gripper.IsHolding = true;
            Assert.Equal(ResultType.Success, machine.Place(param).Result);
            Assert.False(gripper.IsHolding);
            Assert.Equal(10f, Stand.Axis("CZ").Position);
        }

        [Fact]
        public void SterilizingLampSwitchesUV1()
        {
            MachineBase machine = Start(home: false);
            var io = Stand.Comp<DriverManager.AxesComp>("MotionCard").IO;
            Assert.Equal(ResultType.Success, machine.SterilizingLamp(1).Result);
            Assert.True(io["UV1"]);
            Assert.Equal(ResultType.Success, machine.SterilizingLamp(0).Result);
            Assert.False(io["UV1"]);
        }
    }
}
