/*
 * Holds a generic Id and name record as received from outside the app.
 */
namespace Visitors.app.Models
{
    public class ItemDto
    {
        public string? Id { get; set; }
        public string? Name { get; set; }

        /// <summary>
        /// Copies both values into a bindable Item.
        /// </summary>
        public Item ToModel()
        {
            return new Item()
            {
                Id = this.Id,
                Name = this.Name
            };
        }
    }
}
