/*
 * Drives the visitor check-in screen: it loads the list of visit motives, looks up a visitor by
 * the typed document number to fill in name, source and photo, checks the required fields,
 * registers the visit through the visit service, optionally prints a ticket on a Bluetooth Zebra
 * printer, and then resets the form. All form state lives in generated observable properties that
 * the page binds to, and Clear returns most of them to their starting values. CheckDocument is
 * meant to run before ItemRegisterVisit, because the lookup supplies VisitorId and the source data
 * that the check-in sends. IsBusy is raised around each service call and lowered in a finally
 * block.
 */
using Visitors.app.Models;
using Visitors.app.PrintStation;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.ComponentModel.DataAnnotations;
using Zebra.Sdk.Printer;
using Visitors.app.Services;
using Zebra.Sdk.Comm;

namespace Visitors.app.Pages.Visitor
{
    public partial class CheckInViewModel : BaseViewModel
    {
        /// <summary>
        /// Both services come in through the constructor: the lists service supplies motives and
        /// visitor lookups, and the visit service performs the check-in.
        /// </summary>
        private readonly IListsService _listsService;
        private readonly IVisitService _visitService;

        /// <summary>
        /// Holds the document number as typed for lookup, while VisitorDocumentId holds the value
        /// actually sent with the visit.
        /// </summary>
        [ObservableProperty]
        private string _documentId = "";

        /// <summary>
        /// Starts as, and is reset to, the icon_no_photo.png file until a lookup supplies a photo.
        /// </summary>
        [ObservableProperty]
        private ImageSource _visitorPhoto;

        [ObservableProperty]
        private string _detailMotive = "";

        [ObservableProperty]
        private string _visitorId = "";

        /// <summary>
        /// The Required checks run in ItemRegisterVisit. Required rejects empty strings by default,
        /// so these fields fail until the operator or the lookup fills them.
        /// </summary>
        [ObservableProperty]
        [Required(ErrorMessage = "-*Documento Visitante Requerido")]
        private string _visitorDocumentId = "";

        [ObservableProperty]
        [Required(ErrorMessage = "-*Nombre Visitante Requerido")]
        private string _visitorFirstName = "";

        [ObservableProperty]
        [Required(ErrorMessage = "-*Apellido Visitante Requerido")]
        private string _visitorLastName = "";

        [ObservableProperty]
        private string _visitorSourceId = "";

        [ObservableProperty]
        private string _visitorSource = "";

        [ObservableProperty]
        private string _visitorCardNo = "";

        /// <summary>
        /// Sent as the visit's photo only when it is not blank; otherwise the DTO's photo is left
        /// unset.
        /// </summary>
        [ObservableProperty]
        private string _visitorPhotoUpload = "";

        [ObservableProperty]
        [Required(ErrorMessage = "-*Dónde se dirige  Requerido")]
        private string _departmentId = "";

        [ObservableProperty]
        [Required(ErrorMessage = "-*Con quién se dirige Requerido")]
        private string _department = "";

        [ObservableProperty]
        private string _employeeId = "";

        [ObservableProperty]
        private string _employee = "";

        /// <summary>
        /// A null motive fails Required, which is what lets ItemRegisterVisit read Motive.Id
        /// without a null check.
        /// </summary>
        [ObservableProperty]
        [Required(ErrorMessage = "-*Motivo de Visita Requerido")]
        private MotiveDto _motive;

        /// <summary>
        /// Index of the chosen motive; -1 means nothing is selected and is restored by Clear.
        /// </summary>
        [ObservableProperty]
        private int _motiveIndex = -1;

        [ObservableProperty]
        private List<MotiveDto> _listMotives;

        /// <summary>
        /// CheckDocument sets this to false when the server has no document on record, which lets
        /// the operator type a new visitor's details.
        /// </summary>
        [ObservableProperty]
        private bool _visitorIsReadOnly = true;

        [ObservableProperty]
        private bool _visitorAddPhoto = false;

        [ObservableProperty]
        private string _printerIcon = "ic_no_print.png";

        /// <summary>
        /// Set outside this code; when blank, ItemRegisterVisit skips printing entirely.
        /// </summary>
        [ObservableProperty]
        private string _printerAddress;

        [ObservableProperty]
        private string _printerName = "NONE";

        public CheckInViewModel(IListsService listsService, IVisitService visitService)
        {
            _listsService = listsService;
            _visitService = visitService;
            VisitorPhoto = ImageSource.FromFile("icon_no_photo.png");
            // The load is not awaited, so the constructor returns at once and motives arrive
            // later; DelayedLoad handles its own errors.
            DelayedLoad().ConfigureAwait(false);
            ListMotives = new List<MotiveDto>();
        }

        private async Task DelayedLoad()
        {
            try
            {
                IsBusy = true;

                ListMotives = await _listsService.getMotives();
            }
            catch (Exception e)
            {
                // The load starts in the constructor, before the page is set, so the alert goes
                // through the shell.
                await Shell.Current.DisplayAlert("", e.Message ?? "", "Entiendo");
            }
            finally
            {
                // Cleared even when the load fails, so the busy indicator never stays on.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Runs synchronously and returns a completed task. It leaves the printer fields and
        /// ListMotives untouched, so the printer choice and the motive list carry over from one
        /// visit to the next.
        /// </summary>
        public Task Clear()
        {
            DocumentId = "";
            DetailMotive = "";
            VisitorId = "";
            VisitorDocumentId = "";
            VisitorFirstName = "";
            VisitorLastName = "";
            VisitorPhoto = ImageSource.FromFile("icon_no_photo.png");
            VisitorSourceId = "";
            VisitorSource = "";
            VisitorCardNo = "";
            VisitorPhotoUpload = "";
            DepartmentId = "";
            Department = "";
            EmployeeId = "";
            Employee = "";
            Motive = null;
            MotiveIndex = -1;
            VisitorIsReadOnly = true;
            VisitorAddPhoto = false;
            return Task.CompletedTask;
        }

        [RelayCommand]
        private async Task ClearInput()
        {
            await Clear();
        }

        [RelayCommand]
        private async Task CheckDocument()
        {
            if (DocumentId == null)
            {
                return;
            }

            // Numbers shorter than seven characters are ignored without a lookup: for example,
            // "123456" (6 characters) returns here.
            if (DocumentId?.Length < 7)
            {
                return;
            }

            try
            {
                IsBusy = true;

                var data = await _listsService.getVisitor(DocumentId ?? "");
                // A visitor with a check-in still open is only reported; the form is left as it
                // was and nothing else is filled.
                if(data.CheckIn)
                {
                    await DisplayAlert("Visitante Activo", $" {data.FullName}, Llegada previa activa", "Entiendo");
                    return;
                }

                VisitorId = data.Id;
                // The server's document wins when it has one; otherwise the typed number is kept
                // so that a new visitor can be registered under it.
                VisitorDocumentId = !string.IsNullOrWhiteSpace(data.DocumentId)? data.DocumentId : DocumentId ?? "";
                VisitorFirstName = data.FirstName;
                VisitorLastName = data.LastName;
                // Name fields are locked only when the person is already on record.
                VisitorIsReadOnly = !string.IsNullOrWhiteSpace(data.DocumentId);
                VisitorAddPhoto = string.IsNullOrWhiteSpace(data.Photo);
                VisitorSourceId = data.VisitorSourceId ?? "";
                VisitorSource = data.VisitorSource ?? "";
                // The ?? replaces only a null photo with the built-in base64 image, so a lookup
                // without a photo still shows something.
                string base64Image = data.Photo ?? "iVBORw0KGgoAAAANSUhEUgAAAIAAAACACAYAAADDPmHLAAAAAXNSR0IArs4c6QAADNlJREFUeF7tnXfMPkURx7/YBRGxoLFgl9iwEBV7Q1QQu7EBwUpiQaNiw95ApYiKKHYh1mhEQUXsHXsXsYuaWLFBFOt+zD7+fr6+t7t3z97u3N1O8uT9493b25n93u7M7MzsNmq0aAlss2juG/NqAFg4CBoAGgAWLoGFs99WgAaAhUtg4ey3FaABYOESWDj7bQVoAFi4BBbOflsBGgAWLoGFs99WgAaAhUtg4ewvYQW4qqTdJV1T0i6Sri5pe0k7StrOz//Zks6S9CdJZ0j6rqTTJX1W0g/njJE5AuACkvaWdFdJt5V0xTUn8MeSPirpREnvl3Tumv2ZenxOANhV0sPdl3s/SZcYScq/kfRWScdJ+sZI7yja7RwAcH33VT5V0r2lYvEN/5J0sqTnSTqt6IxlftmUAcDSfrSku2WWSd/u3iXpsZLO7PughfZTBMD5JD1B0tMlbWtBiJJQIp8j6UhJfzcypqRhTA0Al/d78M2TuCvf6POS7isJxXESNCUAoNm/cUQFL9eEoSju50zPD+TqcMx+pgIAtPtXSDrvQGF8z5tyX/U2/k8k/c5tJX/2/V1E0sUlXcn7ClAsMSGvNvB9/5B0oKTXDny+2GNTAMDT3MQ/d4BEvulXjLdL+umA53kERZMlfX9J1+7ZB5YCY39Bz+eKNrcOgCGTz9KL0D+ZWZK3knSIpD179ouJemjPZ4o1twwAlv1X9ZAEy/sj3QR9psczQ5reQtIxknA8pRArwcOsbgdWAYDCh+s1Zc/HNcuX+ZKCJhim6OO8I+j8CSjANLyLpFMS2hZtYhEAOzs//pcTtf0f+T36C0WltuVlN3GHTG9LPG/4tQP1Ddxq8PNKY930tdYAwJf1MUkpdv4XJe3lln0EW5M4dzjJnzjGxoFecruCK1VsPMV859GB+AZPSdSaP+JdwCszLrX/sdpxvPweB97bJLzgie4Y+sUJ7Yo0sbQCsPR/e6sz+i4BsNzzFVmZ/NU4AQHHxrtFZu4cb1Ka8BZaAsC7Ew522PPZd2sv+11zvJPblnAHx2IQ3ulPL4t85aGXWAHAjROOVf/mvrBb+yid6oILDABe2OsJTAkR7Wopr/8dlxUAsH/uExHYwZIOtzzzW43tSZIOi4yVFe8etfmxAAAcKjhxQmPh/zeypD1HJg5rBlP2uoF2OIjgHZd1NbIAgJd7D15ICJiFY3v4ck8CruOPRzp9mTuUOij3i/v0VxsA7JM4Ri4ZGDS+/Tv3YcpQ21Ml7REYz29dfOFlawaa1gYAeyAhVSHiS8p9sFMKIyitOLZCREgbOlAVqg2A17vomQMCnH9L0nWqSCbfS4keDvHwGn9YlO+NPXqqDQCcISGbeUqaf5fYnxw5DibxhOSVKlQTADD9/QjXgGNoMEcVgW7yUqKMcGCF6CoJbUbhpyYA9nXIPz7AFWFc1xiF6/KdAvTQV/5Ax+ubyw+rXCLFZrwR5kXETxeRfUNc3Rzo1ZIeGmCEkPJn1mC05grwjog//BGSjq0hlBHe+SgX34DN30XEFJDSVpxqAuArkoi+7aLbS+LYdw6ELwCfQBfhNYydIo4ih5oAQDFCQeqiaorRCJKGlx8E+kUWtClONQGAF4xY/C4i0obY/TkQns7QETbJJJeqwWhNAPw1cmR6wZou0syTAS9/CfSJLC6U+Z1J3TUAJIlp7UYNAJuIsG0BW4SyyC1gSUpgzOu5SCUwZgZiOn147cXXRgd3kPTBwFAWaQbGHEGkeZERPAd6tLN4XhpgZJGOoJgrGPcp+YFzII58HxJgZJGuYA5ATggIhQMUavrNgXAChRw9D3B1Cd5Sg9GaZmDMO4Y88BRSzGHKlMLnlWuVlakJACY1ZgmYSqMaiMJYuhurw9BKJAOHtOWx2gB4nfvCHxTgglSxvpU51hZK5g5iIWFVdZ3aACAgkgSJEBFY+YnMk1KqO+oMxU40KWn73lID2vie2gCguMIvImHh2M93rCWgNd+LH4NE1i7igOhyrsAFaW9VqDYAYJpACQImQnRLF1//qSoSGv5SUsXJFg4RvoHHDH/F+k9aAADpU1+LpIZ93QdMTKUKJysbns6Q/vJPnxpG6Hs1sgAAmE9JDSfh8kXVJNXvxTHNn95IiLlXv27zt7YCgBu6IkqUfAmNh32SZdV6jiD1C1BaY+nhJLvCc1WyAgCEQNGEe0akgVOIvPpfVZVa98sv4wtEXCEyPopXUoCyOlkCAELD7qdsa4jQBzANf19dev87gIt6pY/VLERcS8P1NSaqhVkCAELD8/fChIkl4RL7GWFaICafBE+AGaPH+7LysXZF/m8NABRWwHSiGmeMvuTLxNXeDi7ttqX3OQDEvnz4oV4A4e4UkzZB1gCAULgTABMqVDNgJTx0AhIqPldJmjfz9xfE9nyGB1ApFInjywxZBADCuZMvvphSKhbrgNtDjihYQgY7n1tLni0ptVQsRS4+ZGbm/UCsAoDhEUDBQUnqGDl0waM49rkBpihlbVIPqagF9GB3tP0Ga5PPeFKFW2vslFp/fs+X85Vxm1esPk/Pbv9zgQTJrCHf/mZ9Uh8gRbHtO54s7a0DACbxqgGCvmPFpHyTL+Y8tCongRqrCyMw3foQXz5jNzv5U1gBVgJnCeXuAKyEIUTQBaYjyiXXwqI8kpew9ZUxpKIRgURNAjR6lvqh+XqcWXBHgMllf2sB9v2qhgg/1zMcCVNQokoOXQ8m0PaJdzSn8G3Gw5QAwPixuQkkDZVe6zFX2ZuigN7fmqkX4nJqAIAXtgFu6qSiRsxtnH2GOzrEI/ksf5OpGSdPCvNTBMCKL5wvR1U+UkXRI8GF62NM+PZTJn2qOkAXb9dzZwL414mtT3Ec9ZXRZu1Xl0eT0FG94vc6DE15BdjIN8UYV9fHj6UoouCtro+vGsmzzqTPbQXYKAtcs7hdOS3EaYMtvw5RyJHIXk77qFtcLYBzHSa6np3TCtDFIwDY3Z/B7+KTMC7mrpnjt1Ii8QcQX3CWL16Jr+B0fznFUCfSGPOVvc8lACC70ObUYQPAnGZzAC8NAAOENqdHGgDmNJsDeGkAGCC0OT3SADCn2RzASwPAAKHN6ZEGgDnN5gBeGgAGCG1OjzQAzGk2B/DSADBAaHN6pAFgTrM5gJc5AgCeOAAibp+/BHru7GMJCfzkjgJKs1PBe1svs3NcBC8l2ynpTrAo9xRw9MuNZQSQciJIlDFVzYgFmA3NAQBMLilaN5VEbj4TP1aoGKeGXPZ8mj8ppFbBmVNGwxQBwNdLgiXpY3sauFruDAe+U3ysAEWhWEkmQ1MBANU29pJ0H0n7uDzA7Y1K+I++5BtxgmQMmw8esQ4AsnHIEdzPVQ7fyeikdw0LHYI8BgpFE1xikqwCgPoAFIXae0BKmEVBf9qniJ1kTYm0BIDz+BBv4v1TM28tTnZoTGQwE0lMPSQT1oQVABDASUYvNQOXQNQ5OsTXQKjKb20AcHPokS6Vm9TrnHSut93R0PlxETX2PPY9Nv/Zkv6wITl0B0nbed8AvgL8B9xXwI+EURJFY6Xf+vKA1UBOA4Uyq1AtAKDFk/LNtTAs/esSzhvy8sgApi4AtnruFC2STsg9IGuYH+VrcSytS4yTghPUHlhlK6/bZ/LzNQCAGcddQNQCWodI9ebKdWxwJrz0ngpwAQS+CLKBQ/cgp/CJ15ELs09OaZyrTUkA4HY91C3DB60x+J/5Eqvk3QMAS4TJSjGJfZ35xzVxQwnTESAUWQ1KAYCyqNyJM1QwZORQJ5glvvSX3ncikSk6zcHeW9n3edqjs1D9jOvkRqUSANhf0iudHXzhnpxQTRtv2pQTMHf11cSoGdC3ugkuZXwhR/eUW6/mYwIAjflYXyGrz6D4wikCwbVyfAlzIKwIStmhK/SVOZXSUJZHcSv3HUzqZOzonR19zTvMIZjFczZHYis8xil6/O1DyOPurgwedwxnpTEAgP3Mnk0iZiqRmPkMbx3kNt9Sx1CqHVsBSh5bG76HVPqO1ymwFrJRbgAw6adKSimdumLiREkHSvplNq6m0RH1jo7zaeypI2byuYcY51YWygkAGGIJ528KrZQc7s2xrtmn8DOkDfLnziBqCaZ6GflQqIqS5YPJCQAEgNZ6WIIkahd5Thhi0Sa7+cojKRdIUoyKGsVZKDcAGBQD5ESvi7grh8siCZ5otEUC6AM4uFD2uoiJR77ZaAwAhFYCNGA8gdj4jf5fAszH4b7q2Mb/Zv3yV52PBYDNQMA+R+HkRnEJbNxKR5l8hjEmAFYgWJ36Ueu3UboEDvDl8omTyLbnb3z92ADgfdfyMfXprLeWKwmMLrsSAGjTaVgCDQCGJ6fE0BoASkjZ8DsaAAxPTomhNQCUkLLhdzQAGJ6cEkNrACghZcPvaAAwPDklhvZv6TTlkJFNmvEAAAAASUVORK5CYII=";
                // Makes sure photo capture is offered whenever the server returned no photo,
                // alongside the whitespace check above.
                if (string.IsNullOrEmpty(data.Photo))
                {
                    VisitorAddPhoto = true;
                }

                // A malformed photo string makes Convert.FromBase64String throw FormatException,
                // which the catch below shows as an alert.
                byte[] imageBytes = Convert.FromBase64String(base64Image);
                // The factory creates a new stream on each call, so the image can be read again
                // from the same bytes.
                VisitorPhoto = ImageSource.FromStream(() => new MemoryStream(imageBytes));

                // An empty server document marks an unknown person, so the operator is told to
                // type the names by hand.
                if (string.IsNullOrWhiteSpace(data.DocumentId))
                {
                    await DisplayAlert("Persona no encontrada", "Debe Completar Nombre y Apellido del visitante", "Entiendo");
                }
            }
            catch (Exception e)
            {
                await DisplayAlert("", e.Message ?? "", "Entiendo");
            }
            finally
            {
                IsBusy = false;
            }
        }

        [RelayCommand]
        private async Task ItemRegisterVisit()
        {
            // Clears earlier messages so that a successful pass does not show stale errors.
            ValidationErrors = "";
            ValidateAllProperties();
            // HasErrors only says whether something failed, so TryValidateObject is run again to
            // collect the individual messages. Joining the ValidationResult objects uses their
            // ToString, which yields each ErrorMessage, giving one line per missing field.
            if (HasErrors)
            {
                var validationResults = new List<ValidationResult>();
                var context = new ValidationContext(this);
                Validator.TryValidateObject(this, context, validationResults, true);
                ValidationErrors = string.Join("\r\n", validationResults);
                await DisplayAlert("Campos Requeridos", ValidationErrors, "Entiendo");
                return;
            }

            try
            {
                IsBusy = true;
                // Motive is non-null here because Required on it passed validation.
                var input = new VisitDto
                {
                    VisitorId = this.VisitorId,
                    VisitorDocumentId = this.VisitorDocumentId,
                    VisitorFirstName = this.VisitorFirstName,
                    VisitorLastName = this.VisitorLastName,
                    VisitorSourceId = this.VisitorSourceId,
                    DepartmentId = this.DepartmentId,
                    EmployeeId = this.EmployeeId,
                    MotiveId = this.Motive.Id,
                    OtherMotive = this.DetailMotive,
                    CardId = this.VisitorCardNo
                };
                if (!string.IsNullOrWhiteSpace(VisitorPhotoUpload))
                {
                    input.VisitorPhoto = this.VisitorPhotoUpload;
                }
                var user = CurrentUser.Get();
                // The visit is saved before any printing, so a printer failure cannot undo the
                // check-in.
                var result = await _visitService.Checkin(user.Id, input);
                if (!string.IsNullOrWhiteSpace(PrinterAddress))
                {
                    // Declared outside the lambda so that the finally block can close it; it stays
                    // null if creating the connection throws.
                    Connection connection = null;
                    // Every printing error is swallowed, so the saved check-in is still confirmed,
                    // the form is cleared and navigation goes ahead.
                    try
                    {
                        // The Zebra calls block, so they run on a pool thread and are awaited,
                        // which keeps the UI thread free.
                        await Task.Factory.StartNew(() =>
                        {
                            connection = ConnectionCreator.CreateBluetoothConnection(PrinterAddress);
                            connection.Open();
                            // The printer is addressed in CPCL, and the text from result.toPrint()
                            // is sent as a raw command in that language.
                            ZebraPrinter printer = ZebraPrinterFactory.GetInstance(PrinterLanguage.CPCL, connection);
                            ZebraPrinterFactory.CreateLinkOsPrinter(printer);
                            printer.SendCommand(result.toPrint());
                            // Waits half a second after sending before the finally block closes
                            // the connection.
                            System.Threading.Thread.Sleep(500);
                        });
                    }
                    catch
                    {

                    }
                    finally
                    {
                        // Closing also runs off the UI thread, and a ConnectionException from
                        // Close is ignored so that the success path continues.
                        await Task.Factory.StartNew(() =>
                        {
                            try
                            {
                                connection?.Close();
                            }
                            catch (ConnectionException)
                            {

                            }
                        });
                    }
                }
                // Confirms using the Visitor text from the check-in result.
                await DisplayAlert("Registro de Visita", result.Visitor, "Entiendo");
                await Clear();
                // The leading // makes this an absolute Shell route, so navigation goes back to
                // HomePage instead of pushing another page.
                await Shell.Current.GoToAsync("//HomePage");
            }
            catch (Exception e)
            {
                // On failure the form keeps its values, so the operator can retry without typing
                // them again.
                await DisplayAlert("Registro de Visita", e.Message, "Entiendo");
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
