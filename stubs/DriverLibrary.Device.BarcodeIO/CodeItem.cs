// Stand-in for the maker's DriverLibrary.Device.BarcodeIO.CodeItem: puts a read code in product-SN form (trimmed).
namespace DriverLibrary.Device.BarcodeIO
{
    public static partial class CodeItem
    {
        /// <summary>Format of a code read in one piece.</summary>
        public const int onestead = 1;
        public static string FormulateProductSN(string code, int format) => (code ?? string.Empty).Trim();
    }
}
