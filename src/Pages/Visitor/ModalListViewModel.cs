/*
 * Backs ModalListPage. Load runs the loader it was given and shows any failure as an alert. A
 * one-shot TaskCompletionSource carries the outcome to whoever awaits Dismissed. Choose and Cancel
 * race to settle it, and only the first one counts, while only Choose closes the page.
 * AddVisitorSource creates a visitor company through the API and chooses it at once.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Visitors.app.Models;
using Visitors.app.Services;

namespace Visitors.app.Pages.Visitor
{
    public partial class ModalListViewModel : BaseViewModel
    {
        private readonly IListsService _listsService;
        private readonly Func<IListsService, Task<List<Item>>> _load;
        private readonly TaskCompletionSource<ItemDto?> _dismissed = new();

        [ObservableProperty]
        private string _title = "";

        [ObservableProperty]
        private List<Item> _items = [];

        public ModalListViewModel(IListsService listsService, Func<IListsService, Task<List<Item>>> load)
        {
            _listsService = listsService;
            _load = load;
        }

        public Task<ItemDto?> Dismissed => _dismissed.Task;

        public async Task Load()
        {
            try
            {
                IsBusy = true;
                // If the loader throws, Items keeps its previous value, and the alert shows the
                // exception message.
                Items = await _load(_listsService);
            }
            catch (Exception e)
            {
                await DisplayAlert("", e.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Gives the item, or null, to the page that opened this one and closes it.
        /// </summary>
        public async Task Choose(Item? item)
        {
            // TrySetResult returns false once the task is settled, so a second choice, or one
            // after Cancel, neither changes the result nor pops the page again.
            if (_dismissed.TrySetResult(item == null ? null : new ItemDto { Id = item.Id, Name = item.Name }))
                await Page.Navigation.PopModalAsync();
        }

        public void Cancel()
        {
            _dismissed.TrySetResult(null);
        }

        /// <summary>
        /// Asks for a new visitor company's name, adds it and chooses it.
        /// </summary>
        [RelayCommand]
        private async Task AddVisitorSource()
        {
            var name = await DisplayPrompt("Nueva Empresa", "Nombre de la empresa del visitante");
            if (string.IsNullOrWhiteSpace(name))
                return;
            try
            {
                IsBusy = true;
                // The name is trimmed first: "  North Office " is saved as "North Office".
                var source = await _listsService.postVisitorSource(new VisitorSourceDto { Name = name.Trim(), IsActive = true });
                await Choose(source.ToModel());
            }
            catch (Exception e)
            {
                await DisplayAlert("", e.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
