namespace DriverLib.Engine.Properties
{
    /// <summary>The library's user settings: the language the host program runs in.</summary>
    public sealed partial class Settings
    {
        public static Settings Default { get; } = new Settings();

        /// <summary>Culture name of the host program's language.</summary>
        public string ProgramLanguage { get; set; } = "zh-CN";
    }
}
