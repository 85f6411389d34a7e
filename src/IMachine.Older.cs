/*
 * Declares a narrower IMachine contract: fan on/off and speed, floodlight, and homing.
 */
using DriverLib;

namespace DriverLib.Engine
{
    public interface IMachine
    {
        HxResult FFU(int status);
        HxResult FFUSpeed(int speed);
        HxResult Floodlight(int status,int id=1);
        HxResult Home(HomeMParam param);
    }
}
