/*
 * Searches Twitter for SearchTerm with the first stored Twitter account and lists the matching
 * tweets in one table section. ViewDidLoad builds the credential store, PinAuthorizer and
 * TwitterContext from that account's OAuth properties, then awaits SearchAndBind. SearchAndBind
 * shows a progress overlay, runs the query and swaps in the response. Rows come only from the
 * statuses of the first Search in _searches. SearchTerm must be set before the view loads, because
 * the query reads it then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MonoTouch.UIKit;
using MonoTouch.Foundation;
using Xamarin.Auth;
using LinqToTwitter;
using System.Threading.Tasks;
using BigTed;
namespace oAuthiPhone
{
	public class SearchTwitterController:UITableViewController
	{
		public string SearchTerm;


		Account loggedInAccount;
		PinAuthorizer auth;
		TwitterContext TwitterCtx;

		/// <summary>
		/// The constructor seeds this with one Search holding an empty status list, so
		/// RowsInSection can read element 0 before any results arrive.
		/// </summary>
		List<Search> _searches;
		
		public SearchTwitterController ()
		{

			_searches = new List<Search>();
			_searches.Add( new Search());
			_searches[0].Statuses = new List<Status>();

		}
		public override void DidReceiveMemoryWarning ()
		{
			// Releases the view if it doesn't have a superview.
			base.DidReceiveMemoryWarning ();
		}
		public override async void ViewDidLoad ()
		{
			base.ViewDidLoad ();

			var accounts = AccountStore.Create ().FindAccountsForService("Twitter");
			foreach (Account account in accounts)
			{
				loggedInAccount = account;
				break;
				
			}
			
			var credentials = new InMemoryCredentialStore{
				ConsumerKey = loggedInAccount.Properties["oauth_consumer_key"],
				ConsumerSecret = loggedInAccount.Properties["oauth_consumer_secret"],
				OAuthToken = loggedInAccount.Properties["oauth_token"],
				OAuthTokenSecret = loggedInAccount.Properties["oauth_token_secret"]
			};
			auth = new PinAuthorizer {
				CredentialStore = credentials,
			};
			TwitterCtx = new TwitterContext (auth);

          await SearchAndBind();

		}
		async Task SearchAndBind ()
		{
			BTProgressHUD.Show ("Searching Twitter");
			
			Console.WriteLine(TwitterCtx.User);
			try{
				var searchResponse =
					await
						(from search in TwitterCtx.Search
						where search.Type == SearchType.Search &&
						      search.Query == SearchTerm
						select search).ToListAsync ();
				// Replaces the seeded list; the reload makes RowsInSection and GetCell read the
				// new statuses.
				_searches = searchResponse;
				TableView.ReloadData();
			}catch(Exception ex)
			{
				Console.WriteLine (ex.Message);
			}
			// Reached after success and after a caught failure alike, so the overlay is dismissed
			// either way.
			BTProgressHUD.Dismiss ();
		}
		public override UITableViewCell GetCell (UITableView tableView, NSIndexPath indexPath)
		{
			var cell = TableView.DequeueReusableCell ("cell");
			
			if (cell == null) {
				cell = new UITableViewCell (UITableViewCellStyle.Subtitle, "cell");
			}
			// With an empty response or no statuses, the cell is returned without text.
			if (_searches.Count != 0 && _searches[0].Statuses.Count >0) {
				
				// The tag ties the cell to this row; a reused cell gets a new tag, so a late image
				// for the old row is not set.
				cell.Tag = indexPath.Row;
				Task.Factory.StartNew (() => {
					var image = LoadImage (_searches[0].Statuses[indexPath.Row].User.ProfileImageUrl);
					this.InvokeOnMainThread (delegate {
						tableView.BeginUpdates ();
						
						if (cell.Tag == indexPath.Row)
							cell.ImageView.Image = image;
						
						tableView.EndUpdates ();
					});
				});
				
				cell.TextLabel.Text = _searches[0].Statuses[indexPath.Row].Text;
				cell.DetailTextLabel.Text =_searches[0].Statuses[indexPath.Row].User.Name;
			}
			
			return cell;
		}
	
		/// <summary>
		/// Downloads on the calling background task; any exception is logged and an empty UIImage
		/// is returned instead.
		/// </summary>
		public UIImage LoadImage(string imageUrl)
		{
			
			UIImage image= new UIImage ();
			try{
				
				
				var url = new NSUrl(imageUrl );
				var data = NSData.FromUrl (url);
				image =
					UIImage.LoadFromData (data);
				
				
			}catch(Exception ex)
			{
				
				Console.WriteLine (ex.Message);
			}
			return image;
		}
		public override int NumberOfSections (UITableView tableView)
		{
			return 1;
		}


		public override int RowsInSection (UITableView tableview, int section)
		{
			return _searches[0].Statuses.Count;
			
			
		}

	}

}
