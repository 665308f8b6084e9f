namespace Visitors.app.Pages.Visitor;

public partial class CheckOutPage : ContentPage
{
    private readonly CheckOutViewModel _viewModel;
    public CheckOutPage(CheckOutViewModel viewModel)
	{
		InitializeComponent();
        _viewModel = viewModel;
        BindingContext = _viewModel;
        // Enter runs the same lookup as the search button.
        txtDocumentId.Completed += OnEntryCompleted;
        _viewModel.Page = this;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
    }

    private void OnEntryCompleted(object sender, EventArgs e)
    {
        _viewModel.CheckDocumentCommand.Execute(null);
    }

    private async void ScanBarcode_Clicked(object sender, EventArgs e)
    {
        var modalPage = new ScanPage();

        await Navigation.PushModalAsync(modalPage);

        // Waits for the scan page to close, then fills the document field with its result, if it
        // read one.
        var document = await modalPage.ModalDismissedTask;
        if (document != null)
            _viewModel.DocumentId = document;
    }
}
