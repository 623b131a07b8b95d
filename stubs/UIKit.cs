// Stand-in for iOS's MonoTouch.UIKit and MonoTouch.Foundation, which exist only on a device: the
// visible screen is printed on the console, and each typed line is a tap on a button or typing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using MonoTouch.Foundation;

namespace MonoTouch.Foundation
{
	public class RegisterAttribute : Attribute
	{
		public string Name;
		public RegisterAttribute (string name)
		{
			Name = name;
		}
	}

	public class NSObject
	{
		public void InvokeOnMainThread (Action action)
		{
			// This runs the action at once on the calling thread, whereas Xamarin.iOS runs it on
			// the main thread.
			action ();
		}
	}

	public class NSDictionary : NSObject
	{
	}

	public class NSIndexPath : NSObject
	{
		public int Row;
	}

	public class NSUrl : NSObject
	{
		public Uri Address;
		public NSUrl (string address)
		{
			Address = new Uri (new Uri (AppContext.BaseDirectory), address);
		}
	}

	public class NSData : NSObject
	{
		public byte[] Bytes;
		public static NSData FromUrl (NSUrl url)
		{
			return new NSData { Bytes = url.Address.IsFile ? File.ReadAllBytes (url.Address.LocalPath) : new HttpClient ().GetByteArrayAsync (url.Address).Result };
		}
	}
}

namespace MonoTouch.UIKit
{
	public enum UIControlState { Normal }
	public enum UITableViewCellStyle { Subtitle }

	public class UIApplication : NSObject
	{
		internal static UIViewController Visible;
		public static void Main (string[] args, string principalClassName, string delegateClassName)
		{
			var type = Assembly.GetEntryAssembly ().GetTypes ().First (t => t.GetCustomAttribute<RegisterAttribute> ()?.Name == delegateClassName);
			((UIApplicationDelegate) Activator.CreateInstance (type)).FinishedLaunching (new UIApplication (), new NSDictionary ());
			string line;
			while ((line = Console.ReadLine ()) != null) {
				var views = Visible.View.Subviews;
				var button = views.OfType<UIButton> ().FirstOrDefault (b => b.Title == line);
				if (button != null)
					button.TouchUpInside (button, EventArgs.Empty);
				else foreach (var field in views.OfType<UITextField> ())
					field.Text = line;
			}
		}
	}

	public abstract class UIApplicationDelegate : NSObject
	{
		public abstract bool FinishedLaunching (UIApplication app, NSDictionary options);
	}

	public class UIScreen : NSObject
	{
		public static UIScreen MainScreen = new UIScreen ();
		/// <summary>
		/// Bounds stays an empty rectangle in this stub, whereas iOS gives the screen's size.
		/// </summary>
		public RectangleF Bounds;
	}

	public class UIView : NSObject
	{
		public int Tag;
		internal List<UIView> Subviews = new List<UIView> ();
		public void AddSubviews (params UIView[] views)
		{
			Subviews.AddRange (views);
		}
	}

	public class UIWindow : UIView
	{
		public UIViewController RootViewController;
		public UIWindow (RectangleF frame)
		{
		}
		public void MakeKeyAndVisible ()
		{
			RootViewController.Show ();
		}
	}

	public class UIButton : UIView
	{
		internal string Title;
		public EventHandler TouchUpInside;
		public void SetTitle (string title, UIControlState state)
		{
			Title = title;
		}
	}

	public class UITextField : UIView
	{
		public string Text = "";
		public string Placeholder;
	}

	public class UILabel : UIView
	{
		public string Text;
	}

	public class UIImage : NSObject
	{
		public static UIImage LoadFromData (NSData data)
		{
			// The data is ignored and a blank image is returned, whereas UIKit decodes the bytes
			// into an image.
			return new UIImage ();
		}
	}

	public class UIImageView : UIView
	{
		public UIImage Image;
	}

	public class UIViewController : NSObject
	{
		UIView view;
		public UINavigationController NavigationController;
		public UIView View {
			get {
				if (view == null) {
					view = this is UITableViewController table ? table.TableView : new UIView ();
					ViewDidLoad ();
				}
				return view;
			}
		}
		public virtual void ViewDidLoad ()
		{
		}
		public virtual void DidReceiveMemoryWarning ()
		{
		}
		public void PresentViewController (UIViewController controller, bool animated, Action completion)
		{
			// The completion action is never called here, unlike UIKit, which calls it once the
			// presentation ends.
			controller.Show ();
		}
		public void DismissViewController (bool animated, Action completion)
		{
			Show ();
		}
		internal virtual void Show ()
		{
			UIApplication.Visible = this;
			foreach (var subview in View.Subviews)
				Console.WriteLine (subview is UIButton button ? "[" + button.Title + "]" : "<" + ((UITextField) subview).Placeholder + ">");
		}
	}

	public class UINavigationController : UIViewController
	{
		UIViewController top;
		public UINavigationController (UIViewController root)
		{
			top = root;
			root.NavigationController = this;
		}
		public void PushViewController (UIViewController controller, bool animated)
		{
			top = controller;
			controller.NavigationController = this;
			Show ();
		}
		internal override void Show ()
		{
			top.Show ();
		}
	}

	public class UITableViewCell : UIView
	{
		public UIImageView ImageView = new UIImageView ();
		public UILabel TextLabel = new UILabel ();
		public UILabel DetailTextLabel = new UILabel ();
		public UITableViewCell (UITableViewCellStyle style, string reuseIdentifier)
		{
		}
	}

	public class UITableView : UIView
	{
		internal UITableViewController Controller;
		public UITableViewCell DequeueReusableCell (string identifier)
		{
			// This is always null in this stub, so callers build a new cell for every row, whereas
			// UIKit can hand back a queued cell with that identifier.
			return null;
		}
		public void BeginUpdates ()
		{
		}
		public void EndUpdates ()
		{
		}
		public void ReloadData ()
		{
			for (int section = 0; section < Controller.NumberOfSections (this); section++)
				for (int row = 0; row < Controller.RowsInSection (this, section); row++) {
					var cell = Controller.GetCell (this, new NSIndexPath { Row = row });
					Console.WriteLine (cell.TextLabel.Text + " | " + cell.DetailTextLabel.Text);
				}
		}
	}

	public abstract class UITableViewController : UIViewController
	{
		public UITableView TableView = new UITableView ();
		public UITableViewController ()
		{
			TableView.Controller = this;
		}
		public abstract int NumberOfSections (UITableView tableView);
		public abstract int RowsInSection (UITableView tableView, int section);
		public abstract UITableViewCell GetCell (UITableView tableView, NSIndexPath indexPath);
	}
}
