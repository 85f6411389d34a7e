/*
 * Brings the machine up from stored settings. It reads the latest software-information record from
 * the database, builds the path of a per-model XML file, and loads plate calibration and general
 * setting values from that file into shared MachineBase members. It then takes optional hardware
 * units from the ComponentsManager singleton by key, hooks their alarm and signal events to this
 * class's handlers, and hands over to ModelLoad, whose result decides success. Errors anywhere in
 * that sequence are caught and reported in the returned HxResult instead of being thrown, and the
 * final result is written to the trace log as JSON. Some collections and values are reset only
 * when their node or attribute is present, so a repeated call can keep older values for whatever
 * the file omits.
 */
using DataRWDalDrive.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using DriverLibrary;
using DriverManager;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {

        /// <summary>
        /// Static, so it is shared by every MachineBase instance. It holds the config path computed
        /// by the most recent Initialize call, even when no file exists at that path.
        /// </summary>
        protected static string configFile = string.Empty;

        /// <summary>
        /// Stays true until an Initialize call gets through ModelLoad without throwing; it is never
        /// set back to true here.
        /// </summary>
        protected bool isFirstRun = true;




        /// <summary>
        /// 机器初始化
        /// </summary>
        /// <returns></returns>
        public HxResult Initialize()
        {
            // Runs before the try, so an exception here escapes the method and skips the trace
            // entry in the finally block.
            SetLanguage();
            // The result starts as a failure carrying the not-initialized message. Only the
            // ModelLoad outcome at the end can change Result, so any exception before that point
            // returns this failure.
            HxResult result = new HxResult() { Information = NotInitializedMessage(), Result = ResultType.Fail };
            try
            {
                System.Diagnostics.Trace.WriteLine("MachineBase Initialize");
                // Initialization is marked undone first, so a call that fails part way leaves the
                // machine flagged as not initialized.
                isInitialize = false;

                try
                {



                    DataRWDalDrive.Model.SoftwareInformation info = DataRWDalDrive.DataBase.SoftwareInformationDB.GetSoftwareInformationLast();
                    // Path.Combine drops an empty segment. With ModelType "M" and
                    // SoftwareConfigFile "2", the path is <base>\config\M\Config2\Config.xml; with
                    // an empty SoftwareConfigFile it becomes <base>\config\M\Config.xml.
                    configFile = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config", info.ModelType, String.IsNullOrEmpty(info.SoftwareConfigFile) ? string.Empty : string.Concat("Config", info.SoftwareConfigFile), "Config.xml");
                        
                    // Model is set before the file check, so it is updated even when the config
                    // file is missing. A ModelType string that names no ModelType member makes
                    // Enum.Parse throw, which ends in the failure result.
                    Model = (ModelType)Enum.Parse(typeof(ModelType), info.ModelType);



                    // When the file is absent, all XML parsing is skipped and earlier values stay
                    // as they were, but component wiring and ModelLoad still run.
                    if (System.IO.File.Exists(configFile))
                    {
                        string xml = GetPageContent(configFile);
                        XmlDocument xmlDoc = new System.Xml.XmlDocument();
                        // A null resolver stops LoadXml from fetching external DTDs or entities
                        // that the XML refers to.
                        xmlDoc.XmlResolver = null;
                        xmlDoc.LoadXml(xml);
                        // PlateCalibrationConfig is the preferred node name, and Parameter1 is
                        // accepted as a fallback. If neither exists, the existing calibration
                        // entries are kept.
                        XmlNode plateCalibrationNode = xmlDoc.SelectSingleNode("/root/PlateCalibrationConfig");
                        if (plateCalibrationNode == null)
                            plateCalibrationNode = xmlDoc.SelectSingleNode("/root/Parameter1");
                        if (plateCalibrationNode != null)
                        {
                            PlateCalibrationInfo.Clear();
                            // Each child is one plate. A child whose "index" does not parse as an
                            // int is skipped entirely.
                            foreach (XmlNode plateNode in plateCalibrationNode)
                            {
                                int key;
                                if (int.TryParse(GetNodeAttr(plateNode, "index", string.Empty), out key))
                                {
                                    // A repeated index makes Dictionary.Add throw, which aborts
                                    // the whole initialization.
                                    PlateCalibrationInfo.Add(key, new PlateInfo());
                                    string[] heights = GetNodeAttr(plateNode, "Heights", string.Empty).Split(',');
                                    // Heights is a comma list of floats. Any empty or non-numeric
                                    // entry makes float.Parse throw.
                                    PlateCalibrationInfo[key].Heights = heights.Select(h => float.Parse(h)).ToArray();
                                    // HoleNumberPos has the form "x,y;x,y". For example,
                                    // "10,20;30.5,40" gives two points, (10,20) and (30.5,40).
                                    string[] pos = GetNodeAttr(plateNode, "HoleNumberPos", string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

                                    if (pos.Length == 0)
                                    {
                                        // Without positions, the plate gets a single point at the
                                        // origin, so Pos is never empty.
                                        PlateCalibrationInfo[key].Pos = new Point[] { new Point { X = 0, Y = 0 } };
                                    }
                                    else
                                    {
                                        PlateCalibrationInfo[key].Pos = new Point[pos.Length];
                                        string[] pointPos;
                                        int posIndex = 0;

                                        while (posIndex < pos.Length)
                                        {
                                            pointPos = pos[posIndex].Split(',');

                                            float posX, posY;

                                            // An entry with fewer than two numbers, or with text
                                            // that does not parse, leaves that slot at its array
                                            // default instead of failing.
                                            if (pointPos.Length > 1 && float.TryParse(pointPos[0], out posX) && float.TryParse(pointPos[1], out posY))
                                            {

                                                PlateCalibrationInfo[key].Pos[posIndex] = new Point { X = posX, Y = posY };

                                            }
                                            posIndex++;
                                        }
                                    }

                                    string[] holes = GetNodeAttr(plateNode, "HoleNumberPosCol", string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                                    // IsUse lists the HeightSpacing indices this plate fills, in
                                    // the same order as Heights. For example, "3,4" with Heights
                                    // "12,15" later sets HeightSpacing[3]=12 and
                                    // HeightSpacing[4]=15.
                                    if (holes.Length > 0)
                                    {
                                        PlateCalibrationInfo[key].IsUse = holes.Select(h => int.Parse(h)).ToArray();
                                    }
                                    else
                                    {
                                        // By default, the plate fills only its own index.
                                        PlateCalibrationInfo[key].IsUse = new int[] { key };
                                    }

                                    int isEnable;
                                    // IsEnable changes only when the attribute is an integer;
                                    // otherwise it keeps the PlateInfo default.
                                    if (int.TryParse(GetNodeAttr(plateNode, "IsEnable", string.Empty), out isEnable))
                                    {
                                        PlateCalibrationInfo[key].IsEnable = isEnable;
                                    }

                                    string holderNames = GetNodeAttr(plateNode, "HolderNames", string.Empty);
                                    if (!string.IsNullOrEmpty(holderNames))
                                    {
                                        PlateCalibrationInfo[key].HolderNames = holderNames.Split(',');
                                    }

                                    // A missing attribute gives an empty array here, not null.
                                    PlateCalibrationInfo[key].SlotIds = GetNodeAttr(plateNode, "HolderSlotIds", string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                }
                            }
                        }
                        XmlNode settingNode = xmlDoc.SelectSingleNode("/root/SettingParameter");
                        if (settingNode != null)
                        {
                            string attrValue;
                            attrValue = GetNodeAttr(settingNode, "AxisYStructure", string.Empty);
                            // Enum.IsDefined rejects unknown names, so an unrecognised value
                            // leaves AxisYStructure unchanged instead of throwing.
                            if (!string.IsNullOrEmpty(attrValue) && Enum.IsDefined(typeof(AxisYStructureType), attrValue))
                                AxisYStructure = (AxisYStructureType)Enum.Parse(typeof(AxisYStructureType), attrValue);
                            attrValue = GetNodeAttr(settingNode, "ADPStructure", string.Empty);
                            if (!string.IsNullOrEmpty(attrValue) && Enum.IsDefined(typeof(ADPStructureType), attrValue))
                                ADPStructure = (ADPStructureType)Enum.Parse(typeof(ADPStructureType), attrValue);
                            string emg = GetNodeAttr(settingNode, "EmgStop", "1");
                            // The number is cast directly to EmgStopType without a range check. It
                            // sets a static on DeviceBase, which affects every device.
                            DriverLibrary.DeviceBase.EMGStopType = (DeviceBase.EmgStopType)int.Parse(emg);
                            string platesCountStr = GetNodeAttr(settingNode, "PlatesCount", "9");
                            if (!string.IsNullOrEmpty(platesCountStr))
                            {
                                PlateNum = int.Parse(platesCountStr);
                                // There is one slot more than the plate count, so plate numbers
                                // 1..PlateNum can be used directly as indices. For example, with 9
                                // plates, indices 0..9 are valid. The array is recreated on each
                                // call, which drops earlier spacing values.
                                HeightSpacing = new float[PlateNum + 1];
                            }
                            string mapPlateNum = GetNodeAttr(settingNode, "MyPlateCount", string.Empty);
                            if (!string.IsNullOrEmpty(mapPlateNum))
                            {
                                MapPlateNum = int.Parse(mapPlateNum);
                                // MyPlateCount replaces the array sized from PlatesCount, so the
                                // array has MapPlateNum slots, but never fewer than PlateNum+1
                                // because the loop below still runs up to PlateNum.
                                HeightSpacing = new float[Math.Max(MapPlateNum, PlateNum + 1)];
                            }
                            string plateRowsStr = GetNodeAttr(settingNode, "PlateRows", "8");
                            if (!string.IsNullOrEmpty(plateRowsStr))
                                PlateRows = int.Parse(plateRowsStr);
                            string plateColumnsStr = GetNodeAttr(settingNode, "PlateColumns", "12");
                            if (!string.IsNullOrEmpty(plateColumnsStr))
                                PlateColumns = int.Parse(plateColumnsStr);
                            string rowSpacingStr = GetNodeAttr(settingNode, "RowSpacing", "9");
                            if (!string.IsNullOrEmpty(rowSpacingStr))
                                RowSpacing = float.Parse(rowSpacingStr);
                            string columnSpacingStr = GetNodeAttr(settingNode, "ColumnSpacing", "9");
                            if (!string.IsNullOrEmpty(columnSpacingStr))
                                ColumnSpacing = float.Parse(columnSpacingStr);
                            string highPlatesStr = GetNodeAttr(settingNode, "HighPlates", string.Empty);
                            if (!string.IsNullOrEmpty(highPlatesStr))
                            {
                                // The list is cleared only when the attribute has text, so an
                                // absent attribute keeps earlier entries.
                                HighPlates.Clear();
                                string[] parts = highPlatesStr.Split(',');
                                foreach (string part in parts)
                                {
                                    if (part.Contains('-'))
                                    {
                                        string[] rangeParts = part.Split('-');
                                        if (rangeParts.Length == 2 && int.TryParse(rangeParts[0], out int start) && int.TryParse(rangeParts[1], out int end))
                                        {
                                            // "3-5" adds 3, 4 and 5, so "1,3-5" yields [1,3,4,5].
                                            // A reversed range such as "5-3" gives a negative
                                            // count, and Enumerable.Range throws.
                                            HighPlates.AddRange(Enumerable.Range(start, end - start + 1));
                                        }
                                    }
                                    else
                                    {
                                        if (int.TryParse(part, out int value))
                                        {
                                            HighPlates.Add(value);
                                        }
                                    }
                                }
                            }
                            string highPlateSpacingStr = GetNodeAttr(settingNode, "HighPlateSpacing", "9");
                            if (!string.IsNullOrEmpty(highPlateSpacingStr))
                            {
                                var defaultHight = float.Parse(highPlateSpacingStr);
                                // This runs for plates 1..PlateNum. A plate that has calibration
                                // data writes its own heights, one per IsUse entry. Any other
                                // plate gets the default spacing only if it is listed in
                                // HighPlates. Every remaining slot stays 0.
                                for (int i = 1; i<= PlateNum; i++)
                                {
                                    if (PlateCalibrationInfo.Count() > 0 && PlateCalibrationInfo.ContainsKey(i))
                                    {
                                        for (int j = 0; j < PlateCalibrationInfo[i].IsUse.Length; j++)
                                        {
                                            // An IsUse value beyond the array, or a Heights list
                                            // shorter than IsUse, throws IndexOutOfRangeException,
                                            // which ends in the failure result.
                                            HeightSpacing[PlateCalibrationInfo[i].IsUse[j]] = PlateCalibrationInfo[i].Heights[j];
                                        }

                                    }
                                    else
                                    {
                                        if (HighPlates.Contains(i))
                                            HeightSpacing[i] = defaultHight;
                                    }

                                }



                            }
                            // Only the exact text "1" sets a flag to true. Any other value,
                            // including the fallback "9", sets it to false.
                            string reverseXStr = GetNodeAttr(settingNode, "IsReverseX", "9");
                            if (!string.IsNullOrEmpty(reverseXStr))
                                IsReverseX = reverseXStr == "1";
                            string reverseYStr = GetNodeAttr(settingNode, "IsReverseY", "9");
                            if (!string.IsNullOrEmpty(reverseYStr))
                                IsReverseY = reverseYStr == "1";
                            string reverseY2Str = GetNodeAttr(settingNode, "IsReverseY2", "9");
                            if (!string.IsNullOrEmpty(reverseY2Str))
                                IsReverseY2 = reverseY2Str == "1";
                            string armNum = GetNodeAttr(settingNode, "ArmNum", "1");
                            if (!string.IsNullOrEmpty(armNum))
                                ArmNum = int.Parse(armNum);
                            string armids = GetNodeAttr(settingNode, "ArmIds", "1");
                            if (!string.IsNullOrEmpty(armids))
                                ArmIds = armids.Split(',').Select(a => int.Parse(a)).ToList();
                            // Safety positions are cleared whenever the SettingParameter node
                            // exists, even if the attribute is absent.
                            ArmMoveSafetyPositions.Clear();
                            string armMoveSafetyPosList = GetNodeAttr(settingNode, "ArmMoveSafetyPos", "");
                            if (!string.IsNullOrEmpty(armMoveSafetyPosList))
                            {
                                string[] parts = armMoveSafetyPosList.Split(';');
                                for (int i = 0; i < parts.Length; i++)
                                {
                                    string[] xy = parts[i].Split(',');
                                    // Entries that do not split into exactly two parts are
                                    // skipped. Two parts that are not numbers still throw.
                                    if (xy.Length == 2)
                                    {
                                        ArmMoveSafetyPositions.Add(new Point { X = float.Parse(xy[0]), Y = float.Parse(xy[1]) });
                                    }
                                }
                            }
                            string globalSpeedStr = GetNodeAttr(settingNode, "GlobalSpeed", "10");
                            if (!string.IsNullOrEmpty(globalSpeedStr))
                                globalSpeedDefault = float.Parse(globalSpeedStr);
                            // The current speed is reset to the default on every call that reads
                            // settings. If the attribute is empty, the default kept from an
                            // earlier load is used.
                            GlobalSpeed = globalSpeedDefault;
                            TeachLabwareName = GetNodeAttr(settingNode, "TeachLabwareName", "");
                            string visionPlateStr = GetNodeAttr(settingNode, "VisionPlate", "1");
                            if (!string.IsNullOrEmpty(visionPlateStr))
                                VisionPlate = int.Parse(visionPlateStr);
                            string multiChoiceMoveXYDealyStr = GetNodeAttr(settingNode, "MultiChoiceMoveXYDealy", "500");
                            if (!string.IsNullOrEmpty(multiChoiceMoveXYDealyStr))
                                MultiChoiceMoveXYDealy = int.Parse(multiChoiceMoveXYDealyStr);
                            string tipsTouchPlatePosStr = GetNodeAttr(settingNode, "TipsTouchPlatePos", "55,55");
                            if (!string.IsNullOrEmpty(tipsTouchPlatePosStr))
                                TipsTouchPlatePos = tipsTouchPlatePosStr.Split(',').Select(a => float.Parse(a)).ToList();
                            string replacePlateNoStr = GetNodeAttr(settingNode, "ReplacePlateNo", "");
                            if (!string.IsNullOrEmpty(replacePlateNoStr))
                            {
                                // A new map is built only when the attribute has text. For
                                // example, "1-5,2-6" maps plate 1 to 5 and plate 2 to 6. A
                                // repeated source plate makes Add throw.
                                ReplacePlateNo = new Dictionary<int, int>();
                                string[] parts = replacePlateNoStr.Split(',');
                                for (int i = 0; i < parts.Length; i++)
                                {
                                    string[] plateStr = parts[i].Split('-');
                                    if (plateStr.Length == 2)
                                    {
                                        ReplacePlateNo.Add(int.Parse(plateStr[0]), int.Parse(plateStr[1]));
                                    }
                                }
                            }
                        }
                    }
                    // Each unit is optional and is wired up only if ComponentsManager registered
                    // it under that key. The alarm and signal handlers are removed before being
                    // added, so repeated Initialize calls do not add them again.
                    if (Singleton<DriverManager.DriverLibrary.ComponentsManager>.Instance.ComponentDic.ContainsKey("MotionCard"))
                    {
                        (this._axesComp = Singleton<DriverManager.DriverLibrary.ComponentsManager>.Instance.ComponentDic["MotionCard"] as AxesComp).card.AlarmEvent -= AlarmEventHandler;
                        // If the registered object is not an AxesComp, the cast above yields null,
                        // and the member access throws before anything is wired.
                        _axesComp.card.AlarmEvent += AlarmEventHandler;
                        _axesComp.card.AlarmCanceleEvent -= AlarmEventHandler;
                        _axesComp.card.AlarmCanceleEvent += AlarmEventHandler;
                        (_axesComp).SignalChangedEvent -= SignalChangedEventHandle;
                        (_axesComp).SignalChangedEvent += SignalChangedEventHandle;
                        _axesComp.SignalCancelEvent -= SignalChangedEventHandle;
                        _axesComp.SignalCancelEvent += SignalChangedEventHandle;
                        // Safety handling starts from the card's current state of both alarm-reset
                        // inputs, read at this point.
                        _axesComp.SafetyInit(_axesComp.card.GetAlarmReset1State(), _axesComp.card.GetAlarmReset2State());
                    }
                    if (Singleton<DriverManager.DriverLibrary.ComponentsManager>.Instance.ComponentDic.ContainsKey("TipsMotionCard"))
                    {
                        // The tips units only have their references stored; no events are attached
                        // to them here.
                        this._tipsComp = Singleton<DriverManager.DriverLibrary.ComponentsManager>.Instance.ComponentDic["TipsMotionCard"] as TipsComp;
                    }
                    if (Singleton<DriverManager.DriverLibrary.ComponentsManager>.Instance.ComponentDic.ContainsKey("TipsMotionCard2"))
                    {
                        this._tipsComp2 = Singleton<DriverManager.DriverLibrary.ComponentsManager>.Instance.ComponentDic["TipsMotionCard2"] as TipsComp;
                    }
                    if (Singleton<DriverManager.DriverLibrary.ComponentsManager>.Instance.ComponentDic.ContainsKey("Gripper"))
                    {
                        (this._grippersComp = Singleton<DriverManager.DriverLibrary.ComponentsManager>.Instance.ComponentDic["Gripper"] as GrippersComp).gripper.AlarmEvent -= AlarmEventHandler;
                        (this._grippersComp).gripper.AlarmEvent += AlarmEventHandler;
                        (this._grippersComp).gripper.AlarmCanceleEvent -= AlarmEventHandler;
                        (this._grippersComp).gripper.AlarmCanceleEvent += AlarmEventHandler;
                    }
                    if (Singleton<DriverManager.DriverLibrary.ComponentsManager>.Instance.ComponentDic.ContainsKey("Gripper2"))
                    {
                        (this._grippersComp2 = Singleton<DriverManager.DriverLibrary.ComponentsManager>.Instance.ComponentDic["Gripper2"] as GrippersComp).gripper.AlarmEvent -= AlarmEventHandler;
                        (this._grippersComp2).gripper.AlarmEvent += AlarmEventHandler;
                        (this._grippersComp2).gripper.AlarmCanceleEvent -= AlarmEventHandler;
                        (this._grippersComp2).gripper.AlarmCanceleEvent += AlarmEventHandler;
                    }
                    if (Singleton<DriverManager.DriverLibrary.ComponentsManager>.Instance.ComponentDic.ContainsKey("Bottle"))
                    {
                        // The unit registered under "Bottle" is stored as the distance-measuring
                        // component, with no event hookup.
                        _distaneMeasuresComp = Singleton<DriverManager.DriverLibrary.ComponentsManager>.Instance.ComponentDic["Bottle"] as DistaneMeasuresComp;
                    }
                    if (Singleton<DriverManager.DriverLibrary.ComponentsManager>.Instance.ComponentDic.ContainsKey("ADPComp"))
                    {
                        (this._supportsComp = Singleton<DriverManager.DriverLibrary.ComponentsManager>.Instance.ComponentDic["ADPComp"] as SupportsComp).support.AlarmEvent -= AlarmEventHandler;
                        (this._supportsComp).support.AlarmEvent += AlarmEventHandler;
                        (this._supportsComp).support.AlarmCanceleEvent -= AlarmEventHandler;
                        (this._supportsComp).support.AlarmCanceleEvent += AlarmEventHandler;
                    }
                    // ModelLoad runs only after every registered unit has been bound. Its outcome
                    // replaces the initial Fail, while the information text set at the start is
                    // kept.
                    HxResult hxResult = ModelLoad();
                    result.Result = hxResult.Result;
                    // This line is reached only when no exception occurred, even if ModelLoad
                    // itself reported a failure.
                    isFirstRun = false;
                }
                catch (Exception ex)
                {
                    // The full exception text, including the stack trace, goes into AlarmInfo, and
                    // Result stays Fail.
                    result.AlarmInfo = ex.ToString();
                }
                return result;
            }
            finally
            {
                // The finally block logs the serialized result for both success and caught
                // failures, just before it is returned.
                System.Diagnostics.Trace.WriteLine(string.Concat("返回:", JsonConvert.SerializeObject(result)));
            }
        }
    }
}
