/*
 * Lists the button kinds, with None as zero, the default value.
 */
namespace Uninstall.Utilites
{
    
    public enum ButtonType
    {
        None=0,
        Guide,
        Buy,
        Upgrade,
    }
}
