using System;

namespace DriverLib.Engine
{
    // Plane geometry MixTip (MachineT200.11) steps along: the distance and direction between two
    // nozzle points, and the next point one step along a direction.
    public static partial class Tools
    {
        public static float GetDistance(Tuple<float, float> a, Tuple<float, float> b)
            => (float)Math.Sqrt(Math.Pow(b.Item1 - a.Item1, 2) + Math.Pow(b.Item2 - a.Item2, 2));

        public static float GetAngleDegree(Tuple<float, float> from, Tuple<float, float> to)
            => (float)(Math.Atan2(to.Item2 - from.Item2, to.Item1 - from.Item1) * 180 / Math.PI);

        public static (bool, float, float) GetNextPosition(float x, float y, float step, float angleDegree)
        {
            double r = angleDegree * Math.PI / 180;
            return (!float.IsNaN(step) && !float.IsInfinity(step), x + (float)(step * Math.Cos(r)), y + (float)(step * Math.Sin(r)));
        }
    }
}
