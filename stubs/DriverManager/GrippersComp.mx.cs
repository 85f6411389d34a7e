// Stand-in for the maker's DriverManager.GrippersComp: homing moves of a gripper axis.
namespace DriverManager
{
    public partial class GrippersComp
    {
        public void HomeInit() { foreach (var a in Axes) a.IsHomed = false; }
        public bool HomeMoveSingleAxis(string name, int timeout) => HomeMove(name, timeout);
        /// <summary>Moves a gripper axis to a position during homing (opening it).</summary>
        public bool MoveHome(string name, float position, int speed, float acc, int timeout) => MoveAxis(name, position);
        /// <summary>Homes a gripper axis to zero.</summary>
        public bool MoveHomeSpec(string name, int timeout) => HomeAxes(new[] { name });
    }
}
