/*
 * Shows a list in a modal page and hands the picked item back as a task, so the opener can push
 * the page and await ModalDismissedTask. The list loads on first appearing. Choosing a row,
 * pressing Cancel, or the page disappearing settles the task, and only the first of these counts.
 * The subclasses fix the title and loader: visitor companies (with a button to add one), the
 * current user's company departments, or one department's employees.
 */
using Visitors.app.Models;
using Visitors.app.Services;

namespace Visitors.app.Pages.Visitor;

/// <summary>
/// A modal list to pick one item from; ModalDismissedTask gives the chosen item, or null when the
/// page is closed without a choice.
/// </summary>
public partial class ModalListPage : ContentPage
{
    protected readonly ModalListViewModel ViewModel;

    public ModalListPage(string title, Func<IListsService, Task<List<Item>>> load)
    {
        InitializeComponent();
        // The view model is built here rather than injected, and it takes IListsService from the
        // app's service provider.
        ViewModel = new ModalListViewModel(IPlatformApplication.Current!.Services.GetRequiredService<IListsService>(), load)
        {
            Title = title,
            Page = this
        };
        BindingContext = ViewModel;
    }

    public Task<ItemDto?> ModalDismissedTask => ViewModel.Dismissed;

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        // Loads only while the list is empty, so returning to the page keeps what was loaded; an
        // empty result is loaded again on the next appearing.
        if (ViewModel.Items.Count == 0)
            await ViewModel.Load();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        // Disappearing without a choice settles the task with null; after a choice this does
        // nothing.
        ViewModel.Cancel();
    }

    private async void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (e.CurrentSelection.FirstOrDefault() is Item item)
            await ViewModel.Choose(item);
    }

    private async void Cancel_Clicked(object sender, EventArgs e)
    {
        await ViewModel.Choose(null);
    }

    /// <summary>
    /// Adds a button under the list.
    /// </summary>
    protected void AddButton(string text, System.Windows.Input.ICommand command)
    {
        // Inserting at index 0 puts each added button ahead of those already in the container.
        buttons.Children.Insert(0, new Button { Text = text, Command = command });
    }
}

public class ModalVisitorSourcePage : ModalListPage
{
    public ModalVisitorSourcePage()
        : base("¿De qué empresa viene el visitante?", async lists => (await lists.getVisitorSource()).Select(i => i.ToModel()).ToList())
    {
        AddButton("Nueva Empresa", ViewModel.AddVisitorSourceCommand);
    }
}

public class ModalDeparmentPage : ModalListPage
{
    public ModalDeparmentPage()
        : base("¿A dónde se dirige?", async lists => (await lists.getDeparments(CurrentUser.Get().CompanyId)).Select(i => i.ToModel()).ToList())
    {
    }
}

public class ModalEmployeePage : ModalListPage
{
    public ModalEmployeePage(ItemDto department)
        : base($"¿Con quién se dirige? ({department.Name})", async lists => (await lists.getEmployees(department.Id)).Select(e => e.ToModel()).ToList())
    {
    }
}
