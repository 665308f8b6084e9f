/*
 * Refit contract for sign-in: Auth posts the request as buffered JSON to /Auth and returns the
 * parsed AuthenticateResponse.
 */
using System.Threading.Tasks;
using Refit;
using Visitors.app.Models;

namespace Visitors.app.Services;

[Headers("Content-Type:application/json", "User-Agent: VisitorsApp")]
public interface IAuthService
{
    [Post("/Auth")]
    Task<AuthenticateResponse> Auth([Body(true)] AuthenticateRequest request);

}
