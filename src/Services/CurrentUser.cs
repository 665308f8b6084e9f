using System.Text.Json;
using Visitors.app.Models;

namespace Visitors.app.Services;

/// <summary>
/// The logged-in user and the chosen printer, as stored in Preferences.
/// </summary>
public static class CurrentUser
{
    public static User Get()
    {
        var json = Preferences.Default.Get("currentUser", "");
        return string.IsNullOrEmpty(json) ? User.InitDefault() : JsonSerializer.Deserialize<User>(json) ?? User.InitDefault();
    }

    /// <summary>
    /// Null until a printer has been chosen.
    /// </summary>
    public static CurrentPrinter? GetPrinter()
    {
        var json = Preferences.Default.Get("currentPrinter", "");
        return string.IsNullOrEmpty(json) ? null : JsonSerializer.Deserialize<CurrentPrinter>(json);
    }

    public static void SetPrinter(CurrentPrinter printer)
    {
        Preferences.Default.Set("currentPrinter", JsonSerializer.Serialize(printer));
    }
}
