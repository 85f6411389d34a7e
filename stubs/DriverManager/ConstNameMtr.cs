// Stand-in for the maker's DriverManager.ConstNameMtr: names of the motion card's outputs.
namespace DriverManager
{
    public static partial class ConstNameMtr
    {
        public const string igbt_axcrl_do_enable = "igbt_axcrl_do_enable";
        public const string igbt1_axcrl_do_enable = "igbt1_axcrl_do_enable";
        public const string igbt2_axcrl_do_enable = "igbt2_axcrl_do_enable";
    }
}
