// Stand-in for the maker's DataRWDalDrive.Records.ToolBarCodeResult: the outcome of a code scan test.
namespace DataRWDalDrive.Records
{
    public enum ToolBarCodeResult { None, Pass, TypeFailSN }
}
