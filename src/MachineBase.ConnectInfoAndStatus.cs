/*
 * Builds a comma-joined connection summary from whichever hardware components are present, and
 * exposes the machine's state flags and UI status readings. GetConnectInfo appends each non-null
 * component's own connect info in a fixed order, then splits the result and removes duplicate
 * entries. The GlobalSpeed and IsMaintenanceMode setters both recompute DeviceBase.GlobalSpeed
 * from the stored speed and the mode flag, so they can be set in either order. The status getters
 * read a digital output from the axes component on some models and ask the support component on
 * the others. When the needed component is null, a getter returns false or 0.
 */
using DriverLibrary;
using DriverManager;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace DriverLib.Engine
{
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetConnectInfo()
        {
            // Each present component contributes its info followed by a comma, so a non-empty
            // result always ends with a comma.
            string connectInfo = "";
            if (_axesComp != null)
            {
                connectInfo += (_axesComp == null ? string.Empty : _axesComp.GetConnectInfo() + ",");
            }


            if (_tipsComp != null)
            {
                connectInfo += (_tipsComp == null ? string.Empty : _tipsComp.GetConnectInfo() + ",");
            }

            if (_tipsComp2 != null)
            {
                connectInfo += (_tipsComp2 == null ? string.Empty : _tipsComp2.GetConnectInfo() + ",");
            }

            if (_grippersComp != null)
            {
                connectInfo += (_grippersComp == null ? string.Empty : _grippersComp.GetConnectInfo() + ",");
            }

            if (_grippersComp2 != null)
            {
                connectInfo += (_grippersComp2 == null ? string.Empty : _grippersComp2.GetConnectInfo() + ",");
            }

            if (_distaneMeasuresComp != null)
            {
                connectInfo += (_distaneMeasuresComp == null ? string.Empty : _distaneMeasuresComp.GetConnectInfo() + ",");
            }

            if (_supportsComp != null)
            {
                connectInfo += (_supportsComp == null ? string.Empty : _supportsComp.GetConnectInfo() + ",");
            }

            // With no components present the string stays empty and is returned unchanged.
            // Otherwise the trailing comma makes Split yield an empty last entry, which Distinct
            // keeps once. For example, "A,B,A," splits to A, B, A and an empty entry, and joins
            // back as "A,B,".
            if (connectInfo.Length > 0)
            {
                string[] connectInfos = connectInfo.Split(',');
                return string.Join(",", connectInfos.Distinct());
            }
            return connectInfo;
        }

        /// <summary>
        /// 0 : stop
        /// 1 : running
        /// </summary>
        public bool IsRunning
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => isRunning;
        }

        public bool IsInitialize
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => isInitialize;
        }

        public bool IsHome
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => isHome;
        }

        public bool IsMaintenanceMode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return isMaintenanceMode;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isMaintenanceMode = value;

                // Only the effective device speed is scaled, and globalSpeed itself is left alone.
                // For example, with globalSpeed 50 the devices get 10 in maintenance mode, and
                // leaving the mode restores 50.
                DeviceBase.GlobalSpeed = isMaintenanceMode ? (globalSpeed * 0.2f) : globalSpeed;
            }
        }

        public float GlobalSpeed
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => globalSpeed;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Accepted range is (0, 100]. Values such as 0, -5 or 150 fall back to
                // globalSpeedDefault, while 100 is kept as given.
                if (value <= 0 || value > 100)
                {
                    globalSpeed = globalSpeedDefault;
                }
                else
                {
                    globalSpeed = value;
                    
                }

                // Same derivation as in the IsMaintenanceMode setter, so a speed change made
                // during maintenance mode is still scaled to 20%.
                DeviceBase.GlobalSpeed = isMaintenanceMode ? (globalSpeed * 0.2f) : globalSpeed;
            }
        }

        /// <summary>
        /// select the labware
        /// </summary>
        public string TeachLabwareName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => zDAal2xfCb;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => zDAal2xfCb = value;
        }


        /// <summary>
        /// Private setter: only this class can swap the dictionary instance, though callers holding
        /// the reference can still change its entries.
        /// </summary>
        public Dictionary<int, int> ReplacePlateNo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => jTkaRZlUo7;
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set => jTkaRZlUo7 = value;
        }

        public virtual float AnemographValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                float value = 0;
                // Reads channel 1 through a ref argument. If there is no support component, or the
                // call leaves the value untouched, 0 is reported.
                if (_supportsComp != null)
                {
                    _supportsComp.GetAnemograph(1, ref value);
                }

                return value;
            }
        } //for UI

        public virtual bool FloodlightStatus
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                bool value = false;

                // Lite_Choice and T200 read the named digital output through the axes component.
                // Every other model queries channel 1 of the support component.
                if (Model == ModelType.Lite_Choice || Model == ModelType.T200)
                {
                    if (_axesComp != null)
                    {
                        _axesComp.GetDO("g2925", ref value);
                    }
                }
                else
                {
                    if (_supportsComp != null)
                    {
                        _supportsComp.GetFloodlightStatus(1, ref value);
                    }
                }

                return value;
            }
        } //for UI

        /// <summary>
        /// define the sterilizing lamp close/open output
        /// </summary>
        public virtual bool SterilizingLampStatus
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                bool value = false;

                // Lite_Choice has no lamp reading here and always reports false. T200 reads an
                // axes digital output, and other models read support channel 1.
                if (Model == ModelType.Lite_Choice)
                {
                    value = false;
                }
                else if (Model == ModelType.T200)
                {
                    if (_axesComp != null)
                    {
                        _axesComp.GetDO("g2949", ref value);
                    }
                }
                else
                {
                    if (_supportsComp != null)
                    {
                        _supportsComp.GetSterilizingLampStatus(1, ref value);
                    }
                }

                return value;
            }
        } //for UI get status output

        public virtual bool SterilizingLamp2Status
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                bool value = false;
                if (Model == ModelType.Lite_Choice)
                {
                    value = false;
                }
                else if (Model == ModelType.T200)
                {
                    if (_axesComp != null)
                    {
                        _axesComp.GetDO("g2949", ref value);
                    }
                }
                else
                {
                    if (_supportsComp != null)
                    {
                        _supportsComp.GetSterilizingLampStatus(2, ref value);
                    }
                }

                return value;
            }
        } //for UI get status output

        public virtual bool FFUStatus
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                bool value = false;

                // Same model split as FloodlightStatus, but with a different output name for the
                // axes path.
                if (Model == ModelType.Lite_Choice || Model == ModelType.T200)
                {
                    if (_axesComp != null)
                    {
                        _axesComp.GetDO("g2984", ref value);
                    }
                }
                else
                {
                    if (_supportsComp != null)
                    {
                        _supportsComp.GetFFUStatus(1, ref value);
                    }
                }

                return value;
            }
        } //for UI

        public virtual bool FFUAlarmStatus
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                bool value = false;
                // Unlike FFUStatus, the alarm is read from the support component on every model.
                // It therefore stays false whenever _supportsComp is null, including on models
                // that read FFUStatus from the axes component.
                if (_supportsComp != null)
                {
                    _supportsComp.GetFFUAlarmStatus(1, ref value);
                }

                return value;
            }
        } //for UI

        public virtual int FFUSpeedValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                int value = 0;
                // Lite_Choice and T200 report a fixed speed of 0. Other models read channel 1 from
                // the support component, and 0 is also returned when that component is absent.
                if (Model == ModelType.Lite_Choice || Model == ModelType.T200)
                {
                    value = 0;
                }
                else
                {
                    if (_supportsComp != null)
                    {
                        _supportsComp.GetFFUSpeed(1, ref value);
                    }
                }

                return value;
            }


        } //for UI
    }



}
