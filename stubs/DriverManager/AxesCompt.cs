// Stand-in for the maker's DriverManager.AxesCompt: the named interrupt buses of the T200 arm.
namespace DriverManager
{
    public partial class AxesCompt
    {
        public enum RenleBex_Axe_Name
        {
            // The gantry Z lift bus: the Interrupt it is sent as stops the running moves (Stop).
            Gantry_U = 3
        }
    }
}
