/*
 * Provides a bindable printer record.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Visitors.app.Models
{
    public partial class Printer : ObservableObject
    {
        /// <summary>
        /// The toolkit generates the public Id, Name, Address and Icon properties with change
        /// notifications.
        /// </summary>
        [ObservableProperty]
        private string _id;
        [ObservableProperty]
        private string _name;
        [ObservableProperty]
        private string _address;
        [ObservableProperty]
        private string _icon;
    }
}
