// Stand-in for the visitors API server, which cannot be had here.
namespace VisitorsApi;

// Seed file shape; visitors and visitor sources grow at run time.
public sealed class Seed
{
    public List<User> Users { get; set; } = [];
    public List<Company> Companies { get; set; } = [];
    public List<Department> Departments { get; set; } = [];
    public List<Employee> Employees { get; set; } = [];
    public List<MotiveDto> Motives { get; set; } = [];
    public List<ItemDto> VisitorSources { get; set; } = [];
    public List<Visitor> Visitors { get; set; } = [];
}

public sealed record User(string Id, string Username, string Password, string FirstName, string LastName,
    string? CompanyId, string? Company, string? LocationId, string? Location);

public sealed record Company(string Id, string Name, string? LocationId, string? Location);

public sealed record Department(string Id, string CompanyId, string Name);

public sealed record Employee(string Id, string DepartmentId, string FirstName, string LastName);

public sealed record Visitor(string Id, string DocumentId, string FirstName, string LastName,
    string? Photo, string? Gender, string? VisitorSourceId);

public sealed class Visit
{
    public required string Id { get; init; }
    public required Visitor Visitor { get; init; }
    public string? VisitorSourceId { get; init; }
    public string? DepartmentId { get; init; }
    public string? EmployeeId { get; init; }
    public string? MotiveId { get; init; }
    public string? OtherMotive { get; init; }
    public string? CardId { get; init; }
    public string? UserId { get; init; }
    public DateTime CheckinTime { get; init; }
    public DateTime? CheckoutTime { get; set; }
}

// Wire shapes, serialized camelCase by the default web JSON options.
public sealed record AuthenticateRequest(string? Username, string? Password);

public sealed record AuthenticateResponse(string Id, string FirstName, string LastName, string Username,
    string? CompanyId, string? Company, string? LocationId, string? Location, string Token);

public sealed record ItemDto(string Id, string Name);

public sealed record EmployeeDto(string Id, string DeparmentId, string FirstName, string LastName);

public sealed record MotiveDto(string Id, string Name, bool AddNote);

public sealed record VisitorSourceDto(string? Name, bool IsActive);

public sealed record VisitorDto(string Id, string DocumentId, bool CheckIn, string FirstName, string LastName,
    string? Photo, string? Gender, string? VisitorSourceId, string? VisitorSource);

public sealed record VisitDto(string? VisitorId, string? VisitorDocumentId, string? VisitorPhoto,
    string? VisitorFirstName, string? VisitorLastName, string? VisitorSourceId, string? DepartmentId,
    string? EmployeeId, string? MotiveId, string? OtherMotive, string? CardId);

public sealed record VisitingDto(string Id, string Department, string Employee, string Motive, string OtherMotive,
    string Visitor, string? VisitorPhoto, string VisitorSource, string CheckinTime, string TimeElapsed);
