/*
 * Sits in an HTTP handler chain and forwards each request to an inner handler, which is a new
 * HttpClientHandler when none is given. Before sending, and again once the response arrives, it
 * checks whether the body is StringContent or has a Content-Type naming a text-like media type,
 * and if so reads that body as a string. The response is then returned to the caller as is.
 */
using System.Net.Http.Headers;

namespace Visitors.app.Handler;

public class HttpLoggingHandler : DelegatingHandler
{
    /// <summary>
    /// These are matched as substrings of the lowercased Content-Type, so "application/json;
    /// charset=utf-8" matches "json", and "text" matches any type containing those letters.
    /// </summary>
    private readonly string[] types = new[] { "html", "text", "xml", "json", "txt", "x-www-form-urlencoded" };

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="innerHandler">The inner handler which is responsible for processing the HTTP response messages.</param>
    public HttpLoggingHandler(HttpMessageHandler? innerHandler = null)
        : base(innerHandler ?? new HttpClientHandler())
    { }
    
    /// <param name="request">HTTP request message.</param>
    /// <param name="cancellationToken">Task cancellation token.</param>
    /// <returns>Completed task task.</returns>
    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        if (request.Content != null)
        {
            if (request.Content is StringContent || IsTextBasedContentType(request.Headers) || IsTextBasedContentType(request.Content.Headers))
            {
                await request.Content.ReadAsStringAsync();
            }
        }

        var response = await base.SendAsync(request, cancellationToken).ConfigureAwait(false);

        if (response.Content != null)
        {
            if (response.Content is StringContent || IsTextBasedContentType(response.Headers) || IsTextBasedContentType(response.Content.Headers))
            {
                await response.Content.ReadAsStringAsync();
            }
        }

        return response;
    }

    private bool IsTextBasedContentType(HttpHeaders headers)
    {
        IEnumerable<string>? values;
        if (!headers.TryGetValues("Content-Type", out values))
            return false;
        // Several header values are joined with spaces, then lowercased so the substring test
        // ignores case; with no Content-Type header the method returns false.
        var header = String.Join(" ", values).ToLowerInvariant();

        return types.Any(t => header.Contains(t));
    }
}
