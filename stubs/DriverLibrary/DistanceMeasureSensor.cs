// Stand-in for the maker's DriverLibrary.DistanceMeasureSensor: the anchor names of the distance sensors.
namespace DriverLibrary
{
    public static partial class DistanceMeasureSensor
    {
        /// <summary>The sensor that measures heights at scan points (its Name in the model's Components.json).</summary>
        public const string PointAuthor = nameof(PointAuthor);
    }
}
