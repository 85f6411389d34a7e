// Stand-in for the maker's DriverManager.AxesComp (mRNA members): a move started without waiting, moves given a fractional
// speed, and an arm's axis set by id.
namespace DriverManager
{
    public partial class AxesComp
    {
        public bool StartMoveAbs(string name, float position, int speed) => Move(name, position, speed);
        public bool MoveRel(string name, float distance, float speed, bool wait) => MoveAxisRelative(name, distance);
        public bool MoveAbs(string name, float position, float speed, bool wait, int runningTimeout) => MoveAll(new[] { name }, new[] { position });
        public bool MoveAbs(string a1, string a2, float p1, float p2, float speed, bool wait) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public object GetSingleAxesInfo(int id) => GetAxisSet(id);
        public object GetSingleAxesInfo(string name) => FindAxis(name);
    }
}
