// Stand-in for the visitors API server, which cannot be had here.
using System.Globalization;
using System.Security.Cryptography;
using System.Text.Json;

namespace VisitorsApi;

public static class ApiServer
{
    static readonly JsonSerializerOptions SeedJson = new(JsonSerializerDefaults.Web);

    public static WebApplication Create(string[] args, string? seedPath = null)
    {
        var app = WebApplication.CreateBuilder(args).Build();
        var path = seedPath ?? Path.Combine(AppContext.BaseDirectory, "seed.json");
        var db = JsonSerializer.Deserialize<Seed>(File.ReadAllText(path), SeedJson)
            ?? throw new InvalidDataException($"Empty seed file: {path}");
        var visits = new List<Visit>();
        var tokens = new HashSet<string>();
        var gate = new object();

        app.MapPost("/Auth", (AuthenticateRequest req) =>
        {
            lock (gate)
            {
                var u = db.Users.FirstOrDefault(x =>
                    string.Equals(x.Username, req.Username, StringComparison.OrdinalIgnoreCase) && x.Password == req.Password);
                if (u is null) return Results.Unauthorized();
                var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(32));
                tokens.Add(token);
                return Results.Ok(new AuthenticateResponse(u.Id, u.FirstName, u.LastName, u.Username,
                    u.CompanyId, u.Company, u.LocationId, u.Location, token));
            }
        });

        // Everything but /Auth needs "Authorization: Bearer <token from /Auth>".
        var api = app.MapGroup("").AddEndpointFilter(async (ctx, next) =>
        {
            var header = ctx.HttpContext.Request.Headers.Authorization.ToString();
            var token = header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? header[7..].Trim() : "";
            bool known;
            lock (gate) known = tokens.Contains(token);
            return known ? await next(ctx) : Results.Unauthorized();
        });

        api.MapGet("/Department/list", (string? companyId) =>
        {
            lock (gate)
                return db.Departments.Where(d => d.CompanyId == companyId).Select(d => new ItemDto(d.Id, d.Name)).ToList();
        });

        api.MapGet("/Employee/list", (string? departmentId) =>
        {
            lock (gate)
                return db.Employees.Where(e => e.DepartmentId == departmentId)
                    .Select(e => new EmployeeDto(e.Id, e.DepartmentId, e.FirstName, e.LastName)).ToList();
        });

        api.MapGet("/VisitorSource/list", () =>
        {
            lock (gate) return db.VisitorSources.ToList();
        });

        api.MapPost("/VisitorSource", (VisitorSourceDto req) =>
        {
            if (string.IsNullOrWhiteSpace(req.Name)) return Bad("Falta el nombre de la empresa");
            var source = new ItemDto(NewId(), req.Name.Trim());
            lock (gate) db.VisitorSources.Add(source);
            return Results.Ok(source);
        });

        api.MapGet("/Motive/list", () =>
        {
            lock (gate) return db.Motives.ToList();
        });

        api.MapGet("/Visitor/Document/{documentId}", (string documentId) =>
        {
            lock (gate)
            {
                var v = db.Visitors.FirstOrDefault(v => v.DocumentId == documentId);
                if (v is null) return new VisitorDto("", "", false, "", "", null, null, null, null);
                var open = visits.Any(x => x.CheckoutTime is null && x.Visitor.Id == v.Id);
                return new VisitorDto(v.Id, v.DocumentId, open, v.FirstName, v.LastName, v.Photo, v.Gender,
                    v.VisitorSourceId, db.VisitorSources.FirstOrDefault(s => s.Id == v.VisitorSourceId)?.Name);
            }
        });

        api.MapPost("/Visit", (VisitDto req, HttpRequest http) =>
        {
            lock (gate)
            {
                Visitor? visitor;
                if (string.IsNullOrWhiteSpace(req.VisitorId))
                {
                    if (string.IsNullOrWhiteSpace(req.VisitorDocumentId))
                        return Bad("Falta el documento del visitante");
                    visitor = db.Visitors.FirstOrDefault(v => v.DocumentId == req.VisitorDocumentId);
                    if (visitor is null)
                    {
                        visitor = new Visitor(NewId(), req.VisitorDocumentId, req.VisitorFirstName ?? "",
                            req.VisitorLastName ?? "", req.VisitorPhoto, null, req.VisitorSourceId);
                        db.Visitors.Add(visitor);
                    }
                }
                else
                {
                    visitor = db.Visitors.FirstOrDefault(v => v.Id == req.VisitorId);
                    if (visitor is null) return Bad("El visitante no existe");
                }

                if (visits.Any(x => x.CheckoutTime is null && x.Visitor.Id == visitor.Id))
                    return Bad("El visitante tiene una visita activa");

                // A photo sent for a visitor already on file becomes that visitor's photo.
                if (!string.IsNullOrWhiteSpace(req.VisitorPhoto) && visitor.Photo != req.VisitorPhoto)
                {
                    var index = db.Visitors.IndexOf(visitor);
                    db.Visitors[index] = visitor = visitor with { Photo = req.VisitorPhoto };
                }

                var visit = new Visit
                {
                    Id = NewId(),
                    Visitor = visitor,
                    VisitorSourceId = string.IsNullOrWhiteSpace(req.VisitorSourceId) ? visitor.VisitorSourceId : req.VisitorSourceId,
                    DepartmentId = req.DepartmentId,
                    EmployeeId = req.EmployeeId,
                    MotiveId = req.MotiveId,
                    OtherMotive = req.OtherMotive,
                    CardId = req.CardId,
                    UserId = http.Headers["userKeyId"].ToString(),
                    CheckinTime = DateTime.Now,
                };
                visits.Add(visit);
                return Results.Ok(ToVisiting(db, visit));
            }
        });

        api.MapGet("/Visit", () =>
        {
            lock (gate) return visits.Where(x => x.CheckoutTime is null).Select(x => ToVisiting(db, x)).ToList();
        });

        api.MapGet("/Visit/{id}", (string id) =>
        {
            lock (gate)
            {
                var visit = FindOpen(visits, id);
                return visit is null ? Results.NotFound() : Results.Ok(ToVisiting(db, visit));
            }
        });

        api.MapPut("/Visit/{id}", (string id) =>
        {
            lock (gate)
            {
                var visit = FindOpen(visits, id);
                if (visit is null) return Results.NotFound();
                visit.CheckoutTime = DateTime.Now;
                return Results.Ok(ToVisiting(db, visit));
            }
        });

        return app;
    }

    static IResult Bad(string message) => Results.Text(message, "text/plain; charset=utf-8", statusCode: 400);

    static string NewId() => Guid.NewGuid().ToString();

    // An open visit by its id, its visitor's document or its card.
    static Visit? FindOpen(List<Visit> visits, string key) =>
        visits.FirstOrDefault(x => x.CheckoutTime is null &&
            (x.Id == key || x.Visitor.DocumentId == key || (!string.IsNullOrEmpty(x.CardId) && x.CardId == key)));

    static VisitingDto ToVisiting(Seed db, Visit v)
    {
        var department = db.Departments.FirstOrDefault(d => d.Id == v.DepartmentId);
        var employee = db.Employees.FirstOrDefault(e => e.Id == v.EmployeeId);
        var elapsed = (v.CheckoutTime ?? DateTime.Now) - v.CheckinTime;
        return new VisitingDto(
            v.Id,
            department?.Name ?? "",
            employee is null ? "" : $"{employee.LastName}, {employee.FirstName}",
            db.Motives.FirstOrDefault(m => m.Id == v.MotiveId)?.Name ?? "",
            v.OtherMotive ?? "",
            $"{v.Visitor.LastName}, {v.Visitor.FirstName}",
            v.Visitor.Photo,
            db.VisitorSources.FirstOrDefault(s => s.Id == v.VisitorSourceId)?.Name ?? "",
            v.CheckinTime.ToString("dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture),
            $"{(int)elapsed.TotalHours}:{elapsed.Minutes:00}");
    }
}
