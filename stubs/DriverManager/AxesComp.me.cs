// Stand-in piece for DriverManager.AxesComp (Elisa): the arm's axis set by its 1-based position.
namespace DriverManager
{
    public partial class AxesComp
    {
        public global::DriverLibrary.AxisSet GetAxisSetIndex(int index) => GetAxisSet(index);
    }
}
