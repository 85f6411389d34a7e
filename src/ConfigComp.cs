using System.Collections.Generic;

namespace DriverLib.Engine
{
    /// <summary>The X5 head's settings the coating reads: each channel's point (its X/Y offset on the head).</summary>
    public class ConfigComp
    {
        public ConfigComp(IEnumerable<Point> tipPoints) { Tipsdtp = new List<Point>(tipPoints); }
        public List<Point> Tipsdtp { get; }
    }
}
