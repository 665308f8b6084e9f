using Zebra.Sdk.Comm;

namespace Visitors.app.PrintStation;

/// <summary>
/// Makes the platform's connection to a printer.
/// </summary>
public interface IConnectionManager
{
    Connection GetBluetoothConnection(string address);
}
