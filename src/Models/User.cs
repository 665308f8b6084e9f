/*
 * Holds the signed-in user's identity, optional company and location, and token, matching the JSON
 * written by AuthenticateResponse.ToUserString.
 */
namespace Visitors.app.Models
{
    public class User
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

        /// <summary>
        /// Fills every required member with an empty string so that a User can be built without
        /// login data. The optional members stay null.
        /// </summary>
        public static User InitDefault()
        {
            return new User
            {
                Id = "",
                FirstName = "",
                LastName = "",
                Username = "",
                Token = ""
            };
        }
    }
}
