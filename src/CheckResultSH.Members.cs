namespace DriverLib.Engine
{
    /// <summary>Result codes of the T400 parameter checks (the code's name is its message key).</summary>
    public enum CheckResultSH
    {
        X78769 = 78769,
    }
}
