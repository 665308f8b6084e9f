// Stand-in for the Zebra SDK's printer discovery (Zebra.Sdk.Printer.Discovery): the Bluetooth
// printers in reach are the "address=friendly name" pairs, separated by ';', of the ZEBRA_PRINTERS
// setting.
namespace Zebra.Sdk.Printer.Discovery;

public class DiscoveredPrinter
{
    public DiscoveredPrinter(string address)
    {
        Address = address;
    }

    public string Address { get; }
}

public class DiscoveredPrinterBluetooth : DiscoveredPrinter
{
    public DiscoveredPrinterBluetooth(string address, string friendlyName) : base(address)
    {
        FriendlyName = friendlyName;
    }

    public string FriendlyName { get; }
}

public class DiscoveredPrinterUsb : DiscoveredPrinter
{
    public DiscoveredPrinterUsb(string address) : base(address) { }
}

public interface DiscoveryHandler
{
    void FoundPrinter(DiscoveredPrinter printer);
    void DiscoveryFinished();
    void DiscoveryError(string message);
}

public static class BluetoothDiscoverer
{
    /// <summary>Reports each printer in reach, then the end of the discovery, on another thread.</summary>
    public static void FindPrinters(object? context, DiscoveryHandler handler)
    {
        Task.Run(() =>
        {
            foreach (var printer in PrintersInReach.All())
                handler.FoundPrinter(new DiscoveredPrinterBluetooth(printer.Key, printer.Value));
            handler.DiscoveryFinished();
        });
    }
}

internal static class PrintersInReach
{
    public static Dictionary<string, string> All()
    {
        var printers = new Dictionary<string, string>();
        foreach (var pair in (Environment.GetEnvironmentVariable("ZEBRA_PRINTERS") ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries))
        {
            var parts = pair.Split('=', 2);
            printers[parts[0].Trim()] = parts.Length > 1 ? parts[1].Trim() : parts[0].Trim();
        }
        return printers;
    }
}
