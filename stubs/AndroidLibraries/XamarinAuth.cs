// Stand-in for Xamarin.Auth's OAuth2 sign-in (a sign-in service): its UI activity completes at once, unauthenticated, as when the user backs out.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;

namespace Xamarin.Auth
{
	public class Account
	{
		public Dictionary<string, string> Properties { get; private set; }
	}

	public class AuthenticatorCompletedEventArgs : EventArgs
	{
		public AuthenticatorCompletedEventArgs(Account account)
		{
			Account = account;
		}

		public bool IsAuthenticated { get { return Account != null; } }
		public Account Account { get; private set; }
	}

	public class OAuth2Authenticator
	{
		public OAuth2Authenticator(string clientId, string scope, Uri authorizeUrl, Uri redirectUrl)
		{
		}

		public bool AllowCancel { get; set; }

		public event EventHandler<AuthenticatorCompletedEventArgs> Completed;

		/// <summary>The intent of the activity that shows the sign-in page for this authenticator.</summary>
		public Intent GetUI(Context context)
		{
			var key = Guid.NewGuid().ToString("N");
			WebAuthenticatorActivity.Pending[key] = this;
			return new Intent(context, typeof(WebAuthenticatorActivity)).PutExtra(WebAuthenticatorActivity.StateKey, key);
		}

		internal void OnCancelled()
		{
			var completed = Completed;
			if (completed != null)
				completed(this, new AuthenticatorCompletedEventArgs(null));
		}
	}

	/// <summary>There is no sign-in page to show: the activity ends the sign-in as cancelled and closes.</summary>
	[Activity(Label = "Web Authenticator")]
	public class WebAuthenticatorActivity : Activity
	{
		internal const string StateKey = "Xamarin.Auth.StateKey";
		internal static readonly ConcurrentDictionary<string, OAuth2Authenticator> Pending = new ConcurrentDictionary<string, OAuth2Authenticator>();

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			OAuth2Authenticator authenticator;
			var key = Intent.GetStringExtra(StateKey);
			Finish();
			if (key != null && Pending.TryRemove(key, out authenticator))
				authenticator.OnCancelled();
		}
	}
}
