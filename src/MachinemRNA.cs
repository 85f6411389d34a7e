/*
 * Adds one protected boolean flag to this partial MachineBase subclass.
 */
using Newtonsoft.Json;

namespace DriverLib.Engine
{
	public partial class MachinemRNA : MachineBase
	{
		/// <summary>
		/// Starts false unless set elsewhere; derived classes can read it.
		/// </summary>
		protected bool isXYMoveAsync;
	}
}
