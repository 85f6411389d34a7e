namespace DriverLib.Engine.Machine.X5.VMStaticClass
{
    /// <summary>Codes the machines add to their combined alarm texts.</summary>
    public static class MachineStaticClass
    {
        /// <summary>The text part for a failed absolute move: none beyond the message it follows.</summary>
        public const int AbsMoveErrorCode = 0;
    }
}
