/*
 * Event categories for tracing; None is the default, unset value.
 */
namespace Uninstall.Utilites.Tracing.Enum
{
    public enum EventCategory
    {
        None,
        Uninstall_SW
    }
}
