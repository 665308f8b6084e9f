/*
 * Holds one visitor found by document number; FullName is read-only and rebuilt on each read as
 * LastName, a comma and space, then FirstName.
 */
using System.Text.Json.Serialization;

namespace Visitors.app.Models;

public class VisitorDto
{
    public required string Id { get; set; }
    public required string DocumentId { get; set; }
    public bool CheckIn { get; set; }

    public string FullName { get => LastName +", "+ FirstName; }

    public required string FirstName { get; set; }
    public required string LastName { get; set; }
    public string? Photo { get; set; }
    public string? Gender { get; set; }
    public string? VisitorSourceId { get; set; }
    public string? VisitorSource { get; set; }
}
