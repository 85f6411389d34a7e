/*
 * Holds the machine's configuration as properties that only this class can set, reports whether
 * all of its attached components are connected, and builds lists of XY move points around a center
 * position for a numeric shape code. There are two GetMovePoint overloads, both virtual. One
 * spaces its points by a fixed pitch. The other fits a spiral of points to a width and height,
 * stepping by the inner diameter. Alarm and signal-change events are also declared here for
 * subscribers.
 */
using DriverLibrary;
using DriverManager;
using System;
using System.Collections.Generic;

namespace DriverLib.Engine
{
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {
        #region 成员变量
        public ModelType Model { get; private set; }
        public FamilyType Family { get; private set; }
        public AxisYStructureType AxisYStructure { get; private set; }
        public ADPStructureType ADPStructure { get; private set; }
        public int PlateNum { get; private set; }
        public int MapPlateNum { get; private set; }
        public int PlateRows { get; private set; }
        public int PlateColumns { get; private set; }
        public float RowSpacing { get; private set; }
        public float ColumnSpacing { get; private set; }
        public float[] HeightSpacing { get; private set; }
        public Point[] PlateMargin { get; private set; }
        /// <summary>
        /// Starts as an empty list rather than null, so callers can enumerate it before any
        /// configuration is applied; the same holds for PlateCalibrationInfo and
        /// ArmMoveSafetyPositions.
        /// </summary>
        public List<int> HighPlates { get; private set; } = new List<int>();
        public Dictionary<int, PlateInfo> PlateCalibrationInfo { get; private set; } = new Dictionary<int, PlateInfo>();
        public int VisionPlate { get; private set; }
        public int MultiChoiceMoveXYDealy { get; private set; }
        public bool IsReverseX { get; private set; }
        public bool IsReverseY { get; private set; }
        public bool IsReverseY2 { get; private set; }
        public int ArmNum { get; private set; }
        /// <summary>
        /// Has no initializer, unlike HighPlates, so it stays null until the class assigns it;
        /// TipsTouchPlatePos behaves the same way.
        /// </summary>
        public List<int> ArmIds { get; private set; }
        public List<Point> ArmMoveSafetyPositions { get; private set; } = new List<Point>();
        public List<float> TipsTouchPlatePos { get; private set; }
        public bool IsControlEnableInPause { get; private set; }

        /// <summary>
        /// Read-only view of the isEMGStop field, which is kept elsewhere in the class.
        /// </summary>
        public bool IsEMGStop { get { return isEMGStop; } }

        public bool Connected
        {
            get
            {
                // A component that is null counts as connected, so only components that exist can
                // make this false; with no components at all the result is true.
                bool connected = _axesComp == null || _axesComp.Connected;
                connected &= _tipsComp == null || _tipsComp.Connected;
                connected &= _tipsComp2 == null || _tipsComp2.Connected;
                connected &= _grippersComp == null || _grippersComp.Connected;
                connected &= _grippersComp2 == null || _grippersComp2.Connected;
                connected &= _distaneMeasuresComp == null || _distaneMeasuresComp.Connected;
                connected &= _supportsComp == null || _supportsComp.Connected;
                // Reading this property has a side effect: a successful check marks the machine as
                // initialized, and a failed check leaves isInitialize unchanged rather than
                // clearing it.
                if (connected)
                {
                    isInitialize = true;
                }
                return connected;
            }
        }
        #endregion


        #region 成员方法        
        /// <summary>
        /// Offsets are multiples of pitch from centerPos. A shape code other than 0, 1 or 2 returns
        /// an empty list.
        /// </summary>
        protected virtual List<Point> GetMovePoint(int moveShape, Point centerPos, float pitch)
        {
            List<Point> points = new List<Point>();

            switch (moveShape)
            {
                case 0:
                    {
                        points.Add(new Point { X = centerPos.X, Y = centerPos.Y });
                        break;
                    }
                // Visits four points of an inner square at half a pitch from the center, then
                // moves outward to walk the outer corners at 1.5 pitch. With pitch 2 and center
                // (0,0), the first point is (1,1) and the last is (3,3).
                case 1:
                    {
                        points.Add(new Point { X = centerPos.X + 0.5f * pitch, Y = centerPos.Y + 0.5f * pitch });
                        points.Add(new Point { X = centerPos.X + 0.5f * pitch, Y = centerPos.Y - 0.5f * pitch });
                        points.Add(new Point { X = centerPos.X - 0.5f * pitch, Y = centerPos.Y - 0.5f * pitch });
                        points.Add(new Point { X = centerPos.X - 0.5f * pitch, Y = centerPos.Y + 0.5f * pitch });
                        points.Add(new Point { X = centerPos.X + 1.5f * pitch, Y = centerPos.Y + 0.5f * pitch });
                        points.Add(new Point { X = centerPos.X + 1.5f * pitch, Y = centerPos.Y - 1.5f * pitch });
                        points.Add(new Point { X = centerPos.X - 1.5f * pitch, Y = centerPos.Y - 1.5f * pitch });
                        points.Add(new Point { X = centerPos.X - 1.5f * pitch, Y = centerPos.Y + 1.5f * pitch });
                        points.Add(new Point { X = centerPos.X + 1.5f * pitch, Y = centerPos.Y + 1.5f * pitch });
                        break;
                    }
                // Returns only the four outer corners at 1.5 pitch. The order is lower-right,
                // lower-left, upper-right, upper-left in terms of the Y sign.
                case 2:
                    {
                        points.Add(new Point { X = centerPos.X + 1.5f * pitch, Y = centerPos.Y - 1.5f * pitch });
                        points.Add(new Point { X = centerPos.X - 1.5f * pitch, Y = centerPos.Y - 1.5f * pitch });
                        points.Add(new Point { X = centerPos.X + 1.5f * pitch, Y = centerPos.Y + 1.5f * pitch });
                        points.Add(new Point { X = centerPos.X - 1.5f * pitch, Y = centerPos.Y + 1.5f * pitch });
                        break;
                    }
            } 
            return points;
        }

        /// <summary>
        /// Same shape codes as the pitch overload, but spacing comes from the area's width and
        /// height. An unknown shape code yields an empty list.
        /// </summary>
        protected virtual List<Point> GetMovePoint(int moveShape, Point centerPos, float externalDiameter, float innerDiameter, float width, float height)
        {
            List<Point> points = new List<Point>();

            switch (moveShape)
            {
                case 0:
                    {
                        points.Add(new Point { X = centerPos.X, Y = centerPos.Y });
                        break;
                    }
                case 1:
                    {
                        // Number of rings in the spiral: the larger side divided by twice the
                        // inner diameter, rounded up. For width 10, height 6 and innerDiameter 2,
                        // this gives ceil(2.5) = 3 rings, so pitchW is about 1.667 and pitchH is
                        // 1. A zero-sized area gives 0 rings and an empty list.
                        var yMax = float.Parse(Math.Ceiling(Math.Max(width, height) / innerDiameter / 2f).ToString());
                        var pitchW = width / yMax / 2f;
                        var pitchH = height / yMax / 2f;
                        for (int i = 0; i < yMax; i++)
                        {
                            // Ring i sits at (i + 0.5) pitches from the center. The first ring
                            // emits all four corners. When more rings follow, it adds a step point
                            // that shifts one pitch outward in X to lead into the next ring.
                            if (i == 0)
                            {
                                points.Add(new Point { X = centerPos.X + (i + 0.5f) * pitchW, Y = centerPos.Y + (i + 0.5f) * pitchH });
                                points.Add(new Point { X = centerPos.X + (i + 0.5f) * pitchW, Y = centerPos.Y - (i + 0.5f) * pitchH });
                                points.Add(new Point { X = centerPos.X - (i + 0.5f) * pitchW, Y = centerPos.Y - (i + 0.5f) * pitchH });
                                points.Add(new Point { X = centerPos.X - (i + 0.5f) * pitchW, Y = centerPos.Y + (i + 0.5f) * pitchH });
                                if (i != yMax - 1)
                                {
                                    points.Add(new Point { X = centerPos.X + (i + 1.5f) * pitchW, Y = centerPos.Y + (i + 0.5f) * pitchH });
                                }
                            }
                            else
                            {
                                // Later rings start at their lower-right corner, because the
                                // previous step point already reached the upper-right side. They
                                // add a step point into the next ring, or close with the
                                // upper-right corner when this is the last ring.
                                points.Add(new Point { X = centerPos.X + (i + 0.5f) * pitchW, Y = centerPos.Y - (i + 0.5f) * pitchH });
                                points.Add(new Point { X = centerPos.X - (i + 0.5f) * pitchW, Y = centerPos.Y - (i + 0.5f) * pitchH });
                                points.Add(new Point { X = centerPos.X - (i + 0.5f) * pitchW, Y = centerPos.Y + (i + 0.5f) * pitchH });
                                if (i != yMax - 1)
                                {
                                    points.Add(new Point { X = centerPos.X + (i + 1.5f) * pitchW, Y = centerPos.Y + (i + 0.5f) * pitchH });
                                }
                                else
                                {
                                    points.Add(new Point { X = centerPos.X + (i + 0.5f) * pitchW, Y = centerPos.Y + (i + 0.5f) * pitchH });
                                }
                            }
                        }
                        break;
                    }
                case 2:
                    {
                        // Corners are pulled in by half the inner diameter on each side. For
                        // example, width 10 and innerDiameter 2 place the points at ±4 in X from
                        // the center.
                        var mulW = (width - innerDiameter) / 2f;
                        var mulH = (height - innerDiameter) / 2f;
                        points.Add(new Point { X = centerPos.X + mulW, Y = centerPos.Y - mulH });
                        points.Add(new Point { X = centerPos.X - mulW, Y = centerPos.Y - mulH });
                        points.Add(new Point { X = centerPos.X + mulW, Y = centerPos.Y + mulH });
                        points.Add(new Point { X = centerPos.X - mulW, Y = centerPos.Y + mulH });
                        break;
                    }
            }
            return points;
        }

        public event AlarmEventHandler OnAlarm;

        public event SignalChangedEventHandler SignalChanged;
        #endregion

    }
}
