/*
 * Answers whether the device holds any account of a given kind. It maps the app's AccountType to
 * an Android account type string, then asks the AccountManager, obtained from the current top
 * activity's application context, for accounts of that type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Accounts;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Droid.Platform;
using Events.IOC;
using Events.PlatformBridge;

namespace Events.Android.PlatformBridge
{
    /// <summary>
    /// Android specific implementation of <see cref="IAccountProvider"/>
    /// </summary>
    [Implementation(Scope = Scope.PerProcess, Lazy = true)]
    public sealed class AccountProvider : IAccountProvider
    {
        /// <summary>
        /// Fixed lookup from AccountType to the account type strings that apps register with
        /// AccountManager. It is only read after static initialization, so concurrent reads need no
        /// lock.
        /// </summary>
        private static readonly Dictionary<AccountType, string> AndroidTypeByAccountTypeMap = 
            new Dictionary<AccountType, string>() 
            {
                {AccountType.Facebook, "com.facebook.auth.login"},
                {AccountType.Twitter, "com.twitter.android.auth.login"}
            };

        Task<Events.PlatformBridge.Account> IAccountProvider.FetchAsync(string name, AccountType type)
        {
            throw new NotImplementedException();
        }

        IEnumerable<AccountType> IAccountProvider.Types
        {
            get { throw new NotImplementedException(); }
        }


        bool IAccountProvider.Any(AccountType accountType)
        {
            // An unmapped type throws here.
            string androidType = AndroidTypeByAccountTypeMap[accountType];
            // The top activity is resolved from MvvmCross on every call, and only its application
            // context is passed to AccountManager.
            var activity = Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
            var manager = AccountManager.Get(activity.ApplicationContext);
            return manager.GetAccountsByType(androidType).Any();
        }
    }
}
