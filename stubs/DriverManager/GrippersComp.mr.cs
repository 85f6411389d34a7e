// Stand-in for the maker's DriverManager.GrippersComp: the calls the mRNA machine makes, in memory.
using DriverLibrary;

namespace DriverManager
{
    public partial class GrippersComp
    {
        /// <summary>Offsets are not simulated: nothing to reset.</summary>
        public void ResetOffset() { }
        public bool GrMoveHome(string name, int timeout) => HomeMove(name, timeout);
        public bool HomePosition(string name, int timeout) => HomeMove(name, timeout);
        public bool SetPosition(string name, float position, int speedRatio, float torque, int timeout) => Move(name, position, speedRatio);
        public HXGripper GetHxGripper(string name) => GetGripper(name);
        public object GetOneComponentByKey(string name) => GetGripper(name);
        /// <summary>Turns the gripper's wring to an angle.</summary>
        public bool Wring(string name, float angle, int speed, float torque, int timeout) => Rotate(name, angle, speed, torque, timeout);
        public object GetCompItem(string name) => GetGripper(name);
        public bool SimpleMove(string name, float position, int speed, float torque, int timeout) => Move(name, position, speed);
    }
}
