/*
 * Drives the gripper and tip-head motions of MachineT200. Each public operation follows the same
 * pattern. It checks its parameter type by simple name, maps armId to a gripper name (8 maps to
 * Gripper2), fetches the gripper from grippersComp and casts it to HXGripper. It then refuses to
 * move unless the gripper's axes sit within one unit of their yield positions. Axis moves are
 * issued in sequence through axesComp, and the first failed move returns a negative ErrorCode,
 * leaving any later axes uncommanded. Gripper_OutToHome and ResetGripPosition end by starting the
 * gripper and returning its GripResponse; MixTip and LoadTipHead end with fixed success codes, and
 * Load resolves a settings file before deferring to the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using System.Threading;

using DriverLibrary;

namespace DriverLib.Engine
{
    /// <summary>
    /// 吸头消盘子
    /// </summary>
    public partial class MachineT200 : MachineBase
    {

        #region 被调用的接口

        /// <summary>
        /// Set by Load only when no PLC path is given; it then holds the path of
        /// DriverLib.Engine.dll under the application base directory.
        /// </summary>
        string dllFilePath = null;
        /// <summary>
        /// A null or empty plcDllPath is replaced by a chosen settings file before base.Load runs;
        /// a non-empty path goes to base.Load unchanged, and dllFilePath then keeps whatever value
        /// it had.
        /// </summary>
        public override bool Load(string plcDllPath, string equipment, string visionName = null)
        {
            // The fallback path is built from the application base directory, so it does not
            // depend on the process's current working directory.
            if (string.IsNullOrEmpty(plcDllPath))
            {

                // 指定 DLL 文件的路径
                string assemblyFile = "DriverLib.Engine.dll";

                // 获取当前应用程序域的基目录
                string assemblyDirectory = AppDomain.CurrentDomain.BaseDirectory;

                // 获取当前机器的计算机名称
                string machineName = Environment.MachineName;
                string jsonPath = Path.Combine(Path.Combine(assemblyDirectory, "Configs", machineName, "Settings.json"));
                // A per-machine Settings.json under Configs/<machine name> wins; e.g. on a host
                // named LAB1 the code first tries Configs/LAB1/Settings.json. Otherwise the shared
                // Configs/Settings.json is used, and that path is passed on whether or not the
                // file exists.
                if (!File.Exists(jsonPath))
                {
                    jsonPath = Path.Combine(assemblyDirectory, "Configs", "Settings.json");
                }
                //获取DLL地址
                this.dllFilePath = Path.Combine(assemblyDirectory, assemblyFile);
                //赋值
                plcDllPath = jsonPath;

            }


            // From here on, plcDllPath may hold a JSON settings path rather than a DLL path;
            // base.Load receives whichever one was chosen above.
            return base.Load(plcDllPath, equipment, visionName);
        }
        public override bool Reset()
        {
            // The result of base.Reset is discarded, so this override reports true whatever the
            // base class returns.
            base.Reset();

            return true;
        }


        /// <summary>
        /// Brings the gripper's motion axes to position 0 and then runs a grip command. Codes -2 to
        /// -10 mark the step that stopped the sequence; once the end is reached, Done, ErrorCode
        /// and the message text come from the gripper's GripResponse.
        /// </summary>
        public override ResponseMessage<int> Gripper_OutToHome(MParam param)
        {
            var retValue = new ResponseMessage<int>();

            WriteSysLogs("Gripper_OutToHome start");
            var paramType = param.GetType();

            // The check compares simple type names, not types. Any type named GripperParam passes,
            // whatever its namespace, while a subclass of GripperParam with a different name is
            // rejected with -2.
            if (paramType.Name.Equals(typeof(GripperParam).Name) == false)
            {
                retValue.ErrorCode = -2;
                retValue.ErrorMessage = "Gripper_OutToHome error ,invalid params";
                return retValue;
            }

            var commandParams = param as GripperParam;
            // armId picks the gripper by name, e.g. armId 3 gives Gripper3. armId 8 is remapped to
            // Gripper2, so arms 2 and 8 drive the same gripper.
            string gripprName = $"Gripper{commandParams.armId}";

            if (commandParams.armId == 8)
            {
                gripprName = $"Gripper2";
            }

            // Only a null lookup is reported with an error code; the direct cast below throws
            // InvalidCastException if the gripper found is not an HXGripper.
            var res = this.grippersComp.GetGripperByType(gripprName);

            if (res == null)
            {
                retValue.Done = false;
                retValue.ErrorCode = -2;
                retValue.ErrorMessage = "Get Gripper by type error";
                return retValue;
            }

            var hXGripper = (HXGripper)res;

            // The gripper must already sit at its yield Y and rotate positions, within a tolerance
            // of 1. A Y of 100.8 against a target of 100 passes, while 101.5 fails with -3.
            if (Math.Abs(hXGripper.Axis_Y.CurPos - hXGripper.YieldAxisYMovetoPos) > 1)
            {
                retValue.ErrorCode = -3;
                retValue.ErrorMessage = $"YieldAxisYMovetoPos is wrong,{hXGripper.Axis_Y.Name} CurPos:{hXGripper.Axis_Y.CurPos}  GetPod Height:{hXGripper.YieldAxisYMovetoPos}";
                return retValue;
            }

            if (Math.Abs(hXGripper.Axis_Rotate.CurPos - hXGripper.YieldAxisGrabRotatetoPos) > 1)
            {
                retValue.ErrorCode = -4;
                retValue.ErrorMessage = $"YieldAxisGrabRotatetoPos is wrong, {hXGripper.Axis_Rotate.Name} CurPos:{hXGripper.Axis_Rotate.CurPos} Rotate Position:{hXGripper.YieldAxisGrabRotatetoPos}";
                return retValue;
            }

            // The axis set comes from the selected gripper's own machineAdapter, so the axis names
            // moved below belong to that arm. An adapter entry that is not an AxisSet gives null
            // here, and the first axisSet access below would then throw.
            var axisSet = res.machineAdapter[GlobalAxisName.DefaultAxisSet] as AxisSet;

            // The token source is created before the moves but is wired to HandleInterruptCammand
            // only after them. Register's callback fires only when the source is cancelled.
            CancellationTokenSource channelTokenSource = null;
            channelTokenSource = new CancellationTokenSource();

 

            // The homing order is Grab, GrabFB, GrabUD, GrabRotate, then Z. Each is an absolute
            // move to 0 with 5000 as its last argument, and each must report success before the
            // next is issued. A failure returns its own code from -5 to -9; e.g. -7 means Grab and
            // GrabFB reached 0, GrabUD did not, and Rotate and Z were never commanded.
            bool isAxisGrabDone = this.axesComp.MoveAbsSingleSync(axisSet.AxisGrab.Name, 0, 5000);
            if (isAxisGrabDone == false)
            {
                retValue.ErrorCode = -5;
                retValue.ErrorMessage = $"Gripper out home error,{axisSet.AxisGrab.Name} move to 0 position fail";
                return retValue;
            }

            bool isAxisGrabFBDone = this.axesComp.MoveAbsSingleSync(axisSet.AxisGrabFB.Name, 0, 5000);
            if (isAxisGrabFBDone == false)
            {
                retValue.ErrorCode = -6;
                retValue.ErrorMessage = $"Gripper out home error,{axisSet.AxisGrabFB.Name} move to 0 position fail";
                return retValue;
            }

            bool isAxisGrabUDDone = this.axesComp.MoveAbsSingleSync(axisSet.AxisGrabUD.Name, 0, 5000);
            if (isAxisGrabUDDone == false)
            {
                retValue.ErrorCode = -7;
                retValue.ErrorMessage = $"Gripper out home error,{axisSet.AxisGrabUD.Name} move to 0 position fail";
                return retValue;
            }

            bool isAxisGrabRotateDone = this.axesComp.MoveAbsSingleSync(axisSet.AxisGrabRotate.Name, 0, 5000);
            if (isAxisGrabRotateDone == false)
            {
                retValue.ErrorCode = -8;
                retValue.ErrorMessage = $"Gripper out home error,{axisSet.AxisGrabRotate.Name} move to 0 position fail";
                return retValue;
            }

            bool isAxisZDone = this.axesComp.MoveAbsSingleSync(axisSet.AxisZ.Name, 0, 5000);
            if (isAxisZDone == false)
            {
                retValue.ErrorCode = -9;
                retValue.ErrorMessage = $"Gripper out home error,{axisSet.AxisZ.Name} move to 0 position fail";
                return retValue;
            }

            channelTokenSource.Token.Register(() =>
            {
                HandleInterruptCammand(channelTokenSource.Token);
            });

            // Read/write is switched off while the action parameters are set and written, and
            // switched back on only after the write succeeds.
            hXGripper.SetGripperReadWritePoint(false);

            // The grip action takes its voltage and grab time from the parameters and the four
            // grip-force values from the gripForce tuple's items, in order. The remaining
            // arguments are fixed values.
            hXGripper.SetGripperAction(true, commandParams.volTeGrip, commandParams.grabTime, 33.6f, 0, 0, 1, 1, 0, commandParams.gripForce.Item1, commandParams.gripForce.Item2, commandParams.gripForce.Item3, commandParams.gripForce.Item4);
            hXGripper.WriteGripperType2DefaultCmd();
            // A failed write returns -10 with read/write still switched off, because the re-enable
            // step below is skipped.
            var writeResult = hXGripper.WriteGripperType2();

            if (writeResult.Done == false)
            {
                retValue.ErrorCode = -10;
                retValue.ErrorMessage = $"Gripper out home error,write command fail";
                return retValue;
            }

            // The re-enable must come before Start so that the gripper run begins with read/write
            // active.
            hXGripper.SetGripperReadWritePoint(true);
            hXGripper.Start();
             CurrentStateDetectionThread(hXGripper);
            // CurrentStateDetectionThread is handed the gripper after Start and before
            // GripResponse is read. Done and ErrorCode are copied straight from the response
            // tuple, and its message is appended to a fixed prefix.
            var (TaskIsDone, ErrorCode, ErrorMessage) = hXGripper.GripResponse();

            retValue.Done = TaskIsDone;
            retValue.ErrorCode = ErrorCode;
            retValue.ErrorMessage = $"Gripper out home error,message:{ErrorMessage}";
            WriteSysLogs("Gripper_OutToHome over");
            return retValue;
        }

        /// <summary>
        /// Moves Z to 0 and Grab to OutdexMair, then starts the gripper and returns its
        /// GripResponse. Unlike Gripper_OutToHome, it writes no grip action and does not change
        /// read/write before Start.
        /// </summary>
        public override ResponseMessage<int> ResetGripPosition(MParam param)
        {
            var retValue = new ResponseMessage<int>();

            WriteSysLogs("ResetGripPosition start");

            var paramType = param.GetType();

            // This uses the same simple-name type check and the same arm-8 remapping as
            // Gripper_OutToHome; an invalid parameter returns -2.
            if (paramType.Name.Equals(typeof(GripperParam).Name) == false)
            {
                retValue.ErrorCode = -2;
                retValue.ErrorMessage = "GetPod error ,invalid params";
                return retValue;
            }

            var commandParams = param as GripperParam;
            string gripperName = $"Gripper{commandParams.armId}"; ;

            if (commandParams.armId == 8)
            {
                gripperName = $"Gripper2";
            }

            var gripperValue = this.grippersComp.GetGripperByType(gripperName);

            if (gripperValue == null)
            {
                retValue.Done = false;
                retValue.ErrorCode = -2;
                retValue.ErrorMessage = "Get Gripper by type error";
                return retValue;
            }

            var hXGripper = (HXGripper)gripperValue;

            // This applies the same Y and rotate yield checks, with a tolerance of 1 and codes -3
            // and -4, before any axis moves.
            if (Math.Abs(hXGripper.Axis_Y.CurPos - hXGripper.YieldAxisYMovetoPos) > 1)
            {
                retValue.ErrorCode = -3;
                retValue.ErrorMessage = $"Gripper inits the errors YieldAxisYMovetoPos{hXGripper.Axis_Y.Name} CurPos:{hXGripper.Axis_Y.CurPos} GetPod Height:{hXGripper.YieldAxisYMovetoPos}";
                return retValue;
            }

            if (Math.Abs(hXGripper.Axis_Rotate.CurPos - hXGripper.YieldAxisGrabRotatetoPos) > 1)
            {
                retValue.ErrorCode = -4;
                retValue.ErrorMessage = $"Gripper inits the errors YieldAxisGrabRotatetoPos {hXGripper.Axis_Rotate.Name} CurPos: {hXGripper.Axis_Rotate.CurPos} Rotate Position: {hXGripper.YieldAxisGrabRotatetoPos}";
                return retValue;
            }

            var axisSet = gripperValue.machineAdapter[GlobalAxisName.DefaultAxisSet] as AxisSet;

            // Z goes to 0 before Grab moves, so the Grab travel happens with Z at its zero
            // position. Both moves report -5 on failure, so only the message text tells which axis
            // stopped the sequence.
            bool IsGripAxisYToZero = this.axesComp.MoveAbsSingleSync(axisSet.AxisZ.Name, 0, 5000);

            if (IsGripAxisYToZero == false)
            {
                retValue.ErrorCode = -5;
                retValue.ErrorMessage = $"Gripper inits err,{axisSet.AxisZ.Name} cannot move to zero position";
                return retValue;
            }

            // OutdexMair is an absolute Grab target, not an offset from Grab's current position.
            bool IsGrabAxisToZero = this.axesComp.MoveAbsSingleSync(axisSet.AxisGrab.Name, commandParams.OutdexMair, 5000);

            if (IsGrabAxisToZero == false)
            {
                retValue.ErrorCode = -5;
                retValue.ErrorMessage = $"Gripper inits err,{axisSet.AxisGrab.Name} cannot move to target position";
                return retValue;
            }

            CancellationTokenSource channelTokenSource = null;
            channelTokenSource = new CancellationTokenSource();

            channelTokenSource.Token.Register(() =>
            {
                HandleInterruptCammand(channelTokenSource.Token);
            });

            // Start is followed directly by GripResponse, with no state-detection call in between.
            hXGripper.Start();
            var (TaskIsDone, ErrorCode, ErrorMessage) = hXGripper.GripResponse();

            retValue.Done = TaskIsDone;
            retValue.ErrorCode = ErrorCode;
            retValue.ErrorMessage = $"Gripper inits over,message:{ErrorMessage}";
            WriteSysLogs("ResetGripPosition over");
            return retValue;
        }

        /// <summary>
        /// Repeats a 12-step pattern mixTimes times. Each step moves either Grab and Z together,
        /// the grab rotate axis, or the grab FB axis, and then pauses for mixTime. The method
        /// returns Done with code 0 once all passes finish, without reading a gripper response.
        /// </summary>
        public override ResponseMessage<int> MixTip(MParam param)
        {
            var retValue = new ResponseMessage<int>();

            WriteSysLogs("MixTip start");

            var paramType = param.GetType();

            if (paramType.Name.Equals(typeof(MixMParam).Name) == false)
            {
                retValue.ErrorCode = -2;
                retValue.ErrorMessage = "MixTip error,invalid params";
                return retValue;
            }

            var mixTipParam = param as MixMParam;

            string gripperName = $"Gripper{mixTipParam.armId}";

            if (mixTipParam.armId == 8)
            {
                gripperName = $"Gripper2";
            }

            var gripper = this.grippersComp.GetGripperByType(gripperName);

            if (gripper == null)
            {
                retValue.Done = false;
                retValue.ErrorCode = -2;
                retValue.ErrorMessage = $"Get {gripperName} error";
                return retValue;
            }

            AxisSet axisSet = gripper.machineAdapter[GlobalAxisName.DefaultAxisSet] as AxisSet;

            // A null axis set returns -3, the same code that a wrong Y position returns below.
            if(axisSet == null)
            {
                retValue.Done = false;
                retValue.ErrorCode = -3;
                retValue.ErrorMessage = $"{gripperName} axis set is null";
                return retValue;
            }


            var hXGripper = (HXGripper)gripper;

            #region 位置检测


            // Six axes must each lie within 1 of their yield positions. Y gives -3, while rotate,
            // Grab, FB, UD and Z all give -4, so only the message tells those five apart.
            if (Math.Abs(hXGripper.Axis_Y.CurPos - hXGripper.YieldAxisYMovetoPos) > 1)
            {
                retValue.ErrorCode = -3;
                retValue.ErrorMessage = $"YieldAxisYMovetoPos is wrong,{hXGripper.Axis_Y.Name} CurPos:{hXGripper.Axis_Y.CurPos}  GetPod Height:{hXGripper.YieldAxisYMovetoPos}";
                return retValue;
            }

            if (Math.Abs(hXGripper.Axis_Rotate.CurPos - hXGripper.YieldAxisGrabRotatetoPos) > 1)
            {
                retValue.ErrorCode = -4;
                retValue.ErrorMessage = $"YieldAxisGrabRotatetoPos is wrong, {hXGripper.Axis_Rotate.Name},CurPos:{hXGripper.Axis_Rotate.CurPos} Rotate Position:{hXGripper.YieldAxisGrabRotatetoPos}";
                return retValue;
            }

            if (Math.Abs(hXGripper.Axis_Grab.CurPos - hXGripper.YieldAxisGrabPositiontoPos) > 1)
            {
                retValue.ErrorCode = -4;
                retValue.ErrorMessage = $"YieldAxisGrapPositiontoPos is wrong, {hXGripper.Axis_Grab.Name},CurPos:{hXGripper.Axis_Grab.CurPos} Grab Position:{hXGripper.YieldAxisGrabPositiontoPos}";
                return retValue;
            }

            if (Math.Abs(hXGripper.Axis_GrabFB.CurPos - hXGripper.YieldAxisGrabFBtoPos) > 1)
            {
                retValue.ErrorCode = -4;
                retValue.ErrorMessage = $"YieldAxisGrabFBtoPos is wrong, {hXGripper.Axis_GrabFB.Name},CurPos:{hXGripper.Axis_GrabFB.CurPos} Grab FB Position:{hXGripper.YieldAxisGrabFBtoPos}";
                return retValue;
            }

            if (Math.Abs(hXGripper.Axis_GrabUD.CurPos - hXGripper.YieldAxisGrabUDtoPos) > 1)
            {
                retValue.ErrorCode = -4;
                retValue.ErrorMessage = $"YieldAxisGrabUDtoPos is wrong, {hXGripper.Axis_GrabUD.Name},CurPos:{hXGripper.Axis_GrabUD.CurPos} Grab UD Position:{hXGripper.YieldAxisGrabUDtoPos}";
                return retValue;
            }

            if (Math.Abs(hXGripper.Axis_Z.CurPos - hXGripper.YieldAxisZtoPos) > 1)
            {
                retValue.ErrorCode = -4;
                retValue.ErrorMessage = $"YieldAxisZtoPosis wrong, {hXGripper.Axis_Z.Name},CurPos:{hXGripper.Axis_Z.CurPos} Z position:{hXGripper.YieldAxisZtoPos}";
                return retValue;
            }

            #endregion

            // The token source only carries the interrupt callback; nothing in the loop below
            // reads it, so the steps run to the end or to the first failed move.
            CancellationTokenSource channelTokenSource = null;

            channelTokenSource = new CancellationTokenSource();

            channelTokenSource.Token.Register(() =>
            {
                HandleInterruptCammand(channelTokenSource.Token);
            });

            // Only the first three names are indexed by the step layout below, because i % 3 never
            // reaches the GrabRotate or Z entries.
            var axisList = new List<string>()
            {
                axisSet.AxisGrab.Name,
                axisSet.AxisGrabFB.Name,
                axisSet.AxisGrabUD.Name,
                axisSet.AxisGrabRotate.Name,
                axisSet.AxisZ.Name
            };

            // Twelve steps are laid out with index = i % 3 and offset = i / 3; e.g. i = 7 gives
            // index 1, offset 2 and nozzleNumber 7. The index picks the kind of move below, so
            // steps 0, 3, 6 and 9 are the Grab/Z moves.
            var tipPoints = new List<( string axis, int index, int offset , int nozzleNumber)>();
            for (int i = 0; i < 12; i++)
            {
                var axis_index = (i % 3);
                var offset = i / 3;
                tipPoints.Add((axisList[axis_index], axis_index,offset,i));
            }

            // step is the distance between nozzleInterval entries 11 and 7, split over mixTimes;
            // e.g. a distance of 30 with mixTimes 3 gives 10 per move. loadXY is the angle of the
            // same pair. Both go to GetNextPosition, and nozzleInterval needs at least 12 entries.
            var step = Tools.GetDistance(mixTipParam.nozzleInterval[11], mixTipParam.nozzleInterval[7]) / mixTipParam.mixTimes;

            var loadXY = Tools.GetAngleDegree(mixTipParam.nozzleInterval[11], mixTipParam.nozzleInterval[7]);


            // Each pass runs all 12 steps and sleeps after each one. For example, mixTimes 3 with
            // mixTime 200 adds 36 pauses, or 7.2 s, on top of the moves.
            for(int j=0;j<mixTipParam.mixTimes;j++)
            {
                for (int i = 0; i < 12; i++)
                {
                    // The step is a relative move (nextX), so each move builds on where the
                    // previous one ended.
                    var (nextOk , nextX, nextY) = Tools.GetNextPosition(axisSet.AxisGrab.CurPos, axisSet.AxisZ.CurPos, step , loadXY);

                    // Steps are taken in the order i = 0 to 11 within every pass, so the three
                    // kinds of move always interleave as Grab/Z, rotate, FB.
                    var axisItem = tipPoints[i];


                    {
                        // Index 0 moves Grab by nextX and Z by -mixHeight, both relative to where
                        // they stand, at mixTipParam.speed. With four such steps per pass, Z drops
                        // 4 × mixHeight each pass; e.g. mixHeight 2 over 3 passes lowers Z by 24
                        // in total.
                        if (axisItem.index == 0)
                        {
                            bool isAxisDone = this.axesComp.MoveRelSync(new List<string>()
                            {
                                axisSet.AxisGrab.Name,
                                axisSet.AxisZ.Name
                            }, new List<float>()
                            {
                                nextX,
                                -mixTipParam.mixHeight
                            },
                            mixTipParam.speed);

                            if (isAxisDone == false)
                            {
                                retValue.ErrorCode = -5;
                                retValue.ErrorMessage = $"MixTip error,{axisSet.AxisGrab.Name} and {axisSet.AxisZ.Name} move to the target position fail";
                                return retValue;
                            }
                        }
                        else if (axisItem.index == 1)
                        {
                            // Index 1 sends GrabRotate to the absolute position given by offset,
                            // so steps 1, 4, 7 and 10 move it to 0, 1, 2 and 3 in turn.
                            bool IsRotate = this.axesComp.MoveAbsSingleSync(axisSet.AxisGrabRotate.Name, axisItem.offset, 5000);

                            if (IsRotate == false)
                            {
                                retValue.ErrorCode = -5;
                                retValue.ErrorMessage = $"MixTip error,{axisSet.AxisGrabRotate.Name}  move to the target position fail";
                                return retValue;
                            }

                        }
                        else if (axisItem.index == 2)
                        {
                            // Index 2 moves GrabFB to the negated GetSingleZhengYa result when
                            // nozzleNumber is a multiple of three, and to 0 otherwise.
                            var grabFbSinglePosition = axisItem.nozzleNumber % 3 == 0 ? -GetSingleZhengYa(mixTipParam.grabSinglePosition[0], mixTipParam.grabSinglePosition[1]) : 0;
                            bool isGrabFBDone = this.axesComp.MoveAbsSingleSync(axisSet.AxisGrabFB.Name, grabFbSinglePosition, 5000);

                            if (isGrabFBDone == false)
                            {
                                retValue.ErrorCode = -5;
                                retValue.ErrorMessage = $"MixTip error,{axisSet.AxisGrabFB.Name} move to the target position fail";
                                return retValue;
                            }

                        }
                    }


                    // Thread.Sleep blocks the calling thread for mixTime milliseconds. A negative
                    // value other than -1 makes it throw ArgumentOutOfRangeException.
                    Thread.Sleep(mixTipParam.mixTime);

                }
            }



            // This point is reached only when every move in every pass succeeded; any failure has
            // already returned -5.
            retValue.Done = true;
            retValue.ErrorCode = 0;
            retValue.ErrorMessage = $"MixTip over";
            WriteSysLogs("MixTip over");
            return retValue;

        }


        
        public CancellationTokenSource cancellationTokenSource;
        /// <summary>
        /// Picks up tips at up to 12 nozzle positions. Each selected nozzle gets a Grab move, an FB
        /// move, a UD approach and a UD press, and tipFeedback records the used tips that were
        /// reached. With isHaveMachine other than 0, nothing moves and the method returns Done with
        /// "LoadTips skip".
        /// </summary>
        public override ResponseMessage<int> LoadTipHead(MParam param)
        {

            var retValue = new ResponseMessage<int>();

            WriteSysLogs("LoadTips start");

            var paramType = param.GetType();

            if (paramType.Name.Equals(typeof(LoadTipsMParam).Name) == false)
            {

                retValue.ErrorCode = -2;
                retValue.ErrorMessage = "LoadTips error ,invalid params";
                return retValue;
            }

            var loadTipParam = param as LoadTipsMParam;


            // A nonzero platformOffset is refused with -2 before any gripper lookup or motion.
            if (loadTipParam.platformOffset != 0)
            {
                retValue.Done = false;
                retValue.ErrorCode = -2;
                retValue.ErrorMessage = $"LoadTips error,platformOffset must be zero";
                return retValue;
            }

            string gripperName = $"Gripper{loadTipParam.armId}";

            if (loadTipParam.armId == 8)
            {
                gripperName = $"Gripper2";
            }
            // Only isHaveMachine == 0 runs the hardware sequence. Every other value falls through
            // to the skip result at the end, which still reports Done = true and code 0.
            if (loadTipParam.isHaveMachine == 0)
            {
                // 检查gripper的是否存在
                var getGripper = this.grippersComp.GetGripperByType(gripperName);
                if (getGripper == null)
                {
                    retValue.Done = false;
                    retValue.ErrorCode = -2;
                    retValue.ErrorMessage = $"LoadTips error,Get {gripperName} fail";
                    return retValue;
                }

                AxisSet axisSet = getGripper.machineAdapter[GlobalAxisName.DefaultAxisSet] as AxisSet;
                if (axisSet == null)
                {
                    retValue.Done = false;
                    retValue.ErrorCode = -3;
                    retValue.ErrorMessage = $"LoadTips error,{gripperName} axis set is null";
                    return retValue;
                }


                // The direct cast throws InvalidCastException if the gripper found is not an
                // HXGripper; only a null lookup gets an error code.
                var hXGripper = (HXGripper)getGripper;

                #region 位置检测


                // This applies the same six-axis yield check as MixTip, each within a tolerance of
                // 1, with Y giving -3 and the rest -4.
                if (Math.Abs(hXGripper.Axis_Y.CurPos - hXGripper.YieldAxisYMovetoPos) > 1)
                {
                    retValue.ErrorCode = -3;
                    retValue.ErrorMessage = $"YieldAxisYMovetoPos is wrong,{hXGripper.Axis_Y.Name} CurPos:{hXGripper.Axis_Y.CurPos}  GetPod Height:{hXGripper.YieldAxisYMovetoPos}";
                    return retValue;
                }

                if (Math.Abs(hXGripper.Axis_Rotate.CurPos - hXGripper.YieldAxisGrabRotatetoPos) > 1)
                {
                    retValue.ErrorCode = -4;
                    retValue.ErrorMessage = $"YieldAxisGrabRotatetoPos is wrong, {hXGripper.Axis_Rotate.Name},CurPos:{hXGripper.Axis_Rotate.CurPos} Rotate Position:{hXGripper.YieldAxisGrabRotatetoPos}";
                    return retValue;
                }

                if (Math.Abs(hXGripper.Axis_Grab.CurPos - hXGripper.YieldAxisGrabPositiontoPos) > 1)
                {
                    retValue.ErrorCode = -4;
                    retValue.ErrorMessage = $"YieldAxisGrapPositiontoPos is wrong, {hXGripper.Axis_Grab.Name},CurPos:{hXGripper.Axis_Grab.CurPos} Grab Position:{hXGripper.YieldAxisGrabPositiontoPos}";
                    return retValue;
                }

                if (Math.Abs(hXGripper.Axis_GrabFB.CurPos - hXGripper.YieldAxisGrabFBtoPos) > 1)
                {
                    retValue.ErrorCode = -4;
                    retValue.ErrorMessage = $"YieldAxisGrabFBtoPos is wrong, {hXGripper.Axis_GrabFB.Name},CurPos:{hXGripper.Axis_GrabFB.CurPos} Grab FB Position:{hXGripper.YieldAxisGrabFBtoPos}";
                    return retValue;
                }

                if (Math.Abs(hXGripper.Axis_GrabUD.CurPos - hXGripper.YieldAxisGrabUDtoPos) > 1)
                {
                    retValue.ErrorCode = -4;
                    retValue.ErrorMessage = $"YieldAxisGrabUDtoPos is wrong, {hXGripper.Axis_GrabUD.Name},CurPos:{hXGripper.Axis_GrabUD.CurPos} Grab UD Position:{hXGripper.YieldAxisGrabUDtoPos}";
                    return retValue;
                }

                if (Math.Abs(hXGripper.Axis_Z.CurPos - hXGripper.YieldAxisZtoPos) > 1)
                {
                    retValue.ErrorCode = -4;
                    retValue.ErrorMessage = $"YieldAxisZtoPosis wrong, {hXGripper.Axis_Z.Name},CurPos:{hXGripper.Axis_Z.CurPos} Z position:{hXGripper.YieldAxisZtoPos}";
                    return retValue;
                }



                // speed must lie in [0, 1000] and acc in [0, 10000], both ends included. These
                // checks follow the position checks, so a bad position is reported first.
                if (!(loadTipParam.speed >= 0 && loadTipParam.speed <= 1000))
                {
                    retValue.ErrorCode = -2;
                    retValue.ErrorMessage = "GetPod speed range [0-1000]";
                    return retValue;
                }

                if (!(loadTipParam.acc >= 0 && loadTipParam.acc <= 10000))
                {
                    retValue.ErrorCode = -2;
                    retValue.ErrorMessage = "GetPod acc range [0-10000]";
                    return retValue;
                }
                #endregion

                CancellationTokenSource channelTokenSource = null;
                channelTokenSource = new CancellationTokenSource();

                channelTokenSource.Token.Register(() =>
                {
                    HandleInterruptCammand(channelTokenSource.Token);
                });

                // The list holds Grab, GrabFB, GrabUD and GrabRotate in that order, and the moves
                // below address FB as axisList[1] and UD as axisList[2].
                var axisList = new List<string>()
            {
                axisSet.AxisGrab.Name ,
                axisSet.AxisGrabFB.Name,
                axisSet.AxisGrabUD.Name,
                axisSet.AxisGrabRotate.Name,
            };

                // Each nozzle entry keeps its x and y offsets and an index of i % 3. Index 0
                // (nozzles 0, 3, 6, 9) takes the branch that may use the camera, while indexes 1
                // and 2 share the plain branch.
                var nozzlePoints = new List<(float x, float y, string axis, int index)>();
                for (int i = 0; i < loadTipParam.nozzleInterval.Count; i++)
                {
                    var axis_index = (i % 3);
                    nozzlePoints.Add((loadTipParam.nozzleInterval[i].Item1, loadTipParam.nozzleInterval[i].Item2, axisList[axis_index], axis_index));
                }



                // The loop always runs over 12 slots, so a selected nozzle past the end of
                // nozzleInterval makes nozzlePoints[i] throw ArgumentOutOfRangeException.
                for (int i = 0; i < 12; i++)
                {
                    // A nozzle is processed when its number is in usedTips or its tipFeedback is
                    // already 1; e.g. usedTips {0, 4} with tipFeedback[5] = 1 runs nozzles 0, 4
                    // and 5. tipFeedback is read only for nozzles missing from usedTips, but then
                    // for each of them up to 11.
                    if (loadTipParam.usedTips.Contains(i) == false && loadTipParam.tipFeedback[i] != 1)
                        continue;

                    var nextPosition = nozzlePoints[i];

                    // Grab's target is its current position plus x, an absolute target built from
                    // a relative offset, so the offsets add up over the nozzles processed.
                    if (nextPosition.index == 0)
                    {
                        //Y轴和Grap轴开始移动
                        var (_, isAxisMoveDone) = this.axesComp.MoveMultiAbs(
                           new List<(string axisName, float value)>() {
                                (axisSet.AxisGrab.Name,  axisSet.AxisGrab.CurPos + nextPosition.x),

                           },
                           loadTipParam.speed
                       );
                        // The camera path runs when Grab's position, read after the move call, is
                        // above 645, or when 645 plus that position exceeds 890. The second test
                        // alone covers every position above 245: e.g. 300 gives 945 and takes the
                        // camera path, while 200 gives 845 and does not.
                        if (axisSet.AxisGrab.CurPos > 645 || ((645 + axisSet.AxisGrab.CurPos) > 890))
                        {

                            // The coaxial light is switched on and given 1000 ms before the
                            // default channel is loaded and the image is saved to
                            // Scans/Scan_<camera name>_camera/tips.jpg. The light is switched off
                            // again before the image is analysed.
                            hXGripper.Camera.IsOpenCoaxialLight = true;
                            Thread.Sleep(1000);
                            hXGripper.Camera.SetDefaultChanelFromFile();
                            var result = hXGripper.Camera.TakePictrue(AppDomain.CurrentDomain.BaseDirectory + $"/Scans/Scan_{hXGripper.Camera.Name}_camera/tips.jpg", hXGripper.Camera.DefaultChanel);
                            hXGripper.Camera.IsOpenCoaxialLight = false;
                            // FuRongTip receives a band of rows around one third of the image
                            // height, e.g. rows 397 to 402 for a 1200-row image, together with the
                            // nozzle's y. A negative k returns -5 and ends the whole load at this
                            // nozzle.
                            int k = DriverLibrary.Tools.FuRongTip(result.Image, Convert.ToInt32(result.Image.Rows / 3) - 3, Convert.ToInt32(result.Image.Rows / 3) + 2, loadTipParam.pressSize[0], loadTipParam.pressSize[0], nextPosition.y);
                            if (k < 0)
                            {
                                retValue.ErrorCode = -5;
                                retValue.ErrorMessage = $"LoadTipHead file = utils.position_is_tip :the position is not tips box";
                                return retValue;
                            }
                            else
                            {
                                // A non-negative k is added to grabSinglePosition[0] before
                                // GetResultZhengYa, so the FB target shifts by the camera result;
                                // the non-camera paths use grabSinglePosition[0] unchanged.
                                var (_, isAxisGrabUDDone) = this.axesComp.MoveMultiAbs(
                                   new List<(string axisName, float value)>() {
                                (axisList[1], GetResultZhengYa(loadTipParam.grabSinglePosition[0] + k, loadTipParam.grabSinglePosition[1])),

                                   },
                                   loadTipParam.speed
                               );
                                if (isAxisGrabUDDone == false)
                                {
                                    retValue.ErrorCode = -5;
                                    retValue.ErrorMessage = $"LoadTips err,{axisSet.AxisGrabUD.Name} cannot move to target position";
                                    return retValue;
                                }
                                //z轴向下移动到取头位置
                                var (_, isAxisZDone) = this.axesComp.MoveMultiAbs(
                                    new List<(string axisName, float value)>() {
                            (axisList[2], axisSet.AxisGrabUD.CurPos + nextPosition.y),
                                    },
                                    loadTipParam.speed
                                );
                                // The UD approach target is UD's current position plus the
                                // nozzle's y, so y acts as a relative depth for that axis.
                                if (isAxisZDone == false)
                                {
                                    retValue.ErrorCode = -5;
                                    retValue.ErrorMessage = $"LoadTips err,{axisSet.AxisZ.Name} cannot move to target position";
                                    return retValue;
                                }

                                //向下夹头移动到取头位置
                                var (_, isAxisGrabUDDone1) = this.axesComp.MoveMultiAbs(
                                    new List<(string axisName, float value)>() {
                            (axisList[2], GetPressSinglezhengya(loadTipParam.pressSize[0]  - 8, loadTipParam.pressSize[0])),
                                    },
                                    loadTipParam.speed
                                    );
                                // Every processed nozzle ends with UD sent to
                                // GetPressSinglezhengya(pressSize[0] - 8, pressSize[0]), so
                                // pressSize needs at least one entry.
                                if (isAxisGrabUDDone1 == false)
                                {
                                    retValue.ErrorCode = -5;
                                    retValue.ErrorMessage = $"LoadTips err,{axisSet.AxisGrabFB.Name} cannot move to target position";
                                    return retValue;
                                }

                            }
                        }
                        else
                        {
                            // Without the camera, FB goes to the unshifted GetResultZhengYa
                            // target. The Grab move's result from before the camera test is
                            // checked only after this FB move has been issued.
                            var (_, isAxisGrabUDDone) = this.axesComp.MoveMultiAbs(
                            new List<(string axisName, float value)>() {
                                (axisList[1],GetResultZhengYa(loadTipParam.grabSinglePosition[0], loadTipParam.grabSinglePosition[1]) ),
                          
                            },
                            loadTipParam.speed
                        );
                            // Both failures return -5, so the message names the axis, and the UD
                            // approach is not issued until both results pass.
                            if (isAxisMoveDone == false)
                            {
                                retValue.ErrorCode = -5;
                                retValue.ErrorMessage = $"LoadTips err,{axisSet.AxisZ.Name} cannot move to target position";
                                return retValue;
                            }
                            if (isAxisGrabUDDone == false)
                            {
                                retValue.ErrorCode = -5;
                                retValue.ErrorMessage = $"LoadTips err,{axisSet.AxisGrabUD.Name} cannot move to target position";
                                return retValue;
                            }

                            //z轴向下移动到取头位置
                            var (_, isAxisZDone) = this.axesComp.MoveMultiAbs(
                                new List<(string axisName, float value)>() {
                                    (axisList[2], axisSet.AxisGrabUD.CurPos + nextPosition.y),
                                },
                                loadTipParam.speed
                            );
                            if (isAxisZDone == false)
                            {
                                retValue.ErrorCode = -5;
                                retValue.ErrorMessage = $"LoadTips err,{axisSet.AxisZ.Name} cannot move to target position";
                                return retValue;
                            }

                            //向下夹头移动到取头位置
                            var (_, isAxisGrabUDDone1) = this.axesComp.MoveMultiAbs(
                                new List<(string axisName, float value)>() {
                                    (axisList[2], GetPressSinglezhengya(loadTipParam.pressSize[0]  - 8, loadTipParam.pressSize[0])),
                                },
                                loadTipParam.speed
                            );
                            if (isAxisGrabUDDone1 == false)
                            {
                                retValue.ErrorCode = -5;
                                retValue.ErrorMessage = $"LoadTips err,{axisSet.AxisGrabFB.Name} cannot move to target position";
                                return retValue;
                            }

                        }






                    }
                    else
                    {
                        //Grap轴开始移动
                        var (_, isAxisMoveDone) = this.axesComp.MoveMultiAbs(
                            new List<(string axisName, float value)>() {
                               ( axisSet.AxisGrab.Name,  axisSet.AxisGrab.CurPos + nextPosition.x),
                            },
                            loadTipParam.speed
                        );

                        // Nozzles with index 1 or 2 have no camera step. Grab moves by x, and a
                        // failed Grab move returns -5 before FB is commanded.
                        if (isAxisMoveDone == false)
                        {
                            retValue.ErrorCode = -5;
                            retValue.ErrorMessage = $"LoadTips err,{axisSet.AxisGrab.Name} cannot move to target position";
                            return retValue;
                        }


                        // FB goes to the same unshifted target as the non-camera index-0 path, so
                        // index-1, index-2 and non-camera index-0 nozzles share one FB position.
                        var (_, isAxisGrabUDDone) = this.axesComp.MoveMultiAbs(
                            new List<(string axisName, float value)>() {
                                (axisList[1], GetResultZhengYa(loadTipParam.grabSinglePosition[0], loadTipParam.grabSinglePosition[1]) ),
                            },
                            loadTipParam.speed
                        );
                        if (isAxisMoveDone == false)
                        {
                            retValue.ErrorCode = -5;
                            retValue.ErrorMessage = $"LoadTips err,{axisSet.AxisZ.Name} cannot move to target position";
                            return retValue;
                        }
                        if (isAxisGrabUDDone == false)
                        {
                            retValue.ErrorCode = -5;
                            retValue.ErrorMessage = $"LoadTips err,{axisSet.AxisGrabUD.Name} cannot move to target position";
                            return retValue;
                        }

                        //z轴向下移动到取头位置
                        var (_, isAxisZDone) = this.axesComp.MoveMultiAbs(
                            new List<(string axisName, float value)>() {
                                    (axisList[2], axisSet.AxisGrabUD.CurPos + nextPosition.y),
                            },
                            loadTipParam.speed
                        );
                        // After the approach succeeds, the press below completes the pickup for
                        // this nozzle.
                        if (isAxisZDone == false)
                        {
                            retValue.ErrorCode = -5;
                            retValue.ErrorMessage = $"LoadTips err,{axisSet.AxisZ.Name} cannot move to target position";
                            return retValue;
                        }

                        //向下夹头移动到取头位置
                        var (_, isAxisGrabUDDone1) = this.axesComp.MoveMultiAbs(
                            new List<(string axisName, float value)>() {
                                    (axisList[2], GetPressSinglezhengya(loadTipParam.pressSize[0]  - 8, loadTipParam.pressSize[0])),
                            },
                            loadTipParam.speed
                        );
                        if (isAxisGrabUDDone1 == false)
                        {
                            retValue.ErrorCode = -5;
                            retValue.ErrorMessage = $"LoadTips err,{axisSet.AxisGrabFB.Name} cannot move to target position";
                            return retValue;
                        }
                    }
                    // Once all of a nozzle's moves succeed, tipFeedback is set to 1 only if that
                    // nozzle is in usedTips. These marks are written into the same
                    // loadTipParam.tipFeedback that the selection test above reads.
                    if (loadTipParam.usedTips.Contains(i))
                    {
                        loadTipParam.tipFeedback[i] = 1;
                    }


                }



                // This point is reached only after all 12 slots were either skipped or completed
                // without a failed move.
                retValue.Done = true;
                retValue.ErrorCode = 0;
                retValue.ErrorMessage = $"LoadTips over";
                WriteSysLogs("LoadTips over");
                return retValue;
            }

            retValue.Done = true;
            retValue.ErrorCode = 0;
            retValue.ErrorMessage = $"LoadTips skip";
            WriteSysLogs("LoadTips skip");
            return retValue;
        }


        /// <summary>
        /// Reads a file line by line and keeps, for each line, the text between the first and
        /// second colon, with CR and LF trimmed; e.g. "Speed: 200" yields " 200", since the leading
        /// space is not trimmed. A line without a colon makes Split return one element, so [1]
        /// throws IndexOutOfRangeException.
        /// </summary>
        List<string> ReadLines(string filePath)
        {
            List<string> stringsList = new List<string>();
            // 使用using语句，确保StreamReader在使用后被正确关闭
            using (StreamReader sr = new StreamReader(filePath))
            {
                // An empty file yields an empty list. Lines are consumed until EndOfStream, so
                // every line must contain a colon for the read to complete.
                while (!sr.EndOfStream)
                {
                    // 读取文件的一行并添加到字符串列表中
                    stringsList.Add(sr.ReadLine().Split(':')[1].Trim("\r\n".ToCharArray()));
                }
                return stringsList;
            }

        }

        #endregion
    }
}
