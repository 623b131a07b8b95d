// Stand-in for Xamarin.Auth: accounts are kept in memory for the run, and Twitter's sign-in page, a
// sign-in service, is a plain screen whose "Authorize app" button signs in.
using System;
using System.Collections.Generic;
using System.Linq;
using MonoTouch.UIKit;

namespace Xamarin.Auth
{
	public class Account
	{
		public Dictionary<string, string> Properties = new Dictionary<string, string> ();
	}

	public class AccountStore
	{
		static List<(string Service, Account Account)> saved = new List<(string, Account)> ();
		public static AccountStore Create ()
		{
			return new AccountStore ();
		}
		public IEnumerable<Account> FindAccountsForService (string service)
		{
			return saved.Where (s => s.Service == service).Select (s => s.Account);
		}
		public void Save (Account account, string service)
		{
			saved.Add ((service, account));
		}
	}

	public class AuthenticatorCompletedEventArgs : EventArgs
	{
		public Account Account;
		public bool IsAuthenticated {
			get { return Account != null; }
		}
	}

	public class OAuth1Authenticator
	{
		string consumerKey, consumerSecret;
		public event EventHandler<AuthenticatorCompletedEventArgs> Completed;
		/// <summary>
		/// The URLs are ignored here, whereas Xamarin.Auth fetches tokens from them.
		/// </summary>
		public OAuth1Authenticator (string consumerKey, string consumerSecret, Uri requestTokenUrl, Uri authorizeUrl, Uri accessTokenUrl, Uri callbackUrl)
		{
			this.consumerKey = consumerKey;
			this.consumerSecret = consumerSecret;
		}
		public UIViewController GetUI ()
		{
			var ui = new UIViewController ();
			var authorize = new UIButton ();
			authorize.SetTitle ("Authorize app", UIControlState.Normal);
			authorize.TouchUpInside += delegate {
				var account = new Account { Properties = {
					["oauth_consumer_key"] = consumerKey,
					["oauth_consumer_secret"] = consumerSecret,
					["oauth_token"] = Guid.NewGuid ().ToString ("N"),
					["oauth_token_secret"] = Guid.NewGuid ().ToString ("N")
				} };
				// Completed fires only on success here, whereas Xamarin.Auth also fires it
				// unauthenticated when the user cancels.
				Completed (this, new AuthenticatorCompletedEventArgs { Account = account });
			};
			ui.View.AddSubviews (authorize);
			return ui;
		}
	}
}
