namespace DriverLib.Engine
{
    /// <summary>The prefix the X5 puts before the text of its communication failures (its own name, as the message tables do).</summary>
    public static class CommunicationMethod
    {
        public const string prefix = nameof(prefix);
    }
}
