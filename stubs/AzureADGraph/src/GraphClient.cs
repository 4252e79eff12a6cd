// Compile-only stand-in for the Azure AD Graph client library (not served; 027 holds only a
// fragment of it): the members the identity manager's AzureADGraphClient calls. Azure AD can't be
// reached here, so making a client throws NotSupportedException, which the caller logs.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.Azure.ActiveDirectory.GraphClient.Extensions;

namespace Microsoft.Azure.ActiveDirectory.GraphClient.Extensions
{
    public interface IPagedCollection<T>
    {
        IReadOnlyList<T> CurrentPage { get; }
        Task<IPagedCollection<T>> GetNextPageAsync();
    }

    public interface IReadOnlyQueryableSet<T>
    {
        IReadOnlyQueryableSet<T> Where(Expression<Func<T, bool>> predicate);
        Task<IPagedCollection<T>> ExecuteAsync();
    }
}

namespace Microsoft.Azure.ActiveDirectory.GraphClient
{
    public interface IGroup
    {
        string ObjectId { get; }
        string DisplayName { get; }
        string Description { get; }
        bool? SecurityEnabled { get; }
    }

    public interface IUser
    {
        string ObjectId { get; }
        string UserPrincipalName { get; }
        string DisplayName { get; }
        string GivenName { get; }
        string Surname { get; }
        string Mail { get; }
        bool? AccountEnabled { get; }
    }

    public class ActiveDirectoryClient
    {
        public ActiveDirectoryClient(Uri serviceRoot, Func<Task<string>> accessTokenGetter)
        {
            throw new NotSupportedException("The Azure AD Graph service can't be reached from this build.");
        }

        public IReadOnlyQueryableSet<IGroup> Groups { get { return null; } }
        public IReadOnlyQueryableSet<IUser> Users { get { return null; } }
    }
}
