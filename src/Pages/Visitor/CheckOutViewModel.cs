/*
 * Drives a visitor check-out screen: a typed document ID is looked up among the current user's
 * visits, the match is copied into Visiting with a fixed embedded photo, and CheckoutVisit then
 * checks out that visit by Visiting.Id. It therefore depends on CheckDocument having filled
 * Visiting first. Clear restores the three bound properties to their constructor values. IsBusy is
 * raised around each service call and lowered on success and failure.
 */
using System;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using Visitors.app.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Maui.Controls;
using Visitors.app.Models;

namespace Visitors.app.Pages.Visitor
{
    public partial class CheckOutViewModel : BaseViewModel
    {
        [ObservableProperty]
        string _documentId = "";

        [ObservableProperty]
        ImageSource _visitorPhoto;

        [ObservableProperty]
        Visiting _visiting = new Visiting();

        private readonly IVisitService _visitService;

        public CheckOutViewModel(IVisitService visitService)
        {
            _visitService = visitService;
            VisitorPhoto = ImageSource.FromFile("icon_no_photo.png");

        }

        public Task Clear()
        {
            DocumentId = "";
            VisitorPhoto = ImageSource.FromFile("icon_no_photo.png");
            Visiting = new Visiting();
            return Task.CompletedTask;
        }
        [RelayCommand]
        async Task ClearInput()
        {
            await Clear();
        }

        [RelayCommand]
        async Task CheckDocument()
        {
            if (DocumentId == null)
            {
                return;
            }
            // IDs under seven characters stop silently with no service call: "123456" (6) returns
            // here, while "1234567" goes on to the lookup.
            if (DocumentId?.Length < 7)
            {
                return;
            }
            try
            {
                IsBusy = true;
                var user = CurrentUser.Get();
                var visiting = await _visitService.Get(user.Id, this.DocumentId);
                // The fields are copied into a fresh Visiting, so the bound property is replaced
                // rather than the returned object being reused.
                Visiting = new Models.Visiting
                {
                    Id = visiting.Id,
                    Department = visiting.Department,
                    Employee = visiting.Employee,
                    Motive = visiting.Motive,
                    OtherMotive = visiting.OtherMotive,
                    Visitor = visiting.Visitor,
                    VisitorSource = visiting.VisitorSource,
                    CheckinTime = visiting.CheckinTime,
                    TimeElapsed = visiting.TimeElapsed
                };
                // The photo comes from a Base64 resource, not from the visit record, so every
                // found visit shows the same image.
                var image = Visitors.app.Resources.Photos.visitor_checkin;
                byte[] imageAsBytes = Convert.FromBase64String(image);
                // The factory builds a new MemoryStream over the same bytes each time the image
                // source opens it.
                VisitorPhoto = ImageSource.FromStream(() => { return new System.IO.MemoryStream(imageAsBytes); });
                IsBusy = false;
            }
            catch (Exception)
            {
                IsBusy = false;
                // Resetting Visiting after a failed lookup keeps an earlier visit from staying
                // selected for checkout.
                Visiting = new Models.Visiting();
                await DisplayAlert("", "Registro de visita, no encontrado", "Entiendo");
            }
        }

        [RelayCommand]
        async Task CheckoutVisit()
        {
            try
            {
                IsBusy = true;
                var user = CurrentUser.Get();

                await _visitService.CheckOut(user.Id, this.Visiting.Id);
                IsBusy = false;
                await DisplayAlert("Registro de Salida", Visiting.Visitor, "Entiendo");
                // The form is cleared before navigating home, so the next check-out starts with
                // empty input.
                await Clear();
                await Shell.Current.GoToAsync("//HomePage");
            }
            catch (Exception ex)
            {
                IsBusy = false;
                await DisplayAlert("", ex.Message ?? "", "Entiendo");
            }
        }
    }
}
