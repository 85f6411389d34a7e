// Stand-in for the maker's DriverLibrary.Singleton<T>: the axis position reader its machine classes inherit.
namespace DriverLibrary
{
    public partial class Singleton<T>
    {
        /// <summary>An axis lands at once, so its commanded and actual positions are both its position.</summary>
        protected float GetPosition(HXAxis axis, EnumPositionType type) => axis.Position;
    }
}
