namespace DriverManager
{
    public partial class DistaneMeasuresComp
    {
        public global::DriverLibrary.HXDistaneMeasure GetDistanceMeasureByName(string name) => GetDistanceMeasureByType(name);
    }
}
