/*
 * Holds one set of obstacle parameters, including a name, an integer type, a center point, X and Y
 * divide-point arrays, grid counts and four A1 distances, and reports each change through
 * INotifyPropertyChanged. Every property reads and writes one private backing field; its setter
 * stores the value and then raises PropertyChanged with that property's name when at least one
 * handler is attached. No setter validates its input or compares it with the old value. The
 * constructor assigns the defaults through these same setters.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DriverLib.Engine
{
    public partial class UltrasonicMParam : INotifyPropertyChanged
    {
        /// <summary>
        /// Stays null until a handler subscribes; every setter tests it so that no event-args
        /// object is built when nobody is listening.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 机器人特征参数名称
        /// </summary>
        public string latticeName
        {
            get => _latticeName;
            set
            {
                // The field is written before any check, so the new value is kept whether or not a
                // handler exists, and a handler that reads the property during the event sees the
                // new value.
                _latticeName = value;
                // Despite its name, this flag only records whether any handler is attached; an
                // assignment of the same string still raises the event.
                bool did_changed = PropertyChanged != null;
                if (!did_changed)
                {
                    return;
                }
                // The null-conditional call skips the invocation if the last handler unsubscribes
                // between the check above and this line.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(latticeName)));
            }
        }

        /// <summary>
        /// 障碍物类型
        /// </summary>     
        public int ultrasonicObjectType
        {
            get => _ultrasonicObjectType;
            set
            {
                // Any int is accepted; nothing restricts the type code to known values.
                _ultrasonicObjectType = value;
                bool did_changed = PropertyChanged != null;
                if (!did_changed)
                {
                    return;
                }
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ultrasonicObjectType)));
            }

        }

        /// <summary>
        /// 障碍物心体坐 X
        /// </summary>
        public float objectCenterXVal
        {
            get => _objectCenterXVal;
            set
            {
                _objectCenterXVal = value;
                bool did_changed = PropertyChanged != null;
                if (!did_changed)
                {
                    return;
                }
                // Unlike most setters here, this one passes a string literal, so it must be
                // updated by hand if the property is renamed, or bound listeners will stop seeing
                // changes to it.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("objectCenterXVal"));
            }
        }

        /// <summary>
        /// 障碍物心体坐 Y
        /// </summary>
        public float objectCenterYVal
        {
            get => _objectCenterYVal;
            set
            {
                _objectCenterYVal = value;
                bool did_changed = PropertyChanged != null;
                if (!did_changed)
                {
                    return;
                }
                // Also a hand-written name that must stay equal to the property name.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("objectCenterYVal"));
            }
        }

        /// <summary>
        /// X 的分割点 (float 数组)
        /// </summary>
        public float[] objectDividePointXVal
        {
            get => _objectDividePointXVal;
            set
            {
                // Only the array reference is stored, so editing its elements in place changes the
                // stored data without raising PropertyChanged; assigning a new array is what
                // notifies listeners.
                _objectDividePointXVal = value;
                bool did_changed = PropertyChanged != null;
                if (!did_changed)
                {
                    return;
                }
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(objectDividePointXVal)));
            }
        }

        /// <summary>
        /// Y 的分割点 (float 数组)
        /// </summary>
        public float[] objectDividePointYVal
        {
            get => _objectDividePointYVal;
            set
            {
                // The same rule holds here: element edits are silent, and null is accepted as the
                // new reference.
                _objectDividePointYVal = value;
                bool did_changed = PropertyChanged != null;
                if (!did_changed)
                {
                    return;
                }
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(objectDividePointYVal)));
            }
        }

        /// <summary>
        /// X 轴网格数量
        /// </summary>    
        public float objectDivideRowCount
        {
            get => _objectDivideRowCount;
            set
            {
                // The count is stored as a float and is not rounded, so a value such as 2.5 is
                // kept exactly as given.
                _objectDivideRowCount = value;
                bool did_changed = PropertyChanged != null;
                if (!did_changed)
                {
                    return;
                }
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(objectDivideRowCount)));
            }
        }

        /// <summary>
        /// Y 轴网格数量
        /// </summary>
        public float objectDivideColumnCount
        {
            get => _objectDivideColumnCount;
            set
            {
                _objectDivideColumnCount = value;
                bool did_changed = PropertyChanged != null;
                if (!did_changed)
                {
                    return;
                }
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(objectDivideColumnCount)));
            }
        }

        /// <summary>
        /// A1 点到长边的分割距离
        /// </summary>
        public float objectDividePointA1ToWideVal
        {
            get => _objectDividePointA1ToWideVal;
            set
            {
                // None of the four distance setters checks the sign or range of its value.
                _objectDividePointA1ToWideVal = value;
                bool did_changed = PropertyChanged != null;
                if (!did_changed)
                {
                    return;
                }
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(objectDividePointA1ToWideVal)));
            }
        }

        /// <summary>
        /// A1 到短边的分割距离
        /// </summary>
        public float objectDividePointA1ToLongVal
        {
            get => _objectDividePointA1ToLongVal;
            set
            {
                _objectDividePointA1ToLongVal = value;
                bool did_changed = PropertyChanged != null;
                if (!did_changed)
                {
                    return;
                }
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(objectDividePointA1ToLongVal)));
            }
        }

        /// <summary>
        /// A1 到长边的距离
        /// </summary>
        public float objectDividePointA1ToA2Val
        {
            get => _objectDividePointA1ToA2Val;
            set
            {
                _objectDividePointA1ToA2Val = value;
                bool did_changed = PropertyChanged != null;
                if (!did_changed)
                {
                    return;
                }
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(objectDividePointA1ToA2Val)));
            }
        }

        /// <summary>
        /// A1 到短边的距离
        /// </summary>
        public float objectDividePointA1ToB1Val
        {
            get => _objectDividePointA1ToB1Val;
            set
            {
                _objectDividePointA1ToB1Val = value;
                bool did_changed = PropertyChanged != null;
                if (!did_changed)
                {
                    return;
                }
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(objectDividePointA1ToB1Val)));
            }
        }

        /// <summary>
        /// The fields below are changed only by the matching property setters in the code shown, so
        /// each write to them goes through the notification path.
        /// </summary>
        private string _latticeName;

        private int _ultrasonicObjectType;

        private float _objectCenterXVal;

        private float _objectCenterYVal;

        private float[] _objectDividePointXVal;

        private float[] _objectDividePointYVal;

        private float _objectDivideRowCount;

        private float _objectDivideColumnCount;

        private float _objectDividePointA1ToWideVal;

        private float _objectDividePointA1ToLongVal;

        private float _objectDividePointA1ToA2Val;

        private float _objectDividePointA1ToB1Val;

        /// <summary>
        /// Fills every field with a default so that the strings and arrays start out non-null.
        /// </summary>
        public UltrasonicMParam()
        {
            // The name starts as an empty string, not null.
            latticeName = "";
            // The type defaults to 1, while every numeric field below defaults to 0.
            ultrasonicObjectType = 1;
            objectCenterXVal = 0f;
            objectCenterYVal = 0f;
            // Zero-length arrays let code read Length on these properties at once, without a null
            // check, until a caller assigns null.
            objectDividePointXVal = new float[0];
            objectDividePointYVal = new float[0];
            objectDivideRowCount = 0f;
            objectDivideColumnCount = 0f;
            objectDividePointA1ToWideVal = 0f;
            objectDividePointA1ToLongVal = 0f;
            objectDividePointA1ToA2Val = 0f;
            objectDividePointA1ToB1Val = 0f;
        }
    }
}
