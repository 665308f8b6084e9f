using ZXing.Net.Maui;

namespace Visitors.app.Pages.Visitor;

/// <summary>
/// Reads one barcode with the camera; ModalDismissedTask gives its text, or null when the page is
/// closed without a read.
/// </summary>
public partial class ScanPage : ContentPage
{
    private readonly TaskCompletionSource<string?> _dismissed = new();

    public ScanPage()
    {
        InitializeComponent();
    }

    public Task<string?> ModalDismissedTask => _dismissed.Task;

    private void OnBarcodesDetected(object? sender, BarcodeDetectionEventArgs e)
    {
        var value = e.Results.FirstOrDefault()?.Value;
        if (value != null)
            Dispatcher.Dispatch(async () => await Close(value));
    }

    private async void Cancel_Clicked(object sender, EventArgs e)
    {
        await Close(null);
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        _dismissed.TrySetResult(null);
    }

    private async Task Close(string? value)
    {
        barcodeReader.IsDetecting = false;
        if (_dismissed.TrySetResult(value))
            await Navigation.PopModalAsync();
    }
}
