/*
 * Android answers to platform checks: it is never Windows 10, and asking for the iOS bundle
 * identifier throws.
 */
using Visitors.app.PrintStation;

namespace Visitors.app.Platforms.Android
{
    public class PlatformHelperImplementation : IPlatformHelper
    {
        public string GetIOSBundleIdentifier()
        {
            throw new NotImplementedException();
        }

        public bool IsWindows10()
        {
            return false;
        }
    }
}
