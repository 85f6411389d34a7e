// Stand-in for the maker's DriverLibrary.ParameterManager.QRProductionInfoEx: production settings of the code
// check (config/<ModelType>/Settings.json, "QRProductionInfo").
namespace DriverLibrary.ParameterManager
{
    public static partial class QRProductionInfoEx
    {
        public static int checkLevel => (int)ModelSettings.Get("QRProductionInfo", nameof(checkLevel));
        public static string TipSN7 => (string)ModelSettings.Read()["QRProductionInfo"]?[nameof(TipSN7)] ?? string.Empty;
    }
}
