using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Visitors.app.Models;
using Visitors.app.Services;

namespace Visitors.app.Pages.Setting;

public partial class PrinterViewModel : BaseViewModel
{
    /// <summary>
    /// Replacing the list notifies the screen; adding or removing printers notifies through the
    /// collection.
    /// </summary>
    [ObservableProperty]
    public ObservableCollection<Printer> _discoveredPrinterList = [];
    [ObservableProperty]
    Printer _highlightedPrinter;
    [ObservableProperty]
    bool _isSelectingPrinter;

    /// <summary>
    /// The printer chosen in the list, or by its NFC tag, becomes the current printer.
    /// </summary>
    partial void OnHighlightedPrinterChanged(Printer value)
    {
        if (value != null)
        {
            CurrentUser.SetPrinter(new CurrentPrinter { Id = value.Id, Name = value.Name, Address = value.Address, Icon = value.Icon });
        }
    }
}
