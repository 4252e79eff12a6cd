using Microsoft.Azure.ActiveDirectory.GraphClient.Extensions;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Microsoft.Azure.ActiveDirectory.GraphClient
{
    [SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1403:FileMayOnlyContainASingleNamespace", Justification = "One type per file is being followed")]
    internal class AppRoleAssignmentFetcher : DirectoryObjectFetcher, IAppRoleAssignmentFetcher
    {
        private IReadOnlyQueryableSet<IAppRoleAssignment> _query;

        /// <summary> 
        /// Executes the query to get the current value of this object.
        /// </summary> 
        /// <returns>The task object representing the asynchronous operation.</returns>
        public async Task<IAppRoleAssignment> ExecuteAsync()
        {
            // The query is built on first use, so calling this on a fresh fetcher works.
            return await EnsureQuery().ExecuteSingleAsync();
        }

        /// <summary> 
        /// Creates a fetcher whose query also expands the given navigation property.
        /// </summary> 
        /// <returns>The fetcher with the expanded query.</returns>
        public IAppRoleAssignmentFetcher Expand<TTarget>(Expression<Func<IAppRoleAssignment, TTarget>> navigationPropertyAccessor)
        {
            // The new fetcher carries only the expanded query, and this fetcher's own query is
            // unchanged. It is not given this fetcher's context or path.
            return new AppRoleAssignmentFetcher { _query = EnsureQuery().Expand(navigationPropertyAccessor) };
        }

        private IReadOnlyQueryableSet<IAppRoleAssignment> EnsureQuery()
        {
            // The query is built once and cached; later calls reuse it, together with any
            // expansion applied.
            if (_query == null)
            {
                _query = new ReadOnlyQueryableSet<IAppRoleAssignment, GraphClient.Internal.AppRoleAssignment>(Context.CreateQuery(typeof(GraphClient.Internal.AppRoleAssignment), GetPath(null)), Context);
            }
            return _query;
        }
    }
}
