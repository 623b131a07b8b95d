/*
 * Builds a full-screen window whose root is a navigation controller around oAuthViewController,
 * then shows it once launch finishes.
 */
using MonoTouch.UIKit;
using MonoTouch.Foundation;


namespace oAuthiPhone
{
	[Register ("AppDelegate")]
	public class AppDelegate : UIApplicationDelegate
	{
		UIWindow window;
		public override bool FinishedLaunching (UIApplication app, NSDictionary options)
		{
		
			window = new UIWindow (UIScreen.MainScreen.Bounds);

			window.RootViewController = new UINavigationController (new oAuthViewController());
			window.MakeKeyAndVisible ();
		
			return true;
		}
	}

}
