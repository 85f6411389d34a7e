using System.Collections.Generic;

namespace DriverLib.Engine
{
    /// <summary>
    /// The path a distance measurement runs, for the host's drawing: the grid of points from the
    /// start position, spaced and counted as the parameter gives.
    /// </summary>
    public static class DrawingUtil
    {
        /// <summary>The last path laid out, in machine coordinates.</summary>
        public static List<Point> LastPath { get; private set; } = new List<Point>();

        public static void GraphicalPath(UltrasonicMParam param)
        {
            var path = new List<Point>();
            for (int y = 0; y < param.GraduationQuantityYdirection; y++)
                for (int x = 0; x < param.GraduationQuantityXdirection; x++)
                    path.Add(new Point { X = param.StartXposition + x * param.GraduationSpacingXdirection, Y = param.StartYposition + y * param.GraduationSpacingYdirection });
            LastPath = path;
        }
    }
}
