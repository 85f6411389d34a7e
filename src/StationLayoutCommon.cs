// The station layout's message groups MachineSH.SterilizingLampAndUnloadTip.cs reads through `using static`; each group reads
// its code through the one message lookup (Languagelp), so a message is its code.
using DriverLib.Engine;

namespace DriverLib.DataCenter
{
    public static class StationLayoutCommon
    {
        public static class Inilp { public static string GetValue(int key) => Languagelp.GetValue(key); }
        public static class Emplp { public static string GetValue(int key) => Languagelp.GetValue(key); }
        public static class Paralp { public static string GetValue(int key) => Languagelp.GetValue(key); }
        public static class Alalp { public static string GetValue(int key) => Languagelp.GetValue(key); }
        public static class TipIDlp { public static string GetValue(int key) => Languagelp.GetValue(key); }
        public static class MoveFaillp { public static string GetValue(int key) => Languagelp.GetValue(key); }
        public static class statelp { public static string GetValue(int key) => Languagelp.GetValue(key); }
    }
}
