using System.Collections.ObjectModel;
using Visitors.app.Models;
using Visitors.app.Services;

namespace Visitors.app.Pages;

/// <summary>
/// The visits still open, each with its slip ready to be printed again.
/// </summary>
public partial class HomePage : ContentPage
{
    private readonly IVisitService _visitService;

    public HomePage(IVisitService visitService)
    {
        InitializeComponent();
        _visitService = visitService;
        BindingContext = this;
    }

    public ObservableCollection<Visiting> Visits { get; } = [];

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        // Loaded again each time, so visits opened or closed elsewhere show up.
        try
        {
            IsBusy = true;
            var printer = CurrentUser.GetPrinter();
            var visits = await _visitService.GetActive(CurrentUser.Get().Id);
            Visits.Clear();
            foreach (var visit in visits)
                Visits.Add(visit.ToModel(this, printer?.Address, _visitService));
        }
        catch (Exception ex)
        {
            await DisplayAlert("", ex.Message, "Entiendo");
        }
        finally
        {
            IsBusy = false;
        }
    }
}
