/*
 * Runs the base machine built for software ASPIPETTES and model X1 through its gripper jobs and
 * its Choice, Coating and DistanceMeasure jobs, then checks each result and the axis positions
 * those jobs leave on the simulated stand. Every test starts from StartHomed, so each asserted
 * position is reached from the homed state of a fresh machine. Arm axes are read through
 * Stand.Axis and gripper axes through the Gripper component. MountTip sets the tip flag on arm 1's
 * first channel so that Choice and Coating can run with and without a tip. The tests that mount a
 * tip clear the flag again before they end, because tip state lives on the shared stand.
 */
using DriverLib.Engine;
using DriverManager;
using System.Threading;
using Xunit;

namespace DriverLib.Tests
{
    /// <summary>The base machine's gripper jobs and its Choice, Coating and DistanceMeasure jobs,
    /// joined through MethodAction as the host does, on the X1 model.</summary>
    public class GripperChoiceTests
    {
        /// <summary>
        /// Builds the ASPIPETTES/X1 machine and runs Initialize, Connect and Home in that order.
        /// The test fails at the first step that does not succeed. The later assertions rely on
        /// this homed start; for example, a refused Pick expects Y still at 0.
        /// </summary>
        private static MachineBase StartHomed()
        {
            MachineBase machine = SoftwareRow.Join("ASPIPETTES", "X1");
            Assert.Equal(ResultType.Success, machine.Initialize().Result);
            Assert.Equal(ResultType.Success, machine.Connect().Result);
            Assert.Equal(ResultType.Success, machine.Home(new HomeMParam()).Result);
            return machine;
        }

        /// <summary>
        /// The gripper component of the stand. Its own axes (G1, GR and the gripper's Z axis) are
        /// read through GripperAxis, while arm axes such as X, Y and Z are read through Stand.Axis.
        /// </summary>
        private static GrippersComp Grippers => Stand.Comp<GrippersComp>("Gripper");
        private static DriverLibrary.HXAxis GripperAxis(string name) => Grippers.FindAxis(name);

        /// <summary>
        /// The y argument sets YusMoveSpace, and a successful Pick leaves the Y axis there (100 by
        /// default). Passing 900 gives a target that Pick refuses before it moves.
        /// </summary>
        private static GripTransportMParam PickParam(float y = 100) => new GripTransportMParam
        {
            Velocity = 50, YusGoDownPos = 20, XusAngle = 60, YusMoveSpace = y, Yus音MoveSpace = 120, QusMoveSpace = 10,
            OpenClip = 1, ThicknessOffset = 1, ThicknessOpenOffset = 2, ReferenceAxisPosition = 50,
        };

        /// <summary>
        /// The drop argument sets DropHeight, which Place checks against HigherOpenHeight 60. The
        /// default 20 passes and PH ends at 20; 80 is refused.
        /// </summary>
        private static GripTransportMParam PlaceParam(float drop = 20) => new GripTransportMParam
        {
            BaseMoveSpeed = 50, DropHeight = drop, HigherOpenHeight = 60, NAWidth = 10, ObjectPositionX = 150, ObjectPositionY = 90, KeepDistance = 2,
        };

        /// <summary>The arm's first channel holds a tip (as after LoadTip) or not.</summary>
        private static void MountTip(bool hasTip = true)
        {
            // Finds arm 1's first tip channel name through axis set 1 on the motion card. The
            // Choice test uses the same lookup to locate the tip axis.
            string tip = Stand.Comp<AxesComp>("MotionCard").GetAxisSet(1).Tips[0];
            Stand.Comp<TipsComp>("TipsMotionCard").GetTip(tip).HasTip = hasTip;
        }

        [Fact]
        public void PickClosesOnThePlateAndLiftsToTheTravelHeight()
        {
            MachineBase machine = StartHomed();
            Assert.Equal(ResultType.Success, machine.Pick(PickParam()).Result);
            // Close target: Thickness 20 - clip offset 2 - 2 x ThicknessOffset 1.
            Assert.Equal(16f, GripperAxis("G1").Position);
            // Besides closing the jaw, Pick marks the gripper as holding.
            Assert.True(Grippers.GetGripper("Gripper").IsHolding);
            // Y and Y2 end at YusMoveSpace 100 and Yus音MoveSpace 120, and Z ends at YusGoDownPos
            // 20.
            Assert.Equal(100f, Stand.Axis("Y").Position);
            Assert.Equal(120f, Stand.Axis("Y2").Position);
            Assert.Equal(20f, Stand.Axis("Z").Position);
        }

        [Fact]
        public void PickRefusesATargetOutsideTheAxisRange()
        {
            MachineBase machine = StartHomed();
            // The alarm text names the bad value 900, and Y has not left its homed 0.
            HxResult result = machine.Pick(PickParam(900));
            Assert.Equal(ResultType.Fail, result.Result);
            Assert.Contains("900", result.AlarmInfo);
            Assert.Equal(0f, Stand.Axis("Y").Position);
        }

        [Fact]
        public void PlaceOpensToTheClampWidthAtTheDropHeight()
        {
            MachineBase machine = StartHomed();
            machine.Pick(PickParam());
            Assert.Equal(ResultType.Success, machine.Place(PlaceParam()).Result);
            // Clamp 70 - open 60 + 2 x KeepDistance 2.
            Assert.Equal(14f, GripperAxis("G1").Position);
            // PH ends at DropHeight 20 and X at ObjectPositionX 150.
            Assert.Equal(20f, Stand.Axis("PH").Position);
            Assert.Equal(150f, Stand.Axis("X").Position);
        }

        [Fact]
        public void PlaceRefusesADropHeightAboveTheOpenHeight()
        {
            MachineBase machine = StartHomed();
            // No Pick comes before this call. The refusal comes only from DropHeight 80 being
            // above HigherOpenHeight 60.
            HxResult result = machine.Place(PlaceParam(80));
            Assert.Equal(ResultType.Fail, result.Result);
            Assert.Equal("Base_GripHeightHigtherThanDropHeight", result.AlarmInfo);
        }

        [Fact]
        public void TransferRunsTheUpDownKind()
        {
            MachineBase machine = StartHomed();
            // gripModel 2 moves the gripper's own Z axis, named by ZAxisName, to zAxisVal 40.
            Assert.Equal(ResultType.Success, machine.Transfer(new GripTransportMParam { gripModel = 2, zAxisVal = 40 }).Result);
            string z = Grippers.GetGripper("Gripper").ZAxisName;
            Assert.Equal(40f, GripperAxis(z).Position);
            // A zAxisVal of 900 is reported as OperationFailed, while gripModel 3 is rejected as
            // ParameterError.
            Assert.Equal("OperationFailed", machine.Transfer(new GripTransportMParam { gripModel = 2, zAxisVal = 900 }).AlarmInfo);
            Assert.Equal("ParameterError", machine.Transfer(new GripTransportMParam { gripModel = 3 }).AlarmInfo);
        }

        [Fact]
        public void GripperOpenAndCloseMoveTheJawByTheDistance()
        {
            MachineBase machine = StartHomed();
            // Open and close are relative to the jaw's current place: 0 + 30 = 30, then 30 - 12 =
            // 18. A further close of 50 (18 - 50 = -32) fails.
            Assert.Equal(ResultType.Success, machine.GripperOpen(30).Result);
            Assert.Equal(30f, GripperAxis("G1").Position);
            Assert.Equal(ResultType.Success, machine.GripperClose(12).Result);
            Assert.Equal(18f, GripperAxis("G1").Position);
            Assert.Equal(ResultType.Fail, machine.GripperClose(50).Result);
        }

        [Fact]
        public void GripperRotateTurnsForwardAndBack()
        {
            MachineBase machine = StartHomed();
            // Forward adds to GR and reverse subtracts from it: 45 - 15 = 30. RotateHome then
            // returns GR to 0.
            Assert.Equal(ResultType.Success, machine.GripperRotateForward(45).Result);
            Assert.Equal(ResultType.Success, machine.GripperRotateReverse(15).Result);
            Assert.Equal(30f, GripperAxis("GR").Position);
            Assert.Equal(ResultType.Success, machine.GripperRotateHome(1).Result);
            Assert.Equal(0f, GripperAxis("GR").Position);
        }

        [Fact]
        public void GripperHomeAndGrabHomeBringTheJawToZero()
        {
            MachineBase machine = StartHomed();
            machine.GripperOpen(30);
            // Both homes zero G1 from an open jaw. Gripper number 7 does not exist, which gives
            // GripperAxisNotExist.
            Assert.Equal(ResultType.Success, machine.GripperHome(1).Result);
            Assert.Equal(0f, GripperAxis("G1").Position);
            machine.GripperOpen(20);
            Assert.Equal(ResultType.Success, machine.GripperGrabHome(1).Result);
            Assert.Equal(0f, GripperAxis("G1").Position);
            Assert.Equal("GripperAxisNotExist", machine.GripperGrabHome(7).AlarmInfo);
        }

        [Fact]
        public void GripperAxisMovesAreRelative()
        {
            MachineBase machine = StartHomed();
            // Z moves relative to where it stands: down 40 then up 15 leaves 25. An up of 100 from
            // there fails.
            Assert.Equal(ResultType.Success, machine.GripperZDown(40).Result);
            Assert.Equal(ResultType.Success, machine.GripperZUp(15).Result);
            Assert.Equal(25f, Stand.Axis("Z").Position);
            Assert.Equal(ResultType.Success, machine.GripperXMoveRight(10).Result);
            Assert.Equal(ResultType.Success, machine.GripperYMoveForward(10).Result);
            Assert.Equal(ResultType.Fail, machine.GripperZUp(100).Result);
        }

        [Fact]
        public void AlarmResetsClearTheArmAxes()
        {
            MachineBase machine = StartHomed();
            // The alarm flag is raised by hand so the reset has something to clear. Arm 7 has no
            // axes, so its Y reset fails.
            Stand.Axis("X").IsAlarm = true;
            Assert.Equal(ResultType.Success, machine.ADPXAlarmReset(1).Result);
            Assert.False(Stand.Axis("X").IsAlarm);
            Assert.Equal(ResultType.Success, machine.ADPZAlarmReset(1).Result);
            Assert.Equal(ResultType.Fail, machine.ADPYAlarmReset(7).Result);
        }

        [Fact]
        public void ChoicePicksWithAMountedTipAndRefusesWithout()
        {
            MachineBase machine = StartHomed();
            // Arm 1 picks at X 100, Y 80, and the tip axis moves by PickSupplies_MoveRelVal_mm 30.
            var param = new ChoiceMParam { ArmId = 1, SpotNum = 1, PickPosX = 100, PickPosY = 80, TipPos_Z = 40, PickSupplies_MoveRelVal_mm = 30, SupportZ = 5 };
            MountTip(false);
            // Without a tip on arm 1, Choice is refused with this alarm key.
            Assert.Equal("types2", machine.Choice(param).AlarmInfo);
            MountTip();
            Assert.Equal(ResultType.Success, machine.Choice(param).Result);
            Assert.Equal(100f, Stand.Axis("X").Position);
            // The tip axis, looked up the same way MountTip looks up the channel, ends at 30.
            Assert.Equal(30f, Stand.Axis(Stand.Comp<AxesComp>("MotionCard").GetAxisSet(1).Tips[0]).Position);
            // TipOffsetPickPos_x shifts the pick X: 100 + (-5) = 95.
            param.TipOffsetPickPos_x = -5;
            Assert.Equal(ResultType.Success, machine.Choice(param).Result);
            Assert.Equal(95f, Stand.Axis("X").Position);
            MountTip(false);
            // Choice leaves its emergency-stop watcher to end on its own; the next Home waits for it otherwise.
            SpinWait.SpinUntil(() => !machine.IsRunning, 1000);
        }

        [Fact]
        public void ChoiceAndMultiChoiceOfOtherModelsAreRefusedOnX1()
        {
            MachineBase machine = StartHomed();
            // The WH and SH choice parameter types, and MultiChoice with the SH array form, are
            // all refused on X1. Each one reports its refusal through a different field or text.
            Assert.Equal(ResultType.Fail, machine.Choice(new ChoiceMParamWH { armId = 1 }).Result);
            Assert.Contains("mechine type", machine.Choice(new ChoiceMParamSH { armId = 1 }).Information);
            Assert.Equal("ChoiceModelError", machine.MultiChoice(new ChoiceByArrayMParamSH { ArmIds = new[] { 1 } }).AlarmInfo);
        }

        [Fact]
        public void CoatingTracesThePatternWithAMountedTip()
        {
            MachineBase machine = StartHomed();
            MountTip();
            // Coating runs on arm 1 with a tip mounted. It returns "50" as its first detail and
            // leaves Z at Fform 20.
            var param = new CoatingMParam { ArmID = 1, WriteArea = 8, TipBoxArea = 4, ImageCols = 12, TubePitch = 2, Lform_X = 100, Lform_Y = 80, Hform = 50, Fform = 20, Speed = 30 };
            HxResult result = machine.Coating(param);
            Assert.Equal(ResultType.Success, result.Result);
            Assert.Equal("50", result.Details[0]);
            Assert.Equal(20f, Stand.Axis("Z").Position);
            MountTip(false);
            // The WH and SH coating parameter types fail; the SH one reports ModelIsWrong.
            Assert.Equal(ResultType.Fail, machine.Coating(new CoatingMParamWH { armId = 1 }).Result);
            Assert.Equal("ModelIsWrong", machine.Coating(new CoatingMParamSH { armId = 1 }).AlarmInfo);
        }

        [Fact]
        public void DistanceMeasureReadsTheDeckUnderTheSensor()
        {
            MachineBase machine = StartHomed();
            // At the homed position nothing lies under the sensor, so it reads its full height.
            Assert.Equal("150", machine.DistanceMeasure().Details[0]);
            Stand.Axis("X").MoveTo(100);
            Stand.Axis("Y").MoveTo(100);
            // Mounted 150 above the floor; the plate under it is 20 high.
            Assert.Equal("130", machine.DistanceMeasure().Details[0]);
            // A measurement with an explicit UltrasonicMParam point is refused on X1 with this
            // alarm text.
            Assert.Equal("不支持的机型类型", machine.DistanceMeasure(new UltrasonicMParam { X = 100, Y = 80 }).AlarmInfo);
        }
    }
}
