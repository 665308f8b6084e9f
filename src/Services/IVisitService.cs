/*
 * Refit contract for visits: check-in, check-out, fetching one visit and listing active ones.
 * Every call sends the caller's userKeyId as a request header.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Refit;
using Visitors.app.Models;

namespace Visitors.app.Services
{
    [Headers("Authorization: Bearer", "Content-Type:application/json", "User-Agent: VisitorsApp")]
    public interface IVisitService
    {
        [Post("/Visit")]
        Task<VisitingDto> Checkin([Header("userKeyId")] string userKeyId, [Body(true)] VisitDto request);

        /// <summary>
        /// Check-out is a PUT with no body; Id fills the {Id} route segment.
        /// </summary>
        [Put("/Visit/{Id}")]
        Task<VisitingDto> CheckOut([Header("userKeyId")] string userKeyId, [AliasAs("Id")] string Id);

        /// <summary>
        /// The nullable result type allows a visit that cannot be found to come back as null.
        /// </summary>
        [Get("/Visit/{Id}")]
        Task<VisitingDto?> Get([Header("userKeyId")] string userKeyId, [AliasAs("Id")] string Id);


        [Get("/Visit")]
        Task<List<VisitingDto>> GetActive([Header("userKeyId")] string userKeyId);

    }
}
