/*
 * Entry point: hands control to UIKit, naming the class registered as "AppDelegate" so UIKit
 * creates that delegate.
 */
using MonoTouch.UIKit;
using MonoTouch.Foundation;
using Xamarin.Auth;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using LinqToTwitter;
namespace oAuthiPhone
{
	public class Application
	{
		

		static void Main (string[] args)
		{
			UIApplication.Main (args, null, "AppDelegate");
		}
	}
}
