/*
 * Fetches the current user's friend list from the Graph API with each friend's first name and
 * installed flag. It turns the JSON into FacebookUser objects, hands them to the shared
 * FacebookGameMetadata and then fires the callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook;
using Facebook.MiniJSON;
using UnityEngine;
public class FacebookFriendsWhoPlayClearItRequester
{
	private FacebookGameMetadata _gameData;
	private RetrievedFriendsWhoPlayClearItCallback _callback;
	public delegate void RetrievedFriendsWhoPlayClearItCallback();
	public FacebookFriendsWhoPlayClearItRequester(FacebookGameMetadata gameData, RetrievedFriendsWhoPlayClearItCallback callback)
	{
		this._gameData = gameData;
		this._callback = callback;
	}
	public void Request()
	{
		FB.API("me/friends?fields=installed,first_name&limit=5000", HttpMethod.GET, this.ParseFriendsWhoPlayClearIt, null);
	}
	private void ParseFriendsWhoPlayClearIt(FBResult r)
	{
		// A failed or empty response is logged and dropped without calling the callback.
		if (string.IsNullOrEmpty(r.Text) || !string.IsNullOrEmpty(r.Error))
		{
			Debug.Log(string.Format("Failed to get friends who play Monumental, error: {0}", r.Error));
			return;
		}
		List<FacebookUser> friends = new List<FacebookUser>();
		Dictionary<string, object> response = Json.Deserialize(r.Text) as Dictionary<string, object>;
		if (response != null)
		{
			List<object> data = response["data"] as List<object>;
			if (data != null && data.Count > 0)
			{
				foreach (Dictionary<string, object> friend in data)
				{
					string name = friend["first_name"].ToString();
					string uid = friend["id"].ToString();
					bool installed = false;
					// A friend without an installed field is recorded as not installed; every
					// listed friend is kept, installed or not.
					if (friend.ContainsKey("installed"))
					{
						installed = Convert.ToBoolean(friend["installed"]);
					}
					friends.Add(new FacebookUser(name, uid, installed));
				}
			}
		}
		// When no friends are parsed, the metadata is left unchanged and the callback does not
		// run, so nothing chained to it starts.
		if (friends.Any())
		{
			this._gameData.SetFriendsThatPlayClearIt(friends);
			this._callback();
		}
	}
}
