// Stand-in for the maker's DataRWDalDrive.Model.VFPointInfo: one configuration row of the machine database.
namespace DataRWDalDrive.Model
{
    public partial class VFPointInfo
    {
        public int Id { get; set; }
    }
}
