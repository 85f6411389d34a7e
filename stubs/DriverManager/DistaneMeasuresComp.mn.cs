// Stand-in for the maker's DriverManager.DistaneMeasuresComp: readings computed from the axis positions
// (its Axes list in config names the X/Y/Z axes it rides on) and the sensor's configured deck geometry.
using DriverLibrary;

namespace DriverManager
{
    public partial class DistaneMeasuresComp
    {
        public HXDistaneMeasure getObj(string name) => GetDistanceMeasureByType(name);
        public HXDistaneMeasure Find(string name) => GetDistanceMeasureByType(name);
        public HXDistaneMeasure GetHXDistaneMeasure(string name) => GetDistanceMeasureByType(name);
        public new HXDistaneMeasure this[string name] => GetDistanceMeasureByType(name);

        /// <summary>Fails for an unknown sensor or when disconnected; the reading follows the axes' positions.</summary>
        public bool GetDistance(string name, ref float distance, int retry)
        {
            var m = GetDistanceMeasureByType(name);
            if (m == null || !Connected) return false;
            float Pos(string axis) => FindAxis(axis)?.Position ?? 0f;
            distance = m.Read(Pos(m.XAxisName), Pos(m.YAxisName), Pos(m.ZAxisName));
            return true;
        }
    }
}
