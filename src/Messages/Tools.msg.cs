// Message member of Tools (Tools.GetAlarmMsg(code)); it returns the key it is given.
namespace DriverLib.Engine
{
    public static partial class Tools
    {
        public static string GetAlarmMsg(string key) => MessageLookup.Get(key);
    }
}
