/*
 * Holds five values that raise change notifications: each setter writes its backing field and then
 * fires PropertyChanged with that property's name, so a listener reading the property in its
 * handler sees the new value.
 */
using System.ComponentModel;

namespace DriverLib.Engine
{
    public partial class LoadTipsMParam : INotifyPropertyChanged
    {
        /// <summary>
        /// This is null until something subscribes, so the setters use ?. and assignments made with
        /// no subscriber only store the value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private float _xAxisVal;

        public float xAxisVal
        {
            get { return _xAxisVal; }
            set
            {
                _xAxisVal = value;
                // This fires on every assignment, even when the value is unchanged, and the string
                // must match the property name exactly for name-keyed listeners to react.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("xAxisVal"));
            }
        }

        private float _yAxisVal;

        public float yAxisVal
        {
            get { return _yAxisVal; }
            set
            {
                _yAxisVal = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("yAxisVal"));
            }
        }

        private int _armId;

        public int armId
        {
            get { return _armId; }
            set
            {
                _armId = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("armId"));
            }
        }

        private float _zAxisVal;

        public float zAxisVal
        {
            get { return _zAxisVal; }
            set
            {
                _zAxisVal = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("zAxisVal"));
            }
        }

        private float _basezAxisVal;

        public float basezAxisVal
        {
            get { return _basezAxisVal; }
            set
            {
                _basezAxisVal = value;
                // The field is written before the event fires, as in the other setters, so a
                // handler reading basezAxisVal gets the new value.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("basezAxisVal"));
            }
        }
    }
}
