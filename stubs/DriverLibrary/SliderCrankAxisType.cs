// Stand-in for the maker's DriverLibrary.SliderCrankAxisType: how an XY module converts slider-crank lengths.
namespace DriverLibrary
{
    public enum SliderCrankAxisType
    {
        LengthlEnable,
        LengthlDisable,
    }
}
