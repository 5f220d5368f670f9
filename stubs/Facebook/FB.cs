// Stand-in of the Facebook SDK's FB class. Logging in takes the user of the Graph file's "me"
// entry; every call is answered by the Graph server stand-in (GraphServer).
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook;
using Facebook.MiniJSON;
using UnityEngine;

public static class FB
{
	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get; private set; } = string.Empty;
	public static string AccessToken { get; private set; } = string.Empty;

	public static void Init(Action onInitComplete)
	{
		onInitComplete();
	}

	public static void Login(string scope, FacebookDelegate callback)
	{
		Dictionary<string, object> me = Json.Deserialize(GraphServer.Entries["me"]) as Dictionary<string, object>;
		IsLoggedIn = true;
		UserId = me["id"].ToString();
		AccessToken = "token-" + Guid.NewGuid().ToString("N");
		callback(new FBResult(GraphServer.Entries["me"], null));
	}

	public static void Logout()
	{
		IsLoggedIn = false;
		UserId = string.Empty;
		AccessToken = string.Empty;
	}

	public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData)
	{
		string data = formData == null ? string.Empty : string.Join("&", formData.Select(p => p.Key + "=" + p.Value));
		callback(GraphServer.Answer(method, query, data));
	}

	/// <summary>Sends a request, such as a gift, to the given friends.</summary>
	public static void AppRequest(string message, string[] to, string data, string title, FacebookDelegate callback)
	{
		callback(GraphServer.Answer(HttpMethod.POST, "apprequests", string.Format("to={0}&message={1}&data={2}&title={3}", string.Join(",", to), message, data, title)));
	}

	public static class AppEvents
	{
		public static void LogEvent(string logEvent, float? valueToSum, Dictionary<string, object> parameters)
		{
			Debug.Log(string.Format("app event: {0} {1} {2}", logEvent, valueToSum, parameters == null ? string.Empty : Json.Serialize(parameters)));
		}
	}
}
