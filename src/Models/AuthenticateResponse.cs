/*
 * Carries the result of a successful login: the user's identity, optional company and location,
 * and the session token. ToUserString copies every property into a User and serializes it to JSON,
 * which LoginViewModel stores in Preferences under "currentUser".
 */
using System.Text.Json;

namespace Visitors.app.Models
{
    public class AuthenticateResponse
    {
        public required string Id { get; set; } 
        public required string FirstName { get; set; } 
        public required string LastName { get; set; } 
        public required string Username { get; set; } 
        public string? CompanyId { get; set; } 
        public string? Company { get; set; } 
        public string? LocationId { get; set; } 
        public string? Location { get; set; }
        public required string Token { get; set; }

        public string ToUserString()
        {
            User user = new User
            {
                Id = this.Id,
                FirstName = this.FirstName,
                LastName = this.LastName,
                Username = this.Username,
                CompanyId = this.CompanyId,
                Company = this.Company,
                LocationId = this.LocationId,
                Location = this.Location,
                Token = this.Token
            };

            // System.Text.Json with default options keeps the declared property names, such as
            // "FirstName", and writes the null optional members as null.
            return JsonSerializer.Serialize<User>(user);
        }
    }
}
