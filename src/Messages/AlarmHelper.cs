// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal sealed partial class AlarmHelper
    {
        /// <summary>
        /// The static initializer builds the single AlarmHelper once, and the private constructor
        /// on the next line blocks any other instance, so Instance always hands back this same
        /// object.
        /// </summary>
        private static readonly AlarmHelper Shared = new AlarmHelper();
        private AlarmHelper() { }
        public static AlarmHelper Instance => Shared;
        /// <summary>
        /// CurrentLanguageAlarms does not belong to the AlarmHelper object; it returns the nested
        /// table's own static Shared. Reading it through AlarmHelper.Instance.CurrentLanguageAlarms
        /// and reading CurrentLanguageAlarmsTable.Shared directly inside the assembly give the same
        /// table.
        /// </summary>
        public CurrentLanguageAlarmsTable CurrentLanguageAlarms => CurrentLanguageAlarmsTable.Shared;
        public sealed partial class CurrentLanguageAlarmsTable
        {
            /// <summary>
            /// As with the outer class, this static field plus the private constructor makes one
            /// table object. That object holds no fields, so sharing it carries no state between
            /// callers.
            /// </summary>
            internal static readonly CurrentLanguageAlarmsTable Shared = new CurrentLanguageAlarmsTable();
            private CurrentLanguageAlarmsTable() { }
            /// <summary>
            /// nameof turns each property's own identifier into the key, so this property asks for
            /// "milia035624846788799" and no other. Renaming a property changes its key. Each read
            /// makes a fresh MessageLookup.Get call, because nothing is cached.
            /// </summary>
            public string milia035624846788799 => MessageLookup.Get(nameof(milia035624846788799));
            public string milia036711816668798 => MessageLookup.Get(nameof(milia036711816668798));
            public string milia037618978860407 => MessageLookup.Get(nameof(milia037618978860407));
            public string milia038124260057335 => MessageLookup.Get(nameof(milia038124260057335));
            public string milia038233174165772 => MessageLookup.Get(nameof(milia038233174165772));
            public string milia038646877104650 => MessageLookup.Get(nameof(milia038646877104650));
            public string milia039045701280901 => MessageLookup.Get(nameof(milia039045701280901));
            public string milia039047635169273 => MessageLookup.Get(nameof(milia039047635169273));
            public string milia039442812956646 => MessageLookup.Get(nameof(milia039442812956646));
            public string milia040535767189470 => MessageLookup.Get(nameof(milia040535767189470));
            public string milia040641786472193 => MessageLookup.Get(nameof(milia040641786472193));
            public string milia041644007401372 => MessageLookup.Get(nameof(milia041644007401372));
            public string milia041758893698940 => MessageLookup.Get(nameof(milia041758893698940));
            public string milia042233775482238 => MessageLookup.Get(nameof(milia042233775482238));
            public string milia042377587968389 => MessageLookup.Get(nameof(milia042377587968389));
            public string milia044959622627263 => MessageLookup.Get(nameof(milia044959622627263));
            public string milia047646892446848 => MessageLookup.Get(nameof(milia047646892446848));
            public string milia047711388399008 => MessageLookup.Get(nameof(milia047711388399008));
            public string milia051551768436039 => MessageLookup.Get(nameof(milia051551768436039));
            public string milia051672557680475 => MessageLookup.Get(nameof(milia051672557680475));
        }
    }
}
