/*
 * Sorts a Zebra SDK DiscoveredPrinter by how it connects: Bluetooth, direct USB or USB through a
 * driver, each a separate yes-or-no check.
 */
using Zebra.Sdk.Printer.Discovery;

namespace Visitors.app.PrintStation;

public interface IPrinterHelper
{
    bool IsBluetoothPrinter(DiscoveredPrinter printer);
    bool IsUsbDirectPrinter(DiscoveredPrinter printer);

    bool IsUsbDriverPrinter(DiscoveredPrinter printer);
}
