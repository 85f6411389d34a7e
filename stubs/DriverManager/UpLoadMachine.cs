// Stand-in for the maker's DriverManager.UpLoadMachine: hands a machine's run data to the host; here it only counts the uploads.
namespace DriverManager
{
    public partial class UpLoadMachine
    {
        public int Uploads { get; private set; }
        public void UpLoadData(object machine) { if (machine != null) Uploads++; }
    }
}
