// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal enum LanguagesString
    {
        DriverLib_MachineT200_78edkpfa,
        DriverLib_MachineT200_BBXBWyUv,
        DriverLib_MachineT200_CWjOsmSV,
        DriverLib_MachineT200_E8nFxEde,
        DriverLib_MachineT200_EH2WfH3a,
        DriverLib_MachineT200_MIenkQgw,
        DriverLib_MachineT200_PBI5lh0A,
        DriverLib_MachineT200_SslntOne,
        DriverLib_MachineT200_Us7vlJTT,
        DriverLib_MachineT200_dA2SQTFX,
        DriverLib_MachineT200_gtOq17nE,
        DriverLib_MachineT200_j8qbMhfw,
        DriverLib_MachineT200_konpybi6,
        DriverLib_MachineT200_lGBpDLJn,
        DriverLib_MachineT200_p8gjk7ZM,
        DriverLib_MachineT200_xZkwiZQ3,
        DriverLib_MachineT200_ytjbtfpv,
    }
}
