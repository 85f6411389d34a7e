namespace DriverLib.Engine
{
    /// <summary>
    /// Message lookups through the machine's language: <c>Language.Msg("key")</c> returns the key like the
    /// other message tables; <c>this.Language(chinese, english)</c> picks the caller's text for the
    /// machine's <see cref="MachineBase.Language"/> (a zh culture, or none set yet, gives the first).
    /// </summary>
    public static class LanguageExtensions
    {
        public static string Msg(this string language, string key) => MessageLookup.Get(key);

        public static string Language(this MachineBase machine, string chinese, string english)
            => string.IsNullOrEmpty(machine.Language) || machine.Language.StartsWith("zh", System.StringComparison.OrdinalIgnoreCase) ? chinese : english;
    }
}
