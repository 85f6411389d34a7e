// Stand-in for the maker's DriverManager.TipsComp (mRNA members): a channel by name, the point of one channel of the head,
// the card's usable axes and the channels' Z move with spacing.
using System.Collections.Generic;
using System.Linq;
using DriverLibrary;

namespace DriverManager
{
    public partial class TipsComp
    {
        public HXTip GetUseTip(string name) => GetTip(name);
        public HXTip TipByName(string name) => GetTip(name);
        /// <summary>The position of a channel's Z axis.</summary>
        public float GetAxisPos(HXTip tip) => tip == null ? 0f : FindAxis(tip.Name)?.Position ?? 0f;
        public IEnumerable<HXAxis> GetValidAxes => Axes;
        /// <summary>The channels' Z axes to z (first channel), the others offset by the spacings.</summary>
        public bool MoveZ(float z, float[] spacings) => MoveChannels(TipZAxisNames, z, spacings, true);
        /// <summary>Where channel id stands when it is at point: its own Y (TipY) and the first channel's Y (BaseY), the head spaced by spacings.</summary>
        public Point3D GetCurrentTipsPoints(int id, Point3D point, float[] spacings, bool reverse)
        {
            float before = 0f;
            for (int i = 0; i < id - 1 && spacings != null && i < spacings.Length; i++) before += spacings[i];
            return new Point3D(point.X, point.Y, point.Z, point.R) { TipY = point.Y, BaseY = point.Y - before };
        }
    }
}
