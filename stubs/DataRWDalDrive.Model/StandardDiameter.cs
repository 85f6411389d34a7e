// Stand-in for the maker's DataRWDalDrive.Model.StandardDiameter: one configuration row of the machine database.
namespace DataRWDalDrive.Model
{
    public partial class StandardDiameter
    {
        public int Id { get; set; }
    }
}
