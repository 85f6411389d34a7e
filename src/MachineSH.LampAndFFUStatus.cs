/*
 * Reports the state of the light, lamp and FFU fan outputs by reading digital output channels
 * through _axesComp, using channel numbers from DOConfigHelper. Each boolean getter reads one
 * channel on demand, with no caching or shared state between the properties, and returns false
 * when _axesComp is null.
 */
namespace DriverLib.Engine
{
	
	/// <summary>
	/// 矩阵华驱动
	/// </summary>
	public partial class MachineSH : MachineBase
	{
	    /// <summary>
	    /// 补光状态
	    /// </summary>
	    public override bool FloodlightStatus
	    {
	        get
	        {
	            // The value starts as false, so a missing axes component reads as "off" rather
	            // than throwing.
	            bool status = false;
	            if(_axesComp != null)
	            {
	                // GetDO writes the channel state into status by reference, and its return
	                // value is discarded.
	                _axesComp.GetDO(DOConfigHelper.FloodlightDO, ref status, false);
	            }
	            return status;
	        }
	    }
	    
	    /// <summary>
	    /// [杀菌灯IO输出 ]
	    /// </summary>
	    public override bool SterilizingLampStatus
	    {
	        get
	        {
	            bool status = false;
	            if(_axesComp != null)
	            {
	                _axesComp.GetDO(DOConfigHelper.SterilizingLampDO, ref status, false);
	            }
	            return status;
	        }
	    }
	    
	    /// <summary>
	    /// [杀菌灯IO输出 ]
	    /// </summary>
	    public override bool SterilizingLamp2Status
	    {
	        get
	        {
	            bool status = false;
	            if(_axesComp != null)
	            {
	                _axesComp.GetDO(DOConfigHelper.SterilizingLamp2DO, ref status, false);
	            }
	            return status;
	        }
	    }
	    
	    /// <summary>
	    /// ffu风机输出
	    /// </summary>
	    public override bool FFUStatus
	    {
	        get
	        {
	            bool status = false;
	            if(_axesComp != null)
	            {
	                _axesComp.GetDO(DOConfigHelper.FFUDO, ref status, false);
	            }
	            return status;
	        }
	    }
	    
	    /// <summary>
	    /// ffu告警状态
	    /// </summary>
	    public override bool FFUAlarmStatus
	    {
	        get
	        {
	            bool status = false;
	            if(_axesComp != null)
	            {
	                // The alarm flag is read through the same GetDO path as the outputs, using the
	                // FfuAlarm channel.
	                _axesComp.GetDO(DOConfigHelper.FfuAlarm, ref status, false);
	            }
	            return status;
	        }
	    }
	    
	    /// <summary>
	    /// ffu转速
	    /// </summary>
	    public override int FFUSpeedValue
	    {
	        get
	        {
	            // No hardware read is made, so the speed is reported as 0 whether or not the fan
	            // output is on.
	            return 0;
	        }
	    }
	}
}
