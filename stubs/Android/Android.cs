// Stand-in for the Android types that src/Platforms/Android uses (Android.App, Android.Content,
// Android.Nfc, Android.OS, Android.Runtime), with the members called only.
namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer,
        TransferLocalRef,
        TransferGlobalRef
    }
}

namespace Android.OS
{
    public interface IParcelable
    {
    }

    public class Bundle
    {
    }
}

namespace Android.Content.PM
{
    public enum LaunchMode
    {
        Multiple,
        SingleTop,
        SingleTask,
        SingleInstance
    }
}

namespace Android.Content
{
    using Android.OS;

    public abstract class Context
    {
        public const string NfcService = "nfc";

        /// <summary>
        /// Gives a new NfcManager for "nfc" and null for any other name, whereas Android returns
        /// its other system services too.
        /// </summary>
        public virtual object? GetSystemService(string name)
        {
            return name == NfcService ? new Android.Nfc.NfcManager() : null;
        }
    }

    /// <summary>Carries its action and the extras handed to it.</summary>
    public class Intent
    {
        private readonly Dictionary<string, IParcelable[]> _extras = new();

        public Intent(string? action = null)
        {
            Action = action;
        }

        public const string ActionMain = "android.intent.action.MAIN";
        public const string CategoryDefault = "android.intent.category.DEFAULT";

        public string? Action { get; }

        public Intent PutExtra(string name, IParcelable[] value)
        {
            _extras[name] = value;
            return this;
        }

        public IParcelable[]? GetParcelableArrayExtra(string name)
        {
            return _extras.TryGetValue(name, out var value) ? value : null;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
        public string[]? Categories { get; set; }
        public string? DataMimeType { get; set; }
    }
}

namespace Android.App
{
    using Android.Content;
    using Android.OS;

    public class Application : Context
    {
        /// <summary>The running application, set when it is created.</summary>
        public static Context Context { get; private set; } = null!;

        protected Application()
        {
            Context = this;
        }

        public virtual void OnCreate()
        {
        }
    }

    public class Activity : Context
    {
        /// <summary>The intent that started the activity.</summary>
        public Intent? Intent { get; set; }

        protected virtual void OnCreate(Bundle? savedInstanceState)
        {
        }

        protected virtual void OnNewIntent(Intent? intent)
        {
        }

        /// <summary>What Android does when it starts the activity.</summary>
        public void PerformCreate(Bundle? savedInstanceState)
        {
            OnCreate(savedInstanceState);
        }

        /// <summary>What Android does when an intent reaches the running activity.</summary>
        public void PerformNewIntent(Intent intent)
        {
            OnNewIntent(intent);
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string? Theme { get; set; }
        public bool MainLauncher { get; set; }
        public Android.Content.PM.LaunchMode LaunchMode { get; set; }
    }
}

namespace Android.Nfc
{
    using Android.OS;

    /// <summary>The stand-in device has an enabled NFC adapter.</summary>
    public class NfcManager
    {
        /// <summary>
        /// Never null here; on Android the default adapter is null on a device without NFC.
        /// </summary>
        public NfcAdapter DefaultAdapter { get; } = new NfcAdapter();
    }

    public class NfcAdapter
    {
        public const string ActionNdefDiscovered = "android.nfc.action.NDEF_DISCOVERED";
        public const string ExtraNdefMessages = "android.nfc.extra.NDEF_MESSAGES";

        /// <summary>
        /// Always true here; on Android it is false while NFC is switched off.
        /// </summary>
        public bool IsEnabled => true;
    }

    public class NdefMessage : IParcelable
    {
        private readonly NdefRecord[] _records;

        public NdefMessage(NdefRecord[] records)
        {
            _records = records;
        }

        public NdefRecord[] GetRecords()
        {
            return _records;
        }
    }

    public class NdefRecord
    {
        private readonly byte[] _payload;

        private NdefRecord(string mimeType, byte[] payload)
        {
            MimeType = mimeType;
            _payload = payload;
        }

        public string MimeType { get; }

        public static NdefRecord CreateMime(string mimeType, byte[] mimeData)
        {
            return new NdefRecord(mimeType, mimeData);
        }

        public byte[] GetPayload()
        {
            return _payload;
        }
    }
}
