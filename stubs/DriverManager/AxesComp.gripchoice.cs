// Stand-in for the maker's DriverManager.AxesComp: the members the base machine's gripper, Choice, Coating
// and DistanceMeasure jobs call. Every target is checked against its axis range first, then the axes land
// at once; speed, acceleration and interpolation settings are accepted for axes that exist.
using System.Collections.Generic;
using System.Linq;
using DriverLibrary;

namespace DriverManager
{
    public partial class AxesComp
    {
        private bool Has(string name) => Connected && FindAxis(name) != null;

        public AxisSet ArmAxesSelector(int armId) => GetAxisSet(armId);
        public object Componet(int armId) => GetAxisSet(armId);
        public T Get<T>(int armId) where T : class => GetAxisSet(armId) as T;
        public object GetTag(int armId) => GetAxisSet(armId);
        public object GetTag(string name) => FindAxis(name);
        public object SelectedObject(string name) => FindAxis(name);
        public HXAxis Axis(string name) => FindAxis(name);
        public ArmAxes GetAxesByArmId(int armId) { var s = GetAxisSet(armId); return s == null ? null : new ArmAxes(s); }

        public bool AbsMoveAndWaitStop(string name, float position, int speed, bool wait, int timeout) => MoveAll(new[] { name }, new[] { position });
        public bool TwoAxisAbsMoveAndWaitStop(string a1, string a2, float p1, float p2, int speed, bool wait) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool MoveAbsSingleSync(string name, float position) => MoveAll(new[] { name }, new[] { position });
        public bool MoveAbsSingleSync(string a1, string a2, float p1, float p2, int speed = 100, bool wait = true) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool MoveAbsSingleSync(IEnumerable<string> names, float[] positions, int speed = 100, bool fangXiang = true, int timeout = 60) => MoveAll(names.ToArray(), positions);
        public bool MoveAbsDoubleSync(string a1, string a2, float p1, float p2, int speed = 100, bool wait = true) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool MoveAbs(string name, float position, int speed = 100, bool wait = true) => MoveAll(new[] { name }, new[] { position });
        public bool MoveAbs(string a1, string a2, float p1, float p2, int speed, bool wait) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool AbsMove(string name, float position, int speed, bool wait, int timeout) => MoveAll(new[] { name }, new[] { position });
        public bool AbsMoveStop(string name, float position, int speed = 100, bool onlyWaitPosStop = false) => MoveAll(new[] { name }, new[] { position });
        public bool LinearAbsMoveStop(string a1, string a2, float p1, float p2, int speed = 100, bool onlyWaitPosStop = false) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool Abs3AxisMove(string a1, string a2, string a3, float p1, float p2, float p3, int speed = 100, bool onlyWaitPosStop = false) => MoveAll(new[] { a1, a2, a3 }, new[] { p1, p2, p3 });
        public bool MoveAbsAll(string name, float position, int speed, bool wait, int timeout) => MoveAll(new[] { name }, new[] { position });
        public bool MoveAbsNoCheck(string name, float position, int speed, bool wait) => MoveAll(new[] { name }, new[] { position });
        public bool MoveAbsNoCheck(string a1, string a2, float p1, float p2, int speed, bool wait) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool MoveAbsSync(string a1, string a2, float p1, float p2, int speed, bool wait) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool MoveAbsSyncBlock(string a1, string a2, float p1, float p2, int speed, bool wait) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool MoveAbsTwoAxesSync(string a1, string a2, float p1, float p2, int speed, bool fangXiang) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool MoveMergeAbs(string a1, string a2, float p1, float p2) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool MoveToPoint(string a1, string a2, string a3, float p1, float p2, float p3, int speed, bool wait) => MoveAll(new[] { a1, a2, a3 }, new[] { p1, p2, p3 });
        public bool MoveTo(string name, float position, int speed) => MoveAll(new[] { name }, new[] { position });
        public bool MoveTo(string a1, string a2, float p1, float p2) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool MoveTo(string a1, string a2, float p1, float p2, int speed) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool D2Move(string a1, string a2, string a3, float p1, float p2, float p3, int speed) => MoveAll(new[] { a1, a2, a3 }, new[] { p1, p2, p3 });
        public bool ProcessD2Tip(string a1, string a2, float p1, float p2) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool MOA(string a1, string a2, float p1, float p2) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool M(string name, float position, int speed, bool wait) => MoveAll(new[] { name }, new[] { position });
        public bool M(string a1, string a2, float p1, float p2, int speed, bool wait) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool M(string a1, string a2, string a3, float p1, float p2, float p3, int speed, bool wait) => MoveAll(new[] { a1, a2, a3 }, new[] { p1, p2, p3 });
        public bool MoveAbsAll(string a1, string a2, float p1, float p2, int speed, bool wait) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool AbsMove(string a1, string a2, float p1, float p2, int speed, bool wait) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool AbsMoveStop(string a1, string a2, float p1, float p2, int speed = 100, bool onlyWaitPosStop = false) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool myMove(string a1, string a2, float p1, float p2) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool myMove(string a1, string a2, string a3, float p1, float p2, float p3, int speed, bool wait) => MoveAll(new[] { a1, a2, a3 }, new[] { p1, p2, p3 });
        public bool SetMove(string a1, string a2, float p1, float p2, int moveVelocity = 100, bool IsCheckSafePos = false) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });

        public bool SetMerge(string[] names) => SetMerge(names, true);
        public bool MoveStart(string name, int speed) => Has(name);
        public bool SetSpeed(string name, int speed) => Has(name);
        public bool SetMoveSpeed(string name, int speed) => Has(name);
        public bool SetJograte(string name, int speed) => Has(name);
        public bool SetCurrVelocity(string name, int speed) => Has(name);
        public bool SetPredefineVs(string name, int speed) => Has(name);
        public bool SetPtpMotionVelocity(string name, int speed) => Has(name);
        public bool SetAccAndDecRate(string name, int mode, int speed, float acc, float dec, float t1, float t2) => Has(name);
        public bool SetAxisIntpr(string name, int mode, int speed, float acc, float dec, float t1, float t2) => Has(name);
        public bool SetMergeMajorAxis(string name, int mode, int speed, float acc, float dec, float t1, float t2) => Has(name);
        public bool SetSpeedTemplate(string name, int mode, int speed, float acc, float dec, float t1, float t2) => Has(name);
        public bool SetWinding(string name, int mode, int speed, float acc, float dec, float t1, float t2) => Has(name);
        public bool WithPredefineMA(string name, int mode, int speed, float acc, float dec, float t1, float t2) => Has(name);
        public bool SetPtpSCurveAcc_Dec_Times(string name, int mode, int speed, float acc, float dec, float t1, float t2) => Has(name);
        public bool SetMoveMode(string name, AxisMoveMode mode, int speed, float acc, float dec, float t1, float t2) => Has(name);

        /// <summary>Moves land at once, so no listed axis is still moving when it is asked.</summary>
        public bool IsMoveStop(HXAxis[] axes, ref bool isMoving, int handleCount = 100, int sleepTime = 500, bool check = true)
        {
            isMoving = axes.Any(a => a != null && a.IsRun);
            return Connected && axes.All(a => a != null);
        }
    }
}
