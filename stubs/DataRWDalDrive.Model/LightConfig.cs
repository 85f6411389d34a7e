// Stand-in for the maker's DataRWDalDrive.Model.LightConfig: one configuration row of the machine database.
namespace DataRWDalDrive.Model
{
    public partial class LightConfig
    {
        public int Id { get; set; }
    }
}
