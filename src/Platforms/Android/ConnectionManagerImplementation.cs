/*
 * Gives a Zebra Bluetooth connection for a printer address; the connection is created here but not
 * opened.
 */
using Visitors.app.PrintStation;
using Zebra.Sdk.Comm;

namespace Visitors.app.Platforms.Android
{
    public class ConnectionManagerImplementation : IConnectionManager
    {
        public Connection GetBluetoothConnection(string address)
        {
            return new BluetoothConnection(address);
        }
    }
}
