// Stand-in for the maker's DriverLibrary.HXDistaneMeasure: a reading at the current position of the
// sensor's axes (T200 Choice).
namespace DriverLibrary
{
    public partial class HXDistaneMeasure
    {
        public float ReadDistance()
        {
            var axes = DriverManager.AxesComp.CurrentInstance;
            float Pos(string name) => name == null ? 0f : axes?[name]?.Position ?? 0f;
            return Read(Pos(XAxisName), Pos(YAxisName), Pos(ZAxisName));
        }
    }
}
