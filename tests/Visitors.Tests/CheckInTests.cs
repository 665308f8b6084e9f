/*
 * Runs the check-in page end to end on a started device. Each test logs in and opens CheckInPage,
 * then fills the view model directly or through taps and modal pickers. It runs the page's
 * commands and checks the alert, PrinterA's spool or HomePage's list. Each test starts and
 * disposes its own device.
 */
using AndroidHost;
using Visitors.app.Models;
using Visitors.app.Pages;
using Visitors.app.Pages.Visitor;
using Visitors.app.Services;
using ZXing;

namespace Visitors.Tests;

public class CheckInTests
{
    /// <summary>
    /// The printer is stored before the page opens, with PrinterA as both id and address, so slips
    /// land in that spool. Waiting for exactly four motives means the page's load has ended before
    /// any test indexes ListMotives.
    /// </summary>
    private static async Task<(CheckInPage, CheckInViewModel)> OpenCheckIn(Device device)
    {
        await device.LogIn();
        await device.Shown<HomePage>();
        CurrentUser.SetPrinter(new CurrentPrinter { Id = Device.PrinterA, Name = "Recepción", Address = Device.PrinterA });
        var page = await device.GoTo<CheckInPage>();
        var viewModel = (CheckInViewModel)page.BindingContext;
        await Device.Until(() => viewModel.ListMotives.Count == 4);
        return (page, viewModel);
    }

    [Fact]
    public async Task KnownVisitorIsRegisteredAndTheSlipPrinted()
    {
        await using var device = await Device.Start();
        var (page, viewModel) = await OpenCheckIn(device);
        viewModel.DocumentId = "12345678";
        await viewModel.CheckDocumentCommand.ExecuteAsync(null);
        // A document on file fills both names from the API's lookup and makes them read-only. The
        // source name is the API's match for the visitor's stored VisitorSourceId.
        Assert.Equal(("Raúl", "Fernández", true), (viewModel.VisitorFirstName, viewModel.VisitorLastName, viewModel.VisitorIsReadOnly));
        Assert.Equal("Transportes del Sur", viewModel.VisitorSource);

        Device.Tap(page, 2);
        await device.Shown<ModalVisitorSourcePage>();
        // The name is put into Screen.Input before the 'Nueva Empresa' command runs. The API
        // stores the new source under a fresh GUID id, and the view model switches to it.
        Screen.Input.Add("Logística Central");
        Screen.CurrentPage!.GetVisualTreeDescendants().OfType<Button>().First(b => b.Text == "Nueva Empresa").Command.Execute(null);
        await Device.Until(() => viewModel.VisitorSource == "Logística Central");
        Device.Tap(await device.Shown<CheckInPage>(), 3);
        await device.Shown<ModalDeparmentPage>();
        await Device.Pick("Tecnología");
        await Device.Until(() => viewModel.DepartmentId == "d3");
        Device.Tap(await device.Shown<CheckInPage>(), 4);
        await device.Shown<ModalEmployeePage>();
        await Device.Pick("Ruiz, Elena");
        await Device.Until(() => viewModel.Employee == "Ruiz, Elena");
        viewModel.Motive = viewModel.ListMotives[0];
        viewModel.VisitorCardNo = "4501";

        // The visit carries the newly chosen source id. The API falls back to the visitor's stored
        // source only when that id is blank, so the slip says 'Logística Central' and not
        // 'Transportes del Sur'.
        await viewModel.ItemRegisterVisitCommand.ExecuteAsync(null);

        Assert.Equal("Registro de Visita: Fernández, Raúl", await Device.Alert());
        var slip = device.Spool(Device.PrinterA);
        Assert.Contains("VISITANTE: Fernández, Raúl", slip);
        Assert.Contains("DESTINO: Tecnología", slip);
        Assert.Contains("DE: Logística Central", slip);
        Assert.Equal(("", "", -1), (viewModel.DocumentId, viewModel.VisitorFirstName, viewModel.MotiveIndex));
        var home = await device.Shown<HomePage>();
        await Device.Until(() => home.Visits.Count == 1);
        Assert.Equal(("Ruiz, Elena", "Logística Central"), (home.Visits[0].Employee, home.Visits[0].VisitorSource));
    }

    [Fact]
    public async Task ActiveVisitorIsRefusedAndUnknownVisitorUnlocksTheNames()
    {
        await using var device = await Device.Start();
        var (_, viewModel) = await OpenCheckIn(device);
        viewModel.DocumentId = "55566677";
        await viewModel.CheckDocumentCommand.ExecuteAsync(null);
        // For an unknown document the API returns a VisitorDto with blank fields. The app alerts,
        // unlocks the names and keeps the typed document for creating the visitor.
        Assert.StartsWith("Persona no encontrada:", await Device.Alert());
        Assert.False(viewModel.VisitorIsReadOnly);
        Assert.Equal("55566677", viewModel.VisitorDocumentId);
        viewModel.VisitorFirstName = "Ana";
        viewModel.VisitorLastName = "Núñez";
        viewModel.DepartmentId = "d1";
        viewModel.Department = "Recursos Humanos";
        viewModel.Motive = viewModel.ListMotives[1];
        // With no VisitorId sent, the API finds no visitor by that document and creates one from
        // the typed names.
        await viewModel.ItemRegisterVisitCommand.ExecuteAsync(null);
        Assert.Equal("Registro de Visita: Núñez, Ana", await Device.Alert());

        viewModel = (CheckInViewModel)(await device.GoTo<CheckInPage>()).BindingContext;
        viewModel.DocumentId = "55566677";
        // Now the API reports CheckIn true, because this visitor's visit is still open, so the
        // visitor is refused. The expected text has two spaces after the colon, and the names stay
        // empty.
        await viewModel.CheckDocumentCommand.ExecuteAsync(null);

        Assert.Equal("Visitante Activo:  Núñez, Ana, Llegada previa activa", await Device.Alert());
        Assert.Equal("", viewModel.VisitorFirstName);
    }

    [Fact]
    public async Task MotivesThatCannotLoadShowTheErrorAndEndTheWait()
    {
        await using var device = await Device.Start();
        await device.LogIn();
        var home = await device.Shown<HomePage>();
        // Waiting until HomePage is idle lets its own loads finish while the API is still up. Only
        // the check-in page's motive load then meets the failure.
        await Device.Until(() => !home.IsBusy);
        await device.StopApi();

        var viewModel = (CheckInViewModel)(await device.GoTo<CheckInPage>()).BindingContext;

        Assert.StartsWith(": ", await Device.Alert());
        await Device.Until(() => !viewModel.IsBusy);
        Assert.Empty(viewModel.ListMotives);
    }

    [Fact]
    public async Task ScannedBarcodeFillsTheDocument()
    {
        await using var device = await Device.Start();
        var (page, viewModel) = await OpenCheckIn(device);
        Device.Tap(page, 1);
        await device.Shown<ScanPage>();

        // A CODE_128 image of the document is handed to the stub camera as a frame, and every
        // detecting reader decodes it. The scan page must then put the value into DocumentId and
        // return.
        var frame = new BarcodeWriterPixelData { Format = BarcodeFormat.CODE_128, Options = { Width = 300, Height = 100 } }.Write("87654321");
        ZXing.Net.Maui.Camera.TakeFrame(frame.Pixels, frame.Width, frame.Height);

        await Device.Until(() => viewModel.DocumentId == "87654321");
        await device.Shown<CheckInPage>();
    }

    [Fact]
    public async Task MissingFieldsAreListedAndNothingIsSent()
    {
        await using var device = await Device.Start();
        var (page, viewModel) = await OpenCheckIn(device);
        // Tap 4 opens the employee picker, which will not open until a department is chosen.
        Device.Tap(page, 4);
        Assert.Equal(": Requiere un Departamento para Continuar", await Device.Alert());

        await viewModel.ItemRegisterVisitCommand.ExecuteAsync(null);

        var alert = await Device.Alert();
        Assert.StartsWith("Campos Requeridos: ", alert);
        Assert.Contains("-*Motivo de Visita Requerido", alert);
        Assert.Equal("", device.Spool(Device.PrinterA));
    }

    [Fact]
    public async Task PickerClosedWithoutAChoiceAndShortDocumentKeepTheForm()
    {
        await using var device = await Device.Start();
        var (page, viewModel) = await OpenCheckIn(device);
        viewModel.Department = "Contabilidad";
        Device.Tap(page, 3);
        await device.Shown<ModalDeparmentPage>();
        Screen.CurrentPage!.GetVisualTreeDescendants().OfType<Button>().Single(b => b.Text == "Cancelar").SendClicked();
        await device.Shown<CheckInPage>();
        Assert.Equal("Contabilidad", viewModel.Department);

        viewModel.DocumentId = "12345678";
        await viewModel.CheckDocumentCommand.ExecuteAsync(null);
        // A six-character document neither alerts nor replaces the visitor found by the
        // eight-digit lookup above.
        viewModel.DocumentId = "123456";
        await viewModel.CheckDocumentCommand.ExecuteAsync(null);
        Assert.Equal("Raúl", viewModel.VisitorFirstName);
        Assert.Empty(Screen.Alerts);
    }

    [Fact]
    public async Task PrinterOutOfReachDoesNotUndoTheCheckIn()
    {
        await using var device = await Device.Start();
        var (_, viewModel) = await OpenCheckIn(device);
        // Printing to this address fails, yet the check-in is still reported, HomePage opens and
        // nothing reaches PrinterA.
        viewModel.PrinterAddress = "AC:3F:A4:00:00:99";
        viewModel.DocumentId = "87654321";
        await viewModel.CheckDocumentCommand.ExecuteAsync(null);
        (viewModel.DepartmentId, viewModel.Department, viewModel.Motive) = ("d2", "Contabilidad", viewModel.ListMotives[2]);

        await viewModel.ItemRegisterVisitCommand.ExecuteAsync(null);

        Assert.Equal("Registro de Visita: López, María", await Device.Alert());
        await device.Shown<HomePage>();
        Assert.Equal("", device.Spool(Device.PrinterA));
    }
}
