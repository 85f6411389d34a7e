/*
 * Tests the base machine by joining it through SoftwareRow.Join, initializing and connecting it,
 * then calling its jobs. Each test checks the returned HxResult and the state read back from
 * Stand's components and axes. Every test builds its own machine with Start. Expected values come
 * from the shared components rather than fixed numbers where the config decides them. The tests
 * cover the fan, lamps, refused jobs, range-checked moves, homing and alarm reset, Mix input
 * errors and the engine message queue.
 */
using DriverLib.Engine;
using DriverLibrary.Motion;
using DriverManager;
using Xunit;

namespace DriverLib.Tests
{
    /// <summary>The rest of the base machine, joined through MethodAction as the host does.</summary>
    public class BaseMachineTests
    {
        /// <summary>
        /// Asserts that Initialize succeeds and then Connect succeeds, so a later failure points at
        /// the job under test rather than at setup.
        /// </summary>
        private static MachineBase Start()
        {
            MachineBase machine = SoftwareRow.Join("ASPIPETTES", "X1");
            Assert.Equal(ResultType.Success, machine.Initialize().Result);
            Assert.Equal(ResultType.Success, machine.Connect().Result);
            return machine;
        }

        /// <summary>
        /// Looked up on each access, so expected readings follow the configured support values
        /// instead of copies made in the test.
        /// </summary>
        private static SupportsComp Support => Stand.Comp<SupportsComp>("ADPComp");

        [Fact]
        public void FFUSwitchesTheFanAndFFUSpeedIsRefusedOnX1()
        {
            MachineBase machine = Start();
            Assert.Equal(ResultType.Success, machine.FFU(1).Result);
            Assert.True(machine.FFUStatus);
            Assert.Equal(ResultType.Success, machine.FFU(0).Result);
            Assert.False(machine.FFUStatus);
            // On X1, FFUSpeed returns Fail with an alarm text naming the job, and it does not
            // throw.
            HxResult speed = machine.FFUSpeed(50);
            Assert.Equal(ResultType.Fail, speed.Result);
            Assert.Contains("FFUSpeed", speed.AlarmInfo);
        }

        [Fact]
        public void AnemographReadsTheWindOfTheRunningFan()
        {
            MachineBase machine = Start();
            machine.FFU(1);
            HxResult result = machine.Anemograph(1);
            Assert.Equal(ResultType.Success, result.Result);
            // The expected wind is AnemographPerSpeed times the speed percent at index 1, compared
            // to three decimal places. For example, a factor of 0.02 and a percent of 50 would
            // give 1.0.
            Assert.Equal(Support.AnemographPerSpeed * Support.FFUSpeedPercent[1], float.Parse(result.Details[0]), 3);
            Assert.True(float.Parse(result.Details[0]) > 0);
            machine.FFU(0);
            // With the fan off, the reading drops to zero, so the wind depends on the fan state
            // and not only on the configuration.
            Assert.Equal(0f, float.Parse(machine.Anemograph(1).Details[0]));
        }

        [Fact]
        public void FloodlightAndSterilizingLampKeepTheirState()
        {
            MachineBase machine = Start();
            Assert.Equal(ResultType.Success, machine.Floodlight(1).Result);
            Assert.True(machine.FloodlightStatus);
            Assert.Equal(ResultType.Success, machine.SterilizingLamp(1, 2).Result);
            Assert.True(machine.SterilizingLamp2Status);
            Assert.Equal(ResultType.Success, machine.SterilizingLamp(0, 2).Result);
            Assert.False(machine.SterilizingLamp2Status);
            // The support unit has two lamps.
            Assert.Equal(ResultType.Fail, machine.SterilizingLamp(1, 3).Result);
        }

        [Fact]
        public void StatusLampSetsItsOutput()
        {
            MachineBase machine = Start();
            Assert.Equal(ResultType.Success, machine.StatusLamp(1).Result);
            // The lamp is checked through the motion card's IO map at this key, not through a
            // status property.
            Assert.True(Stand.Comp<AxesComp>("MotionCard").IO["3-3-1-02-0002"]);
        }

        [Fact]
        public void BaseMachineRefusesTheModelOnlyJobs()
        {
            MachineBase machine = Start();
            // Some refused jobs are checked only by their Fail result. CutGum, SpitGum and
            // PullAndPress are checked by the exact alarm text "Unsupport".
            Assert.Equal(ResultType.Fail, machine.Shake(10, 1).Result);
            Assert.Equal(ResultType.Fail, machine.ShakerMove(30, 10).Result);
            Assert.Equal(ResultType.Fail, machine.OpenTubeCap(new ScrewTubeCapMParam()).Result);
            Assert.Equal(ResultType.Fail, machine.CloseTubeCap(new ScrewTubeCapMParam()).Result);
            Assert.Equal(ResultType.Fail, machine.AddLiquid(new AddLiquidMParamSH()).Result);
            Assert.Equal("Unsupport", machine.CutGum(new CutGumMParam()).AlarmInfo);
            // Setting armId raises PropertyChanged with that property's name, so the parameter
            // object notifies its listeners before it is passed to the job.
            var spitGum = new SpitGumMParam();
            string changed = null;
            spitGum.PropertyChanged += (sender, e) => changed = e.PropertyName;
            spitGum.armId = 1;
            Assert.Equal("armId", changed);
            Assert.Equal("Unsupport", machine.SpitGum(spitGum).AlarmInfo);
            Assert.Equal("Unsupport", machine.PullAndPress(new PullAndPressMParam()).AlarmInfo);
        }

        [Fact]
        public void MoveGoesToXYInsideTheRange()
        {
            MachineBase machine = Start();
            Assert.Equal(ResultType.Success, machine.Move(120, 80).Result);
            Assert.Equal(120f, Stand.Axis("X").Position);
            Assert.Equal(80f, Stand.Axis("Y").Position);
            // X 900 is outside the range, and X staying at 120 shows the move is refused before
            // any axis moves.
            HxResult outside = machine.Move(900, 80);
            Assert.Equal(ResultType.Fail, outside.Result);
            Assert.Equal(120f, Stand.Axis("X").Position);
        }

        [Fact]
        public void InitMachineLoadsTheCardFromTheModelConfig()
        {
            MachineBase machine = Start();
            // After InitMachine(1), in-range moves still succeed and X 900 is still rejected.
            machine.InitMachine(1);
            Assert.Equal(ResultType.Success, machine.Move(60, 40).Result);
            Assert.Equal(60f, Stand.Axis("X").Position);
            Assert.Equal(ResultType.Fail, machine.Move(900, 40).Result);
        }

        [Fact]
        public void MoveSafetyPositionGoesToTheConfiguredPoint()
        {
            MachineBase machine = Start();
            machine.Move(120, 80);
            Assert.Equal(ResultType.Success, machine.MoveSafetyPosition(1).Result);
            Assert.Equal(0f, Stand.Axis("X").Position);
            // Safety point 1 puts X at 0, and index 5 has no configured point, so it fails.
            Assert.Equal(ResultType.Fail, machine.MoveSafetyPosition(5).Result);
        }

        [Fact]
        public void ManualAxisHomesAndAlarmResets()
        {
            MachineBase machine = Start();
            machine.Move(120, 80);
            Assert.Equal(ResultType.Success, machine.ADPXHome(1).Result);
            Assert.Equal(0f, Stand.Axis("X").Position);
            // The alarm is set directly on the axis, so the reset is seen by the flag clearing.
            Stand.Axis("OtherZ").IsAlarm = true;
            Assert.Equal(ResultType.Success, machine.GripperZAlarmReset().Result);
            Assert.False(Stand.Axis("OtherZ").IsAlarm);
            Assert.Equal(ResultType.Success, machine.GripperRotate(90).Result);
            // 90 degrees is accepted and 270 is refused.
            Assert.Equal(ResultType.Fail, machine.GripperRotate(270).Result);
        }

        [Fact]
        public void MixWHEndsInAFailResultOnAParameterItCantRead()
        {
            MachineBase machine = Start();
            // Bad Mix parameters (a missing array, an empty zAxisVal or channel 9) come back as an
            // alarm text naming the exception type instead of a thrown exception.
            Assert.Contains("NullReference", machine.Mix(new MixMParamWH { channelId = new[] { 1 } }).AlarmInfo);
            Assert.Contains("NullReference", machine.Mix(new MixMParamWH { zAxisVal = new[] { 90f } }).AlarmInfo);
            Assert.Contains("IndexOutOfRange", machine.Mix(new MixMParamWH { channelId = new[] { 1 }, zAxisVal = new float[0] }).AlarmInfo);
            Assert.Contains("KeyNotFound", machine.Mix(new MixMParamWH { channelId = new[] { 9 }, zAxisVal = new[] { 90f } }).AlarmInfo);
            // Empty arrays raise no exception here, but the result is still Fail.
            Assert.Equal(ResultType.Fail, machine.Mix(new MixMParamWH { channelId = new int[0], zAxisVal = new float[0] }).Result);
        }

        [Fact]
        public void EngineMessageQueueKeepsTypedMessages()
        {
            MachineBase machine = Start();
            // Drains the queue first so that only messages from this test remain.
            while (machine.DequeueResultOutPut() != null) { }
            // A message of type None is not queued. A StateReport is kept, and an empty queue
            // returns null.
            machine.HandleEngineMessage(new EngineMessage { Type = DataType.None, Message = "skip" });
            machine.HandleEngineMessage(new EngineMessage { Type = DataType.StateReport, Message = "state" });
            Assert.Equal("state", machine.DequeueResultOutPut().Message);
            Assert.Null(machine.DequeueResultOutPut());
        }
    }
}
