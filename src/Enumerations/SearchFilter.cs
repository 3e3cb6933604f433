/*
 * Search filter choices; SearchFilterToBooleanConverter turns its parameter into these int values.
 */
namespace Renbevel.Mobile.Enumerations
{
    public enum SearchFilter
    {
        Any = 0,
        OnSite = 1,
        Store = 2
    }
}
