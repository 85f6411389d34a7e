using DriverLibrary;

namespace DriverLib.Engine
{
    public static partial class Tools
    {
        /// <summary>Writes an execution line of the X9 jobs to the log.</summary>
        public static void ExecLog(string message) => System.Diagnostics.Trace.WriteLine(message);

        /// <summary>A value of a tip model: entry <paramref name="key"/> of section <paramref name="model"/> in the model's Settings.json.</summary>
        public static float ReadTipInModel(string model, string key) => ModelSettings.Get(model, key);
    }
}
