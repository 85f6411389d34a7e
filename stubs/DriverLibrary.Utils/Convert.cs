// Stand-in for the maker's DriverLibrary.Utils.Convert: the text of an exception for the log.
namespace DriverLibrary.Utils
{
    public static partial class Convert
    {
        public static string ConvertExceptionMsg(System.Exception ex) => ex?.ToString();
    }
}
