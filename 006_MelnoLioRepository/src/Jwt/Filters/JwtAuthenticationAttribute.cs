/*
 * Authenticates Web API requests from a Bearer token. AuthenticateAsync reads the Authorization
 * header and has JwtManager.GetPrincipal check the token. It then either sets the request's
 * principal or sets a 401 error result carrying a Bearer challenge header. ChallengeAsync adds
 * nothing.
 */
using System;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http.Filters;
using System.Web.Http.Results;

namespace MelnoLio.Repository.Jwt.Filters
{
    /// <summary>
    /// Lets a request through only with a valid "Authorization: Bearer token" header from
    /// JwtManager, making the token's user the request's principal; any other request is answered
    /// 401.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false)]
    public class JwtAuthenticationAttribute : Attribute, IAuthenticationFilter
    {
        /// <summary>
        /// Returning false tells Web API not to apply this filter more than once to the same
        /// action.
        /// </summary>
        public bool AllowMultiple
        {
            get { return false; }
        }

        public Task AuthenticateAsync(HttpAuthenticationContext context, CancellationToken cancellationToken)
        {
            var authorization = context.Request.Headers.Authorization;
            // A missing header, another scheme or an empty parameter all give null here, so they
            // get the same 401 as a token that GetPrincipal rejects.
            var principal = authorization != null && string.Equals(authorization.Scheme, "Bearer", StringComparison.OrdinalIgnoreCase)
                && !string.IsNullOrEmpty(authorization.Parameter) ? JwtManager.GetPrincipal(authorization.Parameter) : null;
            if (principal == null)
                context.ErrorResult = new UnauthorizedResult(new[] { new AuthenticationHeaderValue("Bearer") }, context.Request);
            else
                context.Principal = principal;
            return Task.FromResult(0);
        }

        public Task ChallengeAsync(HttpAuthenticationChallengeContext context, CancellationToken cancellationToken)
        {
            return Task.FromResult(0);
        }
    }
}
