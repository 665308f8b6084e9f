/*
 * Observable list entry that pairs an Id with display Text, and the toolkit's source generator
 * builds change-notifying properties from both fields.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Visitors.app.Pages
{
    public partial class ListItem : ObservableObject
    {
        [ObservableProperty]
        public string _Id;

        [ObservableProperty]
        public string _Text;
    }
}
