/*
 * Reports the machine's on/off device states by reading named digital signals through the axes
 * component held in _axesComp. Each boolean getter starts from false, reads one named signal into
 * that local when the component is present, and returns it, so a missing component reads as off.
 */
namespace DriverLib.Engine
{
	using System.Runtime.CompilerServices;
	public partial class MachineX9 : DriverLib.Engine.MachineBase
	{
		public override bool FloodlightStatus
		{
			// NoInlining keeps each getter a real call rather than letting the JIT fold its body
			// into the caller.
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				bool state = false;
				// Copying the field into a local means the null check and the read use the same
				// reference even if the field changes between them.
				DriverManager.AxesComp axesComp = this._axesComp;
				if (axesComp != null)
				{
					axesComp.GetDO("X9PIO_DI07", ref state, false);
				}
				return state;
			}
		}

		public override bool SterilizingLampStatus
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				bool state = false;
				DriverManager.AxesComp axesComp = this._axesComp;
				if (axesComp != null)
				{
					axesComp.GetDO("X9PIO_DI00", ref state, false);
				}
				return state;
			}
		}

		public override bool SterilizingLamp2Status
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				bool state = false;
				DriverManager.AxesComp axesComp = this._axesComp;
				if (axesComp != null)
				{
					axesComp.GetDO("X9PIO_DI00", ref state, false);
				}
				return state;
			}
		}

		public override bool FFUStatus
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				bool state = false;
				DriverManager.AxesComp axesComp = this._axesComp;
				if (axesComp != null)
				{
					axesComp.GetDO("X9PIO_DI08", ref state, false);
				}
				return state;
			}
		}

		public override bool FFUAlarmStatus
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				bool state = false;
				DriverManager.AxesComp axesComp = this._axesComp;
				if (axesComp != null)
				{
					axesComp.GetDO("X9PIO_RequestDI01", ref state, false);
				}
				return state;
			}
		}

		public override int FFUSpeedValue
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 0;
			}
		}
	}
}
