/*
 * Code-behind for a visitor check-in page that binds to a CheckInViewModel and fills it from what
 * the user does. Each picker handler opens a modal, awaits its ModalDismissedTask and copies a
 * non-null result into the view model, so a result of null leaves the fields as they were. The
 * current user's printer is copied into the view model in the constructor and again each time the
 * page appears. Pressing Enter in the document field runs the view model's document check.
 */
using Microsoft.Extensions.DependencyInjection;
using Visitors.app.Services;
using ZXing.Net.Maui.Controls;

namespace Visitors.app.Pages.Visitor;

public partial class CheckInPage : ContentPage
{
    private readonly CheckInViewModel _viewModel;
    public CheckInPage(CheckInViewModel viewModel)
    {
        InitializeComponent();
        _viewModel = viewModel;
        BindingContext = _viewModel;
        txtDocumentId.Completed += OnEntryCompleted;
        _viewModel.Page = this;

        var paramsPrinter = Services.CurrentUser.GetPrinter();
        // With no saved printer, the printer fields keep their existing values.
        if (paramsPrinter != null)
        {
            _viewModel.PrinterName = paramsPrinter.Name;
            _viewModel.PrinterAddress = paramsPrinter.Address;
            _viewModel.PrinterIcon = paramsPrinter.Icon;
        }
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        // The printer may have been chosen, or changed, after the constructor ran, so it is read
        // again each time the page appears.
        var paramsPrinter = Services.CurrentUser.GetPrinter();
        if (paramsPrinter != null)
        {
            _viewModel.PrinterName = paramsPrinter.Name;
            _viewModel.PrinterAddress = paramsPrinter.Address;
            _viewModel.PrinterIcon = paramsPrinter.Icon;
        }
    }

    private void OnEntryCompleted(object sender, EventArgs e)
    {
        _viewModel.CheckDocumentCommand.Execute(null);
    }
    private async  void ScanBarcode_Clicked(object sender, EventArgs e)
    {
        var modalPage = new ScanPage();
        await Navigation.PushModalAsync(modalPage);
        // Waits until the scan modal closes; a read overwrites DocumentId without a lookup, so the
        // search button or Enter must still run CheckDocumentCommand. Closing it without a read
        // keeps what was typed.
        var document = await modalPage.ModalDismissedTask;
        if (document != null)
            _viewModel.DocumentId = document;

    }
    private async void FindvisitorSource_Clicked(object sender, EventArgs e)
    {
        var modalPage = new ModalVisitorSourcePage();
        await Navigation.PushModalAsync(modalPage);
        Models.ItemDto? result = await modalPage.ModalDismissedTask;
        if (result != null)
        {
            _viewModel.VisitorSourceId = result.Id;
            _viewModel.VisitorSource = result.Name;
        }

    }

    private async void FindDeparment_Clicked(object sender, EventArgs e)
    {
        var modalPage = new ModalDeparmentPage();
        await Navigation.PushModalAsync(modalPage);
        Models.ItemDto? result = await modalPage.ModalDismissedTask;
        if (result != null)
        {
            _viewModel.DepartmentId = result.Id;
            _viewModel.Department = result.Name;
            // A new department clears the chosen employee, because the employee picker is scoped
            // to the department passed to it below.
            _viewModel.Employee = "";
            _viewModel.EmployeeId = "";
        }
      

    }

    private async void FindEmployee_Clicked(object sender, EventArgs e)
    {
        // Without a department, an alert is shown through the dispatcher and the handler returns
        // before any modal opens; the return inside the lambda only ends the lambda.
        if(string.IsNullOrEmpty(_viewModel.DepartmentId))
        {
            Application.Current.MainPage.Dispatcher.Dispatch(async () =>
            {
                await Application.Current.MainPage.DisplayAlert("", "Requiere un Departamento para Continuar", "Entiendo").ConfigureAwait(false);
                return;
            });
            return;
        }
        // The employee modal receives the current department as an ItemDto built from the view
        // model's Id and Name.
        var dept = new Models.ItemDto() { Id = _viewModel.DepartmentId, Name = _viewModel.Department };
        var modalPage = new ModalEmployeePage(dept);
        await Navigation.PushModalAsync(modalPage);
       Models.ItemDto? result= await modalPage.ModalDismissedTask;

        if (result != null)
        {
            _viewModel.EmployeeId = result.Id;
            _viewModel.Employee = result.Name;
        }
    }

    async void TakePhoto_Clicked(System.Object sender, System.EventArgs e)
    {
        var photo = await MediaPicker.Default.CapturePhotoAsync();

        // A null photo, returned when capture is cancelled, ends the handler with nothing changed.
        if (photo == null)
            return;

        using var stream = await photo.OpenReadAsync();
        if (stream != null)
        {
            var image = Microsoft.Maui.Graphics.Platform.PlatformImage.FromStream(stream, Microsoft.Maui.Graphics.ImageFormat.Png);
            if (image == null)
                return;
            // Downsize caps the larger side at 260 while keeping the aspect ratio and disposes the
            // original image, so 1040x780 becomes 260x195.
            var resizedImage = image.Downsize(260, true);
            var photoArray = resizedImage.AsBytes();
       
            // The same bytes feed both the base64 string kept for upload and the preview image.
            _viewModel.VisitorPhotoUpload = Convert.ToBase64String(photoArray);
            // The factory builds a fresh MemoryStream on every call, so the preview can be loaded
            // again from the same array.
            _viewModel.VisitorPhoto = ImageSource.FromStream(() => new MemoryStream(photoArray));


        }
    }
}
