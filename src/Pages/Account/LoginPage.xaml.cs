/*
 * Login page bound to its LoginViewModel, which gets a reference back to the page.
 */
namespace Visitors.app.Pages.Account;

public partial class LoginPage : ContentPage
{
    public LoginPage(LoginViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
        viewModel.Page = this;
    }
}
