/*
 * Base view model that adds busy and validation-error properties to the toolkit's validator. It
 * shows alert and prompt dialogs through an assignable Page, which starts as a new Page until it
 * is replaced.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Threading.Tasks;

namespace Visitors.app.Pages;

public partial class BaseViewModel : ObservableValidator
{
    [ObservableProperty] bool _isBusy = false;
    public Page Page { get; set; } = new Page();

    [ObservableProperty]
    string _validationErrors;
    
    protected async Task DisplayAlert(string title, string message, string cancel = "Entiendo")
    {
        await Page.DisplayAlert(title, message, cancel).ConfigureAwait(false);
    }

    protected async Task<string?> DisplayPrompt(string title, string message, string InitValue = "", string accept = "OK", string cancel = "Cancelar")
    {
        // Passes no placeholder or keyboard type and limits input to 50 characters; the result is
        // the entered text, or null when cancelled.
        return await Page.DisplayPromptAsync(title, message, accept, cancel, null, 50, null, InitValue);
    }
}
