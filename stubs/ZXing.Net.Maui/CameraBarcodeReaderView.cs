// Stand-in for ZXing.Net.Maui's camera barcode reader: the camera is a feed of frames (BGRA pixel
// data) that the host hands in, and each frame is decoded with the ZXing.Net package.
using ZXing;

namespace ZXing.Net.Maui
{
    public class BarcodeResult
    {
        public BarcodeResult(string value, BarcodeFormat format)
        {
            Value = value;
            Format = format;
        }

        public string Value { get; }
        public BarcodeFormat Format { get; }
    }

    public class BarcodeDetectionEventArgs : EventArgs
    {
        public BarcodeDetectionEventArgs(BarcodeResult[] results)
        {
            Results = results;
        }

        public BarcodeResult[] Results { get; }
    }

    /// <summary>The device's camera: frames handed to it reach every reader that is detecting.</summary>
    public static class Camera
    {
        private static readonly List<WeakReference<Controls.CameraBarcodeReaderView>> Readers = new();

        internal static void Attach(Controls.CameraBarcodeReaderView reader)
        {
            lock (Readers)
                Readers.Add(new WeakReference<Controls.CameraBarcodeReaderView>(reader));
        }

        public static void TakeFrame(byte[] bgra, int width, int height)
        {
            List<Controls.CameraBarcodeReaderView> readers;
            lock (Readers)
                readers = Readers.Select(r => r.TryGetTarget(out var v) ? v : null).OfType<Controls.CameraBarcodeReaderView>().ToList();
            foreach (var reader in readers.Where(r => r.IsDetecting))
                reader.Decode(bgra, width, height);
        }
    }
}

namespace ZXing.Net.Maui.Controls
{
    public class CameraBarcodeReaderView : View
    {
        public static readonly BindableProperty IsDetectingProperty =
            BindableProperty.Create(nameof(IsDetecting), typeof(bool), typeof(CameraBarcodeReaderView), true);

        public CameraBarcodeReaderView()
        {
            Camera.Attach(this);
        }

        public event EventHandler<BarcodeDetectionEventArgs>? BarcodesDetected;

        public bool IsDetecting
        {
            get => (bool)GetValue(IsDetectingProperty);
            set => SetValue(IsDetectingProperty, value);
        }

        internal void Decode(byte[] bgra, int width, int height)
        {
            var source = new RGBLuminanceSource(bgra, width, height, RGBLuminanceSource.BitmapFormat.BGRA32);
            // TryHarder is always on and a frame yields at most one barcode in this stub, whereas
            // ZXing.Net.Maui's view takes its reader settings, Multiple among them, from its
            // Options property.
            var result = new BarcodeReaderGeneric { Options = { TryHarder = true } }.Decode(source);
            if (result != null)
                BarcodesDetected?.Invoke(this, new BarcodeDetectionEventArgs(new[] { new BarcodeResult(result.Text, result.BarcodeFormat) }));
        }
    }
}
