// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    /// <summary>Alarm codes the engine writes into its alarm texts by name (<c>AlarmCodeSH.X84118.ToString()</c>).</summary>
    internal enum AlarmCodeSH
    {
        X80914,
        X84118,
        X84119,
        X84180,
        X84183,
        X84188,
        X84257,
    }
}
