// Stand-in of Facebook's Graph API server. It answers from a Graph file that the host loads: one
// JSON object whose keys are relative Graph URLs, as the game asks for them, and whose values are
// the response bodies. POST and DELETE are written out and answered "true".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json.Nodes;
using Facebook.MiniJSON;
using UnityEngine;

namespace Facebook
{
	public static class GraphServer
	{
		public const string Host = "https://graph.facebook.com/";

		/// <summary>Relative Graph URL to response body.</summary>
		public static readonly Dictionary<string, string> Entries = new Dictionary<string, string>();

		public static void Load(string path)
		{
			foreach (KeyValuePair<string, JsonNode> entry in JsonNode.Parse(File.ReadAllText(path)).AsObject())
			{
				Entries[entry.Key] = entry.Value.ToJsonString();
			}
		}

		/// <summary>
		/// Calls need a session. A GET of an unknown URL answers an error, with the error's body as
		/// its text.
		/// </summary>
		internal static FBResult Answer(HttpMethod method, string url, string data)
		{
			string body;
			if (!FB.IsLoggedIn)
			{
				return new FBResult(null, "No Facebook session");
			}
			if (method != HttpMethod.GET)
			{
				Debug.Log(string.Format("Graph {0} {1} {2}", method, url, data));
				return new FBResult("true", null);
			}
			if (Entries.TryGetValue(url, out body))
			{
				return new FBResult(body, null);
			}
			return new FBResult("{\"error\":{\"message\":\"Unknown path\",\"code\":803}}", "Unknown path: " + url);
		}

		/// <summary>
		/// Answers a batch (?batch=[...]&amp;access_token=...) entry by entry, as a JSON array of
		/// code and body. A batch without the session's access token fails whole.
		/// </summary>
		internal static string AnswerBatch(string url)
		{
			Dictionary<string, string> query = url.Substring(url.IndexOf('?') + 1).Split('&').Select(p => p.Split('=', 2)).ToDictionary(p => p[0], p => p[1]);
			if (!FB.IsLoggedIn || query["access_token"] != FB.AccessToken)
			{
				throw new InvalidOperationException("400 Bad Request: invalid access token");
			}
			List<object> answers = new List<object>();
			List<string> asked = new List<string>();
			foreach (JsonNode request in JsonNode.Parse(query["batch"]).AsArray())
			{
				HttpMethod method = Enum.Parse<HttpMethod>((string)request["method"]);
				string relativeUrl = WebUtility.UrlDecode((string)request["relative_url"]);
				FBResult result = Answer(method, relativeUrl, string.Empty);
				answers.Add(new Dictionary<string, object> { { "code", result.Error == null ? 200 : 404 }, { "body", result.Text } });
				asked.Add(method + " " + relativeUrl);
			}
			Debug.Log("Graph batch: " + string.Join(", ", asked));
			return Json.Serialize(answers);
		}
	}
}
