/*
 * Stores one group of numeric settings (an arm number, several axis values, speed, acceleration,
 * deceleration, a delay and an enter speed) as bindable properties. Each setter writes its backing
 * field and then raises PropertyChanged with the property's name, so listeners hear about every
 * assignment, even when the value is unchanged. No setter checks ranges, signs or units.
 */
using System.ComponentModel;
namespace DriverLib.Engine
{
   /// <summary>
   /// Handlers run synchronously on the thread doing the assignment, before the setter returns, so
   /// a slow handler slows every write.
   /// </summary>
   public class SpitGumMParam : INotifyPropertyChanged
   {
      #region 喷胶参数
      //喷胶头号
      public int armId { get { return _armId; } set { _armId = value; if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("armId")); } }
      /// <summary>
      /// The event names the property, such as "armId", so bound views refresh; a renamed
      /// property needs its string changed too.
      /// </summary>
      private int _armId;
      //X
      public float xAxisVal { get { return _XAxisVal; } set { _XAxisVal = value; if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("xAxisVal")); } }
      /// <summary>
      /// Writing this field directly, rather than through xAxisVal, skips the change notification
      /// and leaves bound views stale.
      /// </summary>
      private float _XAxisVal;
      //Y
      public float yAxisVal { get { return _YAxisVal; } set { _YAxisVal = value; if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("yAxisVal")); } }
      private float _YAxisVal;
      //Z
      public float zAxisVal { get { return _ZAxisVal; } set { _ZAxisVal = value; if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("zAxisVal")); } }
      private float _ZAxisVal;
      //Z基体
      public float basezAxisVal { get { return _basezAxisVal; } set { _basezAxisVal = value; if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("basezAxisVal")); } }
      /// <summary>
      /// Kept apart from _ZAxisVal; setting one never updates or notifies the other.
      /// </summary>
      private float _basezAxisVal;
      //P
      public float pAxisVal { get { return _PAxisVal; } set { _PAxisVal = value; if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("pAxisVal")); } }
      private float _PAxisVal;
      //喷胶速度
      public float dispenseSpeed { get { return _dispenseSpeed; } set { _dispenseSpeed = value; if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("dispenseSpeed")); } }
      private float _dispenseSpeed;
      //喷胶加速度
      public float dispenseAcceleration { get { return _dispenseAcceleration; } set { _dispenseAcceleration = value; if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("dispenseAcceleration")); } }
      /// <summary>
      /// Stored as given with no sign check, so a negative or zero value passes straight through.
      /// </summary>
      private float _dispenseAcceleration;
      //喷胶减速度
      public float dispenseDeceleration { get { return _dispenseDeceleration; } set { _dispenseDeceleration = value; if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("dispenseDeceleration")); } }
      private float _dispenseDeceleration;
      //喷胶延迟
      public int spitGumDelay { get { return _spitGumDelay; } set { _spitGumDelay = value; if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("spitGumDelay")); } }
      /// <summary>
      /// An int, unlike the float speed fields, so fractional values can't be held here.
      /// </summary>
      private int _spitGumDelay;
      //喷胶进胶速度
      public float spitGumEnterSpeed { get { return _spitGumEnterSpeed; } set { _spitGumEnterSpeed = value; if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("spitGumEnterSpeed")); } }
      /// <summary>
      /// Any new setting needs the same pattern of a backing field plus a setter that raises
      /// PropertyChanged.
      /// </summary>
      private float _spitGumEnterSpeed;
      #endregion

      //PropertyChanged事件  
      public event PropertyChangedEventHandler PropertyChanged;
   }
}
