/*
 * Holds the Id, name, address and icon of a printer, all of which may be null.
 */
namespace Visitors.app.Models
{
    public class CurrentPrinter
    {
        public string? Id { get; set; }
        public string? Name { get; set; }
        public string? Address { get; set; }
        public string? Icon { get; set; }
    }
}
