/*
 * Checks HomePage's list of open visits. Visits are opened through the app's visit service for
 * visitors v1 and v2, and HomePage is reopened and awaited until it is idle with two rows. The
 * tests then print a row again from that row's own command.
 */
using Microsoft.Extensions.DependencyInjection;
using Visitors.app.Models;
using Visitors.app.Pages;
using Visitors.app.Pages.Visitor;
using Visitors.app.Services;

namespace Visitors.Tests;

public class HomeTests
{
    /// <summary>Opens a visit through the app's visit service, as the check-in page does.</summary>
    public static Task<VisitingDto> OpenVisit(string visitorId, string card = "") =>
        IPlatformApplication.Current!.Services.GetRequiredService<IVisitService>().Checkin(CurrentUser.Get().Id, new VisitDto
        {
            VisitorId = visitorId, DepartmentId = "d2", EmployeeId = "e3", MotiveId = "m1", OtherMotive = "", CardId = card
        });

    /// <summary>Logs in, opens two visits, and shows HomePage again so that it reloads.</summary>
    private static async Task<HomePage> HomeWithTwoVisits(Device device, CurrentPrinter? printer)
    {
        await device.LogIn();
        await device.Shown<HomePage>();
        await OpenVisit("v1");
        await OpenVisit("v2");
        if (printer != null)
            CurrentUser.SetPrinter(printer);
        await device.GoTo<CheckOutPage>();
        var home = await device.GoTo<HomePage>();
        // Both visits must be listed and the reload finished before the tests read home.Visits.
        await Device.Until(() => !home.IsBusy && home.Visits.Count == 2);
        return home;
    }

    [Fact]
    public async Task ListsTheOpenVisitsAndPrintsASlipAgain()
    {
        await using var device = await Device.Start();
        var home = await HomeWithTwoVisits(device, new CurrentPrinter { Name = "Recepción", Address = Device.PrinterA });
        // Rows follow the order the visits were opened, since the API lists open visits in
        // insertion order. Visitor and employee names are written 'LastName, FirstName'.
        Assert.Equal(["Fernández, Raúl", "López, María"], home.Visits.Select(v => v.Visitor));
        Assert.Equal(("Contabilidad", "Vega, Carmen", "Reunión"), (home.Visits[1].Department, home.Visits[1].Employee, home.Visits[1].Motive));
        // A row's photo loads again when its cell is recycled: each load reads it from the start.
        for (var load = 0; load < 2; load++)
        {
            await using var photo = await ((StreamImageSource)home.Visits[0].VisitorPhoto!).Stream(CancellationToken.None);
            Assert.Equal(0x89, photo.ReadByte());
        }

        await home.Visits[1].PrintAgainCommand.ExecuteAsync(null);

        var slip = device.Spool(Device.PrinterA);
        // A reprint sends only that row's slip, starting with a 48-character '=' rule.
        Assert.StartsWith(new string('=', 48) + "VISITANTE: López, María", slip);
        Assert.DoesNotContain("Fernández", slip);
    }

    [Fact]
    public async Task PrintAgainWithoutAPrinterShowsTheAlert()
    {
        await using var device = await Device.Start();
        var home = await HomeWithTwoVisits(device, null);
        await home.Visits[0].PrintAgainCommand.ExecuteAsync(null);

        // With no printer stored, the reprint gives this alert instead of printing.
        Assert.Equal(": Impresora no configurada", await Device.Alert());
    }
}
