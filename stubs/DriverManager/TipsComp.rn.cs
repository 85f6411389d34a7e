// Stand-in for the maker's DriverManager.TipsComp (mRNA members): a channel by name and the point of one channel of the head.
using DriverLibrary;

namespace DriverManager
{
    public partial class TipsComp
    {
        public HXTip GetUseTip(string name) => GetTip(name);
        /// <summary>Where channel id stands when it is at point: its own Y (TipY) and the first channel's Y (BaseY), the head spaced by spacings.</summary>
        public Point3D GetCurrentTipsPoints(int id, Point3D point, float[] spacings, bool reverse)
        {
            float before = 0f;
            for (int i = 0; i < id - 1 && spacings != null && i < spacings.Length; i++) before += spacings[i];
            return new Point3D(point.X, point.Y, point.Z, point.R) { TipY = point.Y, BaseY = point.Y - before };
        }
    }
}
