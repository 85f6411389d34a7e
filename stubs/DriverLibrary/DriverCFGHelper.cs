// Stand-in for the maker's DriverLibrary.DriverCFGHelper: the board communication settings
// (CntrOfBd section of Settings.json).
namespace DriverLibrary
{
    public static partial class DriverCFGHelper
    {
        public static BoardSettings CntrOfBd => new BoardSettings();
    }

    public partial class BoardSettings
    {
        public int ConnectionErrorCount => (int)ModelSettings.Get("CntrOfBd", nameof(ConnectionErrorCount));
        public int ConnectionErrorPoll => (int)ModelSettings.Get("CntrOfBd", nameof(ConnectionErrorPoll));
        public int ConnectionErrorWaitTime => (int)ModelSettings.Get("CntrOfBd", nameof(ConnectionErrorWaitTime));
    }
}
