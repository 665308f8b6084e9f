/*
 * Builds the MAUI app: one shared TokenService, Refit clients for the auth, lists and visit APIs,
 * and pages and view models that the container creates anew on each request. Each Refit client
 * gets its own HttpClient, wrapping HttpLoggingHandler and aimed at one base address. Only the
 * lists and visit clients send an authorization header, and they read it from TokenService on
 * every request.
 */
using Refit;
using Visitors.app.Handler;
using Visitors.app.Pages;
using Visitors.app.Pages.Account;
using Visitors.app.Pages.Setting;
using Visitors.app.Pages.Visitor;
using Visitors.app.Services;

namespace Visitors.app;

public static class MauiProgram
{
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder.UseMauiApp<App>();

        // The API's address comes from the VISITORS_API_URL setting.
        var baseAddress = new Uri(Environment.GetEnvironmentVariable("VISITORS_API_URL") ?? "http://localhost:5080");
        // Creates a new HttpClient and handler on each call, so no two Refit clients share a
        // handler chain.
        HttpClient CreateClient() => new HttpClient(new HttpLoggingHandler()) { BaseAddress = baseAddress };
        // The lists and visit services send the token that LoginViewModel handed to TokenService.
        RefitSettings Authorized(IServiceProvider services) => new RefitSettings
        {
            AuthorizationHeaderValueGetter = (_, _) => ValueTask.FromResult(services.GetRequiredService<TokenService>().GetToken())
        };

        // A singleton, so the token stored at login is the same one that the authorized clients
        // read later.
        builder.Services.AddSingleton<TokenService>();
        builder.Services.AddSingleton(_ => RestService.For<IAuthService>(CreateClient()));
        // The header getter resolves TokenService when each request is sent, so a token set after
        // startup is still picked up.
        builder.Services.AddSingleton(services => RestService.For<IListsService>(CreateClient(), Authorized(services)));
        builder.Services.AddSingleton(services => RestService.For<IVisitService>(CreateClient(), Authorized(services)));

        // Transient registrations give each navigation a fresh page and view model.
        builder.Services.AddTransient<LoginPage>();
        builder.Services.AddTransient<LoginViewModel>();
        builder.Services.AddTransient<HomePage>();
        builder.Services.AddTransient<CheckInPage>();
        builder.Services.AddTransient<CheckInViewModel>();
        builder.Services.AddTransient<CheckOutPage>();
        builder.Services.AddTransient<CheckOutViewModel>();
        builder.Services.AddTransient<PrinterPage>();
        builder.Services.AddTransient<PrinterViewModel>();

        return builder.Build();
    }
}
