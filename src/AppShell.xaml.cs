using Visitors.app.Services;

namespace Visitors.app;

public partial class AppShell : Shell
{
    public AppShell()
    {
        InitializeComponent();
        // A user who logged in before opens on HomePage with the stored token.
        if (Preferences.Default.Get("isLogin", false))
        {
            IPlatformApplication.Current!.Services.GetRequiredService<TokenService>().SetToken(CurrentUser.Get().Token);
            CurrentItem = home;
        }
    }
}
