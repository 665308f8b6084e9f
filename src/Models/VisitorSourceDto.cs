/*
 * Request body sent when a new visitor source is created.
 */
using System.Text.Json.Serialization;

namespace Visitors.app.Models;

public class VisitorSourceDto
{
    public required string Name { get; set; }
    public bool IsActive { get; set; }
}
