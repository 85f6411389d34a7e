/*
 * Holds the machine-wide static state of MachineBase. The component managers are pass-through
 * properties over each component's own CurrentInstance. Plate type and plate info are cached, and
 * the teach point coordinate maps load lazily from the database, with XML as the fallback. The
 * configuration dictionaries for flow modules, lights and nozzle diameters are filled by the
 * constructor, which also writes flow modules and light config back to XML. Connect initializes
 * the five components and Close disposes them and resets the cycle-time state. The teach point
 * lookups all read CurrentPlateTeachPointCoordinateDic, so that map must hold the names they are
 * given.
 */
using System;
using System.Collections.Generic;
using DriverLibrary;
using DataRWDalDrive.Model;
using DriverManager;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    /// <summary>
    /// Used as the keys of UpWatchPositionDefaultDic and DownWatchPositionDefaultDic.
    /// </summary>
    public enum MachinePositionName
    {
        UP_WATCHPOINT,//上部视觉位视角点
        DOWN_WATCHPOINT,//下部视觉位视角点
    }
    /// <summary>
    /// 单机唯一实例
    /// </summary>
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {
        /// <summary>
        /// 板类型处理事件
        /// </summary>
        public event OnEventLogCallBack OnPlateTypeChanged;

        /// <summary>
        /// 单机所有轴部件管理对象 
        /// </summary>
        public static AxesComp CurrentAxesComp
        {
            get
            {
                // Nothing is stored here; reading and writing go straight to
                // AxesComp.CurrentInstance. Assigning a new value therefore replaces the object
                // that every user of AxesComp.CurrentInstance sees, and the four properties below
                // follow the same pattern.
                return AxesComp.CurrentInstance;
            }
            set
            {
                AxesComp.CurrentInstance = value;
            }
        }

        /// <summary>
        /// 单机所有末端夹具部件管理对象
        /// </summary>
        public static GrippersComp CurrentGrippersComp
        {
            get
            {
                return GrippersComp.CurrentInstance;
            }
            set
            {
                GrippersComp.CurrentInstance = value;
            }
        }

        /// <summary>
        /// 单机所有末端夹具部件管理对象
        /// </summary>
        public static TipsComp CurrentTipsComp
        {
            get
            {
                return TipsComp.CurrentInstance;
            }
            set
            {
                TipsComp.CurrentInstance = value;
            }
        }

        /// <summary>
        /// 单机所有视觉相较于板上机械坐标系零点距离测量部件管理对象
        /// </summary>
        public static DistaneMeasuresComp CurrentDistaneMeasuresComp
        {
            get
            {
                return DistaneMeasuresComp.CurrentInstance;
            }
            set
            {
                DistaneMeasuresComp.CurrentInstance = value;
            }
        }

        /// <summary>
        /// 单机所有支撑固定仓部件管理对象
        /// </summary>
        public static SupportsComp CurrentSupportsComp
        {
            get
            {
                return SupportsComp.CurrentInstance;
            }
            set
            {
                SupportsComp.CurrentInstance = value;
            }
        }

        /// <summary>
        /// 单机各轴位置组合配置信息
        /// </summary>
        public static Dictionary<int, PlateInfo> PlateInforDic
        {
            get
            {
                // Created on first read, so this getter never returns null, even after null has
                // been assigned through the setter.
                if (null == plateInforDic)
                    plateInforDic = new Dictionary<int, PlateInfo>();
                return plateInforDic;
            }
            set
            {
                plateInforDic = value;
            }
        }
        private static Dictionary<int, PlateInfo> plateInforDic;

        /// <summary>
        /// 当前生产板类型
        /// </summary>
        public static int CurrentPlateType
        {
            get
            {
                return currentPlateType;
            }
            set
            {
                // Assigning the type it already has returns early, so no PlateType_Changed event
                // is raised for a repeated value.
                if (currentPlateType == value)
                    return;
                currentPlateType = value;
                // The event lives on the singleton instance, so handlers must be attached to
                // CurrentInstance. Changing the type leaves BasePlateInfo and the teach point map
                // as they are; they are reloaded only when their backing fields are null.
                if (null != CurrentInstance.OnPlateTypeChanged) //设置当前板类型时回调通知
                    CurrentInstance.OnPlateTypeChanged(EventBase.Instance(-1, MachineBaseEvent.PlateType_Changed, currentPlateType, "板类型变更"));
            }
        }
        private static int currentPlateType;

        #region 数据库配置信息

        /// <summary>
        /// 板基本信息
        /// </summary>
        public static PlateInfo BasePlateInfo
        {
            get
            {
                // Loaded on the first read and again after null is assigned; otherwise the cached
                // object is returned whatever CurrentPlateType is now.
                if (currentPlateInfo == null)
                    currentPlateInfo = PlateInfoFromDB();
                return currentPlateInfo;
            }
            set
            {
                currentPlateInfo = value;
            }
        }
        private static PlateInfo currentPlateInfo;
        /// <summary>
        /// 板基本信息配置加载
        /// </summary>
        protected static PlateInfo PlateInfoFromDB()
        {
            // When the plate type is found in the database, it is written back to XML and the
            // teach points are reloaded for the same type. When it is not found, XML is used
            // instead. Any exception from the query or the XML write is passed on to the caller.
            try
            {
                PlateInfo info = DBAccessor.QueryPlateInfo(CurrentPlateType);
                if (info == null)
                {
                    currentPlateInfo = CurrentInstance.PlateInfoFromXml();
                }
                else
                {
                    currentPlateInfo = info;
                    currentPlateInfo.ToXml();
                    CurrentPlateTeachPointCoordinateDic = CurrentPlateType2TeachPointCoordinateDicInDB(CurrentPlateType);
                }
            }
            catch
            {
                // The bare rethrow keeps the original stack trace; the catch adds no handling of
                // its own.
                throw;
            }
            return currentPlateInfo;
        }

        /// <summary>
        /// 切换到板类型CurrentPlateType对应的示教点坐标信息
        /// </summary>
        public static Dictionary<string, Point> CurrentPlateTeachPointCoordinateDic
        {
            get
            {
                if (null == currentPlateTeachPointCoordinateDic)
                {
                    // Reading BasePlateInfo may run PlateInfoFromDB, which itself assigns this map
                    // from the database. This line then overwrites it with the plate info's
                    // TeachPointCoordinate. The constructor sets the field to an empty dictionary,
                    // so this branch only runs once the field has been set to null.
                    CurrentPlateTeachPointCoordinateDic = BasePlateInfo.TeachPointCoordinate;
                    //查找数据库，如果无对应板类型信息则从XML中加载，找到后：若同步过设备则查询并写入板基本信息与板示教点，
                    //若未同步则以XML为准，将XML中的板基本类型、板示教点、等信息存储到数据库
                    if (CurrentPlateTeachPointCoordinateDic == null)
                        CurrentPlateTeachPointCoordinateDic = CurrentPlateType2TeachPointCoordinateDicOfXML(CurrentPlateType);
                }
                return currentPlateTeachPointCoordinateDic;
            }
            set
            {
                currentPlateTeachPointCoordinateDic = value;
            }
        }
        protected static Dictionary<string, Point> currentPlateTeachPointCoordinateDic;

        /// <summary>
        /// 板类型g2PlateType与示教点坐标的所有测量结果
        /// </summary>
        static public Dictionary<int, Dictionary<string, Point>> PlateType2TeachPointCoordinateDic
        {
            get
            {
                if (null == plateType2TeachPointCoordinateDic)
                {
                    // Loads every plate type's points at once on first read; the constructor also
                    // fills this eagerly.
                    plateType2TeachPointCoordinateDic = PlateType2TeachPointCoordinateDicInDB();
                }
                return plateType2TeachPointCoordinateDic;
            }
            set
            {
                plateType2TeachPointCoordinateDic = value;
            }
        }
        static protected Dictionary<int, Dictionary<string, Point>> plateType2TeachPointCoordinateDic;

        /// <summary>
        /// 从数据库中加载板类型、板示教点参数
        /// </summary>
        /// <param name="lastValue">板类型</param>
        static public Dictionary<string, Point> CurrentPlateType2TeachPointCoordinateDicInDB(int lastValue)
        {
            // Count is read straight from the query result, so the query must return a dictionary,
            // even an empty one, rather than null.
            Dictionary<string, Point> point_coordinate_map = DBAccessor.QueryPlateTeacingPoints(lastValue);
            // For an empty database result, the cached entry for this type is returned if present
            // and non-null. Otherwise a new empty map is stored under the type and returned, so
            // type 5 with no data ends up as PlateType2TeachPointCoordinateDic[5] = {}, and later
            // calls share that same object.
            if (point_coordinate_map.Count <= 0)
                return PlateType2TeachPointCoordinateDic.ContainsKey(lastValue) && PlateType2TeachPointCoordinateDic[lastValue] != null ? PlateType2TeachPointCoordinateDic[lastValue] : (PlateType2TeachPointCoordinateDic[lastValue] = new Dictionary<string, Point>());
            return point_coordinate_map;
        }

        /// <summary>
        /// 从数据库中加载当前设备涉及的所有板类型、板示教点参数
        /// </summary>
        static public Dictionary<int, Dictionary<string, Point>> PlateType2TeachPointCoordinateDicInDB()
        {
            List<SoftwareInformation> softwareInfos = DBAccessor.GetAvailableSoftwareInformation();
            Dictionary<int, Dictionary<string, Point>> plate_type2_teach_coordinate = new Dictionary<int, Dictionary<string, Point>>();
            // Dictionary.Add throws ArgumentException if two software records carry the same
            // plate_type, which aborts the whole load.
            foreach (SoftwareInformation info in softwareInfos)
            {
                plate_type2_teach_coordinate.Add(info.plate_type, DBAccessor.QueryPlateTeacingPoints(info.plate_type));
            }
            return plate_type2_teach_coordinate;
        }
        #endregion

        /// <summary>
        /// 判断当前点与某示教点的距离范围
        /// </summary>
        /// <param name="current_point"></param>
        /// <param name="teching_points"></param>
        /// <returns>返回离当前点最近的那个示教点</returns>
        public static string WhichTeachingPoint(Point current_point, List<string> teching_points)
        {
            // An empty candidate list yields an empty string rather than a name.
            if (teching_points.Count == 0)
                return "";
            string minTeachPoint = teching_points[0];
            // The first name is looked up without a ContainsKey check, so a first name missing
            // from the map throws KeyNotFoundException. Missing later names are only skipped.
            float minDistance = CoordinateSystem.ConfigOffsetDistance(current_point, CurrentPlateTeachPointCoordinateDic[minTeachPoint]);
            for (int i = 1; i < teching_points.Count; i++)
            {
                if (!CurrentPlateTeachPointCoordinateDic.ContainsKey(teching_points[i]))
                    continue;
                float dis = CoordinateSystem.ConfigOffsetDistance(current_point, CurrentPlateTeachPointCoordinateDic[teching_points[i]]);
                // Strict less-than means that on equal distances the name earlier in the list is
                // kept.
                if (dis < minDistance)
                {
                    minDistance = dis;
                    minTeachPoint = teching_points[i];
                }
            }
            return minTeachPoint;
        }

        /// <summary>
        /// 判断当前点对滴胶装置来说离哪个示教点更近
        /// </summary>
        /// <param name="current_point_x">当前点x坐标</param>
        /// <returns>返回离当前点最近的那个示教点，默认为Default</returns>
        public static string DdistanceDispensePoint(float current_point_x)
        {
            // Exact float equality against the idle X positions, so only an X that matches exactly
            // picks a coating point, and only when that point exists in the current map.
            if (CoordinateSystem.XYZBarIdleSoLid.X == current_point_x && CurrentPlateTeachPointCoordinateDic.ContainsKey(TeachPointType.DISPENSEPOINTFORSOLIDCOATING))
                return TeachPointType.DISPENSEPOINTFORSOLIDCOATING;
            else if (CoordinateSystem.XYZBarIdleLiquid.X == current_point_x && CurrentPlateTeachPointCoordinateDic.ContainsKey(TeachPointType.DISPENSEPOINTFORLIQUIDCOATING))
                return TeachPointType.DISPENSEPOINTFORLIQUIDCOATING;
            else
                return Switch(BasePlateInfo.TeachPointValues, current_point_x);
        }
        /// <summary>
        /// 判断当前x点值在示教点x值集合中满足合适的搜索面积
        /// </summary>
        public static string Switch(float[] x_array, float current_point_x)
        {
            List<string> result = new List<string>();//存放满足计算距离范围的示教点的下标
            for (int i = 0; i < x_array.Length; i++)
            {
                // The X difference is rounded to 2 decimals before the check. With a teach X of
                // 100.0, current 170.5 gives 70.5 and is kept, while 170.996 rounds to 71.0 and is
                // dropped. TeachPointNames[i] must exist for every index of x_array.
                if (Math.Abs(Math.Round(x_array[i] - current_point_x, 2)) < 71)//求30面板与其他示教点x轴距离差的绝对值中的最大值为67
                    result.Add(BasePlateInfo.TeachPointNames[i]);
            }
            // The candidates are ranked by their distance from the axes' live XYZB position, not
            // from current_point_x; an empty string comes back when no candidate was within range.
            return result.Count > 0 ? MachineBase.WhichTeachingPoint(MachineBase.CurrentAxesComp.XYZB, result) : "";
        }


        #region 节拍优化过程中，上一片板处理过程

        /// <summary>
        /// 节拍优化过程中，上一片板基板信息
        /// </summary>
        public static PlateInfo LastReturnPlateInfo
        {
            get
            {
                // The stored plate is used only when it is non-null with a positive Id; otherwise
                // BasePlateInfo is returned, which may trigger a database load.
                return lastPlateInfo != null && lastPlateInfo.Id > 0 ? lastPlateInfo : BasePlateInfo;
            }
            set
            {
                lastPlateInfo = value;
            }
        }
        protected static PlateInfo lastPlateInfo = null;

        /// <summary>
        /// 滴胶工艺后，上一片板的爪手等待位置
        /// </summary>
        /// <returns>XB值</returns>
        public static Point PDT_NextPointA
        {
            get
            {
                // With no recorded next point, the waiting position falls back to the base plate's
                // left-top margin point. Close clears LastPDT_NextPoint, which brings this
                // fallback back.
                return LastPDT_NextPoint == null ? BasePlateInfo.Margin[(int)MarginDir.LT] : LastPDT_NextPoint;
            }
        }

        /// <summary>
        /// 调整镭射坐标位置：如果工作xyzb位置值不是镭射区校准位置，则转换为校准区坐标xy值；否则不变
        /// </summary>
        /// <param name="point_xyzb">真实位置xyzb坐标</param>
        /// <returns>用于校准的校准位置xy坐标</returns>
        public static Point RevisePositionglg(Point point_xyzb)
        {
            Point point_xy = point_xyzb;
            // An X within 0.5 of the solid-coating position is swapped for the solid calibration
            // XY, and the solid check runs first. For example, X 200.3 against a solid X of 200.0
            // differs by 0.3 and maps to XYClbvSoLid. If neither matches, the same object passed
            // in is returned.
            if (Math.Abs(point_xyzb.X - CoordinateSystem.XYZBSoLid.X) < 0.5f)
                point_xy = new Point(CoordinateSystem.XYClbvSoLid.X, CoordinateSystem.XYClbvSoLid.Y);
            else if (Math.Abs(point_xyzb.X - CoordinateSystem.XYZBLiquid.X) < 0.5f)
                point_xy = new Point(CoordinateSystem.XYClbvLiquid.X, CoordinateSystem.XYClbvLiquid.Y);
            return point_xy;
        }

        /// <summary>
        /// 初始化能够被公用的次数变量values_contited_use
        /// </summary>
        /// <param name="plateRowNumber">板的行数</param>
        /// <param name="plateColumnNumber">板的列数</param>
        /// <param name="chipRowCount">芯片行数</param>
        /// <param name="chipColCount">芯片列数</param>
        public static void InitValuesContitedUse(int plateRowNumber, int plateColumnNumber, int chipRowCount, int chipColCount)
        {
            // The chip counts only choose the orientation and never the size. A 4-row, 6-column
            // plate with 2x3 chips gives 4 arrays of 6, while a chip count of 0, or one not
            // smaller than the plate, gives 6 arrays of 4. All cells start at 0.
            ValuesContitedUse = chipRowCount > 0 && chipColCount > 0 && chipRowCount < plateRowNumber && chipColCount < plateColumnNumber ? new int[plateRowNumber][] : new int[plateColumnNumber][];
            for (int i = 0; i < ValuesContitedUse.Length; i++)
                ValuesContitedUse[i] = chipRowCount > 0 && chipColCount > 0 && chipRowCount < plateRowNumber && chipColCount < plateColumnNumber ? new int[plateColumnNumber] : new int[plateRowNumber];
        }
        /// <summary>
        /// 对于无需重取吸板的工序，能被公用的次数变量 数组大小只有chipRowCount或者chipColCount
        /// </summary>
        static public int[][] ValuesContitedUse;

        /// <summary>
        /// 如果当前行列位置在变量数组中能被公共使用，则通过次变量返回（一行或一列芯片处理一次以时令之消除）
        /// </summary>
        /// <param name="x">行/列号</param>
        /// <param name="y">列/行号</param>
        /// <returns>使用次数</returns>
        static public int LineContitedUseValueDecay(int x, int y)
        {
            int valiue = 0;
            // ValuesContitedUse is null until InitValuesContitedUse has run, and reading Length
            // before that throws.
            if (ValuesContitedUse.Length <= 0)
                return valiue;
            // [x][y] is tried first and then the transposed [y][x], so callers can pass row and
            // column in either order whichever orientation was built. Indices out of range both
            // ways return 0 and change nothing.
            if ((x < ValuesContitedUse.Length && x >= 0 && y < ValuesContitedUse[x].Length && y >= 0))
                valiue = ValuesContitedUse[x][y];
            else if (y < ValuesContitedUse.Length && y >= 0 && x < ValuesContitedUse[y].Length && x >= 0)
                valiue = ValuesContitedUse[y][x];
            // The count is decremented but never goes below zero, and the new value is written
            // back to the same cell. A cell holding 2 returns 1 and stores 1, while a cell holding
            // 0 stays 0.
            if (valiue > 0)
                valiue = valiue - 1;
            if ((x < ValuesContitedUse.Length && x >= 0 && y < ValuesContitedUse[x].Length && y >= 0))
                ValuesContitedUse[x][y] = valiue;
            else if (y < ValuesContitedUse.Length && y >= 0 && x < ValuesContitedUse[y].Length && x >= 0)
                ValuesContitedUse[y][x] = valiue;
            return valiue;
        }


        /// <summary>
        /// 节拍优化过程中，记录上一片板是否全部烘烤结束
        /// </summary>
        public static bool IsLastDie_Attach_Finish
        {
            // Plain auto-properties that start as false; nothing in this class resets them.
            get;
            set;
        }
        /// <summary>
        /// 节拍优化过程中，记录下一片板是否全部芯片放片结束
        /// </summary>
        public static bool IsNextDie_Pickup_Finish
        {
            get;
            set;
        }
        /// <summary>
        /// 节拍优化过程中，记录上一片板是否全部芯片摆盘结束
        /// </summary>
        public static bool IsLastDie_Maching_Finish
        {
            get;
            set;
        }

        /// <summary>
        /// 滴胶工艺后，下一片板的爪手等待位置
        /// </summary>
        public static Point LastPDT_NextPoint
        {
            get
            {
                return lastPDT_next_point;
            }
            set
            {
                lastPDT_next_point = value;
            }
        }

        /// <summary>
        /// Null until assigned; PDT_NextPointA reads it and uses the margin fallback while it is
        /// null.
        /// </summary>
        static Point lastPDT_next_point;
        #endregion

        /// <summary>
        /// 单机各工序处理模块状态组合配置信息
        /// </summary>
        public static Dictionary<int, FlowModule[]> FlowModuleDic
        {
            get
            {
                // Same lazy pattern as PlateInforDic: never null on read, replaced wholesale by
                // the constructor.
                if (null == flowModuleDic)
                    flowModuleDic = new Dictionary<int, FlowModule[]>();
                return flowModuleDic;
            }
            set
            {
                flowModuleDic = value;
            }
        }
        private static Dictionary<int, FlowModule[]> flowModuleDic;

        /// <summary>
        /// 是否开启软件异常处理
        /// </summary>
        public static bool EnableSoftwareExceptionProcessing { get; set; }

        #region 外部点位及布局信息

        /// <summary>
        /// 外部光源配置信息
        /// </summary>
        public static Dictionary<int, LightConfig> LightConfigDic
        {
            get
            {
                // Created empty on first read if nothing has been assigned yet.
                if (null == lightConfigDic)
                    lightConfigDic = new Dictionary<int, LightConfig>();
                return lightConfigDic;
            }
            set
            {
                lightConfigDic = value;
            }
        }
        private static Dictionary<int, LightConfig> lightConfigDic;

        public static List<StandardDiameter> StandardDiamersDic
        {
            get
            {
                // Created empty on first read if nothing has been assigned yet.
                if (null == standardDiamersDic)
                    standardDiamersDic = new List<StandardDiameter>();
                return standardDiamersDic;
            }
            set
            {
                standardDiamersDic = value;
            }
        }

        private static List<StandardDiameter> standardDiamersDic;
        /// <summary>
        /// 单机支撑固定仓工位点InSuppleWatchPoint的点位信息
        /// </summary>

        public static Dictionary<int, VFPointInfo[]> SuppleWatchPointDic
        {
            // Unlike the dictionaries above it has no lazy creation, so it stays null until the
            // constructor assigns it.
            get;
            set;
        }

        /// <summary>
        /// 软件上位点位，机械坐标系值体系轴值
        /// </summary>
        public static readonly Dictionary<MachinePositionName, Point> UpWatchPositionDefaultDic = new Dictionary<MachinePositionName, Point>()
        {
            { MachinePositionName.UP_WATCHPOINT, new Point() }//上部视觉位视角点
        };
        /// <summary>
        /// 软件下位点位，机械坐标系值体系轴值
        /// </summary>
        public static readonly Dictionary<MachinePositionName, Point> DownWatchPositionDefaultDic = new Dictionary<MachinePositionName, Point>()
        {
            { MachinePositionName.DOWN_WATCHPOINT, new Point() }//下部视觉位视角点
        };

        #endregion

        #region 实例化，单例处理
        /// <summary>
        /// Each component's CurrentInstance is replaced first, then the cached plate state is
        /// reset, then configuration is loaded from the database, and last it is written to XML.
        /// Any exception from these database loads ends construction.
        /// </summary>
        public MachineBase()
        {
            CurrentAxesComp = new AxesComp();
            CurrentGrippersComp = new GrippersComp();
            CurrentTipsComp = new TipsComp();
            CurrentDistaneMeasuresComp = new DistaneMeasuresComp();
            CurrentSupportsComp = new SupportsComp();
            SuppleWatchPointDic = new Dictionary<int, VFPointInfo[]>();
            UpWatchPoint = new Point();
            DownWatchPoint = new Point();
            PlateInforDic = new Dictionary<int, PlateInfo>();
            // Setting an empty map rather than null means the lazy load in
            // CurrentPlateTeachPointCoordinateDic will not run until something sets the field to
            // null or assigns a map.
            currentPlateTeachPointCoordinateDic = new Dictionary<string, Point>();
            lastPDT_next_point = null;
            // Resets the previous-plate record so LastReturnPlateInfo starts from the default
            // instance.
            lastPlateInfo = PlateInfo.DefaultInstance();
            //获取机械位置参数对应关系
            PlateType2TeachPointCoordinateDic = PlateType2TeachPointCoordinateDicInDB();
            //获取工位点位配置信息
            FlowModuleDic = FlowModuleDicInDB();
            //获取外部光源配置信息
            LightConfigDic = LightConfigDicInDB();
            //获取各种喷头直径
            StandardDiamersDic = StandardDiamersFromDB();
            //向XML更新各工位点位配置信息
            if (DBAccessor.UpdataFlowModule2Xml(FlowModuleDic) != true)
                CurrentInstance.LogHandle("向XML更新各工位点位配置信息", MachineEventDefine.MachineBase_Event, MachineEventDefine.Last_Operator, "InstanceInit()", (int)LogLevel.DEBUG);
            //向XML更新外部光源配置信息
            if (DBAccessor.UpdataLightConfig2Xml(LightConfigDic) != true)
                CurrentInstance.LogHandle("向XML更新外部光源配置信息", MachineEventDefine.MachineBase_Event, MachineEventDefine.Last_Operator, "InstanceInit()", (int)LogLevel.DEBUG);
        }
        #endregion

        #region 功能函数
        /// <summary>
        /// 机械、IO初始化
        /// 说明：在此类型加载结果校验处理，只认为Icd与轴配置结果必须被校验，其他的可跳过
        /// </summary>
        public bool Connect()
        {
            // Each Initialize call sits on the left of &&, so every component is initialized even
            // after an earlier one fails. The result is true only if all five return true.
            bool is_hardware_ok = true;
            is_hardware_ok = CurrentAxesComp.Initialize() && is_hardware_ok;
            is_hardware_ok = CurrentGrippersComp.Initialize() && is_hardware_ok;
            is_hardware_ok = CurrentTipsComp.Initialize() && is_hardware_ok;
            is_hardware_ok = CurrentDistaneMeasuresComp.Initialize() && is_hardware_ok;
            is_hardware_ok = CurrentSupportsComp.Initialize() && is_hardware_ok;
            return is_hardware_ok;
        }

        /// <summary>
        /// 释放对象
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // The disposing flag is not consulted, so Close runs the same way from both paths.
            Close();
        }

        /// <summary>
        /// 销毁对象，当采用垃圾回收机制时无效
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 释放对象
        /// </summary>
        public void Close()
        {
            // Components are disposed but the CurrentInstance references are kept, so they still
            // point to the disposed objects afterwards.
            if (CurrentAxesComp != null)
                CurrentAxesComp.Dispose();
            if (CurrentGrippersComp != null)
                CurrentGrippersComp.Dispose();
            if (CurrentDistaneMeasuresComp != null)
                CurrentDistaneMeasuresComp.Dispose();
            if (CurrentSupportsComp != null)
                CurrentSupportsComp.Dispose();
            if (CurrentTipsComp != null)
                CurrentTipsComp.Dispose();
            // The ECTSConnect singleton is closed here too, although it is not one of the
            // components that Connect initializes.
            if (ECTSConnect.CurrentInstance != null) ECTSConnect.CurrentInstance.Close();

            // Resets the cycle-time state so that PDT_NextPointA falls back to the margin point
            // and LastReturnPlateInfo returns to the default plate.
            LastPDT_NextPoint = null;
            LastReturnPlateInfo = PlateInfo.DefaultInstance();
        }

        /// <summary>
        /// 针对16寸库系统整合的批次号：XX批号SSS数
        /// </summary>
        public static string BatchNumberNew()
        {
            // Stays an empty string when no EngineControlManager exists.
            string mqty_id = "";
            if (EngineControlManager.CurrentInstance != null)
                mqty_id = EngineControlManager.CurrentInstance.MQTYBatchModel.batch_id + EngineControlManager.CurrentInstance.MQTYBatchModel.start_slot_id.ToString("d3") + EngineControlManager.CurrentInstance.MQTYBatchModel.slot_quantity.ToString("d3");
            return mqty_id;
        }

        #endregion
    }
}
