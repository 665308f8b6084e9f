/*
 * Android entry activity: it receives NDEF tags of MIME type text/plain and passes each intent to
 * NfcManagerImplementation, flagging whether the tag launched the app or arrived while it ran.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Nfc;
using Android.OS;
using Visitors.app.Platforms.Android;
using Visitors.app.PrintStation;

namespace Visitors.app;

/// <summary>
/// SingleTop makes a tag read while this activity is on top arrive through OnNewIntent instead of
/// starting a new activity.
/// </summary>
[Activity(Theme = "@style/Maui.SplashTheme", MainLauncher = true, LaunchMode = LaunchMode.SingleTop)]
[IntentFilter(new[] { NfcAdapter.ActionNdefDiscovered }, Categories = new[] { Intent.CategoryDefault }, DataMimeType = "text/plain")]
public class MainActivity : MauiAppCompatActivity
{
    protected override void OnCreate(Bundle? savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        // The tag that launched the app is handed on as a launch-screen read.
        if (Intent != null)
            NfcManager?.OnNewIntent(this, Intent, true);
    }

    protected override void OnNewIntent(Intent? intent)
    {
        base.OnNewIntent(intent);
        if (intent != null)
            NfcManager?.OnNewIntent(this, intent, false);
    }

    private static NfcManagerImplementation? NfcManager => DependencyService.Get<INfcManager>() as NfcManagerImplementation;
}
