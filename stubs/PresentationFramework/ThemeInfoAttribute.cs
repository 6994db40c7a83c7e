// Stand-in for WPF's PresentationFramework, which Mono does not have. Uninstall.exe carries
// [assembly: ThemeInfo(...)]; when a test reaches an internal class, Mono reads the assembly's
// attributes to find InternalsVisibleTo and aborts if one of them cannot be resolved. This stub
// holds only the two types that attribute names. It is copied beside the tests, never shipped.
namespace System.Windows
{
    public enum ResourceDictionaryLocation
    {
        None,
        SourceAssembly,
        ExternalAssembly
    }

    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ThemeInfoAttribute : Attribute
    {
        public ThemeInfoAttribute(ResourceDictionaryLocation themeDictionaryLocation, ResourceDictionaryLocation genericDictionaryLocation)
        {
        }
    }
}
