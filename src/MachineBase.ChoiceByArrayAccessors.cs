/*
 * Gives the rest of MachineBase small static helpers that take and return plain object values,
 * cast each argument to the concrete type it needs, and then read one field or property, call one
 * method, or return a stored text resource. They cover fields of ChoiceByArrayMParamSH and
 * UltrasonicMParam, hardware handles such as axis sets, grippers, tips and distance measures, and
 * library calls for strings, JSON, math, threads and tasks. The helpers hold no state of their
 * own; SetChannelCount, SetPointX and SetPointY write into the object passed in. A wrong argument
 * type throws InvalidCastException, and a null argument throws NullReferenceException once a
 * member is reached. The task helpers fit together in one order: read a token from a source, start
 * work with it, cancel the source, then wait.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Runtime.InteropServices.ComTypes;
using DriverManager;

namespace DriverLib.Engine
{
    public partial class MachineBase : DriverLibrary.Singleton<MachineBase>, IDisposable
    {
        /// <summary>
        /// Casts the message to string before logging, so a null passes through as a null string
        /// but any non-string object throws InvalidCastException instead of being converted with
        /// ToString.
        /// </summary>
        internal static void LogInfo(object message)
        {
            DriverManager.LogHelper.Info((string)message);
        }

        internal static object GetResource01()
        {
            return Properties.Resources.Text01();
        }

        /// <summary>
        /// True for null and for a zero-length string only; a string of spaces counts as not empty.
        /// A non-string argument throws on the cast.
        /// </summary>
        internal static bool IsNullOrEmpty(object value)
        {
            return string.IsNullOrEmpty((string)value);
        }

        /// <summary>
        /// Returns the tail from startIndex on, for example "abcd" with 2 gives "cd". An index
        /// equal to the length gives an empty string, and a negative or larger index throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal static object Substring(object text, int startIndex) => ((string)text).Substring(startIndex);

        internal static object GetIsExistSignNames(object plate) => ((PlateInfo)plate).IsExistSignNames;

        internal static object GetResource02()
        {
            return Properties.Resources.Text02();
        }

        internal static object GetResource03()
        {
            return Properties.Resources.Text03();
        }

        /// <summary>
        /// Uses Json.NET with default settings, so a null value becomes the text null and public
        /// members of the value are written by name.
        /// </summary>
        internal static object SerializeToJson(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        internal static bool ReturnTrue() => true;

        internal static bool ReturnFalse() => false;

        internal static object GetResource04()
        {
            return Properties.Resources.Text04();
        }

        internal static object GetResource05()
        {
            return Properties.Resources.Text05();
        }

        internal static object GetResource06()
        {
            return Properties.Resources.Text06();
        }

        /// <summary>
        /// The format must hold placeholders {0} and {1} at most; a placeholder {2} or higher
        /// throws FormatException, and a null format throws ArgumentNullException.
        /// </summary>
        internal static object FormatTwo(object format, object arg0, object arg1)
        {
            return string.Format((string)format, arg0, arg1);
        }

        internal static object GetResource07()
        {
            return Properties.Resources.Text07();
        }

        internal static object GetAxisSet(object axes, int index) => ((DriverManager.AxesComp)axes).GetAxisSet(index);

        internal static object GetResource08()
        {
            return Properties.Resources.Text08();
        }

        internal static object GetGripper(object axisSet) => ((DriverLibrary.AxisSet)axisSet).Gripper;

        internal static object GetGripperByType(object grippers, object type) => ((DriverManager.GrippersComp)grippers).GetGripperByType((string)type);

        internal static object GetAxisGrabRotate(object axisSet) => ((DriverLibrary.AxisSet)axisSet).AxisGrabRotate;

        /// <summary>
        /// Returns the shared default TaskFactory, so work started through StartNew runs on the
        /// default scheduler with default creation options.
        /// </summary>
        internal static object GetTaskFactory()
        {
            return Task.Factory;
        }

        /// <summary>
        /// The token read here is the one that CancelSource later signals, so it must come from the
        /// same source that CancelSource is given.
        /// </summary>
        internal static CancellationToken GetToken(object source) => ((CancellationTokenSource)source).Token;

        /// <summary>
        /// If the token is already cancelled before the action begins, the task ends as Canceled
        /// without running the action. Once the action runs, cancelling only stops it if the action
        /// itself checks the token.
        /// </summary>
        internal static object StartNew(object factory, object action, CancellationToken token) => ((TaskFactory)factory).StartNew((Action)action, token);

        internal static bool RotateGripper(object grippers, object name, float position, int speed, float torque, int timeout) => ((DriverManager.GrippersComp)grippers).Rotate((string)name, position, speed, torque, timeout);

        internal static object GetResource09()
        {
            return Properties.Resources.Text09();
        }

        /// <summary>
        /// Only signals the token; it does not stop a running action. Calling it on a disposed
        /// source throws ObjectDisposedException.
        /// </summary>
        internal static void CancelSource(object source) => ((CancellationTokenSource)source).Cancel();

        /// <summary>
        /// Blocks until the task ends. A faulted task, or one cancelled through its token, makes
        /// this throw AggregateException, so a caller that cancels first must expect that exception
        /// here.
        /// </summary>
        internal static void WaitTask(object task) => ((Task)task).Wait();

        internal static object GetResource10()
        {
            return Properties.Resources.Text10();
        }

        internal static object GetResource11()
        {
            return Properties.Resources.Text11();
        }

        internal static object GetResource12()
        {
            return Properties.Resources.Text12();
        }

        internal static int GetArmId(object param) => ((ChoiceByArrayMParamSH)param).armId;

        internal static object GetResource13()
        {
            return Properties.Resources.Text13();
        }

        internal static float GetCurrentLengthOfTip(object param) => ((ChoiceByArrayMParamSH)param).currentLengthOfTip;

        internal static object GetXAxisVal(object param) => ((ChoiceByArrayMParamSH)param).xAxisVal;

        internal static object GetYAxisVal(object param) => ((ChoiceByArrayMParamSH)param).yAxisVal;

        internal static object GetZAxisVal(object param) => ((ChoiceByArrayMParamSH)param).zAxisVal;

        internal static object GetChannelId(object param) => ((ChoiceByArrayMParamSH)param).channelId;

        /// <summary>
        /// Writes straight into the parameter object, so later calls to GetChannelCount on the same
        /// object read this value.
        /// </summary>
        internal static void SetChannelCount(object param, int value) => ((ChoiceByArrayMParamSH)param).channelCount = value;

        internal static float GetYChannelGapVal(object param) => ((ChoiceByArrayMParamSH)param).yChannelGapVal;

        internal static int GetChannelCount(object param) => ((ChoiceByArrayMParamSH)param).channelCount;

        /// <summary>
        /// Copies the whole source array into the destination starting at index. With a source of
        /// length 3 and a destination of length 5, index 2 fills slots 2 to 4, while index 3 throws
        /// ArgumentException because slot 5 does not exist.
        /// </summary>
        internal static void CopyArray(object source, object destination, int index) => ((Array)source).CopyTo((Array)destination, index);

        internal static object GetCorrectedChannelPos(object tips, int channel, object point, float tipLength) => ((DriverManager.TipsComp)tips).GetCorrectedChannelPos(channel, (DriverLibrary.Point3D)point, tipLength);

        internal static float GetPoint3DX(object point) => ((DriverLibrary.Point3D)point).X;

        internal static float GetPoint3DY(object point) => ((DriverLibrary.Point3D)point).Y;

        internal static float GetPoint3DZ(object point) => ((DriverLibrary.Point3D)point).Z;

        internal static object GetAxisX(object axisSet) => ((DriverLibrary.AxisSet)axisSet).AxisX;

        internal static object GetAxisY(object axisSet) => ((DriverLibrary.AxisSet)axisSet).AxisY;

        /// <summary>
        /// Empties the list in place; every holder of the same list reference sees Count become
        /// zero, while its capacity is kept.
        /// </summary>
        internal static void ClearAxisPositions(object positions) => ((List<AxisPos>)positions).Clear();

        internal static object GetAxisChoiceChannelZ(object axisSet) => ((DriverLibrary.AxisSet)axisSet).AxisChoiceChannelZ;

        internal static float GetBaseZAxisVal(object param) => ((ChoiceByArrayMParamSH)param).basezAxisVal;

        internal static bool GetEnableSupersonic(object param) => ((ChoiceByArrayMParamSH)param).enableSupersonic;

        internal static object GetResource14()
        {
            return Properties.Resources.Text14();
        }

        /// <summary>
        /// string.Concat treats null parts as empty, so "a", null, "c" gives "ac" rather than
        /// throwing.
        /// </summary>
        internal static object ConcatThree(object first, object second, object third)
        {
            return string.Concat((string)first, (string)second, (string)third);
        }

        /// <summary>
        /// Counts the entries of the axis list passed in; an empty list gives 0.
        /// </summary>
        internal static int GetAxisCount(object axes) => ((List<DriverLibrary.HXAxis>)axes).Count;

        internal static object GetAxisChoiceChannelS(object axisSet) => ((DriverLibrary.AxisSet)axisSet).AxisChoiceChannelS;

        internal static object GetResource15()
        {
            return Properties.Resources.Text15();
        }

        internal static float GetCurPos(object axis) => ((DriverLibrary.HXAxis)axis).CurPos;

        /// <summary>
        /// Returns the distance from zero, so -2.5 gives 2.5; NaN stays NaN.
        /// </summary>
        internal static float Abs(float value)
        {
            return Math.Abs(value);
        }

        internal static object GetAxisGrabUD(object axisSet) => ((DriverLibrary.AxisSet)axisSet).AxisGrabUD;

        internal static bool MoveAbsSingleSync(object axes, object name, float position, int speed, bool wait, int timeout) => ((DriverManager.AxesComp)axes).MoveAbsSingleSync((string)name, position, speed, wait, timeout);

        internal static object GetResource16()
        {
            return Properties.Resources.Text16();
        }

        internal static float GetYieldStartAxisxPos(object gripper) => ((DriverLibrary.HXGripper)gripper).YieldStartAxisxPos;

        internal static object GetAxisGrab(object axisSet) => ((DriverLibrary.AxisSet)axisSet).AxisGrab;

        internal static bool Grip(object grippers, object name, float position, int speed, float torque, int timeout) => ((DriverManager.GrippersComp)grippers).Grip((string)name, position, speed, torque, timeout);

        internal static object GetResource17()
        {
            return Properties.Resources.Text17();
        }

        internal static float GetYieldAxisYMovetoPos(object gripper) => ((DriverLibrary.HXGripper)gripper).YieldAxisYMovetoPos;

        internal static object GetAxisGrabFB(object axisSet) => ((DriverLibrary.AxisSet)axisSet).AxisGrabFB;

        internal static object GetResource18()
        {
            return Properties.Resources.Text18();
        }

        internal static float GetYieldAxisGrabRotatetoPos(object gripper) => ((DriverLibrary.HXGripper)gripper).YieldAxisGrabRotatetoPos;

        internal static object GetResource19()
        {
            return Properties.Resources.Text19();
        }

        internal static object GetLatticeName(object param) => ((ChoiceByArrayMParamSH)param).latticeName;

        internal static object GetResource20()
        {
            return Properties.Resources.Text20();
        }

        internal static object GetDistanceMeasureByType(object measures, object type) => ((DriverManager.DistaneMeasuresComp)measures).GetDistanceMeasureByType((string)type);

        internal static object GetResource21()
        {
            return Properties.Resources.Text21();
        }

        internal static object GetCenterPointVal(object param) => ((ChoiceByArrayMParamSH)param).centerPointVal;

        /// <summary>
        /// Splits on each listed character and keeps empty entries, so "1,,2" split on a comma
        /// gives three parts, the middle one empty. A null or empty separator array splits on white
        /// space instead. The result is a string array typed as object.
        /// </summary>
        internal static object Split(object text, object separators) => ((string)text).Split((char[])separators);

        /// <summary>
        /// Writes the X value into the passed point object; GetPointX on that same object then
        /// returns it.
        /// </summary>
        internal static void SetPointX(object point, float value) => ((Point)point).X = value;

        internal static void SetPointY(object point, float value) => ((Point)point).Y = value;

        internal static float GetPointX(object point) => ((Point)point).X;

        /// <summary>
        /// Plain Math.Pow on doubles; float arguments widen to double on the way in, and callers
        /// that need a float must narrow the result themselves.
        /// </summary>
        internal static double Pow(double value, double power)
        {
            return Math.Pow(value, power);
        }

        internal static float GetPointY(object point) => ((Point)point).Y;

        /// <summary>
        /// A negative input gives NaN rather than an exception, so NaN can reach later arithmetic
        /// unnoticed.
        /// </summary>
        internal static double Sqrt(double value)
        {
            return Math.Sqrt(value);
        }

        /// <summary>
        /// Rounds half to even by default, so 0.125 with 2 digits gives 0.12, not 0.13. Digits
        /// outside 0 to 15 throw ArgumentOutOfRangeException.
        /// </summary>
        internal static double Round(double value, int digits)
        {
            return Math.Round(value, digits);
        }

        /// <summary>
        /// Parses with the current culture, so a text such as "1.5" throws FormatException where
        /// the comma is the decimal mark. A null text throws ArgumentNullException.
        /// </summary>
        internal static float ParseFloat(object text)
        {
            return float.Parse((string)text);
        }

        /// <summary>
        /// The args object must be an object array holding one entry per placeholder; an int array
        /// fails the cast, and too few entries throw FormatException.
        /// </summary>
        internal static object FormatArgs(object format, object args)
        {
            return string.Format((string)format, (object[])args);
        }

        internal static float GetChannelPosOffsetZ(object measure) => ((DriverLibrary.HXDistaneMeasure)measure).ChannelPosOffsetZ;

        internal static object FormatOne(object format, object arg)
        {
            return string.Format((string)format, arg);
        }

        internal static float GetZPressDownVal(object param) => ((ChoiceByArrayMParamSH)param).zPressDownVal;

        internal static object GetAxisSD(object axisSet) => ((DriverLibrary.AxisSet)axisSet).AxisSD;

        internal static object GetTipAxisByType(object tips, object type) => ((DriverManager.TipsComp)tips).GetAxisByType((string)type);

        internal static bool MoveSeparationDistance(object tips, float distance, int timeout) => ((DriverManager.TipsComp)tips).MoveSeparationDistance(distance, timeout);

        internal static object GetResource22()
        {
            return Properties.Resources.Text22();
        }

        internal static bool MoveToXY(object axes, object xName, object yName, float x, float y, int speed, bool wait) => ((DriverManager.AxesComp)axes).MoveToXY((string)xName, (string)yName, x, y, speed, wait);

        internal static object GetResource23()
        {
            return Properties.Resources.Text23();
        }

        internal static object GetResource24()
        {
            return Properties.Resources.Text24();
        }

        internal static int GetChoiceActionMode(object param) => ((ChoiceByArrayMParamSH)param).choiceActionMode;

        /// <summary>
        /// Behaves the same as WaitTask: it blocks until the task ends and rethrows a fault or
        /// cancellation wrapped in AggregateException.
        /// </summary>
        internal static void WaitForTask(object task) => ((Task)task).Wait();

        internal static bool MoveAbsZ(object tips, object name, float position, int speed) => ((DriverManager.TipsComp)tips).MoveAbsZ((string)name, position, speed);

        internal static float GetXAxisOffsetVal(object param) => ((ChoiceByArrayMParamSH)param).xAxisOffsetVal;

        internal static float GetYAxisOffsetVal(object param) => ((ChoiceByArrayMParamSH)param).yAxisOffsetVal;

        internal static int GetChoiceAfterDelay(object param) => ((ChoiceByArrayMParamSH)param).choiceAfterDelay;

        /// <summary>
        /// Blocks the calling thread for the given milliseconds; 0 gives up the rest of the time
        /// slice, -1 waits forever, and other negative values throw ArgumentOutOfRangeException.
        /// </summary>
        internal static void Sleep(int milliseconds)
        {
            Thread.Sleep(milliseconds);
        }

        internal static object GetResource25()
        {
            return Properties.Resources.Text25();
        }

        /// <summary>
        /// Only valid on a task created but not yet started; a task from StartNew is already
        /// scheduled, and starting it again throws InvalidOperationException.
        /// </summary>
        internal static void StartTask(object task) => ((Task)task).Start();

        internal static object GetResource26()
        {
            return Properties.Resources.Text26();
        }

        /// <summary>
        /// Reads the Connected flag of any ComponentBase, so the same helper serves axes, grippers,
        /// tips or measures that derive from it.
        /// </summary>
        internal static bool IsComponentConnected(object component) => ((DriverLibrary.ComponentBase)component).Connected;

        internal static object GetResource27()
        {
            return Properties.Resources.Text27();
        }

        internal static object GetComponentName(object component) => ((DriverLibrary.ComponentBase)component).Name;

        internal static object GetResource28()
        {
            return Properties.Resources.Text28();
        }

        internal static object GetResource29()
        {
            return Properties.Resources.Text29();
        }

        /// <summary>
        /// Reads from UltrasonicMParam rather than ChoiceByArrayMParamSH; passing the other
        /// parameter type throws InvalidCastException.
        /// </summary>
        internal static float GetObjectCenterXVal(object param) => ((UltrasonicMParam)param).objectCenterXVal;

        internal static float GetObjectCenterYVal(object param) => ((UltrasonicMParam)param).objectCenterYVal;

        internal static float GetChannelPosOffsetX(object measure) => ((DriverLibrary.HXDistaneMeasure)measure).ChannelPosOffsetX;

        internal static float GetChannelPosOffsetY(object measure) => ((DriverLibrary.HXDistaneMeasure)measure).ChannelPosOffsetY;

        internal static object GetAxisZ(object axisSet) => ((DriverLibrary.AxisSet)axisSet).AxisZ;

        internal static int GetUltrasonicObjectType(object param) => ((UltrasonicMParam)param).ultrasonicObjectType;

        internal static object GetObjectDividePointXVal(object param) => ((UltrasonicMParam)param).objectDividePointXVal;

        internal static object GetObjectDividePointYVal(object param) => ((UltrasonicMParam)param).objectDividePointYVal;

        /// <summary>
        /// Reads the lattice name of UltrasonicMParam; GetLatticeName reads the field of the same
        /// name from ChoiceByArrayMParamSH, and the two are not interchangeable.
        /// </summary>
        internal static object GetUltrasonicLatticeName(object param) => ((UltrasonicMParam)param).latticeName;
    }
}
