
using DriverLibrary;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.Threading;
using System;

namespace DriverLib.Engine
{
    public static partial class Tools
    {
        /// <summary>The job's own log, by log name.</summary>
        public static class LogTools
        {
            public static void Debug(string message, string logName = "NucleicAcid_2") => System.Diagnostics.Trace.WriteLine($"[{logName}] {message}");
            public static void Info(string message, string logName = "NucleicAcid_2") => System.Diagnostics.Trace.WriteLine($"[{logName}] {message}");
        }

        /// <summary>The given values as JSON, for a log or report.</summary>
        public static string GetVarInfo(object values) => JsonConvert.SerializeObject(values);

        /// <summary>Waits for a background step to end; its errors are not passed on.</summary>
        public static void TaskHandle(Task task)
        {
            try { task?.Wait(); }
            catch (System.AggregateException) { }
        }

        public static void DisposeCancellationTokenSource(CancellationTokenSource cts) => CancelTokenSourceSafe(cts);
    

        public static float GetDistance(Tuple<float, float> a, Tuple<float, float> b)
            => (float)Math.Sqrt(Math.Pow(b.Item1 - a.Item1, 2) + Math.Pow(b.Item2 - a.Item2, 2));

        public static float GetAngleDegree(Tuple<float, float> from, Tuple<float, float> to)
            => (float)(Math.Atan2(to.Item2 - from.Item2, to.Item1 - from.Item1) * 180 / Math.PI);

        /// <summary>One step along angleDegree from (x, y), as the relative move in x and y that MixTip hands to MoveRelSync.</summary>
        public static (bool, float, float) GetNextPosition(float x, float y, float step, float angleDegree)
        {
            double r = angleDegree * Math.PI / 180;
            return (!float.IsNaN(step) && !float.IsInfinity(step), (float)(step * Math.Cos(r)), (float)(step * Math.Sin(r)));
        }
    

        /// <summary>Writes an execution line of the X9 jobs to the log.</summary>
        public static void ExecLog(string message) => System.Diagnostics.Trace.WriteLine(message);

        /// <summary>A value of a tip model: entry <paramref name="key"/> of section <paramref name="model"/> in the model's Settings.json.</summary>
        public static float ReadTipInModel(string model, string key) => ModelSettings.Get(model, key);
    
    }

    /// <summary>The Tools helpers the NucleicAcid_2 jobs call.</summary>

    // Plane geometry MixTip (MachineT200.11) steps along: the distance and direction between two
    // nozzle points, and the relative move of one step along a direction.
}
