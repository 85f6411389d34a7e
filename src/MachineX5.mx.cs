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
    }
}
