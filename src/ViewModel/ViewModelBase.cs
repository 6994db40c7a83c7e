using System.Windows.Media;
using Uninstall.Model;
using Uninstall.Utilites;

namespace Uninstall.ViewModel
{
    /// <summary>
    /// Base of the screen view models: change notification plus the application resource lookups.
    /// </summary>
    public class ViewModelBase : ModelBase
    {
        protected static string GetResourceString(string key)
        {
            return LanguageTool.GetResourceString(key);
        }

        protected static ImageSource GetResourceImage(string key)
        {
            return LanguageTool.GetResourceImage(key);
        }

        protected static Brush GetResourceBrush(string key)
        {
            return LanguageTool.GetResourceBrush(key);
        }
    }
}
