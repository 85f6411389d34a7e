// Stand-in for the maker's DriverManager.AxesComp: the motion-card calls MachineSH makes, in memory.
using System;
using System.Collections.Generic;
using DriverLibrary;

namespace DriverManager
{
    public partial class AxesComp
    {
        public bool Enabled => Connected;
        public bool isConnected => Connected;
        /// <summary>The slider-crank mode last set per axis name.</summary>
        public Dictionary<string, string> AxisModels { get; } = new Dictionary<string, string>();

        public AxisSet GetTray(int armId) => GetAxisSet(armId);
        public bool HomeMoveAll() => HomeAll();
        public bool MoveReal(string name, float distance, int speed, bool wait) => MoveAxisRelative(name, distance);
        public bool MoveThreeAbs(string xName, string yName, float x, float y, int speed, bool wait) => MoveToXY(xName, yName, x, y, speed, wait);
        public bool MoveXYTo(string xName, string yName, float x, float y, int speed, bool wait) => MoveToXY(xName, yName, x, y, speed, wait);
        public bool SetModel(int[] ids, string model, int mode, TimeSpan timeout, string[] names)
        {
            if (!Connected || names == null) return false;
            foreach (var n in names) { if (FindAxis(n) == null) return false; }
            foreach (var n in names) AxisModels[n] = model;
            return true;
        }
        public bool SetOutput(string name, bool value) => SetIO(name, value);
        public bool SetPort(string name, bool value) => SetIO(name, value);
        /// <summary>The axis set with the given name.</summary>
        public AxisSet GetAxisSet(string name) => AxisSets.Find(s => s.Name == name);
        public bool Move(string xName, string yName, float x, float y, int speed, bool wait) => MoveToXY(xName, yName, x, y, speed, wait);
    }
}
