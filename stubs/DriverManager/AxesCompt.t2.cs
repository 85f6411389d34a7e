// Stand-in for the maker's DriverManager.AxesCompt: the named interrupt buses of the T200 arm.
namespace DriverManager
{
    public partial class AxesCompt
    {
        public enum RenleBex_Axe_Name
        {
            Gantry_U
        }
    }
}
