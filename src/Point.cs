/*
 * Holds a two-coordinate point whose X and Y start at 0.
 */
namespace DriverLib.Engine
{
    public partial class Point
    {
        public float X { get; set; } = 0;
        public float Y { get; set; } = 0;
    }
}
