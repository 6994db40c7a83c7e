using System.Configuration;
using System.Reflection;
using System.Windows;
using Uninstall.Utilites;
using Uninstall.Utilites.HttpAPI;
using Uninstall.Utilites.Tracing;
using Uninstall.Utilites.Tracing.Enum;

[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

namespace Uninstall
{
    /// <summary>
    /// The start: language from the first argument or the UI culture, the settings from
    /// App.config, then the main window.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Sets up the language and reads every setting before the first trace event and before the
        /// window opens.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // With no argument an empty string is passed in.
            LanguageTool.Instance.LoadResource(e.Args.Length > 0 ? e.Args[0] : "");

            // A key missing from App.config reads as null here.
            var settings = ConfigurationManager.AppSettings;
            TracingService.TrackID = settings["TrackID"];
            TracingService.AppName = settings["AppName"];
            TracingService.Instance.SetParameters(Assembly.GetExecutingAssembly().GetName().Version.ToString(), settings["TraceVersion"], TracingService._appSource);
            ServiceAPI.Address = settings["ServiceAPI"];
            UninstallTool.Instance.Company = settings["Company"];
            UninstallTool.Instance.SoftwareName = settings["SoftwareName"];

            // Sent only after TrackID and the other settings above are set, so the launch event
            // uses the configured values.
            TracingService.Tracing(EventCategory.Uninstall_SW, EventAction.US_Launch_App, "");
            new MainWindow().Show();
        }
    }
}
