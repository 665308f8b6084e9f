using Zebra.Sdk.Comm;

namespace Visitors.app.PrintStation;

/// <summary>
/// Reaches the connection manager that App registers for the platform.
/// </summary>
public static class ConnectionCreator
{
    public static Connection CreateBluetoothConnection(string address)
    {
        return DependencyService.Get<IConnectionManager>().GetBluetoothConnection(address);
    }
}
