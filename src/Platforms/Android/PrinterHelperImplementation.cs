/*
 * Classifies discovered Zebra printers on Android by their runtime type. Bluetooth and direct USB
 * printers are recognised by subclass, while the USB-driver check always returns false here.
 */
using Visitors.app.PrintStation;
using Zebra.Sdk.Printer.Discovery;

namespace Visitors.app.Platforms.Android
{
    public class PrinterHelperImplementation : IPrinterHelper
    {
        public bool IsBluetoothPrinter(DiscoveredPrinter printer)
        {
            return printer is DiscoveredPrinterBluetooth;
        }

        public bool IsUsbDirectPrinter(DiscoveredPrinter printer)
        {
            return printer is DiscoveredPrinterUsb;
        }

        public bool IsUsbDriverPrinter(DiscoveredPrinter printer)
        {
            return false;
        }
    }
}
