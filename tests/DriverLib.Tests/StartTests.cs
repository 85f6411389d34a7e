/*
 * Drives the machine that MethodAction builds for the X1 row through its start-up and control
 * calls, and checks each outcome on the ComponentsManager devices that Stand reads. Start joins a
 * fresh machine; Initialize and Connect must succeed before any other call is tried. The interrupt
 * tests run a job on a pool thread through StartSlowly and send Interrupt from the test thread, so
 * the job must still be moving when the command arrives. STANDIN_MOVE_MS slows each move for that,
 * and Dispose clears it so later tests run at full speed.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DriverLib.Engine;
using Xunit;

namespace DriverLib.Tests
{
    /// <summary>The start: the base machine joined through MethodAction as the host does; jobs
    /// the host interrupts from another thread while they run.</summary>
    public class StartTests : IDisposable
    {
        /// <summary>
        /// xUnit builds and disposes one instance per test, so the move delay set by StartSlowly
        /// never carries into the next test, even after a failed one.
        /// </summary>
        public void Dispose() => Environment.SetEnvironmentVariable("STANDIN_MOVE_MS", null);

        /// <summary>Starts the job on another thread, as the host does, each stand-in move taking 200 ms,
        /// and waits until its interrupt watcher runs.</summary>
        private static Task<HxResult> StartSlowly(MachineBase machine, Func<HxResult> job)
        {
            Environment.SetEnvironmentVariable("STANDIN_MOVE_MS", "200");
            Task<HxResult> run = Task.Run(job);
            // Without this wait, Interrupt could arrive before the job starts and find nothing to
            // pause. The 5000 ms cap makes a job that never starts fail the test instead of
            // hanging it.
            Assert.True(SpinWait.SpinUntil(() => machine.IsRunning, 5000));
            return run;
        }

        /// <summary>
        /// Puts the Position of every motion-card axis, followed by every gripper axis, into one
        /// comma-separated string. Two snapshots compare equal only if no axis moved between them.
        /// </summary>
        private static string Positions() => string.Join(",", Stand.Comp<DriverManager.AxesComp>("MotionCard").Axes.Concat(Stand.Comp<DriverManager.GrippersComp>("Gripper").Axes).Select(a => a.Position));

        /// <summary>
        /// This is a property, so each use builds a new parameter object and no test sees values
        /// changed by another.
        /// </summary>
        private static GripTransportMParam Pick => new GripTransportMParam
        {
            Velocity = 50, YusGoDownPos = 20, XusAngle = 60, YusMoveSpace = 100, Yus音MoveSpace = 100, QusMoveSpace = 10,
            OpenClip = 1, ThicknessOffset = 1, ThicknessOpenOffset = 2, ReferenceAxisPosition = 50,
        };

        private static MachineBase Start()
        {
            // Join resets MethodAction's cached instance, so each test gets a new machine instead
            // of one that an earlier test left homed, paused or disposed.
            MachineBase machine = SoftwareRow.Join("ASPIPETTES", "X1");
            Assert.Equal(ResultType.Success, machine.Initialize().Result);
            Assert.Equal(ResultType.Success, machine.Connect().Result);
            return machine;
        }

        [Fact]
        public void MethodActionCreatesTheBaseMachineAndInitializeReadsTheModel()
        {
            MachineBase machine = Start();
            // This is an exact type check: for this software number MethodAction returns the base
            // class itself, not a subclass.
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
            // Home rejects null (see the next test), so an empty HomeMParam with default values is
            // passed.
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
            // Z starts at 50, so reaching 0 shows that HomeZ(1) really drove the arm's Z home.
            Assert.Equal(ResultType.Success, machine.HomeZ(1).Result);
            Assert.Equal(0f, Stand.Axis("Z").Position);
        }

        [Fact]
        public void HomeZWithUnknownArmFails()
        {
            MachineBase machine = Start();
            // Arm 7 is not one of the machine's arms (ArmNum is 1), so HomeZ fails with the
            // Information string checked next.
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
            // With no job running, every command returns Success.
            Assert.Equal(ResultType.Success, machine.Interrupt((int)command, false, 1).Result);
        }

        [Fact]
        public void GetConnectInfoListsEachUnit()
        {
            MachineBase machine = Start();
            // The info lists each unit as name:state; the motion card and ADPComp are checked
            // here.
            string info = machine.GetConnectInfo();
            Assert.Contains("MotionCard:Connected", info);
            Assert.Contains("ADPComp:Connected", info);
        }

        [Fact]
        public void GetExistStatusReadsThePlateSensors()
        {
            MachineBase machine = Start();
            // P2 answers with one detail per sensor, here two False values. The name P gets the
            // alarm key checked below instead of details.
            HxResult result = machine.GetExistStatus("P2");
            Assert.Equal(ResultType.Success, result.Result);
            Assert.Equal(new[] { "False", "False" }, result.Details);
            Assert.Equal("ClampingTypeNotExist", machine.GetExistStatus("P").AlarmInfo);
        }

        [Fact]
        public void ManualDisposeDisconnectsTheUnits()
        {
            MachineBase machine = Start();
            // After ManualDispose the units report Disconnected and a motion call such as HomeZ
            // fails.
            Assert.Equal(ResultType.Success, machine.ManualDispose().Result);
            Assert.False(machine.Connected);
            Assert.Contains("MotionCard:Disconnected", machine.GetConnectInfo());
            Assert.Equal(ResultType.Fail, machine.HomeZ(1).Result);
        }

        [Theory]
        [InlineData(InterruptCammand.Puse, ResultType.Success)]
        [InlineData(InterruptCammand.Stop, ResultType.FailQ)]
        public void PauseHoldsARunningJobUntilResumeAndStopEndsIt(InterruptCammand command, ResultType ends)
        {
            MachineBase machine = Start();
            // Home first, so Pick starts from homed axes.
            Assert.Equal(ResultType.Success, machine.Home(new HomeMParam()).Result);
            Task<HxResult> pick = StartSlowly(machine, () => machine.Pick(Pick));
            // The command is sent while Pick is mid-move. Interrupt itself returns Success, and
            // the job's own result shows what the command did.
            Assert.Equal(ResultType.Success, machine.Interrupt((int)command, false, 5).Result);
            if (command == InterruptCammand.Puse)
            {
                string held = Positions();
                // While paused, the job must not finish within 1000 ms, and the unchanged
                // positions show that no axis moved during the hold.
                Assert.False(pick.Wait(1000));
                Assert.Equal(held, Positions());
                Assert.Equal(ResultType.Success, machine.Interrupt((int)InterruptCammand.Resume, false, 5).Result);
            }
            // A resumed Pick ends in Success; a stopped one ends in FailQ, which is the result the
            // theory pairs with Stop.
            Assert.Equal(ends, pick.Result.Result);
        }

        [Fact]
        public void MitafenPauseHoldsARunningMixUntilResume()
        {
            // The software number names the MITAFEN machine class, so MethodAction builds that
            // type here instead of the base class.
            MachineBase machine = SoftwareRow.Join("Engine.MachineMITAFEN", "MITAFEN");
            Assert.Equal(ResultType.Success, machine.Initialize().Result);
            Assert.Equal(ResultType.Success, machine.Connect().Result);
            Assert.Equal(ResultType.Success, machine.Home(new HomeMParam()).Result);
            // Gives channel P a mounted tip before Mix runs.
            Stand.Comp<DriverManager.TipsComp>("TipsMotionCard").GetTip("P").HasTip = true;
            var mix = new MixMParam { armId = 1, xAxisVal = 50, yAxisVal = 100, basezAxisVal = 20, wellzAxisVal = 30, wellBottomzAxisVal = 45, mixvolume = 50, mixCount = 2,
                mixAspiratePositionValue = 2, mixAspirateDistance = 5, mixDispensePositionValue = 1, mixDispenseDistance = 2 };
            Task<HxResult> run = StartSlowly(machine, () => machine.Mix(mix));
            Assert.Equal(ResultType.Success, machine.Interrupt((int)InterruptCammand.Puse, false, 5).Result);
            Assert.False(run.Wait(1000));
            Assert.Equal(ResultType.Success, machine.Interrupt((int)InterruptCammand.Resume, false, 5).Result);
            Assert.Equal(ResultType.Success, run.Result.Result);
        }

        [Fact]
        public void StopEngineEndsARunningShuttingCycle()
        {
            MachineBase machine = Start();
            // StartShuttingMachine returns a Task that keeps cycling. It is still running after
            // 300 ms, so it loops until stopped.
            Task cycle = machine.StartShuttingMachine(new CoatingMParam { armId = 1 }, DriverLibrary.WorkCarrierType.Plate);
            Assert.False(cycle.Wait(300));
            // StopEngine ends the loop from outside: the task completes within 5 s and IsRun drops
            // to false.
            machine.StopEngine();
            Assert.True(cycle.Wait(5000));
            Assert.False(machine.IsRun);
        }

        [Fact]
        public void UnloadTipsHandsBackItsOutcomeInItsTask()
        {
            MachineBase machine = Start();
            Stand.Axis("Z").Position = 50;
            // UnloadTips takes its parameters as a JSON string and returns a Task<bool>; .Result
            // blocks until it finishes. Z goes from 50 to the basezAxisVal of 10.
            Assert.True(machine.UnloadTips("{\"armId\":1,\"basezAxisVal\":10,\"workType\":0}").Result);
            Assert.Equal(10f, Stand.Axis("Z").Position);
        }
    }
}
