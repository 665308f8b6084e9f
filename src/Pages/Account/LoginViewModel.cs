/*
 * Backs the login screen. Login first validates the user name and password against their
 * DataAnnotations rules and lists any messages in ValidationErrors. Only when both pass does it
 * call IAuthService.Auth. A successful response is saved to Preferences as the current user with
 * an "isLogin" flag, its token is handed to TokenService, and the Shell moves to the home page. A
 * null response or any exception restores the button and shows the same message about wrong
 * credentials.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.ComponentModel.DataAnnotations;
using Visitors.app.Models;
using Visitors.app.Pages;
using Visitors.app.Services;

namespace Visitors.app.Pages.Account
{
    public partial class LoginViewModel : BaseViewModel
    {

        private readonly IAuthService _authService;
        private readonly TokenService _tokenService;

        /// <summary>
        /// Both fields must be present and at least 5 characters long. A 3-character user name
        /// fails MinLength and blocks the login call.
        /// </summary>
        [Required(ErrorMessage = "-*Usuario Requerido")]
        [MinLength(5, ErrorMessage = "-*Ingrese un usuario Valido")]
        [ObservableProperty]
        string _userName = "";

        [Required(ErrorMessage = "-*Contraseña Requerido")]
        [MinLength(5, ErrorMessage = "-*Ingrese una contraseña Valida")]
        [ObservableProperty]
        string _password = "";

        /// <summary>
        /// Hidden while a login request is in flight and shown again on every failure path.
        /// </summary>
        [ObservableProperty]
        bool _isBtnVisible = true;

        public LoginViewModel(IAuthService authService, TokenService tokenService)
        {
            _authService = authService;
            _tokenService = tokenService;
        }
        
        [RelayCommand]
        async Task Login()
        {
            // Clears the messages left by an earlier attempt before validating again.
            ValidationErrors = "";
            ValidateAllProperties();

            if (HasErrors)
            {
                // When HasErrors is set, the messages are rebuilt with Validator.TryValidateObject
                // and joined one per line.
                var validationResults = new List<ValidationResult>();
                var validationContext = new ValidationContext(this);
                Validator.TryValidateObject(this, validationContext, validationResults, validateAllProperties: true);
                ValidationErrors = string.Join("\r\n", validationResults);
                return;
            }

            IsBusy = true;
            IsBtnVisible = false;

            // Validation runs on the untrimmed text, while the request sends trimmed values, so "
            // abc  " passes the length check but sends "abc".
            var req = new AuthenticateRequest()
            {
                Username = UserName.Trim(),
                Password = Password.Trim()
            };

            try
            {
                AuthenticateResponse? response = await _authService.Auth(req);
                // A null response counts as rejected credentials, and the busy state and the
                // button are reset before the alert.
                if (response == null)
                {
                    IsBusy = false;
                    IsBtnVisible = true;
                    await DisplayAlert("", "El nombre de usuario o la contraseña no son correctos", "Entiendo");
                    return;
                }

                // The user is stored as JSON through ToUserString, and the flag marks the session
                // as signed in.
                Preferences.Default.Set("currentUser", response.ToUserString());
                Preferences.Default.Set("isLogin", true);
                _tokenService.SetToken(response.Token);

                // IsBtnVisible is left false on success because the page is navigated away from.
                IsBusy = false;
                // The "//" prefix makes this an absolute Shell route to HomePage.
                await Shell.Current.GoToAsync("//HomePage");
            }
            catch (Exception ex)
            {
                // Any failure from Auth, storage or navigation is shown with the same credentials
                // message.
                IsBusy = false;
                IsBtnVisible = true;
                await DisplayAlert("", "El nombre de usuario o la contraseña no son correctos", "Entiendo");
            }
        }
    }
}
