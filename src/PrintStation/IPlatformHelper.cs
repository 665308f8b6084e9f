/*
 * Platform queries: the iOS bundle identifier and whether the host is Windows 10.
 */
namespace Visitors.app.PrintStation;

public interface IPlatformHelper
{
    string GetIOSBundleIdentifier();
    
    bool IsWindows10();
}
