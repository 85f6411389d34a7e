// Stand-in for the maker's DriverManager.DriveDeal.ActProductScanTestUpdate: a step that writes its outcome
// (result, stage, description, code) into the scan test item.
using DriverLibrary.Device.ZMotionIO;
using DataRWDalDrive.Records;

namespace DriverManager.DriveDeal
{
    public partial class ActProductScanTestUpdate : ActionBase
    {
        private readonly DetectItemResult item;
        public ToolBarCodeResult Result { get; set; }
        public string Stage { get; set; }
        public string Description { get; set; }
        public string Code { get; set; }
        public ActProductScanTestUpdate(DetectItemResult item) { this.item = item; }

        public override ErrCode Execute()
        {
            item.Result = Result;
            item.Stage = Stage;
            item.Description = Description;
            item.Code = Code;
            return ErrCode.Success;
        }
    }
}
