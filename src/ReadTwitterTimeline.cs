/*
 * Shows the home timeline of the first Twitter account in the account store as a one-section
 * table. ViewDidLoad copies that account's OAuth properties into a LinqToTwitter context, awaits
 * the query, stores the statuses in tl and reloads the table. GetCell and RowsInSection read tl.
 * Each cell sets its text at once and loads the author's picture on a background task, applying it
 * on the main thread.
 */
using System;
using MonoTouch.UIKit;
using MonoTouch.Foundation;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Auth;
using LinqToTwitter;
using Newtonsoft.Json;
namespace oAuthiPhone
{
	public class ReadTwitterTimeline:UITableViewController
	{
		Account loggedInAccount;
		
			/// <summary>
			/// Starts empty, so RowsInSection returns 0 until the query completes.
			/// </summary>
			public  List<LinqToTwitter.Status> tl;
		public ReadTwitterTimeline ()
		{
			tl = new List<Status> ();
		}
		public override void DidReceiveMemoryWarning ()
		{
			// Releases the view if it doesn't have a superview.
			base.DidReceiveMemoryWarning ();
		}
		public override  async void ViewDidLoad ()
		{
			base.ViewDidLoad ();


			var accounts = AccountStore.Create ().FindAccountsForService("Twitter");
			// Only the first account is used; the loop breaks after one assignment.
			foreach (Account account in accounts)
			{
				loggedInAccount = account;
				break;
			   
			}
			var credentials = new InMemoryCredentialStore {
				ConsumerKey = loggedInAccount.Properties["oauth_consumer_key"],
				ConsumerSecret = loggedInAccount.Properties["oauth_consumer_secret"],
				OAuthToken = loggedInAccount.Properties["oauth_token"],
				OAuthTokenSecret = loggedInAccount.Properties["oauth_token_secret"]
			};
			
			var auth = new PinAuthorizer {
				CredentialStore = credentials,
			};
			
			var twitterCtx = new TwitterContext(auth);
			
			Console.WriteLine (twitterCtx.User);
			var tweets =
				from tweet in twitterCtx.Status
					where tweet.Type == StatusType.Home
					select tweet;
			try{
				// If the query throws, the message is logged and tl keeps its previous list.
				tl =await tweets.ToListAsync();
			}catch(Exception ex)
			{
				Console.WriteLine (ex.Message);
			}

			Console.WriteLine ("Tweets Returned: " + tl.Count);

			 this.TableView.ReloadData();


		}

		public override UITableViewCell GetCell (UITableView tableView, NSIndexPath indexPath)
		{
			var cell = TableView.DequeueReusableCell ("cell");
			
			if (cell == null) {
				cell = new UITableViewCell (UITableViewCellStyle.Subtitle, "cell");
			}
	   
			// The tag records the row this cell was set up for; if the cell is reused before the
			// image arrives, the check below drops the stale image.
			cell.Tag = indexPath.Row;
			Task.Factory.StartNew (() => {
				var image = LoadImage(tl[indexPath.Row].User.ProfileImageUrl);
				this.InvokeOnMainThread(  delegate {
					tableView.BeginUpdates();
					
					if (cell.Tag == indexPath.Row)
						cell.ImageView.Image =  image;
					
					tableView.EndUpdates();
					
				});
			   
			});
			
			cell.TextLabel.Text = tl[indexPath.Row].Text;
			cell.DetailTextLabel.Text = tl[indexPath.Row].User.Name;
			
			return cell;
		}

		/// <summary>
		/// Runs on the background task; any exception is logged and the blank UIImage is returned.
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
			return tl.Count;
		}

	}




}
