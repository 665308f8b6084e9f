// Stand-in for Android's launcher: it creates the app's MainApplication and calls its OnCreate, then
// creates MainActivity, the launcher activity, and calls its OnCreate, as Android does when the app
// is launched. Each line typed answers the next prompt; the app runs until standard input ends.
using Android.Content;
using Android.Runtime;

var application = new Visitors.app.MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
application.OnCreate();
var activity = new Visitors.app.MainActivity { Intent = new Intent(Intent.ActionMain) };
activity.PerformCreate(null);

string? line;
while ((line = Console.ReadLine()) != null)
    AndroidHost.Screen.Input.Add(line);
AndroidHost.Screen.Input.CompleteAdding();
