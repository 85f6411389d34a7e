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
    }
}
