// Stand-in for the maker's per-arm axis view: its conversion to the arm's AxisSet (Lite).
namespace DriverLibrary
{
    public partial class ArmAxes
    {
        /// <summary>The arm's axis set this view was taken from.</summary>
        public static implicit operator AxisSet(ArmAxes axes) => axes?.set;
    }
}
