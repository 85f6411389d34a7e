// Stand-in for the maker's DriverLibrary.Setting: pre-offsets of the tip drop, from Settings.json.
namespace DriverLibrary
{
    public static partial class Setting
    {
        public static float X_Pre_Offset => ModelSettings.Get("Setting", nameof(X_Pre_Offset));
        public static float Y_Pre_Offset => ModelSettings.Get("Setting", nameof(Y_Pre_Offset));
        public static float Z_Pre_Offset => ModelSettings.Get("Setting", nameof(Z_Pre_Offset));
    }
}
