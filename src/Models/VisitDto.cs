/*
 * Carries the data for one visit. The required members must be set in any object initializer,
 * while the visitor's document, photo, names and source are optional.
 */
namespace Visitors.app.Models
{
    public class VisitDto
    {
        public required string VisitorId { get; set; }
        public string? VisitorDocumentId { get; set; }
        public string? VisitorPhoto { get; set; }
        public string? VisitorFirstName { get; set; }
        public string? VisitorLastName { get; set; }
        public string? VisitorSourceId { get; set; }
        public required string DepartmentId { get; set; }
        public required string EmployeeId { get; set; }
        public required string MotiveId { get; set; }
        public required string OtherMotive { get; set; }
        public required string CardId { get; set; }
    }
}
