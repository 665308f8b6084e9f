using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Visitors.app.Models;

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
}
