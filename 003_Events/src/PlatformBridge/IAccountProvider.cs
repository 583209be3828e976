/*
 * Fetches an account asynchronously by name and type, lists the account types, and checks whether
 * an account of a type exists.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Events.PlatformBridge
{
    public interface IAccountProvider
    {
        Task<Account> FetchAsync(string name, AccountType type);

        IEnumerable<AccountType> Types { get; }

        bool Any(AccountType accountType);
    }
}
