/*
 * Android NFC support that turns an NFC intent's first NDEF record into text. It appends a marker
 * saying whether the scan came from the launch screen and raises TagScanned with the result.
 * IsNfcAvailable reports whether the default NFC adapter is enabled.
 */
using Android.App;
using Android.Content;
using Android.Nfc;
using Android.OS;
using System.Text;
using Visitors.app.PrintStation;
using Application = Android.App.Application;
using Exception = System.Exception;


namespace Visitors.app.Platforms.Android
{
    public class NfcManagerImplementation : INfcManager
    {
        public event EventHandler<string> TagScanned;

        public void OnNewIntent(object sender, Intent e, bool launchScreen)
        {
            var rawMessages = e.GetParcelableArrayExtra(NfcAdapter.ExtraNdefMessages);
            if (rawMessages != null && rawMessages.Length > 0)
            {
                var ndefMessage = (NdefMessage)rawMessages[0];
                // Only the first record of the first message is read, and its raw payload bytes
                // are decoded as UTF-8.
                var payload = Encoding.UTF8.GetString(ndefMessage.GetRecords()[0].GetPayload());

                if (launchScreen)
                {
                    // The marker is appended with no separator, so a payload of "ABC" becomes
                    // "ABClaunch_screen".
                    payload = payload + "launch_screen";
                } else
                {
                    payload = payload + "app_screen";
                }

                TagScanned?.Invoke(this, payload);
            }
        }

        public bool IsNfcAvailable()
        {
            try
            {
                var nfcManager =
                    (NfcManager)Application.Context.GetSystemService(Context.NfcService);
                var adapter = nfcManager.DefaultAdapter;
                return adapter.IsEnabled;
            }
            catch (Exception)
            {
                // Any failure, such as a missing NFC service or adapter, reports NFC as
                // unavailable.
                return false;
            }
        }
    }
}
