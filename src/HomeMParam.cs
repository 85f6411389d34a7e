/*
 * Holds three float axis values as properties. Each setter stores the value and then raises
 * PropertyChanged with the property's name, so bound listeners see every assignment, even one that
 * repeats the current value.
 */
using System.ComponentModel;

namespace DriverLib.Engine
{
	public partial class HomeMParam : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		private float xAxis;

		public float xAxisVal
		{
			get
			{
				return xAxis;
			}
			set
			{
				xAxis = value;
				if (this.PropertyChanged != null)
				{
					// The string must match the property name, not the backing field, for
					// listeners to match it.
					this.PropertyChanged(this, new PropertyChangedEventArgs("xAxisVal"));
				}
			}
		}

		private float yAxis;

		public float yAxisVal
		{
			get
			{
				return yAxis;
			}
			set
			{
				yAxis = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("yAxisVal"));
				}
			}
		}

		private float zAxis;

		public float zAxisVal
		{
			get
			{
				return zAxis;
			}
			set
			{
				zAxis = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("zAxisVal"));
				}
			}
		}
	}
}
