// Stand-in for the maker's DriverLibrary.Constants: the names of the arm's axes and sensors, read from the
// "Names" of config/<ModelType>/CommonConfig.json, and the axis slots of an arm.
namespace DriverLibrary
{
    public static partial class Constants
    {
        public enum AxisEnum { Axis1, Axis2, Axis3, Axis4 }

        private static string Name(string key) => CommonConfig.GetInstance().Names.TryGetValue(key, out string name) ? name : null;

        public static string RaidalAxis => Name(nameof(RaidalAxis));
        public static string VerticalAxis => Name(nameof(VerticalAxis));
        public static string VerticalAxisPause => Name(nameof(VerticalAxisPause));
        public static string VerticalAxisGripper => Name(nameof(VerticalAxisGripper));
        public static string HorizontalAxis => Name(nameof(HorizontalAxis));
        public static string TubeBoxDistanceName => Name(nameof(TubeBoxDistanceName));
    }
}
