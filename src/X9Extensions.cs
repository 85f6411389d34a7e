using System.Collections.Generic;
using DriverLib.Engine.Machine.X9.CombinedFunction;
using DriverLibrary;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    /// <summary>Forms the X9 jobs write their channel numbers, names and logged values in.</summary>
    public static class X9Extensions
    {
        public static string ToJSONString(this object value) => JsonConvert.SerializeObject(value);

        /// <summary>Whether the value lies in [min, max].</summary>
        public static bool InRange(this int value, int min, int max) => value >= min && value <= max;

        /// <summary>Tip rack position of channel n (config/X9/Settings.json, section X9Tools).</summary>
        public static Point3D Pt3dTip(this int channel) => new Point3D(X9Tools.GetTipPosX(channel), X9Tools.GetTipPosY(channel), X9Tools.GetTipPosZ(channel));

        /// <summary>Name of channel n (1-based) of the tip head.</summary>
        public static string TipName(this int channel) => DriverManager.TipsComp.CurrentInstance?.TipName(channel);

        public static List<string> ChannelTransStringForm(this List<string> names) => ChannelTranslation.ChannelTransStringForm(names);

        /// <summary>Writes a line through the given writer (the machine's WriteLog).</summary>
        public static void Log_Write(this X9Log log, System.Action<string, LogLevel> write, string message) => write(message, LogLevel.Info);
    }

    /// <summary>A line for the X9 jobs' log.</summary>
    public delegate void X9Log(string message);

    /// <summary>Log of the X9 jobs.</summary>
    public static class LogHelperHxNovaX9
    {
        public static void Trace(string message) => System.Diagnostics.Trace.WriteLine(message);
    }

    /// <summary>The X9 head's geometry calls.</summary>
    public static class X9DLLInvoker
    {
        /// <summary>Y of the first given channel from channel 1 (the gaps before it).</summary>
        public static float __txd(int[] channels, float[] spacings) => X9Tools.GetTipsYOffset(channels, spacings);
    }
}
