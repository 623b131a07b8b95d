/*
 * Shows a Sign in button that runs Twitter's OAuth 1 sign-in through Xamarin.Auth on a presented
 * screen. On success, the account is saved under the service name "Twitter", and Timeline and
 * Search buttons with a search field are added to this view. Those buttons push new controllers
 * onto NavigationController, so this controller must sit inside a navigation controller, or a tap
 * throws a NullReferenceException.
 */
using System;
using MonoTouch.UIKit;
using MonoTouch.Foundation;
using Xamarin.Auth;
namespace oAuthiPhone
{
	public class oAuthViewController : UIViewController
	{
		// The app's consumer key and secret, as registered with Twitter.
		const string ConsumerKey = "oAuthiPhoneConsumerKey";
		const string ConsumerSecret = "oAuthiPhoneConsumerSecret";

		public override void ViewDidLoad ()
		{
			base.ViewDidLoad ();

			var signIn = new UIButton ();
			signIn.SetTitle ("Sign in", UIControlState.Normal);
			signIn.TouchUpInside += delegate {
				var auth = new OAuth1Authenticator (ConsumerKey, ConsumerSecret,
					new Uri ("https://api.twitter.com/oauth/request_token"),
					new Uri ("https://api.twitter.com/oauth/authorize"),
					new Uri ("https://api.twitter.com/oauth/access_token"),
					new Uri ("http://localhost/oauth-callback"));
				auth.Completed += (sender, e) => {
					if (e.IsAuthenticated) {
						AccountStore.Create ().Save (e.Account, "Twitter");
						AddTwitterControls ();
					}
					// This runs whether or not sign-in succeeded, so a failed sign-in also closes
					// the sign-in screen.
					DismissViewController (true, null);
				};
				PresentViewController (auth.GetUI (), true, null);
			};
			View.AddSubviews (signIn);
		}

		void AddTwitterControls ()
		{
			var timeline = new UIButton ();
			timeline.SetTitle ("Timeline", UIControlState.Normal);
			timeline.TouchUpInside += delegate {
				NavigationController.PushViewController (new ReadTwitterTimeline (), true);
			};

			var searchTerm = new UITextField { Placeholder = "Search term" };
			var search = new UIButton ();
			search.SetTitle ("Search", UIControlState.Normal);
			search.TouchUpInside += delegate {
				// The field's text is read when Search is tapped, so the search uses whatever the
				// field holds at that moment.
				NavigationController.PushViewController (new SearchTwitterController { SearchTerm = searchTerm.Text }, true);
			};
			View.AddSubviews (timeline, searchTerm, search);
		}
	}
}
