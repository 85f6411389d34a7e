// Stand-in for the maker's DataRWDalDrive.History: the operation history table, kept in memory.
using System.Collections.Generic;

namespace DataRWDalDrive
{
    public partial class History : DriverLibrary.Singleton<History>
    {
        public List<string> Rows { get; } = new List<string>();

        /// <summary>Adds a row (labware, action); never throws.</summary>
        public bool Bad_Insert_NoThrow(string lab, string action)
        {
            lock (Rows) Rows.Add(lab + ":" + action);
            return true;
        }
    }
}
