/*
 * Checks startup routing: the login page appears first, and after logging in, relaunching opens
 * the home page.
 */
using Visitors.app.Pages;
using Visitors.app.Pages.Account;

namespace Visitors.Tests;

public class StartTests
{
    [Fact]
    public async Task OpensOnLoginPageThenOnHomePageOnceLoggedIn()
    {
        await using var device = await Device.Start();
        await device.Shown<LoginPage>();

        await device.LogIn();
        await device.Shown<HomePage>();

        // Relaunching after login should skip the login page.
        device.Launch();
        Assert.IsType<HomePage>(await device.Shown<HomePage>());
    }
}
