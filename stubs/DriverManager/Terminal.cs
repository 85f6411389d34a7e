// Stand-in for the maker's serial terminal of a motion card (AxesComp.terminal): open while the card is connected.
namespace DriverManager
{
    public partial class Terminal
    {
        private readonly global::DriverLibrary.ComponentBase owner;
        public Terminal(global::DriverLibrary.ComponentBase owner) { this.owner = owner; }
        public string TerminalName => owner.Name;
        public bool IsOpen() => owner.Connected;
    }
}
