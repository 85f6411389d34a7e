using System.ComponentModel;
using System.Reflection;
using System.Threading;
using DriverLibrary;

namespace DriverLib.Engine
{
    /// <summary>
    /// Members the MITAFEN Aspirate/Dispense call that no part of the class declares (mf2).
    /// </summary>
    public partial class MachineMITAFEN
    {
        /// <summary>Alarm code the last tip pump action left (passed by ref to each pump call).</summary>
        protected AlarmCodeType recorder;

        /// <summary>Keeps the arm's tips pressed on while Aspirate/Dispense run.</summary>
        protected ArmComp ArmComp { get; } = new ArmComp();

        /// <summary>Digital outputs of the tip needle: extend and contract (config/MITAFEN Components.mf.json IO).</summary>
        protected string AxisTipOut => "DO_TipOut";
        protected string AxisTipContraction => "DO_TipContraction";

        /// <summary>The job log the pipetting jobs write their parameters and results to.</summary>
        protected JobLog Logger { get; } = new JobLog();
        protected sealed class JobLog
        {
            public void LogInfo(string message) => DriverManager.LogHelper.Info(message);
        }

        protected void AddLog(string message) => Logger.LogInfo(message);

        /// <summary>The job's description: its [Description] text, else its name.</summary>
        protected string GetDescription(object owner, string methodName)
        {
            MethodInfo method = owner.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(AspirateMParam) }, null)
                ?? owner.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(DispenseMParam) }, null);
            return "[" + (method?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? methodName) + "]";
        }

        /// <summary>Stops a background task's token and frees it.</summary>
        protected void ReleaseCancelToken(CancellationTokenSource source)
        {
            if (source == null) return;
            source.Cancel();
            source.Dispose();
        }

        /// <summary>
        /// Liquid-liquid interface search of the current move tips: true when one of them holds a tip
        /// and reads liquid (its channel volume is above zero).
        /// </summary>
        protected bool MachineLLT()
        {
            foreach (string name in currentMoveTipNames ?? new System.Collections.Generic.List<string>())
            {
                var tip = _tipsComp?.GetTip(name);
                if (tip != null && tip.HasTip && tip.Volume > 0f) return true;
            }
            return false;
        }
    }
}
