using System.Linq;
using DriverLibrary;
using DriverManager;

namespace DriverLib.Engine
{
    /// <summary>
    /// Members the X9 jobs call that no part of the class declares: the component state checks
    /// and the IO write of the lamp job, and the operator log.
    /// </summary>
    public partial class MachineX9
    {
        /// <summary>The operator log the X9 jobs write their results to.</summary>
        public class OperatorLog
        {
            private readonly MachineX9 owner;
            public OperatorLog(MachineX9 owner) { this.owner = owner; }
            public void AddLog(string message) => owner.WriteLog(message);
        }

        private OperatorLog dialogs;
        protected OperatorLog _Dialogs => dialogs ?? (dialogs = new OperatorLog(this));

        /// <summary>The machine is in an error state while it is in emergency stop.</summary>
        protected bool IsErrorStatus() => isEMGStop;

        protected static bool IsInitState(AxesComp axes) => axes.IsStatusOk(out _);

        protected static string GetState(AxesComp axes) { axes.IsStatusOk(out string message); return message; }

        /// <summary>Writes a named output of the axes card.</summary>
        protected static bool go_state(AxesComp axes, string output, bool on) => axes.SetDO(output, on);
        /// <summary>The engine log of the X9 jobs.</summary>
        public class EngineLog
        {
            private readonly MachineX9 owner;
            public EngineLog(MachineX9 owner) { this.owner = owner; }
            public void Fatal(string message) => owner.WriteLog(message, LogLevel.Error);
        }

        private EngineLog engineLog;
        protected EngineLog hlog => engineLog ?? (engineLog = new EngineLog(this));

        protected static string NoConnectInstrument => nameof(NoConnectInstrument);

        /// <summary>Output that switches the X9 floodlight (its FFU is "Ffu_001").</summary>
        protected string FloodlightId = "Floodlight_001";

        protected static bool CheckDeviceIsConnect(ComponentBase component) => component.Connected;

        /// <summary>
        /// Runs beside the homing sequence: answers a pause already pending, then ends (the
        /// homing only cancels and disposes it).
        /// </summary>
        protected void Main() => WaitPause();

        // Axis names of an X9 arm, read from its axis set (config).
        protected static string[] TipAxesNames(AxisSet set) => set.Tips;
        protected static string[] PipetteAxesNames(AxisSet set) => set.Tips;
        protected static string[] ThreeAxesNames(AxisSet set) => new[] { set.X, set.Y, set.Z };
        protected static string GripAxesName(AxisSet set) => set.GripAxisName;
        protected static string GAxisName(AxisSet set) => set.GripperAxisName;
        protected static string RAxisName(AxisSet set) => set.RAxis;
        protected static string TAxisName(AxisSet set) => set.TAxisName;
        protected static string ZAxisName(AxisSet set) => set.Z;
        protected static string GripperName(AxisSet set) => set.GripperName;
        /// <summary>The gripper axis's home-side position: its lower limit.</summary>
        protected static float GripAxesPos(HXAxis axis) => axis.MinPos;
        protected static float GripAxesMinPos(HXAxis axis) => axis.MinPos;
        /// <summary>A gripper can be opened before homing when it holds nothing.</summary>
        protected static bool IsGripperReady(HXGripper gripper) => gripper != null && !gripper.IsHolding;
        /// <summary>The text of a message in the machine's language: Chinese for zh-CN, English otherwise.</summary>
        protected string L(string english, string chinese) => Language == "zh-CN" ? chinese : english;

        /// <summary>
        /// Runs beside an ADP move while pause control is on: answers a pause already pending, then
        /// ends (the job cancels it and waits for it).
        /// </summary>
        protected void CheckEStopActionTask(System.Threading.CancellationTokenSource source)
        {
            if (!source.IsCancellationRequested)
                WaitPause();
        }
    }
}
