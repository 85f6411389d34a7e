// Stand-in for the maker's DataRWDalDrive.Model.FlowModule: one configuration row of the machine database.
namespace DataRWDalDrive.Model
{
    public partial class FlowModule
    {
        public int Id { get; set; }
    }
}
