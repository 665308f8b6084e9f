/*
 * Closes visits through the check-out page. Each test logs in and opens a visit through the app's
 * visit service. It then looks the visit up on CheckOutPage by the visitor's document or by card
 * before checking out.
 */
using Microsoft.Extensions.DependencyInjection;
using Visitors.app.Pages;
using Visitors.app.Pages.Visitor;
using Visitors.app.Services;

namespace Visitors.Tests;

public class CheckOutTests
{
    [Fact]
    public async Task VisitFoundByDocumentOrCardIsClosed()
    {
        await using var device = await Device.Start();
        await device.LogIn();
        await device.Shown<HomePage>();
        var opened = await HomeTests.OpenVisit("v2", "TK-000123");
        var viewModel = (CheckOutViewModel)(await device.GoTo<CheckOutPage>()).BindingContext;

        viewModel.DocumentId = "87654321";
        await viewModel.CheckDocumentCommand.ExecuteAsync(null);
        Assert.Equal(("López, María", "Consultora Norte", "Contabilidad"), (viewModel.Visiting.Visitor, viewModel.Visiting.VisitorSource, viewModel.Visiting.Department));
        // The API matches an open visit by its id, its visitor's document or a non-empty card, so
        // the card finds the same visit the document did.
        viewModel.DocumentId = "TK-000123";
        await viewModel.CheckDocumentCommand.ExecuteAsync(null);
        Assert.Equal(opened.Id, viewModel.Visiting.Id);

        await viewModel.CheckoutVisitCommand.ExecuteAsync(null);

        Assert.Equal("Registro de Salida: López, María", await Device.Alert());
        // After checkout the API stamps CheckoutTime, so the visit drops out of the active list
        // and the form is cleared.
        Assert.Null(viewModel.Visiting.Id);
        Assert.Equal("", viewModel.DocumentId);
        var home = await device.Shown<HomePage>();
        Assert.Empty(await IPlatformApplication.Current!.Services.GetRequiredService<IVisitService>().GetActive("u1"));
        await Device.Until(() => !home.IsBusy);
        Assert.Empty(home.Visits);
    }

    [Fact]
    public async Task UnknownDocumentShowsNotFoundAndDropsTheVisitFoundBefore()
    {
        await using var device = await Device.Start();
        await device.LogIn();
        await device.Shown<HomePage>();
        await HomeTests.OpenVisit("v2");
        var viewModel = (CheckOutViewModel)(await device.GoTo<CheckOutPage>()).BindingContext;
        viewModel.DocumentId = "87654321";
        await viewModel.CheckDocumentCommand.ExecuteAsync(null);

        // The API answers 404 when a key matches no open visit, and the visit found before must
        // not linger.
        viewModel.DocumentId = "99999999";
        await viewModel.CheckDocumentCommand.ExecuteAsync(null);

        Assert.Equal(": Registro de visita, no encontrado", await Device.Alert());
        Assert.Null(viewModel.Visiting.Id);
    }
}
