// Stand-in for the maker's DriverManager.TipsComp: the channel Y move with spacings under the X9's name.
namespace DriverManager
{
    public partial class TipsComp
    {
        /// <summary>The head to y with the given gaps; gaps not given keep their current value (the head always has one gap fewer than channels).</summary>
        public bool MoveSeperationTips(float y, float[] spacings, int speed)
        {
            int gaps = System.Math.Max(spacings.Length, TipYAxisNames.Count - 1);
            var all = new float[gaps];
            for (int i = 0; i < gaps; i++)
                all[i] = i < spacings.Length ? spacings[i] : i < tips.SeparationDistance.Length ? tips.SeparationDistance[i] : 0f;
            return MoveAbsY(y, all, speed);
        }
        public object FetchDevice(string name) => FindAxis(name);
        /// <summary>The channel name behind a tip, Z axis or plunger name (the channel itself when none matches).</summary>
        public string NameStringTransZ(string name, int mode) => GetTip(name)?.Name ?? name;
        /// <summary>
        /// Head coordinates of a deck point for channel tipId (1-based): X, Y, Z of the point, and in w the
        /// head's base Y (the first channel's) that puts this channel at the point's Y with the given gaps.
        /// </summary>
        public object TransferFromOP(int tipId, global::DriverLibrary.Point3D point, float[] spacings, bool reverse)
        {
            float before = 0f;
            for (int i = 0; i < tipId - 1 && spacings != null && i < spacings.Length; i++) before += spacings[i];
            return new global::DriverLibrary.Point3D(point.X, point.Y, point.Z, point.Y + (reverse ? before : -before));
        }
        /// <summary>As above with the head's current gaps (the culture dish does not change the geometry).</summary>
        public object TransferFromOP(int tipId, global::DriverLibrary.Point3D point, string cultureDish) => TransferFromOP(tipId, point, tips.SeparationDistance, false);
        /// <summary>The channel head's Y (spacing) axis of that name.</summary>
        public global::DriverLibrary.HXAxis UTC(string name) => FindAxis(name);
        public bool MoveAbsTEC(float y, float[] spacings, int speed) => MoveAbsY(y, spacings, speed);
        /// <summary>The channel's Z goes down to z; a channel that reaches its rack's depth takes a tip.</summary>
        public bool PickTip(string name, float z, int speed) => GetTip(name) != null && MoveAxis(GetTip(name).ZAxis ?? name, z);
        public bool CheckTipMound(string name) => GetTip(name)?.HasTip ?? false;
        /// <summary>The point of channel id (1-based) when the first channel is at the given point (TipsComp.GetTipPoint).</summary>
        public global::DriverLibrary.Point3D Point3D2TipPosXYZ(int id, global::DriverLibrary.Point3D first, float[] spacings, bool reverse) => GetTipPoint(id, first, spacings, reverse);
        /// <summary>The channel's axis by name.</summary>
        public global::DriverLibrary.HXAxis GetGripper(string name) => FindAxis(name);
        public string[] GetTipNames(global::DriverLibrary.AxisSet set) => set.Tips;
        public bool MoveAbsPitch(float y, float[] spacings, int speed) => MoveAbsY(y, spacings, speed);
    }
}
