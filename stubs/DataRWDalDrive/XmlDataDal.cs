// Stand-in for the maker's DataRWDalDrive.XmlDataDal: machine data table (IO names by key, function bits), in memory.
using System.Collections.Generic;
namespace DataRWDalDrive
{
    public partial class XmlDataDal
    {
        private static readonly XmlDataDal instance = new XmlDataDal();
        public static XmlDataDal Instance() => instance;
        /// <summary>IO name per data key; a key not listed maps to itself.</summary>
        public Dictionary<string, string> IONames { get; } = new Dictionary<string, string>();
        public MachineFunctionBite FunctionBite { get; set; } = new MachineFunctionBite();
        public string GetMachineDataIOName(string key) => IONames.TryGetValue(key, out var n) ? n : key;
        public MachineFunctionBite GetMachineFunctionBite() => FunctionBite;
    }
}
