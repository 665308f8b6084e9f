// Stand-in for the Zebra SDK's printer classes (Zebra.Sdk.Printer): commands are written unchanged
// to the connection.
using System.Text;
using Zebra.Sdk.Comm;

namespace Zebra.Sdk.Printer;

public enum PrinterLanguage
{
    ZPL,
    CPCL,
    LINE_PRINT
}

public class ZebraPrinter
{
    public ZebraPrinter(PrinterLanguage language, Connection connection)
    {
        Language = language;
        Connection = connection;
    }

    public PrinterLanguage Language { get; }
    public Connection Connection { get; }

    public void SendCommand(string command)
    {
        Connection.Write(Encoding.UTF8.GetBytes(command));
    }
}

public static class ZebraPrinterFactory
{
    public static ZebraPrinter GetInstance(PrinterLanguage language, Connection connection)
    {
        return new ZebraPrinter(language, connection);
    }

    /// <summary>Returns null: the stand-in printer has no Link-OS features.</summary>
    public static ZebraPrinter? CreateLinkOsPrinter(ZebraPrinter printer)
    {
        return null;
    }
}
