/*
 * Tests the login page against the visitors API. A right password stores the user and a login flag
 * and opens HomePage. A wrong one alerts and shows the button again, and short or empty entries
 * fail validation without any call.
 */
using AndroidHost;
using Microsoft.Extensions.DependencyInjection;
using Visitors.app.Pages;
using Visitors.app.Pages.Account;
using Visitors.app.Services;

namespace Visitors.Tests;

public class LoginTests
{
    [Fact]
    public async Task RightPasswordStoresTheUserAndTheTokenThenOpensHomePage()
    {
        await using var device = await Device.Start();
        await device.LogIn("recepcion", "clave123");

        await device.Shown<HomePage>();
        Assert.Equal("u1", CurrentUser.Get().Id);
        Assert.True(Preferences.Default.Get("isLogin", false));
        var lists = IPlatformApplication.Current!.Services.GetRequiredService<IListsService>();
        // The API lists motives only with the bearer token from /Auth, so getting four motives
        // shows the token was stored and sent.
        Assert.Equal(4, (await lists.getMotives()).Count);
        Assert.Empty(Screen.Alerts);
    }

    [Fact]
    public async Task WrongPasswordShowsTheAlertAndTheButtonAgain()
    {
        await using var device = await Device.Start();
        await device.LogIn("recepcion", "clave999");

        Assert.Equal(": El nombre de usuario o la contraseña no son correctos", await Device.Alert());
        var viewModel = (LoginViewModel)(await device.Shown<LoginPage>()).BindingContext;
        Assert.True(viewModel.IsBtnVisible);
        Assert.False(viewModel.IsBusy);
        Assert.Null(Preferences.Default.Get<string?>("currentUser", null));
    }

    [Theory]
    [InlineData("", "", "-*Usuario Requerido", "-*Contraseña Requerido")]
    [InlineData("abc", "12", "-*Ingrese un usuario Valido", "-*Ingrese una contraseña Valida")]
    public async Task EmptyOrShortEntriesShowTheMessagesAndSendNothing(string user, string password, string userMessage, string passwordMessage)
    {
        await using var device = await Device.Start();
        await device.LogIn(user, password);

        var login = await device.Shown<LoginPage>();
        var errors = ((LoginViewModel)login.BindingContext).ValidationErrors;
        Assert.Contains(userMessage, errors);
        Assert.Contains(passwordMessage, errors);
        Assert.Empty(Screen.Alerts);
        Assert.False(Preferences.Default.Get("isLogin", false));
    }
}
