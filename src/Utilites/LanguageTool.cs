/*
 * Looks up application resources by key and swaps the merged language dictionary. LoadResource
 * picks a language code from the UI culture, or from an explicit argument, and stores it in
 * Language. It also sets the tracing locale and replaces the language dictionary already merged
 * into the application resources. The typed getters all go through GetResourceObject, so any key
 * not found as the expected type yields null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Uninstall.Utilites.Tracing;

namespace Uninstall.Utilites
{
    internal class LanguageTool
    {
        #region getter/setter
        static object _lockInit = new object();

        public static string Language { get; private set; }

        static LanguageTool _instance;

        private LanguageTool() { }

        public static LanguageTool Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_lockInit)
                    {
                        if (_instance == null)
                        {
                            _instance = new LanguageTool();
                        }
                    }
                }
                return _instance;
            }
        }
        #endregion

        #region Language
        /// <summary>
        /// A null or empty key returns null without a lookup. Otherwise TryFindResource searches
        /// the application resources and returns null for a missing key instead of throwing.
        /// </summary>
        public static object GetResourceObject(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return null;
            }
            return Application.Current.TryFindResource(key);
        }

        /// <summary>
        /// Converts whatever resource was found with ToString. A missing key gives null, not an
        /// empty string.
        /// </summary>
        public static string GetResourceString(string key)
        {
            return GetResourceObject(key)?.ToString();
        }

        /// <summary>
        /// The "as" cast returns null when the key is missing or holds something other than an
        /// ImageSource.
        /// </summary>
        public static System.Windows.Media.ImageSource GetResourceImage(string key)
        {
            return GetResourceObject(key) as System.Windows.Media.ImageSource;
        }

        public static System.Windows.Media.Brush GetResourceBrush(string key)
        {
            return GetResourceObject(key) as System.Windows.Media.Brush;
        }

        /// <summary>
        /// The language comes from the UI culture unless lan is non-empty, in which case lan wins.
        /// For example, culture "fr-CA" gives "fr", but a bare "fr" has no dash, does not match,
        /// and stays "en".
        /// </summary>
        public void LoadResource(string lan="")
        {
            var defaultLan = "en";
            var currentLan = System.Threading.Thread.CurrentThread.CurrentUICulture;
            // The checks below use Contains on the lowered name, so a code is matched anywhere in
            // the name as long as it is followed by a dash. Any culture not listed falls back to
            // "en".
            string cultureName = currentLan.Name.ToLower();
            if (currentLan != null)
            {
                if (cultureName.Contains("fr-"))
                {
                    defaultLan = "fr";
                }
                else if (cultureName.Contains("es-"))
                {
                    defaultLan = "es";
                }
                else if (cultureName.Contains("de-"))
                {
                    defaultLan = "de";
                }
                else if (cultureName.Contains("ar-"))
                {
                    defaultLan = "ar";
                }
                else if (cultureName.Contains("ja-"))
                {
                    defaultLan = "ja";
                }
                else if(cultureName.Contains("it-"))
                {
                    defaultLan = "it";
                }
                else if (cultureName.Contains("pt-"))
                {
                    // Portuguese maps to the "br" dictionary, traced as pt-PT. An explicit "pt"
                    // has no file of its own, so the dictionary falls back below.
                    defaultLan = "br";
                }
            }

            // Keeps the culture-based choice so the catch below can fall back to it if the
            // explicitly requested dictionary fails to load.
            string detectedLan = defaultLan;

            if (!string.IsNullOrEmpty(lan))
            {
                defaultLan = lan;
            }
            // Language holds the requested code even when the load falls back to the detected one.
            // That stored code is what QuestionMainViewModel submits as "lang".
            Language = defaultLan;
            // Maps the short code to the locale sent with tracing. Both "br" and "pt" map to
            // pt-PT, and any unknown code maps to en-US.
            switch (defaultLan)
            {
                case "ar":
                    TracingUserAction.Instance.CurrentLanguage = "ar-AR";
                    break;
                case "de":
                    TracingUserAction.Instance.CurrentLanguage = "de-DE";
                    break;
                case "es":
                    TracingUserAction.Instance.CurrentLanguage = "es-MX";
                    break;
                case "fr":
                    TracingUserAction.Instance.CurrentLanguage = "fr-FR";
                    break;
                case "ja":
                    TracingUserAction.Instance.CurrentLanguage = "ja-JP";
                    break;
                case "it":
                    TracingUserAction.Instance.CurrentLanguage = "it-IT";
                    break;
                case "br":
                case "pt":
                    TracingUserAction.Instance.CurrentLanguage = "pt-PT";
                    break;
                default:
                    TracingUserAction.Instance.CurrentLanguage = "en-US";
                    break;
            }
            
            ResourceDictionary newDictionary = new ResourceDictionary();
            try
            {
                // Setting Source loads the XAML at once, so a missing file for the code throws
                // here. That is what sends control to the fallback.
                newDictionary.Source = new Uri(@"/Resource/Language/Language." + defaultLan + ".xaml", UriKind.Relative);
            }
            catch (Exception)
            {
                newDictionary.Source = new Uri(@"/Resource/Language/Language." + detectedLan + ".xaml", UriKind.Relative);
            }

            var dictionary = Application.Current.Resources;
            ResourceDictionary oldDictionary = null;

            // Searches every merged dictionary, so if more than one has a language path, the last
            // one found is replaced.
            foreach (ResourceDictionary merged in dictionary.MergedDictionaries)
            {
                if (merged.Source.ToString().Contains(@"/Resource/Language/Language."))
                {
                    oldDictionary = merged;
                }
            }

            // The new dictionary is added only in place of an existing language dictionary. If
            // none is merged yet, nothing is loaded. Adding it at the end makes its keys override
            // those in earlier merged dictionaries.
            if (oldDictionary != null)
            {
                dictionary.MergedDictionaries.Remove(oldDictionary);
                dictionary.MergedDictionaries.Add(newDictionary);
            }
        }
        #endregion
    }
}
