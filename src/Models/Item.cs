/*
 * Provides a bindable Id and Name pair used for lists of choices.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Visitors.app.Models
{
    public partial class Item : ObservableObject
    {
        /// <summary>
        /// The toolkit generates the Id and Name properties, which raise change notifications.
        /// </summary>
        [ObservableProperty]
        private string _id;
        [ObservableProperty]
        private string _name;
    }
}
