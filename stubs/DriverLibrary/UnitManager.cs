// Stand-in for the maker's DriverLibrary.UnitManager: converts a length between units.
namespace DriverLibrary
{
    public static partial class UnitManager
    {
        public static float Conversion(float value, Unit from, Unit to) => value * MmPer(from) / MmPer(to);

        private static float MmPer(Unit unit)
        {
            switch (unit)
            {
                case Unit.um: return 0.001f;
                case Unit.cm: return 10f;
                default: return 1f;
            }
        }
    }
}
