// Stand-in for the maker's DriverLibrary.ValueConvertHelper: text to enum value (the default value when the text names none).
namespace DriverLibrary
{
    public static partial class ValueConvertHelper
    {
        public static T StringToEnum<T>(string text) where T : struct
            => System.Enum.TryParse(text, out T value) ? value : default(T);
    }
}
