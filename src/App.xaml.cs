/*
 * Sets up the app at startup: it loads the XAML resources, forces the light theme, binds each
 * platform service interface to an Android class, and then shows the shell.
 */
using Visitors.app.Converter;
using Visitors.app.PrintStation;

namespace Visitors.app;

public partial class App : Application
{
    public App()
    {
        InitializeComponent();
        Application.Current.UserAppTheme = AppTheme.Light;
        // These are registered before AppShell is built, so pages created with it can resolve the
        // services through DependencyService.
        DependencyService.Register<INfcManager, Platforms.Android.NfcManagerImplementation>();
        DependencyService.Register<IPrinterHelper, Platforms.Android.PrinterHelperImplementation>();
        DependencyService.Register<IConnectionManager, Platforms.Android.ConnectionManagerImplementation>();
        DependencyService.Register<IPlatformHelper, Platforms.Android.PlatformHelperImplementation>();


        MainPage = new AppShell();
    }
}
