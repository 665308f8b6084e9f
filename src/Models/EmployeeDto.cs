/*
 * Holds an employee as received, with a combined display name and a conversion to Item.
 */
namespace Visitors.app.Models
{
    public class EmployeeDto
    {
        public string? Id { get; set; }
        public string? DeparmentId { get; set; }
        public string? FirstName { get; set; }
        public string? LastName { get; set; }
        /// <summary>
        /// The name is joined as "last, first": FirstName "X" and LastName "Y" give "Y, X". A null
        /// part becomes empty, so a null LastName gives ", X".
        /// </summary>
        public string? Name { get => LastName + ", " + FirstName; }

        /// <summary>
        /// Only Id and the combined Name are carried over, so DeparmentId is dropped.
        /// </summary>
        public Item ToModel()
        {
            return new Item
            {
                Id = this.Id,
                Name = this.Name
            };
        }
    }
}
