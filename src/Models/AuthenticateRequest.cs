/*
 * Carries the user name and password sent to the authentication service.
 */
namespace Visitors.app.Models
{
    public class AuthenticateRequest
    {
        public string Username { get; set; } 
        public string Password { get; set; } 
    }
}
