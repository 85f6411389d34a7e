// Stand-in for the maker's DriverLibrary.Device.BarcodeIO.ProductionDataCheck: checks a code against the code
// rule of the model (config/<ModelType>/Settings.json, "CodeRule": a regular expression).
using System.Text.RegularExpressions;

namespace DriverLibrary.Device.BarcodeIO
{
    public static partial class ProductionDataCheck
    {
        public static bool CodeRuleValidation(string code)
        {
            string rule = (string)ModelSettings.Read()["CodeRule"];
            return code != null && rule != null && Regex.IsMatch(code, rule);
        }
    }
}
