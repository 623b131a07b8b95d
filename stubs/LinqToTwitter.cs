// Stand-in for LinqToTwitter together with the Twitter service behind it, which can't be reached from
// here: the service's statuses are stubs/timeline.json, and a query's where clause is read as the
// request's parameters.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace LinqToTwitter
{
	public enum StatusType { Home }
	public enum SearchType { Search }

	public class InMemoryCredentialStore
	{
		public string ConsumerKey, ConsumerSecret, OAuthToken, OAuthTokenSecret;
	}

	public class PinAuthorizer
	{
		public InMemoryCredentialStore CredentialStore;
	}

	public class User
	{
		public string Name, ProfileImageUrl;
	}

	public class Status
	{
		public StatusType Type;
		public string Text;
		public User User;
	}

	public class Search
	{
		public SearchType Type;
		public string Query;
		public List<Status> Statuses;
	}

	public class TwitterQuery<T>
	{
		Func<Dictionary<string, object>, List<T>> request;
		Dictionary<string, object> parameters = new Dictionary<string, object> ();
		public TwitterQuery (Func<Dictionary<string, object>, List<T>> request)
		{
			this.request = request;
		}
		public TwitterQuery<T> Where (Expression<Func<T, bool>> predicate)
		{
			Read (predicate.Body);
			return this;
		}
		void Read (Expression condition)
		{
			var comparison = (BinaryExpression) condition;
			if (comparison.NodeType == ExpressionType.AndAlso) {
				Read (comparison.Left);
				Read (comparison.Right);
				return;
			}
			var member = (MemberExpression) WithoutConvert (comparison.Left);
			parameters[member.Member.Name] = Expression.Lambda (WithoutConvert (comparison.Right)).Compile ().DynamicInvoke ();
		}
		static Expression WithoutConvert (Expression expression)
		{
			return expression.NodeType == ExpressionType.Convert ? ((UnaryExpression) expression).Operand : expression;
		}
		public Task<List<T>> ToListAsync ()
		{
			return Task.FromResult (request (parameters));
		}
	}

	public class TwitterContext
	{
		static List<Status> statuses = JsonConvert.DeserializeObject<List<Status>> (File.ReadAllText (Path.Combine (AppContext.BaseDirectory, "stubs", "timeline.json")));
		public TwitterContext (PinAuthorizer authorizer)
		{
		}
		public TwitterQuery<Status> Status {
			// Parameters such as Type are ignored, and every query gives all the statuses, whereas
			// LinqToTwitter sends them to Twitter's API.
			get { return new TwitterQuery<Status> (parameters => statuses); }
		}
		public TwitterQuery<Search> Search {
			get {
				return new TwitterQuery<Search> (parameters => {
					var query = (string) parameters["Query"];
					if (query == "")
						throw new ArgumentException ("Query parameters are missing.");
					return new List<Search> { new Search { Statuses = statuses.FindAll (s => s.Text.IndexOf (query, StringComparison.OrdinalIgnoreCase) >= 0) } };
				});
			}
		}
		public TwitterQuery<User> User {
			// With no request, ToListAsync on a User query throws a NullReferenceException,
			// whereas LinqToTwitter fetches users.
			get { return new TwitterQuery<User> (null); }
		}
	}
}
