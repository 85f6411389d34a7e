// Stand-in for the maker's DriverLibrary.Singleton<T>: one lazily created instance per type.

namespace DriverLibrary
{
    public partial class Singleton<T> where T : class, new()
    {
        private static T _instance;
        private static readonly object _lock = new object();

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_lock)
                    {
                        if (_instance == null) _instance = new T();
                    }
                }
                return _instance;
            }
        }
    

        /// <summary>An axis lands at once, so its commanded and actual positions are both its position.</summary>
        protected float GetPosition(HXAxis axis, EnumPositionType type) => axis.Position;
    
    }
}
