// Stand-in for Android's launcher: it creates the app's MainApplication and calls its OnCreate, then
// creates MainActivity, the launcher activity, and calls its OnCreate, as Android does when the app
// is launched. It then plays the user holding the device: each line typed touches or types into the
// screen (AndroidHost.Screen), answers an open prompt, or touches an NFC tag or shows the camera a
// barcode; the app runs until standard input ends.
using System.Text;
using Android.Content;
using Android.Nfc;
using Android.OS;
using Android.Runtime;
using AndroidHost;
using ZXing;

var application = new Visitors.app.MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
application.OnCreate();
var activity = new Visitors.app.MainActivity { Intent = new Intent(Intent.ActionMain) };
activity.PerformCreate(null);
Screen.PrintWhenSettled();

string? line;
while ((line = Console.ReadLine()) != null)
{
    if (Console.IsInputRedirected)
        Console.WriteLine($"> {line}");
    if (Screen.Prompting)
        Screen.Input.Add(line);
    else if (line.StartsWith("nfc "))
    {
        // The tag holds the text as a text/plain record; Android hands it to the running activity.
        var record = NdefRecord.CreateMime("text/plain", Encoding.UTF8.GetBytes(line[4..]));
        activity.PerformNewIntent(new Intent(NfcAdapter.ActionNdefDiscovered)
            .PutExtra(NfcAdapter.ExtraNdefMessages, new IParcelable[] { new NdefMessage([record]) }));
    }
    else if (line.StartsWith("scan "))
    {
        var frame = new BarcodeWriterPixelData { Format = BarcodeFormat.CODE_128, Options = { Width = 300, Height = 100 } }.Write(line[5..]);
        ZXing.Net.Maui.Camera.TakeFrame(frame.Pixels, frame.Width, frame.Height);
    }
    else
        Screen.Do(line);
    Screen.PrintWhenSettled();
}
Screen.Input.CompleteAdding();
