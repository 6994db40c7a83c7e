/*
 * Opens a URL or file with the shell through Process.Start. It does nothing for a null or empty
 * string and discards any error from the start.
 */
using System;
using System.Diagnostics;

namespace Uninstall.Utilites
{
    public   class URLTool
    {
        public static void OpenUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return ;
            }
            try
            {
                Process.Start(url);
            }
            catch (Exception exp)
            {
            }
        }
    }
}
