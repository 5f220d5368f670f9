using System;
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;
using UnityEngine;
/// <summary>
/// Asks for the app requests (gifts) sent to the player and hands them to the game metadata. An
/// error or an empty answer leaves the metadata untouched.
/// </summary>
public class FacebookAppRequestsFromFriendsRequester
{
	private FacebookGameMetadata _gameData;
	public FacebookAppRequestsFromFriendsRequester(FacebookGameMetadata gameData)
	{
		this._gameData = gameData;
	}
	public void Request()
	{
		FB.API("me/apprequests", HttpMethod.GET, this.ParseAppRequestsFromFriends, null);
	}
	private void ParseAppRequestsFromFriends(FBResult r)
	{
		if (string.IsNullOrEmpty(r.Text) || !string.IsNullOrEmpty(r.Error))
		{
			Debug.Log(string.Format("Failed to get app requests, error: {0}", r.Error));
			return;
		}
		Dictionary<string, object> response = Json.Deserialize(r.Text) as Dictionary<string, object>;
		if (response != null)
		{
			List<FacebookRequest> requests = new List<FacebookRequest>();
			List<object> data = response["data"] as List<object>;
			if (data != null)
			{
				foreach (Dictionary<string, object> request in data)
				{
					// data holds the gift as JSON text, such as {"gift":1}.
					Dictionary<string, object> from = request["from"] as Dictionary<string, object>;
					requests.Add(new FacebookRequest(from["name"].ToString(), from["id"].ToString(), request["id"].ToString(), request["message"] as string, request["data"] as string));
				}
			}
			this._gameData.UpdateAppRequests(requests);
		}
	}
}
