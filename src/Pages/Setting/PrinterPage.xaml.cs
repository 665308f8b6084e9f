/*
 * Lets the user pick a label printer. Each time the page appears it starts a Bluetooth search,
 * unless one is already running. The Zebra discoverer calls back through DiscoveryHandler, and the
 * callbacks move results and the end of the search into the view model on the dispatcher. While
 * the page is shown, an NFC tag read highlights the listed printer with the tag's address, or a
 * new entry for that address if the search has not found it.
 */
using Visitors.app.Models;
using Visitors.app.PrintStation;
using Zebra.Sdk.Printer.Discovery;

namespace Visitors.app.Pages.Setting;

public partial class PrinterPage : ContentPage, DiscoveryHandler
{
    private readonly PrinterViewModel _viewModel;
    private readonly IPrinterHelper _printerHelper = DependencyService.Get<IPrinterHelper>();
    private readonly INfcManager _nfcManager = DependencyService.Get<INfcManager>();

    public PrinterPage(PrinterViewModel viewModel)
    {
        InitializeComponent();
        _viewModel = viewModel;
        BindingContext = _viewModel;
        _viewModel.Page = this;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // While the page is shown, touching a printer's tag chooses it.
        if (_nfcManager.IsNfcAvailable())
            _nfcManager.TagScanned += OnTagScanned;
        // IsSelectingPrinter also acts as a guard: coming back to the page during a search neither
        // clears the list nor starts a second search.
        if (_viewModel.IsSelectingPrinter)
            return;
        _viewModel.IsSelectingPrinter = true;
        _viewModel.DiscoveredPrinterList.Clear();
        BluetoothDiscoverer.FindPrinters(null, this);
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        // Unsubscribes even when NFC was unavailable on appearing; removing a handler that was
        // never added does nothing.
        _nfcManager.TagScanned -= OnTagScanned;
    }

    /// <summary>
    /// A printer's tag holds its Bluetooth address; NfcManagerImplementation appends the screen
    /// that read it.
    /// </summary>
    private void OnTagScanned(object? sender, string payload)
    {
        // Strips one screen suffix: "00:11:22:33:44:55app_screen" gives "00:11:22:33:44:55", and a
        // payload with neither suffix is used as it is.
        var address = payload.EndsWith("launch_screen") ? payload[..^"launch_screen".Length]
            : payload.EndsWith("app_screen") ? payload[..^"app_screen".Length] : payload;
        Dispatcher.Dispatch(() =>
        {
            _viewModel.HighlightedPrinter = _viewModel.DiscoveredPrinterList.FirstOrDefault(p => p.Address == address)
                ?? new Printer { Id = address, Name = address, Address = address, Icon = "ic_bluetooth.png" };
        });
    }

    public void FoundPrinter(DiscoveredPrinter printer)
    {
        // Bluetooth printers are listed by friendly name, and others by address, with an icon that
        // matches the connection kind.
        Dispatcher.Dispatch(() => _viewModel.DiscoveredPrinterList.Add(new Printer
        {
            Id = printer.Address,
            Name = (printer as DiscoveredPrinterBluetooth)?.FriendlyName ?? printer.Address,
            Address = printer.Address,
            Icon = _printerHelper.IsBluetoothPrinter(printer) ? "ic_bluetooth.png" : "ic_usb.png"
        }));
    }

    public void DiscoveryFinished()
    {
        Dispatcher.Dispatch(() => _viewModel.IsSelectingPrinter = false);
    }

    public void DiscoveryError(string message)
    {
        Dispatcher.Dispatch(async () =>
        {
            _viewModel.IsSelectingPrinter = false;
            await DisplayAlert("Impresora", message, "Entiendo");
        });
    }
}
