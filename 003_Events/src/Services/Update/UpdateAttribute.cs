/*
 * Marks an update class with the remote file name its loader fetches, plus a flag that selects the
 * loader kind; UpdateLoaderFactory reads both.
 */
using System;

namespace Events.Services.Update
{
	[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
	internal sealed class UpdateAttribute : Attribute
	{
		private readonly string _remoteFileName;

		private readonly bool _networkingApi;

		public UpdateAttribute(string remoteFileName, bool useAuth = false)
		{
			_remoteFileName = remoteFileName;
			// The constructor's useAuth argument is what NetworkingApi reports.
			_networkingApi = useAuth;
		}

		public string RemoteFileName
		{
			get { return _remoteFileName; }
		}

		public bool NetworkingApi
		{
			get { return _networkingApi; }
		}
	}
}
