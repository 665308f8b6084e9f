using Android.Content;
using Android.Nfc;
using Android.OS;
using Android.Runtime;
using AndroidHost;
using Microsoft.AspNetCore.Builder;
using Visitors.app;
using Visitors.app.Pages.Account;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Visitors.Tests;

/// <summary>
/// A device for one test: the API stand-in with fresh data on its own port, two printers in reach,
/// and the app started as the launcher starts it.
/// </summary>
public sealed class Device : IAsyncDisposable
{
    public const string PrinterA = "AC:3F:A4:00:00:01", PrinterB = "AC:3F:A4:00:00:02";
    private static int _port = 5180;
    private readonly string _folder = Directory.CreateTempSubdirectory("visitors-").FullName;
    private WebApplication _api = null!;

    public MainActivity Activity { get; private set; } = null!;

    public static async Task<Device> Start()
    {
        var device = new Device();
        var url = $"http://127.0.0.1:{Interlocked.Increment(ref _port)}";
        device._api = VisitorsApi.ApiServer.Create(["--urls", url, "--Logging:LogLevel:Default=Warning"]);
        await device._api.StartAsync();
        Environment.SetEnvironmentVariable("VISITORS_API_URL", url);
        Environment.SetEnvironmentVariable("VISITORS_PREFERENCES", Path.Combine(device._folder, "preferences.json"));
        Environment.SetEnvironmentVariable("ZEBRA_SPOOL_DIR", device._folder);
        Environment.SetEnvironmentVariable("ZEBRA_PRINTERS", $"{PrinterA}=Recepción;{PrinterB}=Portería");
        device.Launch();
        return device;
    }

    /// <summary>Starts the app again, as Android does when its icon is touched.</summary>
    public void Launch()
    {
        new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer).OnCreate();
        Activity = new MainActivity { Intent = new Intent(Intent.ActionMain) };
        Activity.PerformCreate(null);
    }

    public async Task LogIn(string user = "recepcion", string password = "clave123")
    {
        var login = await Shown<LoginPage>();
        var viewModel = (LoginViewModel)login.BindingContext;
        viewModel.UserName = user;
        viewModel.Password = password;
        await viewModel.LoginCommand.ExecuteAsync(null);
    }

    public async Task<T> GoTo<T>() where T : Page
    {
        await Shell.Current.GoToAsync("//" + typeof(T).Name);
        return await Shown<T>();
    }

    /// <summary>The page on screen once it is a T.</summary>
    public async Task<T> Shown<T>() where T : Page
    {
        await Until(() => Screen.CurrentPage is T);
        return (T)Screen.CurrentPage!;
    }

    /// <summary>The next alert shown.</summary>
    public static async Task<string> Alert()
    {
        string? alert = null;
        await Until(() => Screen.Alerts.TryDequeue(out alert));
        return alert!;
    }

    /// <summary>Taps the index-th image button of the page.</summary>
    public static void Tap(Page page, int index)
    {
        ((IButton)page.GetVisualTreeDescendants().OfType<ImageButton>().ElementAt(index)).Clicked();
    }

    /// <summary>Picks, in the list of the page on screen, the row that shows the text.</summary>
    public static async Task Pick(string text)
    {
        var list = Screen.CurrentPage!.GetVisualTreeDescendants().OfType<CollectionView>().Single();
        object? row = null;
        await Until(() => (row = list.ItemsSource?.Cast<object>().FirstOrDefault(r => ((dynamic)r).Name == text)) != null);
        list.SelectedItem = row;
    }

    /// <summary>Touches the device to a printer's NFC tag.</summary>
    public void TouchTag(string address)
    {
        var record = NdefRecord.CreateMime("text/plain", System.Text.Encoding.UTF8.GetBytes(address));
        Activity.PerformNewIntent(new Intent(NfcAdapter.ActionNdefDiscovered)
            .PutExtra(NfcAdapter.ExtraNdefMessages, new IParcelable[] { new NdefMessage([record]) }));
    }

    /// <summary>Takes the API stand-in off the network, as when the network is down.</summary>
    public Task StopApi() => _api.StopAsync();

    public string Spool(string address)
    {
        var file = Path.Combine(_folder, address.Replace(':', '_') + ".prn");
        return File.Exists(file) ? File.ReadAllText(file) : "";
    }

    public static async Task Until(Func<bool> condition)
    {
        for (var i = 0; i < 200; i++)
        {
            if (condition())
                return;
            await Task.Delay(50);
        }
        Assert.Fail("timed out");
    }

    public async ValueTask DisposeAsync()
    {
        Screen.Input.CompleteAdding();
        await _api.DisposeAsync();
        Directory.Delete(_folder, true);
    }
}
