/*
 * Holds a visit motive, and AddNote marks whether it takes an extra note.
 */
namespace Visitors.app.Models
{
    public class MotiveDto
    {
        public string? Id { get; set; }
        public string? Name { get; set; }
        public bool AddNote { get; set; }
    }
}
