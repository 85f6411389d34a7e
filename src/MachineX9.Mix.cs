/*
 * Rejects every mix request on this machine: the Mix override never performs a mix and always
 * returns a failed HxResult whose message includes the requested channel count.
 */
using DriverLibrary;
using System.Windows;
using DriverLib.Engine.Machine.X9.CombinedFunction;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Concurrent;
using System.Diagnostics.Contracts;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using DriverLib.Engine;
namespace DriverLib.Engine
{
    public partial class MachineX9 : MachineBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Mix(MixMParamSH param)
        {
            HxResult hr = new HxResult();
            // The message is the literal prefix, then param.ChannelCount, then the localized
            // "ChannelCountBeyond" text; a count of 12 gives the prefix, "12", then that text.
            hr.Information = "通道数" + param.ChannelCount.ToString() + LanguageService.Instance["ChannelCountBeyond"].ToString();
            // Fail is set whatever the parameters are, so callers must check Result.
            hr.Result = ResultType.Fail;
            return hr;
        }
    }
}
