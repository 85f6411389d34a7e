// Stand-in for the maker's DriverManager.TipsComp: the members the T400 machine (MachineT400) calls.
// Channel points follow TipsComp.mn's head model: channel i stands at the first channel's Y plus the
// spacings before it; channel moves go through MoveAbsY / MoveTipAbsZ (all targets checked first).
using System.Collections.Generic;
using System.Linq;
using DriverLibrary;

namespace DriverManager
{
    public partial class TipsComp
    {
        public void ClearAxesErrors() => ResetAxisAlarm();
        public HXAxis GetAxisByName(string name) => FindAxis(name);
        public object GetComponentById(string name) => FindAxis(name);
        /// <summary>A channel by its name, else an axis, else the channel whose Z axis has this name.</summary>
        public object GetCompAxis(string name) => (object)Tips.FirstOrDefault(t => t.Name == name) ?? (object)FindAxis(name) ?? GetTip(name);
        public string TipName(int index) => index >= 1 && index <= Tips.Count ? Tips[index - 1].Name : null;
        /// <summary>The point of channel tipId; its Extend holds the first channel's Y (the head's Y move target).</summary>
        public Point3D GetAxisPose(int tipId, Point3D first, float[] spacings, bool reverse)
        {
            var p = GetTipPoint(tipId, first, spacings, reverse);
            p.R = first.Y;
            return p;
        }
        public object MapToSystemCoordinate(int tipId, Point3D first, float[] spacings, bool reverse) => GetTipPoint(tipId, first, spacings, reverse);
        public Point3D GetTransformPointAtMechPhase(int tipId, Point3D point, float[] spacings, bool reverse)
        {
            var p = GetTipPoint(tipId, point, spacings, reverse);
            p.StartZ = p.Z;
            p.EndZ = p.Z;
            return p;
        }
        public Point3D GetTransformPointByTip(int tipId, Point3D point, float speed) => GetTransformPointAtMechPhase(tipId, point, tips.SeparationDistance, false);
        /// <summary>The Z positions of the given channels (1-based).</summary>
        public float[] GetAxisPosesForTips(int[] tipIds) => tipIds.Select(i => i >= 1 && i <= TipZAxisNames.Count ? FindAxis(TipZAxisNames[i - 1])?.Position ?? 0f : 0f).ToArray();
        public Point3D GetTipPosition(int tipId, Point3D first, float[] spacings, bool reverse) => GetTipPoint(tipId, first, spacings, reverse);
        /// <summary>Aspirate with liquid following: the channels take in the volumes (TipsComp.tipliq).</summary>
        public bool Aspirate(ref AlarmCodeType[] codes, IEnumerable<string> names, float[] volumes, bool isLiquidDetect, float submergeDepth, float followDistance, float followFactor, bool isWait, bool isAsync)
            => Aspirate(ref codes, names, volumes, isLiquidDetect, isWait);
        public bool Dispense(ref AlarmCodeType[] codes, IEnumerable<string> names, float[] volumes, bool isLiquidDetect, float submergeDepth, float followDistance, float followFactor, float[] blowOut, bool isWait)
            => Dispense(ref codes, names, volumes, blowOut, isWait);
        public bool MoveYWithSeparation(float y, float[] spacings, int speed) => MoveAbsY(y, spacings, speed);
        public bool MoveAbs(float y, float[] spacings, int speed) => MoveAbsY(y, spacings, speed);
        public bool MoveAbsR(float y, float[] spacings, int speed) => MoveAbsY(y, spacings, speed);
        public bool MoveVelocityZ(float y, float[] spacings, int speed) => MoveAbsY(y, spacings, speed);
        /// <summary>Each channel Z goes to z plus its own distance.</summary>
        public bool MoveAbsZRelativeDistance(float z, float[] distances, int speed) => MoveTipAbsZ(z, distances, speed);
        /// <summary>All channel Z axes go to z; the spacings stay as set.</summary>
        public bool ChangeMechPhaseZ(float z, float[] spacings, int speed) => MoveTipAbsZ(z, new float[0], speed);
    }
}
