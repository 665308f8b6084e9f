/*
 * Refit contract for the lookup lists used when a visit is registered: departments of a company,
 * employees of a department, visitor sources and motives. It also fetches one visitor by document
 * number and creates a visitor source. Each call sends the static headers declared on the
 * interface.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Refit;
using Visitors.app.Models;

namespace Visitors.app.Services
{
    [Headers("Authorization: Bearer", "Content-Type:application/json", "User-Agent: VisitorsApp")]
    public interface IListsService
    {
        /// <summary>
        /// companyId is sent in the query string, because the route template has no placeholder for
        /// it.
        /// </summary>
        [Get("/Department/list")]
        Task<List<ItemDto>> getDeparments([AliasAs("companyId")] string companyId);

        [Get("/Employee/list")]
        Task<List<EmployeeDto>> getEmployees([AliasAs("DepartmentId")] string DepartmentId);

        [Get("/VisitorSource/list")]
        Task<List<ItemDto>> getVisitorSource();

        [Post("/VisitorSource/")]
        Task<ItemDto> postVisitorSource([Body] VisitorSourceDto model);

        /// <summary>
        /// DocumentId fills the {DocumentId} path segment, so the value goes straight into the URL
        /// path.
        /// </summary>
        [Get("/Visitor/Document/{DocumentId}")]
        Task<VisitorDto> getVisitor([AliasAs("DocumentId")] string DocumentId);
        
        [Get("/Motive/list")]
        Task<List<MotiveDto>> getMotives();
    }
}
