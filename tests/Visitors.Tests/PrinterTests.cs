/*
 * Tests drive the app through the Device harness. They log in, open the printer page, wait for
 * discovery to list both printers, then choose one by picking its name or by touching a tag. Each
 * test checks that the choice is saved in CurrentUser and that the check-in page's view model
 * shows it.
 */
using Visitors.app.Pages;
using Visitors.app.Pages.Setting;
using Visitors.app.Pages.Visitor;
using Visitors.app.Services;

namespace Visitors.Tests;

public class PrinterTests
{
    private static async Task<PrinterViewModel> OpenPrinters(Device device)
    {
        await device.LogIn();
        await device.Shown<HomePage>();
        return await ShowPrinters(device);
    }

    private static async Task<PrinterViewModel> ShowPrinters(Device device)
    {
        var viewModel = (PrinterViewModel)(await device.GoTo<PrinterPage>()).BindingContext;
        // Waiting for selection to end and for exactly two discovered printers keeps assertions
        // from reading a list that is still filling.
        await Device.Until(() => !viewModel.IsSelectingPrinter && viewModel.DiscoveredPrinterList.Count == 2);
        return viewModel;
    }

    [Fact]
    public async Task ChosenPrinterIsStoredAndShownOnTheCheckInPage()
    {
        await using var device = await Device.Start();
        var viewModel = await OpenPrinters(device);
        Assert.Equal([("Recepción", Device.PrinterA, "ic_bluetooth.png"), ("Portería", Device.PrinterB, "ic_bluetooth.png")],
            viewModel.DiscoveredPrinterList.Select(p => (p.Name, p.Address, p.Icon)));
        // No printer is stored before a pick, so the later assertions show only the effect of this
        // pick.
        Assert.Null(CurrentUser.GetPrinter());

        await Device.Pick("Portería");

        Assert.Equal(Device.PrinterB, CurrentUser.GetPrinter()!.Address);
        var checkIn = (CheckInViewModel)(await device.GoTo<CheckInPage>()).BindingContext;
        Assert.Equal(("Portería", Device.PrinterB), (checkIn.PrinterName, checkIn.PrinterAddress));
    }

    [Fact]
    public async Task TouchingATagMakesItsPrinterCurrentAndTheCheckInPageFollows()
    {
        await using var device = await Device.Start();
        var viewModel = await OpenPrinters(device);
        await Device.Pick("Recepción");
        var checkIn = (CheckInViewModel)(await device.GoTo<CheckInPage>()).BindingContext;
        Assert.Equal("Recepción", checkIn.PrinterName);
        // Shows the printer page again after leaving it, so the tag touch and the highlight check
        // use the view model bound to the page now on screen.
        viewModel = await ShowPrinters(device);

        device.TouchTag(Device.PrinterB);

        Assert.Equal("Portería", viewModel.HighlightedPrinter.Name);
        Assert.Equal(Device.PrinterB, CurrentUser.GetPrinter()!.Address);
        checkIn = (CheckInViewModel)(await device.GoTo<CheckInPage>()).BindingContext;
        Assert.Equal(("Portería", Device.PrinterB), (checkIn.PrinterName, checkIn.PrinterAddress));
    }
}
