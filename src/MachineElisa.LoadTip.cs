using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DriverLibrary;
using DriverManager;

namespace DriverLib.Engine
{
    /// <summary>Elisa LoadTip: the state of one LoadTip run and the moves it calls.</summary>
    public partial class MachineElisa
    {
        internal class LoadTipsFuncParam
        {
            public LoadTipsMParamSH param;
            public MachineElisa Machine;
            public AxisSet axis;
            public CancellationTokenSource TokenSource;
            /// <summary>Z every lowered tip axis is raised to before the arm moves.</summary>
            public float LoadTipsSafeZ;
            /// <summary>The rack point of the first tip (XBias, YBias, first seat).</summary>
            public Point3D axisPos;

            /// <summary>Target of the i-th requested tip: the rack XY and that tip's own seat Z.</summary>
            public Point3D GetTipPoint(int tipIndex, int i)
                => new Point3D(axisPos.X, axisPos.Y, i < param.TipSeats.Length ? param.TipSeats[i] : param.TipSeats[0], 0);
            public string GetTipName(int tipIndex) => axis.TipNames[tipIndex - 1];
            public HXAxis GetZAxis(string name) => Machine._tipsComp.GetAxis(name);
            public string GetAxisName(HXAxis a) => a.Name;
            /// <summary>Z grows downward: an axis below the safe Z must be raised first.</summary>
            public bool NeedSafeMove(HXAxis a) => a.Position > LoadTipsSafeZ;
            /// <summary>A Z axis that already holds a tip is watched while the arm travels.</summary>
            public bool NeedWatchGripper(HXAxis a) => Machine._tipsComp.GetTip(a.Name)?.HasTip == true;
            public bool IsLoadTipGripperAxis(HXAxis a) => a.Name == axis.AsepricOpenGripperName;
            public bool IsRotaryAxis(HXAxis a) => a.Name == axis.RotaryTipDiskValveGripperName;
            public bool IsTipHandAxis(HXAxis a) => a.Name == (Machine._grippersComp.GetGripper(axis.TipHandName)?.AxisName ?? axis.TipHandName);
            public bool IsTipDiskAxis(HXAxis a) => a.Name == axis.TipDiskGripperName;
            /// <summary>Report name of a tip that is missing: its channel number on the arm.</summary>
            public string GetMissingTipName(string name) => (System.Array.IndexOf(axis.TipNames, name) + 1).ToString();

            /// <summary>True while every watched tip is still held.</summary>
            public bool WatchGripper()
                => axis.Zs.Select(GetZAxis).Where(a => a != null).Where(NeedWatchGripper).All(a => Machine._tipsComp.GetTip(a.Name).HasTip);

            /// <summary>Answers pauses for the whole run, until the token is cancelled.</summary>
            public void TaskPro()
            {
                while (!TokenSource.IsCancellationRequested)
                {
                    Machine.WaitPause();
                    TokenSource.Token.WaitHandle.WaitOne(100);
                }
            }
        }

        /// <summary>Logs the two rack positions (X then Y) the arm moves between.</summary>
        private void TwoPositionMode(List<AxisPos> axisPoses)
            => Info("TwoPositionMode:" + string.Join(",", axisPoses.Select(p => p.AxisName + "=" + p.Pos)));

        private bool MoveAbsGripper(AxesComp comp, string name, float position, int speed, bool wait, int timeout)
            => comp.MoveAbsSingleSync(name, position, speed, wait, timeout);
        private bool MoveAbsGripper(GrippersComp comp, string name, float position, int speed, float torque, int timeout)
            => comp.MoveAbs(name, position, speed, torque);
        private bool MoveAbsXY(AxesComp comp, string xName, string yName, float x, float y, int speed, bool wait)
            => comp.MoveAbsSingleSync(xName, yName, x, y, speed, wait);
    }
}
