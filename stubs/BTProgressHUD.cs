// Stand-in for BTProgressHUD, the busy indicator: it prints its state on the console.
using System;

namespace BigTed
{
	public class BTProgressHUD
	{
		public static void Show (string status)
		{
			Console.WriteLine ("(busy: " + status + ")");
		}
		public static void Dismiss ()
		{
			Console.WriteLine ("(busy indicator dismissed)");
		}
	}
}
