// Stand-in for the maker's DriverLibrary.HXDistaneMeasure: a reading at the current position of the
// sensor's axes (T200 Choice).
namespace DriverLibrary
{
    public partial class HXDistaneMeasure
    {
        [Newtonsoft.Json.JsonIgnore] public float X_Offset => OffsetX;
        [Newtonsoft.Json.JsonIgnore] public float Y_Offset => OffsetY;
        /// <summary>Largest spread (max - min) of readings a measurement accepts.</summary>
        [Newtonsoft.Json.JsonIgnore] public float DistanceDifference => MaxFlatness;
        public float ReadDistance()
        {
            var axes = DriverManager.AxesComp.CurrentInstance;
            float Pos(string name) => name == null ? 0f : axes?[name]?.Position ?? 0f;
            return Read(Pos(XAxisName), Pos(YAxisName), Pos(ZAxisName));
        }
    }
}
