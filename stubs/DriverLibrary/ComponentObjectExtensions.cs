// Stand-in for the maker's component object type: the position any component object (an axis or a
// tip) reports when a component hands it back untyped (TipsComp.GetComponent).
namespace DriverLibrary
{
    public static class ComponentObjectExtensions
    {
        extension(object component)
        {
            public float CurrentPos => component is HXAxis axis ? axis.Position : component is HXTip tip ? tip.Position : 0f;
        }
    }
}
