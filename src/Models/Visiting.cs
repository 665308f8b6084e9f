/*
 * Represents one visit for display, with bindable fields and a command that prints its stored
 * ticket text again. PrintableString and PrinterAddress are set from outside. PrintAgain uses them
 * to open a Bluetooth connection with the Zebra SDK and send the text as CPCL on a background
 * task, and it shows any error through DisplayAlert. A second background task in finally closes
 * the connection, so the connection is released whether sending worked or not.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Visitors.app.Pages;
using Visitors.app.Services;
using Zebra.Sdk.Comm;

namespace Visitors.app.Models
{
    public partial class Visiting : BaseViewModel
    {
        /// <summary>
        /// Set only by the second constructor, so it stays null when the parameterless constructor
        /// is used.
        /// </summary>
        private readonly IVisitService _visitService;

        [ObservableProperty]
        public string? _id;
        [ObservableProperty]
        public string? _department;
        [ObservableProperty]
        public string? _employee;
        [ObservableProperty]
        public string? _motive;
        [ObservableProperty]
        public string? _otherMotive;
        [ObservableProperty]
        public string? _visitor;
        [ObservableProperty]
        public string? _visitorSource;
        [ObservableProperty]
        public string? _checkinTime;
        [ObservableProperty]
        public string? _timeElapsed;
        /// <summary>
        /// The generated VisitorPhoto property holds an image for binding, unlike the string fields
        /// above it.
        /// </summary>
        [ObservableProperty]
        private ImageSource? _visitorPhoto;

        /// <summary>
        /// The command text is sent unchanged by PrintAgain, and PrinterAddress is the Bluetooth
        /// address used for the connection.
        /// </summary>
        public string? PrintableString { get; set; }
        public string? PrinterAddress { get; set; }

        public Visiting()
        {
        }

        public Visiting(IVisitService visitService)
        {
            _visitService = visitService;
        }

        [CommunityToolkit.Mvvm.Input.RelayCommand]
        public async Task PrintAgain()
        {
            // A null, empty or whitespace address skips all printer work and only shows an alert.
            if (!string.IsNullOrWhiteSpace(PrinterAddress))
            {
                // Declared outside the task so that finally can still close it when opening or
                // sending throws.
                Connection? connection = null;
                try
                {
                    // The blocking connect, open and send run on a worker task, and awaiting that
                    // task rethrows any exception into the catch below.
                    await Task.Factory.StartNew(() =>
                    {
                        connection = PrintStation.ConnectionCreator.CreateBluetoothConnection(PrinterAddress);

                        connection.Open();
                        var zebraPrinter = Zebra.Sdk.Printer.ZebraPrinterFactory.GetInstance(Zebra.Sdk.Printer.PrinterLanguage.CPCL, connection);
                        Zebra.Sdk.Printer.ZebraPrinterFactory.CreateLinkOsPrinter(zebraPrinter);
                        zebraPrinter.SendCommand(PrintableString);

                        // Blocks the worker thread for 500 ms before the task completes, so the
                        // close starts at least that long after the command was sent.
                        System.Threading.Thread.Sleep(500);
                    });
                }
                catch (Exception ex)
                {
                    await DisplayAlert("", ex.Message, "Entiendo");
                }
                finally
                {
                    await Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            // The close also runs on a worker thread, and a ConnectionException
                            // raised while closing is ignored so that it cannot escape finally.
                            connection?.Close();
                        }
                        catch (ConnectionException)
                        {
                            
                        }
                    });
                }

            }
            else
            {
                await DisplayAlert("", "Impresora no configurada", "Entiendo");
            }
        }
    }
}
