/*
 * Holds eight values as bindable properties: X, Y and Z floats, a base Z, an integer arm id, and
 * three offsets. Each setter writes its backing field first and only then raises PropertyChanged,
 * so a handler that reads the property sees the new value. Every assignment notifies, even when
 * the value is unchanged, and no setter checks or limits its input.
 */
using System.ComponentModel;

namespace DriverLib.Engine
{
	public partial class PullAndPressMParam : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// default(float) is 0, the same value the other fields get without an initializer.
		/// </summary>
		private float xAxis = default(float);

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

		/// <summary>
		/// This is the only integer value here; the others are floats.
		/// </summary>
		private int arm;

		public int armId
		{
			get
			{
				return arm;
			}
			set
			{
				arm = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("armId"));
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

		private float basezAxis;

		public float basezAxisVal
		{
			get
			{
				return basezAxis;
			}
			set
			{
				basezAxis = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("basezAxisVal"));
				}
			}
		}

		private float pullOffsetX;

		public float pull_offset_x
		{
			get
			{
				return pullOffsetX;
			}
			set
			{
				pullOffsetX = value;
				if (this.PropertyChanged != null)
				{
					// Event names follow the snake_case property names, not the camelCase fields,
					// so renaming a property means updating its string too.
					this.PropertyChanged(this, new PropertyChangedEventArgs("pull_offset_x"));
				}
			}
		}

		private float pullOffsetY;

		public float pull_offset_y
		{
			get
			{
				return pullOffsetY;
			}
			set
			{
				pullOffsetY = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("pull_offset_y"));
				}
			}
		}

		private float pressOffsetZ;

		public float press_offset_z
		{
			get
			{
				return pressOffsetZ;
			}
			set
			{
				pressOffsetZ = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("press_offset_z"));
				}
			}
		}
	}
}
