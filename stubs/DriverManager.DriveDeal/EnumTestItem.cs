// Stand-in for the maker's DriverManager.DriveDeal.EnumTestItem: the test items of a product check.
namespace DriverManager.DriveDeal
{
    public enum EnumTestItem { ProductScan }
}
