// Stand-in for the maker's DriverManager.DriveDeal.DetectItemResult: the result of one test item, in memory.
using DataRWDalDrive.Records;
using DriverLibrary.Device.ZMotionIO;

namespace DriverManager.DriveDeal
{
    public partial class DetectItemResult
    {
        public EnumTestItem Item { get; }
        public string TipType { get; }
        public ToolTestStatus TestStatus { get; set; }
        public ToolBarCodeResult Result { get; set; }
        public string Stage { get; set; }
        public string Description { get; set; }
        public string Code { get; set; }

        public DetectItemResult(EnumTestItem item, string tipType) { Item = item; TipType = tipType; }

        /// <summary>Marks the item not tested (with its reason); that is no error of the step.</summary>
        public ErrCode NotTestedResult(string reason)
        {
            TestStatus = ToolTestStatus.NotTested;
            Description = reason;
            return ErrCode.Success;
        }
    }
}
