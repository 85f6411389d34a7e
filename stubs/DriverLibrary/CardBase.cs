// Stand-in for the maker's DriverLibrary.CardBase: a motion card; IniAxis re-initialises its axes.
namespace DriverLibrary
{
    public partial class CardBase
    {
        public int InitCount { get; private set; }
        /// <summary>Returns 0 (no error code).</summary>
        public int IniAxis() { InitCount++; return 0; }
    }
}
