/*
 * Holds one set of load parameters: X and Y position, arm, load mode, channel count, per-channel
 * ids and Z values, and a base Z value. Each setter stores the value in its backing field first
 * and then raises PropertyChanged with the property's own name, so any listener that reads the
 * property sees the new value. There is no equality check, so assigning the same value again still
 * raises the event.
 */
using System.ComponentModel;

namespace DriverLib.Engine
{
    public partial class LoadTipsMParamWH : INotifyPropertyChanged
    {
        #region 变量
        private float _xAxis;
        private float _yAxis;
        private int _armId;
        private int _loadModel;
        private int _channelCount;
        /// <summary>
        /// Array fields are held by reference, so writing an element inside channelId or zAxisVal
        /// raises no event; only assigning a whole new array does.
        /// </summary>
        private int[] _channelId;
        private float[] _zAxisVal;
        private float _basezAxisVal;
        #endregion

        #region 属性访问器

        /// <summary>
        /// Setters invoke this through a null-conditional call, so with no subscribers they only
        /// store the value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public float xAxisVal
        {
            get => _xAxis; set
            {
                _xAxis = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(xAxisVal)));
            }
        }
        public float yAxisVal
        {
            get => _yAxis; set
            {
                _yAxis = value; PropertyChanged?.Invoke(
                    this, new PropertyChangedEventArgs(nameof(yAxisVal)));
            }
        }
        public int armId
        {
            get => _armId; set
            {
                _armId = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(armId)));
            }
        }
        public int loadModel
        {
            get => _loadModel;
            set
            {
                _loadModel = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(loadModel)));
            }
        }
        /// <summary>
        /// This value is stored on its own; nothing here checks it against the lengths of channelId
        /// or zAxisVal.
        /// </summary>
        public int channelCount
        {
            get => _channelCount;
            set
            {
                _channelCount = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(channelCount)));
            }
        }
        public int[] channelId
        {
            get => _channelId;
            set
            {
                _channelId = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(channelId)));
            }
        }
        public float[] zAxisVal
        {
            get => _zAxisVal; set
            {
                _zAxisVal = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(zAxisVal)));
            }
        }
        public float basezAxisVal
        {
            get => _basezAxisVal; set
            {
                _basezAxisVal = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(basezAxisVal)));
            }
        }
        #endregion
    }
}
