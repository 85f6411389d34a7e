// Stand-in for the maker's DriverLibrary.Motion.EngineMessage: one message the motion engine reports to the host.
using DriverLibrary;

namespace DriverLibrary.Motion
{
    public partial class EngineMessage
    {
        public string Id { get; set; }
        public string Source { get; set; }
        public string Message { get; set; }
        public string Msg { get => Message; set => Message = value; }
        public DataType Type { get; set; }
        public LogLevel Level { get; set; }
    }
}
