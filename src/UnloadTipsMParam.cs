/*
 * Holds the settings for unloading tips as one bindable object: X, Y and Z feed values, a base Z
 * value, an arm ID, a pull-tip flag and X, Y and Z pull offsets. Every setter stores the new value
 * and then raises PropertyChanged through OnPropertyChanged, so bound views or other listeners
 * learn of each change. No setter compares against the old value, so assigning an unchanged value
 * still raises the event.
 */
namespace DriverLib.Engine
{
	using Newtonsoft.Json;
	using System.ComponentModel;
	using System.Runtime.CompilerServices;

	public partial class UnloadTipsMParam : INotifyPropertyChanged
	{
		/// <summary>
		/// The null-conditional invoke makes raising the event with no subscribers do nothing
		/// instead of throwing.
		/// </summary>
		private void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		private float xAxisValue;

		private float yAxisValue;

		private int armIdValue;

		private float zAxisValue;

		private float basezAxisValue;

		private bool isPullTipValue;

		private float pullOffsetX;

		private float pullOffsetY;

		private float pullOffsetZ;

		//
		// Summary:
		//     Occurs when a property value changes.
		public event PropertyChangedEventHandler PropertyChanged;

		//
		// Summary:
		//     X方向进给长度
		public float xAxisVal
		{
			get
			{
				return xAxisValue;
			}
			set
			{
				xAxisValue = value;
				// The name passed must match the property name exactly, or bound listeners will
				// not refresh this value.
				OnPropertyChanged("xAxisVal");
			}
		}

		//
		// Summary:
		//     Y方向进给长度
		public float yAxisVal
		{
			get
			{
				return yAxisValue;
			}
			set
			{
				yAxisValue = value;
				OnPropertyChanged(S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(13468));
			}
		}

		//
		// Summary:
		//     轴套ID
		public int armId
		{
			get
			{
				return armIdValue;
			}
			set
			{
				armIdValue = value;
				OnPropertyChanged(S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(13488));
			}
		}

		//
		// Summary:
		//     Z方向进给高度
		public float zAxisVal
		{
			get
			{
				return zAxisValue;
			}
			set
			{
				zAxisValue = value;
				OnPropertyChanged(S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(13502));
			}
		}

		//
		// Summary:
		//     Z方向进给高度
		public float basezAxisVal
		{
			get
			{
				return basezAxisValue;
			}
			set
			{
				// basezAxisVal has the same summary as zAxisVal but its own backing field, so
				// setting one leaves the other unchanged.
				basezAxisValue = value;
				OnPropertyChanged(S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(14968));
			}
		}

		//
		// Summary:
		//     是否拔枪头
		public bool isPullTip
		{
			get
			{
				return isPullTipValue;
			}
			set
			{
				isPullTipValue = value;
				OnPropertyChanged(S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(20294));
			}
		}

		//
		// Summary:
		//     X拔枪头偏移
		public float pull_offset_x
		{
			get
			{
				return pullOffsetX;
			}
			set
			{
				pullOffsetX = value;
				OnPropertyChanged(S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(18626));
			}
		}

		//
		// Summary:
		//     Y拔枪头偏移
		public float pull_offset_y
		{
			get
			{
				return pullOffsetY;
			}
			set
			{
				// As in every setter here, the field is written before the event fires, so a
				// handler that reads pull_offset_y sees the new value.
				pullOffsetY = value;
				OnPropertyChanged(S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(18658));
			}
		}

		//
		// Summary:
		//     Z拔枪头偏移
		public float pull_offset_z
		{
			get
			{
				return pullOffsetZ;
			}
			set
			{
				pullOffsetZ = value;
				OnPropertyChanged(S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(20316));
			}
		}
	}
}
