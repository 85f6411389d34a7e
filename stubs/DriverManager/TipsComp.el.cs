// Stand-in for the maker's DriverManager.TipsComp: the plate lift move the Elisa mix calls.
namespace DriverManager
{
    public partial class TipsComp
    {
        /// <summary>Moves the plate lift (config PlateAxis) to the position.</summary>
        public bool Move(float position, int speed) => MovePlateAbs(position, speed);
    }
}
