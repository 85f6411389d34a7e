namespace DriverLib.Engine
{
    /// <summary>
    /// The job log of the NucleicAcid machines: called as Log(format, args), or as Log.Write /
    /// Log.MyLog / Log.Debug / Log.WriteInfor(text).
    /// </summary>
    internal delegate void NucleicAcidLog(string format, params object[] args);

    internal static class NucleicAcidLogExtensions
    {
        public static void Write(this NucleicAcidLog log, string message) => log(message);
        public static void MyLog(this NucleicAcidLog log, string message) => log(message);
        public static void Debug(this NucleicAcidLog log, string message) => log(message);
        public static void WriteInfor(this NucleicAcidLog log, string message) => log(message);
    }
}
