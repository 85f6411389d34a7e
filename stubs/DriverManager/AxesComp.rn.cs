// Stand-in for the maker's DriverManager.AxesComp (mRNA members): a move started without waiting and a relative move at a given speed.
namespace DriverManager
{
    public partial class AxesComp
    {
        public bool StartMoveAbs(string name, float position, int speed) => Move(name, position, speed);
        public bool MoveRel(string name, float distance, float speed, bool wait) => MoveAxisRelative(name, distance);
    }
}
