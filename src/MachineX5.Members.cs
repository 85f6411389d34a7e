namespace DriverLib.Engine
{
    /// <summary>
    /// Members the X5 jobs call that no part of the class declares: the texts of their failures
    /// (each returns its own name, as the message tables do).
    /// </summary>
    public partial class MachineX5
    {
        protected static string RuntimeErrorNotInit() => nameof(RuntimeErrorNotInit);
        protected static string InstructionErrorSterilizer() => nameof(InstructionErrorSterilizer);
        protected static string GetAxisSetErrInfo() => nameof(GetAxisSetErrInfo);
        protected static string GetSupportsSetErrInfo() => nameof(GetSupportsSetErrInfo);
        protected static string GetRequestInfoFromSocketFail() => nameof(GetRequestInfoFromSocketFail);

        // The job log: each job writes its request on entry and its result on exit.
        protected void LogInput(string message) => WriteLog("IN " + message);
        protected void LogOutput(string message) => WriteLog("OUT " + message);

        /// <summary>
        /// Runs beside the homing sequence (started as a task, cancelled at its end): answers a
        /// pause already pending, then ends.
        /// </summary>
        protected void Calibrate1000Escape() => WaitPause();
    }
}
