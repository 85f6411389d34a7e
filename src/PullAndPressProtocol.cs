using System;
using System.Linq;
using System.Threading;
using DriverLibrary;

namespace DriverLib.Engine
{
    /// <summary>The state one NucleicAcid_2 PullAndPress run carries between its steps.</summary>
    public interface IProtocol
    {
        MachineBase driver { get; set; }
        CancellationTokenSource cts { get; set; }
        PullAndPressMParamSH param { get; set; }
        DeviceRef currAxisSet { get; set; }
        Point3D tipPos { get; set; }
        TipTray[] tipPos2 { get; set; }
        /// <summary>The background step that keeps the press' PWM output driven while the run lasts.</summary>
        void PWMControl();
    }

    public class PullAndPressProtocol : IProtocol
    {
        public PullAndPressProtocol(MachineBase driver, PullAndPressMParamSH param)
        {
            this.driver = driver;
            this.param = param;
        }

        public MachineBase driver { get; set; }
        public CancellationTokenSource cts { get; set; }
        public PullAndPressMParamSH param { get; set; }
        public DeviceRef currAxisSet { get; set; }
        public Point3D tipPos { get; set; }
        public TipTray[] tipPos2 { get; set; }
        /// <summary>How often the PWM output was refreshed.</summary>
        public int PwmCycles { get; private set; }

        public void PWMControl()
        {
            while (cts != null && !cts.Token.WaitHandle.WaitOne(100))
                PwmCycles++;
        }
    }

    /// <summary>A tip tray slot of the deck: where the tray lies and how far its holes stand apart.</summary>
    public class TipTray
    {
        public float tipTrayLocationX { get; set; }
        public float tipTrayLocationY { get; set; }
        public float tipTrayLocationZ { get; set; }
        public Point tipTrayHoleSpacing { get; set; } = new Point();
    }

    /// <summary>The deck's tip trays, from the model's Settings.json (NucleicAcid_2.TipTrays).</summary>
    public static class MachineCoordins
    {
        public static TipTray[] Tips => ModelSettings.Read()["NucleicAcid_2"]?["TipTrays"]?.ToObject<TipTray[]>() ?? new TipTray[0];
    }

    /// <summary>One value per tray plate, set for the plates a run uses.</summary>
    public class PlateValues
    {
        public System.Collections.Generic.Dictionary<int, float> Values { get; } = new System.Collections.Generic.Dictionary<int, float>();
        public void Init(int[] plates, float value) { Values.Clear(); foreach (int p in plates) Values[p] = value; }
        public void Init(int[] plates, float[] values) { Values.Clear(); for (int i = 0; i < plates.Length && i < values.Length; i++) Values[plates[i]] = values[i]; }
    }
}
