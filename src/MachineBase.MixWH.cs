/*
 * Stores a non-null mix parameter in Para and runs the parameterless Mix, or returns a failure
 * result when the parameter is null.
 */
using DriverLibrary;
using System;
using System.Runtime.CompilerServices;

namespace DriverLib.Engine
{
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {
        #region 混液 逻辑
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult Mix(MixMParamWH param)
        {
            // With a null param, param?.ToString() gives null, so the message is only the
            // looked-up text.
            HxResult result = new HxResult() { Information = LanguageHelper.QueryString("Dll_AbnormalCammand") + param?.ToString(), Result = ResultType.Fail };
            if (param == null) return result;
            // Para is assigned before Mix() runs.
            Para = param;
            return Mix();
        }
        #endregion

    }
}
