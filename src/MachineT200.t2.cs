using System.Runtime.CompilerServices;

namespace DriverLib.Engine
{
    // Own members of MachineT200 that its pieces call and no piece declares.
    public partial class MachineT200
    {
        // Hidden runtime calls made by the constructors (MachineT200.8): they do nothing here.
        [MethodImpl(MethodImplOptions.NoInlining)] private static void CPLHCPh6qgT6AnlFwJYj() { }
        [MethodImpl(MethodImplOptions.NoInlining)] private static void xa0rmdh6sBTOaq3oKpqE() { }
    }
}
