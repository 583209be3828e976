/*
 * Describes the current user to a crash reporter. The id comes from the login service's device id,
 * and the properties hold the full name only when one is set.
 */
using Cirrious.CrossCore;
using Events.Services.Login;
using System.Collections.Generic;

namespace Events
{
    public class CrashReporterUser
    {
        #region Consts

        public static class Contract
        {
            public const string FullNameKey = "name";
        }

        #endregion

        #region Properties

        public string FullName { get; set; }

        #endregion

        #region Methods

        public string GetUniqueId()
        {
            // Resolved from the container on every call, so it reflects the login service
            // registered at that time.
            return Mvx.Resolve<ILoginService>().DeviceId;
        }

        public IDictionary<string, string> GetProperties()
        {
            var result = new Dictionary<string, string>();

            // A null or empty name is left out, so a user with no name yields an empty dictionary
            // rather than an empty entry.
            if (!string.IsNullOrEmpty(FullName))
            {
                result.Add(Contract.FullNameKey, FullName);
            }

            return result;
        }

        #endregion

        /// <summary>
        /// A new instance on each read, with FullName unset.
        /// </summary>
        public static CrashReporterUser Empty
        {
            get { return new CrashReporterUser(); }
        }
    }
}
