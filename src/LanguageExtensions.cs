namespace DriverLib.Engine
{
    /// <summary>
    /// Message lookup through the machine's language name (Language.Msg("key")): like the other
    /// message tables it returns the key it is given.
    /// </summary>
    public static class LanguageExtensions
    {
        public static string Msg(this string language, string key) => MessageLookup.Get(key);
    }
}
