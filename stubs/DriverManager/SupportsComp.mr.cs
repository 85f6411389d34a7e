// Stand-in for the maker's DriverManager.SupportsComp: the calls the mRNA machine makes (FFU speed).
namespace DriverManager
{
    public partial class SupportsComp
    {
        public bool IsConnect => Connected;
        public bool SetSpeed(int id, int speed) => SetFFUSpeed(id, speed);
    }
}
