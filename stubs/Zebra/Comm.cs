// Stand-in for the Zebra SDK's connections (Zebra.Sdk.Comm): a Bluetooth "printer" is a file named
// after its address in the spool folder given by the ZEBRA_SPOOL_DIR setting, and only the printers
// listed in ZEBRA_PRINTERS are in reach.
namespace Zebra.Sdk.Comm;

public class ConnectionException : Exception
{
    public ConnectionException(string message) : base(message) { }
}

public interface Connection
{
    void Open();
    void Close();
    void Write(byte[] data);
}

public class BluetoothConnection : Connection
{
    private readonly string _address;
    private bool _open;

    public BluetoothConnection(string address)
    {
        _address = address;
    }

    public void Open()
    {
        if (!Zebra.Sdk.Printer.Discovery.PrintersInReach.All().ContainsKey(_address))
            throw new ConnectionException($"Could not connect to device: {_address}");
        _open = true;
    }

    public void Close()
    {
        _open = false;
    }

    public void Write(byte[] data)
    {
        if (!_open)
            throw new ConnectionException("The connection is not open");
        var folder = Environment.GetEnvironmentVariable("ZEBRA_SPOOL_DIR") ?? Path.Combine(Path.GetTempPath(), "zebra-spool");
        Directory.CreateDirectory(folder);
        using var file = new FileStream(Path.Combine(folder, _address.Replace(':', '_') + ".prn"), FileMode.Append);
        file.Write(data);
    }
}
