// Stand-in for the maker's DriverLibrary.FunctionLibrary: small static helpers of the motion engine.
using System;
using DriverLibrary.Motion;

namespace DriverLibrary
{
    public static partial class FunctionLibrary
    {
        /// <summary>Reads a value from an object (null-safe use with ?.).</summary>
        public static TResult With<T, TResult>(this T obj, Func<T, TResult> read) => read(obj);
        /// <summary>The message type shown to the operator for a given engine data type.</summary>
        public static DataType GetOutPutEnumType(DataType type) => type;
    }
}
