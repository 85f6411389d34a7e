// Stand-in for the maker's DataRWDalDrive.Records.ToolTestStatus: the state of one test item.
namespace DataRWDalDrive.Records
{
    public enum ToolTestStatus { Untested, NotTested, Passed, Failed }
}
